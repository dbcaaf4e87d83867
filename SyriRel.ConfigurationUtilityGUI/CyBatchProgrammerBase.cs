using SyriRel.AppToolInterface;
using SyriRel.Utils;
using System;
using System.Windows.Forms;

namespace SyriRel.ConfigurationUtilityGUI
{
    /// <summary>
    /// What the batch programmers share: the options, the status list the library's call backs fill,
    /// and Start, Stop and Close. A running batch is stopped first and the form closes when it has
    /// finished.
    /// </summary>
    public abstract class CyBatchProgrammerBase : Form
    {
        protected TableLayoutPanel tblOptions;
        protected ListBox lstStatus;
        private Button btnStart;
        private Button btnStop;
        private CyDeviceListGui _devList;
        private Label _lblStatus;
        private string _kind;
        private bool _running;
        private bool _closeAfterStop;
        private bool _stopped;

        #region form events
        /// <summary>
        /// Checks the options and starts the batch.
        /// </summary>
        protected abstract void BtnStart_Click(object sender, EventArgs e);

        private void BatchProgrammer_Load(object sender, EventArgs e)
        {
            // The HAL calls the finish call back without a check, so it is set before any start.
            CyHALInterface.SetBatchCallBacks(new wDelFinishBatchProgram(FinishBatch), new wStatusUpdateCb(UpdateStatus));
            if (_devList != null)
            {
                _devList.LoadDeviceList();
            }
        }

        private void BtnStop_Click(object sender, EventArgs e)
        {
            _stopped = true;
            btnStop.Enabled = false;
            CyHALInterface.BatchProgramStop();
        }

        private void BtnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void BatchProgrammer_FormClosing(object sender, FormClosingEventArgs e)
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
                if (_lblStatus != null)
                {
                    _lblStatus.Text = _stopped ? "Stopped" : "Finished";
                }
                SyriRelMessageHandler.LogMessage(_kind + " batch programming finished", CyLogMessageType.CY_MSG_INFO);
                SetRunning(false);
                if (_closeAfterStop)
                {
                    this.Close();
                }
            });
        }
        #endregion

        protected void SetRunning(bool running)
        {
            _running = running;
            // A batch that starts or has ended is no longer one that Stop was pressed for.
            _stopped = false;
            btnStart.Enabled = !running;
            btnStop.Enabled = running;
            tblOptions.Enabled = !running;
            if (_devList != null)
            {
                _devList.Enabled = !running;
            }
        }

        /// <summary>
        /// Lays the form out: the device list (null: none) over the options and the status list,
        /// then the status text (null: none) and the buttons. Kind names the batch in the title and
        /// the log.
        /// </summary>
        protected void InitializeBatchComponent(string kind, CyDeviceListGui devList, Label lblStatus, int height)
        {
            _kind = kind;
            _devList = devList;
            _lblStatus = lblStatus;
            this.tblOptions = new TableLayoutPanel();
            this.lstStatus = new ListBox();
            this.btnStart = CyDialogLayout.Button("Start", new EventHandler(this.BtnStart_Click));
            this.btnStop = CyDialogLayout.Button("Stop", new EventHandler(this.BtnStop_Click));
            this.SuspendLayout();

            this.tblOptions.AutoSize = true;
            this.tblOptions.ColumnCount = 3;
            this.tblOptions.Dock = DockStyle.Fill;
            this.lstStatus.Dock = DockStyle.Fill;
            this.lstStatus.IntegralHeight = false;
            this.btnStop.Enabled = false;

            Control[] rows = devList == null ? new Control[] { tblOptions, lstStatus } : new Control[] { devList, tblOptions, lstStatus };
            float[] percents = devList == null ? new float[] { 0, 100F } : new float[] { 50F, 0, 50F };
            CyDialogLayout.SetUp(this, CyDialogLayout.Table(rows, percents, lblStatus, btnStart, btnStop,
                CyDialogLayout.Button("Close", new EventHandler(this.BtnClose_Click))), kind + " Batch Programmer", 520, height);
            this.FormClosing += new FormClosingEventHandler(this.BatchProgrammer_FormClosing);
            this.Load += new EventHandler(this.BatchProgrammer_Load);
            this.ResumeLayout(false);
        }
    }
}
