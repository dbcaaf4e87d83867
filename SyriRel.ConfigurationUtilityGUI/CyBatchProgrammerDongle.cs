/*
 * Starts batch programming of the dongles with one VID and PID, with no device list. The base
 * layout is built first because the hex and file rows are appended to its options table. The
 * status label belongs to this form and shows the input errors, the start message and, set by the
 * base class, Finished or Stopped.
 */
using SyriRel.AppToolInterface;
using SyriRel.Utils;
using System;
using System.Globalization;
using System.Windows.Forms;

namespace SyriRel.ConfigurationUtilityGUI
{
    /// <summary>
    /// Dongle Batch Programmer: programs every dongle with the given VID and PID from the power
    /// delivery and billboard firmware and configuration files, until the library finishes or
    /// Stop is pressed.
    /// </summary>
    public class CyBatchProgrammerDongle : CyBatchProgrammerBase
    {
        private const string CyacdFilter = "CYACD Files|*.cyacd";
        private TextBox txtVid;
        private TextBox txtPid;
        private TextBox txtCcgFw;
        private TextBox txtCcgCf;
        private TextBox txtBbFw;
        private TextBox txtBbCf;
        private Label lblStatus;

        #region constructor
        public CyBatchProgrammerDongle()
        {
            this.lblStatus = new Label();
            this.lblStatus.AutoSize = true;
            this.lblStatus.Anchor = AnchorStyles.Left;
            InitializeBatchComponent("Dongle", null, this.lblStatus, 440);
            txtVid = AddHexRow("VID (hex):");
            txtPid = AddHexRow("PID (hex):");
            txtCcgFw = CyDialogLayout.AddFileRow(tblOptions, "PD firmware:", CyacdFilter);
            txtCcgCf = CyDialogLayout.AddFileRow(tblOptions, "PD configuration:", CyacdFilter);
            txtBbFw = CyDialogLayout.AddFileRow(tblOptions, "Billboard firmware:", CyacdFilter);
            txtBbCf = CyDialogLayout.AddFileRow(tblOptions, "Billboard configuration:", CyacdFilter);
            txtCcgCf.Text = CyUtility._openedConfigPath;
        }
        #endregion

        private TextBox AddHexRow(string label)
        {
            TextBox txtValue = new TextBox();
            txtValue.Width = 60;
            // Four characters hold a 16-bit hex value, so the largest accepted is FFFF.
            txtValue.MaxLength = 4;
            CyDialogLayout.AddRow(tblOptions, label, txtValue);
            return txtValue;
        }

        protected override void BtnStart_Click(object sender, EventArgs e)
        {
            int vid, pid;
            // HexNumber takes no 0x prefix and no sign, though surrounding spaces are allowed:
            // "1A" gives 26, while "0x1A" or an empty box stops the start here.
            if (!int.TryParse(txtVid.Text, NumberStyles.HexNumber, null, out vid) ||
                !int.TryParse(txtPid.Text, NumberStyles.HexNumber, null, out pid))
            {
                lblStatus.Text = "Enter the VID and PID as hexadecimal numbers";
                return;
            }
            lstStatus.Items.Clear();
            // The file paths are passed as typed, empty or not; false means the library did not
            // take the batch.
            if (!CyHALInterface.BatchProgramDongleStart(vid, pid, txtCcgFw.Text, txtCcgCf.Text, txtBbFw.Text, txtBbCf.Text))
            {
                lblStatus.Text = "Device library is busy, try again";
                return;
            }
            // X4 pads to four hex digits, so 1A shows as 001A.
            lblStatus.Text = "Programming dongles " + vid.ToString("X4") + ":" + pid.ToString("X4") + "...";
            SyriRelMessageHandler.LogMessage("Dongle batch programming started", CyLogMessageType.CY_MSG_INFO);
            SetRunning(true);
        }
    }
}
