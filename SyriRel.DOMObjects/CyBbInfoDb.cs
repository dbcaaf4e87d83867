using System;
using System.Collections.Generic;
using System.Text;
using SyriRel.Utils;

namespace SyriRel.DOMObjects
{
    /// <summary>
    /// Billboard settings of a PD port: the billboard type and options, the container ID, the
    /// USB strings and the alternate modes the billboard device reports in its BOS descriptor.
    /// </summary>
    public class CyBbInfoDb
    {
        #region Constants
        /// <summary>
        /// Length of the fixed part of the billboard block of a version 2 table.
        /// </summary>
        const int BbBlockLength = 44;
        /// <summary>
        /// Most alternate modes a table holds strings for.
        /// </summary>
        const int MaxAltModes = 8;
        /// <summary>
        /// String descriptor indexes, in the order the table lists the strings: manufacturer 1,
        /// product 2, serial 3, configuration 4, billboard interface 5, HID interface 6,
        /// additional information URL 7, alternate modes from 8 on.
        /// </summary>
        const byte AddInfoUrlStringIndex = 7;
        const byte FirstAltModeStringIndex = 8;
        #endregion

        #region Data Members
        public bool nodeExist;
        /// <summary>
        /// 0: no billboard, 1: billboard, 2: billboard with descriptors and strings.
        /// </summary>
        public byte bbEnable;
        public byte bbAlwaysOn;
        public byte bbHidEnable;
        public UInt16 bbTimeout;
        public byte dongleModes;
        public byte bbEcPresent;
        public byte bbBusPower;
        /// <summary>
        /// 255 means that the device needs no VCONN power (0x8000 in the descriptor).
        /// </summary>
        public byte bbVconnPower;
        public byte bbPrefAltMode;
        /// <summary>
        /// Nonzero when the device makes a unique serial number itself.
        /// </summary>
        public byte bbUniqueSerial;
        /// <summary>
        /// 16 bytes when a container ID is given, empty when the device makes one.
        /// </summary>
        public byte[] bbContainerId;
        public string bbMfgString;
        public string bbProdString;
        public string bbSerialString;
        public string bbConfigString;
        public string bbBillboardInfString;
        public string bbHidInfString;
        public string bbAdditionalUrlString;
        /// <summary>
        /// Alternate modes, in SVID and mode order: description, SVID, mode index within its
        /// SVID and mode VDO.
        /// </summary>
        public string[] altStringArray;
        public UInt16[] altSvidArray;
        public byte[] altModeIndexArray;
        public UInt32[] altModeVdoArray;

        int _altBase;       // first entry of the SVID being written
        int _altReadIndex;  // next description handed out by GetNextAlternateString
        #endregion

        public CyBbInfoDb()
        {
            bbContainerId = new byte[0];
            bbMfgString = bbProdString = bbSerialString = bbConfigString = "";
            bbBillboardInfString = bbHidInfString = bbAdditionalUrlString = "";
            altStringArray = new string[0];
            altSvidArray = new UInt16[0];
            altModeIndexArray = new byte[0];
            altModeVdoArray = new UInt32[0];
        }

        #region Properties
        /// <summary>
        /// Serial number selection: 0 no serial string, 1 unique serial made by the device, 2 the
        /// serial string given.
        /// </summary>
        public byte serialStringSetting
        {
            get
            {
                if (bbUniqueSerial != 0)
                    return 1;
                return (byte)(string.IsNullOrEmpty(bbSerialString) ? 0 : 2);
            }
            set
            {
                bbUniqueSerial = (byte)(value == 1 ? 1 : 0);
                if (value != 2)
                    bbSerialString = "";
            }
        }

        /// <summary>
        /// The container ID as 32 hex digits, empty when there is none.
        /// </summary>
        public string bbContIdTextBoxStr
        {
            get
            {
                return CyBbExtInfoDb.ContainerIdText(bbContainerId);
            }
            set
            {
                bbContainerId = new byte[16];
                CyBbExtInfoDb.FillContainerId(bbContainerId, value);
            }
        }

