/*
 * Holds one user parameter in two forms: eight 8-hex-digit fields, param_1 to param_8, and ASCII
 * text in param. The eight fields are stored as 32-bit values in the data base's userParameter
 * array. Save callbacks on hex_ascii and param drive the conversions between the two forms. Saving
 * param splits its text into the hex fields. Clearing hex_ascii rebuilds the text from those
 * fields and swaps which parameters are displayable. Both the constructor and SetSaveCallBack
 * attach the same callbacks.
 */
using System;
using SyriRel.DOMObjects;

namespace SyriRel.AppToolInterface
{
    public class CyUserParamNode : CyConfigNode
    {
        public CyUserParamNode(CyConfigNodeXml input) : base(input)
        {
            Parameter("hex_ascii")._saveCb = new delSaveCb(SetHexOrAscii);
            Parameter("param")._saveCb = new delSaveCb(ConvertFromAsciiToHex);
        }

        public override void SetSaveCallBack()
        {
            Parameter("hex_ascii")._saveCb = new delSaveCb(SetHexOrAscii);
            Parameter("param")._saveCb = new delSaveCb(ConvertFromAsciiToHex);
        }

        private void SetHexOrAscii()
        {
            bool chk = (Parameter("hex_ascii") as CyCheckParameter).check;
            foreach (CyConfigParameter param in parameters)
            {
                if (param.key == "hex_ascii")
                    continue;

                // param gets displayable "1" when hex_ascii is checked, and every other parameter
                // except the checkbox gets "2". Unchecking swaps the two values.
                if (param.key == "param")
                    param.displayable = chk ? "1" : "2";
                else
                    param.displayable = chk ? "2" : "1";
            }
            if (!chk)
            {
                ConvertFromHexToAscii();
            }
        }

        private void ConvertFromHexToAscii()
        {
            string param = "";
            try
            {
                for (int i = 1; i < 9; ++i)
                {
                    string hexPar = (Parameter("param_" + i.ToString()) as CyTextParameter).Text;
                    // Each field is padded to 8 digits and read two digits per character. Control
                    // characters, including the 00 pairs added by padding, are dropped, so "4142"
                    // becomes "AB". A non-hex digit throws before param is assigned.
                    hexPar = hexPar.PadRight(8, '0');
                    while (hexPar != "")
                    {
                        char ch = System.Convert.ToChar(System.Convert.ToUInt16(hexPar.Substring(0, 2), 16));
                        if (!char.IsControl(ch))
                        {
                            param += ch.ToString();
                        }
                        hexPar = hexPar.Substring(2);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            (Parameter("param") as CyTextParameter).Text = param;
        }

        private void ConvertFromAsciiToHex()
        {
            char[] chars = (Parameter("param") as CyTextParameter).Text.ToCharArray();
            int j = 0;
            int i = 1;
            string hexStr = "";
            // Every 4 characters fill the next field with their 2-digit codes. Leftovers are
            // padded with zeros and later fields become 00000000, so "ABCDE" gives 41424344,
            // 45000000 and six zero fields.
            foreach (int ch in chars)
            {
                hexStr += ch.ToString("X2");
                ++j;
                if (j % 4 == 0)
                {
                    (Parameter("param_" + i.ToString()) as CyTextParameter).Text = hexStr;
                    hexStr = "";
                    ++i;
                }
            }
            for ( ; i < 9; ++i)
            {
                (Parameter("param_" + i.ToString()) as CyTextParameter).Text = hexStr.PadRight(8, '0');
                hexStr = "";
            }
        }

        public override void ReadFromDataXml(CyConfigDataBase dataBase)
        {
            if (!dataBase.userParameter.nodeExist)
                return;

            // The counter advances only on param_ keys, so the order of those keys in the
            // collection decides which array element each one maps to.
            int i = 0;
            foreach (CyConfigParameter param in parameters)
            {
                if (param.key.Contains("param_"))
                {
                    (param as CyTextParameter).Save(dataBase.userParameter.parameter[i].ToString("X8"));
                    ++i;
                }
            }
        }

        public override void WriteToDataXml(ref CyConfigDataBase dataBase)
        {
            // Uses the same order as the read, so each array element round-trips through the same
            // field.
            int i = 0;
            foreach (CyConfigParameter param in parameters)
            {
                if (param.key.Contains("param_"))
                {
                    dataBase.userParameter.parameter[i] = (param as CyTextParameter).Value;
                    ++i;
                }
            }
        }
    }
}
