using System;
using System.Threading;
using System.Runtime.InteropServices;
using System.Management;
using SyriRel.Utils;
using SyriRel.FileManager;
using SyriRel.HAL.Properties;


namespace SyriRel.HAL
{
    /// <summary>
    /// Static facade over the native flashing library. Every long operation runs on its own thread
    /// and is guarded by the _dllBusy flag, so only one library call is in flight at a time.
    /// Results come back through the callbacks stored below.
    /// </summary>
    public static class CyPdHal
    {
        #region Private fields

        /// <summary>
        /// The delegates handed to the native library are kept in static fields so the garbage
        /// collector cannot collect them while the library still holds their function pointers.
        /// Passing a temporary delegate instead would leave the library calling freed code.
        /// </summary>
        private static DeviceDiscoverCb _getListCb;
        private static DeviceInfoCb _getInfoCb;
        private static LogMessageCb _logCb;
        private static ReadConfigCb _readCb;
        private static StatusUpdateCb _statUpdateCb;
        private static ProgBarUpdateCb _progUpdateCb;

        private static delSetConnectedDevice _setDeviceNumCb;
        private static delPopulateDeviceTree _populateListCb;
        private static delStartDeviceDiscovery _startDiscoveryCb;
        private static delPrintDevInfo _printDevInfo;
        private static delCreateConfiguration _createTableCb;
        private static delFinishBatchProgram _finishBatchCb;

        /// <summary>
        /// One watcher for all plug events. It is stopped and replaced whenever InitializeUsbEvent
        /// runs again.
        /// </summary>
        private static ManagementEventWatcher _eventWatcherArrival;
        /// <summary>
        /// Filled row by row by ReadConfiguration during a read, then handed to the create-table
        /// callback together with _siId.
        /// </summary>
        private static string _confTable;
        private static uint _siId;
        private static CyCcgAppType _type;
        /// <summary>
        /// Number of the next configuration row that ReadConfiguration will accept. Rows with any
        /// other number are dropped.
        /// </summary>
        private static uint _expectedRowNum;
        private static CyDeviceTreeNode _rootNode;
        /// <summary>
        /// Counted by GetDeviceList while discovery runs, then reported through _setDeviceNumCb.
        /// </summary>
        private static uint _deviceCount;
        private static CyDeviceInfo _info;
        /// <summary>
        /// This is the only guard against overlapping library calls. It is set on the caller's
        /// thread before each worker starts, so a second caller sees it at once (a scan queued
        /// behind another operation takes it in its worker). The worker clears it when the call
        /// ends.
        /// </summary>
        private static bool _dllBusy;
        /// <summary>
        /// True only while a discovery is in progress. This lets a waiting discovery tell another
        /// discovery apart from some other busy operation.
        /// </summary>
        private static bool _discoveryRunning;

        #endregion


        #region External C/C++ functions

        [DllImport("ezpdflash.dll")]
        static extern int set_callback(LogMessageCb CallBack);

        [DllImport("ezpdflash.dll")]
        static extern int set_ReadDevice(ReadConfigCb CallBack);

        [DllImport("ezpdflash.dll")]
        static extern int set_DiscoverDevice(DeviceDiscoverCb CallBack);

        [DllImport("ezpdflash.dll")]
        static extern int set_DeviceInformation(DeviceInfoCb CallBack);

        [DllImport("ezpdflash.dll")]
        static extern int set_StatusUpdateCb(StatusUpdateCb CallBack);

        [DllImport("ezpdflash.dll")]
        static extern int set_ProgBarUpdateCb(ProgBarUpdateCb CallBack);

        [DllImport("ezpdflash.dll")]
        static extern int find_pd_devices();

        [DllImport("ezpdflash.dll")]
        static extern int i2c_get_devinfo(int deviceId);

        [DllImport("ezpdflash.dll")]
        static extern int i2c_read_configtable(int deviceId, bool reset);

        [DllImport("ezpdflash.dll")]
        static extern int i2c_flash_update(int devId, string path, string fileType, string fwMode);

        [DllImport("ezpdflash.dll")]
        static extern int bb_get_devinfo(int deviceId);

        [DllImport("ezpdflash.dll")]
        static extern int bb_read_configtable(int deviceId);

        [DllImport("ezpdflash.dll")]
        static extern int bb_update(int devId, string path, string fileType);

        [DllImport("ezpdflash.dll")]
        static extern int emca_batch_programmer(int dev_id, string configfile, string fwfile, string failSafeFwFile, int prog_sopp, int prog_sopdp, int bcdIncrement);
        
        [DllImport("ezpdflash.dll")]
        static extern int batch_program_stop();

        [DllImport("ezpdflash.dll")]
        static extern int dongle_batch_program(int vid, int pid, string ccgFW, string ccgCF, string bbFW, string bbCF);

        [DllImport("ezpdflash.dll")]
        static extern int cc_get_devinfo(int deviceId, int portId, string deviceType);

        [DllImport("ezpdflash.dll")]
        static extern int cc_read_configtable(int deviceId, int portId, string deviceType, bool reset);

        [DllImport("ezpdflash.dll")]
        static extern int cc_flash_update(int devId, int portId, string path, string ccgtype, string fileType, string fwMode);

        [DllImport("ezpdflash.dll")]
        static extern int cc_v2_flash_update(int devId, int portId, string fwpath1, string fwpath2, string ccgtype, string fwarg, bool reset);

        [DllImport("ezpdflash.dll")]
        static extern int v2_i2c_flash_update(int devId, string fwpath1, string fwpath2, string fwarg, bool reset);

        [DllImport("ezpdflash.dll")]
        static extern int util_set_enum_delay(int delay);

        [DllImport("ezpdflash.dll")]
        static extern int util_set_ufp_reset_timeout(int timeout);

        [DllImport("ezpdflash.dll")]
        static extern int util_set_hpi_addr_list(string addressList);

        [DllImport("ezpdflash.dll")]
        static extern int util_set_flashing_params(int vid, int modeIndex);

        [DllImport("ezpdflash.dll")]
        static extern int switch_running_fw(int type, int dev_id, byte port_id, string soparg);
        #endregion

        /// <summary>
        /// The handler receives this value in place of the usual sender argument.
        /// </summary>
        private enum CyEventType
        {
            Insertion,
            Removal
        }

        #region Public API functions

