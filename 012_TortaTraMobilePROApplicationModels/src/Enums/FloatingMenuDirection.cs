namespace TortaTra.Mobile.PRO.Application.Models.Enums
{
    /// <summary>
    /// Direction in which a floating action menu opens.
    /// </summary>
    public enum FloatingMenuDirection
    {
        Up
    }
}
