/*
 * Lets the user pick a device family and then one of its applications. Choosing a family refills
 * the application list and selects its first entry. Choosing an application shows its spec name
 * and enables OK. OK or a double-click asks the owner to create the configuration, and the dialog
 * closes only if that succeeds.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SyriRel.AppToolInterface;

namespace SyriRel.ConfigurationUtilityGUI
{
    /// <summary>
    /// File > New: lists the device families and their applications, and hands the chosen
    /// application to the main window.
    /// </summary>
    public class CySelectTarget : Form
    {
        private SyriRelConfiguration _owner;
        private Label lblFamily;
        private ComboBox cmbFamily;
        private Label lblApplication;
        private ListBox lstApplication;
        private Label lblSpec;
        private Button btnOk;
        private Button btnCancel;

        public CySelectTarget(SyriRelConfiguration owner)
        {
            InitializeComponent();
            _owner = owner;
            // Setting SelectedIndex to 0 raises CmbFamily_SelectedIndexChanged, which fills the
            // application list for the first family.
            cmbFamily.Items.AddRange(CyAppListXmlInf.GetFamilyList());
            if (cmbFamily.Items.Count > 0)
            {
                cmbFamily.SelectedIndex = 0;
            }
        }

        private void CmbFamily_SelectedIndexChanged(object sender, EventArgs e)
        {
            lstApplication.Items.Clear();
            foreach (CyWAppType app in ((CyWDeviceFamily)cmbFamily.SelectedItem).GetAppTypes())
            {
                lstApplication.Items.Add(app);
            }
            if (lstApplication.Items.Count > 0)
            {
                // Selecting the first application raises LstApplication_SelectedIndexChanged,
                // which enables OK and shows the spec name.
                lstApplication.SelectedIndex = 0;
            }
        }

        private void LstApplication_SelectedIndexChanged(object sender, EventArgs e)
        {
            CyWAppType app = lstApplication.SelectedItem as CyWAppType;
            btnOk.Enabled = app != null;
            lblSpec.Text = app != null ? app.specName : "";
        }

        private void BtnOk_Click(object sender, EventArgs e)
        {
            CyWAppType app = lstApplication.SelectedItem as CyWAppType;
            // btnOk has no DialogResult of its own, so on a false result the dialog stays open.
            // Setting DialogResult below closes the modal form.
            if (app != null && _owner.CreateNewConfiguration(app))
            {
                DialogResult = DialogResult.OK;
            }
        }

        private void InitializeComponent()
        {
            this.lblFamily = new Label();
            this.cmbFamily = new ComboBox();
            this.lblApplication = new Label();
            this.lstApplication = new ListBox();
            this.lblSpec = new Label();
            this.btnOk = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            // 
            // lblFamily
            // 
            this.lblFamily.AutoSize = true;
            this.lblFamily.Location = new Point(12, 15);
            this.lblFamily.Text = "Device family:";
            // 
            // cmbFamily
            // 
            this.cmbFamily.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbFamily.Location = new Point(110, 12);
            this.cmbFamily.Name = "cmbFamily";
            this.cmbFamily.Size = new Size(222, 21);
            this.cmbFamily.SelectedIndexChanged += new EventHandler(this.CmbFamily_SelectedIndexChanged);
            // 
            // lblApplication
            // 
            this.lblApplication.AutoSize = true;
            this.lblApplication.Location = new Point(12, 45);
            this.lblApplication.Text = "Application:";
            // 
            // lstApplication
            // 
            this.lstApplication.DisplayMember = "name";
            this.lstApplication.Location = new Point(110, 45);
            this.lstApplication.Name = "lstApplication";
            this.lstApplication.Size = new Size(222, 108);
            this.lstApplication.SelectedIndexChanged += new EventHandler(this.LstApplication_SelectedIndexChanged);
            this.lstApplication.DoubleClick += new EventHandler(this.BtnOk_Click);
            // 
            // lblSpec
            // 
            this.lblSpec.Location = new Point(110, 154);
            this.lblSpec.Name = "lblSpec";
            this.lblSpec.Size = new Size(222, 30);
            // 
            // btnOk
            // 
            this.btnOk.Enabled = false;
            this.btnOk.Location = new Point(176, 190);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(75, 23);
            this.btnOk.Text = "OK";
            this.btnOk.Click += new EventHandler(this.BtnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(257, 190);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.Text = "Cancel";
            // 
            // CySelectTarget
            // 
            this.AcceptButton = this.btnOk;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(344, 225);
            this.Controls.Add(this.lblFamily);
            this.Controls.Add(this.cmbFamily);
            this.Controls.Add(this.lblApplication);
            this.Controls.Add(this.lstApplication);
            this.Controls.Add(this.lblSpec);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CySelectTarget";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Select Target";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
