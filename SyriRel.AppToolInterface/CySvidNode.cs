/*
 * Models an editable SVID entry whose extra parameters are mode values, and converts it to and
 * from the active port's discover responses in a CyConfigDataBase. Modes are added or removed
 * through AddParameterDynamically and RemoveParameterDynamically, which keep the parameter names
 * numbered in order. When the parent tag contains ",1,", these methods also keep
 * altModeDescriptions in step with the modes. SaveSvid then refreshes the grandparent's alt_modes
 * node.
 */
using System;
using System.Collections.Generic;
using SyriRel.DOMObjects;
using SyriRel.Utils;

namespace SyriRel.AppToolInterface
{
    [Serializable]
    public class CySvidNode : CyResizableNode2
    {
        /// <summary>
        /// Filled from bbInfo on read and passed to SetSvidInfo on write.
        /// </summary>
        public List<string> altModeDescriptions;
        public CySvidNode(CyResizableNode2Xml input)
            : base(input)
        {
            altModeDescriptions = new List<string>();
            // Hooks SaveSvid as the svid_value parameter's save callback; SetSaveCallBack repeats
            // the same hook.
            Parameter("svid_value")._saveCb = new delSaveCb(SaveSvid);
        }

        public override void SetSaveCallBack()
        {
            Parameter("svid_value")._saveCb = new delSaveCb(SaveSvid);
        }
        void SaveSvid()
        {
            // Only nodes whose parent tag contains ",1," have their modes mirrored in the
            // grandparent's bb_param/alt_modes node.
            if (parentNode.tag.Contains(",1,"))
                (parentNode.parentNode.Node("bb_param").Node("alt_modes") as CyAlternateModes).RefreshSubNodeList();
        }
        public override void AddParameterDynamically(bool btnClick = false, bool reSelect = true)
        {
            remParams.Add(CyUtility.Clone(defaultParam[0]));
            int i = remParams.Count - 1;

            // The suffix is the new index, so the third mode added gets its default name plus "
            // 2".
            remParams[i].name = defaultParam[0].name + " " + i;
            remParams[i].SetParentNode(this);
            // altModeDescriptions stays index-aligned with remParams, one empty description per
            // added mode.
            if (parentNode.tag.Contains(",1,"))
                altModeDescriptions.Add("");
            // Without btnClick, as during ReadFromDataXml, nothing is refreshed or reselected.
            if (btnClick)
            {
                SaveSvid();

                if (reSelect)
                    ReselectNode(new List<string>());
            }
        }

        public override void RemoveParameterDynamically(int index)
        {
            // At least one mode must remain, the same limit GetButtonState enforces.
            if (remParams.Count <= 1)
                throw (new InvalidOperationException("Trying to remove non- removable parameter"));
            remParams.RemoveAt(index);
            // Renumbers every name so the suffixes stay 0..Count-1 after a removal from the
            // middle.
            for (int i = 0; i < remParams.Count; i++)
                remParams[i].name = defaultParam[0].name + " " + i;
            if (parentNode.tag.Contains(",1,"))
                altModeDescriptions.RemoveAt(index);
            SaveSvid();
            ReselectNode(new List<string>());
        }

        public override void ReadFromDataXml(CyConfigDataBase dataBase)
        {
            // Word 0 holds the SVID, and each later word is one mode value, shown as hex text.
            uint[] modeResponse = dataBase.ActivePort().vdmInfo.discoverModeResponse[_index];

            (Parameter("svid_value") as CyTextParameter).Text = CyConfigNode.ExtractBit(modeResponse[0], 0, 15).ToString("X");

            for (int i = 1; i < modeResponse.Length; i++)
            {
                AddParameterDynamically();
                (remParams[i - 1] as CyTextParameter).Text = modeResponse[i].ToString("X");
                if (parentNode.tag.Contains(",1,"))
                    altModeDescriptions[i - 1] = dataBase.ActivePort().bbInfo.GetNextAlternateString();
            }
        }

        public override void WriteToDataXml(ref CyConfigDataBase dataBase)
        {
            ushort svid = (ushort)((Parameter("svid_value") as CyTextParameter).Value & 0xFFFF);
            // Two SVIDs share each word after word 0. An even _index overwrites the upper half,
            // and an odd one ORs into the lower half. Indexes 0 and 1 both land in word 1, so the
            // even one must be written first.
            if (_index % 2 == 0)
                dataBase.ActivePort().vdmInfo.discoverSvidResponse[0][_index / 2 + 1] = (UInt32)svid << 16;
            else
                dataBase.ActivePort().vdmInfo.discoverSvidResponse[0][_index / 2 + 1] |= svid;
            dataBase.ActivePort().vdmInfo.discoverModeResponse[_index] = new uint[remParams.Count + 1];
            // The SVID occupies the upper 16 bits of the header word, with fixed low bits 0x8043.
            dataBase.ActivePort().vdmInfo.discoverModeResponse[_index][0] = (((uint)(svid << 16)) | 0x8043);
            // Resized to the mode count before the loop stores slots 0..Count-1 through
            // SetSvidInfo.
            dataBase.ActivePort().bbInfo.ResizeAltArray(remParams.Count);
            int i = 1;
            foreach (var item in remParams)
            {
                dataBase.ActivePort().vdmInfo.discoverModeResponse[_index][i] = (item as CyTextParameter).Value;
                if (parentNode.tag.Contains(",1,"))
                    dataBase.ActivePort().bbInfo.SetSvidInfo(svid, (byte)(i - 1), (item as CyTextParameter).Value, altModeDescriptions[i - 1]);
                i++;
            }

        }

        public override bool[] GetButtonState()
        {
            bool[] ret = base.GetButtonState();

            // Entry 1 is cleared below two modes, the same limit at which
            // RemoveParameterDynamically throws.
            if (remParams.Count < 2)
                ret[1] = false;

            return ret;
        }
        public override bool IsRemovableNode()
        {
            return true;
        }
    }
}
