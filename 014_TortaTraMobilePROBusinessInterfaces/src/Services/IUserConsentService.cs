using TortaTra.Mobile.PRO.Business.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace TortaTra.Mobile.PRO.Business.Interfaces.Services
{
    /// <summary>
    /// Consents a user must give, in a given language, and the consents the user gives.
    /// </summary>
    public interface IUserConsentService
    {
        Task<IEnumerable<Consent>> GetMissingConsentForUserAsync(string username, string languageCode);
        Task<bool> SetConsentAsync(string username, string fullName, string email, string ipAddress, IEnumerable<VersionConsent> versionIds);
        Task<IEnumerable<Consent>> GetAllConsentsForRegisteringUsersAsync(string languageCode);
    }
}