        /// <summary>
        /// Level-1 API, performs initialization required for all operations
        /// </summary>
        public static void Initialize(delSetConnectedDevice setDeviceNumCb, delCreateConfiguration createTableCb, ProgBarUpdateCb progUpdateCb)
        {
            // The log callback must be registered before any other library function is called, so
            // this runs before InitializeUsbEvent can trigger a discovery.
            _setDeviceNumCb = setDeviceNumCb;
            _createTableCb = createTableCb;
            _dllBusy = false;

            _getListCb = GetDeviceList; //Callback to GetDeviceList
            _getInfoCb = SaveDeviceInfo; //Callback to SaveDeviceInfo
            _logCb = LogMessage;
            _readCb = ReadConfiguration;
            // The status callback stays unset until SetBatchCallBacks supplies one.
            _statUpdateCb = null;

            // Every read, flash and batch operation sends 255 through this callback to close the
            // progress bar.
            _progUpdateCb = new ProgBarUpdateCb(progUpdateCb);

            set_callback(_logCb); //DLL call back has to be set before calling any DLL functions
            InitializeUsbEvent(); // Setting up insertion/removal events
        }

        /// <summary>
        /// Sets Call back functions to call when device scan/get info functions are started
        /// </summary>
        public static void SetCallBacks(delStartDeviceDiscovery startDiscoveryCb,
                                        delPopulateDeviceTree populateListCb,
                                        delPrintDevInfo printDevInfo)
        {
            _startDiscoveryCb = startDiscoveryCb;
            _populateListCb = populateListCb;
            _printDevInfo = printDevInfo;
        }

        /// <summary>
        /// Mainly called by EMCA Batch programmer, set the call back functions to call batch programmer finish
        /// and for real time status update
        /// </summary>
        public static void SetBatchCallBacks(delFinishBatchProgram finishBatchCb, StatusUpdateCb statUpdateCb)
        {
            _finishBatchCb = finishBatchCb;
            _statUpdateCb = statUpdateCb;
        }

        /// <summary>
        /// Makes the function pointer NULL
        /// </summary>
        public static void RemoveCallBacks()
        {
            // The delegates registered with Initialize are kept, so the library can still log and
            // report progress.
            _startDiscoveryCb = null;
            _populateListCb = null;
            _printDevInfo = null;
            _finishBatchCb = null;
            _statUpdateCb = null;
        }

        /// <summary>
        /// Level-2 API, find I2C and billboard devices
        /// </summary>
        /// <returns>true on success | false on busy</returns>
        public static bool FindAllDeviceList(bool wait)
        {
            // The start callback runs even when the scan is refused as busy below.
            if (_startDiscoveryCb != null)
            {
                _startDiscoveryCb();
            }

            // Both callbacks are registered again on every scan, because other operations replace
            // the library's callbacks between scans.
            set_callback(_logCb);
            set_DiscoverDevice(_getListCb);

            // With wait set, the scan is queued behind the current operation instead of being
            // refused. The method returns true either way, even if the queued scan is later
            // skipped.
            if (_dllBusy && !wait)
            {
                return false;
            }

            // A scan accepted while the library is free takes both flags here, so a call made
            // before the worker starts is refused or queued behind this scan.
            bool queued = _dllBusy;
            if (!queued)
            {
                _dllBusy = true;
                _discoveryRunning = true;
            }

            Thread worker = new Thread(() =>
                {
                    // Records whether the operation being waited on was itself a discovery. If it
                    // was, its result is already current and this scan is dropped, so a burst of
                    // plug events leads to one scan, not many.
                    bool enumRunning = false;
                    while (queued && _dllBusy)
                    {
                        enumRunning = _discoveryRunning;
                        Thread.Sleep(100);
                    }
                    
                    if (!enumRunning)
                    {
                        // The tree, the count and the info structure are rebuilt from scratch.
                        // GetDeviceList adds to _rootNode, so a stale tree would keep old devices.
                        _deviceCount = 0;
                        _rootNode = new CyDeviceTreeNode("Devices", CyCcgDeviceType.EN_CCG_DEVICE_NA);
                        _info = new CyDeviceInfo();

                        _dllBusy = true;
                        _discoveryRunning = true;
                        try
                        {
                            find_pd_devices();
                        }
                        catch (Exception e)
                        {
                            SyriRelMessageHandler.LogMessage(Resources.ExcInDllMsg, CyLogMessageType.EN_MsgError);
                            CyFileReadWrite.WriteToErrorLogFile(e); //Write to error log file
                        }
                        // These callbacks run on the worker thread after the scan, whether or not
                        // the library threw.
                        if (_setDeviceNumCb != null)
                        {
                            _setDeviceNumCb(_deviceCount);
                        }
                        if (_populateListCb != null)
                        {
                            _populateListCb();
                        }

                        // Only the scan that ran clears the flags. A skipped scan leaves them to
                        // whatever operation holds them now.
                        _discoveryRunning = false;
                        _dllBusy = false;
                    }
                });
            worker.Start();
            return true;
        }

        /// <summary>
        /// Switches Running firmware of CCG device to selected one
        /// </summary>
        /// <param name="type">Type of the Device, I2C: 0, ConfigurationCorder: 1, BB:2</param>
        /// <param name="dev_id">Device ID, 0,1,2..</param>
        /// <param name="port_id">Port Id for config corder only, 0,1</param>
        /// <param name="soparg">SOP type for CC device</param>
        public static bool SwitchRunningFirmware(int type, int dev_id, byte port_id, string soparg)
        {
            // Type 0 refreshes through I2CGetInfo, type 1 through CcGetInfo with soparg as the
            // device type and type 2 through BbGetInfo.
            if (_dllBusy)
            {
                return false;
            }

            _dllBusy = true;
            Thread worker = new Thread(() =>
                {
                    try
                    {
                        switch_running_fw(type, dev_id, port_id, soparg);
                    }
                    catch (Exception ex)
                    {
                        SyriRelMessageHandler.LogMessage(Resources.ExcInDllMsg, CyLogMessageType.EN_MsgError);
                        CyFileReadWrite.WriteToErrorLogFile(ex); //Write to error log file
                    }
                    // The busy flag must be cleared before the refresh, because the get-info calls
                    // return false and do nothing while it is set.
                    _dllBusy = false;
                    switch (type)
                    {
                        case 0:
                            I2CGetInfo(dev_id);
                            break;
                        case 1:
                            CcGetInfo(dev_id, port_id, soparg);
                            break;
                        case 2:
                            BbGetInfo(dev_id);
                            break;
                    }
                });
            worker.Start();
            return true;
        }

        /// <summary>
        /// Passes delay to library
        /// </summary>
        /// <param name="delay">Delay in minute from GUI</param>
        public static bool SetReEnumerationDelay(int delay)
        {
            // Returns true whenever the call was attempted. A library error or exception is only
            // logged.
            if (_dllBusy)
            {
                return false;
            }

            try
            {
                set_callback(_logCb);
                // Example: a delay of 2 minutes reaches the library as 120 seconds.
                delay *= 60;    //Delay is sent in seconds to dll so multiply by 60
                int ret = util_set_enum_delay(delay);
                if (0 != ret)
                {
                    SyriRelMessageHandler.LogMessage(string.Format(Resources.DllReturnedErrorSetDelay, ret), CyLogMessageType.EN_MsgError);
                }
            }
            catch (Exception ex)
            {
                SyriRelMessageHandler.LogMessage(Resources.ExcInDllMsg, CyLogMessageType.EN_MsgError);
                CyFileReadWrite.WriteToErrorLogFile(ex); //Write to error log file
            }
            return true;
        }

