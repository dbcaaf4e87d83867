/*
 * Holds the configuration of one port as public numeric fields, each exposed again through a
 * string property that formats the value as text and parses text back. Any conversion failure is
 * wrapped in CyDecodingFailedException with a label. Most properties are decimal, while the two
 * PDO masks and rp_supported use hexadecimal with a "0x" prefix. srcExtPwr, snkExtPwr and
 * swapResponses are bit views over other fields, and the PDO and sink current lists go through
 * CyUtility array conversions with count checks. Setting sink_min_max_current rewrites
 * sinkGiveBack and minOpCurPower and compares against sinkPdo, so sink_pdo should be set before
 * it.
 */
using System;
using SyriRel.Utils;
using SyriRel.DOMObjects.Properties;

namespace SyriRel.DOMObjects
{
    public class CyPortInfoDb
    {
        public ushort pid;
        public byte portRole;
        public byte dfltPortRole;
        public byte curLevel;
        public byte isSrcBat;
        public byte isSnkBat;
        /// <summary>
        /// Overwritten from bit 15 of the first sinkMinMaxCurrent entry whenever
        /// sink_min_max_current is given a non-empty list.
        /// </summary>
        public byte sinkGiveBack;
        /// <summary>
        /// Overwritten from bits 0-14 of the first sinkMinMaxCurrent entry by sink_min_max_current,
        /// so after that it holds at most 0x7FFF (32767).
        /// </summary>
        public ushort minOpCurPower;
        public byte sinkUsbSuspend;
        public byte sinkUsbComm;
        public byte rpRdToggle;
        /// <summary>
        /// Bit 7 is also read and set through srcExtPwr; the lower bits are reachable only through
        /// this byte or default_src_pdo_mask.
        /// </summary>
        public byte defaultSrcPdoMask;
        public byte defaultSinkPdoMask;
        public byte rpSupported;
        public byte usbPdSupported;
        public byte trySrcEn;
        public byte cableDiscEn;
        public byte deadBatEn;
        public byte errRecovEn;
        public byte portDisable;
        public byte frsEnable;
        /// <summary>
        /// The three swap responses are 2-bit values that swapResponses packs into one byte.
        /// </summary>
        public byte drSwapResponse;
        public byte prSwapResponse;
        public byte vconnSwapResponse;
        /// <summary>
        /// Null until assigned; the src_pdo and sink_pdo setters refuse lists of more than 7
        /// entries.
        /// </summary>
        public uint[] srcPdo;
        public uint[] sinkPdo;
        /// <summary>
        /// Must end up with as many entries as sinkPdo; its first entry also carries the give-back
        /// flag and the minimum current.
        /// </summary>
        public ushort[] sinkMinMaxCurrent;
        public ushort vconnOcpThresh;
        public ushort ecInitDone;

        /// <summary>
        /// Every field starts at zero except usbPdSupported, which defaults to 1.
        /// </summary>
        public CyPortInfoDb()
        {
            usbPdSupported = 1;
        }

        /// <summary>
        /// Decimal text view of portRole. Convert.ToByte returns 0 for a null string and throws for
        /// text outside 0-255, such as "300", which is rethrown as CyDecodingFailedException; the
        /// other decimal byte properties below follow the same rule.
        /// </summary>
        public string port_role
        {
            get { return portRole.ToString(); }
            set
            {
                try { portRole = Convert.ToByte(value); }
                catch (Exception exception) { throw new CyDecodingFailedException("port role", exception); }
            }
        }

        public string dflt_port_role
        {
            get { return dfltPortRole.ToString(); }
            set
            {
                try { dfltPortRole = Convert.ToByte(value); }
                catch (Exception exception) { throw new CyDecodingFailedException("dflt port role", exception); }
            }
        }

        public string cur_level
        {
            get { return curLevel.ToString(); }
            set
            {
                try { curLevel = Convert.ToByte(value); }
                catch (Exception exception) { throw new CyDecodingFailedException("cur level", exception); }
            }
        }

        public string is_src_bat
        {
            get { return isSrcBat.ToString(); }
            set
            {
                try { isSrcBat = Convert.ToByte(value); }
                catch (Exception exception) { throw new CyDecodingFailedException("is src bat", exception); }
            }
        }

        public string is_snk_bat
        {
            get { return isSnkBat.ToString(); }
            set
            {
                try { isSnkBat = Convert.ToByte(value); }
                catch (Exception exception) { throw new CyDecodingFailedException("is snk bat", exception); }
            }
        }

        public string sink_give_back
        {
            get { return sinkGiveBack.ToString(); }
            set
            {
                try { sinkGiveBack = Convert.ToByte(value); }
                catch (Exception exception) { throw new CyDecodingFailedException("snk give back", exception); }
            }
        }

