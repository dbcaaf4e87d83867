/*
 * Shows a device list and reads the chosen device's configuration through the hardware interface.
 * When the list refreshes, the selection is cleared and the boot checkbox and Read button are
 * turned off. When the list has fetched a device's info, the form marks a device as selected and
 * sets the checkbox from the device's family and image flags on the UI thread. That handler, and
 * checkbox changes on dual-image devices, both go through btnReadEnableDisable, which decides
 * whether Read is allowed and what status text to show. A read picks a call by the selected node's
 * type and then closes the form; closing removes the hardware callbacks, and Dispose unhooks the
 * list events.
 */
using SyriRel.AppToolInterface;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SyriRel.Utils;

namespace SyriRel.ConfigurationUtilityGUI
{
    public class CyReadFromDevice : Form
    {
        /// <summary>
        /// Set true only once the list reports fetched info, and cleared on refresh.
        /// btnReadEnableDisable requires it, so Read stays off until a device's info is known.
        /// </summary>
        private bool _isSelected = false;
        private Form _helpOwner;
        private CyDeviceListGui devList;
        private CheckBox chkBootRead;
        private IContainer components;
        private Button btnCancel;
        private Button btnRead;
        private TableLayoutPanel tableLayoutPanel1;
        private Panel pnlDevListGui;
        private Label label1;
        #region constructor
        public CyReadFromDevice()
        {
            InitializeComponent();
            devList = new CyDeviceListGui(false, false);
            devList.Dock = DockStyle.Fill;

            // These handlers are unhooked in PerformDispose, so any handler added here needs a
            // matching removal there.
            devList._refresh += DevList__refresh;
            devList._infoFetched += DevList__infoFetched;
            // The checkbox is built in code and handed to the device list through
            // AddSpecialControl rather than placed in this form's table layout.
            chkBootRead = new CheckBox();
            chkBootRead.Text = Properties.Resources.BootCheckBoxTextRead;
            chkBootRead.CheckedChanged += ChkBootRead_CheckedChanged;
            devList.AddSpecialControl(chkBootRead);

        }
        #endregion

        #region form events

        private void ReadFromDevice_Load(object sender, EventArgs e)
        {
            // The list is placed in the panel before LoadDeviceList runs, so it fills
            // pnlDevListGui through the Dock set in the constructor.
            pnlDevListGui.Controls.Add(devList);
            devList.LoadDeviceList();
        }


        private void DevList__refresh(object sender, EventArgs e)
        {
            _isSelected = false;
            chkBootRead.Checked = false;
            chkBootRead.Enabled = false;
            btnRead.Enabled = false;
        }

        private void DevList__infoFetched(object sender, EventArgs e)
        {
            _isSelected = true;
            // Invoke runs the control updates on the form's UI thread, while the flag above is set
            // on the calling thread.
            this.Invoke((MethodInvoker)delegate
            {
                // CMG devices never offer a boot read. Dual-image devices start unchecked and are
                // enabled only if bootLoadable; otherwise they keep the disabled state left by
                // refresh. Single-image devices are forced checked and locked.
                if (devList.Info.family.StartsWith("CMG"))
                {
                    chkBootRead.Enabled = false;
                    chkBootRead.Checked = false;
                }
                else if (devList.Info.dualImg) //dualimage
                {
                    if (devList.Info.bootLoadable)
                    {
                        chkBootRead.Enabled = true;
                    }
                    chkBootRead.Checked = false;
                }
                else
                {
                    chkBootRead.Enabled = false;
                    chkBootRead.Checked = true;
                }
                btnReadEnableDisable();

            });
        }

        /// <summary>
        /// enable starts true. With configWithFirmware, it fails if runFirmware is "Bootloader", or
        /// if the box is unchecked and altImg contains "Invalid". Example: runFirmware "FW1",
        /// unchecked, altImg "Invalid" gives a disabled Read.
        /// </summary>
        private void btnReadEnableDisable()
        {
            bool enable = true;
            if (devList.Info.configWithFirmware)
            {
                enable &= (devList.Info.runFirmware != "Bootloader");
                if (!chkBootRead.Checked)
                {
                    enable &= (!devList.Info.altImg.Contains("Invalid"));
                }
            }
            enable &= _isSelected;
            btnRead.Enabled = enable;
            // The status names the image to be read: runFirmware when checked, otherwise altImg.
            if (enable && devList.Info.dualImg)
            {
                devList.SetStatusMessage("Configuration from " + (chkBootRead.Checked ? devList.Info.runFirmware : devList.Info.altImg) + " will be read");
            }
            else
            {
                devList.SetStatusMessage("");
            }

            this.Update();
        }

        /// <summary>
        /// Only dual-image devices re-evaluate here, because the info handler already fixes the
        /// checkbox for other devices and then calls btnReadEnableDisable itself.
        /// </summary>
        private void ChkBootRead_CheckedChanged(object sender, EventArgs e)
        {
            if (devList.Info.dualImg)
            {
                btnReadEnableDisable();
            }
        }

        private void btnRead_Click(object sender, EventArgs e)
        {
            ReadDevice();
        }

