namespace TortaTra.Mobile.PRO.Application.Interfaces.File
{
    /// <summary>
    /// File types; the app resolves it from the container but calls none of its members.
    /// </summary>
    public interface IFileService
    {
    }
}
