/*
 * Lets the user pick a device and program the opened configuration into it. The Configure button
 * follows the device list: it is disabled whenever the shown information goes stale and enabled
 * only when fetched information says the device is programmable.
 */
using SyriRel.AppToolInterface;
using SyriRel.Utils;
using System;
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
            // _infoFetched is raised on the HAL worker thread, so the button and the status are
            // changed on the UI thread.
            this.Invoke((MethodInvoker)delegate
            {
                btnConfigure.Enabled = devList.Info.programmable;
                // An empty family means the read failed, and ShowInfo has already said so.
                if (!devList.Info.programmable && devList.Info.family != "")
                {
                    devList.SetStatusMessage("This device cannot be programmed");
                }
            });
        }

        private void BtnConfigure_Click(object sender, EventArgs e)
        {
            // The dialog closes as soon as programming has started; when the library is busy it
            // stays open with the list's status message.
            if (devList.Program("Configuring", CyUtility._openedConfigPath, "", false))
            {
                this.Close();
            }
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
            this.btnConfigure = CyDialogLayout.Button("Configure", new EventHandler(this.BtnConfigure_Click));
            this.btnCancel = CyDialogLayout.Button("Cancel", new EventHandler(this.BtnCancel_Click));
            this.SuspendLayout();

            this.devList.Dock = DockStyle.Fill;
            this.btnConfigure.Enabled = false;

            this.AcceptButton = this.btnConfigure;
            this.CancelButton = this.btnCancel;
            CyDialogLayout.SetUp(this, CyDialogLayout.Table(new Control[] { this.devList }, new float[] { 100F }, null, this.btnConfigure, this.btnCancel),
                "Configure Device", 464, 414);
            this.FormClosing += new FormClosingEventHandler(this.ConfigureDevice_FormClosing);
            this.Load += new EventHandler(this.ConfigureDevice_Load);
            this.ResumeLayout(false);
        }
    }
}
