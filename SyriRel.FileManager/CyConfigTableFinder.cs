using System;
using System.Collections.Generic;
using SyriRel.Utils;

namespace SyriRel.FileManager
{
    /// <summary>
    /// Finds the configuration tables in a firmware image (.cyacd rows or .hex flash). A table
    /// starts at the beginning of a flash row with the signature of its family and is as long as
    /// the family's table: "usb_serial" 0x53555943 and 2560 bytes, "cmg_1" 'Y','C' and 64 bytes,
    /// every other family 'Y','C' and the size held in bytes 6..7. An image holds one table per
    /// firmware image, in address order.
    /// </summary>
    internal static class CyConfigTableFinder
    {
        const uint BillboardSignature = 0x53555943;
        const int BillboardTableSize = 2560;
        const int Cmg1TableSize = 64;

        /// <summary>
        /// Returns the length of the table that starts at offset, or 0 when none starts there.
        /// </summary>
        internal static int GetTableLength(byte[] image, int offset, string familyKey)
        {
            int length;
            if (offset + 8 > image.Length)
                return 0;
            if (familyKey == "usb_serial")
                length = (BitConverter.ToUInt32(image, offset) == BillboardSignature) ? BillboardTableSize : 0;
            else if (image[offset] != 'Y' || image[offset + 1] != 'C')
                length = 0;
            else if (familyKey == "cmg_1")
                length = Cmg1TableSize;
            else
                length = BitConverter.ToUInt16(image, offset + 6);
            return (offset + length <= image.Length) ? length : 0;
        }

        /// <summary>
        /// Returns the offsets of all tables of the family, searched at every row start.
        /// </summary>
        internal static List<int> FindTables(byte[] image, int rowSize, string familyKey)
        {
            List<int> offsets = new List<int>();
            int offset = 0;
            while (offset < image.Length)
            {
                int length = GetTableLength(image, offset, familyKey);
                if (length > 0)
                {
                    offsets.Add(offset);
                    // The search goes on at the first row after the table.
                    offset += (length + rowSize - 1) / rowSize * rowSize;
                }
                else
                    offset += rowSize;
            }
            return offsets;
        }

        /// <summary>
        /// Returns the bytes of an even number of hex digits, or null for any other text.
        /// </summary>
        internal static byte[] FromHexString(string hex)
        {
            try
            {
                if (hex.Length % 2 == 0)
                    return CyUtility.CreateByteArrayFromHexString(hex);
            }
            catch (Exception)
            {
            }
            return null;
        }

        internal static string ToHexString(byte[] bytes, int offset, int length)
        {
            return BitConverter.ToString(bytes, offset, length).Replace("-", "");
        }

        /// <summary>
        /// Returns the sum of the first count bytes; all bytes of a .hex record or .cyacd row sum to 0.
        /// </summary>
        internal static byte Sum(byte[] bytes, int count)
        {
            byte sum = 0;
            for (int i = 0; i < count; i++)
                sum += bytes[i];
            return sum;
        }

        /// <summary>
        /// Sets the checksum of a .hex record or .cyacd row and returns its line.
        /// </summary>
        internal static string ToRecordLine(byte[] record)
        {
            record[record.Length - 1] = (byte)(0x100 - Sum(record, record.Length - 1));
            return ":" + ToHexString(record, 0, record.Length);
        }
    }
}
