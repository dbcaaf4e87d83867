using SyriRel.HAL;
using SyriRel.Utils;
using System.Collections.Generic;

namespace SyriRel.AppToolInterface
{
    public class CyWDeviceTreeNode
    {
        #region NEVER CHANGE THIS
        /// <summary>
        /// Filled only in the constructor, by a recursive copy of the input's child list.
        /// </summary>
        public List<CyWDeviceTreeNode> _childs;
        #endregion

        #region FEEL FREE TO USE
        /// <summary>
        /// Name of the device.
        /// </summary>
        public string name;
        /// <summary>
        /// Of type CY_PD_FW_TYPE_E
        /// </summary>
        public CyCcgDeviceType type;
        /// <summary>
        /// Device Id.
        /// </summary>
        public uint devId;
        /// <summary>
        /// Port Id (for CCG3)
        /// </summary>
        public uint portId;
        #endregion

        public CyWDeviceTreeNode(CyDeviceTreeNode input)
        {
            name = input._name;
            type = input._type;
            devId = input._devId;
            portId = input._portId;

            _childs = new List<CyWDeviceTreeNode>();
            // Copies children depth first, so a deep tree recurses once per level.
            foreach (CyDeviceTreeNode node in input._childs)
            {
                _childs.Add(new CyWDeviceTreeNode(node));
            }
        }
    }
}
