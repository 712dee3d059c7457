using System.Threading.Tasks;

namespace TortaTra.Mobile.PRO.Data.Interfaces.Repositories
{
    /// <summary>
    /// The local database file.
    /// </summary>
    public interface IDataRepository
    {
        Task RegisterDatabaseAsync(string databaseFilePath);
    }
}
