/*
 * Defines configuration records for a Type-A port, its power setup and charging table, battery
 * limits, Dp settings, user parameters and power protections. Each class keeps numeric fields and
 * pairs them with string properties that parse decimal or "0x" hexadecimal text; outside
 * CyUserParameterDb, failures are wrapped in CyDecodingFailedException. Several classes also
 * expose byteArray, which packs fields into a fixed-size block whose byte 0 holds its own length
 * and unpacks the same layout, with multi-byte values in BitConverter's machine byte order.
 * CyPowerProtectionDb owns the protection tables and folds their Enable flags into two bitmask
 * layouts that write through to the same fields.
 */
using System;
using SyriRel.Utils;

namespace SyriRel.DOMObjects
{
    /* ------ TYPEA_PORT ---------*/

    public class CyTypeAPortDb
    {
        public bool nodeExist;
        public byte enable;
        public CyPowerConfigDb powerCfg; 
        public CyBatteryChrgTableDb legChgCfg;

        /// <summary>
        /// Creates both sub-records, so powerCfg and legChgCfg are non-null after construction
        /// unless reassigned.
        /// </summary>
        public CyTypeAPortDb()
        {
            powerCfg = new CyPowerConfigDb();
            legChgCfg = new CyBatteryChrgTableDb();
        }

        /// <summary>
        /// Decimal text for enable; null text gives 0 and values outside 0-255 fail as
        /// CyDecodingFailedException.
        /// </summary>
        public string _enable
        {
            get { return enable.ToString(); }
            set
            {
                try { enable = Convert.ToByte(value); }
                catch (Exception exception) { throw new CyDecodingFailedException("", exception); }
            }
        }
    }

    public class CyPowerConfigDb
    {
        public bool nodeExist;
        public byte FeedbackType;
        public ushort VbusMinVolt;
        public ushort VbusMaxVolt;
        public ushort VbusDfltVolt;
        public uint FeedbackCtrR1;
        public uint FeedbackCtrR2;

        public string feedbacktype
        {
            get { return FeedbackType.ToString(); }
            set
            {
                try { FeedbackType = Convert.ToByte(value); }
                catch (Exception exception) { throw new CyDecodingFailedException("fb type", exception); }
            }
        }

        public string vbus_min_volt
        {
            get { return VbusMinVolt.ToString(); }
            set
            {
                try { VbusMinVolt = Convert.ToUInt16(value); }
                catch (Exception exception) { throw new CyDecodingFailedException("vbus min volt", exception); }
            }
        }

        public string vbus_max_volt
        {
            get { return VbusMaxVolt.ToString(); }
            set
            {
                try { VbusMaxVolt = Convert.ToUInt16(value); }
                catch (Exception exception) { throw new CyDecodingFailedException("vbus_max_volt", exception); }
            }
        }


        public string vbus_dflt_volt
        {
            get { return VbusDfltVolt.ToString(); }
            set
            {
                try { VbusDfltVolt = Convert.ToUInt16(value); }
                catch (Exception exception) { throw new CyDecodingFailedException("vbus_dflt_volt", exception); }
            }
        }

        public string fb_ctrl_r1
        {
            get { return FeedbackCtrR1.ToString(); }
            set
            {
                try { FeedbackCtrR1 = Convert.ToUInt32(value); }
                catch (Exception exception) { throw new CyDecodingFailedException("fb_ctrl_r1", exception); }
            }
        }

        public string fb_ctrl_r2
        {
            get { return FeedbackCtrR2.ToString(); }
            set
            {
                try { FeedbackCtrR2 = Convert.ToUInt32(value); }
                catch (Exception exception) { throw new CyDecodingFailedException("fb_ctrl_r2", exception); }
            }
        }

