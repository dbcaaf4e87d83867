/*
 * Runs a firmware programming dialog around a device list. The device list loads when the form
 * opens, and two file rows are handed to it. While the list refreshes, Program stays disabled.
 * Once device info is fetched, the second file row follows the device's dual-image flag and
 * Program follows its programmable flag. A successful program closes the form, and every close
 * removes the HAL callbacks.
 */
using SyriRel.AppToolInterface;
using SyriRel.Utils;
using System;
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
            // Both handlers are attached here in the constructor, so they are in place before Load
            // starts LoadDeviceList.
            devList._refresh += DevList__refresh;
            devList._infoFetched += DevList__infoFetched;
            // AddFileRow takes its row from RowCount++, which starts at 0, so Image 1 lands on row
            // 0 and Image 2 on row 1; DevList__infoFetched addresses the second row by that index.
            txtFw1 = CyDialogLayout.AddFileRow(tblFiles, "Image 1:", FwFilter);
            txtFw2 = CyDialogLayout.AddFileRow(tblFiles, "Image 2:", FwFilter);
            // The firmware file last written by Save to Firmware File is the likely one to program.
            txtFw1.Text = CyUtility._lastSavedFwPath;
            // tblFiles is never added to this form's own table; only the device list receives it.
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
            // Invoke runs the updates on the UI thread, whichever thread raised the event.
            this.Invoke((MethodInvoker)delegate
            {
                // The second image is offered only where the device holds two.
                for (int column = 0; column < 3; column++)
                {
                    // Columns 0 to 2 of row 1 hold the Image 2 label, path box and Browse button.
                    tblFiles.GetControlFromPosition(column, 1).Enabled = devList.Info.dualImg;
                }
                btnProgram.Enabled = devList.Info.programmable;
            });
        }

        private void BtnProgram_Click(object sender, EventArgs e)
        {
            string fw1 = txtFw1.Text;
            // On a single-image device, fw2 is "", so its existence check below is skipped and
            // only fw1 must exist.
            string fw2 = devList.Info.dualImg ? txtFw2.Text : "";
            if (!CyFileManagerInf.CheckFilePathExist(fw1) || (fw2 != "" && !CyFileManagerInf.CheckFilePathExist(fw2)))
            {
                devList.SetStatusMessage("Select an existing firmware file");
                return;
            }
            // On false the dialog stays open, so the user can retry or cancel.
            if (devList.Program("Updating the firmware of", fw1, fw2, devList.Info.dualImg))
            {
                this.Close();
            }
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

        /// <summary>
        /// The outer table has a single device-list row taking all of the free height, a null
        /// status cell, then Program and Cancel; 464x474 is also the smallest client size.
        /// </summary>
        private void InitializeComponent()
        {
            this.devList = new CyDeviceListGui(false, true);
            this.tblFiles = new TableLayoutPanel();
            this.btnProgram = CyDialogLayout.Button("Program", new EventHandler(this.BtnProgram_Click));
            this.btnCancel = CyDialogLayout.Button("Cancel", new EventHandler(this.BtnCancel_Click));
            this.SuspendLayout();

            this.devList.Dock = DockStyle.Fill;
            this.tblFiles.ColumnCount = 3;
            this.btnProgram.Enabled = false;

            this.CancelButton = this.btnCancel;
            CyDialogLayout.SetUp(this, CyDialogLayout.Table(new Control[] { this.devList }, new float[] { 100F }, null, this.btnProgram, this.btnCancel),
                "Firmware Update", 464, 474);
            this.FormClosing += new FormClosingEventHandler(this.FirmwareUpdate_FormClosing);
            this.Load += new EventHandler(this.FirmwareUpdate_Load);
            this.ResumeLayout(false);
        }
    }
}
