namespace TortaTra.Mobile.PRO.Application.Models.Enums
{
    /// <summary>
    /// When a view bound to a flag is shown. The pages write WhenTrue and WhenFalse.
    /// </summary>
    public enum VisibilityCondition
    {
        Always,
        OnlyIfTrue,
        WhenTrue = OnlyIfTrue,
        OnlyIfFalse,
        WhenFalse = OnlyIfFalse
    }
}
