/*
 * Acts as the main window's logic: it routes callbacks from the message handler and the hardware
 * interface into the log, status strip and help pane, and it turns menu and toolbar commands into
 * dialogs, file loads and saves. Shared state sits mostly in static CyUtility fields (_saved,
 * _configMode, _saveToFw, output paths) and in _activePage, the one configuration page shown at
 * tab index 1. The constructor registers the callbacks before anything else runs. Load then
 * applies the stored settings, enumerates devices and, when command-line arguments are present,
 * switches into config mode and loads the requested file. Most commands first pass an
 * unsaved-changes check. Callbacks that may arrive from other threads are marshalled onto the UI
 * thread with Invoke.
 */
using System;
using System.Windows.Forms;
using SyriRel.ConfigWindow;
using SyriRel.Utils;
using SyriRel.AppToolInterface;
using System.Drawing;

namespace SyriRel.ConfigurationUtilityGUI
{
    public partial class SyriRelConfiguration : Form
    {
        /// <summary>
        /// Set to true in Load only after the start page's Url is assigned; webPage_Navigating
        /// starts cancelling navigations only once it is true.
        /// </summary>
        private bool _initializeStatus = false;
        /// <summary>
        /// The configuration control placed in tab index 1 by CreateNewConfiguration, and the
        /// object that the save commands act on. It is null until a configuration has been created;
        /// the save and configure commands start disabled and are first enabled in
        /// CreateNewConfiguration.
        /// </summary>
        private CyConfigurationGUI _activePage;
        /// <summary>
        /// Derived from the foot label text each time a page is created, and passed to
        /// SaveToFwFiles.
        /// </summary>
        private bool _isConfigWithFw;
        /// <summary>
        /// When true, Save to Firmware File is kept disabled, both after creating a page and after
        /// the MTK tab closes.
        /// </summary>
        private bool _isBillBoard;
        /// <summary>
        /// Command-line arguments kept for Load; any non-empty array puts the form into config
        /// mode.
        /// </summary>
        private String[] _args;

        /// <summary>
        /// Hands delegates to this form's methods to the message handler and the hardware
        /// interface. Those components then update the status strip, help pane, log, popups,
        /// message tab and progress bar only through these callbacks.
        /// </summary>
        private void InitializeEventHandlers()
        {
            SyriRelMessageHandler.Initialize(new SyriRelMessageHandler.delSetFootLabel(SetFootLabel),
                new SyriRelMessageHandler.delSetHelpmessage(SetHelpMessage),
                new SyriRelMessageHandler.delMessageLogger(LogMessage),
                new SyriRelMessageHandler.delPopupMessage(PopupMessage),
                new SyriRelMessageHandler.delChangeTab(ChangeMessageTab));

            CyHALInterface.Initialize(new SyriRel.AppToolInterface.wDelSetConnectedDevice(UpdateCount),
                new SyriRel.AppToolInterface.wDelCreateConfig(CreateConfigFromReadDevice),
                new SyriRel.AppToolInterface.wDelSetProgressBar(SetProgressBar));
        }

        /// <summary>
        /// InitializeComponent must run before InitializeEventHandlers so that every control a
        /// callback touches already exists when the first callback arrives.
        /// </summary>
        public SyriRelConfiguration(String[] args)
        {
            InitializeComponent();
            InitializeEventHandlers();

            // Rereads the persisted settings so that LoadSettingsAndSetDll, called from Load, sees
            // their stored values.
            SyriRel.ConfigurationUtilityGUI.Properties.Settings.Default.Reload();

            // Starting as saved means the first New, Open or Close does not prompt, because no
            // page exists yet.
            CyUtility._saved = true;
            // Verbose output stays on until Load replaces this value with the stored verbose
            // setting.
            SyriRelMessageHandler._verbose = true;
            _args = args;
        }

