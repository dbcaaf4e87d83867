using SyriRel.AppToolInterface;
using SyriRel.Utils;
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace SyriRel.ConfigurationUtilityGUI
{
    /// <summary>
    /// Dongle Batch Programmer: programs every dongle with the given VID and PID from the power
    /// delivery and billboard firmware and configuration files, until the library finishes or
    /// Stop is pressed.
    /// </summary>
    public class CyBatchProgrammerDongle : Form
    {
        private const string CyacdFilter = "CYACD Files|*.cyacd";
        private TableLayoutPanel tblOptions;
        private TextBox txtVid;
        private TextBox txtPid;
        private TextBox txtCcgFw;
        private TextBox txtCcgCf;
        private TextBox txtBbFw;
        private TextBox txtBbCf;
        private ListBox lstStatus;
        private Label lblStatus;
        private Button btnStart;
        private Button btnStop;
        private Button btnClose;
        private bool _running;
        private bool _closeAfterStop;

        #region constructor
        public CyBatchProgrammerDongle()
        {
            InitializeComponent();
            txtVid = AddHexRow("VID (hex):");
            txtPid = AddHexRow("PID (hex):");
            txtCcgFw = CyBatchProgrammer.AddFileRow(tblOptions, "PD firmware:", CyacdFilter);
            txtCcgCf = CyBatchProgrammer.AddFileRow(tblOptions, "PD configuration:", CyacdFilter);
            txtBbFw = CyBatchProgrammer.AddFileRow(tblOptions, "Billboard firmware:", CyacdFilter);
            txtBbCf = CyBatchProgrammer.AddFileRow(tblOptions, "Billboard configuration:", CyacdFilter);
            txtCcgCf.Text = CyUtility._openedConfigPath;
        }
        #endregion

        private TextBox AddHexRow(string label)
        {
            TextBox txtValue = new TextBox();
            txtValue.Width = 60;
            txtValue.MaxLength = 4;
            Label lblValue = new Label();
            lblValue.Text = label;
            lblValue.AutoSize = true;
            lblValue.Anchor = AnchorStyles.Left;
            int row = tblOptions.RowCount++;
            tblOptions.Controls.Add(lblValue, 0, row);
            tblOptions.Controls.Add(txtValue, 1, row);
            return txtValue;
        }

        #region form events
        private void BatchProgrammerDongle_Load(object sender, EventArgs e)
        {
            // The HAL calls the finish call back without a check, so it is set before any start.
            CyHALInterface.SetBatchCallBacks(new wDelFinishBatchProgramm(FinishBatch), new wStatusUpdateCb(UpdateStatus));
        }

        private void BtnStart_Click(object sender, EventArgs e)
        {
            int vid, pid;
            if (!int.TryParse(txtVid.Text, NumberStyles.HexNumber, null, out vid) ||
                !int.TryParse(txtPid.Text, NumberStyles.HexNumber, null, out pid))
            {
                lblStatus.Text = "Enter the VID and PID as hexadecimal numbers";
                return;
            }
            lstStatus.Items.Clear();
            if (!CyHALInterface.BatchProgramDongleStart(vid, pid, txtCcgFw.Text, txtCcgCf.Text, txtBbFw.Text, txtBbCf.Text))
            {
                lblStatus.Text = "Device library is busy, try again";
                return;
            }
            lblStatus.Text = "Programming dongles " + vid.ToString("X4") + ":" + pid.ToString("X4") + "...";
            SyriRelMessageHandler.LogMessage("Dongle batch programming started", CyLogMessageType.CY_MSG_INFO);
            SetRunning(true);
        }

        private void BtnStop_Click(object sender, EventArgs e)
        {
            btnStop.Enabled = false;
            CyHALInterface.BatchProgramStop();
        }

        private void BtnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void BatchProgrammerDongle_FormClosing(object sender, FormClosingEventArgs e)
        {
            // A running batch still calls back, so it is stopped first and the form closes when it
            // has finished.
            if (_running)
            {
                e.Cancel = true;
                _closeAfterStop = true;
                BtnStop_Click(sender, e);
                return;
            }
            CyHALInterface.RemoveCallBacks();
        }
        #endregion

        #region HAL call backs
        private void UpdateStatus(string status)
        {
            this.Invoke((MethodInvoker)delegate
            {
                lstStatus.Items.Add(status);
                lstStatus.TopIndex = lstStatus.Items.Count - 1;
            });
        }

        private void FinishBatch()
        {
            this.Invoke((MethodInvoker)delegate
            {
                lblStatus.Text = "Finished";
                SyriRelMessageHandler.LogMessage("Dongle batch programming finished", CyLogMessageType.CY_MSG_INFO);
                SetRunning(false);
                if (_closeAfterStop)
                {
                    this.Close();
                }
            });
        }
        #endregion

        private void SetRunning(bool running)
        {
            _running = running;
            btnStart.Enabled = !running;
            btnStop.Enabled = running;
            tblOptions.Enabled = !running;
        }

        private void InitializeComponent()
        {
            this.tblOptions = new TableLayoutPanel();
            this.lstStatus = new ListBox();
            this.lblStatus = new Label();
            this.btnStart = new Button();
            this.btnStop = new Button();
            this.btnClose = new Button();
            TableLayoutPanel table = new TableLayoutPanel();
            this.SuspendLayout();

            this.tblOptions.AutoSize = true;
            this.tblOptions.ColumnCount = 3;
            this.tblOptions.Dock = DockStyle.Fill;
            this.lstStatus.Dock = DockStyle.Fill;
            this.lstStatus.IntegralHeight = false;
            this.lblStatus.AutoSize = true;
            this.lblStatus.Anchor = AnchorStyles.Left;
            this.btnStart.Text = "Start";
            this.btnStart.Size = new Size(75, 23);
            this.btnStart.Click += new EventHandler(this.BtnStart_Click);
            this.btnStop.Text = "Stop";
            this.btnStop.Size = new Size(75, 23);
            this.btnStop.Enabled = false;
            this.btnStop.Click += new EventHandler(this.BtnStop_Click);
            this.btnClose.Text = "Close";
            this.btnClose.Size = new Size(75, 23);
            this.btnClose.Click += new EventHandler(this.BtnClose_Click);

            table.Dock = DockStyle.Fill;
            table.ColumnCount = 4;
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            table.ColumnStyles.Add(new ColumnStyle());
            table.ColumnStyles.Add(new ColumnStyle());
            table.ColumnStyles.Add(new ColumnStyle());
            table.RowCount = 3;
            table.RowStyles.Add(new RowStyle());
            table.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            table.RowStyles.Add(new RowStyle());
            table.Controls.Add(this.tblOptions, 0, 0);
            table.SetColumnSpan(this.tblOptions, 4);
            table.Controls.Add(this.lstStatus, 0, 1);
            table.SetColumnSpan(this.lstStatus, 4);
            table.Controls.Add(this.lblStatus, 0, 2);
            table.Controls.Add(this.btnStart, 1, 2);
            table.Controls.Add(this.btnStop, 2, 2);
            table.Controls.Add(this.btnClose, 3, 2);

            this.ClientSize = new Size(520, 440);
            this.Controls.Add(table);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new Size(536, 478);
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Dongle Batch Programmer";
            this.FormClosing += new FormClosingEventHandler(this.BatchProgrammerDongle_FormClosing);
            this.Load += new EventHandler(this.BatchProgrammerDongle_Load);
            this.ResumeLayout(false);
        }
    }
}
