/*
 * Shows a configuration object as a tree on the left and an editing page for the selected node on
 * the right. Each constructor builds a CyConfigGuiInf from one kind of input and sets the shared
 * CyUtility open-path and saved flags. PopulateConfiguration then registers refresh callbacks and
 * builds the tree. Selecting a node swaps in a page chosen by the node's key, and the add and
 * remove buttons change the node set and clear the saved flag. Each save method first copies edits
 * into the internal object, then writes configuration files or firmware files and sets the saved
 * flag.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SyriRel.Utils;
using SyriRel.AppToolInterface;
using SyriRel.ConfigWindow.Properties;

namespace SyriRel.ConfigWindow
{
    public class CyConfigurationGUI : UserControl
    {
        /// <summary>
        /// The configuration being edited; the tree, the pages and every save go through it, so it
        /// must be set before PopulateConfiguration runs.
        /// </summary>
        private CyConfigGuiInf _configGui;
        /// <summary>
        /// The page now shown in the right panel; it is replaced on every selection and read by
        /// UpdateCellValue.
        /// </summary>
        private UserControl _paramPage;

        #region Constructors
       
        /// <summary>
        /// Creates a new instance of the ConfigurationGUI with the application. 
        /// Only one input at a time is required
        /// </summary>
		public CyConfigurationGUI(CyWAppType application, string path = null, uint sid = 0, string table = null, bool fwFile = false)
        {
            InitializeComponent();
            
            this.AutoSize = true;
            
            // The inputs are tried in this order and the first usable one wins, so passing both
            // application and path uses only application; the sid/table branch needs a nonzero sid
            // and a non-null table.
            if (application != null)
            {
                this._configGui = new CyConfigGuiInf(application);

                SyriRel.Utils.CyUtility._openedConfigPath = "";
                SyriRel.Utils.CyUtility._saved = false;
            }
            else if (path != null)
            {
                this._configGui = new CyConfigGuiInf(path);
                // A configuration opened from a file counts as saved, and its .cyacd path, built
                // from the given path, is remembered.
                SyriRel.Utils.CyUtility._openedConfigPath = CyFileManagerInf.RemoveExtension(path ) + ".cyacd";
                SyriRel.Utils.CyUtility._saved = true;
            }
            else if (sid != 0 && table != null)
            {
                this._configGui = new CyConfigGuiInf(sid, table);
                SyriRel.Utils.CyUtility._openedConfigPath = "";
                SyriRel.Utils.CyUtility._saved = false;
            }

            PopulateConfiguration();
        }
        /// <summary>
        /// Creates a new instance of the ConfigurationGUI with path of image file and index of image type
        /// </summary>
        /// <param name="path"> valid path of the image file</param>
        /// <param name="imgIndex">image type index</param>
        public CyConfigurationGUI(string path, uint imgIndex)
        {
            InitializeComponent();
            this.AutoSize = true;

            // An image-based configuration starts unsaved with no remembered path.
            this._configGui = new CyConfigGuiInf(path, imgIndex);           
            SyriRel.Utils.CyUtility._openedConfigPath = "";
            SyriRel.Utils.CyUtility._saved = false;
            PopulateConfiguration();
        }

        private void PopulateConfiguration()
        {
            // The callbacks are registered before the tree is built, so later changes inside
            // _configGui can refresh or reselect tree nodes through ReloadTreeNode and
            // ReSelectNode.
            this._configGui.SetRefreshCallback(new delRefreshNodeTree(ReloadTreeNode), new delSelectTreeNode(ReSelectNode));
            
            PopulateConfigTreeView();
            CyWAppType application = this._configGui.GetApplicationObject();
            SyriRelMessageHandler.SetFootLabel(application.GetFamilyName() + ": " + application.name);
            this.Update();
        }
        #endregion
        #region Methods
        /// <summary>
        /// Save the content in the internal object to .xml file and flatfile as .cyacd
        /// </summary>
        public bool SaveToFiles()
        {
            // Edits are copied into the internal object first so the written files include them;
            // rebuilding the tree also resets the selection to the root.
            _configGui.SaveToInternalObject();
            this.PopulateConfigTreeView();
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.Title = Resources.SaveDialogTitle;
            saveFileDialog.DefaultExt = "xml";
            saveFileDialog.Filter = "XML Files|*.xml";

            // RestoreDirectory puts the process's current directory back once the dialog closes.
            saveFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyComputer);
            saveFileDialog.RestoreDirectory = true;
            
            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                // The extension is stripped and the base is passed on so _configGui writes its
                // files from it. A cancelled dialog returns false and leaves the saved flag and
                // path as they were.
                string outfilebase = CyFileManagerInf.RemoveExtension(saveFileDialog.FileName);
                this._configGui.SaveToFiles(outfilebase);
                CyUtility._saved = true;
                CyUtility._openedConfigPath = outfilebase + ".cyacd";
                return true;
            }
            return false;
        }
        /// <summary>
        /// Save the content in the internal object to pre-loaded fw .cyacd or .hex file
        /// </summary>
        /// <param name="isConfigWithFw">Flag indicating whether to save configurations with or without firmware</param>
        public void SaveToFwFiles(bool isConfigWithFw)
        {
            _configGui.SaveToInternalObject();

            // An open dialog is used because the target is an existing firmware file that the
            // configuration is written into.
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Title = Resources.SelectFwFileDialogTitle;
            openFileDialog.DefaultExt = "hex";
            // With isConfigWithFw both .cyacd and .hex are offered; otherwise only .hex.
            if (isConfigWithFw)
            {
                openFileDialog.Filter = "CYACD & HEX Files|*.cyacd;*.hex";
            }
            else
            {
                openFileDialog.Filter = "HEX Files|*.hex";
            }

            openFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyComputer);
            openFileDialog.RestoreDirectory = true;

            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                string outFile = openFileDialog.FileName;
                this._configGui.SaveToFwFiles(outFile);
                CyUtility._saved = true;
                // Only a .cyacd target is remembered as the last firmware path; a .hex save just
                // sets the saved flag.
                if (CyFileManagerInf.GetExtension(outFile) == ".cyacd")
                {
                    CyUtility._lastSavedFwPath = outFile;
                }
            }
        }

        /// <summary>
        /// Saves without a dialog, using targets held in CyUtility. With _saveToFw it writes into
        /// _outPath1 and also into _outPath2 when that is not empty; otherwise it writes
        /// configuration files from the base of _outPath1.
        /// </summary>
        public void SaveToFileInConfigMode()
        {
            this._configGui.SaveToInternalObject();

            if (CyUtility._saveToFw)
            {
                this._configGui.SaveToFwFiles(CyUtility._outPath1);
                if (CyUtility._outPath2 != "")
                {
                    this._configGui.SaveToFwFiles(CyUtility._outPath2);
                }
            }
            else
            {
                this._configGui.SaveToFiles(CyFileManagerInf.RemoveExtension(CyUtility._outPath1));
            }
            CyUtility._saved = true;
        }

        /// <summary>
        /// Populates the configuration tree view.
        /// </summary>
        private void PopulateConfigTreeView()
        {
            // The tree is rebuilt from scratch under a made-up root with level 0 and empty key and
            // tag; if configNodes is null the tree holds only that root.
            this.tvConfiguration.Nodes.Clear();

            CyConfigNode rootNode = new CyConfigNode();
            rootNode.level = 0;
            rootNode.key = "";
            rootNode.tag = "";
            rootNode.name = this._configGui.name;
            rootNode.spec = Resources.ParentTreeViewRootToolTipText;
            CyConfigTreeNode treeRoot = new CyConfigTreeNode(rootNode);

            if (this._configGui.configNodes != null)
            {
                foreach (CyConfigNode node in this._configGui.configNodes)
                {
                    treeRoot.Nodes.Add(new CyConfigTreeNode(node));
                }
            }
            this.tvConfiguration.Nodes.Add(treeRoot);
            this.tvConfiguration.ExpandAll();
            
            // Selecting the root raises AfterSelect, which loads the root's page into the right
            // panel.
            this.tvConfiguration.SelectedNode = this.tvConfiguration.Nodes[0];
        }

        /// <summary>
        /// A null list refreshes the children of the selected node. Otherwise the list is reversed
        /// in place, so the caller's list is changed, and then handed to GetNode on the root to
        /// find the node to refresh and expand; for example ["b","a"] is passed on as ["a","b"].
        /// </summary>
        private void ReloadTreeNode(List<string> reloadList)
        {
            if (reloadList == null)
            {
                this.GetSelectedNode().RefreshSubNodeList();
            }
            else
            {
                reloadList.Reverse();
                CyConfigTreeNode treeNode = (this.tvConfiguration.Nodes[0] as CyConfigTreeNode).GetNode(reloadList);
                treeNode.RefreshSubNodeList();
                treeNode.ExpandAll();
            }
            
        }

        /// <summary>
        /// Uses the same in-place reversal as ReloadTreeNode. AfterSelect is then called directly,
        /// so the page is rebuilt even if the selection did not change; a null list only rebuilds
        /// the page for the current selection.
        /// </summary>
        private void ReSelectNode(List<string> reselectList)
        {
            if (reselectList != null)
            {
                reselectList.Reverse();
                TreeNode treeNode = (this.tvConfiguration.Nodes[0] as CyConfigTreeNode).GetNode(reselectList);
                this.tvConfiguration.SelectedNode = treeNode;
            }

            tvConfiguration_AfterSelect(new object(), new TreeViewEventArgs(new TreeNode()));
        }

        /// <summary>
        /// Returns null when the selection is not a CyConfigTreeNode; the two helpers below chain
        /// through it.
        /// </summary>
        private CyConfigTreeNode GetSelectedNode()
        {
            return this.tvConfiguration.SelectedNode as CyConfigTreeNode;
        }
        private CyConfigNode GetSelectedXmlNode()
        {
            return this.GetSelectedNode()._xmlNode;
        }
        private string GetSelectedNodeTag()
        {
            return this.GetSelectedXmlNode().tag;
        }
        #endregion

        #region Event handlers
        /// <summary>
        /// Works only from SelectedNode and ignores sender and e, which is why other methods call
        /// it with placeholder arguments.
        /// </summary>
        private void tvConfiguration_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (this.tvConfiguration.SelectedNode == null)
            {
                return;
            }

            SyriRelMessageHandler.SetHelpMessage(this.tvConfiguration.SelectedNode.ToolTipText);

            // Each button follows the selected node's own rules, so adding and removing are
            // offered only where that node allows them.
            this.btnAddNode.Enabled = this.GetSelectedXmlNode().AddingNodeSupported();
            this.btnRemoveNode.Enabled = this.GetSelectedXmlNode().IsRemovableNode();

            // The page taken off is disposed once the event that replaced it has returned, as that
            // may be an edit in its own grid.
            UserControl oldPage = this._paramPage;
            this.splCont1.Panel2.Controls.Clear();
            if (oldPage != null && this.IsHandleCreated)
                this.BeginInvoke(new MethodInvoker(oldPage.Dispose));
            // "svid_node" and "afc_src_caps" get the resizable page and need a CyResizableNode2,
            // "user_param" gets the user parameter page, and every other key gets the generic
            // parameter page.
            switch (this.GetSelectedXmlNode().key)
            {
                case "svid_node":
                case "afc_src_caps":
                    this._paramPage = new CyResizable2Gui(this.GetSelectedXmlNode() as CyResizableNode2);
                    break;
                case "user_param":
                    this._paramPage = new CyUserParamGui(this.GetSelectedXmlNode());
                    break;
                default:
                    this._paramPage = new CyParameterGui(this.GetSelectedXmlNode(), false);
                    break;
            }

            this.splCont1.Panel2.Controls.Add(this._paramPage);
        }

        /// <summary>
        /// Removal is done by the parent: the selected node's index among its siblings is passed to
        /// the parent's node, which must be a CyResizableNode1.
        /// </summary>
        private void BtnRemoveNode_Click(object sender, EventArgs e)
        {
            (this.GetSelectedNode().Parent._xmlNode as CyResizableNode1).RemoveNodeDynamically(this.GetSelectedNode().Index);
            CyUtility._saved = false;
        }

        /// <summary>
        /// Adding is done by the selected node itself, cast to CyResizableNode1; the button is
        /// enabled only when AddingNodeSupported returned true.
        /// </summary>
        private void BtnAddNode_Click(object sender, EventArgs e)
        {
			(this.GetSelectedXmlNode() as CyResizableNode1).AddNodeDynamically(true);
            CyUtility._saved = false;
        }

        /// <summary>
        /// Disabled nodes can never become selected. A mouse click leaves the selection where it
        /// was. A key press moves on in the same direction: if the target is the node just below
        /// the current one, selection jumps to the next enabled visible node, else to the previous
        /// one. For example, with A selected, B disabled and C below, Down targets B, which is A's
        /// next visible node, so the next enabled node is chosen. AfterSelect is then forced to
        /// load the new page.
        /// </summary>
        private void tvConfiguration_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            if ((e.Node as CyConfigTreeNode).Disable)
            {
                e.Cancel = true;

                if(e.Action == TreeViewAction.ByKeyboard)
                {
                    if (e.Node == this.GetSelectedNode().NextVisibleNode)
                    {
                        this.tvConfiguration.SelectedNode = this.GetSelectedNode().GetNextEnabledVisibleNode();
                    }
                    else
                    {
                        this.tvConfiguration.SelectedNode = this.GetSelectedNode().GetPrevEnabledVisibleNode();
                    }

                    tvConfiguration_AfterSelect(new object(),new TreeViewEventArgs(new TreeNode()));
                }
            }
        }
        #endregion

        /// <summary>
        /// Passes the call to the page now shown, which must implement ICyParamPage.
        /// </summary>
        public void UpdateCellValue()
        {
            (this._paramPage as ICyParamPage).UpdateCellValues();
        }

        #region Component Designer generated code

        /// <summary>
        /// Designer container; InitializeComponent creates no components, so it stays null and
        /// Dispose leaves the child controls to the base class.
        /// </summary>
        private IContainer components = null;
        private SplitContainer splCont1;
        public TreeView tvConfiguration;
        private TableLayoutPanel tableLayoutPanel1;
        private ToolStrip toolStrip1;
        private ToolStripButton btnAddNode;
        private ToolStripButton btnRemoveNode;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The left panel holds a two-row table with the toolbar in row 0 and the tree in row 1;
        /// the right panel starts empty and receives pages on selection. Both buttons start
        /// disabled until the first AfterSelect sets them.
        /// </summary>
        private void InitializeComponent()
        {
            this.splCont1 = new SplitContainer();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.tvConfiguration = new TreeView();
            this.toolStrip1 = new ToolStrip();
            this.btnAddNode = new ToolStripButton();
            this.btnRemoveNode = new ToolStripButton();
            this.splCont1.Panel1.SuspendLayout();
            this.splCont1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // splCont1
            // 
            this.splCont1.BackColor = SystemColors.ControlLightLight;
            this.splCont1.BorderStyle = BorderStyle.Fixed3D;
            this.splCont1.Dock = DockStyle.Fill;
            this.splCont1.Location = new Point(0, 0);
            this.splCont1.Name = "splCont1";
            this.splCont1.Panel1.Controls.Add(this.tableLayoutPanel1);
            this.splCont1.Panel1MinSize = 110;
            this.splCont1.Size = new Size(514, 117);
            this.splCont1.SplitterDistance = 152;
            this.splCont1.TabIndex = 0;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.tvConfiguration, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.toolStrip1, 0, 0);
            this.tableLayoutPanel1.Dock = DockStyle.Fill;
            this.tableLayoutPanel1.Location = new Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel1.Size = new Size(148, 113);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // tvConfiguration
            // 
            this.tvConfiguration.BorderStyle = BorderStyle.None;
            this.tvConfiguration.Dock = DockStyle.Fill;
            this.tvConfiguration.FullRowSelect = true;
            this.tvConfiguration.HideSelection = false;
            this.tvConfiguration.Location = new Point(3, 26);
            this.tvConfiguration.Name = "tvConfiguration";
            this.tvConfiguration.Size = new Size(142, 84);
            this.tvConfiguration.TabIndex = 1;
            this.tvConfiguration.BeforeSelect += new TreeViewCancelEventHandler(this.tvConfiguration_BeforeSelect);
            this.tvConfiguration.AfterSelect += new TreeViewEventHandler(this.tvConfiguration_AfterSelect);
            // 
            // toolStrip1
            // 
            this.toolStrip1.GripStyle = ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new ToolStripItem[] {
            this.btnAddNode,
            this.btnRemoveNode});
            this.toolStrip1.LayoutStyle = ToolStripLayoutStyle.Flow;
            this.toolStrip1.Location = new Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new Size(148, 23);
            this.toolStrip1.TabIndex = 0;
            this.toolStrip1.TabStop = true;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // btnAddNode
            // 
            this.btnAddNode.Enabled = false;
            this.btnAddNode.Image = Resources.Plus;
            this.btnAddNode.ImageTransparentColor = Color.Magenta;
            this.btnAddNode.Name = "btnAddNode";
            this.btnAddNode.Overflow = ToolStripItemOverflow.Never;
            this.btnAddNode.Size = new Size(49, 20);
            this.btnAddNode.Text = "Add";
            this.btnAddNode.Click += new EventHandler(this.BtnAddNode_Click);
            // 
            // btnRemoveNode
            // 
            this.btnRemoveNode.Enabled = false;
            this.btnRemoveNode.Image = Resources.Minus;
            this.btnRemoveNode.ImageTransparentColor = Color.Magenta;
            this.btnRemoveNode.Name = "btnRemoveNode";
            this.btnRemoveNode.Size = new Size(70, 20);
            this.btnRemoveNode.Text = "Remove";
            this.btnRemoveNode.ToolTipText = "Remove a node";
            this.btnRemoveNode.Click += new EventHandler(this.BtnRemoveNode_Click);
            // 
            // CyConfigurationGUI
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoSize = true;
            this.Controls.Add(this.splCont1);
            this.Name = "ConfigurationGUI";
            this.Size = new Size(514, 117);
            this.splCont1.Panel1.ResumeLayout(false);
            this.splCont1.Panel1.PerformLayout();
            this.splCont1.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }

}
