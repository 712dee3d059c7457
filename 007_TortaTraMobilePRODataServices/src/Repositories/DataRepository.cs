using TortaTra.Mobile.PRO.Data.Interfaces.Repositories;
using TortaTra.Mobile.PRO.Data.Services.Contexts;
using System;
using System.Threading.Tasks;

namespace TortaTra.Mobile.PRO.Data.Services.Repositories
{
    /// <summary>
    /// Servicio de cliente para los procedimientos relacionados con los datos.
    /// </summary>
    public class DataRepository : IDataRepository
    {
        /// <summary>
        /// The path goes straight to ProContext, and no file checks happen here.
        /// </summary>
        public async Task RegisterDatabaseAsync(string databaseFilePath)
        {
            await ProContext.RegisterAsync(databaseFilePath);
        }
    }
}
