/*
 * Sends error reports tagged with an application name, given either an Exception or its message,
 * type and inner exception as strings.
 */
using System;
using System.Threading.Tasks;

namespace TortaTra.Mobile.PRO.Data.External.Interfaces
{
    public interface ILogExternalService
    {
        Task<bool> LogErrorAsync(string applicationName, Exception exception);
        Task<bool> LogErrorAsync(string applicationName, string message, string type, string innerException);
    }
}
