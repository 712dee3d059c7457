/*
 * Fetches consent lists and records a user's consents through the request service, building each
 * URI from the app-and-registration API base URL in configuration. The three get methods check
 * their text arguments, put them in the query string, and return the list that GetDataAsync
 * deserializes. SetConsentAsync wraps its arguments in a SetConsentModel, posts it, and returns
 * the bool the response is read as.
 */
using TortaTra.Mobile.PRO.Core.Configuration;
using TortaTra.Mobile.PRO.Data.External.Interfaces;
using TortaTra.Mobile.PRO.Data.External.RequestModels;
using TortaTra.Mobile.PRO.Data.Models.Entities;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace TortaTra.Mobile.PRO.Data.External.Services
{
    public class UserConsentApiService : IUserConsentApiService
    {
        private readonly IConfiguration _configuration;
        private readonly IRequestService _requestService;

        /// <summary>
        /// Read from configuration on each use, so a changed base URL applies to the next call.
        /// </summary>
        private string _basesUrl => _configuration.Infrastructure.AppAndRegistrationApi.BaseUrl;

        public UserConsentApiService(IConfiguration configuration, IRequestService requestService)
        {
            _configuration = configuration;
            _requestService = requestService;
        }

        public async Task<IEnumerable<ConsentData>> GetAllConsentsForAnonymousUsersAsync(string languageCode)
        {
            // Empty or whitespace input is rejected with ArgumentNullException, just like null.
            if (string.IsNullOrWhiteSpace(languageCode))
                throw new ArgumentNullException(nameof(languageCode));

            // languageCode goes into the query unescaped; this call and the registering-user call
            // differ only in the anonymous flag.
            Uri requestUri = new Uri(_basesUrl + $"/consent/all?languageCode={languageCode}&anonymous=true");

            // No access token argument is passed.
            return await _requestService.GetDataAsync<IEnumerable<ConsentData>>(requestUri);
        }

        public async Task<IEnumerable<ConsentData>> GetAllConsentsForRegisteringUsersAsync(string languageCode)
        {
            if (string.IsNullOrWhiteSpace(languageCode))
                throw new ArgumentNullException(nameof(languageCode));

            Uri requestUri = new Uri(_basesUrl + $"/consent/all?languageCode={languageCode}&anonymous=false");

            return await _requestService.GetDataAsync<IEnumerable<ConsentData>>(requestUri);
        }

        public async Task<IEnumerable<ConsentData>> GetMissingConsentForUserAsync(string username, string languageCode)
        {
            if (string.IsNullOrWhiteSpace(username))
                throw new ArgumentNullException(nameof(username));

            if (string.IsNullOrWhiteSpace(languageCode))
                throw new ArgumentNullException(nameof(languageCode));

            // Only username is escaped, so a name like "a&b" stays a single value; languageCode is
            // inserted as given.
            Uri requestUri = new Uri(_basesUrl + $"/consent/missing?userName={Uri.EscapeDataString(username)}&languageCode={languageCode}");

            return await _requestService.GetDataAsync<IEnumerable<ConsentData>>(requestUri);
        }

        public async Task<bool> SetConsentAsync(string username, string fullName, string email, string ipAddress, IEnumerable<VersionConsentData> versionIds)
        {
            // No argument is checked before posting.
            Uri requestUri = new Uri(_basesUrl + $"/consent");

            SetConsentModel model = new SetConsentModel
            {
                Email = email,
                FullName = fullName,
                IpAddress = ipAddress,
                UserName = username,
                VersionIds = versionIds
            };

            // SetConsentModel is not a string, so this binds to the object-body overload, and the
            // response JSON is read as a bool.
            return await _requestService.PostDataAsync<bool>(requestUri, model);
        }
    }
}
