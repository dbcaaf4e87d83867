using SyriRel.AppToolInterface;
using SyriRel.Utils;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SyriRel.ConfigurationUtilityGUI
{
    /// <summary>
    /// EMCA Batch Programmer: programs every cable attached to the selected bridge, one after the
    /// other, until the library finishes or Stop is pressed.
    /// </summary>
    public class CyBatchProgrammer : Form
    {
        private CyDeviceListGui devList;
        private TableLayoutPanel tblOptions;
        private TextBox txtConfig;
        private TextBox txtFw;
        private TextBox txtFailSafeFw;
        private CheckBox chkSopp;
        private CheckBox chkSopdp;
        private CheckBox chkBcdIncrement;
        private ListBox lstStatus;
        private Button btnStart;
        private Button btnStop;
        private Button btnClose;
        private bool _running;
        private bool _closeAfterStop;

        #region constructor
        public CyBatchProgrammer()
        {
            InitializeComponent();
            txtConfig = AddFileRow(tblOptions, "Configuration:", "CYACD Files|*.cyacd");
            txtFw = AddFileRow(tblOptions, "Firmware:", "CYACD Files|*.cyacd");
            txtFailSafeFw = AddFileRow(tblOptions, "Fail-safe firmware:", "CYACD Files|*.cyacd");
            txtConfig.Text = CyUtility._openedConfigPath;
            FlowLayoutPanel checks = new FlowLayoutPanel();
            checks.AutoSize = true;
            checks.Controls.AddRange(new Control[] { chkSopp, chkSopdp, chkBcdIncrement });
            tblOptions.Controls.Add(checks, 0, tblOptions.RowCount++);
            tblOptions.SetColumnSpan(checks, 3);
        }
        #endregion

        /// <summary>
        /// Adds a row "label, path box, Browse..." to a three-column table and returns the box.
        /// </summary>
        internal static TextBox AddFileRow(TableLayoutPanel table, string label, string filter)
        {
            TextBox txtPath = new TextBox();
            txtPath.Width = 280;
            Button btnBrowse = new Button();
            btnBrowse.Text = "Browse...";
            btnBrowse.Size = new Size(75, 23);
            btnBrowse.Click += delegate
            {
                OpenFileDialog openFileDlg = new OpenFileDialog();
                openFileDlg.Filter = filter;
                openFileDlg.RestoreDirectory = true;
                if (openFileDlg.ShowDialog() == DialogResult.OK)
                {
                    txtPath.Text = openFileDlg.FileName;
                }
            };
            Label lblPath = new Label();
            lblPath.Text = label;
            lblPath.AutoSize = true;
            lblPath.Anchor = AnchorStyles.Left;
            int row = table.RowCount++;
            table.Controls.Add(lblPath, 0, row);
            table.Controls.Add(txtPath, 1, row);
            table.Controls.Add(btnBrowse, 2, row);
            return txtPath;
        }

        #region form events
        private void BatchProgrammer_Load(object sender, EventArgs e)
        {
            // The HAL calls the finish call back without a check, so it is set before any start.
            CyHALInterface.SetBatchCallBacks(new wDelFinishBatchProgramm(FinishBatch), new wStatusUpdateCb(UpdateStatus));
            devList.LoadDeviceList();
        }

        private void BtnStart_Click(object sender, EventArgs e)
        {
            CyWDeviceTreeNode bridge = devList.GetSelectedNode();
            if (bridge == null || bridge.type != CyCcgDeviceType.RESERVED)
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
            if (!CyHALInterface.BatchProgramEmcaStart((int)bridge.devId, txtConfig.Text, txtFw.Text, txtFailSafeFw.Text,
                chkSopp.Checked ? 1 : 0, chkSopdp.Checked ? 1 : 0, chkBcdIncrement.Checked ? 1 : 0))
            {
                devList.SetStatusMessage("Device library is busy, try again");
                return;
            }
            SyriRelMessageHandler.LogMessage("EMCA batch programming started on " + bridge.name, CyLogMessageType.CY_MSG_INFO);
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
                SyriRelMessageHandler.LogMessage("EMCA batch programming finished", CyLogMessageType.CY_MSG_INFO);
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
            devList.Enabled = !running;
        }

        private void InitializeComponent()
        {
            this.devList = new CyDeviceListGui(true, false);
            this.tblOptions = new TableLayoutPanel();
            this.chkSopp = new CheckBox();
            this.chkSopdp = new CheckBox();
            this.chkBcdIncrement = new CheckBox();
            this.lstStatus = new ListBox();
            this.btnStart = new Button();
            this.btnStop = new Button();
            this.btnClose = new Button();
            TableLayoutPanel table = new TableLayoutPanel();
            this.SuspendLayout();

            this.devList.Dock = DockStyle.Fill;
            this.tblOptions.AutoSize = true;
            this.tblOptions.ColumnCount = 3;
            this.tblOptions.Dock = DockStyle.Fill;
            this.chkSopp.Text = "Program SOP'";
            this.chkSopp.AutoSize = true;
            this.chkSopp.Checked = true;
            this.chkSopdp.Text = "Program SOP''";
            this.chkSopdp.AutoSize = true;
            this.chkBcdIncrement.Text = "Increment bcdDevice";
            this.chkBcdIncrement.AutoSize = true;
            this.lstStatus.Dock = DockStyle.Fill;
            this.lstStatus.IntegralHeight = false;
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
            table.RowCount = 4;
            table.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            table.RowStyles.Add(new RowStyle());
            table.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            table.RowStyles.Add(new RowStyle());
            table.Controls.Add(this.devList, 0, 0);
            table.SetColumnSpan(this.devList, 4);
            table.Controls.Add(this.tblOptions, 0, 1);
            table.SetColumnSpan(this.tblOptions, 4);
            table.Controls.Add(this.lstStatus, 0, 2);
            table.SetColumnSpan(this.lstStatus, 4);
            table.Controls.Add(this.btnStart, 1, 3);
            table.Controls.Add(this.btnStop, 2, 3);
            table.Controls.Add(this.btnClose, 3, 3);

            this.ClientSize = new Size(520, 600);
            this.Controls.Add(table);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new Size(536, 638);
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "EMCA Batch Programmer";
            this.FormClosing += new FormClosingEventHandler(this.BatchProgrammer_FormClosing);
            this.Load += new EventHandler(this.BatchProgrammer_Load);
            this.ResumeLayout(false);
        }
    }
}
