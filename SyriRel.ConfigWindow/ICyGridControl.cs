namespace SyriRel.ConfigWindow
{
    /// <summary>
    /// Value cell of the parameter grid, bound to one parameter.
    /// </summary>
    public interface ICyGridControl
    {
        /// <summary>
        /// Sets what only holds once the cell is in its row, such as read-only.
        /// </summary>
        void SetCellPropertyAfterAddingToGrid();

        /// <summary>
        /// Help text of the parameter.
        /// </summary>
        string GetToolTipText();

        /// <summary>
        /// Writes the cell value to the parameter.
        /// </summary>
        void CellValueChanged();
    }
}
