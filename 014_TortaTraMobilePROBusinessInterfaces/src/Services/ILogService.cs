using System;
using System.Threading.Tasks;

namespace TortaTra.Mobile.PRO.Business.Interfaces.Services
{
    /// <summary>
    /// Reports errors to the server log under an application name.
    /// </summary>
    public interface ILogService
    {
        Task<bool> LogErrorAsync(string applicationName, Exception exception);
        Task<bool> LogErrorAsync(string applicationName, string message, string type, string innerException);
    }
}
