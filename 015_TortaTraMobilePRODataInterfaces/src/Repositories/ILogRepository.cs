/*
 * Data-layer match of ILogService, with the same two LogErrorAsync overloads.
 */
using System;
using System.Threading.Tasks;

namespace TortaTra.Mobile.PRO.Data.Interfaces.Repositories
{
    /// <summary>
    /// The server's error log.
    /// </summary>
    public interface ILogRepository
    {
        Task<bool> LogErrorAsync(string applicationName, Exception exception);
        /// <summary>
        /// Takes an error's message, type and inner exception as plain strings instead of an
        /// Exception.
        /// </summary>
        Task<bool> LogErrorAsync(string applicationName, string message, string type, string innerException);
    }
}
