/*
 * Fetches consent entries in a given language, either all of them for registration or those a
 * named user lacks, and records a user's consent to versioned entries along with name, email and
 * IP address.
 */
using TortaTra.Mobile.PRO.Data.Models.Entities;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace TortaTra.Mobile.PRO.Data.External.Interfaces
{
    public interface IUserConsentApiService
    {
        Task<IEnumerable<ConsentData>> GetAllConsentsForRegisteringUsersAsync(string languageCode);
        Task<IEnumerable<ConsentData>> GetMissingConsentForUserAsync(string username, string languageCode);
        Task<bool> SetConsentAsync(string username, string fullName, string email, string ipAddress, IEnumerable<VersionConsentData> versionIds);
    }
}
