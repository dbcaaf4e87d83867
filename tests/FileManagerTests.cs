/*
 * Tests the readers and writers for configuration images: .cyacd configuration and firmware files,
 * Intel HEX images and an XML helper. The helpers build small files by hand from a 32-byte table
 * with known contents and lines whose checksums are computed. Each test reads a table back, writes
 * a new one and reads again. CyacdReadWrite and CyHexFileHandler keep the loaded file between
 * calls, so Initialize comes before ReadConfiguration and Clear comes before loading again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using SyriRel.FileManager;
using SyriRel.Utils;
using Xunit;

namespace SyriRel.Tests
{
    public class FileManagerTests
    {
        const uint Sid = 0x1D001234;

        /// <summary>A 32-byte table of a PD family: signature 'Y','C', size at byte 6.</summary>
        static byte[] Table(byte fill)
        {
            byte[] t = Enumerable.Repeat(fill, 32).ToArray();
            // Only the signature and size bytes are fixed; the rest keeps the fill byte, so tables
            // with different fills differ.
            t[0] = (byte)'Y'; t[1] = (byte)'C'; t[6] = 32; t[7] = 0;
            return t;
        }

        static string Hex(IEnumerable<byte> bytes)
        {
            return string.Concat(bytes.Select(b => b.ToString("X2")));
        }

        /// <summary>A line ":" + bytes + checksum, as .cyacd rows and .hex records are written.</summary>
        static string Line(params byte[] bytes)
        {
            // The checksum is 0x100 minus the byte sum, cut to one byte. For example, the end
            // record Line(0, 0, 0, 1) sums to 1 and ends in FF.
            return ":" + Hex(bytes) + ((byte)(0x100 - bytes.Sum(b => b))).ToString("X2");
        }

        /// <summary>.cyacd lines: header and 16-byte rows from row number 'row' on.</summary>
        static List<string> Cyacd(int row, byte[] data)
        {
            // The header is the silicon ID in eight hex digits followed by "1100". Each row then
            // starts with a zero byte, the row number in two bytes and the length 16 in two bytes.
            List<string> lines = new List<string> { Sid.ToString("X8") + "1100" };
            for (int i = 0; i < data.Length; i += 16, row++)
                lines.Add(Line(new byte[] { 0, (byte)(row >> 8), (byte)row, 0, 16 }.Concat(data.Skip(i).Take(16)).ToArray()));
            return lines;
        }

        static string Temp(IEnumerable<string> lines)
        {
            string path = Path.GetTempFileName();
            File.WriteAllLines(path, lines);
            return path;
        }

        [Fact]
        public void ConfigurationCyacdReadsBackSiliconIdAndTable()
        {
            string baseName = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            // The writer adds ".cyacd" to the base name, so the read below uses that full name.
            // The 32 table bytes give rows 0xF0 and 0xF1.
            CyacdReadWrite.WriteAsCyacdFile(baseName, Cyacd(0xF0, Table(0x11)).ToArray());
            string table;
            Assert.Equal(Sid, CyacdReadWrite.ReadCyacdFile(baseName + ".cyacd", out table));
            Assert.Equal(Hex(Table(0x11)), table);
        }

        [Fact]
        public void FirmwareCyacdGivesAndTakesItsTable()
        {
            byte[] image = new byte[96];
            Table(0x22).CopyTo(image, 32);
            string path = Temp(Cyacd(0, image));
            string table;
            Assert.Equal(Sid, CyacdReadWrite.Initialize(path));
            CyacdReadWrite.ReadConfiguration("ccg_3", out table);
            Assert.Equal(Hex(Table(0x22)), table);

            CyacdReadWrite.WriteAsCyacdFwFile(path, "ccg_3", Cyacd(0xF0, Table(0x33)).ToArray());
            CyacdReadWrite.Clear();
            CyacdReadWrite.Initialize(path);
            CyacdReadWrite.ReadConfiguration("ccg_3", out table);
            CyacdReadWrite.Clear();
            Assert.Equal(Hex(Table(0x33)), table);
        }

        [Fact]
        public void HexImageGivesEachImageTableAndTakesANewOne()
        {
            // Flash 0x80 bytes, rows of 0x20: image 1 table at 0x20, image 2 table at 0x60;
            // silicon ID at 0xF0000000.
            List<string> lines = new List<string>();
            for (int address = 0; address < 0x80; address += 0x20)
            {
                byte[] data = address == 0x20 ? Table(0x44) : address == 0x60 ? Table(0x55) : new byte[32];
                lines.Add(Line(new byte[] { 0x20, 0, (byte)address, 0 }.Concat(data).ToArray()));
            }
            // A type-4 record sets the upper address to 0xF000, so the four-byte data record after
            // it lands at 0xF0000000 and holds 1D001234, the Sid. The last line is the end-of-file
            // record.
            lines.Add(Line(2, 0, 0, 4, 0xF0, 0));
            lines.Add(Line(4, 0, 0, 0, 0x1D, 0x00, 0x12, 0x34));
            lines.Add(Line(0, 0, 0, 1));
            string path = Temp(lines);
            string table;
            Assert.Equal(Sid, CyHexFileHandler.Initialize(path));
            CyHexFileHandler.ReadConfiguration(1, 0x80, 0x20, "ccg_3", out table);
            Assert.Equal(Hex(Table(0x55)), table);

            // After one update both image indexes read Table(0x66) back, the one at 0x20 as well
            // as the one at 0x60.
            CyHexFileHandler.UpdateHexFile(Table(0x66), 0x80, 0x20, "ccg_3");
            CyHexFileHandler.GenerateHexFile(path);
            CyHexFileHandler.Clear();
            CyHexFileHandler.Initialize(path);
            CyHexFileHandler.ReadConfiguration(0, 0x80, 0x20, "ccg_3", out table);
            Assert.Equal(Hex(Table(0x66)), table);
            CyHexFileHandler.ReadConfiguration(1, 0x80, 0x20, "ccg_3", out table);
            CyHexFileHandler.Clear();
            Assert.Equal(Hex(Table(0x66)), table);
        }

        [Fact]
        public void CorruptLineRaisesItsException()
        {
            List<string> cyacd = Cyacd(0, Table(0x11));
            // The checksum of the third line (row 1) is replaced by 00, which does not match: that
            // row's bytes sum to 0x121, which needs DF.
            cyacd[2] = cyacd[2].Substring(0, cyacd[2].Length - 2) + "00";
            string table;
            CyInvalidCyacdFormat cyacdError = Assert.Throws<CyInvalidCyacdFormat>(() => CyacdReadWrite.ReadCyacdFile(Temp(cyacd), out table));
            Assert.EndsWith("at line:3", cyacdError.Message);

            // The second record's bytes sum to 0x118, so its checksum would be E8, not FF.
            string hex = Temp(new[] { Line(2, 0, 0, 4, 0xF0, 0), ":0400000012345678FF" });
            Assert.Throws<CyInvalidHexFormat>(() => CyHexFileHandler.Initialize(hex));
        }

        [Fact]
        public void ReadEndElementStopsOnTheElementsEnd()
        {
            XmlReader reader = XmlReader.Create(new StringReader("<N><P a='1'/><P a='2'><X/></P><Q/></N>"));
            reader.ReadToDescendant("P");
            // On a self-closing element the call leaves the reader in place, so the next Read
            // reaches the second P. On an element with content it stops on the end tag.
            CyFileReadWrite.ReadEndElement(reader);
            reader.Read();
            Assert.Equal("2", reader["a"]);
            CyFileReadWrite.ReadEndElement(reader);
            Assert.Equal(XmlNodeType.EndElement, reader.NodeType);
            reader.Read();
            Assert.Equal("Q", reader.Name);
        }
    }
}
