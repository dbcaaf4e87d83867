/*
 * Asks for a firmware file and an image. FileName and Image1 are read back by the caller after the
 * dialog returns OK or Cancel through the buttons' DialogResult.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SyriRel.ConfigurationUtilityGUI
{
    /// <summary>
    /// File > Read from Firmware File: a firmware file and the image whose configuration is read
    /// (the image matters only for .hex files).
    /// </summary>
    public class CyOpenDialogWithImgIndex : Form
    {
        private Label lblFile;
        private TextBox txtFile;
        private Button btnBrowse;
        private RadioButton rbImage1;
        private RadioButton rbImage2;
        private Button btnOk;
        private Button btnCancel;

        public CyOpenDialogWithImgIndex()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Filter of the file browser.
        /// </summary>
        public string Filter { get; set; }

        /// <summary>
        /// Returns the typed or browsed text as it is; nothing here checks that the file exists.
        /// </summary>
        public string FileName
        {
            get { return txtFile.Text; }
        }

        /// <summary>
        /// true when the first image is chosen.
        /// </summary>
        public bool Image1
        {
            // rbImage1 starts checked, so this is true unless Image 2 was picked.
            get { return rbImage1.Checked; }
        }

        private void BtnBrowse_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFileDlg = new OpenFileDialog();
            openFileDlg.Filter = Filter;
            openFileDlg.RestoreDirectory = true;
            if (openFileDlg.ShowDialog() == DialogResult.OK)
            {
                txtFile.Text = openFileDlg.FileName;
            }
        }

        private void TxtFile_TextChanged(object sender, EventArgs e)
        {
            // OK starts disabled and is enabled only while the path box holds some text.
            btnOk.Enabled = txtFile.Text != "";
        }

        private void InitializeComponent()
        {
            this.lblFile = new Label();
            this.txtFile = new TextBox();
            this.btnBrowse = new Button();
            this.rbImage1 = new RadioButton();
            this.rbImage2 = new RadioButton();
            this.btnOk = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            // 
            // lblFile
            // 
            this.lblFile.AutoSize = true;
            this.lblFile.Location = new Point(12, 15);
            this.lblFile.Text = "Firmware file:";
            // 
            // txtFile
            // 
            this.txtFile.Location = new Point(95, 12);
            this.txtFile.Name = "txtFile";
            this.txtFile.Size = new Size(250, 20);
            this.txtFile.TextChanged += new EventHandler(this.TxtFile_TextChanged);
            // 
            // btnBrowse
            // 
            this.btnBrowse.Location = new Point(351, 10);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new Size(75, 23);
            this.btnBrowse.Text = "Browse...";
            this.btnBrowse.Click += new EventHandler(this.BtnBrowse_Click);
            // 
            // rbImage1
            // 
            this.rbImage1.AutoSize = true;
            this.rbImage1.Checked = true;
            this.rbImage1.Location = new Point(95, 45);
            this.rbImage1.Name = "rbImage1";
            this.rbImage1.Text = "Image 1";
            // 
            // rbImage2
            // 
            this.rbImage2.AutoSize = true;
            this.rbImage2.Location = new Point(205, 45);
            this.rbImage2.Name = "rbImage2";
            this.rbImage2.Text = "Image 2";
            // 
            // btnOk
            // 
            this.btnOk.DialogResult = DialogResult.OK;
            this.btnOk.Enabled = false;
            this.btnOk.Location = new Point(270, 80);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(75, 23);
            this.btnOk.Text = "OK";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(351, 80);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.Text = "Cancel";
            // 
            // CyOpenDialogWithImgIndex
            // 
            this.AcceptButton = this.btnOk;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(438, 115);
            this.Controls.Add(this.lblFile);
            this.Controls.Add(this.txtFile);
            this.Controls.Add(this.btnBrowse);
            this.Controls.Add(this.rbImage1);
            this.Controls.Add(this.rbImage2);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CyOpenDialogWithImgIndex";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Read from Firmware File";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
