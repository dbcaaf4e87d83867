/*
 * Maps one peak-current entry onto a 16-bit little-endian field inside the active port's
 * scedbResponse bytes. Reading fills four parameters from that field, and writing packs them back
 * into it. GetByteOffset picks the field from the last character of the node key, and both
 * directions use it.
 */
using System;
using SyriRel.DOMObjects;

namespace SyriRel.AppToolInterface
{
    [Serializable]
    public class CyPeakCurrent : CyConfigNode
    {
        public CyPeakCurrent(CyConfigNodeXml input) : base(input)
        {
        }

        /// <summary>
        /// A key ending in 1 uses bytes 14-15, and one ending in 2 uses bytes 16-17. Any other key,
        /// including one ending in 3, uses bytes 18-19.
        /// </summary>
        private int GetByteOffset()
        {
            if (key.EndsWith("1"))
            {
                return 14;
            }
            else if (key.EndsWith("2"))
            {
                return 16;
            }
            else
            {
                return 18;
            }
        }

        public override void ReadFromDataXml(CyConfigDataBase dataBase)
        {
            int i = GetByteOffset();
            UInt16 data = (UInt16)((dataBase.ActivePort().vdmInfo.scedbResponse[i + 1] << 8) | dataBase.ActivePort().vdmInfo.scedbResponse[i]);

            (Parameter("overload_perc") as CyTextParameter).Value = ExtractBit(data, 27, 31) * 10;
            (Parameter("overload_period") as CyTextParameter).Value = ExtractBit(data, 21, 26) * 20;
            (Parameter("duty_cycle") as CyTextParameter).Value = ExtractBit(data, 17, 20) * 5;
            (Parameter("vbus_volt_droop") as CyDropParameter).Selected = ExtractBit(data, 16, 16);
        }

        public override void WriteToDataXml(ref CyConfigDataBase dataBase)
        {
            // Packs each value divided by its step: overload_perc/10 in the low bits,
            // overload_period/20 from bit 5, duty_cycle/5 from bit 11, and vbus_volt_droop at bit
            // 15. For example, 150, 100, 10 and 1 give 15 | 5<<5 | 2<<11 | 1<<15 = 0x90AF.
            UInt16 data = (UInt16)((Parameter("overload_perc") as CyTextParameter).Value / 10);
            data |= (UInt16)(((Parameter("overload_period") as CyTextParameter).Value / 20) << 5);
            data |= (UInt16)(((Parameter("duty_cycle") as CyTextParameter).Value / 5) << 11);
            data |= (UInt16)(((Parameter("vbus_volt_droop") as CyDropParameter).Selected) << 15);
            int i = GetByteOffset();
            // The low byte goes first, so 0x90AF is stored as 0xAF and then 0x90.
            dataBase.ActivePort().vdmInfo.scedbResponse[i++] = (byte)((data) & 0xFF);
            dataBase.ActivePort().vdmInfo.scedbResponse[i] = (byte)(((data) >> 8) & 0xFF);
        }
    }
}