        /// <summary>
        /// Applies the settings before device enumeration, so the hardware interface is configured
        /// first. The command-line arguments are handled last, after the device list has been
        /// built.
        /// </summary>
        private void ZendabexConfiguration_Load(object sender, EventArgs e)
        {
            webPage.Url = new Uri(CyFileManagerInf.GetWebPageUriString());
            _initializeStatus = true;
            LoadSettingsAndSetDll();
            // Update forces an immediate repaint, so the form is drawn before the possibly slow
            // file load below.
            CyHALInterface.FindAllDeviceList(false);
            Update();

            // In config mode the form edits and saves a single file, and the process exit code
            // reports the outcome; almost every command that opens, reads or programs is disabled.
            if (_args.Length != 0)
            {
                CyUtility._configMode = true;
                //Disable only menu item as these are poped up from configuration tools.
                this.tlsBtnOpen.Enabled = false;
                this.tlsBtnNew.Enabled = false;
                this.tlsBtnRead.Enabled = false;
                this.tlsBtnFwUpdt.Enabled = false;
                this.tlsBtnConfigure.Enabled = false;
                this.tlsMenNew.Enabled = false;
                this.tlsMenuConfigure.Enabled = false;
                this.tlsMenuDongleBatch.Enabled = false;
                this.tlsMenuEmcaBatch.Enabled = false;
                this.tlsMenuFwUpdate.Enabled = false;
                this.tlsMenuOpen.Enabled = false;
                this.tlsMenuOpenFw.Enabled = false;
                this.tlsMenuOption.Enabled = false;
                this.tlsMenuRead.Enabled = false;
                this.tlsMenuSaveFw.Enabled = false;
                this.tlsMnuTools.Enabled = false;
                

                // Stays empty when neither -i nor -if is given; in that case the form stays open
                // in config mode showing only the Start Page.
                String inputPath = "";
                // Remains 0 unless both -if and -index are given.
                int imgIndex = 0;
                // "-i" saves to an ordinary configuration file, and "-if" saves to firmware. If
                // neither is given, inputPath stays empty and nothing is created.
                if (CyUtility.GetParameters(_args, "-i", ref inputPath))
                {
                    CyUtility._saveToFw = false;
                }
                else if (CyUtility.GetParameters(_args, "-if", ref inputPath))
                {
                    CyUtility._saveToFw = true;
                    string indexStr = "";
                    if (CyUtility.GetParameters(_args, "-index", ref indexStr))
                    {
                          // Parsed as decimal, so "-index 1" gives 1. Text that is not a number
                          // throws FormatException, and values outside -32768..32767 throw
                          // OverflowException. A negative index makes CreateNewConfiguration take
                          // its non-image constructor.
                          imgIndex = Convert.ToInt16(indexStr, 10);
                    }   
                }
                // The output paths are read straight into shared CyUtility fields so that the
                // saving code can reach them.
                CyUtility.GetParameters(_args, "-o", ref CyUtility._outPath1);
                CyUtility.GetParameters(_args, "-o2", ref CyUtility._outPath2);

                if (inputPath != "")
                {
                    if (CyUtility._saveToFw)
                    {
                        // Passing imgIndex, 0 by default, selects the firmware-image constructor
                        // in CreateNewConfiguration. On failure the exit code is set to Error and
                        // the form closes.
                        if (!CreateNewConfiguration(null, inputPath, 0, null, imgIndex))
                        {
                            ZENDABEX.ConfigurationUtilityGUI.Program.exitCode = ZENDABEX.ConfigurationUtilityGUI.Program.RetCode.Error;
                            this.Close();
                            // Return after Close so nothing else in Load runs on a form that is
                            // closing.
                            return;
                        }
                    }
                    else if (!CreateNewConfiguration(null, inputPath))
                    {
                        ZENDABEX.ConfigurationUtilityGUI.Program.exitCode = ZENDABEX.ConfigurationUtilityGUI.Program.RetCode.Error;
                        this.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Copies the persisted settings into shared statics and pushes four of them to the
        /// hardware interface. Each setter is retried every 500 ms until it returns true, with no
        /// retry limit. Because this runs on the UI thread during Load, the window stays
        /// unresponsive until all four setters have succeeded.
        /// </summary>
        private void LoadSettingsAndSetDll()
        {

            //Set Verbose flag
            SyriRelMessageHandler._verbose = SyriRel.ConfigurationUtilityGUI.Properties.Settings.Default.verbose;

            CyUtility._allowMultPdos = SyriRel.ConfigurationUtilityGUI.Properties.Settings.Default.allow_mult_pdos;
            CyUtility._cTemplateIndex = SyriRel.ConfigurationUtilityGUI.Properties.Settings.Default.c_template_index;
            int reEnumDelay = (int)SyriRel.ConfigurationUtilityGUI.Properties.Settings.Default.re_enum_delay;
            int ufpResetDelay = (int)SyriRel.ConfigurationUtilityGUI.Properties.Settings.Default.ufp_reset_delay;
            string hpiSlaveAddr = SyriRel.ConfigurationUtilityGUI.Properties.Settings.Default.hpi_slave_addr;
            // This uint is cast to int when passed below, so a value above int.MaxValue arrives as
            // a negative number.
            uint defVid = SyriRel.ConfigurationUtilityGUI.Properties.Settings.Default.def_flash_vid;
            byte defMode = SyriRel.ConfigurationUtilityGUI.Properties.Settings.Default.def_flash_mode;

            while (!CyHALInterface.SetReEnumerationDelay(reEnumDelay))
            {
                System.Threading.Thread.Sleep(500);
            }
            while (!CyHALInterface.SetUfpResetTimeout(ufpResetDelay))
            {
                System.Threading.Thread.Sleep(500);
            }
            while (!CyHALInterface.SetHpiSlaveAddressList(hpiSlaveAddr))
            {
                System.Threading.Thread.Sleep(500);
            }
            while (!CyHALInterface.SetDefaultFlashingParam((int)defVid, defMode))
            {
                System.Threading.Thread.Sleep(500);
            }
        }

        /// <summary>
        /// Draws the image stretched into a new bitmap of exactly newWidth by newHeight, so the
        /// aspect ratio is not kept; 64x32 scaled to 20x20 is squashed. The Graphics object is
        /// disposed here, and the returned bitmap belongs to the caller.
        /// </summary>
        public static Bitmap ScaleImage(Image image, int newWidth, int newHeight)
        {
            Bitmap newImage = new Bitmap(newWidth, newHeight);
            using (Graphics gr = Graphics.FromImage(newImage))
            {
                gr.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                gr.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                gr.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
                gr.DrawImage(image, new Rectangle(0, 0, newWidth, newHeight));
            }
            return newImage;
        }

        /// <summary>
        /// Returns true when Configure may proceed. If no file path is recorded, the user must save
        /// (Yes) or abort (No), because a Yes/No box offers no way to continue without saving. If a
        /// path exists but changes are unsaved, Yes saves, No continues without saving and Cancel
        /// aborts. If the page is saved and has a path, it returns true without a prompt.
        /// </summary>
        private bool HandleUnsavedConfigWhenConfigClicked()
        {
            bool result = true;
            if (!CyUtility._saved || String.IsNullOrEmpty(CyUtility._openedConfigPath))
            {
                if (String.IsNullOrEmpty(CyUtility._openedConfigPath))
                {
                    DialogResult configResult = MessageBox.Show(SyriRel.ConfigurationUtilityGUI.Properties.Resources.ConfigurationForceSaveMessage,
                        SyriRel.ConfigurationUtilityGUI.Properties.Resources.EZ_PD_Utility_Name, MessageBoxButtons.YesNo,
                        MessageBoxIcon.Warning);
                    if (configResult == DialogResult.Yes)
                    {
                        result = SaveConfiguration();
                    }
                    else if (configResult == DialogResult.No)
                    {
                        result = false;
                    }
                }
                else
                {
                    DialogResult configResult = MessageBox.Show(SyriRel.ConfigurationUtilityGUI.Properties.Resources.ConfigurationSaveWarningMessage,
                        SyriRel.ConfigurationUtilityGUI.Properties.Resources.EZ_PD_Utility_Name, MessageBoxButtons.YesNoCancel,
                        MessageBoxIcon.Warning);
                    if (configResult == DialogResult.Yes)
                    {
                        result = SaveConfiguration();
                    }
                    else if (configResult == DialogResult.Cancel)
                    {
                        result = false;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Returns true when the caller may go on. With unsaved changes, Yes continues only if the
        /// save succeeds, No discards the changes and continues, and Cancel stops. With no unsaved
        /// changes it returns true without a prompt.
        /// </summary>
        private bool HandleUnsavedConfig()
        {
            bool result = true;
            if (!CyUtility._saved)
            {
                DialogResult configResult = MessageBox.Show(SyriRel.ConfigurationUtilityGUI.Properties.Resources.ConfigurationSaveWarningMessage,
                    SyriRel.ConfigurationUtilityGUI.Properties.Resources.EZ_PD_Utility_Name, MessageBoxButtons.YesNoCancel,
                    MessageBoxIcon.Warning);
                if (configResult == DialogResult.Yes)
                {
                    result = SaveConfiguration();
                }
                else if (configResult == DialogResult.Cancel)
                {
                    result = false;
                }
            }
            return result;
        }

        /// <summary>
        /// Close raises FormClosing, so Exit runs through the same unsaved-changes check as closing
        /// the window.
        /// </summary>
        private void TlsMenuExit_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void TlsMenuAbout_Click(object sender, EventArgs e)
        {
            CyAbout about = new CyAbout();
            about.ShowDialog();
        }

        /// <summary>
        /// The read dialog does not create the page here; the hardware interface calls
        /// CreateConfigFromReadDevice, which was registered for that purpose in
        /// InitializeEventHandlers.
        /// </summary>
        private void TlsBtnRead_Click(object sender, EventArgs e)
        {
            if (!HandleUnsavedConfig())
            {
                return;
            }
            CyReadFromDevice readFromDevice = new CyReadFromDevice();
            readFromDevice.ShowDialog();
        }

        /// <summary>
        /// An unshown, maximized Form serves as the parent of the help viewer. Any failure to open
        /// the help file is reported in a message box.
        /// </summary>
        private void TlsMenuTopics_Click(object sender, EventArgs e)
        {
            Form form = new Form();
            form.WindowState = FormWindowState.Maximized;
            string helpFilePath = CyFileManagerInf.GetChmHelpPath();
            try
            {
                Help.ShowHelp(form, helpFilePath, HelpNavigator.KeywordIndex, SyriRel.ConfigurationUtilityGUI.Properties.Resources.ChmKeyHome);
            }
            catch (Exception) { MessageBox.Show(SyriRel.ConfigurationUtilityGUI.Properties.Resources.ErrorWhileLoadingHelp, SyriRel.ConfigurationUtilityGUI.Properties.Resources.EZ_PD_Utility_Name, MessageBoxButtons.OK, MessageBoxIcon.Exclamation); }


        }

        /// <summary>
        /// Returns true when the page was saved. UpdateCellValue runs before either save path, so
        /// both work on the page's current values. In config mode a single save ends the session:
        /// the exit code is set and the form closes.
        /// </summary>
        public bool SaveConfiguration()
        {
            bool result = true;
            _activePage.UpdateCellValue();
            try
            {
                if (CyUtility._configMode)
                {
                    _activePage.SaveToFileInConfigMode();
                }
                else
                {
                    // A cancelled Save As dialog returns false, so the caller's action is stopped.
                    result = _activePage.SaveToFiles();
                }
                if (result)
                {
                    LogMessage(SyriRel.ConfigurationUtilityGUI.Properties.Resources.SavingCompleteLog, CyLogMessageType.CY_MSG_INFO);
                }
            }
            catch (CySavingCheckFailedException ex)
            {
                MessageBox.Show(ex.Message, SyriRel.ConfigurationUtilityGUI.Properties.Resources.EZ_PD_Utility_Name, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }
            catch (Exception ex)
            {
                // A cancelled operation shows no message but still makes the result false.
                if (!(ex is SyriRelExceptionOperationCancelled))
                {
                    MessageBox.Show(SyriRel.ConfigurationUtilityGUI.Properties.Resources.SavingFailedMsg,
                        SyriRel.ConfigurationUtilityGUI.Properties.Resources.EZ_PD_Utility_Name, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    // For these exception types the message itself is logged, and the error log
                    // file is written only in config mode. Any other exception is always written
                    // to the error log file and logged by its full type name.
                    if (ex is CyInvalidCyacdFormat || ex is CyInvalidHexFormat || ex is CyDecodingFailedException || ex is SyriRelExceptionToBePopedUp)
                    {
                        LogMessage(ex.Message, CyLogMessageType.CY_MSG_ERROR);
                        if (CyUtility._configMode)
                        {
                            CyFileManagerInf.WriteToErrorLogFile(ex);
                        }
                    }
                    else
                    {
                        CyFileManagerInf.WriteToErrorLogFile(ex);
                        LogMessage(SyriRel.ConfigurationUtilityGUI.Properties.Resources.ExceptionLogPrefix + ex.GetType().FullName, CyLogMessageType.CY_MSG_ERROR);
                    }
                }
                result = false;
            }
            // Runs for every outcome except the early return above, so a failed or cancelled save
            // in config mode also closes the form, with exit code Error.
            if (CyUtility._configMode)
            {
                if (!result)
                {
                    ZENDABEX.ConfigurationUtilityGUI.Program.exitCode = ZENDABEX.ConfigurationUtilityGUI.Program.RetCode.Error;
                }
                else
                {
                    ZENDABEX.ConfigurationUtilityGUI.Program.exitCode = ZENDABEX.ConfigurationUtilityGUI.Program.RetCode.Saved;
                }
                this.Close();
            }
            return result;
        }

        /// <summary>
        /// Cancels the close when the user picks Cancel or the save fails. Otherwise the device
        /// event watcher is stopped before the form is disposed and the application exits.
        /// </summary>
        private void UsbPdConfiguration_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (!HandleUnsavedConfig())
            {
                e.Cancel = true;
                return;
            }
            CyHALInterface.StopEventWatcher();
            this.Dispose();
            this.Close();
            Application.Exit();
        }

        /// <summary>
        /// Uses the stricter check, which requires the configuration to have a file path before
        /// configuring.
        /// </summary>
        private void TlsBtnConfigure_Click(object sender, EventArgs e)
        {
            if (!HandleUnsavedConfigWhenConfigClicked())
            {
                return;
            }
            CyConfigureDevice configureDevice = new CyConfigureDevice();
            configureDevice.ShowDialog();
            return;
        }

        /// <summary>
        /// Called by the hardware interface. Invoke runs the page creation on the UI thread and
        /// blocks the caller until it finishes. With no application or path, the tab is named from
        /// siId.
        /// </summary>
        private void CreateConfigFromReadDevice(uint siId, string confTable)
        {
            this.Invoke(new MethodInvoker(delegate()
            {
                CreateNewConfiguration(null, null, siId, confTable);
            }));
        }

        /// <summary>
        /// Opens the manual through the process start mechanism using the file path. Close frees
        /// the Process object but does not end the viewer.
        /// </summary>
        private void TlsMenuManual_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process proc = new System.Diagnostics.Process();
            string filePath = CyFileManagerInf.GetUserManualPath();
            try
            {
                proc.StartInfo.FileName = filePath;
                proc.Start();
                proc.Close();
            }
            catch (Exception) { MessageBox.Show(SyriRel.ConfigurationUtilityGUI.Properties.Resources.ErrorWhileLoadingUserManual, SyriRel.ConfigurationUtilityGUI.Properties.Resources.EZ_PD_Utility_Name, MessageBoxButtons.OK, MessageBoxIcon.Exclamation); }
        }

        private void tlsBtnFwUpdt_Click(object sender, EventArgs e)
        {
            if (!HandleUnsavedConfig())
            {
                return;
            }
            CyFirmwareUpdate firmwareUpdate = new CyFirmwareUpdate();
            firmwareUpdate.ShowDialog();
            return;
        }

        private void TlsBtnSave_Click(object sender, EventArgs e)
        {
            SaveConfiguration();
        }

        /// <summary>
        /// Uses the same error handling as SaveConfiguration but returns nothing and has no
        /// config-mode exit handling. The completion message is logged only when SaveToFwFiles
        /// returns without throwing.
        /// </summary>
        private void TlsMenuSaveFw_Click(object sender, EventArgs ev)
        {
            _activePage.UpdateCellValue();
            try
            {
                _activePage.SaveToFwFiles(_isConfigWithFw);
                LogMessage(SyriRel.ConfigurationUtilityGUI.Properties.Resources.SavingCompleteLog, CyLogMessageType.CY_MSG_INFO);
            }
            catch (CySavingCheckFailedException ex)
            {
                MessageBox.Show(ex.Message, SyriRel.ConfigurationUtilityGUI.Properties.Resources.EZ_PD_Utility_Name, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            catch (Exception ex)
            {
                if (!(ex is SyriRelExceptionOperationCancelled))
                {
                    MessageBox.Show(SyriRel.ConfigurationUtilityGUI.Properties.Resources.SavingFailedMsg, SyriRel.ConfigurationUtilityGUI.Properties.Resources.EZ_PD_Utility_Name, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    if (ex is CyInvalidCyacdFormat || ex is CyInvalidHexFormat || ex is CyDecodingFailedException || ex is SyriRelExceptionToBePopedUp)
                    {
                        LogMessage(ex.Message, CyLogMessageType.CY_MSG_ERROR);
                        if (CyUtility._configMode)
                        {
                            CyFileManagerInf.WriteToErrorLogFile(ex);
                        }
                    }
                    else
                    {
                        CyFileManagerInf.WriteToErrorLogFile(ex);
                        LogMessage(SyriRel.ConfigurationUtilityGUI.Properties.Resources.ExceptionLogPrefix + ex.GetType().FullName, CyLogMessageType.CY_MSG_ERROR);
                    }
                }
            }
        }

        /// <summary>
        /// The unsaved check runs before the file dialog, so cancelling the prompt never shows the
        /// dialog.
        /// </summary>
        private void TlsBtnOpen_Click(object sender, EventArgs e)
        {
            //Check needed to release dll and Create new dll instance 
            if (!HandleUnsavedConfig())
            {
                return;
            }

            OpenFileDialog openFileDlg = new OpenFileDialog();
            openFileDlg.Filter = "XML & CYACD|*.xml;*.cyacd";
            openFileDlg.RestoreDirectory = true;
            if (openFileDlg.ShowDialog() == DialogResult.OK)
            {
                // imgIndex keeps its default of -1 here, so the page is built through the
                // non-image constructor with this path.
                CreateNewConfiguration(null, openFileDlg.FileName);
            }
        }

        /// <summary>
        /// Prompts about unsaved changes first, then asks for a firmware file and the image to load
        /// from it.
        /// </summary>
        private void TlsMenuOpenFw_Click(object sender, EventArgs e)
        {
            //Check needed to release dll and Create new dll instance 
            if (!HandleUnsavedConfig())
            {
                return;
            }

            CyOpenDialogWithImgIndex openFileDlg = new CyOpenDialogWithImgIndex();
            openFileDlg.Filter = "CYACD & HEX Files|*.cyacd;*.hex";
            if (openFileDlg.ShowDialog() == DialogResult.OK)
            {
                // Image 1 maps to index 0 and otherwise to 1. Either value is non-negative, so the
                // firmware-image constructor is used.
                int index = openFileDlg.Image1 ? 0 : 1;
                CreateNewConfiguration(null, openFileDlg.FileName, 0, null, index);
            }
        }

        /// <summary>
        /// Handles F1 anywhere on the form, because KeyPreview is on, by opening the help file at
        /// its home keyword in front of an unshown, maximized parent.
        /// </summary>
        private void ZendabexConfiguration_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            System.Windows.Forms.Form form = new System.Windows.Forms.Form()
            {
                WindowState = FormWindowState.Maximized,
            };

            Help.ShowHelp(form, CyFileManagerInf.GetChmHelpPath(), HelpNavigator.KeywordIndex, SyriRel.ConfigurationUtilityGUI.Properties.Resources.ChmKeyHome);
        }

        /// <summary>
        /// Once initialization is done, every navigation inside the start page is cancelled and a
        /// fixed site is opened in the external browser instead.
        /// </summary>
        private void webPage_Navigating(object sender, WebBrowserNavigatingEventArgs e)
        {
            if (_initializeStatus)
            {
                e.Cancel = true;
                System.Diagnostics.Process.Start("http://www.vendor.example/Type-C/");
            }
        }

        /// <summary>
        /// The options dialog opens only after the unsaved-changes check lets the action continue.
        /// </summary>
        private void TlsMenuOption_Click(object sender, EventArgs e)
        {
            if (HandleUnsavedConfig())
            {
                CyfrmOptions form = new CyfrmOptions();
                form.ShowDialog();
            }
        }

        /// <summary>
        /// An empty log returns before any dialog. Otherwise the whole log text is written to the
        /// chosen .txt file.
        /// </summary>
        private void BtnSaveLog_Click(object sender, EventArgs e)
        {
            if (msgLog.Text == "")
            {
                return;
            }
            SaveFileDialog saveFileDlg = new SaveFileDialog();
            saveFileDlg.Title = "Save Log";
            saveFileDlg.DefaultExt = "txt";
            saveFileDlg.Filter = "Log Files(*.txt;)|*.txt;";
            saveFileDlg.InitialDirectory = CyFileManagerInf.GetMyComputerPath();
            saveFileDlg.RestoreDirectory = true;
            if (saveFileDlg.ShowDialog() == DialogResult.OK)
            {
                CyFileManagerInf.WriteMessageLog(saveFileDlg.FileName, msgLog.Text);
            }
        }

        /// <summary>
        /// Builds a page from one source and shows it as tab 1. With imgIndex &gt;= 0 it uses the
        /// firmware-image constructor with path and index, and application, sid and table are not
        /// passed. Otherwise it uses the constructor that takes application, path, sid and table.
        /// It returns true on success and false on any exception; a cancellation returns false
        /// without a message box.
        /// </summary>
        public bool CreateNewConfiguration(CyWAppType application, string path = null, uint sid = 0, string table = null, int imgIndex = -1)
        {
            try
            {
                if (imgIndex >= 0)
                    _activePage = new CyConfigurationGUI(path, (uint)imgIndex);
                else
                _activePage = new CyConfigurationGUI(application, path, sid, table, false);

                // The tab control holds at most the Start Page plus one configuration page. The
                // old configuration page at index 1 is disposed, which also removes it, before the
                // new one is added, so index 1 below is always the new page.
                if (tabUsbPdConfig.TabPages.Count == 2)
                {
                    tabUsbPdConfig.TabPages[1].Dispose();
                }
                // The tab name comes from the first available source: application, then path, then
                // sid.
                string tabName;
                if (application != null)
                {
                    tabName = application.GetFamilyName() + ":" + application.name;
                }
                else if (path != null)
                {
                    tabName = CyFileManagerInf.GetFileNameFromPath(path);
                }
                else
                {
                    // For example, sid 0x1234 gives "SiID: 00001234", because X8 pads to eight
                    // uppercase hex digits.
                    tabName = "SiID: " + sid.ToString("X8");
                }
                tabUsbPdConfig.TabPages.Add(new TabPage(tabName));
                _activePage.Size = new Size(tabUsbPdConfig.TabPages[1].Size.Width - 10, tabUsbPdConfig.TabPages[1].Size.Height - 10);
                _activePage.Dock = DockStyle.Fill;
                _activePage.Name = "configPage";
                tabUsbPdConfig.TabPages[1].Controls.Add(_activePage);
                tabUsbPdConfig.SelectTab(1);
                // Reads the foot label as it stands once the page has been built. An empty or
                // unrelated label gives true.
                _isConfigWithFw = !lblConfigType.Text.Contains("CCG1:") && !lblConfigType.Text.Contains("CCG2:");
                _isBillBoard = lblConfigType.Text.Contains("USB Serial");
                tlsBtnSave.Enabled = true;
                tlsMenuSave.Enabled = true;

                // In config mode Save to Firmware File is not enabled here, so it stays disabled
                // as set in Load.
                if (!CyUtility._configMode)
                {
                    tlsMenuSaveFw.Enabled = !_isBillBoard;
                }
                LogMessage(SyriRel.ConfigurationUtilityGUI.Properties.Resources.LoadingCompleteLog, CyLogMessageType.CY_MSG_INFO);
                // Config mode keeps the tool commands disabled.
                this.tlsMenuConfigure.Enabled = !CyUtility._configMode;
                this.tlsBtnConfigure.Enabled = !CyUtility._configMode;
                return true;
            }
            catch (Exception ex)
            {
                if (!(ex is SyriRelExceptionOperationCancelled))
                {
                    MessageBox.Show("Loading configuration failed", SyriRel.ConfigurationUtilityGUI.Properties.Resources.EZ_PD_Utility_Name, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    if (ex is CyInvalidCyacdFormat || ex is CyInvalidHexFormat || ex is CyDecodingFailedException || ex is SyriRelExceptionToBePopedUp)
                    {
                        LogMessage(ex.Message, CyLogMessageType.CY_MSG_ERROR);
                        if (CyUtility._configMode)
                        {
                            CyFileManagerInf.WriteToErrorLogFile(ex);
                        }
                    }
                    else
                    {
                        CyFileManagerInf.WriteToErrorLogFile(ex);
                        LogMessage(SyriRel.ConfigurationUtilityGUI.Properties.Resources.ExceptionLogPrefix + ex.GetType().FullName, CyLogMessageType.CY_MSG_ERROR);
                    }
                }
                return false;
            }
        }

        private void BtnClearLog_Click(object sender, EventArgs e)
        {
            msgLog.Clear();
        }

        /// <summary>
        /// Called from the hardware interface. Invoke is used unconditionally, so it needs the
        /// window handle to exist; without one Invoke throws InvalidOperationException.
        /// </summary>
        void UpdateCount(uint count)
        {
            this.Invoke(new MethodInvoker(delegate()
            {
                lblDeviceCount.Text = count.ToString();
            }));
        }

        private void TlsBtnNew_Click(object sender, EventArgs e)
        {
            if (!HandleUnsavedConfig())
            {
                return;
            }

            // The target dialog is given this form, so it can reach the form's public members,
            // including CreateNewConfiguration.
            CySelectTarget selectTarget = new CySelectTarget(this);
            selectTarget.ShowDialog();
        }

        /// <summary>
        /// Makes the status label visible, since it starts hidden. Its text is what
        /// CreateNewConfiguration later inspects to set _isConfigWithFw and _isBillBoard.
        /// </summary>
        private void SetFootLabel(string label)
        {
            lblConfigType.Visible = true;
            lblConfigType.Text = label;
        }

        /// <summary>
        /// Replaces the whole help pane text; earlier text is not kept.
        /// </summary>
        private void SetHelpMessage(string message)
        {
            rtxtHelp.Text = message;
        }

        /// <summary>
        /// Shows the box on the UI thread and returns the code produced by PopupMessageDel. Invoke
        /// returns only after the delegate has run, so clicked is already true when the wait loop
        /// is reached.
        /// </summary>
        int PopupMessage(string message, CyPopupMessageType type)
        {
            bool clicked = false;
            int retVal = 0;
            this.Invoke(new MethodInvoker(delegate()
            {
                retVal = PopupMessageDel(message, type);
                clicked = true;
            }));

            while (!clicked)
            {
                System.Threading.Thread.Sleep(100);
            }

            return retVal;
        }

        /// <summary>
        /// Maps the message type to buttons, falling back to OK for an unknown type, and maps the
        /// answer to a code: OK 0, Cancel 1, Yes 2, No 3, anything else 0. For example,
        /// MT_YESNOCANCEL answered with No returns 3.
        /// </summary>
        int PopupMessageDel(string message, CyPopupMessageType type)
        {
            MessageBoxButtons button;
            switch (type)
            {
                case CyPopupMessageType.MT_OK:
                    button = MessageBoxButtons.OK;
                    break;

                case CyPopupMessageType.MT_OKCANCEL:
                    button = MessageBoxButtons.OKCancel;
                    break;

                case CyPopupMessageType.MT_YESNO:
                    button = MessageBoxButtons.YesNo;
                    break;

                case CyPopupMessageType.MT_YESNOCANCEL:
                    button = MessageBoxButtons.YesNoCancel;
                    break;

                default:
                    button = MessageBoxButtons.OK;
                    break;
            }
            int stat;
            DialogResult res = MessageBox.Show(this, message, SyriRel.ConfigurationUtilityGUI.Properties.Resources.EZ_PD_Utility_Name, button);

            switch (res)
            {
                case DialogResult.OK:
                    stat = 0;
                    break;

                case DialogResult.Cancel:
                    stat = 1;
                    break;

                case DialogResult.Yes:
                    stat = 2;
                    break;

                case DialogResult.No:
                    stat = 3;
                    break;

                default:
                    stat = 0;
                    break;
            }

            return stat;
        }

        /// <summary>
        /// Index 0 selects the Help tab and 1 the Message tab. It marshals onto the UI thread only
        /// when called from another thread.
        /// </summary>
        void ChangeMessageTab(int index)
        {
            if (InvokeRequired)
            {
                this.Invoke(new MethodInvoker(delegate()
                {
                    tabMessage.SelectedIndex = index;
                }));
            }
            else
            {
                tabMessage.SelectedIndex = index;
            }
        }

        /// <summary>
        /// Lets any thread log: off-UI calls are marshalled with Invoke, and UI-thread calls write
        /// directly.
        /// </summary>
        void LogMessage(string msg, CyLogMessageType msgType)
        {
            if (InvokeRequired)
            {
                this.Invoke(new MethodInvoker(delegate()
                {
                    LogMessageDel(msg, msgType);
                }));
            }
            else
            {
                LogMessageDel(msg, msgType);
            }
        }

        /// <summary>
        /// Starts each entry on a new line, then adds the type's prefix unless the message already
        /// begins with the matching literal label. Errors are shown in bold. Info and warning
        /// entries get no trailing newline; the next call supplies it at the top.
        /// </summary>
        void LogMessageDel(string msg, CyLogMessageType msgType)
        {
            if (msgLog.TextLength > 0 && !msgLog.Text.EndsWith("\n"))
            {
                msgLog.AppendText("\n");
            }
            try
            {

                switch (msgType)
                {
                    case CyLogMessageType.CY_MSG_ERROR:
                        {
                            if (!msg.StartsWith("Error:"))
                            {
                                msg = SyriRel.ConfigurationUtilityGUI.Properties.Resources.ErrorLogPrefix + msg;
                            }
                            // The length before appending marks where the new message starts, so
                            // the bold selection covers only this entry.
                            int initialPoint = msgLog.Text.Length;

                            msgLog.AppendText(msg);
                            msgLog.SelectionStart = initialPoint;
                            msgLog.SelectionLength = msg.Length;
                            msgLog.SelectionFont = new Font(msgLog.Font.FontFamily, msgLog.Font.Size, FontStyle.Bold);
                            // Appended text takes the font of the text before it, so the entry's line
                            // end is added here and set to the regular font: later entries are not bold.
                            msgLog.AppendText("\n");
                            msgLog.Select(msgLog.TextLength - 1, 1);
                            msgLog.SelectionFont = new Font(msgLog.Font.FontFamily, msgLog.Font.Size, FontStyle.Regular);
                        }
                        break;

                    case CyLogMessageType.CY_MSG_INFO:
                        {
                            if (!msg.StartsWith("Info:"))
                            {
                                msg = SyriRel.ConfigurationUtilityGUI.Properties.Resources.InfoLogPrefix + msg;
                            }
                            msgLog.AppendText(msg);
                        }
                        break;

                    case CyLogMessageType.CY_MSG_WARNING:
                        {
                            if (!msg.StartsWith("Warning:"))
                            {
                                msg = SyriRel.ConfigurationUtilityGUI.Properties.Resources.WarningLogPrefix + msg;
                            }
                            msgLog.AppendText(msg);
                        }
                        break;

                    case CyLogMessageType.CY_MSG_WITHOUT_PROMPT:
                        {
                            // TrimStart removes every leading '@', so "@@done" becomes "done".
                            if (msg.StartsWith("@"))
                            {
                                msg = msg.TrimStart('@');
                            }
                            msgLog.AppendText(msg);
                        }
                        break;

                    case CyLogMessageType.CY_MSG_WITHOUT_LOG:
                        {
                            msgLog.AppendText(msg);
                        }
                        break;

                    // An unknown type appends nothing, but the caret still moves to the end below.
                    default:
                        break;
                }
            }
            catch
            {
                // If formatting fails, the selection is reset to an empty, black, regular style so
                // that later appends are not left bold or coloured.
                msgLog.SelectionLength = 0;
                msgLog.SelectionColor = System.Drawing.Color.Black;
                msgLog.SelectionFont = new Font(msgLog.Font.FontFamily, msgLog.Font.Size, FontStyle.Regular);
            }
            // Moving the caret to the end, then scrolling to it, keeps later appends and the view
            // at the bottom of the log.
            msgLog.SelectionStart = msgLog.Text.Length;
            msgLog.ScrollToCaret();
        }

        /// <summary>
        /// 0xFF hides both the bar and the percent label. Other values above 100 are clamped, so
        /// 150 shows 100 and "100%". hide is computed before the clamp, because clamping would
        /// otherwise turn 0xFF into 100.
        /// </summary>
        void SetProgressBar(byte val)
        {
            bool hide = val == 0xFF;

            if (val > 100)
            {
                val = 100;
            }

            this.Invoke(new MethodInvoker(delegate()
            {
                this.prgPercent.Visible = !hide;
                this.lblProgressPerc.Visible = !hide;
                if (!hide)
                {
                    prgPercent.Value = val;
                    lblProgressPerc.Text = val.ToString() + "%";
                }
                // Forces an immediate repaint so progress shows even while the UI thread is busy.
                Update();
            }));
        }

        /// <summary>
        /// Opens the dongle batch programmer only after the unsaved-changes check lets the action
        /// continue.
        /// </summary>
        private void TlsMenuDongleBatch_Click(object sender, EventArgs e)
        {
            if (!HandleUnsavedConfig())
            {
                return;
            }
            CyBatchProgrammerDongle batchProgrammer = new CyBatchProgrammerDongle();
            batchProgrammer.ShowDialog();
        }

        /// <summary>
        /// Opens the EMCA batch programmer only after the unsaved-changes check lets the action
        /// continue.
        /// </summary>
        private void TlsMenuEmcaBatch_Click(object sender, EventArgs e)
        {
            if (!HandleUnsavedConfig())
            {
                return;
            }
            CyBatchProgrammer batchProgrammer = new CyBatchProgrammer();
            batchProgrammer.ShowDialog();
        }

        /// <summary>
        /// Called from Dispose(true) before the components container is disposed; it currently has
        /// no body.
        /// </summary>
        private void PerformDispose() 
        {
        }

        /// <summary>
        /// Selecting the Start Page brings up the Message tab; any other page brings up the Help
        /// tab.
        /// </summary>
        private void TabUsbPdConfig_SelectedIndexChanged(object sender, EventArgs e)
        {
            if(tabUsbPdConfig.SelectedIndex == 0)
            {
                tabMessage.SelectedIndex = 1;
            }
            else
            {
                tabMessage.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Adds the MTK page as the last tab and selects it. It disables the whole toolbar and
        /// every File and Tools command except Options and Exit, so no configuration page can be
        /// added or replaced while it is open. Disabling the MTK item itself allows only one MTK
        /// tab at a time.
        /// </summary>
        private void tlsMenuMtk_Click(object sender, EventArgs e)
        {
            try
            {
                TabPage mtkTabPage = new TabPage(SyriRel.ConfigurationUtilityGUI.Properties.Resources.MtkTabString);
                SyriRel.MtkPage.CyMtkPage mtkControl = new SyriRel.MtkPage.CyMtkPage();
                mtkControl.Dock = DockStyle.Fill;
                mtkControl.ClosePageHandler += MtkControl_ClosePageHandler;
                mtkTabPage.Controls.Add(mtkControl);
                tabUsbPdConfig.TabPages.Add(mtkTabPage);
                tabUsbPdConfig.SelectedIndex = tabUsbPdConfig.TabPages.Count - 1;
                tlsMenNew.Enabled = false;
                tlsMenuOpen.Enabled = false;
                tlsMenuSave.Enabled = false;
                tlsMenuOpenFw.Enabled = false;
                tlsMenuSaveFw.Enabled = false;
                tlsMenuRead.Enabled = false;
                tlsMenuFwUpdate.Enabled = false;
                this.tlsMenuConfigure.Enabled = false;
                tlsMenuEmcaBatch.Enabled = false;
                tlsMenuDongleBatch.Enabled = false;
                tlsMenuMtk.Enabled = false;
                tlsUsbPdConfig.Enabled = false;
            }
            catch (Exception exc)
            {
                LogMessage(SyriRel.ConfigurationUtilityGUI.Properties.Resources.FailedLoadingMtk, CyLogMessageType.CY_MSG_ERROR);
                CyFileManagerInf.WriteToErrorLogFile(exc);
            }
        }

        /// <summary>
        /// The MTK tab is the last one because nothing could add a tab while it was open, so
        /// disposing the last page removes it. Save and Configure copy the state of their toolbar
        /// buttons, which the MTK page left unchanged. Save to Firmware is re-enabled only if a
        /// configuration page is still present after the removal.
        /// </summary>
        void MtkControl_ClosePageHandler(object sender, EventArgs e)
        {
            try
            {
                tabUsbPdConfig.SelectedIndex = 0;
                tabUsbPdConfig.TabPages[tabUsbPdConfig.TabPages.Count - 1].Dispose();
                tlsUsbPdConfig.Enabled = true;
                tlsMenNew.Enabled = true;
                tlsMenuOpen.Enabled = true;
                tlsMenuSave.Enabled = this.tlsBtnSave.Enabled;
                tlsMenuOpenFw.Enabled = true;
                if (tabUsbPdConfig.TabPages.Count > 1)
                {
                    tlsMenuSaveFw.Enabled = !_isBillBoard;
                }
                tlsMenuRead.Enabled = true;
                tlsMenuFwUpdate.Enabled = true;
                this.tlsMenuConfigure.Enabled = this.tlsBtnConfigure.Enabled;
                tlsMenuEmcaBatch.Enabled = true;
                tlsMenuDongleBatch.Enabled = true;
                tlsMenuMtk.Enabled = true;
            }
            catch (Exception exc)
            {
                LogMessage(SyriRel.ConfigurationUtilityGUI.Properties.Resources.FailedLoadingMtk, CyLogMessageType.CY_MSG_ERROR);
                CyFileManagerInf.WriteToErrorLogFile(exc);
            }
        }
    }
}