        public string enable
        {
            get { return bbEnable.ToString(); }
            set { try { bbEnable = Convert.ToByte(value); } catch (Exception ex) { throw new CyDecodingFailedException("bb_enable", ex); } }
        }
        public string always_on
        {
            get { return bbAlwaysOn.ToString(); }
            set { try { bbAlwaysOn = Convert.ToByte(value); } catch (Exception ex) { throw new CyDecodingFailedException("bb_always_on", ex); } }
        }
        public string hid_enable
        {
            get { return bbHidEnable.ToString(); }
            set { try { bbHidEnable = Convert.ToByte(value); } catch (Exception ex) { throw new CyDecodingFailedException("bb_hid_enable", ex); } }
        }
        public string timeout
        {
            get { return bbTimeout.ToString(); }
            set { try { bbTimeout = Convert.ToUInt16(value); } catch (Exception ex) { throw new CyDecodingFailedException("bb_timeout", ex); } }
        }
        public string dp_to_c_supported
        {
            get { return dongleModes.ToString(); }
            set { try { dongleModes = Convert.ToByte(value); } catch (Exception ex) { throw new CyDecodingFailedException("dp_to_c_supported", ex); } }
        }
        public string ec_present
        {
            get { return bbEcPresent.ToString(); }
            set { try { bbEcPresent = Convert.ToByte(value); } catch (Exception ex) { throw new CyDecodingFailedException("bb_ec_present", ex); } }
        }
        public string bus_power
        {
            get { return bbBusPower.ToString(); }
            set { try { bbBusPower = Convert.ToByte(value); } catch (Exception ex) { throw new CyDecodingFailedException("bb_bus_power", ex); } }
        }
        public string vconn_power
        {
            get { return bbVconnPower.ToString(); }
            set { try { bbVconnPower = Convert.ToByte(value); } catch (Exception ex) { throw new CyDecodingFailedException("bb_vconn_power", ex); } }
        }
        public string pref_alt_mode
        {
            get { return bbPrefAltMode.ToString(); }
            set { try { bbPrefAltMode = Convert.ToByte(value); } catch (Exception ex) { throw new CyDecodingFailedException("bb_pref_alt_mode", ex); } }
        }
        public string unique_serial
        {
            get { return bbUniqueSerial.ToString(); }
            set { try { bbUniqueSerial = Convert.ToByte(value); } catch (Exception ex) { throw new CyDecodingFailedException("bb_unique_serial", ex); } }
        }
        /// <summary>
        /// "0x" and 32 hex digits, or "0x" alone when the device makes the container ID.
        /// </summary>
        public string container_id
        {
            get { return "0x" + bbContIdTextBoxStr; }
            set
            {
                try
                {
                    string digits = value.Replace("0X", "").Replace("0x", "");
                    if (digits == "")
                        bbContainerId = new byte[0];
                    else
                        bbContIdTextBoxStr = digits;
                }
                catch (Exception ex) { throw new CyDecodingFailedException("bb_container_id", ex); }
            }
        }
        public string alt_string_array
        {
            get { return CyUtility.ConvertToString(altStringArray); }
            set { try { altStringArray = CyUtility.ConvertToStringArray(value); } catch (Exception ex) { throw new CyDecodingFailedException("bb_alt_string_array", ex); } }
        }
        #endregion

        #region Alternate modes
        /// <summary>
        /// Returns the next alternate mode description, in SVID and mode order; "" after the last.
        /// </summary>
        public string GetNextAlternateString()
        {
            if (_altReadIndex >= altStringArray.Length)
                return "";
            return altStringArray[_altReadIndex++];
        }

        /// <summary>
        /// Makes room for the modes of the next SVID; SetSvidInfo then fills them by mode index.
        /// </summary>
        /// <param name="modeCount">number of modes of the SVID.</param>
        public void ResizeAltArray(int modeCount)
        {
            _altBase = altStringArray.Length;
            Array.Resize(ref altStringArray, _altBase + modeCount);
            Array.Resize(ref altSvidArray, _altBase + modeCount);
            Array.Resize(ref altModeIndexArray, _altBase + modeCount);
            Array.Resize(ref altModeVdoArray, _altBase + modeCount);
        }

        /// <summary>
        /// Stores one alternate mode of the SVID made room for by the last ResizeAltArray.
        /// </summary>
        public void SetSvidInfo(UInt16 svid, byte modeIndex, UInt32 modeVdo, string description)
        {
            int entry = _altBase + modeIndex;
            altSvidArray[entry] = svid;
            altModeIndexArray[entry] = modeIndex;
            altModeVdoArray[entry] = modeVdo;
            altStringArray[entry] = description;
        }
        #endregion

        #region Descriptors
        /// <summary>
        /// Appends a USB string descriptor (length, type 3, UTF-16LE text) to the table.
        /// </summary>
        public static void AppendStringDescriptors(ref byte[] table, string str)
        {
            byte[] text = Encoding.Unicode.GetBytes(str ?? "");
            int start = table.Length;
            Array.Resize(ref table, start + 2 + text.Length);
            table[start] = (byte)(2 + text.Length);
            table[start + 1] = 0x03;
            Array.Copy(text, 0, table, start + 2, text.Length);
        }

        /// <summary>
        /// Returns the text of a USB string descriptor; "" for an empty one.
        /// </summary>
        public static string GetStringDescriptor(byte[] descriptor)
        {
            if (descriptor.Length < 2)
                return "";
            return Encoding.Unicode.GetString(descriptor, 2, descriptor.Length - 2);
        }

