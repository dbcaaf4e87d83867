using System.Collections.Generic;
using System.Windows.Forms;
using SyriRel.Utils;
using SyriRel.AppToolInterface;

namespace SyriRel.ConfigWindow
{
    /// <summary>
    /// Page of a node: its shown check parameters above a grid of its other parameters. Edits are
    /// saved through the parameters; a save callback that changes the page reselects the node,
    /// which builds a new page.
    /// </summary>
    public class CyParameterGui : UserControl, ICyParamPage
    {
        protected CyConfigNode _node;
        private SyriRelGridControl _grid;

        /// <param name="reloadOnCheck">The grid is built again after a check parameter is saved,
        /// for nodes whose check callback changes the shown parameters without reselecting</param>
        public CyParameterGui(CyConfigNode node, bool reloadOnCheck)
        {
            _node = node;
            Dock = DockStyle.Fill;
            // Mono makes a container's binding context on first use and then rebinds the grid,
            // which ends the edit of the drop-down cell that asked for it.
            BindingContext = new BindingContext();

            FlowLayoutPanel checkPanel = new FlowLayoutPanel();
            checkPanel.Dock = DockStyle.Top;
            checkPanel.AutoSize = true;
            foreach (CyConfigParameter param in node.GetNonGridParameterList())
            {
                CyCheckParameter checkParam = param as CyCheckParameter;
                if (checkParam == null || param.displayable != "2")
                {
                    continue;
                }
                CheckBox checkBox = new CheckBox();
                checkBox.AutoSize = true;
                checkBox.Text = GetDisplayName(param, false);
                checkBox.Checked = checkParam.check;
                checkBox.Enabled = !param.readOnly;
                checkBox.CheckedChanged += delegate
                {
                    checkParam.Save(checkBox.Checked);
                    CyUtility._saved = false;
                    if (reloadOnCheck)
                    {
                        LoadGrid();
                    }
                };
                checkBox.Enter += delegate { SyriRelMessageHandler.SetHelpMessage(param.spec); };
                checkPanel.Controls.Add(checkBox);
            }
            Controls.Add(checkPanel);
            LoadGrid();
        }

        /// <summary>
        /// Name shown for a parameter. With withRange, a hex or decimal parameter whose range check
        /// is on also shows the range its values are clipped to.
        /// </summary>
        public static string GetDisplayName(CyConfigParameter param, bool withRange)
        {
            CyTextParameter textParam = param as CyTextParameter;
            if (!withRange || textParam == null || textParam.min == textParam.max)
            {
                return param.name;
            }
            if (textParam.valueType == "0")
            {
                return string.Format("{0} (0x{1:X} - 0x{2:X})", param.name, textParam.min, textParam.max);
            }
            if (textParam.valueType == "1")
            {
                return string.Format("{0} ({1} - {2})", param.name, textParam.min, textParam.max);
            }
            return param.name;
        }

        public void UpdateCellValues()
        {
            _grid.UpdateTextCellValue();
            _grid.UpdateComboCellValue();
        }

        protected virtual List<CyConfigParameter> GetGridParameters()
        {
            return _node.GetGridParameterList();
        }

        protected virtual void GridCellEnter(object sender, DataGridViewCellEventArgs e)
        {
        }

        private void LoadGrid()
        {
            if (_grid != null)
            {
                Controls.Remove(_grid);
            }
            _grid = new SyriRelGridControl(GetGridParameters(), GridCellEnter);
            Controls.Add(_grid);
            // The grid fills what the docked bars above it leave.
            _grid.BringToFront();
        }
    }
}
