using System.Threading.Tasks;

namespace TortaTra.Mobile.PRO.Application.Interfaces.Storage
{
    /// <summary>
    /// The app's files on the device: the files shipped with the app, the local database and
    /// downloaded files opened in another app.
    /// </summary>
    public interface IFileStorageService
    {
        Task<string> ReadAsStringAsync(string fileName);
        Task RegisterDatabaseAsync(string databaseName);
        Task OpenFileExternalAsync(string filePath);
    }
}
