/*
 * Holds one named, typed node of a device tree: its child list starts empty, and callers set the
 * device and port ids afterwards.
 */
using SyriRel.Utils;
using System;
using System.Collections.Generic;

namespace SyriRel.HAL
{
    public class CyDeviceTreeNode
    {
        public List<CyDeviceTreeNode> _childs;
        public String _name;
        public CyCcgDeviceType _type;
        public uint _devId;
        public uint _portId;
        public CyDeviceTreeNode(String name, CyCcgDeviceType type)
        {
            this._name = name;
            this._type = type;
            _childs = new List<CyDeviceTreeNode>();
        }
    }
}
