using System.Windows.Forms.VisualStyles;
using System.Drawing;
using System.Windows.Forms;
using System;
using SyriRel.Utils;

namespace SyriRel.MtkPage
{
    #region Event Handler

    /// <summary>   Event information for CyDataGridViewCheckBoxHeaderCell. </summary>
    public class CyDataGridViewCheckBoxHeaderCellEventArgs : EventArgs
    {
        /// <summary>   Checked state of the header checkbox. </summary>
        bool m_bChecked;

        /// <summary>   Constructor. </summary>
        public CyDataGridViewCheckBoxHeaderCellEventArgs(int columnIndex, bool check)
        {
            // The column index is accepted but not stored; only the checked state is kept.
            m_bChecked = check;
        }

        /// <summary>   Gets the checked state of the header CheckBox. </summary>
        public bool Checked
        {
            get { return m_bChecked; }
        }
    }
    #endregion

    /// <summary>
    /// This class displays a CheckBox in the column
    /// header cell.<para/>
    /// 
    /// The checkBox is drawn checked or unchecked. A mouse-click inside the CheckBox
    /// toggles its state and fires the clicked-event.
    /// </summary>
    internal class CyDataGridViewCheckBoxHeaderCell : DataGridViewColumnHeaderCell
    {
        #region fields
        /// <summary>
        /// CheckBox location
        /// </summary>
        Point m_checkBoxLocation;

        /// <summary>
        /// CheckBox size
        /// </summary>
        Size m_checkBoxSize;

        /// <summary>
        /// The current value of checkbox
        /// </summary>
        bool m_checked;

        /// <summary>
        /// Cell location
        /// </summary>
        Point m_cellLocation = new Point();

        /// <summary>
        /// Instance of CheckBox-state
        /// </summary>
        private CheckBoxState m_cbState = CheckBoxState.UncheckedNormal;

        #endregion

        #region Constructors

        public CyDataGridViewCheckBoxHeaderCell()
            : base()
        {
        }

        #endregion

        #region functions

        /// <summary>
        /// Sets the state of the header checkbox
        /// </summary>
        public void SetState(bool state)
        {
            // The state is stored before ChangeAllCheck because that method passes m_checked to
            // the handler.
            m_checked = state;

            // 开关被按下:切换此列
            ChangeAllCheck(ColumnIndex);
        }
        #endregion

        #region overrides

        #region Paint-Overrides

        /// <summary>
        /// Paints the header cell.
        /// </summary>
        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds,
            int rowIndex, DataGridViewElementStates dataGridViewElementState, object value,
            object formattedValue, string errorText, DataGridViewCellStyle cellStyle,
            DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            base.Paint(graphics, clipBounds, cellBounds, rowIndex,
                dataGridViewElementState, value, formattedValue,
                errorText, cellStyle, advancedBorderStyle, paintParts);

            // Define checkBoxLocation and state...
            Point p = new Point();

            // Get size of checkBox...
            Size glyphSize = CheckBoxRenderer.GetGlyphSize(graphics, CheckBoxState.UncheckedNormal);

            // Centres the glyph in the cell; for a 100 by 24 cell at (200, 0) with a 13 by 13
            // glyph, X is 200 + (50 - 6) = 244 and Y is 0 + (12 - 6) = 6.
            p.X = cellBounds.Location.X + ((cellBounds.Width / 2) - glyphSize.Width / 2);
            p.Y = cellBounds.Location.Y + ((cellBounds.Height / 2) - glyphSize.Height / 2);

            // Bounds are cached on each paint because mouse clicks arrive in cell-relative
            // coordinates; before the first paint the hit box is empty at the origin.
            m_cellLocation = cellBounds.Location;
            m_checkBoxLocation = p;
            m_checkBoxSize = glyphSize;

            // The drawn state follows m_checked alone, so any change must be followed by a repaint
            // to show.
            if (m_checked)
            {
                m_cbState = CheckBoxState.CheckedNormal;
            }
            else
            {
                m_cbState = CheckBoxState.UncheckedNormal;
            }


            // Draw CheckBox
            CheckBoxRenderer.DrawCheckBox(graphics, m_checkBoxLocation, m_cbState);

        }

        #endregion

        #region OnMouse...-Overrides

        /// <summary>
        /// Toggle the state, if the mouse
        /// click was within the checkbox.
        /// </summary>
        protected override void OnMouseClick(DataGridViewCellMouseEventArgs e)
        {
            // Converts the click to grid coordinates so it can be compared with the cached
            // checkbox bounds.
            Point p = new Point(e.X + m_cellLocation.X, e.Y + m_cellLocation.Y);

            // Both edges are inclusive, so the hit box is one pixel wider and taller than the
            // glyph.
            if (p.X >= m_checkBoxLocation.X && p.X <= m_checkBoxLocation.X + m_checkBoxSize.Width &&
                p.Y >= m_checkBoxLocation.Y && p.Y <= m_checkBoxLocation.Y + m_checkBoxSize.Height)
            {
                // Checkbox Clicked!
                m_checked = !m_checked;

                // 开关被按下:切换此列
                ChangeAllCheck(e.ColumnIndex);

            }

            // The base handler runs for every click, inside the checkbox or not, so normal header
            // click behaviour such as sorting still happens.
            base.OnMouseClick(e);
        }
        #endregion

        #endregion

        #region eventHandler

        /// <summary>
        /// eventHandling for 'OnCheckBoxClicked'
        /// </summary>

        public event CheckBoxClickedHandler OnCheckBoxClicked;

        #endregion

        private void ChangeAllCheck(int columnIndex)
        {
            // With no subscriber the state still changes but the cell is not invalidated, so the
            // header keeps its old drawing until repainted otherwise.
            if (OnCheckBoxClicked != null)
            {
                OnCheckBoxClicked(columnIndex, m_checked);
                DataGridView.InvalidateCell(this);
            }
        }
    }
}
