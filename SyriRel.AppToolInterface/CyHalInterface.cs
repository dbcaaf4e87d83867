/*
 * Static facade that forwards application calls to CyPdHal and translates between application
 * types and HAL arguments. Calls taking a CyWDeviceTreeNode turn its device type into the firmware
 * index or SOP string the HAL expects and cast its ids to the HAL's integer types. The other calls
 * pass their arguments straight through. Initialize, SetCallBacks and SetBatchCallBacks hand the
 * application's delegates to the HAL as Invoke method groups. GetRootNode copies the HAL's device
 * tree into CyWDeviceTreeNode objects.
 */
using SyriRel.HAL;
using SyriRel.Utils;

namespace SyriRel.AppToolInterface
{
    /// <summary>
    /// Holds async call backs.
    /// </summary>
    public static class CyHALInterface
    {
        #region Direct relays

        /// <summary>
        /// To delay the FW switch response from utility
        /// </summary>
        /// <param name="delay">delay in milliseconds.</param>
        /// <returns>true if success else false.</returns>
        public static bool SetReEnumerationDelay(int delay)
        {
            return CyPdHal.SetReEnumerationDelay(delay);
        }
        /// <summary>
        /// Set Ufp Reset Timeout
        /// </summary>
        /// <param name="timeout">time in milliseconds.</param>
        /// <returns>true if success</returns>
        public static bool SetUfpResetTimeout(int timeout)
        {
            return CyPdHal.SetUfpResetTimeout(timeout);
        }
        /// <param name="addressList">Comma separated string of i2c slave addresses for HPI command execution retry.</param>
        /// <returns>true if success else false.</returns>
        public static bool SetHpiSlaveAddressList(string addressList)
        {
            return CyPdHal.SetHpiSlaveAddressList(addressList);
        }
        /// <summary>
        /// To set default vid/mode index when project file is not available.
        /// </summary>
        public static bool SetDefaultFlashingParam(int vid, int modeIndex)
        {
            return CyPdHal.SetDefaultFlashingParam(vid, modeIndex);
        }
        #endregion

        public static bool FindAllDeviceList(bool wait = false)
        {
            return CyPdHal.FindAllDeviceList(wait);
        }

        /// <summary>
        /// Maps node.type to a firmware index: CCG_1 gives 0, BB gives 2, and the three EMCA SOP
        /// types give 1 with "SOP", "SOP'" or "SOP''" as the subtype. Any other type keeps the
        /// defaults, index 0 and an empty subtype, the same as CCG_1.
        /// </summary>
        public static bool SwitchRunningFirmware(CyWDeviceTreeNode node)
        {
            int fwTypeIndex = 0;
            int devId = (int)node.devId;
            // portId is cast to byte here, so only its low 8 bits reach the HAL; the Cc calls
            // below pass it as int instead.
            byte portId = (byte)node.portId;
            string fwSubType = "";
            switch (node.type)
            {
                case CyCcgDeviceType.CCG_1:
                    fwTypeIndex = 0;
                    break;
                case CyCcgDeviceType.EMCA_SOP1:
                    fwTypeIndex = 1;
                    fwSubType = "SOP";
                    break;
                case CyCcgDeviceType.EMCA_SOP2:
                    fwTypeIndex = 1;
                    fwSubType = "SOP'";
                    break;
                case CyCcgDeviceType.EMCA_SOP3:
                    fwTypeIndex = 1;
                    fwSubType = "SOP''";
                    break;
                case CyCcgDeviceType.BB:
                    fwTypeIndex = 2;
                    break;
            }
            return CyPdHal.SwitchRunningFirmware(fwTypeIndex, devId, portId, fwSubType);
        }

        #region I2C Device function
        public static bool I2CGetInfo(int devId)
        {
            return CyPdHal.I2CGetInfo(devId);
        }

        /// <summary>
        /// Only EMCA_SOP1, EMCA_SOP2 and EMCA_SOP3 nodes are accepted, and every other node type
        /// returns false without calling the HAL. CcRead, CcFirmwareAndConfigure and
        /// CcV2FirmwareAndConfigure repeat the same mapping.
        /// </summary>
        public static bool CcGetInfo(CyWDeviceTreeNode node)
        {
            string fwType;
            switch (node.type)
            {
                case CyCcgDeviceType.EMCA_SOP1:
                    fwType = "SOP";
                    break;
                case CyCcgDeviceType.EMCA_SOP2:
                    fwType = "SOP'";
                    break;
                case CyCcgDeviceType.EMCA_SOP3:
                    fwType = "SOP''";
                    break;
                default:
                    return false;
            }

            return CyPdHal.CcGetInfo((int)node.devId, (int)node.portId, fwType);
        }

        public static bool BbGetInfo(int devId)
        {
            return CyPdHal.BbGetInfo(devId);
        }

        public static bool I2CRead(int devId, bool reset)
        {
            return CyPdHal.I2CRead(devId, reset);
        }

        /// <summary>
        /// Uses the same node-type filter and SOP strings as CcGetInfo; reset is forwarded
        /// unchanged.
        /// </summary>
        public static bool CcRead(CyWDeviceTreeNode node, bool reset)
        {
            string fwType;
            switch (node.type)
            {
                case CyCcgDeviceType.EMCA_SOP1:
                    fwType = "SOP";
                    break;
                case CyCcgDeviceType.EMCA_SOP2:
                    fwType = "SOP'";
                    break;
                case CyCcgDeviceType.EMCA_SOP3:
                    fwType = "SOP''";
                    break;
                default:
                    return false;
            }
            return CyPdHal.CcRead((int)node.devId, (int)node.portId, fwType, reset);
        }

        public static bool BbRead(int devId)
        {
            return CyPdHal.BbRead(devId);
        }

