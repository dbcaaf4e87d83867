using System.Collections.Generic;
using System.Windows.Forms;
using SyriRel.Utils;
using SyriRel.AppToolInterface;
using SyriRel.ConfigWindow.Properties;

namespace SyriRel.ConfigWindow
{
    /// <summary>
    /// Page of a node with added parameter sets (svid_node, afc_src_caps): the node's own
    /// parameters, then the added ones, with Add and Remove. The node reselects itself after
    /// either, which builds a new page.
    /// </summary>
    public class CyResizable2Gui : CyParameterGui
    {
        private ToolStripButton _btnAdd;
        private ToolStripButton _btnRemove;
        // Index in remParams of the parameter in the current row, -1 for the node's own ones.
        private int _removeIndex = -1;

        public CyResizable2Gui(CyResizableNode2 node) : base(node, false)
        {
            _btnAdd = new ToolStripButton("Add", Resources.Plus, delegate
            {
                node.AddParameterDynamically(true);
                CyUtility._saved = false;
            });
            _btnRemove = new ToolStripButton("Remove", Resources.Minus, delegate
            {
                node.RemoveParameterDynamically(_removeIndex);
                CyUtility._saved = false;
            });
            ToolStrip toolStrip = new ToolStrip();
            toolStrip.GripStyle = ToolStripGripStyle.Hidden;
            toolStrip.Items.AddRange(new ToolStripItem[] { _btnAdd, _btnRemove });
            Controls.Add(toolStrip);
            UpdateButtons();
        }

        /// <summary>
        /// The node's grid list holds only the added parameters, so its own grid parameters come
        /// first.
        /// </summary>
        protected override List<CyConfigParameter> GetGridParameters()
        {
            List<CyConfigParameter> list = _node.parameters.FindAll(p => p.tag != null && !p.tag.Contains(",3,") && p.CurrentVersionSupports());
            list.AddRange(_node.GetGridParameterList());
            return list;
        }

        /// <summary>
        /// The grid has one row per shown parameter, in list order.
        /// </summary>
        protected override void GridCellEnter(object sender, DataGridViewCellEventArgs e)
        {
            CyConfigParameter param = GetGridParameters().FindAll(p => p.displayable == "2")[e.RowIndex];
            _removeIndex = (_node as CyResizableNode2).remParams.IndexOf(param);
            UpdateButtons();
        }

        private void UpdateButtons()
        {
            // Rows can be entered while the base page is built, before the buttons exist.
            if (_btnAdd == null)
            {
                return;
            }
            bool[] state = (_node as CyResizableNode2).GetButtonState();
            _btnAdd.Enabled = state[0];
            _btnRemove.Enabled = state[1] && _removeIndex >= 0;
        }
    }
}
