namespace TortaTra.Mobile.PRO.Application.Interfaces.Font
{
    /// <summary>
    /// The icon font. DependencyResolver registers it; no file calls its members.
    /// </summary>
    public interface IFontService
    {
    }
}
