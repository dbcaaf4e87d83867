/*
 * Maps one external alternate mode to slot _index of the parallel bbExtInfo arrays, which hold the
 * VID, mode value, mode index and description string. The parent CyExtAlternateModes creates one
 * such node per stored VID. Before writing, the parent sizes these arrays to its sub-node count,
 * so _index must stay within them. This node registers no save callbacks and reports itself as
 * removable.
 */
using System;
using SyriRel.DOMObjects;

namespace SyriRel.AppToolInterface
{
    [Serializable]
    public class CyExtAlternateModeNode : CyConfigNode
    {
        public CyExtAlternateModeNode(CyConfigNodeXml input) : base(input)
        {

        }
        public override void SetSaveCallBack()
        {

        }
        public override void ReadFromDataXml(CyConfigDataBase dataBase)
        {
            // There is no nodeExist check here, because the parent creates these nodes only after
            // confirming that bbExtInfo exists.
            foreach (CyConfigParameter param in parameters)
            {
                switch (param.key)
                {
                    case "svid":
                        ((CyTextParameter)param).Value = dataBase.bbExtInfo.modeVid[_index];
                        break;
                    case "mode_value":
                        ((CyTextParameter)param).Value = dataBase.bbExtInfo.modeValue[_index];
                        break;
                    case "mode_index":
                        ((CyDropParameter)param).Selected = dataBase.bbExtInfo.modeIndex[_index];
                        break;
                    case "description":
                        ((CyTextParameter)param).Text = dataBase.bbExtInfo.altStringArray[_index];
                        break;
                    default:
                        break;
                }
            }
        }
        public override void WriteToDataXml(ref CyConfigDataBase dataBase)
        {
            if (displayable != "2")
            {
                return;
            }
            dataBase.bbExtInfo.nodeExist = true;
            foreach (CyConfigParameter param in parameters)
            {
                switch (param.key)
                {
                    case "svid":
                        // The svid value is cast to ushort, keeping only its low 16 bits, to match
                        // the modeVid array.
                        dataBase.bbExtInfo.modeVid[_index] = (ushort)((CyTextParameter)param).Value;
                        break;
                    case "mode_value":
                        dataBase.bbExtInfo.modeValue[_index] = ((CyTextParameter)param).Value;
                        break;
                    case "mode_index":
                        dataBase.bbExtInfo.modeIndex[_index] = (byte)((CyDropParameter)param).Selected;
                        break;
                    case "description":
                        dataBase.bbExtInfo.altStringArray[_index] = ((CyTextParameter)param).Text;
                        break;
                    default:
                        break;
                }
            }
        }
        /// <summary>
        /// Returning true reports the node as removable. The parent rebuilds its pref_mode options
        /// whenever a sub-node is removed.
        /// </summary>
        public override bool IsRemovableNode()
        {
            return true;
        }
    }
}