        /// <summary>
        /// Pass HPI timeout value to library
        /// </summary>
        /// <param name="timeout">milliseconds</param>
        public static bool SetUfpResetTimeout(int timeout)
        {
            // Same contract as SetReEnumerationDelay: false only when busy, true otherwise, with
            // library errors logged.
            if (_dllBusy)
            {
                return false;
            }

            try
            {
                // The timeout is passed through unchanged, in milliseconds.
                set_callback(_logCb);
                int ret = util_set_ufp_reset_timeout(timeout);
                if (0 != ret)
                {
                    SyriRelMessageHandler.LogMessage(string.Format(Resources.DllReturnedErrorUfpResetTime, ret), CyLogMessageType.EN_MsgError);
                }
            }
            catch (Exception ex)
            {
                SyriRelMessageHandler.LogMessage(Resources.ExcInDllMsg, CyLogMessageType.EN_MsgError);
                CyFileReadWrite.WriteToErrorLogFile(ex); //Write to error log file
            }
            return true;
        }

        /// <summary>
        /// Pass hpi address list to library
        /// </summary>
        public static bool SetHpiSlaveAddressList(string addressList)
        {
            if (_dllBusy)
            {
                return false;
            }

            try
            {
                // The list string is handed to the library exactly as the caller built it.
                set_callback(_logCb);
                int ret = util_set_hpi_addr_list(addressList);
                if (0 != ret)
                {
                    SyriRelMessageHandler.LogMessage(string.Format(Resources.DllReturnedErrorHpiAddress, ret), CyLogMessageType.EN_MsgError);
                }
            }
            catch (Exception ex)
            {
                SyriRelMessageHandler.LogMessage(Resources.ExcInDllMsg, CyLogMessageType.EN_MsgError);
                CyFileReadWrite.WriteToErrorLogFile(ex); //Write to error log file
            }
            return true;
        }
        
        /// <summary>
        /// Pass Flashing Parameters(VID and Index of mode in operating mode selection drop down box) to library
        /// </summary>
        public static bool SetDefaultFlashingParam(int vid, int modeIndex)
        {
            if (_dllBusy)
            {
                return false;
            }

            try
            {
                // modeIndex is the position of the mode in the operating mode drop-down, not a
                // mode value.
                set_callback(_logCb);
                int ret = util_set_flashing_params(vid, modeIndex);
                if (0 != ret)
                {
                    SyriRelMessageHandler.LogMessage(string.Format(Resources.DllReturnedErrorFlashingParam, ret), CyLogMessageType.EN_MsgError);
                }
            }
            catch (Exception ex)
            {
                SyriRelMessageHandler.LogMessage(Resources.ExcInDllMsg, CyLogMessageType.EN_MsgError);
                CyFileReadWrite.WriteToErrorLogFile(ex); //Write to error log file
            }
            return true;
        }

        /// <summary>
        /// Level-2 API, get I2C device info
        /// </summary>
        /// <returns>true on success | false on busy</returns>
        public static bool I2CGetInfo(int devId)
        {
            if (_dllBusy)
            {
                return false;
            }

            // A fresh structure is created before the call, so SaveDeviceInfo fills a new object
            // and does not overwrite one a caller may still hold.
            _info = new CyDeviceInfo();
            _info.Initialize();
            set_callback(_logCb); //DLL call back has to be set before calling any DLL functions
            set_DeviceInformation(_getInfoCb);

            _dllBusy = true;
            Thread worker = new Thread(() =>
                {
                    try
                    {
                        // A non-zero return is logged, yet the print callback below still runs and
                        // shows whatever SaveDeviceInfo filled in.
                        int ret = i2c_get_devinfo(devId);
                        if (0 != ret)
                        {
                            SyriRelMessageHandler.LogMessage(string.Format(Resources.DllReturnedErrorGetInfo, ret),
                                                            CyLogMessageType.EN_MsgError);
                        }
                    }
                    catch (Exception ex)
                    {
                        SyriRelMessageHandler.LogMessage(Resources.ExcInDllMsg, CyLogMessageType.EN_MsgError);
                        CyFileReadWrite.WriteToErrorLogFile(ex); //Write to error log file
                    }
                    // The print callback runs on the worker thread while _dllBusy is still set, so
                    // any library call it makes will be refused.
                    if (_printDevInfo != null)
                    {
                        _printDevInfo();
                    }
                    _dllBusy = false;
                });
            worker.Start();
            return true;
        }

        /// <summary>
        /// Level-2 API, get Config Corder device info
        /// </summary>
        /// <returns>true on success | false on busy</returns>
        public static bool CcGetInfo(int devId, int portId, string ccgtype)
        {
            if (_dllBusy)
            {
                return false;
            }

            // Same sequence as I2CGetInfo, with the port and device type passed on to the library.
            _info = new CyDeviceInfo();
            _info.Initialize();
            set_callback(_logCb); //DLL call back has to be set before calling any DLL functions
            set_DeviceInformation(_getInfoCb);

            _dllBusy = true;
            Thread worker = new Thread(() =>
                {
                    try
                    {
                        int ret = cc_get_devinfo(devId, portId, ccgtype);
                        if (0 != ret)
                        {
                            SyriRelMessageHandler.LogMessage(string.Format(Resources.DllReturnedErrorGetInfo, ret),
                                                            CyLogMessageType.EN_MsgError);
                        }
                    }
                    catch (Exception ex)
                    {
                        SyriRelMessageHandler.LogMessage(Resources.ExcInDllMsg, CyLogMessageType.EN_MsgError);
                        CyFileReadWrite.WriteToErrorLogFile(ex); //Write to error log file
                    }
                    if (_printDevInfo != null)
                    {
                        _printDevInfo();
                    }
                    _dllBusy = false;
                });
            worker.Start();
            return true;
        }

        /// <summary>
        /// Level-2 API, get Billboard device info
        /// </summary>
        /// <returns>true on success | false on busy</returns>
        public static bool BbGetInfo(int devId)
        {
            if (_dllBusy)
            {
                return false;
            }

            // Same sequence as I2CGetInfo for a billboard device.
            _info = new CyDeviceInfo();
            _info.Initialize();
            set_callback(_logCb); //DLL call back has to be set before calling any DLL functions
            set_DeviceInformation(_getInfoCb);

            _dllBusy = true;
            Thread worker = new Thread(() =>
                {
                    try
                    {
                        int ret = bb_get_devinfo(devId);
                        if (0 != ret)
                        {
                            SyriRelMessageHandler.LogMessage(string.Format(Resources.DllReturnedErrorGetInfo, ret),
                                                            CyLogMessageType.EN_MsgError);
                        }
                    }
                    catch (Exception ex)
                    {
                        SyriRelMessageHandler.LogMessage(Resources.ExcInDllMsg, CyLogMessageType.EN_MsgError);
                        CyFileReadWrite.WriteToErrorLogFile(ex); //Write to error log file
                    }
                    if (_printDevInfo != null)
                    {
                        _printDevInfo();
                    }
                    _dllBusy = false;
                });
            worker.Start();
            return true;

        }

