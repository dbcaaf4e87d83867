/*
 * Keeps a device's Discover Identity, Discover SVIDs and Discover Modes responses as jagged arrays
 * of 32-bit VDOs, one inner array per group, plus a source_cap_extended byte block. Each response
 * can be set and read as text through CyUtility, or as bytes in which every group has a 4-byte
 * length header. Single fields such as VID, PID, the header bytes, cert and cable VDO read from
 * and write into the first identity group. didPresent tracks whether that response holds a single
 * usable group.
 */
using SyriRel.DOMObjects.Properties;
using SyriRel.Utils;
using System;
using System.Text;

namespace SyriRel.DOMObjects
{
    public class CyVdmInfoDb
    {
        #region Data Members

        public UInt32[] [] discoverIdResponse;
        public UInt32[] [] discoverSvidResponse;
        public UInt32[] [] discoverModeResponse;
        public byte[] scedbResponse;
        public bool didPresent;

        #endregion
        /// <summary>
        /// Every response starts empty rather than null, so the text and byte getters see zero
        /// groups instead of failing on null.
        /// </summary>
        public CyVdmInfoDb()
        {
            scedbResponse = new byte[0];

            discoverIdResponse = new UInt32[0][];
            discoverSvidResponse = new UInt32[0][];
            discoverModeResponse = new UInt32[0][];
        }

        #region Properties to handle responses in 4CC format
        public String discover_id_response
        {
            get { return CyUtility.ConvertToString(discoverIdResponse); }
            set {
                // didPresent is raised only after parsing succeeds; a failed parse leaves the old
                // groups and the old flag in place.
                try
                {
                    discoverIdResponse = CyUtility.ConvertTo2dDoubleArray(value);
                    didPresent = true;
                }
                catch (Exception ex)
                {
                    throw new SyriRel.Utils.CyDecodingFailedException("DID response", ex);
                }

                // Zero groups or more than one group clear didPresent without an error. Only a
                // single group is size-checked, and when that check throws, the new groups and the
                // true flag are already stored.
                if (discoverIdResponse.Length != 1)
                {
                    didPresent = false;
                }
                else
                {
                    // DiscoverId response shall have minimum of 4 vdos
                    // in case of USB host, it shall have total of 5 vdos
                    if (discoverIdResponse[0].Length < 4 || discoverIdResponse[0].Length > 5)
                    {
                        throw new SyriRelExceptionToBePopedUp(Resources.ErrorDidResponseInvalid);
                    }
                }
            }
        }

        /// <summary>
        /// Same rules as discover_id_response, but the bytes go through ReadResponseFromByteArray,
        /// and any exception from it reaches the caller unwrapped.
        /// </summary>
        public Byte[] didResp
        {
            get { return ConvertResponseToByteArray(discoverIdResponse); }
            set { discoverIdResponse = ReadResponseFromByteArray(value);
                didPresent = true;
                if (discoverIdResponse.Length != 1)
                {
                    didPresent = false;
                }
                else
                {
                    if (discoverIdResponse[0].Length < 4 || discoverIdResponse[0].Length > 5)
                    {
                        throw new SyriRelExceptionToBePopedUp(Resources.ErrorDidResponseInvalid);
                    }
                }
            }
        }

        public String discover_svid_response
        {
            get { return CyUtility.ConvertToString(discoverSvidResponse); }
            set
            {
                try
                {
                    discoverSvidResponse = CyUtility.ConvertTo2dDoubleArray(value);
                }
                catch (Exception ex)
                {
                    throw new SyriRel.Utils.CyDecodingFailedException("SVID response", ex);
                }
            }
        }

        public Byte[] svidResp
        {
            get { return ConvertResponseToByteArray(discoverSvidResponse); }
            // The SVID and mode responses are stored with no group-count or size check.
            set { discoverSvidResponse = ReadResponseFromByteArray(value); }
        }

