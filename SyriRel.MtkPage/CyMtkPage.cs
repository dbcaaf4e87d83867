using SyriRel.DOMObjects;
using SyriRel.FileManager;
using SyriRel.HAL;
using SyriRel.MtkPage.Properties;
using SyriRel.Utils;
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace SyriRel.MtkPage
{
    /// <summary>
    /// Represents the CY MTK page.
    /// </summary>
    public partial class CyMtkPage : UserControl
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="CyMtkPage" /> class.
        /// </summary>
        public CyMtkPage()
        {
            InitializeComponent();
            // The DLL is marked busy for as long as this page exists. The Close button releases
            // it.
            CyPdHal.SetDllBusy(true);
        }

        #endregion Constructor

        #region Class members

        /// <summary>
        /// Occurs when [close page handler].
        /// </summary>
        public event EventHandler ClosePageHandler;

        // Checkbox indexes in checklistbox
        private const int CONFIG_CHECK_INDEX = 0;
        private const int TEST_CHECK_INDEX = 1;
        private const int STOP_CHECK_INDEX = 2;

        // Local variables
        private CyMtkDev[] m_devices;
        private ReportLogDelegate m_reportLogCb;
        private CyConfigTable m_config;
        private bool m_anyRowSelected;
        private bool m_mtkRunning;
        #endregion Class members

        #region Event handlers

        /// <summary>
        /// Called when [load].
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void CyMtkPage_Load(object sender, EventArgs e)
        {
            m_devices = new CyMtkDev[0];
            m_reportLogCb = ReportLogCb;
            // The delegate is kept in a field so it stays referenced for as long as the HAL holds
            // the callback.
            CyHalMtk.RegisterLogCallback(m_reportLogCb);
            LoadMtks();

            // Check by default
            chkdLstBoxOptions.SetItemChecked(CONFIG_CHECK_INDEX, true);
            chkdLstBoxOptions.SetItemChecked(TEST_CHECK_INDEX, true);
            chkdLstBoxOptions.SetItemChecked(STOP_CHECK_INDEX, true);

            // Start stays disabled until a valid configuration is loaded and the option and row
            // conditions pass in EnableStartIfAllConditionMet.
            tlsBtnStart.Enabled = false;
            tlsBtnStop.Enabled = false;
            m_mtkRunning = false;
        }

        /// <summary>
        /// Called when [MtkRowStatusChanged].
        /// </summary>
        /// <param name="curState">State of the current.</param>
        /// <param name="devIndex">Index of the device.</param>
        private void UpdateRowCallBack(CyMtkState curState, string cableId, int devIndex)
        {
            string stateStr = "";
            // The default yellow light is used for every state that is neither passed nor failed.
            // A state not listed below leaves stateStr empty, so the status cell is cleared.
            Bitmap led = Resources.yellow_led;
            switch (curState)
            {
                case CyMtkState.CABLE_DETACHED:
                    {
                        stateStr = Resources.CableDetachedState;
                        break;
                    }
                case CyMtkState.CABLE_ATTACHED:
                    {
                        stateStr = Resources.CableAttachedState;
                        break;
                    }
                case CyMtkState.CONFIGURING:
                    {
                        stateStr = Resources.ConfiguringState;
                        break;
                    }
                case CyMtkState.TESTING:
                    {
                        stateStr = Resources.TestingState;
                        break;
                    }
                case CyMtkState.PASSED:
                    {
                        stateStr = Resources.PassedState;
                        led = Resources.green_led;
                        break;
                    }
                case CyMtkState.FAILED:
                    {
                        stateStr = Resources.FailedState;
                        led = Resources.red_led;
                        break;
                    }
            }

            // Update row from main thread context since there is access to gui elements.
            this.Invoke(new MethodInvoker(() =>
            {
                // An empty cableId means no new ID was reported. In that case the cable ID already
                // shown in the row is kept.
                if (cableId != "")
                {
                    dataGridViewMtk[Cable_ID.Name, devIndex].Value = cableId;
                }

                dataGridViewMtk[Current_Status.Name, devIndex].Value = stateStr;
                dataGridViewMtk[Indicator.Name, devIndex].Value = led;

                // The stop-on-failure handler already runs on the UI thread, so it calls the stop
                // handler directly. Every device is stopped, not just the one that failed.
                if (curState == CyMtkState.FAILED &&
                    chkdLstBoxOptions.GetItemCheckState(STOP_CHECK_INDEX) == CheckState.Checked)
                {
                    tlsBtnStop_Click(this, new EventArgs());
                }
            }
            ));
        }

        #endregion Event handlers

        #region Helper Functions

        /// <summary>
        /// Loads the list of MTK.
        /// </summary>
        private void LoadMtks()
        {
            try
            {
                CyMtkInfo[] mtks = CyHalMtk.FindMtk();
                // A refresh replaces the device array and the row count together, keeping row i
                // matched to device i. Older devices are not stopped or unhooked here.
                m_devices = new CyMtkDev[mtks.Length];
                dataGridViewMtk.RowCount = mtks.Length;
                int i = 0;

                // Default checked Mtks. Setting header state to checked does it.
                (dataGridViewMtk.Columns[Check_box.Name] as CyGridViewCheckBoxColumn).SetHeaderState(true);

                foreach (var mtk in mtks)
                {
                    m_devices[i] = new CyMtkDev(i, mtk.testerID, UpdateRowCallBack);
                    m_devices[i].DeviceStopped += EnableStartIfAllDeviceStop;
                    dataGridViewMtk[Sl_No.Name, i].Value = i + 1;
                    dataGridViewMtk[Tester_ID.Name, i].Value = mtk.testerID;
                    dataGridViewMtk[Cable_ID.Name, i].Value = "";
                    dataGridViewMtk[Current_Status.Name, i].Value = "MTK Detected";
                    dataGridViewMtk[Indicator.Name, i].Value = Resources.white_led;
                    ++i;
                }

                // m_anyRowSelected is set only when at least one device was found. If no devices
                // are found, it keeps its previous value.
                if (i > 0)
                {
                    // There is atleast one row present
                    m_anyRowSelected = true;
                }
            }
            catch (Exception ex)
            {
                // Catch any exception and log failure.
                SyriRelMessageHandler.LogMessage(Resources.ExceptionOccuredMtkPrefix + ex.GetType().FullName, CyLogMessageType.MESSAGE_TYPE_ERROR);
                CyFileReadWrite.WriteToErrorLogFile(ex);
            }
        }

        /// <summary>
        /// Called when [btnBrowse clicked].
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void btnBrowse_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = "CYACD Files|*.cyacd;...";
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    txtCyacdPath.Text = dialog.FileName;
                }
            }
        }

        /// <summary>
        /// Called when [tlsBtnRefresh clicked].
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void tlsBtnRefresh_Click(object sender, EventArgs e)
        {
            LoadMtks();
        }

        /// <summary>
        /// Called when [tlsBtnStart clicked].
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void tlsBtnStart_Click(object sender, EventArgs e)
        {
            if (m_devices.Length == 0)
            {
                return;
            }

            int i = 0;
            // The options are read once, so all selected devices run with the same configure and
            // test choices.
            var configOption = chkdLstBoxOptions.GetItemCheckState(CONFIG_CHECK_INDEX);
            var testOption = chkdLstBoxOptions.GetItemCheckState(TEST_CHECK_INDEX);

            foreach (var device in m_devices)
            {
                // Read the boolean from datagrid
                var cell = (DataGridViewCheckBoxCell)dataGridViewMtk.Rows[i].Cells[0];

                // Each device is paired with the grid row of the same index, because LoadMtks
                // builds both from one list in the same order. The column's TrueValue is "1", so a
                // row checked through the header can hold "1" while a clicked cell can hold a
                // boolean. Both forms count as checked.
                if ((cell.Value == cell.TrueValue) || (cell.Value.ToString() == "True"))
                {
                    // Checkbox is checked. Proceed with MTK operation
                    device.Start(txtCyacdPath.Text,
                    configOption == CheckState.Checked ? true : false,
                    testOption == CheckState.Checked ? true : false);
                }

                i++;
            }

            tlsBtnStart.Enabled = false;
            tlsBtnStop.Enabled = true;
            tlsBtnRefresh.Enabled = false;
            chkdLstBoxOptions.Enabled = false;
            txtCyacdPath.Enabled = false;
            btnBrowse.Enabled = false;
            tlsBtnClose.Enabled = false;
            // Row selection and settings are locked while a run is active. UiChangesAfterStoppedMtk
            // undoes each of these changes.
            dataGridViewMtk.Columns[Check_box.Name].ReadOnly = true;
            m_mtkRunning = true;
        }

        /// <summary>
        /// Enables the start if all device stop.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void EnableStartIfAllDeviceStop(object sender, EventArgs e)
        {
            // Start is enabled again only after the last running device reports that it has
            // stopped. Each device's stop event checks all of them again.
            foreach (var device in m_devices)
            {
                if (device.IsRunning())
                {
                    return;
                }
            }

            // DeviceStopped can be raised from a worker thread or from the UI thread. The button
            // and grid changes have to run on the UI thread either way.
            if (this.InvokeRequired)
            {
                // Update UI from main thread context
                this.Invoke(new MethodInvoker(() =>
                {
                    UiChangesAfterStoppedMtk();
                }
                ));
            }
            else
            {
                UiChangesAfterStoppedMtk();
            }
        }

        /// <summary>
        /// Handles ui changes after all MTk stopped
        /// </summary>
        private void UiChangesAfterStoppedMtk()
        {
            tlsBtnStart.Enabled = true;
            tlsBtnStop.Enabled = false;
            tlsBtnRefresh.Enabled = true;
            chkdLstBoxOptions.Enabled = true;
            txtCyacdPath.Enabled = true;
            btnBrowse.Enabled = true;
            tlsBtnClose.Enabled = true;
            dataGridViewMtk.Columns[Check_box.Name].ReadOnly = false;
            m_mtkRunning = false;
        }

        /// <summary>
        /// Called when [tlsBtnStop clicked].
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void tlsBtnStop_Click(object sender, EventArgs e)
        {
            foreach (var device in m_devices)
            {
                device.Stop();
            }
        }
        #region Helper methods
        /// <summary>
        /// Checks if any of row is selected.
        /// </summary>
        private void CheckAnyRowSelected()
        {
            m_anyRowSelected = false;
            if (dataGridViewMtk.RowCount > 0)
            {
                // Read the boolean from datagrid
                var cell = (DataGridViewCheckBoxCell)dataGridViewMtk[Check_box.Name, 0];

                for (int index = 0; index < dataGridViewMtk.RowCount; index++)
                {
                    var value = dataGridViewMtk[Check_box.Name, index].Value;
                    if (value == cell.TrueValue || value.ToString() == "True")
                    {
                        // A row is selected. No need to check further
                        m_anyRowSelected = true;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Enables the start if all condition met.
        /// </summary>
        private void EnableStartIfAllConditionMet()
        {
            bool configAndtestEnable = false;
            // Start needs three things: a loaded configuration, at least one checked row, and at
            // least one of the configure or test options.
            if (m_config != null && m_anyRowSelected)
            {
                // Atleast one row is selected and options for configuration or test is selected
                if (chkdLstBoxOptions.GetItemChecked(CONFIG_CHECK_INDEX) || chkdLstBoxOptions.GetItemChecked(TEST_CHECK_INDEX))
                {
                    configAndtestEnable = true;
                }
            }

            // Update start button state
            tlsBtnStart.Enabled = configAndtestEnable;
        }

        /// <summary>
        /// Called to load configuration file present at txtCyacdPath.Text.
        /// reads, converts to config table and updates start button enable state if all conditions met.
        /// </summary>
        /// <returns>If configuration init success.</returns>
        private bool LoadCyacdFile()
        {
            bool isConfigInitSuccess = false;
            string cyacdText = "";
            var path = txtCyacdPath.Text;

            // A configuration is accepted only for a non-empty path to an existing file whose
            // extension is exactly ".cyacd". Any other path leaves m_config unchanged, which is
            // null when called from TextChanged.
            if (!string.IsNullOrEmpty(path) && CyFilePathManager.CheckFilePathExist(txtCyacdPath.Text) && CyFilePathManager.GetExtension(path) == ".cyacd")
            {
                // Valid file. Load it and update config table
                try
                {
                    CyacdReadWrite.ReadCyacdFile(path, out cyacdText);
                    m_config = CyConfigTable.CreateFromTable(cyacdText, "cmg_1");

                    // CreateFromTable was asked for "cmg_1", and the flag accessors are only on
                    // CyCmg1Config, so the table is read through that type.
                    if ((m_config as CyCmg1Config).GetAppleFlag())
                    {
                        // Apple mode set
                        SyriRelMessageHandler.LogMessage(Resources.InvalidConfiguration, CyLogMessageType.MESSAGE_TYPE_ERROR);
                        // Clearing the path raises TextChanged again. That reload sees an empty
                        // path and leaves m_config null, so Start stays disabled.
                        txtCyacdPath.Text = "";
                        m_config = null;
                    }
                    else
                    {
                        bool configLockFlag = (m_config as CyCmg1Config).GetConfigLockFlag();
                        // If the lock flag is set, the user has to confirm before the file is
                        // accepted. Answering No clears the path, the same way a rejected file is
                        // handled.
                        if (true == configLockFlag)
                        {
                            var result = MessageBox.Show(Resources.LockBitSetWarning, Utils.Properties.Resources.Utilsname
                                , MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                            if (result == DialogResult.No)
                            {
                                txtCyacdPath.Text = "";
                                m_config = null;
                            }
                            else
                            {
                                isConfigInitSuccess = true;
                            }
                        }
                        else
                        {
                            isConfigInitSuccess = true;
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Loading configuration failed", Utils.Properties.Resources.Utilsname, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    if (ex is CyInvalidCyacdFormat || ex is CyInvalidHexFormat || ex is CyDecodingFailedException || ex is SyriRelExceptionToBePopedUp)
                    {
                        SyriRelMessageHandler.LogMessage(ex.Message, CyLogMessageType.MESSAGE_TYPE_ERROR);
                        CyFileReadWrite.WriteToErrorLogFile(ex);
                    }
                    else
                    {
                        CyFileReadWrite.WriteToErrorLogFile(ex);
                        // Config format not valid.
                        SyriRelMessageHandler.LogMessage(Utils.Properties.Resources.ExceptionLogPrefix + ex.GetType().FullName, CyLogMessageType.MESSAGE_TYPE_ERROR);
                    }
                }
            }

            return isConfigInitSuccess;
        }

        /// <summary>
        /// Reports the log cb.
        /// </summary>
        /// <param name="devIndex">Index of the device.</param>
        /// <param name="message">The message.</param>
        private void ReportLogCb(int devIndex, string message)
        {
            // A negative index means the message is not tied to any hardware device, so it goes to
            // the common log.
            if (devIndex < 0)
            {
                // Does not correspond to any hardware device.
                SyriRelMessageHandler.LogMessage(message, CyLogMessageType.MESSAGE_TYPE_INFORMATIONAL);
            }
            else
            {
                // Before any device exists, device messages still go to the common log, with a
                // "DevN: " prefix. Once devices exist, an index past the array end is dropped.
                if (m_devices.Length == 0)
                {
                    if (devIndex >= 0)
                    {
                        message = "Dev" + devIndex + ": " + message;
                    }

                    SyriRelMessageHandler.LogMessage(message, CyLogMessageType.MESSAGE_TYPE_INFORMATIONAL);
                }
                else
                {
                    if (devIndex < m_devices.Length)
                    {
                        m_devices[devIndex].LogMessage(message);
                    }
                }
            }
        }

        /// <summary>
        /// Stops the mtk if whole MTK operation is running.
        /// </summary>
        private void StopMtksIfRunning()
        {
            if (m_mtkRunning)
            {
                tlsBtnStop_Click(this, new EventArgs());
            }

            // This wait relies on DeviceStopped clearing m_mtkRunning through
            // UiChangesAfterStoppedMtk. That path, like the row updates, uses Invoke onto the UI
            // thread, so the loop runs those pending calls while it waits there.
            while (m_mtkRunning)
            {
                Application.DoEvents();
                Thread.Sleep(500);
            }
        }
        #endregion

        #endregion Helper methods

        #region Event handlers
        /// <summary>
        /// Called when [tlsBtnClose clicked].
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void tlsBtnClose_Click(object sender, EventArgs e)
        {
            // The busy flag is cleared before the owner is notified. ClosePageHandler must have a
            // subscriber, because it is invoked without a null check.
            CyPdHal.SetDllBusy(false);
            ClosePageHandler(new object(), new EventArgs());
        }

        /// <summary>
        /// Called when [cy checked list box value changed].
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void chkdLstBoxOptions_SelectedValueChanged(object sender, EventArgs e)
        {
            EnableStartIfAllConditionMet();
        }

        /// <summary>
        /// Called when [data grid view Mtk value changed].
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="DataGridViewCellEventArgs"/> instance containing the event data.</param>
        private void dataGridViewMtk_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if ((sender as DataGridView).Columns[e.ColumnIndex] is DataGridViewCheckBoxColumn)
            {
                CheckAnyRowSelected();
                EnableStartIfAllConditionMet();
            }
        }

        /// <summary>
        /// Called when [data grid view Mtk cell content click].
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="DataGridViewCellEventArgs"/> instance containing the event data.</param>
        private void dataGridViewMtk_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            DataGridView gridView = (DataGridView)sender;
            // A RowIndex of -1 is a header click, which has no device behind it.
            if (gridView.Columns[e.ColumnIndex] is DataGridViewButtonColumn && e.RowIndex >= 0)
            {
                m_devices[e.RowIndex].SaveAndOpenLog();
            }
            else if (gridView.Columns[e.ColumnIndex] is DataGridViewCheckBoxColumn)
            {
                // Committing right away makes a checkbox click raise CellValueChanged now, instead
                // of when the cell loses focus.
                dataGridViewMtk.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

        /// <summary>
        /// Called when [data grid view Mtk cell content double click].
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="DataGridViewCellEventArgs"/> instance containing the event data.</param>
        private void dataGridViewMtk_CellContentDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            DataGridView gridView = (DataGridView)sender;
            if (gridView.Columns[e.ColumnIndex] is DataGridViewCheckBoxColumn)
            {
                dataGridViewMtk.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

        /// <summary>
        /// Handles the TextChanged event of the txtCyacdPath control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void txtCyacdPath_TextChanged(object sender, EventArgs e)
        {
            // The steps must run in this order. The old config is dropped first, so a failed or
            // rejected load can never leave a stale config enabling Start.
            m_config = null;                 // Invalidate m_config. Call EnableStartIfAllConditionMet() to set start button state to false;
            LoadCyacdFile();                 // Updates m_config with correct config;
            EnableStartIfAllConditionMet();  // Updates start button state.
        }

        #endregion Event handlers

        #region dispose
        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing">
        /// <c>true</c> to release both managed and unmanaged resources;
        /// <c>false</c> to release only unmanaged resources.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            // Devices are stopped before the components are disposed, so no device callback
            // touches a disposed grid.
            StopMtksIfRunning();
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }
        #endregion dispose
    }
}
