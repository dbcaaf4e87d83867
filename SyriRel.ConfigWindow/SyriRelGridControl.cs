using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using SyriRel.Utils;
using SyriRel.ConfigWindow.Properties;
using SyriRel.AppToolInterface;


namespace SyriRel.ConfigWindow
{
    /// <summary>
    /// Two-column grid of parameter names and editable values. Only parameters with displayable "2"
    /// get a row.
    /// </summary>
    class SyriRelGridControl : DataGridView
    {
        // We use following two variable to find when value of ComboBox is changed
        // When value is changed inside ComboBox, CellValueChanged event is not fired
        // Instead, following events are fired
        //      1. Combobox.SelectedIndexChanged
        //      2. Combobox.Validated
        //      3. Combobox.Leave
        // Events are not fired in above specified order, therefore it's difficult to find like: if cell-value is changed, perform some operation
        // To find it easy, following two variables are used.
        CyGridTextBox selectedTextCell = null;
        /// <summary>
        /// The previous* fields hold the cells from the last finished edit, so the next editing
        /// control can drop the handlers attached for them.
        /// </summary>
        CyGridTextBox previousTextCell = null;
        CyGridComboBox selectedComboCell = null;
        CyGridComboBox previousComboCell = null;

        //Constructor

        /// <summary>
        /// This constructor is used to create Grid on-the-fly and without loading any new thread
        /// This is direct layout creation
        /// </summary>
        /// <param name="paramList"> List of Parameters for which GUI will be created </param>
        /// <param name="cellEnter"> CellEnter callback function</param>
        /// <param name="cellLeave"> CellLeave callback function</param>
        /// <param name="deleteRow"> Event function to delete a row</param> 
        public SyriRelGridControl(List<CyConfigParameter> paramList, 
                                DataGridViewCellEventHandler cellEnter = null, 
                                DataGridViewCellEventHandler cellLeave = null, 
                                KeyEventHandler deleteRow = null)
        {
            ///// GRID PROPERTIES /////////
            AlternatingRowsDefaultCellStyle = new DataGridViewCellStyle { BackColor = System.Drawing.Color.FromArgb(210, 224, 237), ForeColor = System.Drawing.Color.Black };
            AllowUserToAddRows = false;
            AllowUserToDeleteRows = false;
            AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
            BackgroundColor = System.Drawing.SystemColors.ControlLightLight;
            BorderStyle = BorderStyle.None;
            ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize; // Header resize mode for entire grid
            Dock = DockStyle.Fill;
            // EditOnEnter opens the editor as soon as a cell is entered, so EditingControlShowing
            // fires on every cell change.
            EditMode = DataGridViewEditMode.EditOnEnter;
            Margin = new System.Windows.Forms.Padding(0);
            MultiSelect = false;
            RowHeadersVisible = false;
            TabIndex = 0;

            ////// Add event handlers //////
            CellValueChanged += new DataGridViewCellEventHandler(GridControls_CellValueChanged);
            CellValidating += new DataGridViewCellValidatingEventHandler(ZendabexGridControl_CellValidating);
            DataError += new DataGridViewDataErrorEventHandler(ZendabexGridControl_DataError); // when incorrect value is enetered for cell then this event is fired
            CellClick += new DataGridViewCellEventHandler(ZendabexGridControl_CellClick);
            CellBeginEdit += new DataGridViewCellCancelEventHandler(ZendabexGridControl_CellBeginEdit);
            CellEndEdit += new DataGridViewCellEventHandler(ZendabexGridControl_CellEndEdit);
            EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(ZendabexGridControl_EditingControlShowing);            
            if (cellEnter != null)
                CellEnter += cellEnter;
            if (cellLeave != null)
                CellLeave += cellLeave;
            if (deleteRow != null)
                KeyDown += deleteRow;

            ///// ADD COLUMN /////////
            ColumnCount = 2;
            Columns[0].HeaderText = "Parameters";
            Columns[1].HeaderText = "Value";
            Columns[1].SortMode = DataGridViewColumnSortMode.NotSortable;
            Int32 rowIndex = 0;            
            foreach(CyConfigParameter param in paramList)
            {
                if (param.displayable != "2") continue;

                DataGridViewCell nameCell = new DataGridViewTextBoxCell();
                // The row must exist before its cells are assigned.
                RowCount++;
                nameCell.Value = CyParameterGui.GetDisplayName(param, true);
                this[0,rowIndex] = nameCell; // set parameter name
                this[0,rowIndex].ReadOnly = true;
                // The exact type is compared, so subclasses of these parameter types get no value
                // cell, and the ICyGridControl cast below would fail.
                if (param.GetType() == typeof(CyTextParameter))
                    this[1,rowIndex] = new CyGridTextBox(param as CyTextParameter);
                else if (param.GetType() == typeof(CyDropParameter))
                    this[1,rowIndex] = new CyGridComboBox(param as CyDropParameter);
                (this[1, rowIndex] as ICyGridControl).SetCellPropertyAfterAddingToGrid();
                rowIndex++; 
            }
        }

