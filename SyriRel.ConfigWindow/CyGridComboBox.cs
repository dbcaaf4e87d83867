using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using SyriRel.Utils;
using SyriRel.AppToolInterface;

namespace SyriRel.ConfigWindow
{
    /// <summary>
    /// Drop-down value cell: its items name the options and carry their codes, so the cell value
    /// is the selected code.
    /// </summary>
    public class CyGridComboBox : DataGridViewComboBoxCell, ICyGridControl
    {
        private CyDropParameter _param;

        public CyGridComboBox(CyDropParameter param)
        {
            _param = param;
            List<CyDropDownDataList> items = new List<CyDropDownDataList>();
            for (int i = 0; i < param.options.Length; i++)
            {
                CyDropDownDataList item = new CyDropDownDataList();
                item.Name = param.options[i];
                item.Id = param.values[i];
                items.Add(item);
            }
            DataSource = items;
            DisplayMember = "Name";
            ValueMember = "Id";
            ValueType = typeof(uint);
            Value = param.Selected;
        }

        /// <summary>
        /// Shows the option text of the code held as value.
        /// </summary>
        protected override object GetFormattedValue(object value, int rowIndex, ref DataGridViewCellStyle cellStyle,
            TypeConverter valueTypeConverter, TypeConverter formattedValueTypeConverter, DataGridViewDataErrorContexts context)
        {
            int index = value is uint ? Array.IndexOf(_param.values, (uint)value) : -1;
            if (index >= 0)
            {
                return _param.options[index];
            }
            return base.GetFormattedValue(value, rowIndex, ref cellStyle, valueTypeConverter, formattedValueTypeConverter, context);
        }

        /// <summary>
        /// Takes the code of the option text the user picked.
        /// </summary>
        public override object ParseFormattedValue(object formattedValue, DataGridViewCellStyle cellStyle,
            TypeConverter formattedValueTypeConverter, TypeConverter valueTypeConverter)
        {
            int index = Array.IndexOf(_param.options, formattedValue as string);
            if (index >= 0)
            {
                return _param.values[index];
            }
            return base.ParseFormattedValue(formattedValue, cellStyle, formattedValueTypeConverter, valueTypeConverter);
        }

        /// <summary>
        /// The editor starts at the cell's option; Mono leaves it at the first one.
        /// </summary>
        public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
        {
            base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);
            (DataGridView.EditingControl as ComboBox).SelectedValue = Value;
        }

        public void SetCellPropertyAfterAddingToGrid()
        {
            ReadOnly = _param.readOnly;
        }

        public string GetToolTipText()
        {
            return _param.spec;
        }

        public void CellValueChanged()
        {
            // The cell is set back to the parameter's code after a save by option text, which
            // must not save again.
            if (!(Value is uint) || (uint)Value == _param.Selected)
            {
                return;
            }
            _param.Save((uint)Value);
            CyUtility._saved = false;
        }

        /// <summary>
        /// Saves the option with this text, as shown in the cell.
        /// </summary>
        public void SaveByStringValue(string value)
        {
            _param.SetDropDownValue(value);
            CyUtility._saved = false;
            Value = _param.Selected;
        }
    }
}