        public String discover_mode_response
        {
            get { return CyUtility.ConvertToString(discoverModeResponse); }
            set
            {
                try
                {
                    discoverModeResponse = CyUtility.ConvertTo2dDoubleArray(value);
                }
                catch (Exception ex)
                {
                    throw new SyriRel.Utils.CyDecodingFailedException("DMODE response", ex);
                }
            }
        }

        public Byte[] modeResp
        {
            get { return ConvertResponseToByteArray(discoverModeResponse); }
            set { discoverModeResponse = ReadResponseFromByteArray(value); }
        }

        public String source_cap_extended
        {
            get { return CyUtility.ConvertToString(scedbResponse, true); }
            set
            {
                try
                {
                    scedbResponse = CyUtility.ConvertToByteArray(value, true);
                }
                catch (Exception ex)
                {
                    throw new SyriRel.Utils.CyDecodingFailedException("SCEDB response", ex);
                }
                // Accepts 0, 23 or 24 bytes; for any other length the pop-up error is raised after
                // scedbResponse already holds the decoded bytes.
                if (scedbResponse.Length != 23 && scedbResponse.Length != 0 && scedbResponse.Length != 24)
                {
                    throw new SyriRelExceptionToBePopedUp(Resources.ErrorScedbInvalid);
                }

                // each entry of SCEDB is 24 bytes. pad extra byte even if it is 23
                if (scedbResponse.Length != 0)
                {
                    // Array.Resize pads with zero, so a 23-byte entry gets 0x00 at index 23, while
                    // an empty value stays empty.
                    Array.Resize(ref scedbResponse, 24);
                }
            }
        }

        /// <summary>
        /// Emits each group as a 4-byte header followed by its VDOs. The first two header bytes
        /// hold the group's total length, header included; the next two are zero. For a 5-VDO group
        /// the length is (5 + 1) * 4 = 24, written as 18 00, and the buffer grows by 24 bytes. An
        /// empty outer array gives an empty buffer.
        /// </summary>
        private Byte[] ConvertResponseToByteArray(UInt32[] [] data)
        {
            Byte[] byteBuffer = new Byte[0];

            int cnt = 0;
            for (int idx = 0; idx < data.Length; ++idx)
            {
                ushort vdoTlen = (ushort)((data[idx].Length + 1) * 4);
                // The buffer is resized once per group to its exact new size, so after the loop
                // its length is the sum of all group lengths.
                Array.Resize(ref byteBuffer, cnt + vdoTlen);
                System.Buffer.BlockCopy(BitConverter.GetBytes(vdoTlen), 0, byteBuffer, cnt, 2);
                cnt += 2;
                System.Buffer.BlockCopy(BitConverter.GetBytes((short)0), 0, byteBuffer, cnt, 2);
                cnt += 2;

                for (int i = 0; i < data[idx].Length; ++i)
                {
                    System.Buffer.BlockCopy(BitConverter.GetBytes(data[idx][i]), 0, byteBuffer, cnt, 4);
                    cnt += 4;
                }
            }

            return byteBuffer;
        }

        /// <summary>
        /// Reverses ConvertResponseToByteArray: reads a 2-byte length, skips the 4-byte header,
        /// copies the remaining bytes into a new group, and repeats until pos reaches the end. A
        /// header whose length is 4, as written for an empty group, adds no entry, so empty groups
        /// do not survive a round trip. Example: 18 00 00 00 followed by 20 bytes gives one group
        /// of 5 VDOs.
        /// </summary>
        private UInt32[] [] ReadResponseFromByteArray(Byte[] data)
        {
            UInt32 [] [] groups = new UInt32[0] [];
            int pos = 0;
            int groupCount = 0;
            for (int idx = 0; pos < data.Length; ++idx)
            {
                UInt16 tlen = BitConverter.ToUInt16(data, pos);
                pos += 4;
                tlen -= 4;  // reduce vdosheader len

                // if tlen is zero don't make any entry
                if (tlen != 0)
                {
                    Array.Resize(ref groups, groupCount + 1);
                    groups[groupCount] = new UInt32 [tlen / 4];
                    // BlockCopy counts bytes, so tlen bytes fill exactly tlen / 4 UInt32 entries.
                    System.Buffer.BlockCopy(data, pos, groups[groupCount], 0, tlen);
                    pos += tlen;
                    groupCount++;
                }
            }

            return groups;
        }

