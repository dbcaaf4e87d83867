using System;
using System.Collections.Generic;
using System.IO;
using SyriRel.Utils;

namespace SyriRel.FileManager
{
    /// <summary>
    /// Reads and writes .cyacd files: the configuration-only file (header and the table rows) and
    /// a firmware file (header and all flash rows, one configuration table among them).
    /// <para/>Header line: silicon ID (8 hex digits), silicon revision and checksum type (2 each).
    /// <para/>Row line: ':' + array ID (1 byte), row number (2), data length (2), data, checksum,
    /// all as hex; the checksum makes the bytes after ':' sum to 0.
    /// </summary>
    public static class CyacdReadWrite
    {
        const string CyacdExtension = ".cyacd";

        /// <summary>
        /// Header line of the loaded firmware file
        /// </summary>
        static string _header;
        /// <summary>
        /// Row lines of the loaded firmware file, decoded to bytes
        /// </summary>
        static List<byte[]> _rows;

        /// <summary>
        /// Reads a configuration .cyacd file.
        /// </summary>
        /// <param name="path">File path</param>
        /// <param name="table">The data of all rows as a hex string</param>
        /// <returns>Silicon ID</returns>
        public static UInt32 ReadCyacdFile(string path, out string table)
        {
            string[] lines = File.ReadAllLines(path);
            UInt32 siliconId = ReadHeader(lines);
            byte[] data = GetData(ReadRows(lines));
            table = CyConfigTableFinder.ToHexString(data, 0, data.Length);
            return siliconId;
        }

        /// <summary>
        /// Writes the lines as the file base name + ".cyacd".
        /// </summary>
        public static void WriteAsCyacdFile(string fileName, string[] lines)
        {
            File.WriteAllLines(fileName + CyacdExtension, lines);
        }

        /// <summary>
        /// Loads a firmware .cyacd file.
        /// </summary>
        /// <returns>Silicon ID</returns>
        public static UInt32 Initialize(string path)
        {
            Clear();
            string[] lines = File.ReadAllLines(path);
            UInt32 siliconId = ReadHeader(lines);
            _rows = ReadRows(lines);
            _header = lines[0];
            return siliconId;
        }

        /// <summary>
        /// Returns the first configuration table of the family in the loaded firmware as a hex
        /// string.
        /// </summary>
        public static void ReadConfiguration(string familyKey, out string table)
        {
            byte[] image = GetData(_rows);
            List<int> offsets = FindTables(image, familyKey);
            table = CyConfigTableFinder.ToHexString(image, offsets[0],
                CyConfigTableFinder.GetTableLength(image, offsets[0], familyKey));
        }

        /// <summary>
        /// Puts the table held in the configuration rows over every configuration table of the
        /// loaded firmware and writes the firmware to the file. The header of the firmware is kept.
        /// </summary>
        /// <param name="fileName">Full file path</param>
        /// <param name="familyKey">Device family key</param>
        /// <param name="lines">Configuration .cyacd lines: header and table rows</param>
        public static void WriteAsCyacdFwFile(string fileName, string familyKey, string[] lines)
        {
            byte[] table = GetData(ReadRows(lines));
            byte[] image = GetData(_rows);
            List<int> offsets = FindTables(image, familyKey);
            foreach (int offset in offsets)
            {
                if (offset + table.Length > image.Length)
                    throw new CyInvalidCyacdFormat("The configuration table does not fit in the image", 0);
                table.CopyTo(image, offset);
            }

            List<string> output = new List<string>();
            output.Add(_header);
            int position = 0;
            foreach (byte[] row in _rows)
            {
                Array.Copy(image, position, row, 5, row.Length - 6);
                position += row.Length - 6;
                output.Add(CyConfigTableFinder.ToRecordLine(row));
            }
            File.WriteAllLines(fileName, output.ToArray());
        }

        /// <summary>
        /// Forgets the loaded firmware.
        /// </summary>
        public static void Clear()
        {
            _header = null;
            _rows = null;
        }

        /// <summary>
        /// Returns the silicon ID from the header line.
        /// </summary>
        static UInt32 ReadHeader(string[] lines)
        {
            if (lines.Length == 0 || lines[0].Length != 12)
                throw new CyInvalidCyacdFormat("Invalid header", 1);
            ToBytes(lines[0], 1);
            return Convert.ToUInt32(lines[0].Substring(0, 8), 16);
        }

        /// <summary>
        /// Decodes the row lines that follow the header.
        /// </summary>
        static List<byte[]> ReadRows(string[] lines)
        {
            List<byte[]> rows = new List<byte[]>();
            for (int i = 1; i < lines.Length; i++)
                rows.Add(ReadRow(lines[i], i + 1));
            return rows;
        }

        /// <summary>
        /// Decodes a row line and checks its length and checksum.
        /// </summary>
        /// <returns>The bytes after ':'; the data is at 5 .. length - 2</returns>
        static byte[] ReadRow(string line, int lineNo)
        {
            if (!line.StartsWith(":"))
                throw new CyInvalidCyacdFormat("Invalid row", lineNo);
            byte[] row = ToBytes(line.Substring(1), lineNo);
            if (row.Length < 7 || row.Length != ((row[3] << 8) | row[4]) + 6)
                throw new CyInvalidCyacdFormat("Invalid row length", lineNo);
            if (CyConfigTableFinder.Sum(row, row.Length) != 0)
                throw new CyInvalidCyacdFormat("Invalid row checksum", lineNo);
            return row;
        }

        static byte[] ToBytes(string hex, int lineNo)
        {
            byte[] bytes = CyConfigTableFinder.FromHexString(hex);
            if (bytes == null)
                throw new CyInvalidCyacdFormat("Invalid hex digits", lineNo);
            return bytes;
        }

        /// <summary>
        /// Returns the offsets of the family's tables in the image; the data length of the first
        /// row is the flash row size.
        /// </summary>
        static List<int> FindTables(byte[] image, string familyKey)
        {
            List<int> offsets = CyConfigTableFinder.FindTables(image, (_rows.Count > 0) ? _rows[0].Length - 6 : 1, familyKey);
            if (offsets.Count == 0)
                throw new CyInvalidCyacdFormat("No configuration table found", 0);
            return offsets;
        }

        /// <summary>
        /// Returns the data of the rows, in file order, as one array.
        /// </summary>
        static byte[] GetData(List<byte[]> rows)
        {
            List<byte> data = new List<byte>();
            foreach (byte[] row in rows)
            {
                for (int j = 5; j < row.Length - 1; j++)
                    data.Add(row[j]);
            }
            return data.ToArray();
        }
    }
}
