using SyriRel.AppToolInterface;
using SyriRel.Utils;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SyriRel.ConfigurationUtilityGUI
{
    /// <summary>
    /// Tools > Configure Device: programs the saved configuration (CyUtility._openedConfigPath)
    /// into the selected device.
    /// </summary>
    public class CyConfigureDevice : Form
    {
        private CyDeviceListGui devList;
        private Label lblConfigFile;
        private Button btnConfigure;
        private Button btnCancel;

        #region constructor
        public CyConfigureDevice()
        {
            InitializeComponent();
            devList._refresh += DevList__refresh;
            devList._infoFetched += DevList__infoFetched;
            lblConfigFile = new Label();
            lblConfigFile.Text = "Configuration: " + CyUtility._openedConfigPath;
            devList.AddSpecialControl(lblConfigFile);
        }
        #endregion

        #region form events
        private void ConfigureDevice_Load(object sender, EventArgs e)
        {
            devList.LoadDeviceList();
        }

        private void DevList__refresh(object sender, EventArgs e)
        {
            btnConfigure.Enabled = false;
        }

        private void DevList__infoFetched(object sender, EventArgs e)
        {
            this.Invoke((MethodInvoker)delegate
            {
                btnConfigure.Enabled = devList.Info.programmable;
                if (!devList.Info.programmable && devList.Info.family != "")
                {
                    devList.SetStatusMessage("This device cannot be programmed");
                }
            });
        }

        private void BtnConfigure_Click(object sender, EventArgs e)
        {
            CyWDeviceTreeNode selected = devList.GetSelectedNode();
            string path = CyUtility._openedConfigPath;
            string fileType = CyFileManagerInf.GetExtension(path).TrimStart('.');
            bool started = false;
            // Same device types as in Read from Device; the HAL reports progress, result and log.
            switch (selected.type)
            {
                case CyCcgDeviceType.CCG1:
                case CyCcgDeviceType.PPM:
                    started = CyHALInterface.I2CFirwareAndConfigure((int)selected.devId, path, fileType);
                    break;
                case CyCcgDeviceType.CCG3:
                case CyCcgDeviceType.CY4500:
                case CyCcgDeviceType.PD:
                    started = CyHALInterface.CcFirwareAndConfigure(selected, path, fileType);
                    break;
                case CyCcgDeviceType.BB:
                    started = CyHALInterface.BbFirwareAndConfigure((int)selected.devId, path, fileType);
                    break;
            }
            if (!started)
            {
                devList.SetStatusMessage("Device library is busy, try again");
                return;
            }
            SyriRelMessageHandler.LogMessage("Configuring " + selected.name + " with " + path, CyLogMessageType.CY_MSG_INFO);
            this.Close();
        }

        private void BtnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void ConfigureDevice_FormClosing(object sender, FormClosingEventArgs e)
        {
            CyHALInterface.RemoveCallBacks();
        }
        #endregion

        private void InitializeComponent()
        {
            this.devList = new CyDeviceListGui(false, false);
            this.btnConfigure = new Button();
            this.btnCancel = new Button();
            TableLayoutPanel table = new TableLayoutPanel();
            this.SuspendLayout();

            this.devList.Dock = DockStyle.Fill;
            this.btnConfigure.Text = "Configure";
            this.btnConfigure.Size = new Size(75, 23);
            this.btnConfigure.Enabled = false;
            this.btnConfigure.Click += new EventHandler(this.BtnConfigure_Click);
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.Click += new EventHandler(this.BtnCancel_Click);

            table.Dock = DockStyle.Fill;
            table.ColumnCount = 3;
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            table.ColumnStyles.Add(new ColumnStyle());
            table.ColumnStyles.Add(new ColumnStyle());
            table.RowCount = 2;
            table.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            table.RowStyles.Add(new RowStyle());
            table.Controls.Add(this.devList, 0, 0);
            table.SetColumnSpan(this.devList, 3);
            table.Controls.Add(this.btnConfigure, 1, 1);
            table.Controls.Add(this.btnCancel, 2, 1);

            this.AcceptButton = this.btnConfigure;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(464, 414);
            this.Controls.Add(table);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new Size(480, 452);
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Configure Device";
            this.FormClosing += new FormClosingEventHandler(this.ConfigureDevice_FormClosing);
            this.Load += new EventHandler(this.ConfigureDevice_Load);
            this.ResumeLayout(false);
        }
    }
}
