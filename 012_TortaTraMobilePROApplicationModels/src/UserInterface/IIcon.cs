namespace TortaTra.Mobile.PRO.Application.Models.UserInterface
{
    /// <summary>
    /// An icon of the icon font, found by its key.
    /// </summary>
    public interface IIcon
    {
        string Key { get; }
    }
}
