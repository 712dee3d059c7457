namespace TortaTra.Mobile.PRO.Enums
{
    /// <summary>
    /// The tab the main page shows when it opens. Default, the zero value, leaves the choice to
    /// the page.
    /// </summary>
    public enum SelectedMainTab
    {
        Default,
        AddProducts,
        Check,
        TakePicture,
        Projects
    }
}
