using SyriRel.AppToolInterface;
using SyriRel.Utils;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SyriRel.ConfigurationUtilityGUI
{
    /// <summary>
    /// Device list shared by the device dialogs. It scans through the HAL, shows the device tree
    /// and fetches the information of the selected device.
    /// </summary>
    public class CyDeviceListGui : UserControl
    {
        /// <summary>
        /// Raised on the UI thread when a scan starts or another node is selected, since the
        /// information shown until then no longer holds.
        /// </summary>
        public event EventHandler _refresh;
        /// <summary>
        /// Raised on the HAL worker thread once Info holds the selected device's information.
        /// </summary>
        public event EventHandler _infoFetched;

        private bool _bridgeOnly;
        private bool _switchFw;
        private CyDeviceInfo _info;
        private TreeView treeDevices;
        private ListView lstInfo;
        private FlowLayoutPanel pnlSpecial;
        private Label lblStatus;
        private Button btnRefresh;
        private Button btnSwitchFw;

        #region constructor
        /// <param name="bridgeOnly">Lists only the bridges and fetches no information (batch
        /// programming picks the bridge the devices are attached to).</param>
        /// <param name="switchFw">Shows a button that switches the running image of a dual-image
        /// device.</param>
        public CyDeviceListGui(bool bridgeOnly, bool switchFw)
        {
            _bridgeOnly = bridgeOnly;
            _switchFw = switchFw;
            _info.Initialize();
            InitializeComponent();
        }
        #endregion

        /// <summary>
        /// Information of the selected device, valid after _infoFetched.
        /// </summary>
        public CyDeviceInfo Info
        {
            get { return _info; }
        }

        public void AddSpecialControl(Control control)
        {
            control.AutoSize = true;
            pnlSpecial.Controls.Add(control);
        }

        /// <summary>
        /// Connects the list to the HAL call backs and scans; a running operation is waited for.
        /// </summary>
        public void LoadDeviceList()
        {
            CyHALInterface.SetCallBacks(new wDelStartDeviceDiscovery(StartDiscovery),
                new wDelPopulateDeviceTree(PopulateTree), new wDelPrintDevInfo(PrintDevInfo));
            CyHALInterface.FindAllDeviceList(true);
        }

        public void SetStatusMessage(string message)
        {
            lblStatus.Text = message;
        }

        public CyWDeviceTreeNode GetSelectedNode()
        {
            return (treeDevices.SelectedNode == null) ? null : (CyWDeviceTreeNode)treeDevices.SelectedNode.Tag;
        }

        /// <summary>
        /// Programs a file into the selected device by its type, with a second image where dualImg
        /// is set, and logs "action device with file(s)"; false, with the status saying so, where
        /// the library is busy.
        /// </summary>
        public bool Program(string action, string fw1, string fw2, bool dualImg)
        {
            CyWDeviceTreeNode selected = GetSelectedNode();
            string fileType = CyFileManagerInf.GetExtension(fw1).TrimStart('.');
            bool started = false;
            // Same device types as in Read from Device; the HAL reports progress, result and log.
            switch (selected.type)
            {
                case CyCcgDeviceType.I2C:
                case CyCcgDeviceType.FlahUtil:
                    started = dualImg
                        ? CyHALInterface.I2cV2FirmwareAndConfigure((int)selected.devId, fw1, fw2, "", true)
                        : CyHALInterface.I2CFirmwareAndConfigure((int)selected.devId, fw1, fileType);
                    break;
                case CyCcgDeviceType.SopPrime:
                case CyCcgDeviceType.SopDoublePrime:
                case CyCcgDeviceType.Sop:
                    started = dualImg
                        ? CyHALInterface.CcV2FirmwareAndConfigure(selected, fw1, fw2, "", true)
                        : CyHALInterface.CcFirmwareAndConfigure(selected, fw1, fileType);
                    break;
                case CyCcgDeviceType.BILLBOARD:
                    started = CyHALInterface.BbFirmwareAndConfigure((int)selected.devId, fw1, fileType);
                    break;
            }
            if (!started)
            {
                SetStatusMessage("Device library is busy, try again");
                return false;
            }
            SyriRelMessageHandler.LogMessage(action + " " + selected.name + " with " + fw1 + (fw2 != "" ? " and " + fw2 : ""), CyLogMessageType.CY_MSG_INFO);
            return true;
        }

        #region HAL call backs
        private void StartDiscovery()
        {
            if (InvokeRequired)
            {
                this.Invoke((MethodInvoker)StartDiscovery);
                return;
            }
            treeDevices.Nodes.Clear();
            ClearInfo();
            SetStatusMessage("Searching for devices...");
        }

        private void PopulateTree()
        {
            // Called on the HAL worker thread after every scan, possibly after the dialog closed.
            if (IsDisposed || !IsHandleCreated)
            {
                return;
            }
            this.Invoke((MethodInvoker)delegate
            {
                CyWDeviceTreeNode root = CyHALInterface.GetRootNode();
                treeDevices.BeginUpdate();
                treeDevices.Nodes.Clear();
                AddNode(treeDevices.Nodes, root);
                treeDevices.ExpandAll();
                treeDevices.EndUpdate();
                SetStatusMessage(root._childs.Count == 0 ? "No device found" : (_bridgeOnly ? "Select a bridge" : "Select a device"));
            });
        }

        private void AddNode(TreeNodeCollection nodes, CyWDeviceTreeNode device)
        {
            TreeNode node = nodes.Add(device.name);
            node.Tag = device;
            foreach (CyWDeviceTreeNode child in device._childs)
            {
                if (!_bridgeOnly)
                {
                    AddNode(node.Nodes, child);
                }
                else if (child.type == CyCcgDeviceType.HID)
                {
                    node.Nodes.Add(child.name).Tag = child;
                }
            }
        }

        private void PrintDevInfo()
        {
            // Called on the HAL worker thread, which still holds the library busy.
            _info = CyHALInterface.GetInfoStructure();
            if (IsDisposed || !IsHandleCreated)
            {
                return;
            }
            this.Invoke((MethodInvoker)ShowInfo);
            if (_infoFetched != null)
            {
                _infoFetched(this, EventArgs.Empty);
            }
        }
        #endregion

        #region control events
        private void TreeDevices_AfterSelect(object sender, TreeViewEventArgs e)
        {
            ClearInfo();
            CyWDeviceTreeNode device = GetSelectedNode();
            if (_bridgeOnly || device == null)
            {
                return;
            }
            bool started;
            switch (device.type)
            {
                case CyCcgDeviceType.I2C:
                case CyCcgDeviceType.FlahUtil:
                    started = CyHALInterface.I2CGetInfo((int)device.devId);
                    break;
                case CyCcgDeviceType.SopPrime:
                case CyCcgDeviceType.SopDoublePrime:
                case CyCcgDeviceType.Sop:
                    started = CyHALInterface.CcGetInfo(device);
                    break;
                case CyCcgDeviceType.BILLBOARD:
                    started = CyHALInterface.BbGetInfo((int)device.devId);
                    break;
                default:
                    // Bridges, ports and unknown roles carry no device information.
                    SetStatusMessage("Select a device to see its information");
                    return;
            }
            SetStatusMessage(started ? "Reading device information..." : "Device library is busy, select the device again");
        }

        private void BtnRefresh_Click(object sender, EventArgs e)
        {
            CyHALInterface.FindAllDeviceList(true);
        }

        private void BtnSwitchFw_Click(object sender, EventArgs e)
        {
            // The HAL fetches the information again once the image is switched.
            btnSwitchFw.Enabled = false;
            if (CyHALInterface.IsDllBusy() || !CyHALInterface.SwitchRunningFirmware(GetSelectedNode()))
            {
                SetStatusMessage("Device library is busy, try again");
                return;
            }
            SetStatusMessage("Switching the running image...");
        }
        #endregion

        private void ClearInfo()
        {
            _info = new CyDeviceInfo();
            _info.Initialize();
            lstInfo.Items.Clear();
            btnSwitchFw.Enabled = false;
            if (_refresh != null)
            {
                _refresh(this, EventArgs.Empty);
            }
        }

        private void ShowInfo()
        {
            lstInfo.Items.Clear();
            if (_info.family == "")
            {
                SetStatusMessage("Device information could not be read");
                return;
            }
            AddInfo("Part number", _info.partNum);
            AddInfo("Family", _info.family);
            AddInfo("Application", _info.appType.ToString());
            AddInfo("Running image", _info.runFirmware);
            AddInfo("Bootloader version", _info.bootBaseVersion);
            AddInfo("Image 1 version", _info.fw1BaseVersion + ", app " + _info.fw1AppVersion);
            if (_info.dualImg)
            {
                AddInfo("Image 2 version", _info.fw2BaseVersion + ", app " + _info.fw2AppVersion);
                AddInfo("Alternate image", _info.altImg);
            }
            AddInfo("Programmable", _info.programmable ? "Yes" : "No");
            // Only a dual-image device whose other image is valid can switch to it.
            btnSwitchFw.Enabled = _info.dualImg && !_info.altImg.Contains("Invalid");
            SetStatusMessage("");
        }

        private void AddInfo(string name, string value)
        {
            lstInfo.Items.Add(new ListViewItem(new string[] { name, value }));
        }

        private void InitializeComponent()
        {
            SplitContainer split = new SplitContainer();
            this.treeDevices = new TreeView();
            this.lstInfo = new ListView();
            this.pnlSpecial = new FlowLayoutPanel();
            this.lblStatus = new Label();
            this.btnRefresh = CyDialogLayout.Button("Refresh", new EventHandler(this.BtnRefresh_Click));
            this.btnSwitchFw = CyDialogLayout.Button("Switch Image", new EventHandler(this.BtnSwitchFw_Click));
            this.SuspendLayout();

            this.treeDevices.Dock = DockStyle.Fill;
            this.treeDevices.HideSelection = false;
            this.treeDevices.AfterSelect += new TreeViewEventHandler(this.TreeDevices_AfterSelect);
            this.lstInfo.Dock = DockStyle.Fill;
            this.lstInfo.View = View.Details;
            this.lstInfo.FullRowSelect = true;
            this.lstInfo.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            this.lstInfo.Columns.Add("Property", 110);
            this.lstInfo.Columns.Add("Value", 130);
            split.Dock = DockStyle.Fill;
            split.Size = new Size(452, 320);
            split.SplitterDistance = 200;
            split.Panel1.Controls.Add(this.treeDevices);
            split.Panel2.Controls.Add(this.lstInfo);
            split.Panel2Collapsed = _bridgeOnly;

            this.pnlSpecial.AutoSize = true;
            this.pnlSpecial.Dock = DockStyle.Fill;
            this.lblStatus.AutoSize = true;
            this.lblStatus.Anchor = AnchorStyles.Left;
            this.btnSwitchFw.Size = new Size(90, 23);
            this.btnSwitchFw.Enabled = false;
            this.btnSwitchFw.Visible = _switchFw;

            this.Controls.Add(CyDialogLayout.Table(new Control[] { split, this.pnlSpecial }, new float[] { 100F, 0 },
                this.lblStatus, this.btnSwitchFw, this.btnRefresh));
            this.Name = "CyDeviceListGui";
            this.Size = new Size(458, 380);
            this.ResumeLayout(false);
        }
    }
}
