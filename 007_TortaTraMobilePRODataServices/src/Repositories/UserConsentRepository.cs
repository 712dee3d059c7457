/*
 * Each consent call is forwarded unchanged to the injected consent API service, and its result is
 * returned as is; the repository holds no state beyond that service reference.
 */
using TortaTra.Mobile.PRO.Data.External.Interfaces;
using TortaTra.Mobile.PRO.Data.Interfaces.Repositories;
using TortaTra.Mobile.PRO.Data.Models.Entities;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace TortaTra.Mobile.PRO.Data.Services.Repositories
{
    /// <summary>
    /// Consents on the consent API, passed through to <see cref="IUserConsentApiService"/>.
    /// </summary>
    public class UserConsentRepository : IUserConsentRepository
    {
        /// <summary>
        /// Set only by the constructor and shared by all three methods.
        /// </summary>
        private readonly IUserConsentApiService _userConsentApiService = null;

        public UserConsentRepository(IUserConsentApiService userConsentApiService)
        {
            _userConsentApiService = userConsentApiService;
        }

        public async Task<IEnumerable<ConsentData>> GetMissingConsentForUserAsync(string username, string languageCode)
        {
            return await _userConsentApiService.GetMissingConsentForUserAsync(username, languageCode);
        }

        /// <summary>
        /// The user's identity, IP address and version ids go to the service in one call, and its
        /// bool is returned unchanged.
        /// </summary>
        public async Task<bool> SetConsentAsync(string username, string fullName, string email, string ipAddress, IEnumerable<VersionConsentData> versionIds)
        {
            return await _userConsentApiService.SetConsentAsync(username, fullName, email, ipAddress, versionIds);
        }

        /// <summary>
        /// Passes only the language code, unlike GetMissingConsentForUserAsync, which also sends a
        /// username.
        /// </summary>
        public async Task<IEnumerable<ConsentData>> GetAllConsentsForRegisteringUsersAsync(string languageCode)
        {
            return await _userConsentApiService.GetAllConsentsForRegisteringUsersAsync(languageCode);
        }
    }
}
