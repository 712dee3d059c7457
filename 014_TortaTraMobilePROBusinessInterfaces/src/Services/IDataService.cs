using System.Threading.Tasks;

namespace TortaTra.Mobile.PRO.Business.Interfaces.Services
{
    /// <summary>
    /// The app's local database.
    /// </summary>
    public interface IDataService
    {
        Task RegisterDatabaseAsync(string databaseFilePath);
    }
}
