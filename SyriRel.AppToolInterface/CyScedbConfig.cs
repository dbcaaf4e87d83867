/*
 * Converts between the active port's 24-byte scedbResponse table and the node's parameters, using
 * one fixed layout in both directions. VID is at bytes 0-1, PID at 2-3 and XID at 4-7, all
 * little-endian. Next come firmware version, hardware version, load_mag and holdup time, then two
 * packed flag bytes at 12 and 13. Bytes 14-19 are untouched, followed by touch_temp, a packed
 * source byte, a packed battery byte and src_pdp at byte 23. Reading passes VID and PID to the
 * parent GUI for checking before it fills the parameters. Both directions end by calling the base
 * implementation.
 */
using System;
using SyriRel.DOMObjects;

namespace SyriRel.AppToolInterface
{
    [Serializable]
    public class CyScedbConfig : CyConfigNode
    {
        public CyScedbConfig(CyConfigNodeXml input) : base(input)
        {
        }

        public override void ReadFromDataXml(CyConfigDataBase dataBase)
        {
            byte[] table = dataBase.ActivePort().vdmInfo.scedbResponse;
            // A table that is not exactly 24 bytes is ignored, which leaves every parameter
            // unchanged and skips the base read.
            if (table.Length != 24)
                return;

            // Bytes are combined low byte first, so 0x34 followed by 0x12 gives 0x1234.
            ParentGui.CheckVid((UInt32)table[0] + (UInt32)table[1] * 256);
            ParentGui.CheckPid((UInt32)table[2] + (UInt32)table[3] * 256, dataBase);

            // The XID text is built from byte 7 down to byte 4, so bytes 78 56 34 12 read as
            // "12345678".
            int i = 4;
            (Parameter("xid") as CyTextParameter).Text = table[i + 3].ToString("X2") + table[i + 2].ToString("X2") + table[i + 1].ToString("X2") + table[i].ToString("X2");

            i += 4;
            (Parameter("fw_ver") as CyTextParameter).Value = table[i++];
            (Parameter("hw_ver") as CyTextParameter).Value = table[i++];
            (Parameter("load_mag") as CyDropParameter).Selected = ExtractBit(table[i++], 29, 29);
            (Parameter("holdup_time") as CyTextParameter).Value = table[i++];
            (Parameter("lps_comp") as CyDropParameter).Selected = ExtractBit(table[i], 31, 31);
            (Parameter("ps1_comp") as CyDropParameter).Selected = ExtractBit(table[i], 30, 30);
            (Parameter("ps2_comp") as CyDropParameter).Selected = ExtractBit(table[i++], 29, 29);
            (Parameter("touch_cur_eps") as CyDropParameter).Selected = ExtractBit(table[i], 31, 31);
            (Parameter("ground_pin") as CyDropParameter).Selected = ExtractBit(table[i++], 29, 30);
            // Skips bytes 14 to 19, which this node neither reads nor sets.
            i += 6;
            (Parameter("touch_temp") as CyDropParameter).Selected = table[i++];
            (Parameter("src_ext") as CyDropParameter).Selected = ExtractBit(table[i], 30, 31);
            (Parameter("src_int") as CyDropParameter).Selected = ExtractBit(table[i++], 29, 29);
            (Parameter("hot_swap_bat") as CyTextParameter).Value = ExtractBit(table[i], 24, 27);
            (Parameter("fixed_bat") as CyTextParameter).Value = ExtractBit(table[i++], 28, 31);
            (Parameter("src_pdp") as CyTextParameter).Value = table[i];

            base.ReadFromDataXml(dataBase);
        }

        public override void WriteToDataXml(ref CyConfigDataBase dataBase)
        {
            // A new zeroed table replaces the port's old one at the end. Bytes 14-19 are never
            // written here, so they become zero and any values stored there earlier are lost.
            byte[] table = new byte[24];

            UInt32 val = TextParam("vid").Value;
            table[0] = (byte)val;
            // Stores the VID low byte first, so 0x1234 becomes 0x34 then 0x12; bits above 16 are
            // dropped.
            table[1] = (byte)((val & 0xFF00) >> 8);

            val = TextParam("pid").Value;
            table[2] = (byte)val;
            table[3] = (byte)((val & 0xFF00) >> 8);

            int i = 4;
            val = (Parameter("xid") as CyTextParameter).Value;
            table[i++] = (byte)(val & 0x000000FF);
            table[i++] = (byte)((val & 0x0000FF00) >> 8);
            table[i++] = (byte)((val & 0x00FF0000) >> 16);
            table[i++] = (byte)((val & 0xFF000000) >> 24);

            table[i++] = ((byte)(Parameter("fw_ver") as CyTextParameter).Value);
            table[i++] = ((byte)(Parameter("hw_ver") as CyTextParameter).Value);
            table[i++] |= (byte)((Parameter("load_mag") as CyDropParameter).Selected << 2);
            table[i++] = (byte)((Parameter("holdup_time") as CyTextParameter).Value);
            // lps_comp, ps1_comp and ps2_comp become bits 0, 1 and 2 of byte 12.
            byte packedByte = (byte)(Parameter("lps_comp") as CyDropParameter).Selected;
            packedByte |= (byte)((Parameter("ps1_comp") as CyDropParameter).Selected << 1);
            packedByte |= (byte)((Parameter("ps2_comp") as CyDropParameter).Selected << 2);
            table[i++] = packedByte;
            packedByte = (byte)(Parameter("touch_cur_eps") as CyDropParameter).Selected;
            // touch_cur_eps sets bit 0 of byte 13 and ground_pin starts at bit 1.
            packedByte |= (byte)((Parameter("ground_pin") as CyDropParameter).Selected << 1);
            table[i++] = packedByte;
            i += 6;
            table[i++] = (byte)(Parameter("touch_temp") as CyDropParameter).Selected;
            packedByte = (byte)(Parameter("src_ext") as CyDropParameter).Selected;
            packedByte |= (byte)((Parameter("src_int") as CyDropParameter).Selected << 2);
            table[i++] = packedByte;
            // fixed_bat fills the low nibble and hot_swap_bat is shifted into the high nibble, so
            // 2 and 1 give 0x12.
            packedByte = (byte)(Parameter("fixed_bat") as CyTextParameter).Value;
            packedByte |= (byte)((Parameter("hot_swap_bat") as CyTextParameter).Value << 4);
            table[i++] = packedByte;
            table[i] = (byte)(Parameter("src_pdp") as CyTextParameter).Value;

            dataBase.ActivePort().vdmInfo.scedbResponse = table;

            base.WriteToDataXml(ref dataBase);
        }
    }
}
