/*
 * Manages a resizable list of SVID sub-nodes for the active port. Reading adds one sub-node per
 * stored discover-mode response, then lets the base class fill them. Writing rejects duplicate
 * SVID texts, sizes the discover-SVID and discover-mode arrays from the sub-node count and then
 * calls the base class. Adding and removing sub-nodes keeps names, indices and selection in step,
 * and so does the alternate-modes list when the tag contains ",1,".
 */
using System.Collections.Generic;
using SyriRel.DOMObjects;
using SyriRel.Utils;

namespace SyriRel.AppToolInterface
{
    [System.Serializable]
    public class CySvidConfig : CyResizableNode1
    {
        public CySvidConfig(CyResizableNode1Xml input) : base(input)
        {
        }

        public override void ReadFromDataXml(CyConfigDataBase dataBase)
        {
            // Sub-nodes are appended to those already present, so each call grows the list by the
            // number of stored entries.
            foreach (uint[] arr in dataBase.ActivePort().vdmInfo.discoverModeResponse)
            {
                AddNodeDynamically();
            }

            base.ReadFromDataXml(dataBase);
            // The alternate-modes list is rebuilt only when the tag contains ",1,", after the SVID
            // nodes hold their values.
            if (tag.Contains(",1,"))
                ((CyAlternateModes)parentNode.Node("bb_param").Node("alt_modes")).RefreshSubNodeList();
        }
        /// <summary>
        /// Compares the SVID texts pairwise and returns true at the first equal pair. Because the
        /// comparison is on raw text, "FF01" and "ff01" count as different.
        /// </summary>
        private bool CheckForDuplicateSvid()
        {
            List<string> svidValues = new List<string>();

            foreach (CyConfigNode node in subNodes)
            {
                svidValues.Add(node.TextParam("svid_value").Text);
            }

            for (int i = 0; i < svidValues.Count; i++)
            {
                for (int j = i + 1; j < svidValues.Count; j++)
                {
                    if (svidValues[i] == svidValues[j])
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        public override void WriteToDataXml(ref CyConfigDataBase dataBase)
        {
            // The duplicate check throws before anything is written to the database.
            if(CheckForDuplicateSvid())
                throw new CySavingCheckFailedException(Properties.Resources.SaveErrorDuplicateSvidValues);
            if (subNodes.Count != 0)
            {
                dataBase.ActivePort().vdmInfo.discoverSvidResponse = new uint[1][];
                // The size uses integer division; for example, 5 sub-nodes give 5/2 + 2 = 4
                // elements. Only the first element is set here, to a fixed constant, and the rest
                // stay 0.
                dataBase.ActivePort().vdmInfo.discoverSvidResponse[0] = new uint[(subNodes.Count / 2) + 2];
                dataBase.ActivePort().vdmInfo.discoverSvidResponse[0][0] = 0xFF008042;
            }
            else
            {
                dataBase.ActivePort().vdmInfo.discoverSvidResponse = new uint[0][];
            }

            // One null slot per sub-node is prepared before the base write.
            dataBase.ActivePort().vdmInfo.discoverModeResponse = new uint[subNodes.Count][];
            base.WriteToDataXml(ref dataBase);
        }

        public override void AddNodeDynamically(bool btnClick = false)
        {
            // Each new sub-node is a clone of defaultNode, so edits do not reach the template or
            // other sub-nodes.
            subNodes.Add(CyUtility.Clone<CyConfigNode>(defaultNode));
            var i = subNodes.Count - 1;
            // The index is appended to the name; for example, the fourth sub-node gets its name
            // plus " 3".
            subNodes[i].name = subNodes[i].name + " " + i;
            subNodes[i]._index = i;
            subNodes[i].SetParentNode(this);
            // Callbacks are attached again on the clone.
            subNodes[i].SetSaveCallBack();
            subNodes[i].displayable = "2";
            // Only a button-click add also adds a parameter to the new SVID node, refreshes the
            // tree and selects the new node.
            if (btnClick)
            {
                ((CySvidNode)(subNodes[i])).AddParameterDynamically(true, false);
                RefreshNodeTree(null);
                subNodes[i].ReselectNode(new List<string>());
            }
        }

        public override void RemoveNodeDynamically(int index)
        {
            if (subNodes.Count < 0)
                throw new System.InvalidOperationException("Trying to remove non- removable parameter");
            subNodes.RemoveAt(index);
            RefreshSubNodesName();
            //refresh alternate mode node:
            if (tag.Contains(",1,"))
                ((CyAlternateModes)parentNode.Node("bb_param").Node("alt_modes")).RefreshSubNodeList();
            RefreshNodeTree(new List<string>());
            // After removal, the node that moved into the removed index is selected. For example,
            // removing index 2 of 3 leaves 2 nodes, so subNodes[1] is selected. If the list is
            // empty, this node is selected.
            if (index < subNodes.Count)
                subNodes[index].ReselectNode(new List<string>());
            else
            {
                if (subNodes.Count == 0)
                    ReselectNode(new List<string>());
                else
                    subNodes[index - 1].ReselectNode(new List<string>());
            }

        }
    }
}
