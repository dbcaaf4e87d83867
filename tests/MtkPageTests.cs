using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SyriRel.AppToolInterface;
using SyriRel.DOMObjects;
using SyriRel.HAL;
using SyriRel.MtkPage;
using SyriRel.Utils;
using Xunit;

namespace SyriRel.Tests
{
    /// <summary>
    /// The manufacturing test kit tab in a form, over two stand-in test units (run under xvfb-run).
    /// </summary>
    [Collection("Native library")]
    public class MtkPageTests
    {
        static T Find<T>(Control page, string name) where T : Control
        {
            return (T)page.Controls.Find(name, true).Single();
        }

        /// <summary>
        /// Pumps the form's messages until the condition holds (at most 20 s).
        /// </summary>
        static void PumpUntil(Func<bool> condition)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition() && watch.ElapsedMilliseconds < 20000)
            {
                Application.DoEvents();
            }
            Assert.True(condition());
        }

        [Fact]
        public void CableConfigurationRunsTheCheckedTestersUntilStopOrFailure()
        {
            string dir = Path.Combine(Path.GetTempPath(), "SyriRelMtkTests");
            Directory.CreateDirectory(dir);
            // Unit 202 programs every second cable wrongly, so its second cable fails its test.
            File.WriteAllText(Path.Combine(dir, "devices.txt"), "mtk 201 0\nmtk 202 2\n");
            Environment.SetEnvironmentVariable("SYRIREL_DEVICES", Path.Combine(dir, "devices.txt"));
            SyriRelMessageHandler.Initialize(t => { }, t => { }, (t, k) => { }, (t, k) => 0, i => { });

            // The cable configuration as New and Save make it from the shipped cmg_1 template.
            CyAppListXmlInf.GetFamilyList();
            CyAppType cable = CyAppListGuiXml.deviceFamiliesField.Single(f => f.key == "cmg_1").appTypeField[0];
            CyConfigGuiInf gui = new CyConfigGuiInf(new CyWAppType(cable));
            gui.SaveToInternalObject();
            gui.SaveToFiles(Path.Combine(dir, "cable"));

            using (Form form = new Form())
            {
                CyMtkPage page = new CyMtkPage { Dock = DockStyle.Fill };
                bool closed = false;
                page.ClosePageHandler += (s, e) => closed = true;
                form.Controls.Add(page);
                form.Show();
                DataGridView grid = Find<DataGridView>(page, "dataGridViewMtk");
                ToolStripItemCollection tools = Find<ToolStrip>(page, "toolStrip1").Items;
                Assert.Equal(new object[] { (ushort)201, (ushort)202 }, grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["Tester_ID"].Value));
                Assert.False(tools["tlsBtnStart"].Enabled);

                Find<TextBox>(page, "txtCyacdPath").Text = Path.Combine(dir, "cable.cyacd");
                Assert.True(tools["tlsBtnStart"].Enabled);

                // With stop on failure (checked by default) the first failed cable stops both units.
                bool passed = false;
                tools["tlsBtnStart"].PerformClick();
                Assert.True(tools["tlsBtnStop"].Enabled);
                PumpUntil(() =>
                {
                    DataGridViewCellCollection row = grid.Rows[0].Cells;
                    passed |= (string)row["Current_Status"].Value == "Passed" && ((Bitmap)row["Indicator"].Value).GetPixel(8, 8).R < 100
                        && ((string)row["Cable_ID"].Value).EndsWith("2010001");
                    return tools["tlsBtnStart"].Enabled;
                });
                DataGridViewCellCollection failed = grid.Rows[1].Cells;
                Assert.True(passed);
                Assert.Equal("Failed", failed["Current_Status"].Value);
                Assert.True(((Bitmap)failed["Indicator"].Value).GetPixel(8, 8).G < 100);
                Assert.EndsWith("2020002", (string)failed["Cable_ID"].Value);
                Assert.False(tools["tlsBtnStop"].Enabled);

                // Stop ends the next run before unit 202's second cable can fail and stop it instead.
                tools["tlsBtnStart"].PerformClick();
                PumpUntil(() => (string)grid.Rows[1].Cells["Current_Status"].Value == "Configuring");
                tools["tlsBtnStop"].PerformClick();
                PumpUntil(() => tools["tlsBtnStart"].Enabled);
                Assert.NotEqual("Failed", grid.Rows[1].Cells["Current_Status"].Value);

                tools["tlsBtnClose"].PerformClick();
                Assert.True(closed);
                Assert.False(CyPdHal.IsDllBusy());

                // Disposed during a run, as when the main window closes, the page stops the units first.
                ToolStripItem start = tools["tlsBtnStart"];
                start.PerformClick();
                PumpUntil(() => (string)grid.Rows[1].Cells["Current_Status"].Value == "Configuring");
                page.Dispose();
                Assert.True(start.Enabled);
            }
        }
    }
}
