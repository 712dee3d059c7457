namespace TortaTra.Mobile.PRO.Application.Models.Enums
{
    /// <summary>
    /// State of a selectable list row. Normal is the plain state under another name, Highlighted
    /// is a ticked row as Selected is, and Inactive is a row the user may not open, as Disabled.
    /// </summary>
    public enum CellStatus
    {
        Default = 0,
        Normal = Default,
        Selected = 1,
        Highlighted = Selected,
        Disabled = 2,
        Inactive = Disabled,
        Loading = 3
    }
}