        /// <summary>
        /// VID is the low 16 bits of VDO 1 of the first group. Any failure to reach it, such as no
        /// group or a group shorter than 2, yields 0, so 0 also stands for absent.
        /// </summary>
        public UInt16 Vid
        {
            get
            {
                try
                {
                    return (UInt16)(discoverIdResponse[0][1] & 0xFFFFu);
                }
                catch (Exception ex)
                {
                    return 0;
                }
            }
            set
            {
                // The setters create a 5-VDO group on demand, so the first field that is set also
                // creates the response, also when it is present but has no groups.
                if (discoverIdResponse == null || discoverIdResponse.Length == 0)
                {
                    discoverIdResponse = new uint[1][];
                }
                if (discoverIdResponse[0] == null)
                {
                    discoverIdResponse[0] = new uint[5];
                }
                // Only the field's own bits are replaced; the rest of the VDO is kept.
                discoverIdResponse[0][1] = (discoverIdResponse[0][1] & 0xFFFF0000u) | value;
                didPresent = true;
            }
        }

        /// <summary>
        /// Shown as 0x plus four hex digits. Convert.ToUInt16 with base 16 accepts text with or
        /// without a 0x prefix, so the getter's output can be set back unchanged.
        /// </summary>
        public String vid
        {
            get { return "0x" + Vid.ToString("X4"); }
            set
            {
                try
                {
                    Vid = System.Convert.ToUInt16(value, 16);
                }
                catch (Exception ex)
                {
                    throw new SyriRel.Utils.CyDecodingFailedException("vid", ex);
                }
            }
        }

        // ID header VDO - second octet
        public Byte idHeader2
        {
            get
            {
                try
                {
                    return (byte)((discoverIdResponse[0][1] >> 16) & 0xFFu);
                }
                catch (Exception ex)
                {
                    return 0;
                }
            }
            set
            {
                if (discoverIdResponse == null || discoverIdResponse.Length == 0)
                {
                    discoverIdResponse = new uint[1][];
                }
                if (discoverIdResponse[0] == null)
                {
                    discoverIdResponse[0] = new uint[5];
                }
                // The byte is shifted into bits 16 to 23, and idHeader3 below takes bits 24 to 31.
                // The other bits are kept in the same way.
                discoverIdResponse[0][1] = (discoverIdResponse[0][1] & 0xFF00FFFFu) | (UInt32)(value << 16);
                didPresent = true;
            }
        }

        public String id_header_2
        {
            get { return "0x" + idHeader2.ToString("X2"); }
            set
            {
                try
                {
                    idHeader2 = System.Convert.ToByte(value, 16);
                }
                catch (Exception ex)
                {
                    throw new SyriRel.Utils.CyDecodingFailedException("id_header_2", ex);
                }
            }
        }

        // ID header VDO - Third octet
        public Byte idHeader3
        {
            get
            {
                try
                {
                    return (byte)((discoverIdResponse[0][1] >> 24) & 0xFFu);
                }
                catch (Exception ex)
                {
                    return 0;
                }
            }
            set
            {

                if (discoverIdResponse == null || discoverIdResponse.Length == 0)
                {
                    discoverIdResponse = new uint [1] [];
                }
                if (discoverIdResponse[0] == null)
                {
                    discoverIdResponse[0] = new uint [5];
                }
                // A byte shifted by 24 becomes an int that is negative from 0x80 upward; in the
                // default unchecked context the cast to UInt32 keeps the bits, so 0x80 gives
                // 0x80000000 before merging.
                discoverIdResponse[0][1] = (discoverIdResponse[0][1] & 0x00FFFFFFu) | (UInt32)(value << 24);
                didPresent = true;
            }
        }

