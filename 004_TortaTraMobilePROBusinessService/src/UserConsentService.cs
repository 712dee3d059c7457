/*
 * Fetches, for a language code, either the consents a user still lacks or every consent offered at
 * registration, and records which consent versions a user accepted, going through the consent
 * repository each time. Repository results are mapped to Consent models, and accepted
 * VersionConsent items are mapped to VersionConsentData before being sent. No state is kept beyond
 * the repository, and SetConsentAsync returns the repository's bool unchanged.
 */
using AutoMapper;
using TortaTra.Mobile.PRO.Business.Interfaces.Services;
using TortaTra.Mobile.PRO.Business.Models;
using TortaTra.Mobile.PRO.Data.Interfaces.Repositories;
using TortaTra.Mobile.PRO.Data.Models.Entities;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace TortaTra.Mobile.PRO.Business.Services
{
    public class UserConsentService : IUserConsentService
    {
        private readonly IUserConsentRepository _userConsentRepository;

        public UserConsentService(IUserConsentRepository userConsentRepository)
        {
            this._userConsentRepository = userConsentRepository;
        }

        public async Task<IEnumerable<Consent>> GetMissingConsentForUserAsync(string username, string languageCode)
        {
            var returnList = Mapper.Map<IEnumerable<Consent>>(await _userConsentRepository.GetMissingConsentForUserAsync(username, languageCode));
            return returnList;
        }

        public async Task<bool> SetConsentAsync(string username, string fullName, string email, string ipAddress, IEnumerable<VersionConsent> versionIds)
        {
            // Only the version list is converted; fullName, email and ipAddress go to the
            // repository exactly as the caller gave them.
            IEnumerable<VersionConsentData> versionConsentData = Mapper.Map<IEnumerable<VersionConsentData>>(versionIds);

            bool result = await _userConsentRepository.SetConsentAsync(username, fullName, email, ipAddress, versionConsentData);
            return result;
        }

        public async Task<IEnumerable<Consent>> GetAllConsentsForRegisteringUsersAsync(string languageCode)
        {
            var returnList = Mapper.Map<IEnumerable<Consent>>(await _userConsentRepository.GetAllConsentsForRegisteringUsersAsync(languageCode));
            return returnList;
        }
    }
}
