/*
 * Keeps the alternate-mode list in step with the svid_config node two levels up the tree. It also
 * carries the preferred-mode choice to and from the active port's Billboard info.
 * RefreshSubNodeList clears the subnodes, adds one per mode of every SVID, then resizes the
 * pref_mode options to the new count. The read and write methods touch only pref_mode and the
 * node-present flag.
 */
using System;
using SyriRel.DOMObjects;
using System.Collections.Generic;

namespace SyriRel.AppToolInterface
{
    /// <summary>
    /// Alternate modes built from the SVID configuration; they cannot be added by hand.
    /// </summary>
    [Serializable]
    public class CyAlternateModes : CyResizableNode1
    {
        public CyAlternateModes(CyResizableNode1Xml input)
            : base(input)
        {
        }
        /// <summary>
        /// Adding is reported as unsupported because the list here is derived from svid_config
        /// rather than edited directly.
        /// </summary>
        public override bool AddingNodeSupported()
        {
            return false;
        }
        public override void ReadFromDataXml(CyConfigDataBase dataBase)
        {
            // When the active port has no stored Billboard node, pref_mode keeps its current
            // selection.
            if (!dataBase.ActivePort().bbInfo.nodeExist)
            {
                return;
            }
            (Parameter("pref_mode") as CyDropParameter).Selected = dataBase.ActivePort().bbInfo.bbPrefAltMode;
        }
        public override void WriteToDataXml(ref CyConfigDataBase dataBase)
        {
            // Nothing is written unless this node's display state is "2". In that case nodeExist
            // is set, so a later read loads pref_mode.
            if (displayable != "2")
            {
                return;
            }
            ///< Write to XML base class
            dataBase.ActivePort().bbInfo.nodeExist = true;
            // The selection is cast to byte, so only its low 8 bits are stored.
            dataBase.ActivePort().bbInfo.bbPrefAltMode = (byte)(Parameter("pref_mode") as CyDropParameter).Selected;
        }
        /// <summary>
        /// Rebuilds every subnode from svid_config. defaultNode is loaded with each mode's values
        /// before AddNodeDynamically copies it.
        /// </summary>
        public void RefreshSubNodeList()
        {
            // Starting from an empty list lets each refresh rebuild the modes from scratch.
            subNodes.Clear();
            int svidPos = 0;
            foreach (CySvidNode svidNode in parentNode.parentNode.Node("svid_config").subNodes)
            {
                int modePos = 0;
                (defaultNode.Parameter("svid") as CyTextParameter).Text = (svidNode.Parameter("svid_value") as CyTextParameter).Text;
                (defaultNode as CyAlternateModeNode).svidIndex = svidPos;
                // One subnode is added per entry in remParams, and modePos also indexes
                // altModeDescriptions. An SVID with two entries gives mode_index 1 and 2 and
                // modeIndex 0 and 1.
                foreach (CyConfigParameter modeParam in svidNode.remParams)
                {
                    (defaultNode.Parameter("mode_index") as CyDropParameter).Selected = (uint)(modePos + 1);
                    (defaultNode.Parameter("description") as CyTextParameter).Text = svidNode.altModeDescriptions[modePos];
                    (defaultNode as CyAlternateModeNode).modeIndex = modePos;
                    AddNodeDynamically();
                    modePos++;
                }
                // svidPos advances for every SVID, even one with no modes, so svidIndex stays
                // equal to the SVID's position in svid_config.
                svidPos++;
            }
            int index = 0;
            int count = subNodes.Count;
            // Keeps at least option 0 when there are no modes.
            if (count == 0)
            {
                count++;
            }
            string[]options = new string[count];
            uint[] values = new uint[count];
            // With three subnodes the options become "0", "1" and "2", with values 0, 1 and 2.
            for (; index < count; index++)
            {
                options[index] = index.ToString();
                values[index] = (uint)index;
            }
            (Parameter("pref_mode") as CyDropParameter).options = options;
            (Parameter("pref_mode") as CyDropParameter).values = values;
            (Parameter("pref_mode") as CyDropParameter).SetValidValue(false);
            RefreshNodeTree(new List<string>());
        }
    }
}
