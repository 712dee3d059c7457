namespace TortaTra.Mobile.PRO.Application.Models.Enums
{
    /// <summary>
    /// How a tab bar lays out its tabs: fixed to the width, or scrolling. The pages write Fixed.
    /// </summary>
    public enum TabMode
    {
        Adjustable = 0,
        Fixed = Adjustable,
        Scrollable = 1
    }
}
