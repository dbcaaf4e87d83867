using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using SyriRel.FileManager;
using SyriRel.Utils;

namespace SyriRel.DOMObjects
{
    /// <summary>
    /// This class holds a configuration table as a byte array and provides the common
    /// helpers to read, write and export it.
    /// </summary>
    public class CyConfigTable
    {
        #region Fields
        /// <summary>
        /// The complete configuration table as a byte array.
        /// </summary>
        public byte[] _byteTable;
        /// <summary>
        /// The current write position in the upper table part.
        /// </summary>
        protected UInt16 _dataPointer;
        #endregion

        #region Constructors
        /// <summary>
        /// The constructor of the class.
        /// </summary>
        /// <param name="tableSize">Size of the table.</param>
        public CyConfigTable(int tableSize)
        {
            // Zero-filled on creation, so unused areas of the table and alignment gaps read as
            // zero unless something writes to them.
            _byteTable = new byte[tableSize];
        }
        #endregion

        #region 'Virtual' methods
        /// <summary>
        /// Save all the configuration data from the configuration data base to the byte array.
        /// </summary>
        /// <param name="dataBase">The configuration data base.</param>
        public virtual void SaveFromDataBase(CyConfigDataBase dataBase)
        {
        }
        /// <summary>
        /// Returns all the configuration data from the byte array to the configuration data base.
        /// </summary>
        /// <returns>the configuration data base.</returns>
        public virtual CyConfigDataBase ConvertToDataBase()
        {
            return null;
        }
        /// <summary>
        /// Returns the configuration table as a byte array.
        /// </summary>
        /// <returns>the byte array.</returns>
        public virtual byte[] GetAsByteArray()
        {
            return null;
        }
        #endregion

        #region Factory methods
        /// <summary>
        /// Creates a configuration table from its hex string representation.
        /// </summary>
        /// <param name="confTable">the configuration table as a hex string.</param>
        /// <param name="familyKey">the key of the device family.</param>
        /// <returns>the configuration table.</returns>
        public static CyConfigTable CreateFromTable(string confTable, string familyKey)
        {
            // The family key chooses the parser. Only "usb_serial" takes the billboard path, and
            // every other key is parsed as a CCG table.
            byte[] table = CyUtility.CreateByteArrayFromHexString(confTable);
            if (familyKey == "usb_serial")
                return CyBbConfiguration.CreateFromTable(table);
            return CyCcgConfiguration.CreateFromTable(table, familyKey);
        }
        /// <summary>
        /// Creates a new configuration table for the given application.
        /// </summary>
        /// <param name="majorVersion">the major version of the table.</param>
        /// <param name="application">the application type.</param>
        /// <returns>the configuration table.</returns>
        public static CyConfigTable CreateNew(byte majorVersion, CyAppType application)
        {
            if (application.key == "billboard")
                return new CyBbConfiguration();
            return CyCcgConfiguration.CreateNewCcg(majorVersion, application);
        }
        #endregion

        #region Export methods
        /// <summary>
        /// Saves the configuration table as a cyacd file.
        /// </summary>
        public void SaveToCyacdFile(string fileName, uint sid, uint srev, uint checkSumType, CyAppType application)
        {
            CyacdReadWrite.WriteAsCyacdFile(fileName, GetAsCyacdFormat(sid, srev, checkSumType, application));
        }
        /// <summary>
        /// Saves the configuration table as a firmware cyacd file.
        /// </summary>
        public void SaveToCyacdFwFile(string fileName, uint sid, uint srev, uint checkSumType, CyAppType application)
        {
            CyacdReadWrite.WriteAsCyacdFwFile(fileName, application.GetFamilyKey(),
                GetAsCyacdFormat(sid, srev, checkSumType, application));
        }
        /// <summary>
        /// Saves the configuration table as a C file if this is a CCG configuration.
        /// </summary>
        public void SaveToCFileIfCcg(string fileName, CyAppType application)
        {
            // Other table kinds produce no C file and raise no error.
            if (this is CyCcgConfiguration)
                (this as CyCcgConfiguration).SaveToCFile(fileName, application);
        }
        /// <summary>
        /// Returns the configuration table as cyacd formatted lines.
        /// </summary>
        /// <returns>the header line followed by one line per flash row.</returns>
        protected string[] GetAsCyacdFormat(uint sid, uint srev, uint checkSumType, CyAppType application)
        {
            byte[] table = GetAsByteArray();
            int byteIndex = 0;
            byte checkSum = 0;
            // The table is cut into flash rows of this size, starting at the row that holds the
            // configuration offset. For example, an offset of 0x7800 with 128-byte rows starts at
            // row 240.
            int rowSize = (int)application.GetRowSize();
            int rowNumber = application.GetConfigOffset() / rowSize;
            List<string> lines = new List<string>();
            // The header line is the silicon ID as 8 hex digits, followed by the revision and the
            // checksum type as 2 hex digits each.
            lines.Add(string.Format("{0:X8}{1:X2}{2:X2}", sid, srev, checkSumType));
            // Integer division drops any part row at the end. The byte array must hold at least
            // GetTableSize bytes, or table[byteIndex] throws.
            for (int row = 0; row < application.GetTableSize() / rowSize; row++)
            {
                // Each row line is ":00", then the row number and the row size as 4 hex digits
                // each, then the row data, then a one-byte checksum.
                string line = string.Format(":00{0:X4}{1:X4}", rowNumber, rowSize);
                checkSum = 0;
                for (int column = 0; column < rowSize; column++)
                {
                    line += string.Format("{0:X2}", table[byteIndex]);
                    checkSum += table[byteIndex];
                    byteIndex++;
                }
                // The checksum covers the data bytes plus both bytes of the row number and both
                // bytes of the row size. The byte additions wrap modulo 256.
                checkSum += (byte)(rowNumber & 0xFF);
                checkSum += (byte)((rowNumber >> 8) & 0xFF);
                checkSum += (byte)(rowSize & 0xFF);
                checkSum += (byte)((rowSize >> 8) & 0xFF);
                // This is the two's complement of the sum, so the sum of all covered bytes plus
                // the checksum is 0 mod 256. For example, a sum of 0x34 gives 0xCC. A sum of 0
                // gives 256, and the cast turns it into 0.
                checkSum = (byte)(256 - (checkSum & 0xFF));
                line += string.Format("{0:X2}", checkSum);
                lines.Add(line);
                rowNumber++;
            }
            return lines.ToArray();
        }
        #endregion