        public String id_header_3
        {
            get { return "0x" + idHeader3.ToString("X2"); }
            set
            {
                try
                {
                    idHeader3 = System.Convert.ToByte(value, 16);
                }
                catch (Exception ex)
                {
                    throw new SyriRel.Utils.CyDecodingFailedException("id_header_3", ex);
                }
            }
        }

        public UInt32 certVdo
        {
            get
            {
                try
                {
                    // The cert VDO is VDO 2 of the first group; 0 is returned when that slot can't
                    // be reached.
                    return discoverIdResponse[0][2];
                }
                catch (Exception ex)
                {
                    return 0;
                }
            }
            set
            {

                if (discoverIdResponse == null || discoverIdResponse.Length == 0)
                {
                    discoverIdResponse = new uint[1] [];
                }
                if (discoverIdResponse[0] == null)
                {
                    discoverIdResponse[0] = new uint [5];
                }
                // The whole-VDO fields, cert and cable, are assigned directly, unlike the
                // masked sub-fields.
                discoverIdResponse[0][2] = value;
                didPresent = true;
            }
        }

        public String cert_vdo
        {
            get { return "0x" + certVdo.ToString("X8"); }
            set
            {
                try
                {
                    certVdo = System.Convert.ToUInt32(value, 16);
                }
                catch (Exception ex)
                {
                    throw new SyriRel.Utils.CyDecodingFailedException("cert_vdo", ex);
                }
            }
        }

        /// <summary>
        /// bcdDev and Pid share VDO 3 of the first group: bcdDev is its low 16 bits and Pid its
        /// high 16 bits, and each setter keeps the other half.
        /// </summary>
        public UInt16 bcdDev
        {
            get
            {
                try
                {
                    return (UInt16)(discoverIdResponse[0][3] & 0xFFFFu);
                }
                catch (Exception ex)
                {
                    return 0;
                }
            }
            set
            {

                if (discoverIdResponse == null || discoverIdResponse.Length == 0)
                {
                    discoverIdResponse = new uint [1] [];
                }
                if (discoverIdResponse[0] == null)
                {
                    discoverIdResponse[0] = new uint [5];
                }
                discoverIdResponse[0] [3] = (discoverIdResponse[0] [3] & 0xFFFF0000u) | value;
                didPresent = true;
            }
        }

        public String bcd_dev
        {
            get { return "0x" + bcdDev.ToString("X4"); }
            set
            {
                try
                {
                    bcdDev = System.Convert.ToUInt16(value, 16);
                }
                catch (Exception ex)
                {
                    throw new SyriRel.Utils.CyDecodingFailedException("bcd_dev", ex);
                }
            }
        }

        public UInt16 Pid
        {
            get
            {
                try
                {
                    return (UInt16)((discoverIdResponse[0][3] >> 16) & 0xFFFFu);
                }
                catch (Exception ex)
                {
                    return 0;
                }
            }
            set
            {

                if (discoverIdResponse == null || discoverIdResponse.Length == 0)
                {
                    discoverIdResponse = new uint [1] [];
                }
                if (discoverIdResponse[0] == null)
                {
                    discoverIdResponse[0] = new uint [5];
                }
                // Example: VDO 3 = 0x00000100 set with Pid 0x1234 becomes 0x12340100; value << 16
                // stays positive for any UInt16.
                discoverIdResponse[0][3] = (discoverIdResponse[0][3] & 0x0000FFFFu) | (UInt32)(value << 16);
                didPresent = true;
            }
        }

        public String pid
        {
            get { return "0x" + Pid.ToString("X4"); }
            set
            {
                try
                {
                    Pid = System.Convert.ToUInt16(value, 16);
                }
                catch (Exception ex)
                {
                    throw new SyriRel.Utils.CyDecodingFailedException("pid", ex);
                }
            }
        }

