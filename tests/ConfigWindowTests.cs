/*
 * Tests the WinForms editing layer in two ways. A single text cell is built from inline parameter
 * XML and placed in a one-column grid, and its key press and validation handlers are called
 * directly. A full CCG3 configuration page is shown in a Form, where tree nodes are found by their
 * text and the open page is the first control of the SplitContainer panel above the tree. Cells
 * are edited through the grid's editing control as a user would. The last test saves to an .xml
 * path and reopens it with a new CyConfigurationGUI to check that each kind of page carried its
 * edits.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using SyriRel.AppToolInterface;
using SyriRel.ConfigWindow;
using SyriRel.DOMObjects;
using SyriRel.Utils;
using Xunit;

namespace SyriRel.Tests
{
    /// <summary>
    /// The value cells of a configuration page and the pages themselves (run under xvfb-run).
    /// </summary>
    public class ConfigWindowTests
    {
        public ConfigWindowTests()
        {
            // Questions are answered with 0, and every other message is dropped.
            SyriRelMessageHandler.Initialize(t => { }, t => { }, (t, k) => { }, (t, k) => 0, i => { });
        }

        static CyGridTextBox TextCell(string valueType, out CyTextParameter param)
        {
            // ValueType 0 is the hex cell, 1 the decimal cell and 2 the text cell, as the test's
            // TextCell calls show. Each starts at Text 10 with Limit 8, Min 5 and Max 255.
            XmlReader reader = XmlReader.Create(new StringReader("<TextParameter Name='v' Key='v' Tag=',0,' Displayable='2' ValueType='"
                + valueType + "' Text='10' Limit='8' Min='5' Max='255'/>"));
            reader.MoveToContent();
            param = new CyTextParameter(new CyTextParameterXml(reader));
            param.SetParentNode(new CyConfigNode());
            CyGridTextBox cell = new CyGridTextBox(param);
            DataGridView grid = new DataGridView();
            grid.ColumnCount = 1;
            grid.Rows.Add();
            // The cell is placed in a real grid row before it is returned and tested.
            grid[0, 0] = cell;
            return cell;
        }

        static bool Refused(CyGridTextBox cell, char key)
        {
            KeyPressEventArgs e = new KeyPressEventArgs(key);
            // The handler is called with a null sender; Handled set to true means the key was
            // refused.
            cell.GridTextBox_KeyPress(null, e);
            return e.Handled;
        }

        [Fact]
        public void TextCellsFilterKeysAndRefuseWhatIsNoNumberOfTheirBase()
        {
            CyTextParameter hex, dec, text;
            CyGridTextBox hexCell = TextCell("0", out hex), decCell = TextCell("1", out dec), textCell = TextCell("2", out text);
            Assert.False(Refused(hexCell, 'f') || Refused(hexCell, '\b') || Refused(decCell, '9') || Refused(textCell, 'g'));
            Assert.True(Refused(hexCell, 'g') && Refused(decCell, 'A'));

            // "1FFFFFFFF" has nine digits, one over Limit 8, so the hex cell fails validation. An
            // empty value fails the decimal cell but passes the text cell.
            hexCell.Value = "1FFFFFFFF";
            decCell.Value = "";
            textCell.Value = "";
            Assert.False(hexCell.GridTextBox_Validating() || decCell.GridTextBox_Validating());
            Assert.True(textCell.GridTextBox_Validating());

            // A refused value never reaches the parameter; an accepted one is cut to the range.
            decCell.CellValueChanged();
            // The decimal cell's empty value was refused, so the parameter and the cell both stay
            // at "10".
            Assert.Equal("10", dec.Text);
            Assert.Equal("10", decCell.Value);
            decCell.Value = "300";
            // _saved is set true first so the assert can show that an accepted change marks the
            // configuration unsaved. 300 is cut to the Max of 255.
            CyUtility._saved = true;
            decCell.CellValueChanged();
            Assert.Equal("255", dec.Text);
            Assert.Equal("255", decCell.Value);
            Assert.False(CyUtility._saved);
        }
    
        static CyConfigTreeNode Node(CyConfigurationGUI gui, params string[] path)
        {
            // The walk starts at the single root node, and First throws when no child has the
            // given text.
            TreeNode node = gui.tvConfiguration.Nodes[0];
            foreach (string name in path)
            {
                node = node.Nodes.Cast<TreeNode>().First(n => n.Text == name);
            }
            return (CyConfigTreeNode)node;
        }

        static Control Open(CyConfigurationGUI gui, params string[] path)
        {
            gui.tvConfiguration.SelectedNode = Node(gui, path);
            return Page(gui);
        }

        static Control Page(CyConfigurationGUI gui)
        {
            // The page is the first control of Panel2 of the SplitContainer three parents above
            // the tree.
            return ((SplitContainer)gui.tvConfiguration.Parent.Parent.Parent).Panel2.Controls[0];
        }

        static DataGridView Grid(CyConfigurationGUI gui)
        {
            return Page(gui).Controls.OfType<DataGridView>().First();
        }

        /// <summary>
        /// Types into the value cell of the row or picks its option, as the user does; a text edit
        /// is left open unless commit is set.
        /// </summary>
        static void Edit(CyConfigurationGUI gui, string row, string value, bool commit = true)
        {
            DataGridView grid = Grid(gui);
            // Rows are matched by the start of their label, so "Enable" matches a label that
            // begins with it.
            int index = grid.Rows.Cast<DataGridViewRow>().First(r => ((string)r.Cells[0].Value).StartsWith(row)).Index;
            grid.CurrentCell = grid[1, index];
            ComboBox combo = grid.EditingControl as ComboBox;
            if (combo != null)
            {
                combo.SelectedIndex = combo.FindStringExact(value);
                return;
            }
            grid.EditingControl.Text = value;
            if (commit)
            {
                // Moving the current cell to the label column ends the edit and commits the typed
                // text.
                grid.CurrentCell = grid[0, index];
            }
        }

        /// <summary>
        /// A new CCG3 configuration page, shown in the form.
        /// </summary>
        static CyConfigurationGUI ShowNewCcg3(Form form)
        {
            CyWAppType app = CyAppListXmlInf.GetFamilyList().First(f => f.ToString() == "CCG3").GetAppTypes()[0];
            CyConfigurationGUI gui = new CyConfigurationGUI(app);
            form.Controls.Add(gui);
            form.Show();
            return gui;
        }

        /// <summary>
        /// Types the key into the cell editor that the grid shows; true when a handler refused it.
        /// </summary>
        static bool RefusedByEditor(DataGridView grid, char key)
        {
            KeyPressEventArgs e = new KeyPressEventArgs(key);
            // OnKeyPress is protected, so reflection calls it on the editing control to run every
            // KeyPress handler attached there.
            typeof(Control).GetMethod("OnKeyPress", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(grid.EditingControl, new object[] { e });
            return e.Handled;
        }

        [Fact]
        public void CellEditorsAndTreeKeysFollowTheCellAndNodeTheyReach()
        {
            Form form = new Form();
            CyConfigurationGUI gui = ShowNewCcg3(form);

            // A hex cell edited after a decimal and a drop-down cell filters its keys as hex alone.
            Open(gui, "Port 0", "Source Capabilities Extended");
            // A decimal cell and a drop-down are edited first; the XID hex cell must still accept
            // 'A' and refuse 'g'.
            Edit(gui, "Firmware Version", "10");
            Edit(gui, "Load Step", "500 mA/us");
            DataGridView grid = Grid(gui);
            grid.CurrentCell = grid[1, grid.Rows.Cast<DataGridViewRow>().First(r => (string)r.Cells[0].Value == "XID").Index];
            Assert.False(RefusedByEditor(grid, 'A'));
            Assert.True(RefusedByEditor(grid, 'g'));

            // At either end of the tree no enabled node is found.
            Assert.Null(((CyConfigTreeNode)gui.tvConfiguration.Nodes[0]).GetPrevEnabledVisibleNode());
            Assert.Null(Node(gui, "User Parameters").GetNextEnabledVisibleNode());
            form.Close();
        }

        [Fact]
        public void EachKindOfPageTakesItsEditsIntoTheSavedFile()
        {
            Form form = new Form();
            CyConfigurationGUI gui = ShowNewCcg3(form);

            Open(gui, "Port 1", "VBUS UVP");
            Assert.Equal(1, Grid(gui).RowCount);
            // Enabling VBUS UVP grows its page from 1 row to 4. The threshold of 300 is expected
            // back as "255".
            Edit(gui, "Enable", "Enabled");
            Assert.Equal(4, Grid(gui).RowCount);
            Edit(gui, "Threshold", "300");

            Control page = Open(gui, "User Parameters");
            Assert.IsType<CyUserParamGui>(page);
            // Unchecking the first check box leaves one row, and "AB" is saved as 41 42 padded to
            // "41420000".
            page.Controls.OfType<FlowLayoutPanel>().First().Controls.OfType<CheckBox>().First().Checked = false;
            Assert.Equal(1, Grid(gui).RowCount);
            Edit(gui, "Text", "AB");

            page = Open(gui, "Port 0", "SVIDs", "SVID 0");
            Assert.IsType<CyResizable2Gui>(page);
            ToolStrip strip = page.Controls.OfType<ToolStrip>().First();
            // The strip draws only the buttons it owns (under Mono, not those given to its constructor).
            Assert.All(strip.Items.Cast<ToolStripItem>(), i => Assert.Same(strip, i.Owner));
            // The first strip button adds a mode; its text edit is left open on purpose.
            strip.Items[0].PerformClick();
            Edit(gui, "Mode 1", "12AB", false);

            string path = Path.Combine(Path.GetTempPath(), "SyriRelConfigWindowTests.xml");
            // With _saveToFw off, SaveToFileInConfigMode writes the configuration to _outPath1.
            CyUtility._saveToFw = false;
            CyUtility._outPath1 = path;
            // UpdateCellValue commits the mode edit that is still open; the saved file is expected
            // to hold "12AB".
            gui.UpdateCellValue();
            gui.SaveToFileInConfigMode();
            form.Close();

            // The saved file is reopened with a null application, and each node's _xmlNode holds
            // the values that were read.
            CyConfigurationGUI saved = new CyConfigurationGUI(null, path);
            CyConfigNode uvp = Node(saved, "Port 1", "VBUS UVP")._xmlNode;
            Assert.Equal(1u, uvp.DropParam("enable").Selected);
            Assert.Equal("255", uvp.TextParam("thresh").Text);
            Assert.Equal("41420000", Node(saved, "User Parameters")._xmlNode.TextParam("param_1").Text);
            Assert.Equal("12AB", ((CyResizableNode2)Node(saved, "Port 0", "SVIDs", "SVID 0")._xmlNode).remParams.Cast<CyTextParameter>().Last().Text);
        }
    }
}
