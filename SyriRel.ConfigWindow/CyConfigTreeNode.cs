/*
 * Wraps a configuration node as a WinForms tree node and builds its child nodes recursively from
 * that node's sub-nodes. Children are kept only when the current version supports them and their
 * displayable flag is "1" or "2". A node flagged "1" is shown grayed as a header and gets no
 * children. GetNameList walks upward to build a path of names, and GetNode follows such a path
 * downward, so the two are inverses. The Prev/Next helpers move between visible nodes and skip
 * disabled ones.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;

using SyriRel.AppToolInterface;
using SyriRel.Utils;

namespace SyriRel.ConfigWindow
{
    public class CyConfigTreeNode : TreeNode
    {
        /// <summary>
        /// Supplies the label, the tooltip and the children, and is read by GetNode and
        /// GetNameList.
        /// </summary>
        public CyConfigNode _xmlNode;
        private Boolean _disable;

        public CyConfigTreeNode(CyConfigNode node) : base(node.name)
        {
            _xmlNode = node;
            this.ToolTipText = node.spec;
            // Each child's constructor calls this again, so building one node builds its whole
            // supported subtree.
            RefreshSubNodeList();
        }

        public new CyConfigTreeNode Parent {
            get { return (CyConfigTreeNode)base.Parent; }
        }

        public Boolean Disable {
            get
            {
                return _disable;
            }
            set
            {
                _disable = value;
                if (_disable)
                {
                    ForeColor = System.Drawing.Color.Gray;
                }
                else
                {
                    ForeColor = System.Drawing.Color.Black;
                }
            }
        }

        public void RefreshSubNodeList()
        {
            // Clearing first lets a repeated refresh rebuild the children without duplicating
            // them.
            this.Nodes.Clear();

            // disable node if it's a header
            if (_xmlNode.displayable == "1")
            {
                Disable = true;
                return;
            }

            Disable = false;
            if ((_xmlNode.key != "") && (_xmlNode.subNodes != null))
            {
                foreach (CyConfigNode node in _xmlNode.subNodes)
                {
                    if (node.CurrentVersionSupports())
                    {
                        if (node.displayable == "1" || node.displayable == "2")
                        {
                            this.Nodes.Add(new CyConfigTreeNode(node));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Consumes nameList in place. For ["A","B"], it matches child A, removes "A", then looks
        /// for B under A. A name with no matching child throws.
        /// </summary>
        public CyConfigTreeNode GetNode(List<string> nameList)
        {
            if (nameList.Count == 0)
            {
                return this;
            }
            
            foreach (CyConfigTreeNode subNode in Nodes)
            {
                if (subNode._xmlNode.name == nameList[0])
                {
                    nameList.RemoveAt(0);
                    return subNode.GetNode(nameList);
                }
            }
            
            throw (new InvalidOperationException("Getnode() function called with an empty keyWordList"));
        }

        public List<string> GetNameList(List<string> initialList = null)
        {
            if (initialList == null)
                initialList = new List<string>();

            // Names are gathered from this node upward until a node with a null or empty key is
            // reached. For C under B under A under such a root, the list [C,B,A] is reversed to
            // [A,B,C]. Any keyed node must have a parent.
            if (_xmlNode.key != null && _xmlNode.key != "")
            {
                initialList.Add(_xmlNode.name);
                return Parent.GetNameList(initialList);
            }

            initialList.Reverse();
            return initialList;
        }

        /// <summary>
        /// Recursion stops at the first enabled node. If no enabled visible node follows, the
        /// result is null.
        /// </summary>
        public CyConfigTreeNode GetNextEnabledVisibleNode()
        {
            if ((this.NextVisibleNode as CyConfigTreeNode)?.Disable == true)
                return (this.NextVisibleNode as CyConfigTreeNode).GetNextEnabledVisibleNode();

            return (this.NextVisibleNode as CyConfigTreeNode);
        }

        /// <summary>
        /// Mirrors GetNextEnabledVisibleNode, moving upward and stepping over disabled nodes.
        /// </summary>
        public CyConfigTreeNode GetPrevEnabledVisibleNode()
        {
            if ((this.PrevVisibleNode as CyConfigTreeNode)?.Disable == true)
                return (this.PrevVisibleNode as CyConfigTreeNode).GetPrevEnabledVisibleNode();

            return (this.PrevVisibleNode as CyConfigTreeNode);
        }
    }
}
