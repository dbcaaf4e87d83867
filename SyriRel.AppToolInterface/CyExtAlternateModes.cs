/*
 * Owns a variable-length list of external alternate mode nodes and a pref_mode drop-down whose
 * options are the indices of those nodes. Adding or removing a node rebuilds that option list.
 * Reading creates one sub-node per stored VID before any values are loaded. Writing allocates the
 * parallel bbExtInfo arrays at the sub-node count before the base class fills them.
 */
using System;
using SyriRel.DOMObjects;

namespace SyriRel.AppToolInterface
{
    [Serializable]
    public class CyExtAlternateModes : CyResizableNode1
    {
        public CyExtAlternateModes(CyResizableNode1Xml input)
            : base(input)
        {

        }
        public override bool AddingNodeSupported()
        {
            return true;
        }
        public override void AddNodeDynamically(bool btnClick = false)
        {
            base.AddNodeDynamically(btnClick);
            // Options are rebuilt after the base class adds the node, so with three sub-nodes
            // pref_mode offers "0", "1" and "2" with values 0 to 2.
            int index = 0;
            int count = subNodes.Count;
            string[] options = new string[count];
            uint[] values = new uint[count];
            for (; index < count; index++)
            {
                options[index] = index.ToString();
                values[index] = (uint)index;
            }
            DropParam("pref_mode").options = options;
            DropParam("pref_mode").values = values;
        }
        public override void RemoveNodeDynamically(int index)
        {
            base.RemoveNodeDynamically(index);
            int optionIndex = 0;
            int count = subNodes.Count;
            // When no sub-nodes are left, a single option "0" is still kept, so the drop-down is
            // never empty.
            if (count == 0)
            {
                count++;
            }
            string[] options = new string[count];
            uint[] values = new uint[count];
            for (; optionIndex < count; optionIndex++)
            {
                options[optionIndex] = optionIndex.ToString();
                values[optionIndex] = (uint)optionIndex;
            }
            DropParam("pref_mode").options = options;
            DropParam("pref_mode").values = values;
            // The selection is revalidated against the shorter list, and once the last node is
            // gone the selection is reset with ReselectNode(null).
            DropParam("pref_mode").SetValidValue(false);
            if (subNodes.Count == 0)
            {
                ReselectNode(null);
            }
        }
        public override void ReadFromDataXml(CyConfigDataBase dataBase)
        {
            if (!dataBase.bbExtInfo.nodeExist)
            {
                return;
            }
            //Create nodes according to xml
            foreach (ushort alt in dataBase.bbExtInfo.modeVid)
            {
                // Nodes are added before pref_mode is set, so its options already cover every
                // stored mode index.
                AddNodeDynamically();
            }
            DropParam("pref_mode").Selected = dataBase.bbExtInfo.prefMode;
            base.ReadFromDataXml(dataBase);
        }
        public override void WriteToDataXml(ref CyConfigDataBase dataBase)
        {
            if (displayable != "2")
            {
                return;
            }
            dataBase.bbExtInfo.nodeExist = true;
            dataBase.bbExtInfo.prefMode = (byte)(Parameter("pref_mode") as CyDropParameter).Selected;
            // The arrays are replaced with exactly subNodes.Count entries, so entries left over
            // from an earlier, longer list are dropped.
            dataBase.bbExtInfo.modeVid = new ushort[subNodes.Count];
            dataBase.bbExtInfo.modeValue = new uint[subNodes.Count];
            dataBase.bbExtInfo.modeIndex = new byte[subNodes.Count];
            dataBase.bbExtInfo.altStringArray = new string[subNodes.Count];
            base.WriteToDataXml(ref dataBase);
        }
    }
}
