using System;
using System.Drawing;
using System.Windows.Forms;

namespace SyriRel.ConfigurationUtilityGUI
{
    /// <summary>
    /// Layout shared by the device dialogs and the device list: rows across the whole width over a
    /// last row with a status text at the left and the buttons at the right.
    /// </summary>
    internal static class CyDialogLayout
    {
        /// <summary>
        /// Makes a button of the usual size that calls click when pressed.
        /// </summary>
        internal static Button Button(string text, EventHandler click)
        {
            Button button = new Button();
            button.Text = text;
            button.Size = new Size(75, 23);
            button.Click += click;
            return button;
        }

        /// <summary>
        /// Adds a row of a label and the given controls to a table.
        /// </summary>
        internal static void AddRow(TableLayoutPanel table, string label, params Control[] controls)
        {
            Label lblRow = new Label();
            lblRow.Text = label;
            lblRow.AutoSize = true;
            lblRow.Anchor = AnchorStyles.Left;
            int row = table.RowCount++;
            table.Controls.Add(lblRow, 0, row);
            for (int column = 0; column < controls.Length; column++)
            {
                table.Controls.Add(controls[column], column + 1, row);
            }
        }

        /// <summary>
        /// Adds a row "label, path box, Browse..." to a three-column table and returns the box.
        /// </summary>
        internal static TextBox AddFileRow(TableLayoutPanel table, string label, string filter)
        {
            TextBox txtPath = new TextBox();
            txtPath.Width = 280;
            AddRow(table, label, txtPath, Button("Browse...", delegate
            {
                OpenFileDialog openFileDlg = new OpenFileDialog();
                openFileDlg.Filter = filter;
                openFileDlg.RestoreDirectory = true;
                if (openFileDlg.ShowDialog() == DialogResult.OK)
                {
                    txtPath.Text = openFileDlg.FileName;
                }
            }));
            return txtPath;
        }

        /// <summary>
        /// Makes the table. Each row control takes its percent of the free height (0: its own
        /// height); the last row holds the status control (null: none) and then the buttons.
        /// </summary>
        internal static TableLayoutPanel Table(Control[] rows, float[] percents, params Control[] statusAndButtons)
        {
            TableLayoutPanel table = new TableLayoutPanel();
            table.Dock = DockStyle.Fill;
            table.ColumnCount = statusAndButtons.Length;
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            for (int column = 1; column < statusAndButtons.Length; column++)
            {
                table.ColumnStyles.Add(new ColumnStyle());
            }
            table.RowCount = rows.Length + 1;
            foreach (float percent in percents)
            {
                table.RowStyles.Add(percent == 0 ? new RowStyle() : new RowStyle(SizeType.Percent, percent));
            }
            table.RowStyles.Add(new RowStyle());
            for (int row = 0; row < rows.Length; row++)
            {
                table.Controls.Add(rows[row], 0, row);
                table.SetColumnSpan(rows[row], statusAndButtons.Length);
            }
            for (int column = 0; column < statusAndButtons.Length; column++)
            {
                if (statusAndButtons[column] != null)
                {
                    table.Controls.Add(statusAndButtons[column], column, rows.Length);
                }
            }
            return table;
        }

        /// <summary>
        /// Puts the table into a dialog of the given title and client size, which is also the
        /// least it can be made; it has no minimize or maximize box and opens centred.
        /// </summary>
        internal static void SetUp(Form dialog, TableLayoutPanel table, string text, int width, int height)
        {
            dialog.ClientSize = new Size(width, height);
            dialog.Controls.Add(table);
            dialog.MaximizeBox = false;
            dialog.MinimizeBox = false;
            dialog.MinimumSize = new Size(width + 16, height + 38);
            dialog.ShowInTaskbar = false;
            dialog.StartPosition = FormStartPosition.CenterScreen;
            dialog.Text = text;
        }
    }
}
