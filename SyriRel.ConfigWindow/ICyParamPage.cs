namespace SyriRel.ConfigWindow
{
    /// <summary>
    /// Page shown for the selected tree node.
    /// </summary>
    public interface ICyParamPage
    {
        /// <summary>
        /// Commits the edit in progress on the page, so a save includes it.
        /// </summary>
        void UpdateCellValues();
    }
}
