using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using SyriRel.ConfigurationUtilityGUI;
using SyriRel.Utils;
using Xunit;

namespace SyriRel.Tests
{
    /// <summary>
    /// What the tests of the main window share (run under xvfb-run).
    /// </summary>
    static class UiTestKit
    {
        /// <summary>
        /// Shows the main window with the arguments on a UI thread of its own, with a timer calling
        /// tick every interval ms, runs the body and closes the window. Returns what the body threw.
        /// </summary>
        internal static Exception RunWindow(string[] args, int interval, Action tick, Action<SyriRelConfiguration> body, int timeout)
        {
            Exception error = null;
            Thread ui = new Thread(() =>
            {
                System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = interval };
                timer.Tick += (s, e) => tick();
                timer.Start();
                try
                {
                    SyriRelConfiguration form = new SyriRelConfiguration(args);
                    form.Show();
                    Application.DoEvents();
                    body(form);
                    CyUtility._saved = true;
                    if (!form.IsDisposed)
                        form.Close();
                }
                catch (Exception ex)
                {
                    error = ex;
                }
                timer.Dispose();
            });
            ui.IsBackground = true;
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            Assert.True(ui.Join(timeout), "The window did not finish");
            return error;
        }

        internal static void Rethrow(Exception error)
        {
            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
        }

        internal static void Pump(Func<bool> done)
        {
            DateTime end = DateTime.Now.AddSeconds(20);
            while (!done() && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            Assert.True(done());
        }

        internal static IEnumerable<Control> All(Control parent)
        {
            return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
        }
    }
}
