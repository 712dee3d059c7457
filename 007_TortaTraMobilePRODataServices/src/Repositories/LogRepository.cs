/*
 * Sends error reports to an injected external log service under an application name. A report is
 * built either from a live Exception or from its message, type and inner exception already turned
 * into strings. Both overloads return the service's boolean result unchanged.
 */
using TortaTra.Mobile.PRO.Data.External.Interfaces;
using TortaTra.Mobile.PRO.Data.Interfaces.Repositories;
using System;
using System.Threading.Tasks;

namespace TortaTra.Mobile.PRO.Data.Services.Repositories
{
    public class LogRepository : ILogRepository
    {
        private readonly ILogExternalService _logExternalService = null;

        public LogRepository(ILogExternalService logExternalService)
        {
            _logExternalService = logExternalService;
        }

        public async Task<bool> LogErrorAsync(string applicationName, Exception exception)
        {
            return await _logExternalService.LogErrorAsync(applicationName, exception);
        }

        public async Task<bool> LogErrorAsync(string applicationName, string message, string type, string innerException)
        {
            return await _logExternalService.LogErrorAsync(applicationName, message, type, innerException);
        }
    }
}
