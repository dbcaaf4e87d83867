using System;
using System.Collections.Generic;
using System.IO;
using SyriRel.Utils;

namespace SyriRel.FileManager
{
    /// <summary>
    /// Reads and writes firmware images in Intel HEX format. The flash starts at address 0 and
    /// holds the configuration table of each firmware image (see CyConfigTableFinder); the silicon
    /// ID is kept as 4 bytes, most significant first, at address 0xF0000000 outside the flash.
    /// </summary>
    public static class CyHexFileHandler
    {
        const uint SiliconIdAddress = 0xF0000000;
        const byte DataRecord = 0x00;
        const byte EndOfFileRecord = 0x01;
        const byte ExtSegmentAddressRecord = 0x02;
        const byte ExtLinearAddressRecord = 0x04;

        /// <summary>
        /// Records of the loaded file, decoded to bytes (length, address, type, data, checksum)
        /// </summary>
        static List<byte[]> _records;
        /// <summary>
        /// Absolute address of each record's data
        /// </summary>
        static List<uint> _addresses;
        /// <summary>
        /// Content of the loaded file by absolute address
        /// </summary>
        static Dictionary<uint, byte> _memory;

        /// <summary>
        /// Loads a .hex file.
        /// </summary>
        /// <returns>Silicon ID</returns>
        public static UInt32 Initialize(string path)
        {
            Clear();
            _records = new List<byte[]>();
            _addresses = new List<uint>();
            _memory = new Dictionary<uint, byte>();
            string[] lines = File.ReadAllLines(path);
            uint baseAddress = 0;
            for (int i = 0; i < lines.Length; i++)
            {
                byte[] record = ReadRecord(lines[i], i + 1);
                uint address = baseAddress + (uint)((record[1] << 8) | record[2]);
                _records.Add(record);
                _addresses.Add(address);
                if (record[3] == DataRecord)
                {
                    for (int j = 0; j < record[0]; j++)
                        _memory[address + (uint)j] = record[4 + j];
                }
                else if (record[3] == ExtSegmentAddressRecord)
                    baseAddress = (uint)((record[4] << 8) | record[5]) << 4;
                else if (record[3] == ExtLinearAddressRecord)
                    baseAddress = (uint)((record[4] << 8) | record[5]) << 16;
                else if (record[3] == EndOfFileRecord)
                    break;
            }

            UInt32 siliconId = 0;
            for (uint i = 0; i < 4; i++)
            {
                byte value;
                if (!_memory.TryGetValue(SiliconIdAddress + i, out value))
                    throw new CyInvalidHexFormat("No silicon ID", 0);
                siliconId = (siliconId << 8) | value;
            }
            return siliconId;
        }

        /// <summary>
        /// Returns the configuration table of an image as a hex string.
        /// </summary>
        /// <param name="imgIndex">0: first image, 1: second image</param>
        public static void ReadConfiguration(UInt32 imgIndex, UInt32 flashSize, UInt32 rowSize, string familyKey, out string table)
        {
            byte[] flash = GetFlash(flashSize);
            List<int> offsets = CyConfigTableFinder.FindTables(flash, (int)rowSize, familyKey);
            if (imgIndex >= offsets.Count)
                throw new CyInvalidHexFormat("No configuration table for image " + (imgIndex + 1), 0);
            int offset = offsets[(int)imgIndex];
            table = CyConfigTableFinder.ToHexString(flash, offset, CyConfigTableFinder.GetTableLength(flash, offset, familyKey));
        }

        /// <summary>
        /// Puts the table over every configuration table of the loaded image.
        /// </summary>
        public static void UpdateHexFile(byte[] table, UInt32 flashSize, UInt32 rowSize, string familyKey)
        {
            List<int> offsets = CyConfigTableFinder.FindTables(GetFlash(flashSize), (int)rowSize, familyKey);
            if (offsets.Count == 0)
                throw new CyInvalidHexFormat("No configuration table found", 0);
            foreach (int offset in offsets)
            {
                for (int i = 0; i < table.Length; i++)
                {
                    uint address = (uint)(offset + i);
                    if (!_memory.ContainsKey(address))
                        throw new CyInvalidHexFormat("The configuration table does not fit in the image", 0);
                    _memory[address] = table[i];
                }
            }
        }

        /// <summary>
        /// Writes the loaded records, with their data taken from the updated image.
        /// </summary>
        public static void GenerateHexFile(string path)
        {
            List<string> lines = new List<string>();
            for (int i = 0; i < _records.Count; i++)
            {
                byte[] record = _records[i];
                if (record[3] == DataRecord)
                {
                    for (int j = 0; j < record[0]; j++)
                        record[4 + j] = _memory[_addresses[i] + (uint)j];
                }
                lines.Add(CyConfigTableFinder.ToRecordLine(record));
            }
            File.WriteAllLines(path, lines.ToArray());
        }

        /// <summary>
        /// Forgets the loaded file.
        /// </summary>
        public static void Clear()
        {
            _records = null;
            _addresses = null;
            _memory = null;
        }

        /// <summary>
        /// Decodes a record line and checks its length and checksum.
        /// </summary>
        static byte[] ReadRecord(string line, int lineNo)
        {
            byte[] record = line.StartsWith(":") ? CyConfigTableFinder.FromHexString(line.Substring(1)) : null;
            if (record == null || record.Length < 5 || record.Length != record[0] + 5)
                throw new CyInvalidHexFormat("Invalid record", lineNo);
            if (CyConfigTableFinder.Sum(record, record.Length) != 0)
                throw new CyInvalidHexFormat("Invalid record checksum", lineNo);
            return record;
        }

        /// <summary>
        /// Returns the flash part of the image; bytes the file does not hold are 0.
        /// </summary>
        static byte[] GetFlash(UInt32 flashSize)
        {
            byte[] flash = new byte[flashSize];
            foreach (KeyValuePair<uint, byte> entry in _memory)
            {
                if (entry.Key < flashSize)
                    flash[entry.Key] = entry.Value;
            }
            return flash;
        }
    }
}
