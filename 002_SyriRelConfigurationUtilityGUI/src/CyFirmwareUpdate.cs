using SyriRel.AppToolInterface;
using SyriRel.Utils;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SyriRel.ConfigurationUtilityGUI
{
    /// <summary>
    /// Firmware Update: programs a firmware file into the selected device, one image or, for a
    /// dual-image device, both, and can switch the image the device runs.
    /// </summary>
    public class CyFirmwareUpdate : Form
    {
        private const string FwFilter = "CYACD & HEX Files|*.cyacd;*.hex";
        private CyDeviceListGui devList;
        private TableLayoutPanel tblFiles;
        private TextBox txtFw1;
        private TextBox txtFw2;
        private Button btnProgram;
        private Button btnCancel;

        #region constructor
        public CyFirmwareUpdate()
        {
            InitializeComponent();
            devList._refresh += DevList__refresh;
            devList._infoFetched += DevList__infoFetched;
            txtFw1 = CyBatchProgrammer.AddFileRow(tblFiles, "Image 1:", FwFilter);
            txtFw2 = CyBatchProgrammer.AddFileRow(tblFiles, "Image 2:", FwFilter);
            // The firmware file last written by Save to Firmware File is the likely one to program.
            txtFw1.Text = CyUtility._lastSavedFwPath;
            devList.AddSpecialControl(tblFiles);
        }
        #endregion

        #region form events
        private void FirmwareUpdate_Load(object sender, EventArgs e)
        {
            devList.LoadDeviceList();
        }

        private void DevList__refresh(object sender, EventArgs e)
        {
            btnProgram.Enabled = false;
        }

        private void DevList__infoFetched(object sender, EventArgs e)
        {
            this.Invoke((MethodInvoker)delegate
            {
                // The second image is offered only where the device holds two.
                for (int column = 0; column < 3; column++)
                {
                    tblFiles.GetControlFromPosition(column, 1).Enabled = devList.Info.dualImg;
                }
                btnProgram.Enabled = devList.Info.programmable;
            });
        }

        private void BtnProgram_Click(object sender, EventArgs e)
        {
            CyWDeviceTreeNode selected = devList.GetSelectedNode();
            string fw1 = txtFw1.Text;
            string fw2 = devList.Info.dualImg ? txtFw2.Text : "";
            if (!CyFileManagerInf.CheckFilePathExist(fw1) || (fw2 != "" && !CyFileManagerInf.CheckFilePathExist(fw2)))
            {
                devList.SetStatusMessage("Select an existing firmware file");
                return;
            }
            string fileType = CyFileManagerInf.GetExtension(fw1).TrimStart('.');
            bool started = false;
            switch (selected.type)
            {
                case CyCcgDeviceType.CCG1:
                case CyCcgDeviceType.PPM:
                    started = devList.Info.dualImg
                        ? CyHALInterface.I2cV2FirmwareAndConfigure((int)selected.devId, fw1, fw2, "", true)
                        : CyHALInterface.I2CFirwareAndConfigure((int)selected.devId, fw1, fileType);
                    break;
                case CyCcgDeviceType.CCG3:
                case CyCcgDeviceType.CY4500:
                case CyCcgDeviceType.PD:
                    started = devList.Info.dualImg
                        ? CyHALInterface.CcV2FirwareAndConfigure(selected, fw1, fw2, "", true)
                        : CyHALInterface.CcFirwareAndConfigure(selected, fw1, fileType);
                    break;
                case CyCcgDeviceType.BB:
                    started = CyHALInterface.BbFirwareAndConfigure((int)selected.devId, fw1, fileType);
                    break;
            }
            if (!started)
            {
                devList.SetStatusMessage("Device library is busy, try again");
                return;
            }
            SyriRelMessageHandler.LogMessage("Updating the firmware of " + selected.name + " with " + fw1 + (fw2 != "" ? " and " + fw2 : ""), CyLogMessageType.CY_MSG_INFO);
            this.Close();
        }

        private void BtnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void FirmwareUpdate_FormClosing(object sender, FormClosingEventArgs e)
        {
            CyHALInterface.RemoveCallBacks();
        }
        #endregion

        private void InitializeComponent()
        {
            this.devList = new CyDeviceListGui(false, true);
            this.tblFiles = new TableLayoutPanel();
            this.btnProgram = new Button();
            this.btnCancel = new Button();
            TableLayoutPanel table = new TableLayoutPanel();
            this.SuspendLayout();

            this.devList.Dock = DockStyle.Fill;
            this.tblFiles.ColumnCount = 3;
            this.btnProgram.Text = "Program";
            this.btnProgram.Size = new Size(75, 23);
            this.btnProgram.Enabled = false;
            this.btnProgram.Click += new EventHandler(this.BtnProgram_Click);
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.Click += new EventHandler(this.BtnCancel_Click);

            table.Dock = DockStyle.Fill;
            table.ColumnCount = 3;
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            table.ColumnStyles.Add(new ColumnStyle());
            table.ColumnStyles.Add(new ColumnStyle());
            table.RowCount = 2;
            table.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            table.RowStyles.Add(new RowStyle());
            table.Controls.Add(this.devList, 0, 0);
            table.SetColumnSpan(this.devList, 3);
            table.Controls.Add(this.btnProgram, 1, 1);
            table.Controls.Add(this.btnCancel, 2, 1);

            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(464, 474);
            this.Controls.Add(table);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new Size(480, 512);
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Firmware Update";
            this.FormClosing += new FormClosingEventHandler(this.FirmwareUpdate_FormClosing);
            this.Load += new EventHandler(this.FirmwareUpdate_Load);
            this.ResumeLayout(false);
        }
    }
}
