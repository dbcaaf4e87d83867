/*
 * Wraps four entry points of ezpdflash.dll for MTK test hardware: registering a log callback,
 * listing connected devices, and starting or stopping a run on one device id. Each wrapper catches
 * exceptions from its native call, logs a generic message and writes the exception to the error
 * log file, so errors don't reach callers as exceptions. Nonzero native results are logged by
 * FindMtk and MtkStart and ignored by the other two.
 */
using SyriRel.FileManager;
using SyriRel.HAL.Properties;
using SyriRel.Utils;
using System;
using System.Runtime.InteropServices;

namespace SyriRel.HAL
{
    public static class CyHalMtk
    {
        /// <summary>
        /// Must equal the SizeConst of the fixed array in CyMtkDevices, because the marshaller
        /// copies exactly this many CyMtkInfo entries back from find_mtk.
        /// </summary>
        public const int MAX_MTK_DEVICES = 10;

        [DllImport("ezpdflash.dll")]
        static extern int RegReportLogCb(ReportLogDelegate CallBack);

        [DllImport("ezpdflash.dll")]
        static extern int find_mtk(out CyMtkDevices mtks);

        [DllImport("ezpdflash.dll")]
        static extern int mtk_start(byte devId, string cyacdPath, Boolean config, Boolean test,
                                    ReportStateDelegate stateCb, ReportCableIdDelegate cableIdCb);

        [DllImport("ezpdflash.dll")]
        static extern int mtk_stop(byte devId);

        public static void RegisterLogCallback(ReportLogDelegate logCb)
        {
            try
            {
                // The return value is ignored. A missing DLL or export shows up as an exception
                // and ends in the catch below.
                RegReportLogCb(logCb);
            }
            catch (Exception exc)
            {
                SyriRelMessageHandler.LogMessage(Resources.ExcInDllMsg, CyLogMessageType.ERR);
                CyFileReadWrite.WriteToErrorLogFile(exc);
            }
        }

        /// <summary>
        /// Finds devices connected
        /// </summary>
        /// <returns> Array containing information about connected MTK devices </returns>
        public static CyMtkInfo[] FindMtk()
        {
            CyMtkDevices mtkDevices;
            CyMtkInfo[] mtkDeviceList = new CyMtkInfo[0];

            try
            {
                // Zero means success. The struct then carries a fixed ten-slot array, and count
                // gives how many slots are filled, so Resize trims it; for example, count 3 keeps
                // the first three entries. On failure or exception, the empty array created above
                // is returned.
                if (find_mtk(out mtkDevices) == 0)
                {
                    mtkDeviceList = mtkDevices.mtks;
                    Array.Resize(ref mtkDeviceList, mtkDevices.count);
                }
                else
                {
                    SyriRelMessageHandler.LogMessage(Resources.FindMtkFailedMessage, CyLogMessageType.ERR);
                }
            }
            catch (Exception exc)
            {
                SyriRelMessageHandler.LogMessage(Resources.ExcInDllMsg, CyLogMessageType.ERR);
                CyFileReadWrite.WriteToErrorLogFile(exc);
            }

            return mtkDeviceList;
        }

        public static void MtkStart(byte devId, string cyacdPath, Boolean config, Boolean test,
                                    ReportStateDelegate stateCb, ReportCableIdDelegate cableIdCb)
        {
            try
            {
                // The two delegates are passed to native code. If it calls them after mtk_start
                // returns, the caller has to keep them referenced so the garbage collector can't
                // reclaim them.
                if (mtk_start(devId, cyacdPath, config, test, stateCb, cableIdCb) != 0)
                {
                    SyriRelMessageHandler.LogMessage(Resources.MtkStartFailedMessage, CyLogMessageType.ERR);
                }
            }
            catch (Exception exc)
            {
                SyriRelMessageHandler.LogMessage(Resources.ExcInDllMsg, CyLogMessageType.ERR);
                CyFileReadWrite.WriteToErrorLogFile(exc);
            }
        }

        public static void MtkStop(byte devId)
        {
            try
            {
                // The result of mtk_stop is discarded, so a failed stop goes unreported unless it
                // throws.
                mtk_stop(devId);
            }
            catch (Exception exc)
            {
                SyriRelMessageHandler.LogMessage(Resources.ExcInDllMsg, CyLogMessageType.ERR);
                CyFileReadWrite.WriteToErrorLogFile(exc);
            }
        }
    }
}