        /// <summary>
        /// Level-2 API, Read I2C device
        /// </summary>
        /// <returns>true on success | false on busy</returns>
        public static bool I2CRead(int devId, bool reset)
        {
            if (_dllBusy)
            {
                return false;
            }

            set_callback(_logCb); //DLL call back has to be set before calling any DLL functions
            set_ReadDevice(_readCb);
            set_ProgBarUpdateCb(_progUpdateCb);

            // ReadConfiguration builds on these three values, so they must be reset before the
            // read starts. Otherwise rows from an earlier read would be prepended and the row
            // counter would not start at 0.
            _type = CyCcgAppType.EN_CCG_APP_TYPE_UNDEFINED;
            _confTable = "";
            _expectedRowNum = 0;
            // Starts as a failure, so a library exception takes the failure branch below.
            int status = 1; //Failed
            
            _dllBusy = true;
            Thread worker = new Thread(() =>
                {
                    try
                    {
                        status = i2c_read_configtable(devId, reset);
                    }
                    catch (Exception ex)
                    {
                        SyriRelMessageHandler.LogMessage(Resources.ExcInDllMsg, CyLogMessageType.EN_MsgError);
                        CyFileReadWrite.WriteToErrorLogFile(ex); //Write to error log file
                        _progUpdateCb(255); //Stop the progress bar
                    }
                    // On success the table is built from _siId and _confTable, which the read
                    // callbacks filled during the call.
                    if (0 != status)
                    {
                        SyriRelMessageHandler.LogMessage(string.Format(Resources.DllReturnedErrorRead, status), CyLogMessageType.EN_MsgError);
                        SyriRelMessageHandler.PopUpMessage(Resources.ReadFailedPopMsg, CyPopupMessageType.EN_MsgError);
                        _progUpdateCb(255); //Stop the progress bar
                    }
                    else
                    {
                        if (_createTableCb != null)
                        {
                            _createTableCb(_siId, _confTable);
                        }
                        _progUpdateCb(255); //Stop the progress bar
                    }

                    _dllBusy = false;
                });
            worker.Start();
            return true;           
        }

        /// <summary>
        /// Level-2 API, Read CC device
        /// </summary>
        /// <returns>true on success | false on busy</returns>
        public static bool CcRead(int devId, int portId, string ccgtype, bool reset)
        {
            if (_dllBusy)
            {
                return false;
            }

            set_callback(_logCb); //DLL call back has to be set before calling any DLL functions
            set_ReadDevice(_readCb);
            set_ProgBarUpdateCb(_progUpdateCb);

            // Same reset as in I2CRead: _type, _confTable and the row counter must be cleared
            // before every read.
            _type = CyCcgAppType.EN_CCG_APP_TYPE_UNDEFINED;
            _confTable = "";
            _expectedRowNum = 0;
            int status = 1; //Failed

            _dllBusy = true;
            Thread worker = new Thread(() =>
                {
                    try
                    {
                        status = cc_read_configtable(devId, portId, ccgtype, reset);
                    }
                    catch (Exception ex)
                    {
                        SyriRelMessageHandler.LogMessage(Resources.ExcInDllMsg, CyLogMessageType.EN_MsgError);
                        CyFileReadWrite.WriteToErrorLogFile(ex); //Write to error log file
                        _progUpdateCb(255); //Stop the progress bar
                    }
                    if (0 != status)
                    {
                        SyriRelMessageHandler.LogMessage(string.Format(Resources.DllReturnedErrorRead, status), CyLogMessageType.EN_MsgError);
                        SyriRelMessageHandler.PopUpMessage(Resources.ReadFailedPopMsg, CyPopupMessageType.EN_MsgError);
                        _progUpdateCb(255); //Stop the progress bar
                    }
                    else
                    {
                        if (_createTableCb != null)
                        {
                            _createTableCb(_siId, _confTable);
                        }
                        _progUpdateCb(255); //Stop the progress bar
                    }

                    _dllBusy = false;
                });
            worker.Start();
            return true;
        }

        /// <summary>
        /// Level-2 API, Read BB device
        /// </summary>
        /// <returns>true on success | false on busy</returns>
        public static bool BbRead(int devId)
        {
            if (_dllBusy)
            {
                return false;
            }

            set_callback(_logCb); //DLL call back has to be set before calling any DLL functions
            set_ReadDevice(_readCb);
            set_ProgBarUpdateCb(_progUpdateCb);

            // Same reset as in I2CRead. bb_read_configtable takes no reset flag.
            _type = CyCcgAppType.EN_CCG_APP_TYPE_UNDEFINED;
            _confTable = "";
            _expectedRowNum = 0;
            int status = 1; //Failed

            _dllBusy = true;
            Thread worker = new Thread(() =>
                {
                    try
                    {
                        status = bb_read_configtable(devId);
                    }
                    catch (Exception ex)
                    {
                        SyriRelMessageHandler.LogMessage(Resources.ExcInDllMsg, CyLogMessageType.EN_MsgError);
                        CyFileReadWrite.WriteToErrorLogFile(ex); //Write to error log file
                        _progUpdateCb(255); //Stop the progress bar
                    }
                    if (0 != status)
                    {
                        SyriRelMessageHandler.LogMessage(string.Format(Resources.DllReturnedErrorRead, status), CyLogMessageType.EN_MsgError);
                        SyriRelMessageHandler.PopUpMessage(Resources.ReadFailedPopMsg, CyPopupMessageType.EN_MsgError);
                        _progUpdateCb(255); //Stop the progress bar
                    }
                    else
                    {
                        if (_createTableCb != null)
                        {
                            _createTableCb(_siId, _confTable);
                        }
                        _progUpdateCb(255); //Stop the progress bar
                    }

                    _dllBusy = false;
                });
            worker.Start();
            return true;
        }