        #region Helper methods
        /// <summary>
        /// Writes the array to the upper table at the current data pointer.
        /// </summary>
        /// <param name="data">the data to write.</param>
        /// <returns>the number of bytes written.</returns>
        protected UInt16 Write1dArrayToUpperTable(byte[] data)
        {
            // Writes at the current pointer with no alignment and advances the pointer by the
            // length. The caller takes the offset from GetDataPointer first. A null array throws.
            // Writing past the end of _byteTable throws IndexOutOfRangeException after the bytes
            // before that point have already been written.
            UInt16 size = (UInt16)data.Length;
            for (int index = 0; index < data.Length; index++)
                _byteTable[_dataPointer++] = data[index];
            // The length is returned truncated to 16 bits.
            return size;
        }
        /// <summary>
        /// Reads a byte array of the given size from the table.
        /// </summary>
        /// <param name="offset">the start offset.</param>
        /// <param name="size">the number of bytes.</param>
        /// <returns>the byte array, empty if the size is zero.</returns>
        protected byte[] ReadByteArray(uint offset, uint size)
        {
            // Size zero returns a new empty array, so an absent block with size zero reads as
            // empty without touching _byteTable.
            if (size != 0)
            {
                byte[] result = new byte[size];
                Array.Copy(_byteTable, (long)offset, result, 0L, (long)size);
                return result;
            }
            return new byte[0];
        }
        /// <summary>
        /// Reads a byte array whose size is stored in the table itself.
        /// </summary>
        /// <param name="offset">the start offset.</param>
        /// <param name="twoByteSize">true if the size is stored in two bytes.</param>
        /// <param name="sizeOffset">the offset of the size field from the start offset.</param>
        /// <returns>the byte array.</returns>
        public byte[] ReadByteArray(uint offset, bool twoByteSize = false, uint sizeOffset = 0)
        {
            // The size is read at offset plus sizeOffset, but the copy starts at offset. The size
            // therefore counts every byte from offset, including the size field itself.
            UInt16 size;
            // The two-byte size uses BitConverter and the machine's byte order, which is
            // little-endian on the platforms .NET Framework runs on.
            if (twoByteSize)
                size = BitConverter.ToUInt16(_byteTable, (int)(offset + sizeOffset));
            else
                size = _byteTable[offset + sizeOffset];
            return ReadByteArray(offset, (uint)size);
        }
        /// <summary>
        /// Returns the current data pointer, optionally aligned to four bytes.
        /// </summary>
        /// <param name="align">true to align the pointer to four bytes.</param>
        /// <returns>the data pointer.</returns>
        protected UInt16 GetDataPointer(bool align = true)
        {
            // Rounds up to the next multiple of four. For example, 517 becomes 520, while 520
            // stays as it is. The change is stored back, so the skipped bytes are never written.
            if (align && (_dataPointer & 3) != 0)
                _dataPointer = (UInt16)((_dataPointer + 3) & 0xFFFC);
            return _dataPointer;
        }
        /// <summary>
        /// Serializes a structure into a byte array.
        /// </summary>
        /// <returns>the serialized structure.</returns>
        protected static byte[] SerializeStructure<T>(T structure)
        {
            // The buffer is sized by the marshalled layout, so the StructLayout and MarshalAs
            // attributes decide the byte count and order. The buffer is pinned so that
            // StructureToPtr can write through its address.
            byte[] serialData = new byte[Marshal.SizeOf(typeof(T))];
            GCHandle handle = GCHandle.Alloc(serialData, GCHandleType.Pinned);
            IntPtr pointer = handle.AddrOfPinnedObject();
            Marshal.StructureToPtr(structure, pointer, false);
            handle.Free();
            return serialData;
        }
        /// <summary>
        /// Deserializes a byte array into a structure.
        /// </summary>
        /// <returns>the deserialized structure.</returns>
        protected static T DeserializeStructure<T>(byte[] serialData)
        {
            // serialData must be at least the marshalled size of T, because PtrToStructure reads
            // that many bytes from the pinned buffer.
            GCHandle handle = GCHandle.Alloc(serialData, GCHandleType.Pinned);
            T structure = (T)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(T));
            handle.Free();
            return structure;
        }
        #endregion
    }
}
