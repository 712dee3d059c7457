using TortaTra.Mobile.PRO.Data.Models.Entities;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace TortaTra.Mobile.PRO.Data.Interfaces.Repositories
{
    /// <summary>
    /// Consents on the consent API; calls take a username and no access token.
    /// </summary>
    public interface IUserConsentRepository
    {
        Task<IEnumerable<ConsentData>> GetMissingConsentForUserAsync(string username, string languageCode);
        Task<bool> SetConsentAsync(string username, string fullName, string email, string ipAddress, IEnumerable<VersionConsentData> versionIds);
        Task<IEnumerable<ConsentData>> GetAllConsentsForRegisteringUsersAsync(string languageCode);
    }
}