        /// <summary>
        /// Level-2 API, Update I2C device firmware and configuration
        /// </summary>
        ///<returns>true on success | false on busy</returns>
        public static bool I2CFirmwareAndConfigure(int devId, string path, string fileType, string fwMode)
        {
            if (_dllBusy)
            {
                return false;
            }

            set_callback(_logCb); //DLL call back has to be set before calling any DLL functions
            set_ProgBarUpdateCb(_progUpdateCb);

            // Starts as a failure, so an exception is reported as an incomplete upgrade.
            int status = 1; //failed

            _dllBusy = true;
            Thread worker = new Thread(() =>
                {
                    try
                    {
                        status = i2c_flash_update(devId, path, fileType, fwMode);
                    }
                    catch (Exception ex)
                    {
                        SyriRelMessageHandler.LogMessage(Resources.ExcInDllMsg, CyLogMessageType.EN_MsgError);
                        CyFileReadWrite.WriteToErrorLogFile(ex); //Write to error log file
                        _progUpdateCb(255); //Stop the progress bar
                    }
                    if (0 != status)
                    {
                        SyriRelMessageHandler.LogMessage(string.Format(Resources.DllReturnedErrorFlash, status), CyLogMessageType.EN_MsgError);
                        SyriRelMessageHandler.PopUpMessage(Resources.FirmwareUpgradeNotCompletedMessage, CyPopupMessageType.EN_MsgError);
                        _progUpdateCb(255); //Stop the progress bar
                    }
                    else
                    {
                        SyriRelMessageHandler.PopUpMessage(Resources.FlashSuccessPopMsg, CyPopupMessageType.MT_OK);
                        _progUpdateCb(255); //Stop the progress bar
                    }

                    _dllBusy = false;
                });
            worker.Start();
            return true;
        }

        /// <summary>
        /// Level-2 API, Update I2C device firmware and configuration
        /// </summary>
        ///<returns>true on success | false on busy</returns>
        public static bool I2cV2FirmwareAndConfigure(int devId, string fwPath1, string fwPath2, string fwArg, bool reset)
        {
            if (_dllBusy)
            {
                return false;
            }

            set_callback(_logCb); //DLL call back has to be set before calling any DLL functions
            set_ProgBarUpdateCb(_progUpdateCb);

            // Two firmware paths are passed in one call. fwArg and reset go to the library
            // unchanged.
            int status = 1; //failed

            _dllBusy = true;
            Thread worker = new Thread(() =>
                {
                    try
                    {
                        status = v2_i2c_flash_update(devId, fwPath1, fwPath2, fwArg, reset);
                    }
                    catch (Exception ex)
                    {
                        SyriRelMessageHandler.LogMessage(Resources.ExcInDllMsg, CyLogMessageType.EN_MsgError);
                        CyFileReadWrite.WriteToErrorLogFile(ex); //Write to error log file
                        _progUpdateCb(255); //Stop the progress bar
                    }
                    if (0 != status)
                    {
                        SyriRelMessageHandler.LogMessage(string.Format(Resources.DllReturnedErrorFlash, status), CyLogMessageType.EN_MsgError);
                        SyriRelMessageHandler.PopUpMessage(Resources.FirmwareUpgradeNotCompletedMessage, CyPopupMessageType.EN_MsgError);
                        _progUpdateCb(255); //Stop the progress bar
                    }
                    else
                    {
                        SyriRelMessageHandler.PopUpMessage(Resources.FlashSuccessPopMsg, CyPopupMessageType.MT_OK);
                        _progUpdateCb(255); //Stop the progress bar
                    }

                    _dllBusy = false;
                });
            worker.Start();
            return true;
        }

        /// <summary>
        /// Level-2 API, Update CCG device firmware and configuration
        /// </summary>
        ///<returns>true on success | false on busy</returns>
        public static bool CcFirmwareAndConfigure(int devId, int portId, string path, string fileType, string ccgtype, string fwMode)
        {
            if (_dllBusy)
            {
                return false;
            }

            set_callback(_logCb); //DLL call back has to be set before calling any DLL functions
            set_ProgBarUpdateCb(_progUpdateCb);

            // Same flow as I2CFirmwareAndConfigure, through the port of a Config Corder device.
            int status = 1; //failed

            _dllBusy = true;
            Thread worker = new Thread(() =>
                {
                    try
                    {
                        status = cc_flash_update(devId, portId, path, ccgtype, fileType, fwMode);
                    }
                    catch (Exception ex)
                    {
                        SyriRelMessageHandler.LogMessage(Resources.ExcInDllMsg, CyLogMessageType.EN_MsgError);
                        CyFileReadWrite.WriteToErrorLogFile(ex); //Write to error log file
                        _progUpdateCb(255); //Stop the progress bar
                    }
                    if (0 != status)
                    {
                        SyriRelMessageHandler.LogMessage(string.Format(Resources.DllReturnedErrorFlash, status), CyLogMessageType.EN_MsgError);
                        SyriRelMessageHandler.PopUpMessage(Resources.FirmwareUpgradeNotCompletedMessage, CyPopupMessageType.EN_MsgError);
                        _progUpdateCb(255); //Stop the progress bar
                    }
                    else
                    {
                        SyriRelMessageHandler.PopUpMessage(Resources.FlashSuccessPopMsg, CyPopupMessageType.MT_OK);
                        _progUpdateCb(255); //Stop the progress bar
                    }

                    _dllBusy = false;
                });
            worker.Start();
            return true;
        }

        /// <summary>
        /// Level-2 API, Update CCG2 device firmware and configuration
        /// </summary>
        ///<returns>true on success | false on busy</returns>
        public static bool CcV2FirmwareAndConfigure(int devId, int portId, string fwpath1, string fwpath2, string ccgtype, string fwarg, bool reset)
        {
            if (_dllBusy)
            {
                return false;
            }

            set_callback(_logCb); //DLL call back has to be set before calling any DLL functions
            set_ProgBarUpdateCb(_progUpdateCb);

            // Same flow as I2cV2FirmwareAndConfigure, through a Config Corder port.
            int status = 1; //failed

            _dllBusy = true;
            Thread worker = new Thread(() =>
                {
                    try
                    {
                        status = cc_v2_flash_update(devId, portId, fwpath1, fwpath2, ccgtype, fwarg, reset);
                    }
                    catch (Exception ex)
                    {
                        SyriRelMessageHandler.LogMessage(Resources.ExcInDllMsg, CyLogMessageType.EN_MsgError);
                        CyFileReadWrite.WriteToErrorLogFile(ex); //Write to error log file
                        _progUpdateCb(255); //Stop the progress bar
                    }
                    if (0 != status)
                    {
                        SyriRelMessageHandler.LogMessage(string.Format(Resources.DllReturnedErrorFlash, status), CyLogMessageType.EN_MsgError);
                        SyriRelMessageHandler.PopUpMessage(Resources.FirmwareUpgradeNotCompletedMessage, CyPopupMessageType.EN_MsgError);
                        _progUpdateCb(255); //Stop the progress bar
                    }
                    else
                    {
                        SyriRelMessageHandler.PopUpMessage(Resources.FlashSuccessPopMsg, CyPopupMessageType.MT_OK);
                        _progUpdateCb(255); //Stop the progress bar
                    }

                    _dllBusy = false;
                });
            worker.Start();
            return true;
        }