        void ZendabexGridControl_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            // The white background covers the alternating row color while a cell is being edited.
            e.CellStyle.BackColor = Color.White;
            try
            {
                // The editing control is reused between cells, so handlers from the previous edit
                // are detached before new ones are added to avoid double firing.
                if(previousTextCell != null && e.Control is DataGridViewTextBoxEditingControl)
                    ((DataGridViewTextBoxEditingControl)e.Control).KeyPress -= new KeyPressEventHandler(previousTextCell.GridTextBox_KeyPress);
                if(previousComboCell != null && e.Control is DataGridViewComboBoxEditingControl)
                    ((DataGridViewComboBoxEditingControl)e.Control).SelectedIndexChanged -= new EventHandler(SyriRelGridControl_SelectedIndexChanged);

                if (e.Control is DataGridViewTextBoxEditingControl)
                    (e.Control as DataGridViewTextBoxEditingControl).KeyPress += new KeyPressEventHandler(selectedTextCell.GridTextBox_KeyPress);

                if (e.Control is DataGridViewComboBoxEditingControl)
                    (e.Control as DataGridViewComboBoxEditingControl).SelectedIndexChanged += new EventHandler(SyriRelGridControl_SelectedIndexChanged);
            }
            catch (System.InvalidCastException) { }
        }

        void SyriRelGridControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Combo changes only count while a combo cell is being edited, which CellBeginEdit
            // records.
            if (selectedComboCell == null) return;
            
            Object val = (sender as DataGridViewComboBoxEditingControl).SelectedValue;
            if (val == null) return;
            // Only int, uint or CyDropDownDataList selections are stored; for the list type its Id
            // is stored.
            if (val is int)
                selectedComboCell.Value = val;
            else if(val is CyDropDownDataList)
                selectedComboCell.Value = (val as CyDropDownDataList).Id;
            else if (val is uint)
                selectedComboCell.Value = val;
        }

        void ZendabexGridControl_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // Keeps the last cell of each kind whose handler is attached, so EditingControlShowing
            // can unhook it the next time that kind of editor is shown.
            previousTextCell = selectedTextCell ?? previousTextCell;
            previousComboCell = selectedComboCell ?? previousComboCell;
            selectedTextCell = null;
            selectedComboCell = null;
        }

        void ZendabexGridControl_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            // Exactly one of these is non-null for a value cell, and both are null for the name
            // column.
            selectedTextCell = (sender as DataGridView)[e.ColumnIndex, e.RowIndex] as CyGridTextBox;
            selectedComboCell = (sender as DataGridView)[e.ColumnIndex, e.RowIndex] as CyGridComboBox;
        }

        /// <summary>
        /// Stores the text currently being edited without waiting for the edit to end. Empty or
        /// null text is discarded.
        /// </summary>
        public void UpdateTextCellValue()
        {
            if (selectedTextCell == null) return;

            Boolean isValidated = false;
            String value = "";
            try
            {
                value = selectedTextCell.EditedFormattedValue as String;
                isValidated = (value != null && value != "");
            }
            catch (Exception) { isValidated = false; }

            if (isValidated)
                selectedTextCell.Value = value;
            // Cleared after the attempt so a second call does nothing; its handler is unhooked at
            // the next text edit.
            previousTextCell = selectedTextCell;
            selectedTextCell = null;
        }

        /// <summary>
        /// Same as the text version, but saves through the combo's string lookup.
        /// </summary>
        public void UpdateComboCellValue()
        {
            if (selectedComboCell == null) return;

            Boolean isValidated = false;
            String value = "";
            try
            {
                value = selectedComboCell.EditedFormattedValue as String;
                isValidated = (value != "" && value != null);
            }
            catch (Exception) { isValidated = false; }

            if (isValidated)
                selectedComboCell.SaveByStringValue(value);
            previousComboCell = selectedComboCell;
            selectedComboCell = null;
        }

        void ZendabexGridControl_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0 ) return;
            // Column 1 is always used, so clicking a name cell shows the help for that row's
            // value.
            SyriRelMessageHandler.SetHelpMessage(((sender as DataGridView).Rows[e.RowIndex].Cells[1] as ICyGridControl)
                                                                        .GetToolTipText());
        }

        void ZendabexGridControl_DataError(object sender, DataGridViewDataErrorEventArgs e) // call when data felid validation failes
        {
            SyriRelMessageHandler.PopUpMessage(Resources.ErrorWhileLoadingGrid, CyPopupMessageType.TYPE_ERROR);
        }

        void GridControls_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Negative indexes mean a header cell.
            if (e.RowIndex < 0 || e.ColumnIndex < 0) return; // header cell is clicked

            ((sender as DataGridView).Rows[e.RowIndex].Cells[e.ColumnIndex] as ICyGridControl).CellValueChanged();
        }

        void ZendabexGridControl_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0) return;

            try
            {
                // Only text cells are checked. For combo cells the cast gives null and the
                // NullReferenceException is swallowed, so they always pass.
                if (!((sender as DataGridView).Rows[e.RowIndex].Cells[e.ColumnIndex] as CyGridTextBox).GridTextBox_Validating())
                    e.Cancel = true;
            }
            catch (NullReferenceException) { }
        }
    }
}
