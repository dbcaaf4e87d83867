/*
 * Loads the user settings into checkboxes, number fields and a text box, and writes them back on
 * OK. Before anything is read, each number field commits its pending text, so a one-keystroke edit
 * is not lost. Cancel closes the form without writing anything.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SyriRel.ConfigurationUtilityGUI.Properties;

namespace SyriRel.ConfigurationUtilityGUI
{
    /// <summary>
    /// Tools > Options: shows the user settings and saves them on OK.
    /// </summary>
    public class CyfrmOptions : Form
    {
        private TableLayoutPanel tblOptions;
        private CheckBox chkVerbose;
        private CheckBox chkAllowMultPdos;
        private CyNumericUpDown nudCTemplateIndex;
        private CyNumericUpDown nudReEnumDelay;
        private CyNumericUpDown nudUfpResetDelay;
        private TextBox txtHpiSlaveAddr;
        private CyNumericUpDown nudDefFlashVid;
        private CyNumericUpDown nudDefFlashMode;
        private Button btnOk;
        private Button btnCancel;

        public CyfrmOptions()
        {
            InitializeComponent();
            chkVerbose.Checked = Settings.Default.verbose;
            chkAllowMultPdos.Checked = Settings.Default.allow_mult_pdos;
            // Assigning a Value outside Minimum..Maximum throws ArgumentOutOfRangeException.
            // Minimum is 0, so a stored re_enum_delay of 61 against a maximum of 60 would throw
            // here.
            nudCTemplateIndex.Value = Settings.Default.c_template_index;
            nudReEnumDelay.Value = Settings.Default.re_enum_delay;
            nudUfpResetDelay.Value = Settings.Default.ufp_reset_delay;
            // The addresses are kept as free text and are not parsed or checked.
            txtHpiSlaveAddr.Text = Settings.Default.hpi_slave_addr;
            nudDefFlashVid.Value = Settings.Default.def_flash_vid;
            nudDefFlashMode.Value = Settings.Default.def_flash_mode;
        }

        private void BtnOk_Click(object sender, EventArgs e)
        {
            // This commit must come before the Value reads below, or a field could still report
            // its old number.
            foreach (CyNumericUpDown field in tblOptions.Controls.OfType<CyNumericUpDown>())
            {
                field.CommitEdit();
            }
            Settings.Default.verbose = chkVerbose.Checked;
            Settings.Default.allow_mult_pdos = chkAllowMultPdos.Checked;
            // Each Maximum set in InitializeComponent keeps these casts in range, for example 255
            // for the byte mode and 0xFFFF for the VID.
            Settings.Default.c_template_index = (int)nudCTemplateIndex.Value;
            Settings.Default.re_enum_delay = (uint)nudReEnumDelay.Value;
            Settings.Default.ufp_reset_delay = (uint)nudUfpResetDelay.Value;
            Settings.Default.hpi_slave_addr = txtHpiSlaveAddr.Text;
            Settings.Default.def_flash_vid = (uint)nudDefFlashVid.Value;
            Settings.Default.def_flash_mode = (byte)nudDefFlashMode.Value;
            // Save persists the values; btnOk's DialogResult then closes the form after this
            // handler.
            Settings.Default.Save();
        }

        /// <summary>
        /// A NumericUpDown that takes its shown text into Value on request: under Mono a field
        /// edited by one keystroke does not, until it is edited again.
        /// </summary>
        private class CyNumericUpDown : NumericUpDown
        {
            public void CommitEdit()
            {
                // UserEdit is set so the shown text is handled as typed input when
                // ValidateEditText moves it into Value.
                UserEdit = true;
                ValidateEditText();
            }
        }

        /// <summary>
        /// With ColumnCount 2, controls flow left to right, so each label takes column 0 and its
        /// control column 1 of the next row.
        /// </summary>
        private void AddRow(string text, Control control)
        {
            Label label = new Label();
            label.AutoSize = true;
            label.Anchor = AnchorStyles.Left;
            label.Text = text;
            control.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.tblOptions.Controls.Add(label);
            this.tblOptions.Controls.Add(control);
        }

        /// <summary>
        /// Rows appear in the order of the AddRow calls, and each field's Maximum is set before its
        /// row is added.
        /// </summary>
        private void InitializeComponent()
        {
            this.tblOptions = new TableLayoutPanel();
            this.chkVerbose = new CheckBox();
            this.chkAllowMultPdos = new CheckBox();
            this.nudCTemplateIndex = new CyNumericUpDown();
            this.nudReEnumDelay = new CyNumericUpDown();
            this.nudUfpResetDelay = new CyNumericUpDown();
            this.txtHpiSlaveAddr = new TextBox();
            this.nudDefFlashVid = new CyNumericUpDown();
            this.nudDefFlashMode = new CyNumericUpDown();
            this.btnOk = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            // 
            // tblOptions
            // 
            this.tblOptions.ColumnCount = 2;
            this.tblOptions.Location = new Point(12, 12);
            this.tblOptions.Name = "tblOptions";
            this.tblOptions.Size = new Size(360, 230);
            this.nudCTemplateIndex.Maximum = 255;
            this.nudReEnumDelay.Maximum = 60;
            this.nudUfpResetDelay.Maximum = 60000;
            this.nudDefFlashVid.Hexadecimal = true;
            this.nudDefFlashVid.Maximum = 0xFFFF;
            this.nudDefFlashMode.Maximum = 255;
            AddRow("Verbose log", this.chkVerbose);
            AddRow("Allow multiple PDOs", this.chkAllowMultPdos);
            AddRow("C file template index", this.nudCTemplateIndex);
            AddRow("Re-enumeration delay (min)", this.nudReEnumDelay);
            AddRow("UFP reset delay (ms)", this.nudUfpResetDelay);
            AddRow("HPI slave addresses", this.txtHpiSlaveAddr);
            AddRow("Default flashing VID (hex)", this.nudDefFlashVid);
            AddRow("Default flashing mode index", this.nudDefFlashMode);
            // 
            // btnOk
            // 
            this.btnOk.DialogResult = DialogResult.OK;
            this.btnOk.Location = new Point(216, 250);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(75, 23);
            this.btnOk.Text = "OK";
            this.btnOk.Click += new EventHandler(this.BtnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(297, 250);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.Text = "Cancel";
            // 
            // CyfrmOptions
            // 
            this.AcceptButton = this.btnOk;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(384, 285);
            this.Controls.Add(this.tblOptions);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CyfrmOptions";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Options";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
