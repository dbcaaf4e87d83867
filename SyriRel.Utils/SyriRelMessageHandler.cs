/*
 * Routes status, help, log and popup output through callbacks that Initialize stores in static
 * fields. Each method calls its delegate directly, so a call before Initialize, or after passing a
 * null callback, throws NullReferenceException. Logging a message also switches to tab 1, and
 * setting help switches to tab 0.
 */
using SyriRel.Utils;
using System;

namespace SyriRel.Utils
{
    public static class SyriRelMessageHandler
    {
        public delegate void delSetFootLabel(string text);
        public delegate void delSetHelpmessage(string text);
        public delegate void delMessageLogger(string text, CyLogMessageType type);
        public delegate int delPopupMessage(string text, CyPopupMessageType type);
        public delegate void delChangeTab(int index);
        public static bool _verbose;
        static object _syncRoot;
        static delSetFootLabel _footLabelCb;
        static delSetHelpmessage _helpMsgCb;
        static delMessageLogger _msgLogCb;
        static delPopupMessage _popMsgCb;
        static delChangeTab _changeTabCb;

        public static void Initialize(delSetFootLabel footLabelCb, delSetHelpmessage helpMsgCb, delMessageLogger msgLogCb,
            delPopupMessage popMsgCb, delChangeTab changeTabCb)
        {
            _syncRoot = new Object();
            _footLabelCb = footLabelCb;
            _helpMsgCb = helpMsgCb;
            _msgLogCb = msgLogCb;
            _popMsgCb = popMsgCb;
            _changeTabCb = changeTabCb;
        }

        public static void SetFootLabel(string text)
        {
            _footLabelCb(text);
        }

        public static void SetHelpMessage(string text)
        {
            _helpMsgCb(text);
            // The tab switch comes after the text is set, so the help view opens already updated.
            _changeTabCb(0);
        }

        /// <summary>
        /// Logs text that carries its own "Error:" or "Warning:" prefix, as the native library's
        /// log lines do; any other text is logged as information.
        /// </summary>
        public static void LogMessage(string text)
        {
            CyLogMessageType type = CyLogMessageType.Information;
            if (text.StartsWith("Error:"))
            {
                type = CyLogMessageType.Error;
            }
            else if (text.StartsWith("Warning:"))
            {
                type = CyLogMessageType.Warning;
            }
            LogMessage(text, type);
        }

        public static void LogMessage(string text, CyLogMessageType type)
        {
            // Checked after the type is chosen, so a leading "@" overrides even an explicit Error.
            if (text.StartsWith("@"))
            {
                type = CyLogMessageType.Verbose;
            }
            // Verbose text is dropped entirely, tab switch included, unless _verbose is true;
            // every other type is always logged.
            if (type != CyLogMessageType.Verbose)
            {
                _msgLogCb(text, type);
                _changeTabCb(1);
            }
            else if (_verbose)
            {
                _msgLogCb(text, type);
                _changeTabCb(1);
            }
        }

        /// <summary>
        /// Returns the callback's integer answer unchanged; its meaning is whatever the registered
        /// callback returns.
        /// </summary>
        public static int PopUpMessage(string text, CyPopupMessageType type)
        {
            return _popMsgCb(text, type);
        }
    }
}