        /// <summary>
        /// Appends the billboard BOS descriptor: the container ID capability when a container ID
        /// is given, the billboard capability with the alternate modes and, if asked, one
        /// alternate mode capability with its mode VDO per mode.
        /// </summary>
        /// <param name="table">the table to append to.</param>
        /// <param name="addModeVdo">true to add the mode VDO capabilities.</param>
        public void AppendBosDescriptor(ref byte[] table, bool addModeVdo)
        {
            List<byte> bos = new List<byte>(new byte[] { 5, 0x0F, 0, 0, 0 });
            byte capabilities = 0;
            if (bbContainerId.Length == 16)
            {
                bos.AddRange(new byte[] { 20, 0x10, 0x04, 0 });
                bos.AddRange(bbContainerId);
                capabilities++;
            }
            int modes = altSvidArray.Length;
            bos.AddRange(new byte[] { (byte)(44 + 4 * modes), 0x10, 0x0D, AddInfoUrlStringIndex, (byte)modes, bbPrefAltMode });
            bos.AddRange(BitConverter.GetBytes((bbVconnPower == 255) ? (UInt16)0x8000 : (UInt16)bbVconnPower));
            // The configured state of each mode is kept by the device.
            bos.AddRange(new byte[32]);
            bos.AddRange(BitConverter.GetBytes((UInt16)(addModeVdo ? 0x0121 : 0x0110)));
            bos.AddRange(new byte[] { 0, 0 });
            for (int i = 0; i < modes; i++)
            {
                bos.AddRange(BitConverter.GetBytes(altSvidArray[i]));
                bos.Add(altModeIndexArray[i]);
                bos.Add((byte)(FirstAltModeStringIndex + i));
            }
            capabilities++;
            if (addModeVdo)
            {
                for (int i = 0; i < modes; i++)
                {
                    bos.AddRange(new byte[] { 8, 0x10, 0x0F, (byte)i });
                    bos.AddRange(BitConverter.GetBytes(altModeVdoArray[i]));
                    capabilities++;
                }
            }
            byte[] total = BitConverter.GetBytes((UInt16)bos.Count);
            bos[2] = total[0];
            bos[3] = total[1];
            bos[4] = capabilities;
            int start = table.Length;
            Array.Resize(ref table, start + bos.Count);
            bos.CopyTo(table, start);
        }

        /// <summary>
        /// Reads back the container ID, VCONN power, preferred mode and alternate modes from a BOS
        /// descriptor made by AppendBosDescriptor.
        /// </summary>
        public void DecodeBosDescriptor(byte[] descriptor)
        {
            if (descriptor.Length < 5)
                throw new SyriRelExceptionToBePopedUp(Properties.Resources.ErrorInvalidBosDescriptorLength);
            int pos = descriptor[0];
            while (pos < descriptor.Length)
            {
                int length = descriptor[pos];
                if (length < 4 || pos + length > descriptor.Length)
                    throw new SyriRelExceptionToBePopedUp(Properties.Resources.ErrorInvalidBosDescriptorLength);
                switch (descriptor[pos + 2])
                {
                    case 0x04:
                        bbContainerId = new byte[16];
                        Array.Copy(descriptor, pos + 4, bbContainerId, 0, 16);
                        break;
                    case 0x0D:
                        int modes = descriptor[pos + 4];
                        bbPrefAltMode = descriptor[pos + 5];
                        UInt16 vconnPower = BitConverter.ToUInt16(descriptor, pos + 6);
                        bbVconnPower = (vconnPower == 0x8000) ? (byte)255 : (byte)vconnPower;
                        altSvidArray = new UInt16[modes];
                        altModeIndexArray = new byte[modes];
                        altModeVdoArray = new UInt32[modes];
                        for (int i = 0; i < modes; i++)
                        {
                            altSvidArray[i] = BitConverter.ToUInt16(descriptor, pos + 44 + 4 * i);
                            altModeIndexArray[i] = descriptor[pos + 46 + 4 * i];
                        }
                        break;
                    case 0x0F:
                        altModeVdoArray[descriptor[pos + 3]] = BitConverter.ToUInt32(descriptor, pos + 4);
                        break;
                }
                pos += length;
            }
        }

