/*
 * Drives the main configuration window through its menu items and tool strip buttons, found by
 * name, on a separate UI thread that UiTestKit.RunWindow starts. A 100 ms timer on that thread
 * calls AnswerDialog, which gives each newly shown modal dialog the next answer from a queue. A
 * test must therefore queue its answers with Answer before the click that opens the dialogs, and
 * Run checks that all of them were used. Failures while answering are kept in _error and rethrown
 * once the window thread ends. MakeHex builds one-image Intel HEX firmware files from a saved
 * .cyacd for the firmware-file menus.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SyriRel.AppToolInterface;
using SyriRel.ConfigurationUtilityGUI;
using SyriRel.Utils;
using Xunit;
using static SyriRel.Tests.UiTestKit;
using Program = ZENDABEX.ConfigurationUtilityGUI.Program;

namespace SyriRel.Tests
{
    /// <summary>
    /// The tests share static CyUtility settings and Program.exitCode, so they must not run at the
    /// same time.
    /// </summary>
    [CollectionDefinition("Program", DisableParallelization = true)]
    public class ProgramCollection
    {
    }

    /// <summary>
    /// The main window's jobs through its menus and buttons. Each test runs the window on a UI
    /// thread of its own (its closing calls Application.Exit); the dialogs that open are answered
    /// in turn: a path goes into the file name box, other text names the button or option to press.
    /// </summary>
    [Collection("Program")]
    public class ProgramTests
    {
        static readonly string Dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "ProgramTests")).FullName;
        /// <summary>
        /// Each answer serves one dialog; its steps are separated by '|'.
        /// </summary>
        readonly Queue<string> _answers = new Queue<string>();
        /// <summary>
        /// A dialog stays open for several timer ticks, so answered forms are remembered in order
        /// not to give them a second answer.
        /// </summary>
        readonly HashSet<Form> _answered = new HashSet<Form>();
        /// <summary>
        /// Set from the answering timer's tick, which runs outside the body's call stack.
        /// </summary>
        Exception _error;

        public ProgramTests()
        {
            // The window scans the shipped stand-in devices, whatever another test described.
            Environment.SetEnvironmentVariable("SYRIREL_DEVICES", null);
        }

        [Fact]
        public void MainWindowStartsAndItsLogPaneSavesAndClears()
        {
            string log = NewPath("log.txt");
            Run(new string[0], form =>
            {
                ToolStripItem count = Item(form, "lblDeviceCount");
                RichTextBox msgLog = (RichTextBox)form.Controls.Find("msgLog", true)[0];
                // Waits until the scan has counted devices and written to the log, so the saved
                // log has content.
                Pump(() => count.Text != "0" && msgLog.Text != "");
                // The path goes into the save dialog's file name box, then Save is pressed.
                Answer(log + "|Save");
                Click(form, "btnSaveLog");
                Assert.Equal(msgLog.Text, File.ReadAllText(log));
                Click(form, "btnClearLog");
                Assert.Equal("", msgLog.Text);
            });
        }

        [Fact]
        public void ExitAsksAboutUnsavedChanges()
        {
            Run(new string[0], form =>
            {
                // OK accepts the New dialog, leaving an unsaved configuration for Exit to ask
                // about.
                Answer("OK");
                Click(form, "tlsMenNew");
                Answer("Cancel");
                Click(form, "tlsMenuExit");
                Assert.False(form.IsDisposed);
                // Yes opens Save As; cancelling it keeps the window too.
                Answer("Yes", "Cancel");
                Click(form, "tlsMenuExit");
                Assert.False(form.IsDisposed);
                Answer("No");
                Click(form, "tlsMenuExit");
                // Once the window disposes itself, RunWindow skips its own Close.
                Assert.True(form.IsDisposed);
            });
        }

        [Fact]
        public void NewSaveAsAndOpenWorkForEveryShippedApplication()
        {
            Run(new string[0], form =>
            {
                foreach (CyWDeviceFamily family in CyAppListXmlInf.GetFamilyList())
                {
                    foreach (CyWAppType app in family.GetAppTypes())
                    {
                        string name = NewPath(app.app.GetFamilyKey());
                        Assert.True(form.CreateNewConfiguration(app));
                        Answer(name + ".xml|Save");
                        Click(form, "tlsMenuSave");
                        Assert.True(File.Exists(name + ".xml") && File.Exists(name + ".cyacd"));
                        // Every application except the billboard one also produces a .c file on
                        // save.
                        Assert.Equal(app.app.key != "billboard", File.Exists(name + ".c"));
                        foreach (string file in new[] { name + ".xml", name + ".cyacd" })
                        {
                            Answer(file + "|Open");
                            Click(form, "tlsMenuOpen");
                            // Opening either the .xml or the .cyacd titles the second tab after
                            // the opened file.
                            Assert.Equal(Path.GetFileName(file), form.tabUsbPdConfig.TabPages[1].Text);
                        }
                    }
                }
                // File > New hands the chosen application to the window.
                Answer("OK");
                Click(form, "tlsMenNew");
                // After File > New the title holds a colon instead of a file name.
                Assert.Contains(":", form.tabUsbPdConfig.TabPages[1].Text);
            });
        }

        [Fact]
        public void ReadFromFirmwareFileReadsTheChosenImage()
        {
            Run(new string[0], form =>
            {
                string cyacd = SaveNew(form, "ccg_3");
                string hex = MakeHex(cyacd);
                // Reading the .cyacd takes a single dialog; the later reads answer a first dialog
                // with No before the file dialog.
                Answer(cyacd + "|OK");
                Click(form, "tlsMenuOpenFw");
                Assert.Equal("ccg_3.cyacd", form.tabUsbPdConfig.TabPages[1].Text);
                Answer("No", hex + "|OK");
                Click(form, "tlsMenuOpenFw");
                Assert.Equal("ccg_3.hex", form.tabUsbPdConfig.TabPages[1].Text);
                // The file holds one image only, so reading image 2 fails and keeps the page.
                Answer("No", hex + "|Image 2|OK", "OK");
                Click(form, "tlsMenuOpenFw");
                Assert.Equal("ccg_3.hex", form.tabUsbPdConfig.TabPages[1].Text);
            });
        }

        [Fact]
        public void SaveToFirmwareFileAsksAboutTheSiliconIdAndRefusesOtherTables()
        {
            Run(new string[0], form =>
            {
                string cyacd = SaveNew(form, "ccg_3");
                // The .hex gets silicon ID 0x1D00FFFF, unlike the saved table, which triggers the
                // question that No refuses and Yes accepts.
                string hex = MakeHex(cyacd, 0x1D00FFFF);
                Answer(hex + "|Open", "No");
                Assert.False(SaveToFirmware(form, hex));
                Answer(hex + "|Open", "Yes");
                Assert.True(SaveToFirmware(form, hex));
                // A .cyacd with the configuration's own ID is written without asking.
                Answer(cyacd + "|Open");
                Assert.True(SaveToFirmware(form, cyacd));
                // A table of another version is refused.
                hex = MakeHex(cyacd, 0, 5);
                Answer(hex + "|Open", "OK");
                Assert.False(SaveToFirmware(form, hex));
                SaveNew(form, "usb_serial");
                // Saving into a firmware file is disabled for a usb_serial configuration.
                Assert.False(Item(form, "tlsMenuSaveFw").Enabled);
            });
        }

        [Fact]
        public void SaveAsShowsTheSaveTimeChecksAndOptionsTakeEffectAtTheNextStart()
        {
            string name = NewPath("pdos");
            Run(new string[0], form =>
            {
                string xml = Path.ChangeExtension(SaveNew(form, "ccg_3"), ".xml");
                // The copy repeats one PDO value in place of the next, so the file holds two equal
                // source PDOs.
                File.WriteAllText(name + ".xml", File.ReadAllText(xml).Replace("0x0002D12C, 0x0004B12C", "0x0002D12C, 0x0002D12C"));
                Answer(name + ".xml|Open");
                Click(form, "tlsMenuOpen");
                // Two equal source PDOs fail the check unless the options allow them.
                Answer("OK");
                Click(form, "tlsMenuSave");
                // A one-digit value is saved as the field shows it; the library refuses the addresses.
                Answer("Allow multiple PDOs|C file template index=3|HPI slave addresses=zz|OK");
                Click(form, "tlsMenuOption");
            });
            Run(new string[0], form =>
            {
                // The second window starts with the options saved by the first.
                Assert.True(CyUtility._allowMultPdos);
                Assert.Equal(3, CyUtility._cTemplateIndex);
                // The refusal is logged with its code, in bold, and the lines after it are not.
                RichTextBox msgLog = (RichTextBox)form.Controls.Find("msgLog", true)[0];
                Pump(() => msgLog.Text.Contains("device(s) found"));
                Assert.Contains("Error: Hpi Address returned error code: 1\n", msgLog.Text);
                // Selecting one character lets SelectionFont report the formatting of that part of
                // the log.
                msgLog.Select(msgLog.Text.IndexOf("Hpi"), 1);
                Assert.True(msgLog.SelectionFont.Bold);
                msgLog.Select(msgLog.Text.IndexOf("device(s) found"), 1);
                Assert.False(msgLog.SelectionFont.Bold);
                Answer(name + ".xml|Open");
                Click(form, "tlsMenuOpen");
                Answer(name + "2.xml|Save");
                Click(form, "tlsMenuSave");
                // With multiple PDOs allowed, the same file now saves and produces its .cyacd.
                Assert.True(File.Exists(name + "2.cyacd"));
                // Flips the checkbox back and replaces the index and addresses, so later windows
                // no longer start with this test's values.
                Answer("Allow multiple PDOs|C file template index=0|HPI slave addresses=0x08,0x40|OK");
                Click(form, "tlsMenuOption");
            });
        }

        [Fact]
        public void HelpTopicsHandsTheShippedHelpFileToTheViewer()
        {
            Run(new string[0], form =>
            {
                Click(form, "tlsMenuTopics");
                Assert.True(File.Exists(CyFileManagerInf.GetChmHelpPath()));
            });
        }

        [Fact]
        public void CommandLineSavesTheConfigurationAndExitsWithSaved()
        {
            string input = null;
            Run(new string[0], form => input = SaveNew(form, "ccg_3"));
            string output = NewPath("out");
            Run(new[] { "-i", input, "-o", output + ".xml" }, form =>
            {
                // In command-line mode the New and Configure commands are disabled.
                Assert.False(Item(form, "tlsMenNew").Enabled || Item(form, "tlsBtnConfigure").Enabled);
                // Saving in command-line mode sets the exit code to Saved.
                Click(form, "tlsBtnSave");
            });
            Assert.Equal(Program.RetCode.Saved, Program.exitCode);
            Assert.True(File.Exists(output + ".xml") && File.Exists(output + ".cyacd") && File.Exists(output + ".c"));
        }

        [Fact]
        public void CommandLineSavesIntoFirmwareFilesAndExitsWithSaved()
        {
            string input = null;
            Run(new string[0], form => input = SaveNew(form, "ccg_3"));
            string hex = MakeHex(input);
            // Both files are dated an hour back so that a later write time proves each was
            // rewritten.
            DateTime past = DateTime.Now.AddHours(-1);
            File.SetLastWriteTime(hex, past);
            File.SetLastWriteTime(input, past);
            // Reads image 0 of the .hex and saves both into the .hex and back into the .cyacd.
            Run(new[] { "-if", hex, "-index", "0", "-o", hex, "-o2", input }, form => Click(form, "tlsBtnSave"));
            Assert.Equal(Program.RetCode.Saved, Program.exitCode);
            Assert.True(File.GetLastWriteTime(hex) > past && File.GetLastWriteTime(input) > past);
        }

        [Fact]
        public void CommandLineWithAMissingInputExitsWithError()
        {
            // Queued before Run because the error message appears while the window is being
            // created.
            Answer("OK");
            Run(new[] { "-i", NewPath("missing.xml") }, form => Assert.True(form.IsDisposed));
            Assert.Equal(Program.RetCode.Error, Program.exitCode);
        }

        /// <summary>
        /// Saves the page into the firmware file from the menu; returns whether the file was written.
        /// </summary>
        static bool SaveToFirmware(SyriRelConfiguration form, string file)
        {
            // Dating the file back lets the write time show whether the menu wrote it; dialogs are
            // answered during the click's own message loop.
            DateTime past = DateTime.Now.AddHours(-1);
            File.SetLastWriteTime(file, past);
            Click(form, "tlsMenuSaveFw");
            return File.GetLastWriteTime(file) > past;
        }

        /// <summary>
        /// Creates the family's first application and saves it with Save As; returns the .cyacd.
        /// </summary>
        string SaveNew(SyriRelConfiguration form, string familyKey)
        {
            // Takes the first application whose family key matches; the key also names the saved
            // files.
            CyWAppType app = CyAppListXmlInf.GetFamilyList().SelectMany(f => f.GetAppTypes())
                .First(a => a.app.GetFamilyKey() == familyKey);
            string name = NewPath(familyKey);
            Assert.True(form.CreateNewConfiguration(app));
            Answer(name + ".xml|Save");
            Click(form, "tlsMenuSave");
            return name + ".cyacd";
        }

        /// <summary>
        /// Writes the table of a configuration .cyacd as a one-image .hex firmware file, with the
        /// silicon ID of the .cyacd or the one given, and the table byte at patch inverted.
        /// </summary>
        static string MakeHex(string cyacd, uint siliconId = 0, int patch = -1)
        {
            string[] lines = File.ReadAllLines(cyacd);
            // Extended linear address record with upper address 0, so the data records start at
            // address 0.
            List<string> hex = new List<string> { Record(4, 0, new byte[2]) };
            int address = 0;
            foreach (string row in lines.Skip(1))
            {
                // Skips the 11 characters of ':', array, row and length fields and drops the
                // 2-digit checksum, keeping only the data.
                byte[] data = CyUtility.CreateByteArrayFromHexString(row.Substring(11, row.Length - 13));
                // The patch offset counts bytes across all rows; with 16-byte rows, offset 5 falls
                // in the first row at index 5.
                if (patch >= address && patch < address + data.Length)
                    data[patch - address] ^= 0xFF;
                // Rows follow each other, so two 16-byte rows go to addresses 0x0000 and 0x0010.
                hex.Add(Record(0, address, data));
                address += data.Length;
            }
            // The .cyacd header starts with the silicon ID as eight hex digits.
            uint sid = (siliconId != 0) ? siliconId : Convert.ToUInt32(lines[0].Substring(0, 8), 16);
            // Upper address 0xF000 places the next record at 0xF0000000.
            hex.Add(Record(4, 0, new byte[] { 0xF0, 0x00 }));
            // Reversing BitConverter's little-endian bytes writes the ID most significant byte
            // first, so 0x1D00FFFF becomes 1D 00 FF FF.
            hex.Add(Record(0, 0, BitConverter.GetBytes(sid).Reverse().ToArray()));
            hex.Add(Record(1, 0, new byte[0]));
            string path = Path.ChangeExtension(cyacd, ".hex");
            File.WriteAllLines(path, hex);
            return path;
        }

        static string Record(byte type, int address, byte[] data)
        {
            byte[] record = new byte[] { (byte)data.Length, (byte)(address >> 8), (byte)address, type }.Concat(data).ToArray();
            // The checksum is the negated byte sum, wrapped to a byte; Record(1, 0, empty) sums to
            // 1 and gives ":00000001FF".
            return ":" + BitConverter.ToString(record).Replace("-", "") + ((byte)-record.Sum(b => b)).ToString("X2");
        }

        static string NewPath(string name)
        {
            string path = Path.Combine(Dir, name);
            // Deletes every file starting with the name, so NewPath("pdos") also removes pdos2.xml
            // and pdos2.cyacd.
            foreach (string file in Directory.GetFiles(Dir, name + "*"))
                File.Delete(file);
            return path;
        }

        void Answer(params string[] answers)
        {
            foreach (string answer in answers)
                _answers.Enqueue(answer);
        }

        /// <summary>
        /// Shows the main window with the arguments, runs the body on its thread and closes the
        /// window; every answer must have been used.
        /// </summary>
        void Run(string[] args, Action<SyriRelConfiguration> body)
        {
            // Clears command-line mode, output paths and the exit code left by an earlier window.
            CyUtility._configMode = false;
            CyUtility._outPath1 = CyUtility._outPath2 = "";
            Program.exitCode = Program.RetCode.NotSaved;
            _error = null;
            Exception error = RunWindow(args, 100, AnswerDialog, body, 60000);
            // Cleared again after the window, so whatever it set does not carry into the next
            // test.
            CyUtility._configMode = false;
            // An exception from the body takes precedence over one from answering.
            Rethrow(error ?? _error);
            Assert.Empty(_answers);
        }

        /// <summary>
        /// Answers the first shown dialog not answered yet. The answer runs from a timer of its own
        /// so that a dialog it opens in turn is answered too.
        /// </summary>
        void AnswerDialog()
        {
            // Only modal, visible forms on the UI thread are considered; the timer runs there, so
            // InvokeRequired is false for them.
            Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => !f.InvokeRequired && f.Modal && f.Visible && !_answered.Contains(f));
            // Without a dialog or an answer nothing happens; the timer keeps calling until one
            // appears.
            if (dialog == null || _answers.Count == 0)
                return;
            _answered.Add(dialog);
            string[] steps = _answers.Dequeue().Split('|');
            // A one-shot timer pressing from its own tick lets this tick return, so AnswerDialog
            // can answer any dialog that the press opens.
            System.Windows.Forms.Timer press = new System.Windows.Forms.Timer { Interval = 10 };
            press.Tick += (s, e) =>
            {
                press.Dispose();
                try
                {
                    Press(dialog, steps);
                }
                catch (Exception ex)
                {
                    _error = ex;
                    // Closing the dialog ends its modal loop so the body can finish and the error
                    // reaches Run.
                    dialog.Close();
                }
            };
            press.Start();
        }

        static void Press(Form dialog, string[] steps)
        {
            foreach (string step in steps)
            {
                // The control list is rebuilt for each step, after the previous step has acted.
                List<Control> controls = All(dialog).ToList();
                // A rooted path goes into the first editable combo box, or else the first text
                // box.
                if (Path.IsPathRooted(step))
                {
                    controls.Where(c => c is ComboBox && ((ComboBox)c).DropDownStyle == ComboBoxStyle.DropDown)
                        .Concat(controls.OfType<TextBox>()).First().Text = step;
                    continue;
                }
                // "label=text" types the text into the field beside the label.
                string[] typed = step.Split('=');
                Control control = controls.First(c => c.Text == typed[0]);
                if (control is Label)
                    control = control.Parent.Controls[control.Parent.Controls.IndexOf(control) + 1];
                if (typed.Length > 1)
                    control.Text = typed[1];
                else if (control is CheckBox)
                    ((CheckBox)control).Checked ^= true;
                else if (control is RadioButton)
                    ((RadioButton)control).Checked = true;
                else
                    ((Button)control).PerformClick();
            }
        }

        /// <summary>
        /// Presses the window's menu item or tool strip button of that name.
        /// </summary>
        static void Click(SyriRelConfiguration form, string name)
        {
            Item(form, name).PerformClick();
            // Processes the messages that the click queued before the test checks its effect.
            Application.DoEvents();
        }

        static ToolStripItem Item(SyriRelConfiguration form, string name)
        {
            // MenuStrip derives from ToolStrip, so the menus are searched together with the tool
            // strips.
            return All(form).OfType<ToolStrip>().SelectMany(s => Items(s.Items)).First(i => i.Name == name);
        }

        static IEnumerable<ToolStripItem> Items(ToolStripItemCollection items)
        {
            // Depth-first: each item comes before the items of its drop-down.
            return items.Cast<ToolStripItem>().SelectMany(i => new[] { i }.Concat(
                (i is ToolStripDropDownItem) ? Items(((ToolStripDropDownItem)i).DropDownItems) : new ToolStripItem[0]));
        }
    }
}