        public static bool I2CFirmwareAndConfigure(int devId, string path, string fileType)
        {
            // The HAL method takes one more string argument, which this wrapper always passes as
            // empty.
            return CyPdHal.I2CFirmwareAndConfigure(devId, path, fileType, "");
        }

        public static bool CcFirmwareAndConfigure(CyWDeviceTreeNode node, string path, string fileType)
        {
            string fwType;
            switch (node.type)
            {
                case CyCcgDeviceType.EMCA_SOP1:
                    fwType = "SOP";
                    break;
                case CyCcgDeviceType.EMCA_SOP2:
                    fwType = "SOP'";
                    break;
                case CyCcgDeviceType.EMCA_SOP3:
                    fwType = "SOP''";
                    break;
                default:
                    return false;
            }
            // As with the I2C variant, the trailing HAL argument is passed as an empty string.
            return CyPdHal.CcFirmwareAndConfigure((int)node.devId, (int)node.portId, path, fileType, fwType, "");
        }

        public static bool I2cV2FirmwareAndConfigure(int devId, string path1, string path2, string fwArg, bool reset)
        {
            return CyPdHal.I2cV2FirmwareAndConfigure(devId, path1, path2, fwArg, reset);
        }

        public static bool CcV2FirmwareAndConfigure(CyWDeviceTreeNode node, string path1, string path2, string fwArg, bool reset)
        {
            string fwType;
            switch (node.type)
            {
                case CyCcgDeviceType.EMCA_SOP1:
                    fwType = "SOP";
                    break;
                case CyCcgDeviceType.EMCA_SOP2:
                    fwType = "SOP'";
                    break;
                case CyCcgDeviceType.EMCA_SOP3:
                    fwType = "SOP''";
                    break;
                default:
                    return false;
            }
            // fwType comes from the node's type, while fwArg is the caller's own argument; both
            // reach the HAL as separate parameters.
            return CyPdHal.CcV2FirmwareAndConfigure((int)node.devId, (int)node.portId, path1, path2, fwType, fwArg, reset);
        }

        public static bool BbFirmwareAndConfigure(int devId, string path, string fileType)
        {
            return CyPdHal.BbFirmwareAndConfigure(devId, path, fileType);
        }

        #region Batch function
		        
        public static bool BatchProgramEmcaStart(int devId, string configfile, string fwfile, string failSafeFwFile, int progSopp, int progSopdp, int bcdIncrement)
        {
            return CyPdHal.BatchProgramEmcaStart(devId, configfile, fwfile, failSafeFwFile, progSopp, progSopdp, bcdIncrement);
        }

        public static void BatchProgramStop()
        {
            CyPdHal.BatchProgramStop();
        }

        public static bool BatchProgramDongleStart(int vid, int pid, string ccgFw, string ccgCf, string bbFw, string bbCf)
        {
            return CyPdHal.BatchProgramDongleStart(vid, pid, ccgFw, ccgCf, bbFw, bbCf);
        }

        #endregion Batch function
        #endregion I2C Device function

        #region Misc function
        /// <summary>
        /// Use this to register for async call backs
        /// </summary>
        /// <param name="setConnectedDeviceCb">Overloaded call back.</param>
        public static void Initialize
            (wDelSetConnectedDevice setConnectedDeviceCb, wDelCreateConfig createConfigCb, wDelSetProgressBar setProgressBarCb)
        {
            // Each delegate is passed as its Invoke method group, which converts the application's
            // delegate types to the HAL's. Every argument must be non-null, because forming a
            // method group from a null delegate throws NullReferenceException.
            CyPdHal.Initialize(setConnectedDeviceCb.Invoke, createConfigCb.Invoke, setProgressBarCb.Invoke);
        }
        /// <summary>
        /// Use this to connect utitliy to your call backs
        /// </summary>
        public static void SetCallBacks(wDelStartDeviceDiscovery startDeviceDiscoveryCb,
            wDelPopulateDeviceTree populateDeviceTreeCb, wDelPrintDevInfo printDevInfoCb)
        {
            // Uses the same Invoke conversion as Initialize, so none of the three delegates may be
            // null.
            CyPdHal.SetCallBacks(startDeviceDiscoveryCb.Invoke, populateDeviceTreeCb.Invoke, printDevInfoCb.Invoke);
        }

        public static void SetBatchCallBacks(wDelFinishBatchProgram finishBatchProgramCb,
            wStatusUpdateCb statusUpdateCb)
        {
            // Uses the same Invoke conversion, so both delegates must be non-null.
            CyPdHal.SetBatchCallBacks(finishBatchProgramCb.Invoke, statusUpdateCb.Invoke);
        }
        /// <summary>
        /// Use this to unregister call backs
        /// </summary>
        public static void RemoveCallBacks()
        {
            CyPdHal.RemoveCallBacks();
        }

        /// <summary>
        /// Use this to stop event watcher.
        /// </summary>
        public static void StopEventWatcher()
        {
            CyPdHal.StopEventWatcher();
        }
        /// <summary>
        /// Use this to get device tree structure.
        /// </summary>
        public static CyWDeviceTreeNode GetRootNode()
        {
            // The CyWDeviceTreeNode constructor copies the HAL node and, recursively, each of its
            // children into new lists, so the returned tree is a separate copy taken at this call.
            return new CyWDeviceTreeNode(CyPdHal.GetRootNode());
        }
        /// <summary>
        /// Use this to get device info structure.
        /// </summary>
        public static CyDeviceInfo GetInfoStructure()
        {
            return CyPdHal.GetInfoStructure();
        }
        /// <summary>
        /// Use this to check if dll is free to accept API calls.
        /// </summary>
        public static bool IsDllBusy()
        {
            return CyPdHal.IsDllBusy();
        }
        #endregion
    }
}