        /// <summary>
        /// Level-2 API, Update Billboard device firmware and configuration
        /// </summary>
        ///<returns>true on success | false on busy</returns>
        public static bool BbFirmwareAndConfigure(int devId, string path, string fileType)
        {
            if (_dllBusy)
            {
                return false;
            }

            set_callback(_logCb); //DLL call back has to be set before calling any DLL functions
            set_ProgBarUpdateCb(_progUpdateCb);

            // Same flow as I2CFirmwareAndConfigure. The billboard update takes no firmware mode.
            int status = 1; //failed

            _dllBusy = true;
            Thread worker = new Thread(() =>
                {
                    try
                    {
                        status = bb_update(devId, path, fileType);
                    }
                    catch (Exception ex)
                    {
                        SyriRelMessageHandler.LogMessage(Resources.ExcInDllMsg, CyLogMessageType.EN_MsgError);
                        CyFileReadWrite.WriteToErrorLogFile(ex); //Write to error log file
                        _progUpdateCb(255); //Stop the progress bar
                    }
                    if (0 != status)
                    {
                        SyriRelMessageHandler.LogMessage(string.Format(Resources.DllReturnedErrorFlash, status), CyLogMessageType.EN_MsgError);
                        SyriRelMessageHandler.PopUpMessage(Resources.FirmwareUpgradeNotCompletedMessage, CyPopupMessageType.EN_MsgError);
                        _progUpdateCb(255); //Stop the progress bar
                    }
                    else
                    {
                        SyriRelMessageHandler.PopUpMessage(Resources.FlashSuccessPopMsg, CyPopupMessageType.MT_OK);
                        _progUpdateCb(255); //Stop the progress bar
                    }
                    _dllBusy = false;
                });
            worker.Start();
            return true;
        }

        /// <summary>
        /// Level-2 API, Start to detect and program devices.
        /// </summary>
        /// <returns>true on success | false on busy</returns>
        public static bool BatchProgramEmcaStart(int devId, string configfile, string fwfile, string failSafeFwFile, int progSopp, int progSopdp, int bcdIncrement)
        {
            if (_dllBusy)
            {
                return false;
            }

            set_callback(_logCb); //DLL call back has to be set before calling any DLL functions
            // The status callback comes from SetBatchCallBacks. It is registered even when unset,
            // so the library receives whatever value is stored.
            set_StatusUpdateCb(_statUpdateCb);
            set_ProgBarUpdateCb(_progUpdateCb);

            _dllBusy = true;
            Thread worker = new Thread(() =>
                {
                    try
                    {
                        // The return value is not checked. Completion is always reported through
                        // the finish callback.
                        emca_batch_programmer(devId, configfile, fwfile, failSafeFwFile, progSopp, progSopdp, bcdIncrement);
                    }
                    catch (Exception ex)
                    {
                        SyriRelMessageHandler.LogMessage(Resources.ExcInDllMsg, CyLogMessageType.EN_MsgError);
                        CyFileReadWrite.WriteToErrorLogFile(ex); //Write to error log file
                    }
                    // In this method _dllBusy is cleared only after the finish callback, so that
                    // callback runs while the library still counts as busy.
                    _progUpdateCb(255); //Stop the progress bar
                    _finishBatchCb(); //Finish the batch programmer
                    _dllBusy = false;
                });
            worker.Start();
            return true;            
        }

        /// <summary>
        /// Level-2 API, Stops the running batch programmer.
        /// </summary>
        public static void BatchProgramStop()
        {
            // There is no busy check here. A running batch holds _dllBusy, and stopping it must
            // still reach the library, so the stop call runs on its own thread.
            Thread worker = new Thread(() =>
                {
                    try
                    {
                        batch_program_stop();
                    }
                    catch (Exception ex)
                    {
                        SyriRelMessageHandler.LogMessage(Resources.ExcInDllMsg, CyLogMessageType.EN_MsgError);
                        CyFileReadWrite.WriteToErrorLogFile(ex); //Write to error log file
                    }
                });
            worker.Start();
        }

        /// <summary>
        /// Level-2 API, Start to program the dongle device.
        /// </summary>
        /// <returns>true on success | false on busy</returns>
        public static bool BatchProgramDongleStart(int vid, int pid, string ccgFw, string ccgCf, string bbFw, string bbCf)
        {
            if (_dllBusy)
            {
                return false;
            }

            set_callback(_logCb); //DLL call back has to be set before calling any DLL functions
            set_StatusUpdateCb(_statUpdateCb);
            // The return value of dongle_batch_program is not checked, as in the EMCA batch.
            set_ProgBarUpdateCb(_progUpdateCb);

            _dllBusy = true;
            Thread worker = new Thread(() =>
            {
                try
                {
                    dongle_batch_program(vid, pid, ccgFw, ccgCf, bbFw, bbCf);
                }
                catch (Exception ex)
                {
                    SyriRelMessageHandler.LogMessage(Resources.ExcInDllMsg, CyLogMessageType.EN_MsgError);
                    CyFileReadWrite.WriteToErrorLogFile(ex); //Write to error log file
                }
                // Unlike the EMCA batch, _dllBusy is cleared before the finish callback, so that
                // callback can already start a new library operation.
                _progUpdateCb(255); //Stop the progress bar
                _dllBusy = false;
                _finishBatchCb(); //Finish the batch programmer
            });
            worker.Start();
            return true;
        }

        #endregion


        #region Local API functions

        /// <summary>
        /// Set the USB insertion removal event
        /// </summary>
        private static void InitializeUsbEvent()
        {
            // Stops any watcher from an earlier initialisation so that one plug event does not
            // trigger two handlers.
            if (_eventWatcherArrival != null)
            {
                _eventWatcherArrival.Stop();
            }

            try
            {
                // __InstanceOperationEvent covers creation, deletion and modification of any PnP
                // entity. "within 2" has WMI poll for changes every 2 seconds.
                _eventWatcherArrival = new ManagementEventWatcher(new WqlEventQuery("select * from __InstanceOperationEvent within 2 where TargetInstance ISA 'Win32_PnPEntity' "));

                // Every event is tagged Insertion, whatever kind of change it was. The handler
                // does not read the tag.
                _eventWatcherArrival.EventArrived += (o, args) => { m_mewWatcher_EventArrived(CyEventType.Insertion, args); };

                _eventWatcherArrival.Start();
            }
            catch (Exception ex)
            {
                // A watcher failure is only a warning. Devices can still be found with a manual
                // scan.
                SyriRelMessageHandler.LogMessage(Resources.UsbEventHandlerFailed, CyLogMessageType.EN_MsgWarning);
                CyFileReadWrite.WriteToErrorLogFile(ex); //Write to error log file
            }
        }