        /// <summary>
        /// Parsed as a 16-bit value, so decimal text up to 65535 is accepted.
        /// </summary>
        public string min_op_cur_power
        {
            get { return minOpCurPower.ToString(); }
            set
            {
                try { minOpCurPower = Convert.ToUInt16(value); }
                catch (Exception exception) { throw new CyDecodingFailedException("min op cur power", exception); }
            }
        }

        public string sink_usb_suspend
        {
            get { return sinkUsbSuspend.ToString(); }
            set
            {
                try { sinkUsbSuspend = Convert.ToByte(value); }
                catch (Exception exception) { throw new CyDecodingFailedException("sink usb suspend", exception); }
            }
        }

        public string sink_usb_comm
        {
            get { return sinkUsbComm.ToString(); }
            set
            {
                try { sinkUsbComm = Convert.ToByte(value); }
                catch (Exception exception) { throw new CyDecodingFailedException("sink usb comm", exception); }
            }
        }

        public string rp_rd_toggle
        {
            get { return rpRdToggle.ToString(); }
            set
            {
                try { rpRdToggle = Convert.ToByte(value); }
                catch (Exception exception) { throw new CyDecodingFailedException("rp rd toggle", exception); }
            }
        }

        public string default_src_pdo_mask
        {
            // Written as two uppercase hex digits, so 133 reads as "0x85"; the setter parses base
            // 16, which accepts that "0x" prefix, so the text round-trips.
            get { return "0x" + defaultSrcPdoMask.ToString("X2"); }
            set
            {
                try { defaultSrcPdoMask = Convert.ToByte(value, 16); }
                catch (Exception exception) { throw new CyDecodingFailedException("default src pdo mask", exception); }
            }
        }

        /// <summary>
        /// Reads bit 7 of defaultSrcPdoMask, so a mask of 0x85 gives 1. The setter sets that bit
        /// only when given 1; any other value leaves the mask unchanged, so the bit cannot be
        /// cleared through this property.
        /// </summary>
        public byte srcExtPwr
        {
            get { return (byte)((defaultSrcPdoMask & 0b1000_0000) >> 7); }
            set { if (value == 1) defaultSrcPdoMask |= 0x80; }
        }

        public string default_sink_pdo_mask
        {
            get { return "0x" + defaultSinkPdoMask.ToString("X2"); }
            set
            {
                try { defaultSinkPdoMask = Convert.ToByte(value, 16); }
                catch (Exception exception) { throw new CyDecodingFailedException("default sink pdo mask", exception); }
            }
        }

        /// <summary>
        /// Same bit 7 view as srcExtPwr, over defaultSinkPdoMask.
        /// </summary>
        public byte snkExtPwr
        {
            get { return (byte)((defaultSinkPdoMask & 0b1000_0000) >> 7); }
            set { if (value == 1) defaultSinkPdoMask |= 0x80; }
        }

        public string rp_supported
        {
            get { return "0x" + rpSupported.ToString("X2"); }
            set
            {
                try { rpSupported = Convert.ToByte(value, 16); }
                catch (Exception exception) { throw new CyDecodingFailedException("rp supported", exception); }
            }
        }

        /// <summary>
        /// Reads 1 from the constructor default until text sets it.
        /// </summary>
        public string usbpd_supported
        {
            get { return usbPdSupported.ToString(); }
            set
            {
                try { usbPdSupported = Convert.ToByte(value); }
                catch (Exception exception) { throw new CyDecodingFailedException("usb pd supported", exception); }
            }
        }

        public string try_src_en
        {
            get { return trySrcEn.ToString(); }
            set
            {
                try { trySrcEn = Convert.ToByte(value); }
                catch (Exception exception) { throw new CyDecodingFailedException("try src en", exception); }
            }
        }

        public string cable_disc_en
        {
            get { return cableDiscEn.ToString(); }
            set
            {
                try { cableDiscEn = Convert.ToByte(value); }
                catch (Exception exception) { throw new CyDecodingFailedException("cable disc en", exception); }
            }
        }

        public string dead_bat_en
        {
            get { return deadBatEn.ToString(); }
            set
            {
                try { deadBatEn = Convert.ToByte(value); }
                catch (Exception exception) { throw new CyDecodingFailedException("dead bat en", exception); }
            }
        }

        public string err_recov_en
        {
            get { return errRecovEn.ToString(); }
            set
            {
                try { errRecovEn = Convert.ToByte(value); }
                catch (Exception exception) { throw new CyDecodingFailedException("err recov en", exception); }
            }
        }

        public string dr_swap_response
        {
            get { return drSwapResponse.ToString(); }
            set
            {
                try { drSwapResponse = Convert.ToByte(value); }
                catch (Exception exception) { throw new CyDecodingFailedException("dr swap response", exception); }
            }
        }

