using SyriRel.Utils;
using System.Windows.Forms.VisualStyles;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace SyriRel.MtkPage
{
    /// <summary>
    /// Event handler for checkbox clicked
    /// </summary>
    /// <param name="columnIndex"></param>
    /// <param name="state"></param>
    public delegate void CheckBoxClickedHandler(int columnIndex, bool state);

    /// <summary>
    /// Represents a dataGridView-Column with CheckBox-Header.
    /// </summary>
    [ToolboxBitmap(typeof(DataGridViewCheckBoxColumn))]
    public class CyGridViewCheckBoxColumn : DataGridViewCheckBoxColumn
    {
        /// <summary>
        ///  Initializes a new instance of the DataGridViewCheckBoxColumn class.
        /// </summary>
        public CyGridViewCheckBoxColumn()
        {
            // The header cell is replaced here so the column owns the checkbox header;
            // SetHeaderState casts HeaderCell back to this type, so assigning another header cell
            // later would break that cast.
            CyDataGridViewCheckBoxHeaderCell ch = new CyDataGridViewCheckBoxHeaderCell();
            this.HeaderCell = ch; 

            // Assign Eventhandler
            ch.OnCheckBoxClicked += new CheckBoxClickedHandler(dataGridViewCheckBoxHeaderCell_OnCheckBoxClicked);
        }

        /// <summary>
        /// Sets the header and every editable cell in the column without a mouse click; nothing
        /// changes unless the column's handler is attached.
        /// </summary>
        public void SetHeaderState(bool state)
        {
            (this.HeaderCell as CyDataGridViewCheckBoxHeaderCell).SetState(state);
        }

        #region Eventhandler

        /// <summary>
        /// Eventhandler: OnCheckBoxClicked in the dataGridView.
        /// </summary>
        /// <param name="state">State of the CheckBox</param>
        private void dataGridViewCheckBoxHeaderCell_OnCheckBoxClicked(int columnIndex, bool state)
        {
            //Update CheckBox value...
            DataGridView.RefreshEdit();

            // Read-only cells keep their value, so after a header click the column can hold mixed
            // states while the header shows all checked or all unchecked.
            foreach (DataGridViewRow dr in DataGridView.Rows)
                if (!dr.Cells[columnIndex].ReadOnly)
                    dr.Cells[columnIndex].Value = state;

            // Refreshing after the loop makes a cell that was being edited show the new value
            // instead of the stale edit.
            DataGridView.RefreshEdit();
        }
        #endregion
    }
}
