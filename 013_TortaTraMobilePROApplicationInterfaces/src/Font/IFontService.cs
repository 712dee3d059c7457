namespace TortaTra.Mobile.PRO.Application.Interfaces.Font
{
    /// <summary>
    /// The icon font; the app registers it in the container but calls none of its members.
    /// </summary>
    public interface IFontService
    {
    }
}
