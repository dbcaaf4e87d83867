/*
 * Shows a fixed-size About dialog with the program's name and the running assembly's version; OK
 * is both the accept and the cancel button, so Enter and Escape close it.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace SyriRel.ConfigurationUtilityGUI
{
    /// <summary>
    /// Help > About: the program's name and version.
    /// </summary>
    public class CyAbout : Form
    {
        private Label lblName;
        private Label lblVersion;
        private Button btnOk;

        public CyAbout()
        {
            InitializeComponent();
            lblName.Text = Properties.Resources.EZ_PD_Utility_Name;
            lblVersion.Text = "Version " + Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }

        private void InitializeComponent()
        {
            this.lblName = new Label();
            this.lblVersion = new Label();
            this.btnOk = new Button();
            this.SuspendLayout();
            // 
            // lblName
            // 
            this.lblName.AutoSize = true;
            this.lblName.Font = new Font(this.Font, FontStyle.Bold);
            this.lblName.Location = new Point(12, 15);
            this.lblName.Name = "lblName";
            // 
            // lblVersion
            // 
            this.lblVersion.AutoSize = true;
            this.lblVersion.Location = new Point(12, 40);
            this.lblVersion.Name = "lblVersion";
            // 
            // btnOk
            // 
            this.btnOk.DialogResult = DialogResult.OK;
            this.btnOk.Location = new Point(197, 70);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(75, 23);
            this.btnOk.Text = "OK";
            // 
            // CyAbout
            // 
            this.AcceptButton = this.btnOk;
            this.CancelButton = this.btnOk;
            this.ClientSize = new Size(284, 105);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.lblVersion);
            this.Controls.Add(this.btnOk);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CyAbout";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "About";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
