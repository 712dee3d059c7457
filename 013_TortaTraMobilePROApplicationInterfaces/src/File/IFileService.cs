namespace TortaTra.Mobile.PRO.Application.Interfaces.File
{
    /// <summary>
    /// File types. DependencyResolver registers it; no file calls its members.
    /// </summary>
    public interface IFileService
    {
    }
}