        /// <summary>
        /// Returns the billboard block of a version 2 table. Its fixed part starts with its own
        /// length; the BOS and string descriptors follow, each 4-byte aligned, and the fixed part
        /// holds their offsets from the table start.
        /// </summary>
        /// <param name="absoluteOffset">offset of the block in the table.</param>
        public byte[] GetByteArray(UInt16 absoluteOffset)
        {
            byte[] block = new byte[BbBlockLength];
            block[0] = BbBlockLength;
            block[1] = bbEnable;
            block[2] = bbAlwaysOn;
            block[3] = bbHidEnable;
            PutUInt16(block, 4, bbTimeout);
            block[6] = bbEcPresent;
            if (bbEnable == 2)
            {
                block[7] = bbBusPower;
                // 0 when a container ID is given, 1 when the device makes one.
                block[8] = (byte)((bbContainerId.Length != 0) ? 0 : 1);
                byte[] part = new byte[0];
                AppendBosDescriptor(ref part, true);
                AppendAligned(ref block, 10, part, absoluteOffset);
                AppendString(ref block, 12, bbMfgString, absoluteOffset);
                AppendString(ref block, 14, bbProdString, absoluteOffset);
                // Serial offset 0xFFFF: unique serial made by the device; 0: no serial string.
                if (bbUniqueSerial != 0)
                    PutUInt16(block, 16, 0xFFFF);
                else if (!string.IsNullOrEmpty(bbSerialString))
                    AppendString(ref block, 16, bbSerialString, absoluteOffset);
                AppendString(ref block, 18, bbConfigString, absoluteOffset);
                AppendString(ref block, 20, bbBillboardInfString, absoluteOffset);
                AppendString(ref block, 22, bbHidInfString, absoluteOffset);
                AppendString(ref block, 24, bbAdditionalUrlString, absoluteOffset);
                // Unused mode slots stay 0, which ends the list.
                for (int i = 0; i < altStringArray.Length && i < MaxAltModes; i++)
                    AppendString(ref block, 26 + 2 * i, altStringArray[i], absoluteOffset);
            }
            return block;
        }

        /// <summary>
        /// Reads the billboard block of a version 2 table, the fixed part given, the descriptors
        /// read from the table.
        /// </summary>
        public void SetByteArray(byte[] block, CyConfigTable table)
        {
            if (block.Length < BbBlockLength)
                throw new SyriRelExceptionToBePopedUp(Properties.Resources.ErrorInvalidBbTableLength);
            bbEnable = block[1];
            bbAlwaysOn = block[2];
            bbHidEnable = block[3];
            bbTimeout = BitConverter.ToUInt16(block, 4);
            bbEcPresent = block[6];
            if (bbEnable != 2)
                return;
            bbBusPower = block[7];
            bbContainerId = (block[8] == 0) ? new byte[16] : new byte[0];
            DecodeBosDescriptor(table.ReadByteArray(BitConverter.ToUInt16(block, 10), true, 2));
            bbMfgString = ReadString(table, block, 12);
            bbProdString = ReadString(table, block, 14);
            UInt16 serialOffset = BitConverter.ToUInt16(block, 16);
            bbUniqueSerial = (byte)((serialOffset == 0xFFFF) ? 1 : 0);
            bbSerialString = (serialOffset == 0xFFFF || serialOffset == 0) ? "" : ReadString(table, block, 16);
            bbConfigString = ReadString(table, block, 18);
            bbBillboardInfString = ReadString(table, block, 20);
            bbHidInfString = ReadString(table, block, 22);
            bbAdditionalUrlString = ReadString(table, block, 24);
            List<string> strings = new List<string>();
            for (int i = 0; i < MaxAltModes && BitConverter.ToUInt16(block, 26 + 2 * i) != 0; i++)
                strings.Add(ReadString(table, block, 26 + 2 * i));
            altStringArray = strings.ToArray();
        }

        static void PutUInt16(byte[] array, int index, UInt16 value)
        {
            array[index] = (byte)value;
            array[index + 1] = (byte)(value >> 8);
        }

        /// <summary>
        /// Appends the data to the block at the next 4-byte aligned table offset and stores that
        /// offset at the given index of the block.
        /// </summary>
        static void AppendAligned(ref byte[] block, int index, byte[] data, UInt16 absoluteOffset)
        {
            int start = (absoluteOffset + block.Length + 3) & ~3;
            Array.Resize(ref block, start - absoluteOffset + data.Length);
            Array.Copy(data, 0, block, start - absoluteOffset, data.Length);
            PutUInt16(block, index, (UInt16)start);
        }

        static void AppendString(ref byte[] block, int index, string str, UInt16 absoluteOffset)
        {
            byte[] descriptor = new byte[0];
            AppendStringDescriptors(ref descriptor, str);
            AppendAligned(ref block, index, descriptor, absoluteOffset);
        }

        static string ReadString(CyConfigTable table, byte[] block, int index)
        {
            return GetStringDescriptor(table.ReadByteArray(BitConverter.ToUInt16(block, index), false, 0));
        }
        #endregion
    }
}
