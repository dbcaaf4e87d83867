/*
 * Round-trip tests for configuration data. A data base built by Make is encoded into a binary
 * table and decoded back, or saved as data XML and read back, and the two are compared as saved
 * XML text. The constructor replaces the static family list with four small families, so table
 * sizes and app lookups see known values. Dispose reloads the shipped list, and the collection
 * keeps other tests from running meanwhile. The other facts check refusals and single fields:
 * corrupted tables, long strings, values above a byte, bit packing of ID responses and reading of
 * self-closing XML nodes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using SyriRel.DOMObjects;
using SyriRel.Utils;
using Xunit;

namespace SyriRel.Tests
{
    /// <summary>
    /// Sets the static application list, so it runs while no other test does.
    /// </summary>
    [CollectionDefinition("DOM objects", DisableParallelization = true)]
    public class DomObjectsCollection
    {
    }

    [Collection("DOM objects")]
    public class DomObjectsTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so this list is set afresh before every test.
        /// A change one test makes to it, such as the rename in
        /// AppOfUnlistedSubTypeInFamilyWithoutGenericEntryIsNull, does not reach the next test.
        /// </summary>
        public DomObjectsTests()
        {
            // The application list the table decoder checks sizes against.
            CyAppListGuiXml.deviceFamiliesField = new List<CyDeviceFamily>
            {
                Family("ccg_2", "200"), Family("ccg_3", "800"), Family("cmg_1", "40"), Family("usb_serial", "A00")
            };
        }

        public void Dispose()
        {
            // The other tests read the shipped list.
            CyAppListGuiXml.LoadAppList();
            CyAppListGuiXml.SetParentProperties();
        }

        /// <summary>
        /// Each family gets one app of sub-type 1, the sub-type Encode asks for. The app is keyed
        /// "billboard" for usb_serial and "notebook" otherwise, and the size strings are passed on
        /// as given.
        /// </summary>
        static CyDeviceFamily Family(string key, string tableSize)
        {
            CyAppType app = new CyAppType { key = key == "usb_serial" ? "billboard" : "notebook", configOffset = "0", tableSize = tableSize, subType = 1 };
            return new CyDeviceFamily { key = key, rowSize = "80", appTypeField = new List<CyAppType> { app } };
        }

        /// <summary>Table major version and family key of each table kind (V0-V3, cable, billboard).</summary>
        public static readonly object[][] Kinds =
        {
            new object[] { 0, "ccg_2" }, new object[] { 1, "ccg_3" }, new object[] { 2, "ccg_3" },
            new object[] { 3, "ccg_2" }, new object[] { 4, "cmg_1" }, new object[] { 0, "usb_serial" }
        };

        /// <summary>A data base with values in what the table kind and its data XML keep.</summary>
        static CyConfigDataBase Make(byte major, string familyKey)
        {
            CyConfigDataBase db;
            // The billboard kind has its own data store and fills only billboard nodes; the major
            // number is not used on this path.
            if (familyKey == "usb_serial")
            {
                db = new CyConfigDataBase(CyXmlListDataBase.DataStoreType.dsBb);
                db.deviceInfo.family = "USB Serial";
                db.tableInfo.minorVersion = 1;
                db.bbFlashingInfo.nodeExist = db.bbExtInfo.nodeExist = true;
                db.bbFlashingInfo.vid = "0x1A2B";
                db.bbFlashingInfo.mnfctStr = "Maker";
                db.bbFlashingInfo.prodStr = "";
                CyBbExtInfoDb ext = db.bbExtInfo;
                ext.manufacturer = ext.additional_info_url = ext.config_name = ext.billboard_name = "";
                ext.pid = "0x5679";
                ext.product = "Dock";
                ext.ser_num = "S1";
                ext.hid_name = "Hid";
                ext.cont_uuid = "0x000102030405060708090A0B0C0D0E0F";
                ext.vconn_power = "255";
                ext.mode_vid = "[0xFF01, 0x1A2B]";
                ext.mode_value = "[0x00000405, 0x00000001]";
                ext.mode_index = "[0, 1]";
                ext.mode_name = "['DP', 'Vendor']";
                db.bbGpioConfig.enable = 1;
                db.bbGpioConfig.gpios = new[] { new CyGpioDb { index = 2, initialState = (byte)enCyInitialState.INITIAL_STATE_HIGH, driveMode = 6 } };
                return db;
            }
            // The constructor argument is 2 for majors 1 and 2 and 1 for the others, so major 3
            // gives 1.
            db = new CyConfigDataBase(major == 1 || major == 2 ? 2 : 1);
            db.deviceInfo.family = "Family";
            db.tableInfo.majorVersion = major;
            // Each kind is built at the newest minor version listed for its major.
            db.tableInfo.minorVersion = CyUtility.latestMinVersion[major];
            db.tableInfo.subType = 1;
            // Major 4 is the cable kind in Kinds (cmg_1). It sets only ID and mode values on the
            // first port and returns before the port loop.
            if (major == 4)
            {
                db.devParam.lockConfigure = db.devParam.svidAvailable = 1;
                db.portTable[0].vdmInfo.vid = "0x1A2B";
                db.portTable[0].vdmInfo.pid = "0x5678";
                db.portTable[0].vdmInfo.cert_vdo = "0x00001234";
                db.portTable[0].vdmInfo.SetSingleSvidMode("0xFF01", "0x00000405");
                db.ExtractVidPidFromIdResponse();
                return db;
            }
            // From here on the values belong to table majors 0-3. A value a kind leaves out keeps
            // its default, since the round trips compare the whole saved XML.
            db.devParam.flashingVid = 0x1A2B;
            if (major != 0)
                db.devParam.manufacturerStr = "Maker";
            db.userParameter.nodeExist = true;
            db.userParameter.parameter[0] = 0xDEADBEEF;
            foreach (CyPortTableDb p in db.portTable)
            {
                // The ID response carries the vendor ID 0x1A2B, the same as flashingVid, in the
                // low half of its second word, and product ID 0x5678 in the high half of its last
                // word. These are the places IdFieldsReplaceTheirBitsAndUnsetResponsesAreEmpty
                // writes them to.
                p.vdmInfo.discover_id_response = "[[0xFF00A041, 0x18001A2B, 0x00000000, 0x56780100]]";
                p.vdmInfo.discover_svid_response = "[[0xFF00A042, 0xFF010000]]";
                p.emcaInfo.raTimeout = 3;
                p.portInfo.portRole = 2;
                p.portInfo.srcPdo = new uint[] { 0x0001912C, 0x0002D12C };
                p.portInfo.sinkPdo = new uint[] { 0x0001912C };
                if (major != 0)
                    p.portInfo.sinkMinMaxCurrent = new ushort[] { 0x012C };
                p.dpInfo.modeSupported = 5;
                // The node flags each decoder sets, so that both sides write the same elements.
                p.powerProtection.nodeExist = major == 1;
                p.powerProtection.vbusOvp.nodeExist = p.powerProtection.vbusOcp.nodeExist = true;
                p.powerProtection.vbusOvp.Threshold = 20;
                p.typeAport.nodeExist = major == 2;
                p.powerCfg.nodeExist = major == 2;
                p.powerCfg.VbusMaxVolt = 20000;
                p.bbInfo.nodeExist = true;
                // Majors 0 and 3 get bbEnable 1 and majors 1 and 2 get 2; only the latter fill the
                // detailed billboard fields below.
                p.bbInfo.bbEnable = (byte)(major == 0 || major == 3 ? 1 : 2);
                p.bbInfo.bbTimeout = 3000;
                if (p.bbInfo.bbEnable == 2)
                {
                    p.bbInfo.bbContIdTextBoxStr = "00112233445566778899AABBCCDDEEFF";
                    p.bbInfo.bbMfgString = "Maker";
                    p.bbInfo.serialStringSetting = 1;
                    p.bbInfo.bbVconnPower = 255;
                    p.bbInfo.ResizeAltArray(1);
                    p.bbInfo.SetSvidInfo(0xFF01, 0, 0x405, "DisplayPort");
                }
            }
            db.ExtractVidPidFromIdResponse();
            return db;
        }

        /// <summary>The data XML the program saves for the data base.</summary>
        static string Xml(CyConfigDataBase db)
        {
            // A GUID name keeps repeated calls from sharing a file. SaveToXml adds ".xml" to the
            // given path, which is why that name is read and deleted below.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            db.SaveToXml(path);
            string text = File.ReadAllText(path + ".xml");
            File.Delete(path + ".xml");
            return text;
        }

        static string Encode(CyConfigDataBase db, byte major, string familyKey)
        {
            CyConfigTable table = CyConfigTable.CreateNew(major, CyAppListGuiXml.GetApp(familyKey, 1));
            table.SaveFromDataBase(db);
            // The table bytes become one uppercase hex string without separators, the form
            // CreateFromTable takes.
            return BitConverter.ToString(table.GetAsByteArray()).Replace("-", "");
        }

        /// <summary>The data base the program reads from the data XML text, as a saved file or as a template.</summary>
        static CyConfigDataBase Open(string text, bool createNew = false)
        {
            string path = Path.GetTempFileName();
            File.WriteAllText(path, text);
            try
            {
                return CyConfigDataBase.ReadFromFile(path, createNew, false);
            }
            finally
            {
                // The file is removed even when reading throws, as it does in
                // TemplateWithoutPortsIsRefusedWithItsMessage.
                File.Delete(path);
            }
        }

        [Theory]
        [MemberData(nameof(Kinds))]
        public void TableEncodedAndDecodedKeepsTheValues(byte major, string familyKey)
        {
            CyConfigDataBase db = Make(major, familyKey);
            CyConfigDataBase back = CyConfigTable.CreateFromTable(Encode(db, major, familyKey), familyKey).ConvertToDataBase();
            // A table carries no device info, the billboard image no version either.
            back.deviceInfo = db.deviceInfo;
            if (familyKey == "usb_serial")
                back.tableInfo = db.tableInfo;
            // Comparing the saved XML checks every field the data XML keeps in one assertion, and
            // a field lost on one side shows up as a text difference.
            Assert.Equal(Xml(db), Xml(back));
        }

        [Theory]
        [MemberData(nameof(Kinds))]
        public void DataXmlSavedAndReadBackKeepsTheValues(byte major, string familyKey)
        {
            string saved = Xml(Make(major, familyKey));
            string path = Path.GetTempFileName();
            File.WriteAllText(path, saved);
            // Opened as a saved file: the schemas tell its version.
            CyConfigDataBase back = CyConfigDataBase.ReadFromFile(path, false, false);
            File.Delete(path);
            // The vendor ID must appear in the text, so the test also fails if saving drops the
            // values, which the equality alone would not catch.
            Assert.Contains("0x1A2B", saved);
            Assert.Equal(saved, Xml(back));
        }

        [Fact]
        public void TableWithBadSignatureOrChecksumIsRefused()
        {
            foreach (string familyKey in new[] { "ccg_2", "usb_serial" })
            {
                byte[] table = CyUtility.CreateByteArrayFromHexString(Encode(Make(3, familyKey), 3, familyKey));
                // Byte 1 is in the signature, byte 100 only in the checksum.
                foreach (int index in new[] { 1, 100 })
                {
                    byte[] bad = (byte[])table.Clone();
                    // XOR with 0x10 always changes the byte, for example 0x43 becomes 0x53, and
                    // each copy carries only that one change.
                    bad[index] ^= 0x10;
                    Exception ex = Assert.Throws<SyriRelExceptionToBePopedUp>(() =>
                        CyConfigTable.CreateFromTable(BitConverter.ToString(bad).Replace("-", ""), familyKey));
                    Assert.Equal("Configuration Mismatch, Check your XML.", ex.Message);
                }
            }
        }

        [Fact]
        public void AppOfUnlistedSubTypeInFamilyWithoutGenericEntryIsNull()
        {
            // The first listed family (ccg_2) gets the searched name. Its only app has sub-type 1,
            // so sub-type 9 finds none.
            CyAppListGuiXml.deviceFamiliesField[0].name = "Family";
            Assert.Null(CyAppListGuiXml.GetAppUsingFamilyName("Family", 9));
        }

        [Fact]
        public void BillboardTableKeepsItsBytesWhenDecodedAndClearsGpioWhenSaved()
        {
            byte[] image = CyUtility.CreateByteArrayFromHexString(Encode(Make(0, "usb_serial"), 0, "usb_serial"));
            // A byte after the manufacturer descriptor in its 66-byte field (offsets 238-303),
            // with the checksum kept right.
            image[300] = 1;
            // The 32-bit value at offset 8 is raised by one to match the one added at offset 300.
            BitConverter.GetBytes(BitConverter.ToUInt32(image, 8) + 1).CopyTo(image, 8);
            string hex = BitConverter.ToString(image).Replace("-", "");
            CyConfigTable table = CyConfigTable.CreateFromTable(hex, "usb_serial");
            CyConfigDataBase db = table.ConvertToDataBase();
            // Make gives a VCONN power of 255, which the table holds as 0x8000.
            Assert.Equal(hex, BitConverter.ToString(table.GetAsByteArray()).Replace("-", ""));

            // With GPIO disabled, the same table is saved over and decoded again, and the new
            // decode must read enable as 0.
            db.bbGpioConfig.enable = 0;
            table.SaveFromDataBase(db);
            string saved = BitConverter.ToString(table.GetAsByteArray()).Replace("-", "");
            Assert.Equal(0, CyConfigTable.CreateFromTable(saved, "usb_serial").ConvertToDataBase().bbGpioConfig.enable);
        }

        [Fact]
        public void ManufacturerBlockLongerThan255BytesKeepsItsLength()
        {
            CyConfigDataBase db = Make(1, "ccg_3");
            // 300 characters is more than one byte can count; a one-byte length would hold 300 -
            // 256 = 44.
            db.devParam.manufacturerStr = new string('M', 300);
            CyConfigDataBase back = CyConfigTable.CreateFromTable(Encode(db, 1, "ccg_3"), "ccg_3").ConvertToDataBase();
            Assert.Equal(db.devParam.manufacturerStr, back.devParam.manufacturerStr);
        }

        [Fact]
        public void OtpDebounceAbove255IsSavedAndOpened()
        {
            CyConfigDataBase db = Make(2, "ccg_3");
            CyPowerProtectionDb protection = db.portTable[0].powerProtection;
            protection.nodeExist = protection.otp.nodeExist = true;
            // 300 is above what one byte holds, so the value must pass through the saved XML and
            // back without being cut to 8 bits.
            protection.otp.DebouncePeriod = 300;
            Assert.Equal(300, Open(Xml(db)).portTable[0].powerProtection.otp.DebouncePeriod);
        }

        [Fact]
        public void SinkCurrentGivesGiveBackFlagAndMinimumCurrent()
        {
            CyConfigDataBase db = Make(3, "ccg_2");
            // 0x80C8 has its top bit set and 0xC8 = 200 in its low bits. The read base gives the
            // bit as sinkGiveBack 1 and the rest as minOpCurPower 200.
            db.portTable[0].portInfo.sinkMinMaxCurrent = new ushort[] { 0x80C8 };
            CyPortInfoDb back = Open(Xml(db)).portTable[0].portInfo;
            Assert.Equal(1, back.sinkGiveBack);
            Assert.Equal(200, back.minOpCurPower);
        }

        [Fact]
        public void IdFieldsReplaceTheirBitsAndUnsetResponsesAreEmpty()
        {
            CyVdmInfoDb vdm = new CyVdmInfoDb();
            Assert.Empty(vdm.didResp);
            Assert.Empty(vdm.svidResp);
            vdm.discover_id_response = "[[0xFF00A041, 0x18001A2B, 0x00000000, 0x56780100]]";
            // Each ID field writes only its own bits. vid 0x04B4 fills the low 16 bits of the
            // second word, id_header_2 its third byte and id_header_3 its top byte, so 0x18001A2B
            // becomes 0x6C0004B4. bcd_dev 0x0200 and pid 0x1234 fill the low and high halves of
            // the last word, turning 0x56780100 into 0x12340200.
            vdm.vid = "0x04B4";
            vdm.id_header_2 = "0x00";
            vdm.id_header_3 = "0x6C";
            vdm.bcd_dev = "0x0200";
            vdm.pid = "0x1234";
            Assert.Equal("[[0xFF00A041, 0x6C0004B4, 0x00000000, 0x12340200]]", vdm.discover_id_response);
        }

        [Fact]
        public void TemplateWithoutPortsIsRefusedWithItsMessage()
        {
            // The template has device, table and dev_param nodes but no port node.
            string text = "<config_table xmlns=\"http://vendor.example/xsd/ezpdconfiguration\"><device_info family=\"F\"/>"
                + "<table_info major_version=\"1\" minor_version=\"3\"/><dev_param/></config_table>";
            // The text is opened as a template (createNew true), where the missing ports are
            // refused.
            Exception ex = Assert.Throws<SyriRelExceptionToBePopedUp>(() => Open(text, true));
            Assert.Equal("Xml definition file is corupted, reinstall the product.", ex.Message);
        }

        [Fact]
        public void SelfClosingConfigNodeHasNoChildrenWhenReadOrCopied()
        {
            XmlReader reader = XmlReader.Create(new StringReader(
                "<ConfigNode Keyword=\"a\"><ConfigNode Keyword=\"b\"/><TextParameter Key=\"p\" Name=\"P\"/></ConfigNode>"));
            reader.MoveToContent();
            CyConfigNodeXml node = new CyConfigNodeXml(reader);
            // The self-closing b must not take the TextParameter after it as its own child, so p
            // stays a parameter of a.
            Assert.Equal(new[] { "p" }, node.parameters.ConvertAll(p => p.key));

            reader = XmlReader.Create(new StringReader(
                "<ConfigNode Keyword=\"a\"><ConfigNode Keyword=\"b\" Name=\"B\"/><TextParameter Key=\"p\" Name=\"Q\"/></ConfigNode>"));
            reader.MoveToContent();
            // CopyNode over the same shape takes the names from the second text: sub-node b gets B
            // and parameter p gets Q.
            node.CopyNode(reader);
            Assert.Equal("B", node.subNodes[0].name);
            Assert.Equal("Q", node.parameters[0].name);
        }
    }
}
