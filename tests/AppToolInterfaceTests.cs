/*
 * Tests the configuration model built for a family's first application type. Each test edits
 * parameters found by node and parameter keys, then checks one of four things: the files written
 * by SaveToFiles and read back, firmware .hex files built here from saved tables, the save checks
 * that refuse a case, or the effect an edit has on other nodes. xUnit creates a new instance for
 * each test, so the constructor reinitialises the static message handler and application list
 * every time. It also binds the question callback to that instance's _popups list and _answer
 * value. All files go to one temp folder, and a file of the same name is overwritten.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Resources;
using SyriRel.AppToolInterface;
using SyriRel.DOMObjects;
using SyriRel.FileManager;
using SyriRel.Utils;
using Xunit;

namespace SyriRel.Tests
{
    /// <summary>
    /// The configuration model (CyConfigGuiInf and its nodes) over the shipped definition files. In
    /// the collection that runs alone, as the message handler and the application list are static.
    /// </summary>
    [Collection("Native library")]
    public class AppToolInterfaceTests
    {
        static readonly string _dir = Path.Combine(Path.GetTempPath(), "SyriRelAtiTests");
        /// <summary>
        /// Expected message texts are read from the tested assembly's resources, so the asserts
        /// compare against the same strings the code under test uses.
        /// </summary>
        static readonly ResourceManager _text = new ResourceManager("SyriRel.AppToolInterface.Properties.Resources", typeof(CyConfigGuiInf).Assembly);
        /// <summary>
        /// Question texts passed to the handler are collected here; asserting it empty shows that
        /// no question was asked during the test.
        /// </summary>
        readonly List<string> _popups = new List<string>();
        /// <summary>Answer of every question: 2 Yes, 3 No.</summary>
        int _answer = 2;

        public AppToolInterfaceTests()
        {
            Directory.CreateDirectory(_dir);
            // Only the fourth callback matters: it records the question text and returns _answer.
            // The other callbacks drop their messages, so logs and notices never fail a test.
            SyriRelMessageHandler.Initialize(t => { }, t => { }, (t, k) => { }, (t, k) => { _popups.Add(t); return _answer; }, i => { });
            // The application list is loaded before its parent properties are set, in the same
            // order the other test classes use.
            CyAppListGuiXml.LoadAppList();
            CyAppListGuiXml.SetParentProperties();
        }

        static CyConfigGuiInf New(string family)
        {
            // First throws when no family's ToString equals the name, so a misspelt family fails
            // the test at once.
            return new CyConfigGuiInf(CyAppListXmlInf.GetFamilyList().First(f => f.ToString() == family).GetAppTypes()[0]);
        }

        static CyConfigNode Port(CyConfigGuiInf gui, int index)
        {
            return gui.Node("port_node_" + index);
        }

        static CyConfigNode Pdo(CyConfigGuiInf gui, string kind, int index)
        {
            // PDOs are always taken from port 0; kind is "source" or "sink", giving the node key
            // "source_pdos" or "sink_pdos".
            return Port(gui, 0).Node("pdo").Node(kind + "_pdos").subNodes[index];
        }

        static string Save(CyConfigGuiInf gui, string name)
        {
            string path = Path.Combine(_dir, name);
            // SaveToInternalObject runs before SaveToFiles so the edits are in the object being
            // written. The returned path has no extension, and the written files are reached as
            // path + ".xml", ".cyacd" and ".c".
            gui.SaveToInternalObject();
            gui.SaveToFiles(path);
            return path;
        }

        /// <summary>An Intel HEX record with its checksum.</summary>
        static string Record(byte type, int address, byte[] data)
        {
            // Record layout is byte count, address high byte, address low byte, type, then data.
            // The address is cut to its low 16 bits.
            byte[] bytes = new byte[] { (byte)data.Length, (byte)(address >> 8), (byte)address, type }.Concat(data).ToArray();
            // The checksum is the two's complement of the byte sum. If the bytes sum to 0x1F3,
            // (byte)(0x100 - 0x1F3) is 0x0D, and 0x1F3 + 0x0D = 0x200 ends in 0x00.
            return ":" + string.Concat(bytes.Select(b => b.ToString("X2"))) + ((byte)(0x100 - bytes.Sum(b => b))).ToString("X2");
        }

        /// <summary>A firmware .hex with one table per image (at 0x1000, 0x2000, ...) and the silicon ID.</summary>
        static string Hex(string name, uint sid, params string[] tables)
        {
            List<string> lines = new List<string>();
            // Table t goes in 16-byte data records starting at 0x1000 * (t + 1); the second
            // table's third record, for example, is at 0x2020. The last record holds whatever is
            // left over.
            for (int t = 0; t < tables.Length; t++)
            {
                byte[] table = CyUtility.CreateByteArrayFromHexString(tables[t]);
                for (int i = 0; i < table.Length; i += 16)
                    lines.Add(Record(0, 0x1000 * (t + 1) + i, table.Skip(i).Take(16).ToArray()));
            }
            // A type 4 record sets the upper 16 address bits to 0xF000 for the records after it,
            // so the next data record lands at 0xF0000000.
            lines.Add(Record(4, 0, new byte[] { 0xF0, 0 }));
            // On a little-endian host, reversing the BitConverter bytes writes the silicon ID most
            // significant byte first.
            lines.Add(Record(0, 0, BitConverter.GetBytes(sid).Reverse().ToArray()));
            // A type 1 record with no data ends the file; its checksum comes out as 0xFF.
            lines.Add(Record(1, 0, new byte[0]));
            string path = Path.Combine(_dir, name);
            File.WriteAllLines(path, lines);
            return path;
        }

        static string MaxCur(CyConfigGuiInf gui)
        {
            return Pdo(gui, "source", 1).TextParam("max_cur").Text;
        }

        [Fact]
        public void NewConfigurationKeepsEditedValuesInItsXmlAndCyacd()
        {
            // Three edits are each read back somewhere other than where they were written, from
            // both the .xml and the .cyacd.
            CyConfigGuiInf gui = New("CCG3");
            gui.Node("dev_param").TextParam("usb_vend_id").Save("1A2B");
            gui.Node("dev_param").TextParam("usb_prod_id").Save("3C4D");
            Pdo(gui, "source", 1).TextParam("max_cur").Save("2000");
            string path = Save(gui, "new");

            Assert.True(File.Exists(path + ".c"));
            foreach (string file in new[] { path + ".xml", path + ".cyacd" })
            {
                CyConfigGuiInf back = new CyConfigGuiInf(file);
                Assert.Equal("2000", MaxCur(back));
                // The VID saved in dev_param is expected under port 1's discovery identity, and
                // the PID under port 0's port_info.
                Assert.Equal("1A2B", Port(back, 1).Node("disc_ident").Node("dev_ids").TextParam("usb_vend_id").Text);
                Assert.Equal("3C4D", Port(back, 0).Node("port_info").TextParam("prod_id").Text);
            }
            // VID and PID are read where they were written, so no mismatch question is asked.
            Assert.Empty(_popups);
        }

        [Fact]
        public void FirmwareFilesGiveTheTableOfTheChosenImageAndTakeTheNewOne()
        {
            CyConfigGuiInf gui = New("CCG3");
            string first = Save(gui, "image1");
            Pdo(gui, "source", 1).TextParam("max_cur").Save("1000");
            string second = Save(gui, "image2");
            string table1, table2;
            // The silicon ID from the first .cyacd header is reused for the .hex, so the firmware
            // matches the configuration and no silicon ID question comes up.
            uint sid = CyacdReadWrite.ReadCyacdFile(first + ".cyacd", out table1);
            CyacdReadWrite.ReadCyacdFile(second + ".cyacd", out table2);
            string hex = Hex("fw.hex", sid, table1, table2);
            // The second argument picks the image: image 0 holds the unedited table with the
            // default "3000", and image 1 holds the edited "1000".
            Assert.Equal("3000", MaxCur(new CyConfigGuiInf(hex, 0)));
            Assert.Equal("1000", MaxCur(new CyConfigGuiInf(hex, 1)));
            Assert.Equal("1000", MaxCur(new CyConfigGuiInf(second + ".cyacd", 0)));

            Pdo(gui, "source", 1).TextParam("max_cur").Save("1500");
            gui.SaveToInternalObject();
            // The new table is written over the chosen image of the .hex and over the .cyacd, and
            // each is then read back with the value "1500".
            gui.SaveToFwFiles(hex);
            gui.SaveToFwFiles(first + ".cyacd");
            Assert.Equal("1500", MaxCur(new CyConfigGuiInf(hex, 1)));
            Assert.Equal("1500", MaxCur(new CyConfigGuiInf(first + ".cyacd", 0)));
            Assert.Empty(_popups);

            // Another silicon ID is asked about; No leaves the file as it was.
            string other = Hex("other.hex", sid - 0x10000, table2);
            // An answer of 3 is No, so the save is expected to stop with
            // SyriRelExceptionOperationCancelled and leave the file's image at "1000".
            _answer = 3;
            Assert.Throws<SyriRelExceptionOperationCancelled>(() => gui.SaveToFwFiles(other));
            // Single also proves that exactly one question was asked.
            Assert.Equal(_text.GetString("SaveToFwDiffSiliconId"), _popups.Single());
            Assert.Equal("1000", MaxCur(new CyConfigGuiInf(other, 0)));

            // Major version 1 differs from the version of the tables already in the .hex, and the
            // save is expected to be refused with the version message.
            gui.Node("dev_param").DropParam("maj_ver").Save(1);
            gui.SaveToInternalObject();
            Assert.Equal(_text.GetString("SaveToFwDiffVersion"), Assert.Throws<SyriRelExceptionToBePopedUp>(() => gui.SaveToFwFiles(hex)).Message);

            CyConfigGuiInf billboard = New("USB Serial");
            billboard.SaveToInternalObject();
            Assert.Equal(_text.GetString("SaveToFwForBillboard"), Assert.Throws<SyriRelExceptionToBePopedUp>(() => billboard.SaveToFwFiles(hex)).Message);

            // A CCG2 .cyacd opened with an image index is expected to be refused rather than read.
            string ccg2 = Save(New("CCG2"), "ccg2");
            Assert.Equal(_text.GetString("ReadFromCcg1_2_Cyacd"), Assert.Throws<SyriRelExceptionToBePopedUp>(() => new CyConfigGuiInf(ccg2 + ".cyacd", 0)).Message);
        }

        [Fact]
        public void EachSaveCheckRefusesItsCaseWithItsMessage()
        {
            // Each case starts from a fresh CCG3 configuration with one edit applied. It passes
            // only if SaveToInternalObject throws CySavingCheckFailedException whose message
            // begins with the named resource text.
            Action<Action<CyConfigGuiInf>, string> refused = (edit, message) =>
            {
                CyConfigGuiInf gui = New("CCG3");
                edit(gui);
                Assert.StartsWith(_text.GetString(message), Assert.Throws<CySavingCheckFailedException>(() => gui.SaveToInternalObject()).Message);
            };
            refused(g => Pdo(g, "source", 0).CheckParam("enable").Save(false), "SaveError5vDisabled");
            // The sink PDO added with its default values is expected to count as a second equal
            // PDO.
            refused(g => ((CyResizableNode1)Port(g, 0).Node("pdo").Node("sink_pdos")).AddNodeDynamically(true), "SaveErrorMultiplePdos");
            refused(g => ((CyResizableNode1)Port(g, 1).Node("svid_config")).AddNodeDynamically(true), "SaveErrorDuplicateSvidValues");
            refused(g => ((CyResizableNode2)Port(g, 0).Node("legacy_charging").Node("legacy_src_set").Node("afc_src_caps")).AddParameterDynamically(true), "SaveErrorMultipleAfc");
            refused(g => g.Node("dev_param").TextParam("flash_vid").Save("1234"), "SaveErrorFlashVidNotInSvid");

            // Equal PDOs pass when the options allow them.
            CyConfigGuiInf allowed = New("CCG3");
            ((CyResizableNode1)Port(allowed, 0).Node("pdo").Node("sink_pdos")).AddNodeDynamically(true);
            // _allowMultPdos is static, so it is reset in finally; otherwise a failure here would
            // leave it on for later tests.
            CyUtility._allowMultPdos = true;
            try
            {
                allowed.SaveToInternalObject();
            }
            finally
            {
                CyUtility._allowMultPdos = false;
            }

            // Variable and PPS entries equal at one end of their range but not the other are two entries.
            foreach (uint type in new uint[] { 2, 3 })
            {
                // For type 2, the two entries differ only in max_volt; for type 3, only in
                // min_volt. SaveToInternalObject must not throw for either.
                CyConfigGuiInf ranges = New("CCG3");
                CyResizableNode1 sinks = (CyResizableNode1)Port(ranges, 0).Node("pdo").Node("sink_pdos");
                foreach (string volt in new[] { "9000", "12000" })
                {
                    sinks.AddNodeDynamically(true);
                    sinks.subNodes.Last().DropParam("type").Save(type);
                    sinks.subNodes.Last().TextParam(type == 3 ? "min_volt" : "max_volt").Save(volt);
                }
                ranges.SaveToInternalObject();
            }
        }
        [Fact]
        public void EachKindOfNodeAppliesItsRuleOnEdit()
        {
            CyConfigGuiInf gui = New("CCG3");
            CyConfigNode dev = gui.Node("dev_param"), port = Port(gui, 0), fixed9V = Pdo(gui, "source", 1), pps = Pdo(gui, "source", 3);
            // Part number 0 is expected to give port 1 displayable "1".
            dev.DropParam("part_num").Save(0);
            Assert.Equal("1", Port(gui, 1).displayable);
            // The major version dropdown drives gui.selectedVer.
            dev.DropParam("maj_ver").Save(1);
            Assert.Equal(1, gui.selectedVer);
            dev.TextParam("usb_vend_id").Save("1A2B");
            Assert.Equal("1A2B", Port(gui, 1).Node("scedb_config").TextParam("vid").Text);
            port.Node("port_info").TextParam("prod_id").Save("3C4D");
            Assert.Equal("3C4D", port.Node("disc_ident").Node("dev_ids").TextParam("usb_prod_id").Text);
            port.Node("port_info").DropParam("port_role").Save(1);
            Assert.Equal("1", port.Node("pdo").Node("sink_pdos").displayable);
            Assert.True(port.Node("port_info").Parameter("def_port_role").readOnly);
            pps.DropParam("type").Save(0);
            // Setting the PPS entry's type to 0 is expected to make "volt" displayable "2" and
            // "max_cur_pps" displayable "1".
            Assert.Equal(new[] { "2", "1" }, new[] { pps.Parameter("volt").displayable, pps.Parameter("max_cur_pps").displayable });
            fixed9V.TextParam("volt").Save("9000");
            Assert.True(fixed9V.Parameter("drp_supp").readOnly);
            port.Node("disc_ident").Node("dev_ids").DropParam("prod_type_ufp").Save(5);
            Assert.Equal("2", port.Node("disc_ident").Node("ama_vdo").displayable);
            port.Node("ocp").DropParam("enable").Save(0);
            Assert.Equal("1", port.Node("ocp").Parameter("retry_count").displayable);
            CyConfigNode source = port.Node("legacy_charging").Node("legacy_src_set");
            source.DropParam("chg_mode").Save(2);
            Assert.Equal(new[] { "1", "2" }, new[] { source.Node("afc_src_caps").displayable, source.Parameter("apple_src_id").displayable });
            port.Node("bb_param").Node("ccgx_settings").DropParam("bb_type").Save(2);
            Assert.Equal("2", port.Node("bb_param").Node("alt_modes").displayable);
            port.Node("type_a_config").DropParam("enable").Save(0);
            Assert.Equal("1", port.Node("type_a_config").Node("power_settings").displayable);
            CyResizableNode1 svids = (CyResizableNode1)port.Node("svid_config");
            svids.AddNodeDynamically(true);
            svids.subNodes[1].TextParam("svid_value").Save("1234");
            Assert.Equal("1234", port.Node("bb_param").Node("alt_modes").subNodes[1].TextParam("svid").Text);
            CyConfigNode user = gui.Node("user_param");
            // With hex_ascii unchecked, "param" shows param_1 as ASCII: 41 42 43 44 reads "ABCD".
            // In the other direction, "xyz" is stored as 78 79 7A with a 00 padding the value to
            // four bytes.
            user.TextParam("param_1").Save("41424344");
            user.CheckParam("hex_ascii").Save(false);
            Assert.Equal("ABCD", user.TextParam("param").Text);
            user.TextParam("param").Save("xyz");
            Assert.Equal("78797A00", user.TextParam("param_1").Text);

            CyConfigGuiInf billboard = New("USB Serial");
            billboard.Node("bb_param_ext").DropParam("gpio_config_en").Save(0);
            Assert.Equal("1", billboard.Node("gpio_config").displayable);
            CyConfigGuiInf cable = New("CMG1");
            cable.Node("dev_param").DropParam("pd_3_en").Save(1);
            // With PD 3 on, the cable type dropdown of CMG1 is expected to offer exactly these two
            // options.
            Assert.Equal(new[] { "Type-C to Type-C", "Captive" }, Port(cable, 0).Node("disc_ident").Node("cable_vdo").DropParam("cable_type").options);
            Assert.Equal("2", cable.Node("dev_param").Parameter("mfg_info").displayable);
        }

        [Fact]
        public void AddedAndRemovedPdosSvidsModesAndAfcCapsReachTheSavedFile()
        {
            CyConfigGuiInf gui = New("CCG3");
            CyConfigNode port = Port(gui, 0);
            CyResizableNode1 sources = (CyResizableNode1)port.Node("pdo").Node("source_pdos");
            // Removing index 3 of the four source PDOs leaves 3, as checked after the reload.
            sources.RemoveNodeDynamically(3);
            CyResizableNode1 svids = (CyResizableNode1)port.Node("svid_config");
            svids.AddNodeDynamically(true);
            CySvidNode svid = (CySvidNode)svids.subNodes[1];
            svid.TextParam("svid_value").Save("1234");
            svid.AddParameterDynamically(true);
            // One SVID mode is added and the first one removed, so the reload finds a single mode.
            svid.RemoveParameterDynamically(0);
            CyResizableNode2 afc = (CyResizableNode2)port.Node("legacy_charging").Node("legacy_src_set").Node("afc_src_caps");
            // The AFC caps lose their fourth entry, gain one at the end, and have the third set to
            // 2. The reloaded selections are expected to be {0, 2, 2, 0}.
            afc.RemoveParameterDynamically(3);
            afc.AddParameterDynamically(true);
            ((CyDropParameter)afc.remParams[2]).Save(2);

            // Reopening from the saved .xml shows the resized lists were written, not just held in
            // memory.
            CyConfigGuiInf back = new CyConfigGuiInf(Save(gui, "resized") + ".xml");
            port = Port(back, 0);
            Assert.Equal(3, port.Node("pdo").Node("source_pdos").subNodes.Count);
            Assert.Equal(new[] { "FF01", "1234" }, port.Node("svid_config").subNodes.Select(n => n.TextParam("svid_value").Text));
            Assert.Single(((CySvidNode)port.Node("svid_config").subNodes[1]).remParams);
            afc = (CyResizableNode2)port.Node("legacy_charging").Node("legacy_src_set").Node("afc_src_caps");
            Assert.Equal(new uint[] { 0, 2, 2, 0 }, afc.remParams.Select(p => ((CyDropParameter)p).Selected));
        }
    }
}
