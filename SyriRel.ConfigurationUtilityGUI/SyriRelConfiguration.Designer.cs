namespace SyriRel.ConfigurationUtilityGUI
{
    partial class SyriRelConfiguration
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ToolStrip tlsUsbPdConfig;
        private System.Windows.Forms.MenuStrip mnuUsbPdConfig;
        public  System.Windows.Forms.TabControl tabUsbPdConfig;
        private System.Windows.Forms.ToolStripMenuItem tlsMenuFile;
        private System.Windows.Forms.ToolStripMenuItem tlsMenNew;
        private System.Windows.Forms.ToolStripMenuItem tlsMenuOpen;
        private System.Windows.Forms.ToolStripSeparator tlsSeparator1;
        private System.Windows.Forms.ToolStripMenuItem tlsMenuSave;
        private System.Windows.Forms.ToolStripMenuItem tlsMenuExit;
        private System.Windows.Forms.ToolStripMenuItem tlsMnuTools;
        private System.Windows.Forms.ToolStripMenuItem tlsMenuFwUpdate;
        private System.Windows.Forms.ToolStripMenuItem tlsMenuHelp;
        private System.Windows.Forms.ToolStripMenuItem tlsMenuAbout;
        private System.Windows.Forms.ToolStripButton tlsBtnRead;
        private System.Windows.Forms.ToolStripMenuItem tlsMenuTopics;
        private System.Windows.Forms.ToolStripMenuItem tlsMenuConfigure;
        private System.Windows.Forms.ToolStripMenuItem tlsMenuRead;
        private System.Windows.Forms.ToolStripMenuItem tlsMenuManual;
        private System.Windows.Forms.ToolStripButton tlsBtnFwUpdt;
        private System.Windows.Forms.ToolStripButton tlsBtnConfigure;
        private System.Windows.Forms.ToolStripButton tlsBtnSave;
        private System.Windows.Forms.ToolStripButton tlsBtnNew;
        private System.Windows.Forms.ToolStripButton tlsBtnOpen;
        private System.Windows.Forms.ToolStripSeparator tlsSeparator2;
        private System.Windows.Forms.ToolStripMenuItem tlsMenuEmcaBatch;
        private System.Windows.Forms.ToolStripSeparator tlsSeparator3;
        private System.Windows.Forms.TabPage tabStartPage;
        private System.Windows.Forms.WebBrowser webPage;
        private System.Windows.Forms.TabControl tabMessage;
        private System.Windows.Forms.TabPage tabHelp;
        private System.Windows.Forms.RichTextBox rtxtHelp;
        private System.Windows.Forms.TabPage tabMsg;
        private System.Windows.Forms.ToolStripButton btnClearLog;
        private System.Windows.Forms.ToolStripMenuItem tlsMenuDongleBatch;
        private System.Windows.Forms.ToolStripMenuItem tlsMenuOption;
        private System.Windows.Forms.ToolStripButton btnSaveLog;
        private System.Windows.Forms.ToolStrip tlsMsgLog;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.StatusStrip tlsStatus;
        private System.Windows.Forms.ToolStripStatusLabel lblTlsStatus1;
        private System.Windows.Forms.ToolStripStatusLabel lblDeviceCount;
        private System.Windows.Forms.ToolStripProgressBar prgPercent;
        private System.Windows.Forms.ToolStripStatusLabel lblProgressPerc;
        private System.Windows.Forms.ToolStripStatusLabel lblConfigType;
        private System.Windows.Forms.RichTextBox msgLog;
        private System.Windows.Forms.ToolStripMenuItem tlsMenuOpenFw;
        private System.Windows.Forms.ToolStripMenuItem tlsMenuSaveFw;
        private System.Windows.Forms.ToolStripMenuItem tlsMenuMtk;
        private System.Windows.Forms.SplitContainer splitContainer1;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                PerformDispose();
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SyriRelConfiguration));
            this.tlsUsbPdConfig = new System.Windows.Forms.ToolStrip();
            this.tlsBtnNew = new System.Windows.Forms.ToolStripButton();
            this.tlsBtnOpen = new System.Windows.Forms.ToolStripButton();
            this.tlsBtnSave = new System.Windows.Forms.ToolStripButton();
            this.tlsSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tlsBtnRead = new System.Windows.Forms.ToolStripButton();
            this.tlsBtnConfigure = new System.Windows.Forms.ToolStripButton();
            this.tlsBtnFwUpdt = new System.Windows.Forms.ToolStripButton();
            this.mnuUsbPdConfig = new System.Windows.Forms.MenuStrip();
            this.tlsMenuFile = new System.Windows.Forms.ToolStripMenuItem();
            this.tlsMenNew = new System.Windows.Forms.ToolStripMenuItem();
            this.tlsMenuOpen = new System.Windows.Forms.ToolStripMenuItem();
            this.tlsMenuSave = new System.Windows.Forms.ToolStripMenuItem();
            this.tlsMenuOpenFw = new System.Windows.Forms.ToolStripMenuItem();
            this.tlsMenuSaveFw = new System.Windows.Forms.ToolStripMenuItem();
            this.tlsSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tlsMenuRead = new System.Windows.Forms.ToolStripMenuItem();
            this.tlsSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.tlsMenuExit = new System.Windows.Forms.ToolStripMenuItem();
            this.tlsMnuTools = new System.Windows.Forms.ToolStripMenuItem();
            this.tlsMenuFwUpdate = new System.Windows.Forms.ToolStripMenuItem();
            this.tlsMenuConfigure = new System.Windows.Forms.ToolStripMenuItem();
            this.tlsMenuEmcaBatch = new System.Windows.Forms.ToolStripMenuItem();
            this.tlsMenuDongleBatch = new System.Windows.Forms.ToolStripMenuItem();
            this.tlsMenuMtk = new System.Windows.Forms.ToolStripMenuItem();
            this.tlsMenuOption = new System.Windows.Forms.ToolStripMenuItem();
            this.tlsMenuHelp = new System.Windows.Forms.ToolStripMenuItem();
            this.tlsMenuTopics = new System.Windows.Forms.ToolStripMenuItem();
            this.tlsMenuManual = new System.Windows.Forms.ToolStripMenuItem();
            this.tlsMenuAbout = new System.Windows.Forms.ToolStripMenuItem();
            this.tabUsbPdConfig = new System.Windows.Forms.TabControl();
            this.tabStartPage = new System.Windows.Forms.TabPage();
            this.webPage = new System.Windows.Forms.WebBrowser();
            this.tabMessage = new System.Windows.Forms.TabControl();
            this.tabHelp = new System.Windows.Forms.TabPage();
            this.rtxtHelp = new System.Windows.Forms.RichTextBox();
            this.tabMsg = new System.Windows.Forms.TabPage();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.tlsMsgLog = new System.Windows.Forms.ToolStrip();
            this.btnSaveLog = new System.Windows.Forms.ToolStripButton();
            this.btnClearLog = new System.Windows.Forms.ToolStripButton();
            this.msgLog = new System.Windows.Forms.RichTextBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.tlsStatus = new System.Windows.Forms.StatusStrip();
            this.lblTlsStatus1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.lblDeviceCount = new System.Windows.Forms.ToolStripStatusLabel();
            this.lblConfigType = new System.Windows.Forms.ToolStripStatusLabel();
            this.prgPercent = new System.Windows.Forms.ToolStripProgressBar();
            this.lblProgressPerc = new System.Windows.Forms.ToolStripStatusLabel();
            this.tlsUsbPdConfig.SuspendLayout();
            this.mnuUsbPdConfig.SuspendLayout();
            this.tabUsbPdConfig.SuspendLayout();
            this.tabStartPage.SuspendLayout();
            this.tabMessage.SuspendLayout();
            this.tabHelp.SuspendLayout();
            this.tabMsg.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.tlsMsgLog.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.tlsStatus.SuspendLayout();
            this.SuspendLayout();
            // 
            // tlsUsbPdConfig
            // 
            this.tlsUsbPdConfig.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tlsUsbPdConfig.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.tlsUsbPdConfig.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tlsBtnNew,
            this.tlsBtnOpen,
            this.tlsBtnSave,
            this.tlsSeparator2,
            this.tlsBtnRead,
            this.tlsBtnConfigure,
            this.tlsBtnFwUpdt});
            this.tlsUsbPdConfig.Location = new System.Drawing.Point(0, 28);
            this.tlsUsbPdConfig.Name = "tlsUsbPdConfig";
            this.tlsUsbPdConfig.Size = new System.Drawing.Size(923, 27);
            this.tlsUsbPdConfig.TabIndex = 0;
            this.tlsUsbPdConfig.TabStop = true;
            this.tlsUsbPdConfig.Text = "toolStrip1";
            // 
            // tlsBtnNew
            // 
            this.tlsBtnNew.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tlsBtnNew.Image = ((System.Drawing.Image)(resources.GetObject("tlsBtnNew.Image")));
            this.tlsBtnNew.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tlsBtnNew.Name = "tlsBtnNew";
            this.tlsBtnNew.Size = new System.Drawing.Size(24, 24);
            this.tlsBtnNew.Text = "New";
            this.tlsBtnNew.Click += new System.EventHandler(this.TlsBtnNew_Click);
            // 
            // tlsBtnOpen
            // 
            this.tlsBtnOpen.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tlsBtnOpen.Image = ((System.Drawing.Image)(resources.GetObject("tlsBtnOpen.Image")));
            this.tlsBtnOpen.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tlsBtnOpen.Name = "tlsBtnOpen";
            this.tlsBtnOpen.Size = new System.Drawing.Size(24, 24);
            this.tlsBtnOpen.Text = "Save";
            this.tlsBtnOpen.ToolTipText = "Open";
            this.tlsBtnOpen.Click += new System.EventHandler(this.TlsBtnOpen_Click);
            // 
            // tlsBtnSave
            // 
            this.tlsBtnSave.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tlsBtnSave.Enabled = false;
            this.tlsBtnSave.Image = global::SyriRel.ConfigurationUtilityGUI.Properties.Resources.save;
            this.tlsBtnSave.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tlsBtnSave.Name = "tlsBtnSave";
            this.tlsBtnSave.Size = new System.Drawing.Size(24, 24);
            this.tlsBtnSave.Text = "Save As";
            this.tlsBtnSave.Click += new System.EventHandler(this.TlsBtnSave_Click);
            // 
            // tlsSeparator2
            // 
            this.tlsSeparator2.Name = "tlsSeparator2";
            this.tlsSeparator2.Size = new System.Drawing.Size(6, 27);
            // 
            // tlsBtnRead
            // 
            this.tlsBtnRead.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tlsBtnRead.Image = global::SyriRel.ConfigurationUtilityGUI.Properties.Resources.read_device_new;
            this.tlsBtnRead.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tlsBtnRead.Name = "tlsBtnRead";
            this.tlsBtnRead.Size = new System.Drawing.Size(24, 24);
            this.tlsBtnRead.Text = "Read from Device";
            this.tlsBtnRead.ToolTipText = "Read from Device";
            this.tlsBtnRead.Click += new System.EventHandler(this.TlsBtnRead_Click);
            // 
            // tlsBtnConfigure
            // 
            this.tlsBtnConfigure.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tlsBtnConfigure.Enabled = false;
            this.tlsBtnConfigure.Image = global::SyriRel.ConfigurationUtilityGUI.Properties.Resources.configure;
            this.tlsBtnConfigure.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tlsBtnConfigure.Name = "tlsBtnConfigure";
            this.tlsBtnConfigure.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.tlsBtnConfigure.Size = new System.Drawing.Size(24, 24);
            this.tlsBtnConfigure.Text = "Configure Device";
            this.tlsBtnConfigure.ToolTipText = "Configure Device";
            this.tlsBtnConfigure.Click += new System.EventHandler(this.TlsBtnConfigure_Click);
            // 
            // tlsBtnFwUpdt
            // 
            this.tlsBtnFwUpdt.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tlsBtnFwUpdt.Image = global::SyriRel.ConfigurationUtilityGUI.Properties.Resources.write_device_new;
            this.tlsBtnFwUpdt.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tlsBtnFwUpdt.Name = "tlsBtnFwUpdt";
            this.tlsBtnFwUpdt.Size = new System.Drawing.Size(24, 24);
            this.tlsBtnFwUpdt.Text = "FirmwareUpdate";
            this.tlsBtnFwUpdt.ToolTipText = "Firmware Update";
            this.tlsBtnFwUpdt.Click += new System.EventHandler(this.tlsBtnFwUpdt_Click);
            // 
            // mnuUsbPdConfig
            // 
            this.mnuUsbPdConfig.BackColor = System.Drawing.SystemColors.Control;
            this.mnuUsbPdConfig.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.mnuUsbPdConfig.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tlsMenuFile,
            this.tlsMnuTools,
            this.tlsMenuHelp});
            this.mnuUsbPdConfig.Location = new System.Drawing.Point(0, 0);
            this.mnuUsbPdConfig.Name = "mnuUsbPdConfig";
            this.mnuUsbPdConfig.Padding = new System.Windows.Forms.Padding(2, 2, 0, 2);
            this.mnuUsbPdConfig.Size = new System.Drawing.Size(923, 28);
            this.mnuUsbPdConfig.Stretch = false;
            this.mnuUsbPdConfig.TabIndex = 14;
            this.mnuUsbPdConfig.Text = "menuStrip1";
            // 
            // tlsMenuFile
            // 
            this.tlsMenuFile.Checked = true;
            this.tlsMenuFile.CheckState = System.Windows.Forms.CheckState.Checked;
            this.tlsMenuFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tlsMenNew,
            this.tlsMenuOpen,
            this.tlsMenuSave,
            this.tlsMenuOpenFw,
            this.tlsMenuSaveFw,
            this.tlsSeparator1,
            this.tlsMenuRead,
            this.tlsSeparator3,
            this.tlsMenuExit});
            this.tlsMenuFile.Name = "tlsMenuFile";
            this.tlsMenuFile.Size = new System.Drawing.Size(44, 24);
            this.tlsMenuFile.Text = "&File";
            // 
            // tlsMenNew
            // 
            this.tlsMenNew.Image = global::SyriRel.ConfigurationUtilityGUI.Properties.Resources._new;
            this.tlsMenNew.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tlsMenNew.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tlsMenNew.Name = "tlsMenNew";
            this.tlsMenNew.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.N)));
            this.tlsMenNew.Size = new System.Drawing.Size(339, 26);
            this.tlsMenNew.Text = "&New";
            this.tlsMenNew.Click += new System.EventHandler(this.TlsBtnNew_Click);
            // 
            // tlsMenuOpen
            // 
            this.tlsMenuOpen.Image = global::SyriRel.ConfigurationUtilityGUI.Properties.Resources.open;
            this.tlsMenuOpen.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tlsMenuOpen.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tlsMenuOpen.Name = "tlsMenuOpen";
            this.tlsMenuOpen.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O)));
            this.tlsMenuOpen.Size = new System.Drawing.Size(339, 26);
            this.tlsMenuOpen.Text = "&Open";
            this.tlsMenuOpen.Click += new System.EventHandler(this.TlsBtnOpen_Click);
            // 
            // tlsMenuSave
            // 
            this.tlsMenuSave.Enabled = false;
            this.tlsMenuSave.Image = global::SyriRel.ConfigurationUtilityGUI.Properties.Resources.save;
            this.tlsMenuSave.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tlsMenuSave.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tlsMenuSave.Name = "tlsMenuSave";
            this.tlsMenuSave.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S)));
            this.tlsMenuSave.Size = new System.Drawing.Size(339, 26);
            this.tlsMenuSave.Text = "&Save As";
            this.tlsMenuSave.Click += new System.EventHandler(this.TlsBtnSave_Click);
            // 
            // tlsMenuOpenFw
            // 
            this.tlsMenuOpenFw.Image = global::SyriRel.ConfigurationUtilityGUI.Properties.Resources.read_from_dev;
            this.tlsMenuOpenFw.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tlsMenuOpenFw.Name = "tlsMenuOpenFw";
            this.tlsMenuOpenFw.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.O)));
            this.tlsMenuOpenFw.Size = new System.Drawing.Size(339, 26);
            this.tlsMenuOpenFw.Text = "Read from Firwmare File";
            this.tlsMenuOpenFw.Click += new System.EventHandler(this.TlsMenuOpenFw_Click);
            // 
            // tlsMenuSaveFw
            // 
            this.tlsMenuSaveFw.Enabled = false;
            this.tlsMenuSaveFw.Image = global::SyriRel.ConfigurationUtilityGUI.Properties.Resources.save_file_new;
            this.tlsMenuSaveFw.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tlsMenuSaveFw.Name = "tlsMenuSaveFw";
            this.tlsMenuSaveFw.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.S)));
            this.tlsMenuSaveFw.Size = new System.Drawing.Size(339, 26);
            this.tlsMenuSaveFw.Text = "Save to Firmware File";
            this.tlsMenuSaveFw.Click += new System.EventHandler(this.TlsMenuSaveFw_Click);
            // 
            // tlsSeparator1
            // 
            this.tlsSeparator1.Name = "tlsSeparator1";
            this.tlsSeparator1.Size = new System.Drawing.Size(336, 6);
            // 
            // tlsMenuRead
            // 
            this.tlsMenuRead.Image = global::SyriRel.ConfigurationUtilityGUI.Properties.Resources.read_device_new;
            this.tlsMenuRead.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tlsMenuRead.Name = "tlsMenuRead";
            this.tlsMenuRead.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.R)));
            this.tlsMenuRead.Size = new System.Drawing.Size(339, 26);
            this.tlsMenuRead.Text = "Read from Device";
            this.tlsMenuRead.Click += new System.EventHandler(this.TlsBtnRead_Click);
            // 
            // tlsSeparator3
            // 
            this.tlsSeparator3.Name = "tlsSeparator3";
            this.tlsSeparator3.Size = new System.Drawing.Size(336, 6);
            // 
            // tlsMenuExit
            // 
            this.tlsMenuExit.Image = global::SyriRel.ConfigurationUtilityGUI.Properties.Resources.exit;
            this.tlsMenuExit.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tlsMenuExit.Name = "tlsMenuExit";
            this.tlsMenuExit.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.F4)));
            this.tlsMenuExit.Size = new System.Drawing.Size(339, 26);
            this.tlsMenuExit.Text = "Exit";
            this.tlsMenuExit.Click += new System.EventHandler(this.TlsMenuExit_Click);
            // 
            // tlsMnuTools
            // 
            this.tlsMnuTools.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tlsMenuFwUpdate,
            this.tlsMenuConfigure,
            this.tlsMenuEmcaBatch,
            this.tlsMenuDongleBatch,
            this.tlsMenuMtk,
            this.tlsMenuOption});
            this.tlsMnuTools.Name = "tlsMnuTools";
            this.tlsMnuTools.Size = new System.Drawing.Size(57, 24);
            this.tlsMnuTools.Text = "&Tools";
            // 
            // tlsMenuFwUpdate
            // 
            this.tlsMenuFwUpdate.Image = global::SyriRel.ConfigurationUtilityGUI.Properties.Resources.write_device_new;
            this.tlsMenuFwUpdate.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tlsMenuFwUpdate.Name = "tlsMenuFwUpdate";
            this.tlsMenuFwUpdate.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.W)));
            this.tlsMenuFwUpdate.Size = new System.Drawing.Size(294, 26);
            this.tlsMenuFwUpdate.Text = "Firmware Update";
            this.tlsMenuFwUpdate.Click += new System.EventHandler(this.tlsBtnFwUpdt_Click);
            // 
            // tlsMenuConfigure
            // 
            this.tlsMenuConfigure.Enabled = false;
            this.tlsMenuConfigure.Image = global::SyriRel.ConfigurationUtilityGUI.Properties.Resources.configure;
            this.tlsMenuConfigure.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tlsMenuConfigure.Name = "tlsMenuConfigure";
            this.tlsMenuConfigure.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.W)));
            this.tlsMenuConfigure.Size = new System.Drawing.Size(294, 26);
            this.tlsMenuConfigure.Text = "Configure Device";
            this.tlsMenuConfigure.Click += new System.EventHandler(this.TlsBtnConfigure_Click);
            // 
            // tlsMenuEmcaBatch
            // 
            this.tlsMenuEmcaBatch.Image = global::SyriRel.ConfigurationUtilityGUI.Properties.Resources.batch_program;
            this.tlsMenuEmcaBatch.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tlsMenuEmcaBatch.Name = "tlsMenuEmcaBatch";
            this.tlsMenuEmcaBatch.Size = new System.Drawing.Size(294, 26);
            this.tlsMenuEmcaBatch.Text = "EMCA Batch Programmer";
            this.tlsMenuEmcaBatch.Click += new System.EventHandler(this.TlsMenuEmcaBatch_Click);
            // 
            // tlsMenuDongleBatch
            // 
            this.tlsMenuDongleBatch.Image = global::SyriRel.ConfigurationUtilityGUI.Properties.Resources.dongle_batch_program;
            this.tlsMenuDongleBatch.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tlsMenuDongleBatch.Name = "tlsMenuDongleBatch";
            this.tlsMenuDongleBatch.Size = new System.Drawing.Size(294, 26);
            this.tlsMenuDongleBatch.Text = "Dongle Batch Programmer";
            this.tlsMenuDongleBatch.Click += new System.EventHandler(this.TlsMenuDongleBatch_Click);
            // 
            // tlsMenuMtk
            // 
            this.tlsMenuMtk.Image = global::SyriRel.ConfigurationUtilityGUI.Properties.Resources.mtk;
            this.tlsMenuMtk.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tlsMenuMtk.Name = "tlsMenuMtk";
            this.tlsMenuMtk.Size = new System.Drawing.Size(294, 26);
            this.tlsMenuMtk.Text = "Manufacturing Test Kit Tab";
            this.tlsMenuMtk.Click += new System.EventHandler(this.tlsMenuMtk_Click);
            // 
            // tlsMenuOption
            // 
            this.tlsMenuOption.Image = global::SyriRel.ConfigurationUtilityGUI.Properties.Resources.options;
            this.tlsMenuOption.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tlsMenuOption.Name = "tlsMenuOption";
            this.tlsMenuOption.Size = new System.Drawing.Size(294, 26);
            this.tlsMenuOption.Text = "Options";
            this.tlsMenuOption.Click += new System.EventHandler(this.TlsMenuOption_Click);
            // 
            // tlsMenuHelp
            // 
            this.tlsMenuHelp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tlsMenuTopics,
            this.tlsMenuManual,
            this.tlsMenuAbout});
            this.tlsMenuHelp.Name = "tlsMenuHelp";
            this.tlsMenuHelp.ShortcutKeys = System.Windows.Forms.Keys.F1;
            this.tlsMenuHelp.Size = new System.Drawing.Size(53, 24);
            this.tlsMenuHelp.Text = "&Help";
            // 
            // tlsMenuTopics
            // 
            this.tlsMenuTopics.Image = global::SyriRel.ConfigurationUtilityGUI.Properties.Resources.help;
            this.tlsMenuTopics.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tlsMenuTopics.Name = "tlsMenuTopics";
            this.tlsMenuTopics.ShortcutKeys = System.Windows.Forms.Keys.F1;
            this.tlsMenuTopics.Size = new System.Drawing.Size(166, 26);
            this.tlsMenuTopics.Text = "Topics";
            this.tlsMenuTopics.Click += new System.EventHandler(this.TlsMenuTopics_Click);
            // 
            // tlsMenuManual
            // 
            this.tlsMenuManual.Image = global::SyriRel.ConfigurationUtilityGUI.Properties.Resources.user_manual;
            this.tlsMenuManual.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tlsMenuManual.Name = "tlsMenuManual";
            this.tlsMenuManual.Size = new System.Drawing.Size(166, 26);
            this.tlsMenuManual.Text = "User Manual";
            this.tlsMenuManual.Click += new System.EventHandler(this.TlsMenuManual_Click);
            // 
            // tlsMenuAbout
            // 
            this.tlsMenuAbout.Image = global::SyriRel.ConfigurationUtilityGUI.Properties.Resources.about;
            this.tlsMenuAbout.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tlsMenuAbout.Name = "tlsMenuAbout";
            this.tlsMenuAbout.Size = new System.Drawing.Size(166, 26);
            this.tlsMenuAbout.Text = "&About...";
            this.tlsMenuAbout.Click += new System.EventHandler(this.TlsMenuAbout_Click);
            // 
            // tabUsbPdConfig
            // 
            this.tabUsbPdConfig.Controls.Add(this.tabStartPage);
            this.tabUsbPdConfig.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabUsbPdConfig.Location = new System.Drawing.Point(0, 0);
            this.tabUsbPdConfig.Margin = new System.Windows.Forms.Padding(4);
            this.tabUsbPdConfig.Name = "tabUsbPdConfig";
            this.tabUsbPdConfig.SelectedIndex = 0;
            this.tabUsbPdConfig.Size = new System.Drawing.Size(915, 384);
            this.tabUsbPdConfig.TabIndex = 1;
            this.tabUsbPdConfig.SelectedIndexChanged += new System.EventHandler(this.TabUsbPdConfig_SelectedIndexChanged);
            // 
            // tabStartPage
            // 
            this.tabStartPage.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.tabStartPage.AutoScroll = true;
            this.tabStartPage.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.tabStartPage.Controls.Add(this.webPage);
            this.tabStartPage.Location = new System.Drawing.Point(4, 25);
            this.tabStartPage.Margin = new System.Windows.Forms.Padding(4);
            this.tabStartPage.Name = "tabStartPage";
            this.tabStartPage.Padding = new System.Windows.Forms.Padding(4);
            this.tabStartPage.Size = new System.Drawing.Size(907, 355);
            this.tabStartPage.TabIndex = 5;
            this.tabStartPage.Tag = "0";
            this.tabStartPage.Text = "Start Page";
            // 
            // webPage
            // 
            this.webPage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webPage.Location = new System.Drawing.Point(4, 4);
            this.webPage.Margin = new System.Windows.Forms.Padding(4);
            this.webPage.Name = "webPage";
            this.webPage.Size = new System.Drawing.Size(899, 347);
            this.webPage.TabIndex = 0;
            this.webPage.Navigating += new System.Windows.Forms.WebBrowserNavigatingEventHandler(this.webPage_Navigating);
            // 
            // tabMessage
            // 
            this.tabMessage.Controls.Add(this.tabHelp);
            this.tabMessage.Controls.Add(this.tabMsg);
            this.tabMessage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabMessage.Location = new System.Drawing.Point(0, 0);
            this.tabMessage.Margin = new System.Windows.Forms.Padding(4);
            this.tabMessage.Name = "tabMessage";
            this.tabMessage.SelectedIndex = 0;
            this.tabMessage.Size = new System.Drawing.Size(915, 167);
            this.tabMessage.TabIndex = 2;
            // 
            // tabHelp
            // 
            this.tabHelp.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.tabHelp.Controls.Add(this.rtxtHelp);
            this.tabHelp.Location = new System.Drawing.Point(4, 25);
            this.tabHelp.Margin = new System.Windows.Forms.Padding(4);
            this.tabHelp.Name = "tabHelp";
            this.tabHelp.Padding = new System.Windows.Forms.Padding(4);
            this.tabHelp.Size = new System.Drawing.Size(907, 138);
            this.tabHelp.TabIndex = 0;
            this.tabHelp.Text = "Help";
            // 
            // rtxtHelp
            // 
            this.rtxtHelp.BackColor = System.Drawing.Color.White;
            this.rtxtHelp.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.rtxtHelp.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rtxtHelp.Location = new System.Drawing.Point(4, 4);
            this.rtxtHelp.Margin = new System.Windows.Forms.Padding(4);
            this.rtxtHelp.Name = "rtxtHelp";
            this.rtxtHelp.ReadOnly = true;
            this.rtxtHelp.Size = new System.Drawing.Size(899, 130);
            this.rtxtHelp.TabIndex = 0;
            this.rtxtHelp.Text = "";
            // 
            // tabMsg
            // 
            this.tabMsg.AutoScroll = true;
            this.tabMsg.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.tabMsg.Controls.Add(this.tableLayoutPanel2);
            this.tabMsg.Location = new System.Drawing.Point(4, 25);
            this.tabMsg.Margin = new System.Windows.Forms.Padding(4);
            this.tabMsg.Name = "tabMsg";
            this.tabMsg.Size = new System.Drawing.Size(766, 108);
            this.tabMsg.TabIndex = 1;
            this.tabMsg.Text = "Message";
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.AutoScroll = true;
            this.tableLayoutPanel2.AutoSize = true;
            this.tableLayoutPanel2.ColumnCount = 1;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Controls.Add(this.tlsMsgLog, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.msgLog, 0, 1);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel2.Margin = new System.Windows.Forms.Padding(4);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 2;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(766, 108);
            this.tableLayoutPanel2.TabIndex = 5;
            // 
            // tlsMsgLog
            // 
            this.tlsMsgLog.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlsMsgLog.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tlsMsgLog.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.tlsMsgLog.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnSaveLog,
            this.btnClearLog});
            this.tlsMsgLog.Location = new System.Drawing.Point(0, 0);
            this.tlsMsgLog.Name = "tlsMsgLog";
            this.tlsMsgLog.Size = new System.Drawing.Size(766, 28);
            this.tlsMsgLog.TabIndex = 0;
            this.tlsMsgLog.TabStop = true;
            // 
            // btnSaveLog
            // 
            this.btnSaveLog.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.btnSaveLog.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnSaveLog.Margin = new System.Windows.Forms.Padding(0);
            this.btnSaveLog.Name = "btnSaveLog";
            this.btnSaveLog.Size = new System.Drawing.Size(70, 28);
            this.btnSaveLog.Text = "Save log";
            this.btnSaveLog.Click += new System.EventHandler(this.BtnSaveLog_Click);
            // 
            // btnClearLog
            // 
            this.btnClearLog.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.btnClearLog.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnClearLog.Margin = new System.Windows.Forms.Padding(0);
            this.btnClearLog.Name = "btnClearLog";
            this.btnClearLog.Size = new System.Drawing.Size(47, 28);
            this.btnClearLog.Text = "Clear";
            this.btnClearLog.Click += new System.EventHandler(this.BtnClearLog_Click);
            // 
            // msgLog
            // 
            this.msgLog.BackColor = System.Drawing.Color.White;
            this.msgLog.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.msgLog.Dock = System.Windows.Forms.DockStyle.Fill;
            this.msgLog.Location = new System.Drawing.Point(4, 32);
            this.msgLog.Margin = new System.Windows.Forms.Padding(4);
            this.msgLog.Name = "msgLog";
            this.msgLog.ReadOnly = true;
            this.msgLog.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.ForcedVertical;
            this.msgLog.Size = new System.Drawing.Size(758, 72);
            this.msgLog.TabIndex = 1;
            this.msgLog.Text = "";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.mnuUsbPdConfig, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.tlsUsbPdConfig, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.splitContainer1, 0, 2);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(4);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 4;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(923, 649);
            this.tableLayoutPanel1.TabIndex = 25;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(4, 59);
            this.splitContainer1.Margin = new System.Windows.Forms.Padding(4);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.tabUsbPdConfig);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.tabMessage);
            this.splitContainer1.Size = new System.Drawing.Size(915, 556);
            this.splitContainer1.SplitterDistance = 384;
            this.splitContainer1.SplitterWidth = 5;
            this.splitContainer1.TabIndex = 15;
            // 
            // tlsStatus
            // 
            this.tlsStatus.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.tlsStatus.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lblTlsStatus1,
            this.lblDeviceCount,
            this.lblConfigType,
            this.prgPercent,
            this.lblProgressPerc});
            this.tlsStatus.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
            this.tlsStatus.Location = new System.Drawing.Point(0, 624);
            this.tlsStatus.Name = "tlsStatus";
            this.tlsStatus.Padding = new System.Windows.Forms.Padding(1, 0, 18, 0);
            this.tlsStatus.Size = new System.Drawing.Size(923, 25);
            this.tlsStatus.SizingGrip = false;
            this.tlsStatus.TabIndex = 26;
            this.tlsStatus.Text = "statusStrip1";
            // 
            // lblTlsStatus1
            // 
            this.lblTlsStatus1.Name = "lblTlsStatus1";
            this.lblTlsStatus1.Size = new System.Drawing.Size(136, 20);
            this.lblTlsStatus1.Text = "Devices connected:";
            // 
            // lblDeviceCount
            // 
            this.lblDeviceCount.Name = "lblDeviceCount";
            this.lblDeviceCount.Size = new System.Drawing.Size(17, 20);
            this.lblDeviceCount.Text = "0";
            // 
            // lblConfigType
            // 
            this.lblConfigType.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.lblConfigType.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.lblConfigType.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
            this.lblConfigType.BorderStyle = System.Windows.Forms.Border3DStyle.Adjust;
            this.lblConfigType.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.lblConfigType.Margin = new System.Windows.Forms.Padding(1, 3, 1, 2);
            this.lblConfigType.Name = "lblConfigType";
            this.lblConfigType.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblConfigType.Size = new System.Drawing.Size(4, 21);
            this.lblConfigType.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblConfigType.Visible = false;
            // 
            // prgPercent
            // 
            this.prgPercent.ControlAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.prgPercent.Margin = new System.Windows.Forms.Padding(20, 3, 1, 3);
            this.prgPercent.MarqueeAnimationSpeed = 1;
            this.prgPercent.Name = "prgPercent";
            this.prgPercent.Size = new System.Drawing.Size(125, 20);
            this.prgPercent.Visible = false;
            // 
            // lblProgressPerc
            // 
            this.lblProgressPerc.Margin = new System.Windows.Forms.Padding(0, 3, 20, 2);
            this.lblProgressPerc.Name = "lblProgressPerc";
            this.lblProgressPerc.Size = new System.Drawing.Size(29, 20);
            this.lblProgressPerc.Text = "0%";
            this.lblProgressPerc.Visible = false;
            // 
            // SyriRelConfiguration
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(120F, 120F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(923, 649);
            this.Controls.Add(this.tlsStatus);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MinimumSize = new System.Drawing.Size(800, 600);
            this.Name = "SyriRelConfiguration";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "EZ-PD Configuration Utility";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.UsbPdConfiguration_FormClosing);
            this.Load += new System.EventHandler(this.ZendabexConfiguration_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.ZendabexConfiguration_HelpRequested);
            this.tlsUsbPdConfig.ResumeLayout(false);
            this.tlsUsbPdConfig.PerformLayout();
            this.mnuUsbPdConfig.ResumeLayout(false);
            this.mnuUsbPdConfig.PerformLayout();
            this.tabUsbPdConfig.ResumeLayout(false);
            this.tabStartPage.ResumeLayout(false);
            this.tabMessage.ResumeLayout(false);
            this.tabHelp.ResumeLayout(false);
            this.tabMsg.ResumeLayout(false);
            this.tabMsg.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.tlsMsgLog.ResumeLayout(false);
            this.tlsMsgLog.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.tlsStatus.ResumeLayout(false);
            this.tlsStatus.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
