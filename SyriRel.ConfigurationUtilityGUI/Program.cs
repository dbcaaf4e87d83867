using System;
using System.Windows.Forms;
using SyriRel.ConfigurationUtilityGUI;

namespace ZENDABEX.ConfigurationUtilityGUI
{
    public static class Program
    {
        /// <summary>
        /// Result of a command-line configuration session; a window closed without saving keeps
        /// NotSaved.
        /// </summary>
        public enum RetCode
        {
            NotSaved = 0,
            Saved = 1,
            Error = 2
        }

        public static RetCode exitCode = RetCode.NotSaved;

        /// <summary>
        /// The main entry point for the application. The exit code is the RetCode the main window
        /// set in command-line configuration mode.
        /// </summary>
        [STAThread]
        static int Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new SyriRelConfiguration(args));
            return (int)exitCode;
        }
    }
}