        private void ReadDevice()
        {
            // CCG1 and PPM read over I2C by numeric id; CCG3, CY4500 and PD pass the whole node;
            // BB ignores the checkbox. UNKNOWN and RESERVED read nothing, yet the form still
            // closes.
            CyWDeviceTreeNode selected = devList.GetSelectedNode();
            switch (selected.type)
            {
                case CyCcgDeviceType.CCG1:
                case CyCcgDeviceType.PPM:
                    CyHALInterface.I2CRead((int)selected.devId, chkBootRead.Checked);
                    break;

                case CyCcgDeviceType.CCG3:
                case CyCcgDeviceType.CY4500:
                case CyCcgDeviceType.PD:
                    CyHALInterface.CcRead(selected, chkBootRead.Checked);
                    break;
                case CyCcgDeviceType.BB:
                    CyHALInterface.BbRead((int)selected.devId);
                    break;
                case CyCcgDeviceType.UNKNOWN:
                    break;
                case CyCcgDeviceType.RESERVED:
                    break;
            }
            this.Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void ReadFromDevice_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            OpenChm();
        }

        private void ReadFromDevice_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            OpenChm();
        }

        /// <summary>
        /// KeyPreview lets the form see these keys before the focused control does. Return obeys
        /// the same Read-enabled gate as a click.
        /// </summary>
        private void ReadFromDevice_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                this.Close();
            }
            else if (e.KeyCode == Keys.F1)
            {
                OpenChm();
            }
            else if (e.KeyCode == Keys.Return)
            {
                if (btnRead.Enabled)
                {
                    ReadDevice();
                }
            }
        }

        /// <summary>
        /// Function to open the .chm file at specified keyword
        /// Help topic is defined by Resources.ChmKeyReadDevice
        /// </summary>
        private void OpenChm()
        {
            // A maximized owner form is created once so the help window opens large instead of
            // inheriting the dialog's small size; later requests reuse it.
            if (_helpOwner == null)
            {
                _helpOwner = new Form();
                _helpOwner.WindowState = FormWindowState.Maximized;
            }

            Help.ShowHelp(_helpOwner, CyFileManagerInf.GetChmHelpPath(), HelpNavigator.KeywordIndex, Properties.Resources.ChmKeyReadDevice);
        }

        /// <summary>
        /// Every close path comes through here: Cancel, Escape, after a read, or the title bar.
        /// </summary>
        private void ReadFromDevice_FormClosing(object sender, FormClosingEventArgs e)
        {
            CyHALInterface.RemoveCallBacks();
        }
        /// <summary>
        /// Perform Dispose
        /// </summary>
        private void PerformDispose()
        {
            devList._refresh -= DevList__refresh;
            devList._infoFetched -= DevList__infoFetched;
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                PerformDispose();
            }

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Three table rows: the list panel spanning all columns, a 1-pixel sunken label acting as
        /// a divider, then Read and Cancel in the right-hand columns.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(CyReadFromDevice));
            this.btnCancel = new Button();
            this.btnRead = new Button();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.pnlDevListGui = new Panel();
            this.label1 = new Label();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = AnchorStyles.Left;
            this.btnCancel.Location = new Point(387, 389);
            this.btnCancel.Margin = new Padding(2);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // btnRead
            // 
            this.btnRead.Anchor = AnchorStyles.Left;
            this.btnRead.Location = new Point(308, 389);
            this.btnRead.Margin = new Padding(2);
            this.btnRead.Name = "btnRead";
            this.btnRead.Size = new Size(75, 23);
            this.btnRead.TabIndex = 3;
            this.btnRead.Text = "Read";
            this.btnRead.UseVisualStyleBackColor = true;
            this.btnRead.Click += new EventHandler(this.btnRead_Click);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this.btnRead, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.btnCancel, 2, 2);
            this.tableLayoutPanel1.Controls.Add(this.pnlDevListGui, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.label1, 0, 1);
            this.tableLayoutPanel1.Dock = DockStyle.Fill;
            this.tableLayoutPanel1.Location = new Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel1.Size = new Size(464, 414);
            this.tableLayoutPanel1.TabIndex = 5;
            // 
            // pnlDevListGui
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.pnlDevListGui, 3);
            this.pnlDevListGui.Dock = DockStyle.Fill;
            this.pnlDevListGui.Location = new Point(3, 3);
            this.pnlDevListGui.Name = "pnlDevListGui";
            this.pnlDevListGui.Size = new Size(458, 380);
            this.pnlDevListGui.TabIndex = 5;
            // 
            // label1
            // 
            this.label1.BorderStyle = BorderStyle.Fixed3D;
            this.tableLayoutPanel1.SetColumnSpan(this.label1, 3);
            this.label1.Dock = DockStyle.Top;
            this.label1.Location = new Point(3, 386);
            this.label1.Name = "label1";
            this.label1.Size = new Size(458, 1);
            this.label1.TabIndex = 6;
            // 
            // CyReadFromDevice
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoScroll = true;
            this.ClientSize = new Size(464, 414);
            this.Controls.Add(this.tableLayoutPanel1);
            this.HelpButton = true;
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new Size(480, 452);
            this.Name = "ReadFromDevice";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Read From Device";
            this.HelpButtonClicked += new CancelEventHandler(this.ReadFromDevice_HelpButtonClicked);
            this.FormClosing += new FormClosingEventHandler(this.ReadFromDevice_FormClosing);
            this.Load += new EventHandler(this.ReadFromDevice_Load);
            this.HelpRequested += new HelpEventHandler(this.ReadFromDevice_HelpRequested);
            this.KeyDown += new KeyEventHandler(this.ReadFromDevice_KeyDown);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
