using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SyriRel.AppToolInterface;
using SyriRel.ConfigWindow;
using SyriRel.ConfigurationUtilityGUI;
using SyriRel.DOMObjects;
using SyriRel.Utils;
using Xunit;
using static SyriRel.Tests.UiTestKit;

namespace SyriRel.Tests
{
    /// <summary>
    /// The device dialogs against the stand-in library, next to the main window (under xvfb-run).
    /// Each test describes its own simulated devices, so each starts from fresh flash.
    /// </summary>
    [Collection("Native library")]
    public class DeviceDialogTests
    {
        static readonly string Dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "SyriRelDeviceDialogTests")).FullName;

        public DeviceDialogTests()
        {
            // Configurations are made before the main window takes the messages over.
            SyriRelMessageHandler.Initialize(t => { }, t => { }, (t, k) => { }, (t, k) => 0, i => { });
            // The shipped application list, which other tests may have replaced.
            CyAppListGuiXml.LoadAppList();
            CyAppListGuiXml.SetParentProperties();
        }

        [Fact]
        public void ReadFromDeviceOpensAPageTitledWithTheSiliconIdHoldingTheFlashValues()
        {
            string sid = Devices("read", "1A2B");
            Run(form =>
            {
                Read(form);
                Assert.Equal("SiID: " + sid.Substring(0, 4) + "0000", form.tabUsbPdConfig.TabPages[1].Text);
                Assert.Equal("1A2B", VendorId(form));
            });
        }

        [Fact]
        public void ConfigureDeviceWritesTheSavedConfigurationIntoTheDevice()
        {
            Devices("configure", "1A2B");
            CyConfigGuiInf gui = Config("3C4D");
            gui.SaveToFiles(Path.Combine(Dir, "configure"));
            CyUtility._openedConfigPath = Path.Combine(Dir, "configure.cyacd");
            Run(form =>
            {
                Program(new CyConfigureDevice(), "Configure");
                Read(form);
                Assert.Equal("3C4D", VendorId(form));
            });
        }

        [Fact]
        public void FirmwareUpdateWritesAFirmwareFileSavedByTheProgramIntoTheDevice()
        {
            Devices("firmware", "1A2B");
            string fw = Path.Combine(Dir, "fw.cyacd");
            File.Copy(Path.Combine(Dir, "firmware.cyacd"), fw, true);
            Config("5E6F").SaveToFwFiles(fw);
            CyUtility._lastSavedFwPath = fw;
            Run(form =>
            {
                Program(new CyFirmwareUpdate(), "Program");
                Read(form);
                Assert.Equal("5E6F", VendorId(form));
            });
        }

        [Fact]
        public void EmcaBatchRunsToCompletionAndStops()
        {
            SlowDevices("emca");
            Run(form =>
            {
                Form batch = new CyBatchProgrammer();
                batch.Show();
                TextBox config = All(batch).OfType<TextBox>().First();
                config.Text = Path.Combine(Dir, "missing.cyacd");
                Select(batch, "Batch Bridge (0)");
                // A refused start's message is gone once a batch starts.
                Func<bool> refused = () => All(batch).OfType<Label>().Any(l => l.Text == "Select an existing configuration file");
                All(batch).OfType<Button>().Single(b => b.Text == "Start").PerformClick();
                Assert.True(refused());
                config.Text = Path.Combine(Dir, "any.cyacd");
                Batch(batch, false, "Batch programming done", 2);
                Assert.False(refused());
                Batch(batch, true, "Batch programming stopped", 1);
                Assert.Contains("EMCA batch programming finished", All(form).OfType<RichTextBox>().Single(c => c.Name == "msgLog").Text);
                batch.Close();
            });
        }

        [Fact]
        public void DongleBatchRunsToCompletionAndStops()
        {
            SlowDevices("dongle");
            Run(form =>
            {
                Form batch = new CyBatchProgrammerDongle();
                batch.Show();
                TextBox[] boxes = All(batch).OfType<TextBox>().ToArray();
                boxes[0].Text = "04B4";
                boxes[1].Text = "F001";
                boxes[2].Text = boxes[4].Text = Path.Combine(Dir, "any.cyacd");
                boxes[3].Text = "";
                Batch(batch, false, "Batch programming done", 2);
                Batch(batch, true, "Batch programming stopped", 1);
                Assert.Contains(All(batch).OfType<Label>(), l => l.Text == "Stopped");
                batch.Close();
            });
        }

        /// <summary>
        /// A notebook configuration of the shipped CCG3 application with the given vendor ID.
        /// </summary>
        static CyConfigGuiInf Config(string vid)
        {
            CyWAppType app = CyAppListXmlInf.GetFamilyList().SelectMany(f => f.GetAppTypes()).First(a => a.app.GetFamilyKey() == "ccg_3");
            CyConfigGuiInf gui = new CyConfigGuiInf(app);
            gui.Node("dev_param").TextParam("usb_vend_id").Save(vid);
            gui.SaveToInternalObject();
            return gui;
        }

        /// <summary>
        /// Describes a bridge with device NB3 whose flash starts from a configuration saved with the
        /// vendor ID; its silicon ID and rows are those of the saved file. Returns the silicon ID.
        /// </summary>
        static string Devices(string name, string vid)
        {
            Config(vid).SaveToFiles(Path.Combine(Dir, name));
            string[] cyacd = File.ReadAllLines(Path.Combine(Dir, name + ".cyacd"));
            string sid = cyacd[0].Substring(0, 8);
            Describe(name, string.Format("bridge Test Bridge\ni2c NB3 P-3 CCG3 NOTEBOOK {0} FW:1 1000000000000000 2200000030000000 2200000130000000 {1}:{2}:{3} {4}.cyacd\n",
                sid, Convert.ToInt32(cyacd[1].Substring(3, 4), 16), cyacd.Length - 1, Convert.ToInt32(cyacd[1].Substring(7, 4), 16), name));
            return sid;
        }

        /// <summary>
        /// Two cable markers, a power-delivery device and a billboard device that take 0.5 s each
        /// to program, and a file of silicon ID 0, which every device accepts.
        /// </summary>
        static void SlowDevices(string name)
        {
            File.WriteAllText(Path.Combine(Dir, "any.cyacd"), "000000000000\n:000000000100FF\n");
            string marker = "SOP' Marker P-1 CMG1 CABLE 26C01100 FW 0 1000000010000000 0 0:100:64 -\n";
            Describe(name, "bridge Batch Bridge\ni2c PD P-2 CCG3 NOTEBOOK 1D021100 FW:1 0 0 0 0:100:64 -\nport P0\n" + marker +
                "port P1\n" + marker + "billboard BB P-4 USB-Serial BILLBOARD 08B01100 FW 0 0 0 0:100:64 -\n");
        }

        static void Describe(string name, string devices)
        {
            File.WriteAllText(Path.Combine(Dir, name + ".txt"), devices);
            Environment.SetEnvironmentVariable("SYRIREL_DEVICES", Path.Combine(Dir, name + ".txt"));
        }

        /// <summary>
        /// Runs the body once the main window has made its first scan; message boxes are answered OK.
        /// </summary>
        static void Run(Action<SyriRelConfiguration> body)
        {
            Rethrow(RunWindow(new string[0], 200, () => Application.OpenForms.Cast<Form>().Where(f => f.Modal).SelectMany(All)
                .OfType<Button>().Where(b => b.Text == "OK").ToList().ForEach(b => b.PerformClick()), form =>
            {
                Pump(() => form.IsDisposed || All(form).OfType<StatusStrip>().SelectMany(s => s.Items.Cast<ToolStripItem>()).Any(i => i.Name == "lblDeviceCount" && i.Text != "0"));
                Assert.False(form.IsDisposed, "The main window closed before its first scan ended");
                body(form);
            }, 120000));
        }

        /// <summary>
        /// Read from Device on NB3; waits for the new page.
        /// </summary>
        static void Read(SyriRelConfiguration form)
        {
            Control page = form.tabUsbPdConfig.TabPages.Count > 1 ? form.tabUsbPdConfig.TabPages[1].Controls[0] : null;
            Program(new CyReadFromDevice(), "Read");
            Pump(() => form.tabUsbPdConfig.TabPages.Count > 1 && form.tabUsbPdConfig.TabPages[1].Controls[0] != page);
        }

        /// <summary>
        /// Selects NB3 in the dialog, presses the button once the device information is in and
        /// waits until the library has finished.
        /// </summary>
        static void Program(Form dialog, string button)
        {
            dialog.Show();
            Select(dialog, "NB3");
            Button start = All(dialog).OfType<Button>().Single(b => b.Text == button);
            Pump(() => start.Enabled);
            start.PerformClick();
            Pump(() => dialog.IsDisposed && !CyHALInterface.IsDllBusy());
        }

        static void Select(Form dialog, string device)
        {
            TreeView tree = All(dialog).OfType<TreeView>().Single();
            Func<TreeNode> node = () => Nodes(tree.Nodes).FirstOrDefault(n => n.Text == device);
            Pump(() => node() != null);
            tree.SelectedNode = node();
        }

        /// <summary>
        /// Starts the batch, stopping it at once if asked; checks the last status and the number of
        /// devices done.
        /// </summary>
        static void Batch(Form batch, bool stop, string last, int done)
        {
            Button start = All(batch).OfType<Button>().Single(b => b.Text == "Start");
            ListBox status = All(batch).OfType<ListBox>().Single();
            start.PerformClick();
            Assert.False(start.Enabled);
            Pump(() => status.Items.Count > 0);
            if (stop)
                All(batch).OfType<Button>().Single(b => b.Text == "Stop").PerformClick();
            Pump(() => start.Enabled);
            string[] lines = status.Items.Cast<string>().ToArray();
            Assert.True(lines.Last() == last && lines.Count(s => s.EndsWith(": done")) == done, string.Join("|", lines));
        }

        static string VendorId(SyriRelConfiguration form)
        {
            CyConfigurationGUI page = (CyConfigurationGUI)form.tabUsbPdConfig.TabPages[1].Controls[0];
            page.tvConfiguration.SelectedNode = Nodes(page.tvConfiguration.Nodes).First(n => n.Text == "Device Parameters");
            DataGridView grid = All(page).OfType<DataGridView>().First();
            return grid.Rows.Cast<DataGridViewRow>().First(r => (string)r.Cells[0].Value == "Vendor ID").Cells[1].Value.ToString();
        }

        static IEnumerable<TreeNode> Nodes(TreeNodeCollection nodes)
        {
            return nodes.Cast<TreeNode>().SelectMany(n => new[] { n }.Concat(Nodes(n.Nodes)));
        }
    }
}
