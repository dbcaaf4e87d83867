/*
 * Holds one alternate mode entry and copies its description text into a CySvidNode whenever the
 * description parameter is saved.
 */
using System;
using SyriRel.DOMObjects;

namespace SyriRel.AppToolInterface
{
    [Serializable]
    public class CyAlternateModeNode : CyConfigNode
    {
        public int svidIndex = 0;
        public int modeIndex = 0;
        public CyAlternateModeNode(CyConfigNodeXml input) 
            : base(input)
        {
            Parameter("description")._saveCb = new delSaveCb(SaveDescriptionCb);
        }
        public override void SetSaveCallBack()
        {
            Parameter("description")._saveCb = new delSaveCb(SaveDescriptionCb);
        }
        /// <summary>
        /// svidIndex picks the sub-node of svid_config under the great-grandparent node, and
        /// modeIndex picks the slot in that node's altModeDescriptions array.
        /// </summary>
        public void SaveDescriptionCb()
        {
            (this.parentNode.parentNode.parentNode.Node("svid_config").subNodes[svidIndex] as CySvidNode).altModeDescriptions[modeIndex] = (this.Parameter("description") as CyTextParameter).Text;
        }
    }
}
