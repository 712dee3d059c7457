namespace TortaTra.Mobile.PRO.Enums
{
    /// <summary>
    /// Where a floating popup opens, relative to the view that opens it.
    /// </summary>
    public enum PopupPosition
    {
        /// <summary>
        /// At the start (left) edge of the page, just below the opening view.
        /// </summary>
        StartOfPageAfterParent
    }
}