        /// <summary>
        /// Packs into 16 bytes: byte 0 is the length 16, byte 1 FeedbackType, bytes 2-3, 4-5 and
        /// 6-7 the three VBUS values, and bytes 8-11 and 12-15 FeedbackCtrR1 and FeedbackCtrR2. For
        /// example, VbusMinVolt 5000 (0x1388) lands as 0x88, 0x13 on a little-endian machine.
        /// </summary>
        public byte[] byteArray
        {
            get
            {
                var byteArray = new byte[16];
                byteArray[0x0] = 16;
                byteArray[0x1] = FeedbackType;
                Buffer.BlockCopy(BitConverter.GetBytes(VbusMinVolt), 0, byteArray, 2, 2);
                Buffer.BlockCopy(BitConverter.GetBytes(VbusMaxVolt), 0, byteArray, 4, 2);
                Buffer.BlockCopy(BitConverter.GetBytes(VbusDfltVolt), 0, byteArray, 6, 2);
                Buffer.BlockCopy(BitConverter.GetBytes(FeedbackCtrR1), 0, byteArray, 8, 4);
                Buffer.BlockCopy(BitConverter.GetBytes(FeedbackCtrR2), 0, byteArray, 12, 4);
                return byteArray;
            }
            // Ignores byte 0 and reads the same offsets. The array must hold at least 16 bytes or
            // the last BitConverter read throws, after the earlier fields have already been
            // updated.
            set
            {
                FeedbackType = value[0x1];
                VbusMinVolt = BitConverter.ToUInt16(value, 2);
                VbusMaxVolt = BitConverter.ToUInt16(value, 4);
                VbusDfltVolt = BitConverter.ToUInt16(value, 6);
                FeedbackCtrR1 = BitConverter.ToUInt32(value, 8);
                FeedbackCtrR2 = BitConverter.ToUInt32(value, 12);
            }
        }
    }

    public class CyBatteryChrgTableDb
    {
        public bool nodeExist;
        public byte SourceSetting;
        public byte SinkSettings;
        public byte AppleSrcId;
        public byte QcSrcType;
        /// <summary>
        /// Starts empty rather than null, so byteArray can read its length right away.
        /// </summary>
        public byte[] AfcSrcCap;

        public CyBatteryChrgTableDb()
        {
            AfcSrcCap = new byte[0];
        }

        /// <summary>
        /// Hex text, so 26 reads as "0x1A"; base-16 parsing accepts that prefix back.
        /// </summary>
        public string src_sel
        {
            get { return "0x" + SourceSetting.ToString("X2"); }
            set
            {
                try { SourceSetting = Convert.ToByte(value, 16); }
                catch (Exception exception) { throw new CyDecodingFailedException("src_sel", exception); }
            }
        }

        public string snk_sel
        {
            get { return "0x" + SinkSettings.ToString("X2"); }
            set
            {
                try { SinkSettings = Convert.ToByte(value, 16); }
                catch (Exception exception) { throw new CyDecodingFailedException("snk_sel", exception); }
            }
        }

        public string apple_src_id
        {
            get { return AppleSrcId.ToString(); }
            set
            {
                try { AppleSrcId = Convert.ToByte(value); }
                catch (Exception exception) { throw new CyDecodingFailedException("apple_src_id", exception); }
            }
        }

        public string qc_src_type
        {
            get { return QcSrcType.ToString(); }
            set
            {
                try { QcSrcType = Convert.ToByte(value); }
                catch (Exception exception) { throw new CyDecodingFailedException("qc_src_type", exception); }
            }
        }

        public string afc_src_caps
        {
            get { return CyUtility.ConvertToString(AfcSrcCap, true); }
            set
            {
                // Parsing into a local first means a failed conversion also leaves AfcSrcCap as it
                // was.
                byte[] caps;
                try { caps = CyUtility.ConvertToByteArray(value, true); }
                catch (Exception exception) { throw new CyDecodingFailedException("afc_src_caps", exception); }
                // Limited to 16 bytes because the packed block has room for exactly 16 bytes from
                // offset 8 to 23. An over-long value is refused and the stored one kept.
                if (caps.Length > 16) throw new SyriRelExceptionToBePopedUp(Properties.Resources.ErrorAfcSourceCapsInvalid);
                AfcSrcCap = caps;
            }
        }

