/*
 * Static helpers and shared settings for the tool: command-line option lookup, character tests,
 * deep copying, setters that skip null input, and conversion between numeric arrays and bracketed
 * text such as "[0x0A, 0xFF]". The ConvertTo* parsers strip brackets, split on commas and read
 * items as hex by default. The ConvertToString overloads write the same shape with a "0x" prefix
 * and fixed-width upper-case hex, so their output parses back through the matching parser.
 * Firmware mode names map to and from CyFirmwareMode. The public static fields are process-wide
 * and have no locking.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Management;
using SyriRel.Utils.Properties;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Windows.Forms;

namespace SyriRel.Utils
{
    public static class CyUtility
    {
        /// <summary>
        /// Readonly fixes only these array references; callers can still overwrite the five
        /// elements.
        /// </summary>
        public static readonly byte[] latestMinVersion = new byte[] { 1, 3, 0, 0, 0 };
        public static readonly byte[] latestPatchNumber = new byte[] { 0, 0, 0, 0, 0 };
        /// <summary>
        /// Mutable process-wide state shared by every user of this class; nothing in this class
        /// reads or writes it.
        /// </summary>
        public static string _outPath1 = "";
        public static string _outPath2 = "";
        public static bool _configMode;
        public static bool _saveToFw;
        public static bool _saved;
        public static bool _allowMultPdos;
        public static string _openedConfigPath = "";
        public static string _lastSavedFwPath = "";
        public static int _cTemplateIndex;

        /// <summary>
        /// Case-insensitive scan that stops at the first match and returns true. A null parameter
        /// means "presence only" and is left null. Otherwise it receives the next argument, or ""
        /// when there is none. Example: args {"-o", "out.hex"} with option "-O" sets "out.hex".
        /// </summary>
        public static bool GetParameters(string[] args, string option, ref string parameter)
        {
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i].ToLower() == option.ToLower())
                {
                    if (parameter != null)
                    {
                        // A following argument that starts with '-' is taken as the next option,
                        // so this option gets no value.
                        if (args.Length > i + 1 && args[i + 1][0] != '-')
                        {
                            parameter = args[i + 1];
                        }
                        else
                        {
                            parameter = "";
                        }
                    }
                    return true;
                }
            }
            return false;
        }


        /// <summary>
        /// True only for ASCII '0' to '9', not other Unicode digits.
        /// </summary>
        public static bool IsDecChar(char current_char)
        {
            return (current_char >= '0') && (current_char <= '9') ? true : false;
        }

        /// <summary>
        /// Accepts ASCII hex digits in either case and nothing else.
        /// </summary>
        public static bool IsHexChar(char current_char)
        {
            bool ret = (current_char >= '0') && (current_char <= '9');
            ret = ret || ((current_char >= 'a') && (current_char <= 'f'));
            ret = ret || ((current_char >= 'A') && (current_char <= 'F'));
            return ret;
        }

        /// <summary>
        /// Exact, case-sensitive match: only "ccg_1" and "ccg_2" give false, and any other key,
        /// null included, gives true.
        /// </summary>
        public static bool VectorTableBeforeConfiguration(string ccgFamilyKey)
        {
            if (ccgFamilyKey == "ccg_1" || ccgFamilyKey == "ccg_2")
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Deep copy by a BinaryFormatter round trip through memory. Every object reachable from
        /// source must be serializable, or Serialize throws.
        /// </summary>
        public static T Clone<T>(T source)
        {
            // The check looks at the declared T, not the runtime type, and runs before the null
            // test. A null of a non-serializable T still throws.
            if (!typeof(T).IsSerializable)
            {
                throw new ArgumentException("The type must be serializable.", "source");
            }

            // Don't serialize a null object, simply return the default for that object
            if (Object.ReferenceEquals(source, null))
            {
                return default(T);
            }

            IFormatter formatter = new BinaryFormatter();
            Stream stream = new MemoryStream();
            using (stream)
            {
                formatter.Serialize(stream, source);
                // Rewind, or Deserialize would start reading at the end of what was just written.
                stream.Seek(0, SeekOrigin.Begin);
                return (T)formatter.Deserialize(stream);
            }
        }

        /// <summary>
        /// Each SetValueIfNotNull overload leaves dest unchanged when source is null, so the
        /// caller's existing value survives an absent input.
        /// </summary>
        public static void SetValueIfNotNull(ref string dest, string source)
        {
            if(source != null)
            {
                dest = source;
            }
        }

        /// <summary>
        /// Only an exact, case-sensitive match with trueStr gives true; any other non-null text
        /// sets false.
        /// </summary>
        public static void SetValueIfNotNull(ref bool dest, string source, string trueStr)
        {
            if (source != null)
            {
                dest = (source == trueStr);
            }
        }

        /// <summary>
        /// Text that is not valid in baseVal, or that exceeds uint range, throws instead of leaving
        /// dest alone.
        /// </summary>
        public static void SetValueIfNotNull(ref uint dest, string source, int baseVal)
        {
            if (source != null)
            {
                dest = Convert.ToUInt32(source, baseVal);
            }
        }

        /// <summary>
        /// Items are not trimmed: "a, b" becomes "a" and " b".
        /// </summary>
        public static void SetValueIfNotNull(ref string[] dest, string source)
        {
            if (source != null)
            {
                dest = source.Split(',');
            }
        }

        public static void SetValueIfNotNull(ref uint[] dest, string source)
        {
            if (source != null)
            {
                dest = SplitValues(source);
            }
        }

        /// <summary>
        /// Every comma-separated item is read as hex: "0A,ff" gives {10, 255}. An empty string
        /// yields one empty item, which the conversion rejects with an exception.
        /// </summary>
        public static uint[] SplitValues(string values)
        {
            string[] resultArr = values.Split(',');
            uint[] retVal = new uint[resultArr.Length];
            int index = 0;
            foreach (string result in resultArr)
            {
                retVal[index] = Convert.ToUInt32(resultArr[index], 16);
                index++;
            }
            return retVal;
        }

        /// <summary>
        /// Rows split only on the three listed "],[" spellings, so other spacing such as "] , ["
        /// stays inside one row. Example: "[[0x1, 0x2],[0x3]]" splits into "[[0x1, 0x2" and
        /// "0x3]]", and the leftover brackets are trimmed per row, giving {1,2} and {3}.
        /// </summary>
        public static uint[][] ConvertTo2dDoubleArray(string inputString)
        {
            // Input made only of brackets and spaces, such as "[]" or "[ [ ] ]", gives an empty
            // jagged array.
            if (inputString.Trim("[] ".ToCharArray()) == "")
            {
                return new uint[0][];
            }
            string[] delimiter = { "],[", "], [", "] ,[" };
            string[] firstSplit = inputString.Split(delimiter, StringSplitOptions.None);
            uint[][] double_array = new uint[firstSplit.Length][];
            for (int index = 0; index < firstSplit.Length; index++)
            {
                double_array[index] = ConvertTo1dDoubleArray(firstSplit[index]);
            }
            return double_array;
        }

        /// <summary>
        /// Unlike ConvertToByteArray, an invalid item throws rather than producing an empty result.
        /// </summary>
        public static uint[] ConvertTo1dDoubleArray(string hexString)
        {
            hexString = hexString.Trim("[] ".ToCharArray());
            if (hexString == "")
            {
                return new uint[0];
            }

            string[] arraySplitStr = hexString.Split(',');
            uint[] single_array = new uint[arraySplitStr.Length];
            for (int index = 0; index < arraySplitStr.Length; index++)
            {
                hexString = arraySplitStr[index].Trim(' ');
                // Base-16 conversion accepts an optional "0x" prefix, so "0x0000000A" reads as 10.
                single_array[index] = Convert.ToUInt32(hexString, 16);
            }
            return single_array;
        }

        /// <summary>
        /// Any failure, including a null input, a bad digit or a value over 255, returns an empty
        /// array instead of throwing. hex false parses decimal items.
        /// </summary>
        public static byte[] ConvertToByteArray(string inputString, bool hex = true)
        {
            byte[] convertedArray;
            try
            {
                string[] arraySplitStr = inputString.Trim("[]".ToCharArray()).Split(',');
                convertedArray = new byte[arraySplitStr.Length];
                for (int i = 0; i < arraySplitStr.Length; i++)
                {
                    convertedArray[i] = Convert.ToByte(arraySplitStr[i].Trim(' '), hex ? 16 : 10);
                }
            }
            catch
            {
                convertedArray = new byte[0];
            }

            return convertedArray;
        }

        /// <summary>
        /// Items lose surrounding quotes and spaces: "['a', 'b']" gives {"a", "b"}. A comma inside
        /// an item still splits it. A null input returns null, not an empty array.
        /// </summary>
        public static string[] ConvertToStringArray(string inputString)
        {
            // Only the exact text "[]" is special; without this check the split would return one
            // empty string.
            if (inputString == "[]")
            {
                return new string[0];
            }

            string[] convertedArray;
            try
            {
                string[] arraySplitStr = inputString.Trim("[]".ToCharArray()).Split(',');
                convertedArray = new string[arraySplitStr.Length];
                for (int i = 0; i < arraySplitStr.Length; i++)
                {
                    convertedArray[i] = arraySplitStr[i].Trim("' ".ToCharArray());
                }
            }
            catch
            {
                convertedArray = null;
            }

            return convertedArray;
        }

        /// <summary>
        /// Items are hex. Like ConvertToByteArray, any failure returns an empty array.
        /// </summary>
        public static ushort[] ConvertToShortArray(string inputString)
        {
            ushort[] convertedArray;
            try
            {
                string[] arraySplitStr = inputString.Trim("[]".ToCharArray()).Split(',');
                convertedArray = new ushort[arraySplitStr.Length];
                for (int i = 0; i < arraySplitStr.Length; i++)
                {
                    convertedArray[i] = Convert.ToUInt16(arraySplitStr[i].Trim(' '), 16);
                }
            }
            catch
            {
                convertedArray = new ushort[0];
            }

            return convertedArray;
        }

        /// <summary>
        /// Rows are joined by "," without a space: {{10, 1}, {2}} gives "[[0x0000000A,
        /// 0x00000001],[0x00000002]]".
        /// </summary>
        public static string ConvertToString(uint[][] array2D)
        {
            string convertedValue = "[";
            foreach (uint[] single_array in array2D)
            {
                convertedValue += "[";
                foreach (uint arrayVal in single_array)
                {
                    convertedValue += ("0x" + arrayVal.ToString("X8") + ", ");

                }
                // TrimEnd removes every trailing comma and space character, which drops the last
                // item's ", " separator.
                convertedValue = convertedValue.TrimEnd(", ".ToCharArray());
                convertedValue += "],";
            }
            // Drops the trailing "," after the last row. An empty outer array gives "[]".
            convertedValue = convertedValue.TrimEnd(", ".ToCharArray());
            convertedValue += "]";
            return convertedValue;
        }

        /// <summary>
        /// Null and empty both give "[]". {10, 255} gives "[0x0A, 0xFF]" with hex, or "[10, 255]"
        /// without it.
        /// </summary>
        public static string ConvertToString(byte[] array, bool hex = true)
        {
            string convertedValue = "[";
            if (array == null)
            {
                convertedValue += "]";
                return convertedValue;
            }
            foreach (Byte arrayVal in array)
            {
                if (hex)
                {
                    convertedValue += ("0x" + arrayVal.ToString("X2") + ", ");

                }
                else
                {
                    convertedValue += (arrayVal.ToString() + ", ");
                }

            }
            convertedValue = convertedValue.TrimEnd(", ".ToCharArray());
            convertedValue += "]";
            return convertedValue;
        }

        /// <summary>
        /// Each item is wrapped in single quotes: {"a", "b"} gives "['a', 'b']". The closing quote
        /// stops TrimEnd from eating into an item.
        /// </summary>
        public static string ConvertToString(string[] array)
        {
            string convertedValue = "[";
            if (array == null)
            {
                convertedValue += "]";
                return convertedValue;
            }
            foreach (String arrayVal in array)
            {
                convertedValue += ("'" + arrayVal + "', ");
            }

            convertedValue = convertedValue.TrimEnd(", ".ToCharArray());
            convertedValue += "]";
            return convertedValue;
        }

        /// <summary>
        /// Four hex digits per item, so 10 becomes "0x000A".
        /// </summary>
        public static string ConvertToString(ushort[] array)
        {
            string convertedValue = "[";
            if (array == null)
            {
                convertedValue += "]";
                return convertedValue;
            }
            foreach (ushort arrayVal in array)
            {
                convertedValue += ("0x" + arrayVal.ToString("X4") + ", ");
            }

            convertedValue = convertedValue.TrimEnd(", ".ToCharArray());
            convertedValue += "]";
            return convertedValue;
        }

        /// <summary>
        /// Eight hex digits per item, so 10 becomes "0x0000000A".
        /// </summary>
        public static string ConvertToString(uint[] array)
        {
            string convertedValue = "[";
            if (array == null)
            {
                convertedValue += "]";
                return convertedValue;
            }
            foreach (uint arrayVal in array)
            {
                convertedValue += ("0x" + arrayVal.ToString("X8") + ", ");
            }

            convertedValue = convertedValue.TrimEnd(", ".ToCharArray());
            convertedValue += "]";
            return convertedValue;
        }

        /// <summary>
        /// Reverses two-character byte pairs taken from the end: "78563412" becomes "12345678",
        /// giving 0x12345678. Odd-length input throws in Substring, and more than eight digits
        /// overflow uint.
        /// </summary>
        public static uint ConvertFromLittleString(string input)
        {
            string bigEndian = "";
            while (input != "")
            {
                bigEndian += input.Substring(input.Length - 2);
                input = input.Remove(input.Length - 2);
            }
            return Convert.ToUInt32(bigEndian, 16);
        }

        /// <summary>
        /// Case-sensitive. "FW" and "Firmware" both map to FW, and any unknown or null text falls
        /// back to Bootloader, the same result as a real "Bootloader".
        /// </summary>
        public static CyFirmwareMode FirmwareModeFromString(string modeStr)
        {
            switch (modeStr)
            {
                case "Bootloader":
                    return CyFirmwareMode.Bootloader;
                case "FW":
                case "Firmware":
                    return CyFirmwareMode.FW;
                case "Main FW":
                    return CyFirmwareMode.MainFW;
                case "Failsafe FW":
                    return CyFirmwareMode.FailSafeFw;
                case "FW:1":
                    return CyFirmwareMode.FW_1;
                case "FW:2":
                    return CyFirmwareMode.FW_2;
            }

            return CyFirmwareMode.Bootloader;
        }

        /// <summary>
        /// Enum aliases such as EN_CCG_IMAGE_FW1 share values with these cases and give the same
        /// text. A value outside the enum gives "".
        /// </summary>
        public static string FirmwareModeToString(CyFirmwareMode mode)
        {
            switch (mode)
            {
                case CyFirmwareMode.Bootloader:
                    return "Bootloader";
                case CyFirmwareMode.FW:
                    return "FW";
                case CyFirmwareMode.MainFW:
                    return "Main FW";
                case CyFirmwareMode.FailSafeFw:
                    return "Failsafe FW";
                case CyFirmwareMode.FW_1:
                    return "FW:1";
                case CyFirmwareMode.FW_2:
                    return "FW:2";
            }

            return "";
        }

        /// <summary>
        /// Two hex digits per byte with no prefix: "0AFF" gives {0x0A, 0xFF}. The length is halved
        /// with truncation, so an odd final character is ignored. Two hex digits never exceed 255,
        /// so the byte cast keeps the whole value.
        /// </summary>
        public static byte[] CreateByteArrayFromHexString(string hexString)
        {
            byte[] returnBytes = new byte[hexString.Length / 2];
            int arrayPos = 0;
            for (int i = 0; i < returnBytes.Length; i++)
            {
                returnBytes[i] = (byte)Convert.ToUInt16(hexString.Substring(arrayPos, 2), 16);
                arrayPos += 2;
            }
            return returnBytes;
        }
    }
}
