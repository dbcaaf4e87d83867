/*
 * Holds one OTP table's settings as typed fields and exposes each one two ways: as decimal text,
 * and as a packed 12-byte block. Each text setter parses with Convert and wraps any parse or range
 * failure in a CyDecodingFailedException named after that property, so a bad value such as "300"
 * for a byte field reports which field failed. Only the byteArray setter marks the node as present
 * through nodeExist; the text setters leave that flag as it is.
 */
using SyriRel.Utils;
using System;
using System.Text;

namespace SyriRel.DOMObjects
{
    public class CyOtpTableDb
    {
        #region Data Members

        /// <summary>
        /// Only the byteArray setter changes this flag, so it stays false for an object filled only
        /// through the text properties.
        /// </summary>
        public bool nodeExist;

        /// <summary>
        /// Enable, SamplePeriod, SampleCount, Offtime and RetryCount are reachable only through
        /// their text properties; the byteArray block neither writes nor reads them.
        /// </summary>
        public byte Enable;
        public byte ThermistorType;
        /// <summary>
        /// The three 16-bit fields each take two bytes in the block, and their text setters accept
        /// 0 to 65535.
        /// </summary>
        public UInt16 CutoffVolt;
        public UInt16 RestartVolt;
        public UInt16 DebouncePeriod;
        public byte PollPeriod;
        public byte SamplePeriod;
        public byte SampleCount;
        public byte Offtime;
        public byte RetryCount;

        #endregion

        #region Properties to access data members

        public String enable
        {
            get { return Enable.ToString(); }
            set
            {
                try
                {
                    // Convert.ToByte parses decimal text in the current culture; a value outside 0
                    // to 255, for example "256", raises an overflow that the catch turns into this
                    // field's decoding error.
                    Enable = System.Convert.ToByte(value);
                }
                catch (Exception ex)
                {
                    throw new SyriRel.Utils.CyDecodingFailedException("enable", ex);
                }
            }
        }

        // Thermistor type
        public String therm_type
        {
            get { return ThermistorType.ToString(); }
            set
            {
                try
                {
                    ThermistorType = System.Convert.ToByte(value);
                }
                catch (Exception ex)
                {
                    throw new SyriRel.Utils.CyDecodingFailedException("therm_type", ex);
                }
            }
        }

        // Cutoff voltage
        public String cutoff_volt
        {
            get { return CutoffVolt.ToString(); }
            set
            {
                try
                {
                    // Parsed as 16-bit, so "65535" is kept while "65536" fails and is reported as
                    // cutoff_volt.
                    CutoffVolt = System.Convert.ToUInt16(value);
                }
                catch (Exception ex)
                {
                    throw new SyriRel.Utils.CyDecodingFailedException("cutoff_volt", ex);
                }
            }
        }

        // Restart voltage
        public String restart_volt
        {
            get { return RestartVolt.ToString(); }
            set
            {
                try
                {
                    RestartVolt = System.Convert.ToUInt16(value);
                }
                catch (Exception ex)
                {
                    throw new SyriRel.Utils.CyDecodingFailedException("restart_volt", ex);
                }
            }
        }

        // Debounce period
        public String debounce
        {
            get { return DebouncePeriod.ToString(); }
            set
            {
                try
                {
                    DebouncePeriod = System.Convert.ToUInt16(value);
                }
                catch (Exception ex)
                {
                    throw new SyriRel.Utils.CyDecodingFailedException("debounce", ex);
                }
            }
        }

        // Poll period
        public String poll_interval
        {
            get { return PollPeriod.ToString(); }
            set
            {
                try
                {
                    PollPeriod = System.Convert.ToByte(value);
                }
                catch (Exception ex)
                {
                    throw new SyriRel.Utils.CyDecodingFailedException("poll_interval", ex);
                }
            }
        }

        public String sample_period
        {
            get { return SamplePeriod.ToString(); }
            set
            {
                try
                {
                    SamplePeriod = System.Convert.ToByte(value);
                }
                catch (Exception ex)
                {
                    throw new SyriRel.Utils.CyDecodingFailedException("sample_period", ex);
                }
            }
        }

        public String sample_count
        {
            get { return SampleCount.ToString(); }
            set
            {
                try
                {
                    SampleCount = System.Convert.ToByte(value);
                }
                catch (Exception ex)
                {
                    throw new SyriRel.Utils.CyDecodingFailedException("sample_count", ex);
                }
            }
        }

        public String offtime
        {
            get { return Offtime.ToString(); }
            set
            {
                try
                {
                    Offtime = System.Convert.ToByte(value);
                }
                catch (Exception ex)
                {
                    throw new SyriRel.Utils.CyDecodingFailedException("offtime", ex);
                }
            }
        }

        public String retry
        {
            get { return RetryCount.ToString(); }
            set
            {
                try
                {
                    RetryCount = System.Convert.ToByte(value);
                }
                catch (Exception ex)
                {
                    throw new SyriRel.Utils.CyDecodingFailedException("retry", ex);
                }
            }
        }

        /// <summary>
        /// Packs the fields into this layout: byte 0 the length 12, byte 1 ThermistorType, bytes
        /// 2-3 CutoffVolt, 4-5 RestartVolt, 6-7 DebouncePeriod, byte 8 PollPeriod; bytes 9 to 11
        /// stay zero.
        /// </summary>
        public Byte[] byteArray
        {
            get
            {
                // index 0 is OTP table lenth
                Byte[] block = new Byte[0x0c];

                block[0] = 12;
                block[1] = ThermistorType;
                // BitConverter uses the host's byte order, which is little-endian on common .NET
                // platforms, so CutoffVolt 3300 (0x0CE4) is stored as E4 at index 2 and 0C at
                // index 3.
                System.Buffer.BlockCopy(BitConverter.GetBytes(CutoffVolt), 0, block, 2, 2);
                System.Buffer.BlockCopy(BitConverter.GetBytes(RestartVolt), 0, block, 2 + 2, 2);
                // DebouncePeriod is 16 bits wide here, as in its text setter.
                System.Buffer.BlockCopy(BitConverter.GetBytes(DebouncePeriod), 0, block, 2 + 2 + 2, 2);
                block[2 + 2 + 2 + 2] = PollPeriod;

                return block;
            }
            // Reads back the same offsets. Byte 0 is not read, and the array must hold at least 9
            // bytes or BitConverter or the index at 8 throws.
            set
            {
                // The flag is set before any field is read, so it is already true if a later read
                // throws on a short array.
                nodeExist = true;
                ThermistorType = value[1];
                CutoffVolt = BitConverter.ToUInt16(value, 2);
                RestartVolt = BitConverter.ToUInt16(value, 4);
                DebouncePeriod = BitConverter.ToUInt16(value, 6);
                PollPeriod = value[8];
            }
        }
        #endregion
    }
}