        /// <summary>
        /// Packs into 24 bytes: byte 0 is 24, bytes 1-2 the two selections, byte 3 stays zero,
        /// bytes 4-5 AppleSrcId and QcSrcType, byte 7 the caps count and bytes 8 onward the caps.
        /// For example, three caps give byte 7 = 3, fill bytes 8-10 and leave bytes 11-23 zero.
        /// </summary>
        public byte[] byteArray
        {
            get
            {
                var byteArray = new byte[24];
                byteArray[0x0] = 24;
                byteArray[0x1] = SourceSetting;
                byteArray[0x2] = SinkSettings;
                byteArray[0x4] = AppleSrcId;
                byteArray[0x5] = QcSrcType;
                byteArray[0x6] = 0;
                byteArray[0x7] = (byte)AfcSrcCap.Length;
                // The copy needs AfcSrcCap to be at most 16 bytes to fit in the block, which is
                // the limit afc_src_caps enforces.
                if (AfcSrcCap.Length != 0) Buffer.BlockCopy(AfcSrcCap, 0, byteArray, 8, AfcSrcCap.Length);
                return byteArray;
            }
            // Takes the caps count from byte 7 and copies that many bytes from offset 8, so the
            // input must hold at least 8 plus that count bytes; bytes 0, 3 and 6 are not read.
            set
            {
                SourceSetting = value[0x1];
                SinkSettings = value[0x2];
                AppleSrcId = value[0x4];
                QcSrcType = value[0x5];
                AfcSrcCap = new byte[value[0x7]];
                if (AfcSrcCap.Length != 0) Buffer.BlockCopy(value, 8, AfcSrcCap, 0, AfcSrcCap.Length);
            }
        }
    }

    public class CyBatteryTableDb
    {
        public bool nodeExist;
        public ushort MaxVolt;
        public ushort CutoffVolt;
        public ushort DischrgEnVolt;
        public ushort MaxCur;

        public string max_volt
        {
            get { return MaxVolt.ToString(); }
            set
            {
                try { MaxVolt = Convert.ToUInt16(value); }
                catch (Exception exception) { throw new CyDecodingFailedException("max_volt", exception); }
            }
        }

        public string cutoff_volt
        {
            get { return CutoffVolt.ToString(); }
            set
            {
                try { CutoffVolt = Convert.ToUInt16(value); }
                catch (Exception exception) { throw new CyDecodingFailedException("cutoff_volt", exception); }
            }
        }


        public string dischg_en_volt
        {
            get { return DischrgEnVolt.ToString(); }
            set
            {
                try { DischrgEnVolt = Convert.ToUInt16(value); }
                catch (Exception exception) { throw new CyDecodingFailedException("dischg_en_volt", exception); }
            }
        }

        public string max_cur
        {
            get { return MaxCur.ToString(); }
            set
            {
                try { MaxCur = Convert.ToUInt16(value); }
                catch (Exception exception) { throw new CyDecodingFailedException("max_cur", exception); }
            }
        }

        /// <summary>
        /// Packs into 12 bytes: byte 0 is 12 and byte 1 stays zero. MaxVolt, CutoffVolt,
        /// DischrgEnVolt and MaxCur follow as 16-bit values at offsets 2, 4, 6 and 8, and bytes
        /// 10-11 stay zero.
        /// </summary>
        public byte[] byteArray
        {
            get
            {
                var byteArray = new byte[12];
                byteArray[0x0] = 12;
                Buffer.BlockCopy(BitConverter.GetBytes(MaxVolt), 0, byteArray, 2, 2);
                Buffer.BlockCopy(BitConverter.GetBytes(CutoffVolt), 0, byteArray, 4, 2);
                Buffer.BlockCopy(BitConverter.GetBytes(DischrgEnVolt), 0, byteArray, 6, 2);
                Buffer.BlockCopy(BitConverter.GetBytes(MaxCur), 0, byteArray, 8, 2);

                return byteArray;
            }
            // Reads back only offsets 2 to 9, so the input needs at least 10 bytes; byte 0 is
            // ignored.
            set
            {
                MaxVolt = BitConverter.ToUInt16(value, 2);
                CutoffVolt = BitConverter.ToUInt16(value, 4);
                DischrgEnVolt = BitConverter.ToUInt16(value, 6);
                MaxCur = BitConverter.ToUInt16(value, 8);
            }
        }
    }

