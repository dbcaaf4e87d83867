using System;
using System.Windows.Forms;
using SyriRel.Utils;
using SyriRel.AppToolInterface;

namespace SyriRel.ConfigWindow
{
    /// <summary>
    /// Text value cell: keys are filtered by the value type ("0" hex, "1" decimal, "2" text) and
    /// the edit is saved through the parameter, which cuts it to its limit and range.
    /// </summary>
    public class CyGridTextBox : DataGridViewTextBoxCell, ICyGridControl
    {
        private CyTextParameter _param;

        public CyGridTextBox(CyTextParameter param)
        {
            _param = param;
            ValueType = typeof(string);
            Value = param.Text;
        }

        public void SetCellPropertyAfterAddingToGrid()
        {
            ReadOnly = _param.readOnly;
        }

        public string GetToolTipText()
        {
            return _param.spec;
        }

        /// <summary>
        /// A refused text is not saved; the cell then shows the parameter's text again, as it does
        /// after the parameter has cut a saved text.
        /// </summary>
        public void CellValueChanged()
        {
            string text = Value as string;
            if (text == _param.Text)
            {
                return;
            }
            if (Accepts(text))
            {
                _param.Save(text);
                CyUtility._saved = false;
            }
            Value = _param.Text;
        }

        /// <summary>
        /// Drops keys other than hex digits for hex values and digits for decimal values; control
        /// keys (backspace, copy, paste) pass.
        /// </summary>
        public void GridTextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (char.IsControl(e.KeyChar))
            {
                return;
            }
            if (_param.valueType == "0")
            {
                e.Handled = !CyUtility.IsHexChar(e.KeyChar);
            }
            else if (_param.valueType == "1")
            {
                e.Handled = !CyUtility.IsDecChar(e.KeyChar);
            }
        }

        /// <summary>
        /// False keeps the user in the cell: a hex or decimal value must be a number of its base.
        /// </summary>
        public bool GridTextBox_Validating()
        {
            return Accepts(EditedFormattedValue as string);
        }

        private bool Accepts(string text)
        {
            if (_param.valueType != "0" && _param.valueType != "1")
            {
                return true;
            }
            try
            {
                Convert.ToUInt32(text ?? "", _param.valueType == "0" ? 16 : 10);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
