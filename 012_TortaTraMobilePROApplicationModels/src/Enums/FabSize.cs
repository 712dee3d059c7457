namespace TortaTra.Mobile.PRO.Application.Models.Enums
{
    /// <summary>
    /// Size of a floating action button.
    /// </summary>
    public enum FabSize
    {
        Normal,
        Mini
    }
}
