/*
 * Starts EMCA batch programming on the cables behind one bridge picked in a bridge-only device
 * list. The base layout comes from InitializeBatchComponent, so tblOptions exists only once
 * InitializeComponent has run, and the file rows and the check row are appended after it. Start
 * checks the input, asks the HAL to begin and leaves the status list and the button states to the
 * base class call backs.
 */
using SyriRel.AppToolInterface;
using SyriRel.Utils;
using System;
using System.Windows.Forms;

namespace SyriRel.ConfigurationUtilityGUI
{
    /// <summary>
    /// EMCA Batch Programmer: programs every cable attached to the selected bridge, one after the
    /// other, until the library finishes or Stop is pressed.
    /// </summary>
    public class CyBatchProgrammer : CyBatchProgrammerBase
    {
        private CyDeviceListGui devList;
        private TextBox txtConfig;
        private TextBox txtFw;
        private TextBox txtFailSafeFw;
        private CheckBox chkSopp;
        private CheckBox chkSopdp;
        private CheckBox chkBcdIncrement;

        #region constructor
        public CyBatchProgrammer()
        {
            InitializeComponent();
            txtConfig = CyDialogLayout.AddFileRow(tblOptions, "Configuration:", "CYACD Files|*.cyacd");
            txtFw = CyDialogLayout.AddFileRow(tblOptions, "Firmware:", "CYACD Files|*.cyacd");
            txtFailSafeFw = CyDialogLayout.AddFileRow(tblOptions, "Fail-safe firmware:", "CYACD Files|*.cyacd");
            txtConfig.Text = CyUtility._openedConfigPath;
            FlowLayoutPanel checks = new FlowLayoutPanel();
            checks.AutoSize = true;
            checks.Controls.AddRange(new Control[] { chkSopp, chkSopdp, chkBcdIncrement });
            // RowCount++ appends the check row below the three file rows, and the span lets it use
            // all three columns.
            tblOptions.Controls.Add(checks, 0, tblOptions.RowCount++);
            tblOptions.SetColumnSpan(checks, 3);
        }
        #endregion

        protected override void BtnStart_Click(object sender, EventArgs e)
        {
            CyWDeviceTreeNode bridge = devList.GetSelectedNode();
            // The root of the tree is listed whatever its type, so a selected node can still be
            // something other than a bridge.
            if (bridge == null || bridge.type != CyCcgDeviceType.HID)
            {
                devList.SetStatusMessage("Select the bridge the cables are attached to");
                return;
            }
            if (!CyFileManagerInf.CheckFilePathExist(txtConfig.Text))
            {
                devList.SetStatusMessage("Select an existing configuration file");
                return;
            }
            lstStatus.Items.Clear();
            devList.SetStatusMessage("");
            // Only the configuration path is checked before this; the flags go as 0 or 1, and
            // false means the library did not take the batch.
            if (!CyHALInterface.BatchProgramEmcaStart((int)bridge.devId, txtConfig.Text, txtFw.Text, txtFailSafeFw.Text,
                chkSopp.Checked ? 1 : 0, chkSopdp.Checked ? 1 : 0, chkBcdIncrement.Checked ? 1 : 0))
            {
                devList.SetStatusMessage("Device library is busy, try again");
                return;
            }
            SyriRelMessageHandler.LogMessage("EMCA batch programming started on " + bridge.name, CyLogMessageType.CY_MSG_INFO);
            SetRunning(true);
        }

        private void InitializeComponent()
        {
            this.devList = new CyDeviceListGui(true, false);
            this.chkSopp = new CheckBox();
            this.chkSopdp = new CheckBox();
            this.chkBcdIncrement = new CheckBox();

            this.devList.Dock = DockStyle.Fill;
            this.chkSopp.Text = "Program SOP'";
            this.chkSopp.AutoSize = true;
            this.chkSopp.Checked = true;
            this.chkSopdp.Text = "Program SOP''";
            this.chkSopdp.AutoSize = true;
            this.chkBcdIncrement.Text = "Increment bcdDevice";
            this.chkBcdIncrement.AutoSize = true;
            InitializeBatchComponent("EMCA", this.devList, null, 600);
        }
    }
}
