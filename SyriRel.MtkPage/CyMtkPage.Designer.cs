namespace SyriRel.MtkPage
{
    partial class CyMtkPage
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel4;
        private System.Windows.Forms.Label Configuration_Cyacd_Path;
        private System.Windows.Forms.TextBox txtCyacdPath;
        private System.Windows.Forms.Button btnBrowse;
        public System.Windows.Forms.CheckedListBox chkdLstBoxOptions;
        private System.Windows.Forms.DataGridView dataGridViewMtk;
        private CyGridViewCheckBoxColumn Check_box;
        private System.Windows.Forms.DataGridViewTextBoxColumn Sl_No;
        private System.Windows.Forms.DataGridViewTextBoxColumn Tester_ID;
        private System.Windows.Forms.DataGridViewTextBoxColumn Cable_ID;
        private System.Windows.Forms.DataGridViewTextBoxColumn Current_Status;
        private System.Windows.Forms.DataGridViewImageColumn Indicator;
        private System.Windows.Forms.DataGridViewButtonColumn Report;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton tlsBtnStart;
        private System.Windows.Forms.ToolStripButton tlsBtnStop;
        private System.Windows.Forms.ToolStripButton tlsBtnRefresh;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.ToolStripButton tlsBtnClose;
        private CyGridViewCheckBoxColumn cyGridViewCheckBoxColumn1;

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.chkdLstBoxOptions = new System.Windows.Forms.CheckedListBox();
            this.tableLayoutPanel4 = new System.Windows.Forms.TableLayoutPanel();
            this.Configuration_Cyacd_Path = new System.Windows.Forms.Label();
            this.txtCyacdPath = new System.Windows.Forms.TextBox();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.dataGridViewMtk = new System.Windows.Forms.DataGridView();
            this.Check_box = new CyGridViewCheckBoxColumn();
            this.Sl_No = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Tester_ID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Cable_ID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Current_Status = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Indicator = new System.Windows.Forms.DataGridViewImageColumn();
            this.Report = new System.Windows.Forms.DataGridViewButtonColumn();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.tlsBtnStart = new System.Windows.Forms.ToolStripButton();
            this.tlsBtnStop = new System.Windows.Forms.ToolStripButton();
            this.tlsBtnRefresh = new System.Windows.Forms.ToolStripButton();
            this.tlsBtnClose = new System.Windows.Forms.ToolStripButton();
            this.cyGridViewCheckBoxColumn1 = new CyGridViewCheckBoxColumn();
            this.tableLayoutPanel3.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.tableLayoutPanel4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewMtk)).BeginInit();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel3
            // 
            this.tableLayoutPanel3.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.tableLayoutPanel3.ColumnCount = 1;
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel3.Controls.Add(this.groupBox1, 0, 2);
            this.tableLayoutPanel3.Controls.Add(this.tableLayoutPanel4, 0, 1);
            this.tableLayoutPanel3.Controls.Add(this.dataGridViewMtk, 0, 3);
            this.tableLayoutPanel3.Controls.Add(this.toolStrip1, 0, 0);
            this.tableLayoutPanel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel3.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel3.Margin = new System.Windows.Forms.Padding(2);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            this.tableLayoutPanel3.RowCount = 4;
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel3.Size = new System.Drawing.Size(511, 351);
            this.tableLayoutPanel3.TabIndex = 3;
            // 
            // groupBox1
            // 
            this.groupBox1.AutoSize = true;
            this.groupBox1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.groupBox1.Controls.Add(this.chkdLstBoxOptions);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Left;
            this.groupBox1.Location = new System.Drawing.Point(3, 58);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(178, 74);
            this.groupBox1.TabIndex = 4;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Settings";
            // 
            // chkdLstBoxOptions
            // 
            this.chkdLstBoxOptions.BackColor = System.Drawing.SystemColors.Control;
            this.chkdLstBoxOptions.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.chkdLstBoxOptions.CheckOnClick = true;
            this.chkdLstBoxOptions.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkdLstBoxOptions.FormattingEnabled = true;
            this.chkdLstBoxOptions.Items.AddRange(new object[] {
            "Configure cable",
            "Test cable",
            "Stop test on failure"});
            this.chkdLstBoxOptions.Location = new System.Drawing.Point(12, 16);
            this.chkdLstBoxOptions.Margin = new System.Windows.Forms.Padding(0);
            this.chkdLstBoxOptions.Name = "chkdLstBoxOptions";
            this.chkdLstBoxOptions.Size = new System.Drawing.Size(163, 42);
            this.chkdLstBoxOptions.TabIndex = 0;
            this.chkdLstBoxOptions.SelectedValueChanged += new System.EventHandler(this.chkdLstBoxOptions_SelectedValueChanged);
            // 
            // tableLayoutPanel4
            // 
            this.tableLayoutPanel4.AutoSize = true;
            this.tableLayoutPanel4.ColumnCount = 3;
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel4.Controls.Add(this.Configuration_Cyacd_Path, 0, 0);
            this.tableLayoutPanel4.Controls.Add(this.txtCyacdPath, 1, 0);
            this.tableLayoutPanel4.Controls.Add(this.btnBrowse, 2, 0);
            this.tableLayoutPanel4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel4.Location = new System.Drawing.Point(2, 27);
            this.tableLayoutPanel4.Margin = new System.Windows.Forms.Padding(2);
            this.tableLayoutPanel4.Name = "tableLayoutPanel4";
            this.tableLayoutPanel4.RowCount = 1;
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel4.Size = new System.Drawing.Size(507, 26);
            this.tableLayoutPanel4.TabIndex = 0;
            // 
            // Configuration_Cyacd_Path
            // 
            this.Configuration_Cyacd_Path.AutoSize = true;
            this.Configuration_Cyacd_Path.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Configuration_Cyacd_Path.Location = new System.Drawing.Point(2, 2);
            this.Configuration_Cyacd_Path.Margin = new System.Windows.Forms.Padding(2);
            this.Configuration_Cyacd_Path.Name = "Configuration_Cyacd_Path";
            this.Configuration_Cyacd_Path.Size = new System.Drawing.Size(128, 22);
            this.Configuration_Cyacd_Path.TabIndex = 0;
            this.Configuration_Cyacd_Path.Text = "Configuration cyacd path:";
            this.Configuration_Cyacd_Path.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // txtCyacdPath
            // 
            this.txtCyacdPath.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txtCyacdPath.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtCyacdPath.Location = new System.Drawing.Point(134, 3);
            this.txtCyacdPath.Margin = new System.Windows.Forms.Padding(2);
            this.txtCyacdPath.Name = "txtCyacdPath";
            this.txtCyacdPath.Size = new System.Drawing.Size(340, 20);
            this.txtCyacdPath.TabIndex = 1;
            this.txtCyacdPath.TextChanged += new System.EventHandler(this.txtCyacdPath_TextChanged);
            // 
            // btnBrowse
            // 
            this.btnBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBrowse.Location = new System.Drawing.Point(478, 2);
            this.btnBrowse.Margin = new System.Windows.Forms.Padding(2);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(27, 22);
            this.btnBrowse.TabIndex = 2;
            this.btnBrowse.Text = "...";
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // dataGridViewMtk
            // 
            this.dataGridViewMtk.AllowUserToAddRows = false;
            this.dataGridViewMtk.AllowUserToDeleteRows = false;
            this.dataGridViewMtk.AllowUserToResizeColumns = false;
            this.dataGridViewMtk.AllowUserToResizeRows = false;
            this.dataGridViewMtk.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridViewMtk.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.DisplayedCells;
            this.dataGridViewMtk.BackgroundColor = System.Drawing.Color.White;
            this.dataGridViewMtk.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dataGridViewMtk.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.Black;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewMtk.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridViewMtk.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewMtk.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Check_box,
            this.Sl_No,
            this.Tester_ID,
            this.Cable_ID,
            this.Current_Status,
            this.Indicator,
            this.Report});
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.White;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridViewMtk.DefaultCellStyle = dataGridViewCellStyle2;
            this.dataGridViewMtk.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridViewMtk.GridColor = System.Drawing.Color.Black;
            this.dataGridViewMtk.Location = new System.Drawing.Point(2, 137);
            this.dataGridViewMtk.Margin = new System.Windows.Forms.Padding(2);
            this.dataGridViewMtk.MultiSelect = false;
            this.dataGridViewMtk.Name = "dataGridViewMtk";
            this.dataGridViewMtk.RowHeadersVisible = false;
            this.dataGridViewMtk.RowTemplate.DefaultCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewMtk.RowTemplate.Height = 20;
            this.dataGridViewMtk.RowTemplate.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewMtk.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.dataGridViewMtk.Size = new System.Drawing.Size(507, 212);
            this.dataGridViewMtk.TabIndex = 0;
            this.dataGridViewMtk.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewMtk_CellContentClick);
            this.dataGridViewMtk.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewMtk_CellValueChanged);
            // 
            // Check_box
            // 
            this.Check_box.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.Check_box.FalseValue = "0";
            this.Check_box.FillWeight = 5F;
            this.Check_box.HeaderText = "";
            this.Check_box.Name = "Check_box";
            this.Check_box.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.Check_box.TrueValue = "1";
            this.Check_box.Width = 30;
            // 
            // Sl_No
            // 
            this.Sl_No.FillWeight = 13F;
            this.Sl_No.HeaderText = "Sl No";
            this.Sl_No.Name = "Sl_No";
            this.Sl_No.ReadOnly = true;
            // 
            // Tester_ID
            // 
            this.Tester_ID.FillWeight = 25F;
            this.Tester_ID.HeaderText = "Tester ID";
            this.Tester_ID.Name = "Tester_ID";
            this.Tester_ID.ReadOnly = true;
            // 
            // Cable_ID
            // 
            this.Cable_ID.FillWeight = 25F;
            this.Cable_ID.HeaderText = "Cable ID";
            this.Cable_ID.Name = "Cable_ID";
            this.Cable_ID.ReadOnly = true;
            // 
            // Current_Status
            // 
            this.Current_Status.FillWeight = 75F;
            this.Current_Status.HeaderText = "Current Status";
            this.Current_Status.Name = "Current_Status";
            this.Current_Status.ReadOnly = true;
            // 
            // Indicator
            // 
            this.Indicator.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.Indicator.FillWeight = 5F;
            this.Indicator.HeaderText = "";
            this.Indicator.Name = "Indicator";
            this.Indicator.ReadOnly = true;
            this.Indicator.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.Indicator.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.Indicator.Width = 19;
            // 
            // Report
            // 
            this.Report.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle3.Padding = new System.Windows.Forms.Padding(20, 0, 20, 0);
            this.Report.DefaultCellStyle = dataGridViewCellStyle3;
            this.Report.FillWeight = 25F;
            this.Report.HeaderText = "";
            this.Report.Name = "Report";
            this.Report.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.Report.Text = "Open report";
            this.Report.ToolTipText = "Click here for opening log";
            this.Report.UseColumnTextForButtonValue = true;
            this.Report.Width = 5;
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tlsBtnStart,
            this.tlsBtnStop,
            this.tlsBtnRefresh,
            this.tlsBtnClose});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(511, 25);
            this.toolStrip1.TabIndex = 4;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // tlsBtnStart
            // 
            this.tlsBtnStart.Image = global::SyriRel.MtkPage.Properties.Resources._29;
            this.tlsBtnStart.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tlsBtnStart.Name = "tlsBtnStart";
            this.tlsBtnStart.Size = new System.Drawing.Size(51, 22);
            this.tlsBtnStart.Text = "Start";
            this.tlsBtnStart.ToolTipText = "Start MTK operation";
            this.tlsBtnStart.Click += new System.EventHandler(this.tlsBtnStart_Click);
            // 
            // tlsBtnStop
            // 
            this.tlsBtnStop.Image = global::SyriRel.MtkPage.Properties.Resources.stop1;
            this.tlsBtnStop.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tlsBtnStop.Name = "tlsBtnStop";
            this.tlsBtnStop.Size = new System.Drawing.Size(51, 22);
            this.tlsBtnStop.Text = "Stop";
            this.tlsBtnStop.ToolTipText = "Stop MTK operation";
            this.tlsBtnStop.Click += new System.EventHandler(this.tlsBtnStop_Click);
            // 
            // tlsBtnRefresh
            // 
            this.tlsBtnRefresh.Image = global::SyriRel.MtkPage.Properties.Resources.refresh;
            this.tlsBtnRefresh.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tlsBtnRefresh.Name = "tlsBtnRefresh";
            this.tlsBtnRefresh.Size = new System.Drawing.Size(66, 22);
            this.tlsBtnRefresh.Text = "Refresh";
            this.tlsBtnRefresh.ToolTipText = "Refresh MTK list";
            this.tlsBtnRefresh.Click += new System.EventHandler(this.tlsBtnRefresh_Click);
            // 
            // tlsBtnClose
            // 
            this.tlsBtnClose.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.tlsBtnClose.Image = global::SyriRel.MtkPage.Properties.Resources.close;
            this.tlsBtnClose.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tlsBtnClose.Name = "tlsBtnClose";
            this.tlsBtnClose.Size = new System.Drawing.Size(56, 22);
            this.tlsBtnClose.Text = "Close";
            this.tlsBtnClose.ToolTipText = "Close MTK page";
            this.tlsBtnClose.Click += new System.EventHandler(this.tlsBtnClose_Click);
            // 
            // cyGridViewCheckBoxColumn1
            // 
            this.cyGridViewCheckBoxColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.cyGridViewCheckBoxColumn1.FalseValue = "0";
            this.cyGridViewCheckBoxColumn1.FillWeight = 5F;
            this.cyGridViewCheckBoxColumn1.HeaderText = "";
            this.cyGridViewCheckBoxColumn1.Name = "cyGridViewCheckBoxColumn1";
            this.cyGridViewCheckBoxColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.cyGridViewCheckBoxColumn1.TrueValue = "1";
            this.cyGridViewCheckBoxColumn1.Width = 20;
            // 
            // CyMtkPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel3);
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "CyMtkPage";
            this.Size = new System.Drawing.Size(511, 351);
            this.Load += new System.EventHandler(this.CyMtkPage_Load);
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel3.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.tableLayoutPanel4.ResumeLayout(false);
            this.tableLayoutPanel4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewMtk)).EndInit();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
