namespace TortaTra.Mobile.PRO.Application.Models.Enums
{
    /// <summary>
    /// Where a button's icon sits against its text. The pages write LeftToRight and Horizontal
    /// for the icon on the left.
    /// </summary>
    public enum ImageTextFlow
    {
        IconOnLeft,
        LeftToRight = IconOnLeft,
        Horizontal = IconOnLeft,
        IconOnTop,
        IconOnRight,
        IconOnBottom
    }
}
