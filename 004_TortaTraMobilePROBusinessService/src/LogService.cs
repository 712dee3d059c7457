/*
 * Forwards error reports to the log repository, either as a whole exception or as its parts
 * (message, type and inner exception text), and returns the repository's success flag.
 */
using TortaTra.Mobile.PRO.Business.Interfaces.Services;
using TortaTra.Mobile.PRO.Data.Interfaces.Repositories;
using System;
using System.Threading.Tasks;

namespace TortaTra.Mobile.PRO.Business.Services
{
    /// <summary>
    /// Pass-through to the log repository.
    /// </summary>
    public class LogService : ILogService
    {
        private readonly ILogRepository _logRepository;

        public LogService(ILogRepository logRepository)
        {
            this._logRepository = logRepository;
        }

        public async Task<bool> LogErrorAsync(string applicationName, Exception exception)
        {
            return await _logRepository.LogErrorAsync(applicationName, exception);
        }

        /// <summary>
        /// This overload takes the parts as plain strings, so a caller can report an error without
        /// holding an Exception object.
        /// </summary>
        public async Task<bool> LogErrorAsync(string applicationName, string message, string type, string innerException)
        {
            return await _logRepository.LogErrorAsync(applicationName, message, type, innerException);
        }
    }
}