        public UInt32 cableVdo
        {
            get
            {
                try
                {
                    // Index 4 exists only in a 5-VDO group, so a 4-VDO response returns 0 here.
                    return discoverIdResponse[0][4];
                }
                catch (Exception ex)
                {
                    return 0;
                }
            }
            set
            {
                if (discoverIdResponse == null || discoverIdResponse.Length == 0)
                {
                    discoverIdResponse = new uint [1] [];
                }
                if (discoverIdResponse[0] == null)
                {
                    discoverIdResponse[0] = new uint [5];
                }
                discoverIdResponse[0] [4] = value;
                didPresent = true;
            }
        }

        public String cable_vdo
        {
            get { return "0x" + cableVdo.ToString("X8"); }
            set
            {
                try
                {
                    cableVdo = System.Convert.ToUInt32(value, 16);
                }
                catch (Exception ex)
                {
                    throw new SyriRel.Utils.CyDecodingFailedException("cable_vdo", ex);
                }
            }
        }

        /// <summary>
        /// Replaces both the SVID and the mode responses with one 2-VDO group each, dropping what
        /// they held before. The SVID group keeps VDO 0 at zero and puts the SVID in the upper half
        /// of VDO 1. The mode group puts the SVID in the upper half of VDO 0 and the mode in VDO 1.
        /// Example: svid 0x8087 and mode 1 give SVID VDOs {0, 0x80870000} and mode VDOs
        /// {0x80870000, 0x00000001}.
        /// </summary>
        public void SetSingleSvidMode(UInt16 svid, UInt32 mode)
        {
            discoverSvidResponse = new uint[1] [];
            discoverSvidResponse[0] = new uint[2];
            // The |= acts on a freshly zeroed array, so here it has the same effect as plain
            // assignment.
            discoverSvidResponse[0][1] |= (uint)svid << 16;

            discoverModeResponse = new uint[1][];
            discoverModeResponse[0] = new uint[2];

            discoverModeResponse[0][0] |= (uint)svid << 16;
            discoverModeResponse[0][1] = mode;
        }

        /// <summary>
        /// Parses both strings as hex, with the 0x prefix optional, and wraps a parse failure in a
        /// decoding error named for the bad argument; nothing is changed unless both parse.
        /// </summary>
        public void SetSingleSvidMode(String svid, String mode)
        {
            UInt16 usSvid;
            UInt32 ulMode;
            try
            {
                usSvid = System.Convert.ToUInt16(svid, 16);
            }
            catch (Exception ex)
            {
                throw new SyriRel.Utils.CyDecodingFailedException("svid", ex);
            }

            try
            {
                ulMode = System.Convert.ToUInt32(mode, 16);
            }
            catch (Exception ex)
            {
                throw new SyriRel.Utils.CyDecodingFailedException("mode", ex);
            }

            SetSingleSvidMode(usSvid, ulMode);
        }

        /// <summary>
        /// Takes the SVID from the SVID response, not from the mode group's header, and the mode
        /// from VDO 1 of the mode response. If either is missing or too short, both outputs become
        /// 0.
        /// </summary>
        public void GetSingleSvidMode(out UInt16 svid, out UInt32 mode)
        {
            try
            {
                svid = (UInt16)((discoverSvidResponse[0][1] >> 16) & 0x0000FFFFu);
                mode = discoverModeResponse[0][1];
            }catch(Exception)
            {
                svid = 0;
                mode = 0;
            }
        }

        // Returns false for none 
        public bool GetSingleSvidMode(out String svid, out String mode)
        {
            UInt16 usSvid;
            UInt32 ulMode;
            GetSingleSvidMode(out usSvid, out ulMode);
            // Formats as 0x plus four and eight hex digits, for example "0x8087" and "0x00000001".
            svid = "0x" + usSvid.ToString("X4");
            mode = "0x" + ulMode.ToString("X8");
            // Only the SVID decides the result, so a zero SVID with a nonzero mode still returns
            // false.
            return (usSvid != 0);
        }
        #endregion
    }
}
