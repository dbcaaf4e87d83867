/*
 * Runs one indexed device on a background thread and relays CyHalMtk status and cable-id callbacks
 * to a row-update delegate. Start spawns a thread that sets the running flag, calls MtkStart with
 * the two private callbacks, clears the flag and raises DeviceStopped. Stop forwards the same
 * index to MtkStop, and IsRunning reads the flag under m_lock. LogMessage keeps messages in memory
 * so SaveAndOpenLog can write them to a per-device file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using SyriRel.MtkPage.Properties;
using SyriRel.Utils;
using SyriRel.HAL;
using SyriRel.FileManager;

namespace SyriRel.MtkPage
{
    internal class CyMtkDev
    {
        #region Data Members
        /// <summary>
        /// Cast to byte for every CyHalMtk call, so an index above 255 wraps.
        /// </summary>
        private int m_devIndex = 0;
        private CyMtkState m_curState;
        private UInt16 m_testerId = 1;
        private string m_cableId = "";
        private UInt32 m_cableProgrammed;
        private UInt32 m_numPassed;
        List<String> m_log;
        private bool m_isRunning;
        /// <summary>
        /// Guards only m_isRunning, which the worker thread writes and callers of IsRunning read.
        /// </summary>
        private readonly object m_lock;
        private DelUpdateRow m_updateRowCb;

        #endregion //Data Members

        #region Events
        public event EventHandler DeviceStopped;
        #endregion
        public CyMtkDev(int devIndex, UInt16 testerId, DelUpdateRow updateRowCb)
        {
            m_devIndex = devIndex;
            m_testerId = testerId;
            m_updateRowCb = updateRowCb;
            m_curState = CyMtkState.CABLE_ID;
            m_cableId = "";
            m_log = new List<string>();
            m_cableProgrammed = 0;
            m_numPassed = 0;

            if (m_updateRowCb != null)
            {
                // Shows the initial CABLE_ID state with no cable id before any run starts.
                m_updateRowCb(m_curState, m_cableId, m_devIndex);
            }

            m_isRunning = false;
            m_lock = new object();
        }

        public void LogMessage(string message)
        {
            m_log.Add(message);

            SyriRelMessageHandler.LogMessage("Dev" + m_devIndex + ": " + message, CyLogMessageType.INFO_MSG);
        }

        /// <summary>
        /// Counts programmed and passed results, then forwards the state with an empty cable id.
        /// </summary>
        private void CurrentStatusCallback(CyMtkState state)
        {
            if(state == CyMtkState.PROGRAMMED)
            {
                m_cableProgrammed++;
            }
            else if (state == CyMtkState.PASS)
            {
                m_numPassed++;
            }
            m_updateRowCb(state, "", m_devIndex);
        }

        private void CableIdCallback(string cableId)
        {
            m_cableId = cableId;
            
            // A new cable id is always shown together with the PROGRAMMED state.
            m_updateRowCb(CyMtkState.PROGRAMMED, cableId, m_devIndex);
        }

        public void Start(string cyacdPath, bool config, bool test)
        {
            Thread thrd = new Thread(() =>
            {
                SetRunningFlag(true);
                CyHalMtk.MtkStart((byte)m_devIndex, cyacdPath, config, test, CurrentStatusCallback, CableIdCallback);
                // Cleared only after MtkStart returns, so IsRunning reports true for the whole
                // call.
                SetRunningFlag(false);
                if (DeviceStopped != null)
                {
                    // Raised on the worker thread, so handlers that touch UI controls must marshal
                    // to the UI thread.
                    DeviceStopped(this, new EventArgs());
                }
            });

            thrd.Start();
        }

        public void Stop()
        {
            CyHalMtk.MtkStop((byte)m_devIndex);
        }

        public bool IsRunning()
        {
            bool isRunning;
            lock (m_lock)
            {
                isRunning = m_isRunning;
            }

            return isRunning;
        }

        private void SetRunningFlag(bool running)
        {
            lock (m_lock)
            {
                m_isRunning = running;
            }
        }

        public void SaveAndOpenLog()
        {
            // Device 2 gives dev_2_log.txt.
            string logFile = "dev_" + m_devIndex + "_log.txt";
            try
            {
                CyFileReadWrite.WriteMtkLogFileInAppDataAndOpen(logFile, m_log.ToArray());
            }
            catch (Exception ex)
            {
                // Write failures are logged by exception type and recorded in the error log rather
                // than rethrown.
                SyriRelMessageHandler.LogMessage(Resources.ExceptionMtkLogPrefix + ex.GetType().FullName, CyLogMessageType.ERROR_MSG);
                CyFileReadWrite.WriteToErrorLogFile(ex);
            }
            
        }
    }
}