        public string pr_swap_response
        {
            get { return prSwapResponse.ToString(); }
            set
            {
                try { prSwapResponse = Convert.ToByte(value); }
                catch (Exception exception) { throw new CyDecodingFailedException("pr swap response", exception); }
            }
        }

        public string vconn_swap_response
        {
            get { return vconnSwapResponse.ToString(); }
            set
            {
                try { vconnSwapResponse = Convert.ToByte(value); }
                catch (Exception exception) { throw new CyDecodingFailedException("vconn swap response", exception); }
            }
        }

        /// <summary>
        /// Packs drSwapResponse into bits 0-1, prSwapResponse into bits 2-3 and vconnSwapResponse
        /// into bits 4-5, so 1, 2 and 3 give 1 | 8 | 48 = 0x39. The setter masks each field to two
        /// bits, but the getter does not, so a field above 3 overlaps the next field's bits.
        /// </summary>
        public byte swapResponses
        {
            get { return (byte)(drSwapResponse | prSwapResponse << 2 | vconnSwapResponse << 4); }
            set
            {
                drSwapResponse = (byte)(value & 0b0000_0011);
                prSwapResponse = (byte)((value >> 2) & 0b0000_0011);
                vconnSwapResponse = (byte)((value >> 4) & 0b0000_0011);
            }
        }

        /// <summary>
        /// The text is converted with CyUtility and the array is stored before its count is
        /// checked, so text with more than 7 entries is already in srcPdo when the exception is
        /// raised.
        /// </summary>
        public string src_pdo
        {
            get { return CyUtility.ConvertToString(srcPdo); }
            set
            {
                try { srcPdo = CyUtility.ConvertTo1dDoubleArray(value); }
                catch (Exception exception) { throw new CyDecodingFailedException("source pdo", exception); }
                if (srcPdo.Length > 7) throw new SyriRelExceptionToBePopedUp(Resources.ErrorSourcePdoInvalid);
            }
        }

        /// <summary>
        /// Same conversion and 7-entry limit as src_pdo, applied to sinkPdo.
        /// </summary>
        public string sink_pdo
        {
            get { return CyUtility.ConvertToString(sinkPdo); }
            set
            {
                try { sinkPdo = CyUtility.ConvertTo1dDoubleArray(value); }
                catch (Exception exception) { throw new CyDecodingFailedException("sink pdo", exception); }
                if (sinkPdo.Length > 7) throw new SyriRelExceptionToBePopedUp(Resources.ErrorSinkPdoInvalid);
            }
        }

        /// <summary>
        /// Parses the list, derives sinkGiveBack and minOpCurPower from its first entry when the
        /// list is not empty, then requires its count to match sinkPdo's.
        /// </summary>
        public string sink_min_max_current
        {
            get { return CyUtility.ConvertToString(sinkMinMaxCurrent); }
            set
            {
                try
                {
                    sinkMinMaxCurrent = CyUtility.ConvertToShortArray(value);
                    if (sinkMinMaxCurrent.Length != 0)
                    {
                        // Bit 15 of the first entry is the give-back flag and bits 0-14 the
                        // current; for example, 0x80C8 gives the flag and 200.
                        sinkGiveBack = (byte)(sinkMinMaxCurrent[0] >> 15);
                        minOpCurPower = (ushort)(sinkMinMaxCurrent[0] & 0x7FFF);
                    }
                }
                catch (Exception exception) { throw new CyDecodingFailedException("sink mim max current", exception); }
                // Runs after the new list and the derived fields are stored and reads sinkPdo, so
                // sink_pdo must already hold the matching list.
                if (sinkMinMaxCurrent.Length != sinkPdo.Length) throw new SyriRelExceptionToBePopedUp(Resources.ErrorDiffSizeSinkPdoAndMinMaxCur);
            }
        }

        public string port_disable
        {
            get { return portDisable.ToString(); }
            set
            {
                try { portDisable = Convert.ToByte(value); }
                catch (Exception exception) { throw new CyDecodingFailedException("port disable", exception); }
            }
        }

        public string frs_enable
        {
            get { return frsEnable.ToString(); }
            set
            {
                try { frsEnable = Convert.ToByte(value); }
                catch (Exception exception) { throw new CyDecodingFailedException("", exception); }
            }
        }

        public string vconn_ocp_threshold
        {
            get { return vconnOcpThresh.ToString(); }
            set
            {
                // Accepts decimal text from 0 to 65535.
                try { vconnOcpThresh = Convert.ToUInt16(value); }
                catch (Exception exception) { throw new CyDecodingFailedException("", exception); }
            }
        }

        public string ec_init_done
        {
            get { return ecInitDone.ToString(); }
            set
            {
                try { ecInitDone = Convert.ToUInt16(value); }
                catch (Exception exception) { throw new CyDecodingFailedException("ec_init_done", exception); }
            }
        }
    }
}
