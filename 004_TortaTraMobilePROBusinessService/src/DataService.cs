/*
 * Forwards registration of the local database file to the data repository. The path is passed as
 * given, and any exception from the repository reaches the caller through the awaited task.
 */
using TortaTra.Mobile.PRO.Business.Interfaces.Services;
using TortaTra.Mobile.PRO.Data.Interfaces.Repositories;
using System.Threading.Tasks;

namespace TortaTra.Mobile.PRO.Business.Services
{
    /// <summary>
    /// Pass-through to the data repository for the app's local database.
    /// </summary>
    public class DataService : IDataService
    {
        private readonly IDataRepository _dataRepository;

        public DataService(IDataRepository dataRepository)
        {
            this._dataRepository = dataRepository;
        }

        public async Task RegisterDatabaseAsync(string databaseFilePath) => await _dataRepository.RegisterDatabaseAsync(databaseFilePath);
    }
}