    /// <summary>
    /// Five byte settings with text views only and no packed form; mode_supported uses hex text and
    /// the rest use decimal.
    /// </summary>
    public class CyDpInfoDb
    {
        public byte modeSupported;
        public byte muxControl;
        public byte modeTrigger;
        public byte Oper;
        public byte prefMode;

        public string mode_supported
        {
            get { return "0x" + modeSupported.ToString("X2"); }
            set
            {
                try { modeSupported = Convert.ToByte(value, 16); }
                catch (Exception exception) { throw new CyDecodingFailedException("mode_supported", exception); }
            }
        }

        public string mux_control
        {
            get { return muxControl.ToString(); }
            set
            {
                try { muxControl = Convert.ToByte(value); }
                catch (Exception exception) { throw new CyDecodingFailedException("mux_control", exception); }
            }
        }

        public string mode_trigger
        {
            get { return modeTrigger.ToString(); }
            set
            {
                try { modeTrigger = Convert.ToByte(value); }
                catch (Exception exception) { throw new CyDecodingFailedException("mode_trigger", exception); }
            }
        }

        public string oper
        {
            get { return Oper.ToString(); }
            set
            {
                try { Oper = Convert.ToByte(value); }
                catch (Exception exception) { throw new CyDecodingFailedException("oper", exception); }
            }
        }

        public string pref_mode
        {
            get { return prefMode.ToString(); }
            set
            {
                try { prefMode = Convert.ToByte(value); }
                catch (Exception exception) { throw new CyDecodingFailedException("pref_mode", exception); }
            }
        }
    }

    public class CyUserParameterDb
    {
        public bool nodeExist;
        /// <summary>
        /// The constructor allocates eight entries, one per parameter_N property, with parameter_1
        /// at index 0.
        /// </summary>
        public uint[] parameter;

        public CyUserParameterDb()
        {
            parameter = new uint[8];
        }

        /// <summary>
        /// Shown as eight hex digits with "0x", so 31 reads as "0x0000001F". These setters have no
        /// try block, so bad text raises FormatException or OverflowException from Convert
        /// directly, and null text stores 0.
        /// </summary>
        public string parameter_1
        {
            get { return "0x" + parameter[0].ToString("X8"); }
            set { parameter[0] = Convert.ToUInt32(value, 16); }
        }

        public string parameter_2
        {
            get { return "0x" + parameter[1].ToString("X8"); }
            set { parameter[1] = Convert.ToUInt32(value, 16); }
        }

        public string parameter_3
        {
            get { return "0x" + parameter[2].ToString("X8"); }
            set { parameter[2] = Convert.ToUInt32(value, 16); }
        }

        public string parameter_4
        {
            get { return "0x" + parameter[3].ToString("X8"); }
            set { parameter[3] = Convert.ToUInt32(value, 16); }
        }

        public string parameter_5
        {
            get { return "0x" + parameter[4].ToString("X8"); }
            set { parameter[4] = Convert.ToUInt32(value, 16); }
        }

        public string parameter_6
        {
            get { return "0x" + parameter[5].ToString("X8"); }
            set { parameter[5] = Convert.ToUInt32(value, 16); }
        }

        public string parameter_7
        {
            get { return "0x" + parameter[6].ToString("X8"); }
            set { parameter[6] = Convert.ToUInt32(value, 16); }
        }

        public string parameter_8
        {
            get { return "0x" + parameter[7].ToString("X8"); }
            set { parameter[7] = Convert.ToUInt32(value, 16); }
        }
    }

    public class CyPowerProtectionDb
    {
        public bool nodeExist;
        public CyProtectionGenTableDb vbusOvp;
        public CyUvpTableDb vbusUvp;
        public CyOcpTableDb vbusOcp;
        public CyProtectionGenTableDb vbusScp;
        public CyProtectionGenTableDb vconnOcp;
        public CyOtpTableDb otp;

        /// <summary>
        /// Builds every table up front, so protectionEn and protectionEnV0 can read their Enable
        /// fields at once.
        /// </summary>
        public CyPowerProtectionDb()
        {
            vbusOvp = new CyProtectionGenTableDb();
            vbusUvp = new CyUvpTableDb();
            vbusOcp = new CyOcpTableDb();
            vbusScp = new CyProtectionGenTableDb();
            vconnOcp = new CyProtectionGenTableDb();
            otp = new CyOtpTableDb();
        }