        /// <summary>
        /// Callback on USB device insertion removal event
        /// </summary>
        private static void m_mewWatcher_EventArrived(object sender, EventArrivedEventArgs e)
        {
            // PNPDeviceID of the entity that changed. It names the device's key under the Enum
            // registry path.
            PropertyData pd = ((ManagementBaseObject) (e.NewEvent.Properties["TargetInstance"].Value)).Properties["PNPDeviceID"];

            string strDrvGUID = string.Empty;

            //Traverse all subkeys; a device without its key, or whose key is already gone, has none
            using (Microsoft.Win32.RegistryKey deviceKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SYSTEM\\CurrentControlSet\\Enum\\" + pd.Value))
            {
                foreach (string deviceKeyLevel1 in deviceKey?.GetSubKeyNames() ?? new string[0])
                {
                    using (Microsoft.Win32.RegistryKey paramKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SYSTEM\\CurrentControlSet\\Enum\\" + pd.Value + "\\Device Parameters"))
                    {
                        strDrvGUID = (string) paramKey?.GetValue("DriverGUID");
                    }
                }
            }

            // A scan starts only for the listed driver GUID or for HID devices. It is not queued,
            // so events that arrive while the library is busy start no scan.
            if (strDrvGUID == "{AE18AA60-7F6A-11d4-97DD-00010229B959}" || pd.Value.ToString().StartsWith("HID"))    //Apply filter for our device
            {
                FindAllDeviceList(false);
            }
        }

        /// <summary>
        /// Call back function passed to DLL to print log messages on GUI
        /// </summary>
        private static void LogMessage(string msg)
        {
            // Called from library threads, so the message handler may receive messages from any
            // thread.
            SyriRelMessageHandler.LogMessage(msg);
        }

        /// <summary>
        /// Call back function passed to DLL to read the configuration
        /// </summary>
        private static void ReadConfiguration(string data)
        {
            // Lines come in three forms: "S_id#...", "Type#..." and "row:<n>:<data>". Anything
            // else is ignored.
            if (data.StartsWith("S_id#"))
            {
                try
                {
                    // Reads 4 hex digits from index 7 and moves them to the upper 16 bits.
                    // Example: if those digits are "1234", _siId is 0x12340000. A line shorter
                    // than 11 characters, or one with non-hex digits, throws and sets _siId to 0.
                    _siId = Convert.ToUInt32(data.Substring(7, 4), 16);
                    _siId <<= 16;
                }
                catch (Exception)
                {
                    _siId = 0;
                    SyriRelMessageHandler.LogMessage(Resources.InvalidSidFormat, CyLogMessageType.EN_MsgError);
                }
            }
            else if (data.StartsWith("Type#"))
            {
                try
                {
                    // The text after "Type#" must match a CyCcgAppType name exactly, or the type
                    // falls back to undefined.
                    _type = (CyCcgAppType)Enum.Parse(typeof(CyCcgAppType), data.Substring(5));
                }
                catch (Exception ex)
                {
                    _type = CyCcgAppType.EN_CCG_APP_TYPE_UNDEFINED;
                    SyriRelMessageHandler.LogMessage(Resources.InvalidApptypeFormat, CyLogMessageType.EN_MsgError);
                    CyFileReadWrite.WriteToErrorLogFile(ex); //Write to error log file
                }
            }
            else if(data.StartsWith("row:" + _expectedRowNum.ToString() + ":"))
            {
                try
                {
                    // Only the third field is appended, so data containing ':' is cut at that
                    // point. A row with no data field throws, and the handler then clears _siId.
                    _confTable += data.Split(':')[2];
                    _expectedRowNum++;
                }
                catch (Exception ex)
                {
                    _siId = 0;
                    SyriRelMessageHandler.LogMessage(Resources.InvalidRowFormat, CyLogMessageType.EN_MsgError);
                    CyFileReadWrite.WriteToErrorLogFile(ex); //Write to error log file
                }
            }
        }

        /// <summary>
        /// Call back function passed to DLL to get the device scan results
        /// </summary>
        private static void GetDeviceList(string input)
        {
            // Parses one bridge record. Fields are separated by '$': the first field is the bridge
            // and each later field is a device under it. Within a device, ports are separated by
            // '&', and within a port, roles are separated by '!'.
            string roleName;
            CyCcgDeviceType type;

            input = input.Trim('$');
            string[] fields = input.Split('$');

            // A leading '?' marks a bridge and a leading '#' marks a CYPD3177. Both count toward
            // _deviceCount. Other first fields still get a node, but are not counted.
            if (fields[0].StartsWith("?"))
            {
                type = CyCcgDeviceType.EN_CCG_DEVICE_BRIDGE; 
                _deviceCount++;
            }
            else if (fields[0].StartsWith("#"))
            {                
                type = CyCcgDeviceType.EN_CCG_DEVICE_CYPD3177;
                _deviceCount++;
            }
            else
            {
                type = CyCcgDeviceType.EN_CCG_DEVICE_NA;
            }

            CyDeviceTreeNode dNode = new CyDeviceTreeNode(fields[0].TrimStart("?#".ToCharArray()), type);
            // The device number is written in brackets after the name. Example: "... (12)" gives
            // 12. A name without '(' throws inside the library callback.
            dNode._devId = Convert.ToUInt16(dNode._name.Split('(')[1].Split(')')[0]);

            for (int i = 1; i < fields.Length; i++)
            {
                string[] deviceFields = fields[i].Split('&');

                // A leading '*' marks a CCG device and "FLASHUTIL" marks a PSoC device. Both are
                // counted.
                if (deviceFields[0].StartsWith("*"))
                {
                    type = CyCcgDeviceType.EN_CCG_DEVICE_CCG;
                    _deviceCount++;
                }
                else if (deviceFields[0].Contains("FLASHUTIL"))
                {
                    type = CyCcgDeviceType.EN_CCG_DEVICE_PSOC;
                    _deviceCount++;
                }
                else
                {
                    type = CyCcgDeviceType.EN_CCG_DEVICE_NA;
                }

                // The name is the text between the '*' marker and the ':' before the status.
                CyDeviceTreeNode pNode = new CyDeviceTreeNode(deviceFields[0].TrimStart('*').Split(':')[0], type);
                pNode._devId = dNode._devId;

                for (int j = 1; j < deviceFields.Length; j++)
                {
                    string[] portFields = deviceFields[j].Split('!');
                    // Only the text before the first ':' becomes the port name. The port number is
                    // the position of the port, counted from 0.
                    string[] connStatus = portFields[0].Split(':');

                    CyDeviceTreeNode conNode = new CyDeviceTreeNode(connStatus[0], CyCcgDeviceType.EN_CCG_DEVICE_NA);
                    conNode._devId = pNode._devId;
                    conNode._portId = (uint)(j-1);

                    for (int q = 1; q < portFields.Length; q++)
                    { 
                        // A role node is added only when DecodeRoleList reports the role as
                        // present. An NA role is added but not counted.
                        if(DecodeRoleList(portFields[q], out type, out roleName))
                        {
                            if (type != CyCcgDeviceType.EN_CCG_DEVICE_NA )
                            {
                                _deviceCount++;
                            }

                            CyDeviceTreeNode rNode = new CyDeviceTreeNode(roleName, type);
                            rNode._devId = conNode._devId;
                            rNode._portId = conNode._portId;

                            conNode._childs.Add(rNode);
                        }
                    }
                    pNode._childs.Add(conNode); 
                }
                dNode._childs.Add(pNode);
            }
            _rootNode._childs.Add(dNode);
        }

        /// <summary>
        /// Decodes the port role node
        /// </summary>
        private static bool DecodeRoleList(string input, out CyCcgDeviceType type, out string name)
        {
            // A role is written as "[#]name:flag". The '#' prefix marks a role that gets an SOP
            // type.
            string[] fields = input.Trim('#').Split(':');
            name = fields[0];
            type = CyCcgDeviceType.EN_CCG_DEVICE_NA;

            if (input.StartsWith("#"))
            {
                // SOP'' has to be tested before SOP', because every SOP'' name also contains SOP'.
                if (name.Contains("SOP''"))
                {
                    type = CyCcgDeviceType.EN_CCG_DEVICE_SOPPP;                
                }
                else if (name.Contains("SOP'"))
                {
                    type = CyCcgDeviceType.EN_CCG_DEVICE_SOPP; 
                }
                else
                {
                    type = CyCcgDeviceType.EN_CCG_DEVICE_SOP;
                }
            }

            try
            {
                // The role counts as present only when the flag is exactly "1". A missing flag
                // gives false.
                return fields[1] == "1";
            }
            catch (IndexOutOfRangeException)
            {
                //If string data is not available
                return false;
            }

        }

        /// <summary>
        /// Call back function passed to DLL to store the device info                
        /// </summary>
        private static void SaveDeviceInfo(string input)
        {                   
            // Expects at least 9 '$'-separated fields: part, family, application type, running
            // firmware, boot version, FW1 version, FW2 version, programmable, bootloadable. Fewer
            // fields throw inside the library callback.
            string[] arrInfo = input.Split('$');

            _info.partNum = arrInfo[0];
            _info.family = arrInfo[1];

            // The application type is upper-cased before parsing, so its case in the input does
            // not matter. An unknown name throws.
            _info.appType = (CyCcgAppType) Enum.Parse(typeof(CyCcgAppType), arrInfo[2].ToUpper());            

            _info.runFirmware = arrInfo[3];
            _info.runFwMode = CyUtility.FirmwareModeFromString(arrInfo[3]);

            // The same field is parsed twice, once as the base version and once as the application
            // version.
            _info.bootBaseVersion = new CyVersionInfo(arrInfo[4], false, false).ToString();
            _info.bootAppVersion = new CyVersionInfo(arrInfo[4], true, false).ToString();

            // The billboard flag changes how the FW1 version is read. FW2 and the boot version never
            // use it.
            CyVersionInfo ver1Base = new CyVersionInfo(arrInfo[5], false, _info.appType == CyCcgAppType.BILLBOARD);
            _info.fw1BaseVersion = ver1Base.ToString();
            CyVersionInfo ver1App = new CyVersionInfo(arrInfo[5], true, _info.appType == CyCcgAppType.BILLBOARD);
            _info.fw1AppVersion = ver1App.ToString();

            CyVersionInfo ver2Base = new CyVersionInfo(arrInfo[6], false, false);
            _info.fw2BaseVersion = ver2Base.ToString();
            CyVersionInfo ver2App = new CyVersionInfo(arrInfo[6], true, false);
            _info.fw2AppVersion = ver2App.ToString();

            _info.programmable = arrInfo[7] == "Yes";

            _info.bootLoadable = arrInfo[8] == "1";

            // Dual-image support is decided only by the family name, not by anything the device
            // reports.
            _info.dualImg = ((_info.family == "CCG3")
                                || (_info.family == "CCG4")
                                || (_info.family == "CCG5")
                                || (_info.family == "CCG3PA2"));

            _info.asymDualImg = (_info.family == "CCG5");

            // CCG3PA carries its configuration inside the firmware even though it is not
            // dual-image.
            _info.configWithFirmware = (_info.dualImg || (_info.family == "CCG3PA"));

            // altImg is set only for dual-image parts. For other parts it keeps the value from
            // Initialize.
            if (_info.dualImg)
            {
                string altFw = "Invalid";
                switch (_info.runFwMode)
                {
                    case CyFirmwareMode.EN_CCG_IMAGE_UNDEFINED:
                        break;
                    case CyFirmwareMode.EN_CCG_IMAGE_FW1:
                        altFw = CyUtility.FirmwareModeToString(CyFirmwareMode.EN_CCG_IMAGE_FW2);
                        // A "-" version means the other image is not valid, and "Invalid" is
                        // appended to that image's name.
                        if (_info.fw2BaseVersion == "-")
                        {
                            altFw += "Invalid";
                        }
                        CyVersionInfo.CompareImageVersion(ver1Base, ver2Base, ver1App, ver2App);
                        break;
                    case CyFirmwareMode.EN_CCG_IMAGE_FW2:
                        altFw = CyUtility.FirmwareModeToString(CyFirmwareMode.EN_CCG_IMAGE_FW1);
                        if (_info.fw1BaseVersion == "-")
                        {
                            altFw += "Invalid";
                        }
                        CyVersionInfo.CompareImageVersion(ver2Base, ver1Base, ver2App, ver1App);
                        break;                   
                    // An unknown running mode throws inside the library callback, and altImg is
                    // left unset.
                    default:
                        throw new Exception(Resources.InvalidFwMode);
                }
                _info.altImg = altFw;
            }
        }

        /// <summary>
        /// Removes set callbacks for service events
        /// </summary>
        public static void StopEventWatcher()
        {
            // Stops plug-event scans. A later Initialize creates a new watcher. Where no watcher
            // could be created (no WMI), there is nothing to stop.
            _eventWatcherArrival?.Stop();
        }

        /// <summary>
        /// Returns root node of the device tree
        /// </summary>
        public static CyDeviceTreeNode GetRootNode()
        {
            return _rootNode;
        }

        /// <summary>
        /// Returns the structure filled by the latest get-info call. Each get-info call replaces
        /// it, so callers holding an older reference keep the old data.
        /// </summary>
        public static CyDeviceInfo GetInfoStructure()
        {
            return _info;
        }

        /// <summary>
        /// Provides the DLL busy status
        /// </summary>
        public static bool IsDllBusy()
        {
            return _dllBusy;
        }

        /// <summary>
        /// Set the DLL busy status
        /// </summary>
        public static void SetDllBusy(bool busy)
        {
            // Lets a caller hold the flag across several steps. While it is set, every guarded API
            // here returns false until the flag is cleared.
            _dllBusy = busy;
        }

        #endregion

    }
}