        /// <summary>
        /// Packs the Enable flags: bit 0 vbusOvp, bit 1 vbusOcp, bit 2 vbusUvp, bit 3 vbusScp, bit
        /// 4 vconnOcp, bit 5 otp. For example, writing 0x25 (100101) enables vbusOvp, vbusUvp and
        /// otp and clears the rest. The getter does not mask, so an Enable above 1 spills into
        /// higher bits.
        /// </summary>
        public byte protectionEn
        {
            get
            {
                return (byte)(vbusOvp.Enable | vbusOcp.Enable << 1 | vbusUvp.Enable << 2 |
                              vbusScp.Enable << 3 | vconnOcp.Enable << 4 | otp.Enable << 5);
            }
            // Bits 6-7 of the written value are ignored, and setting vbusOcp.Enable here leaves
            // its m_type unchanged.
            set
            {
                vbusOvp.Enable = (byte)(value & 0b0000_0001);
                vbusOcp.Enable = (byte)((value >> 0x1) & 0b0000_0001);
                vbusUvp.Enable = (byte)((value >> 0x2) & 0b0000_0001);
                vbusScp.Enable = (byte)((value >> 0x3) & 0b0000_0001);
                vconnOcp.Enable = (byte)((value >> 0x4) & 0b0000_0001);
                otp.Enable = (byte)((value >> 0x5) & 0b0000_0001);
            }
        }

        /// <summary>
        /// Hex text view of protectionEnV0, formatted with "X" and so without zero padding, as in
        /// "0x1A" or "0x5".
        /// </summary>
        public string protection_enable_v0
        {
            get { return "0x" + protectionEnV0.ToString("X"); }
            set
            {
                try { protectionEnV0 = Convert.ToByte(value, 16); }
                catch (Exception exception) { throw new CyDecodingFailedException("protection_enable_v0", exception); }
            }
        }

        /// <summary>
        /// Another layout over the same fields: bits 0-1 vbusOcp.Type, bit 2 vbusOvp, bit 3 vbusUvp
        /// and bit 4 otp; vbusScp and vconnOcp are left out. For example, 0x1A (11010) sets Type 2,
        /// which enables vbusOcp, turns vbusOvp off and turns vbusUvp and otp on.
        /// </summary>
        public byte protectionEnV0
        {
            get
            {
                return (byte)(vbusOcp.Type | vbusOvp.Enable << 2 | vbusUvp.Enable << 3 | otp.Enable << 4);
            }
            // Shares fields with protectionEn, so whichever of the two is written last decides the
            // Enable flags they both cover.
            set
            {
                vbusOcp.Type = (byte)(value & 0b11);
                vbusOvp.Enable = (byte)((value >> 0x2) & 0b1);
                vbusUvp.Enable = (byte)((value >> 0x3) & 0b1);
                otp.Enable = (byte)((value >> 0x4) & 0b1);
            }
        }
    }

    public class CyProtectionGenTableDb
    {
        public bool nodeExist;
        public byte Enable;
        public byte Threshold;
        public byte DebouncePeriod;
        public byte RetryCount;

        public string enable
        {
            get { return Enable.ToString(); }
            set
            {
                try { Enable = Convert.ToByte(value); }
                catch (Exception exception) { throw new CyDecodingFailedException("enable", exception); }
            }
        }

        public string threshold
        {
            get { return Threshold.ToString(); }
            set
            {
                try { Threshold = Convert.ToByte(value); }
                catch (Exception exception) { throw new CyDecodingFailedException("threshold", exception); }
            }
        }

        public string debounce
        {
            get { return DebouncePeriod.ToString(); }
            set
            {
                try { DebouncePeriod = Convert.ToByte(value); }
                catch (Exception exception) { throw new CyDecodingFailedException("debounce", exception); }
            }
        }

        public string retry
        {
            get { return RetryCount.ToString(); }
            set
            {
                try { RetryCount = Convert.ToByte(value); }
                catch (Exception exception) { throw new CyDecodingFailedException("retry", exception); }
            }
        }

        /// <summary>
        /// Packs as 4 bytes: the length 4, then Threshold, DebouncePeriod and RetryCount. Enable is
        /// not in this block and is carried by the CyPowerProtectionDb masks instead.
        /// </summary>
        public virtual byte[] byteArray
        {
            get { return new byte[] { 0x04, Threshold, DebouncePeriod, RetryCount }; }
            // Marks the node as present and reads bytes 1-3, so the input needs at least 4 bytes;
            // byte 0 is ignored.
            set
            {
                nodeExist = true;
                Threshold = value[0x1];
                DebouncePeriod = value[0x2];
                RetryCount = value[0x3];
            }
        }
    }

    public class CyOcpTableDb : CyProtectionGenTableDb
    {
        /// <summary>
        /// Kept apart from Enable so that Type can report 0 while the table is disabled without
        /// losing the stored type.
        /// </summary>
        public byte m_type;
        public byte Offtime;
        public byte SamplePeriod;
        public byte Threshold2;
        public byte DebouncePeriod2;
        public byte SampleCount;

        /// <summary>
        /// Reading gives 0 while Enable is 0, whatever m_type holds. Writing 0 disables the table
        /// and stores 2 in m_type; any other value enables it and stores that value, so writing 3
        /// makes Enable 1 and Type 3.
        /// </summary>
        public byte Type
        {
            get
            {
                if (Enable == 0) return 0;
                return m_type;
            }
            set
            {
                if (value == 0)
                {
                    Enable = 0;
                    m_type = 2;
                }
                else
                {
                    Enable = 1;
                    m_type = value;
                }
            }
        }
        

        public string offtime
        {
            get { return Offtime.ToString(); }
            set
            {
                try { Offtime = Convert.ToByte(value); }
                catch (Exception exception) { throw new CyDecodingFailedException("offtime", exception); }
            }
        }

        public string sample_period
        {
            get { return SamplePeriod.ToString(); }
            set
            {
                try { SamplePeriod = Convert.ToByte(value); }
                catch (Exception exception) { throw new CyDecodingFailedException("sample_period", exception); }
            }
        }

        public string sample_count
        {
            get { return SampleCount.ToString(); }
            set
            {
                try { SampleCount = Convert.ToByte(value); }
                catch (Exception exception) { throw new CyDecodingFailedException("sample_count", exception); }
            }
        }

        public string threshold2
        {
            get { return Threshold2.ToString(); }
            set
            {
                try { Threshold2 = Convert.ToByte(value); }
                catch (Exception exception) { throw new CyDecodingFailedException("threshold2", exception); }
            }
        }

        public string debounce2
        {
            get { return DebouncePeriod2.ToString(); }
            set
            {
                try { DebouncePeriod2 = Convert.ToByte(value); }
                catch (Exception exception) { throw new CyDecodingFailedException("debounce2", exception); }
            }
        }

         /// <summary>
         /// Extends the base 4-byte block to 8: byte 0 becomes 8, bytes 4-5 take Threshold2 and
         /// DebouncePeriod2, and bytes 6-7 stay zero. Offtime, SamplePeriod and SampleCount are not
         /// packed.
         /// </summary>
         public override byte[] byteArray
        {
            get
            {
                var byteArray = base.byteArray;
                Array.Resize(ref byteArray, 8);
                byteArray[0x0] = 8;
                byteArray[0x4] = Threshold2;
                byteArray[0x5] = DebouncePeriod2;
                return byteArray;
            }
            // Reads bytes 4-5, then lets the base setter read bytes 1-3 and set nodeExist, so the
            // input needs at least 6 bytes.
            set
            {
                Threshold2 = value[0x4];
                DebouncePeriod2 = value[0x5];
                base.byteArray = value;
            }
        }
    }

    public class CyUvpTableDb : CyProtectionGenTableDb
    {
        /// <summary>
        /// Has only a text view; the class keeps the base 4-byte byteArray, so TimerPeriod is not
        /// packed.
        /// </summary>
        public byte TimerPeriod;

        public string timer_period
        {
            get { return TimerPeriod.ToString(); }
            set
            {
                try { TimerPeriod = Convert.ToByte(value); }
                catch (Exception exception) { throw new CyDecodingFailedException("timer_period", exception); }
            }
        }
    }
}
