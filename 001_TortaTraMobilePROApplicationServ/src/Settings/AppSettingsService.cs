/*
 * Keeps the app's persistent user and language settings in the Plugin.Settings key-value store,
 * and each value is read and written through a private property bound to one key. The application
 * culture is resolved on demand: a stored language is checked against the translation service's
 * supported definitions. If it does not match, it is replaced by the default for the device
 * culture, and that choice is written back. The logged-in user is kept as a JSON string and turned
 * into a UserAccount with AutoMapper's static Mapper, which has to be configured before
 * GetLoggedInUser is called.
 */
using TortaTra.Mobile.PRO.Application.Interfaces.Localization;
using TortaTra.Mobile.PRO.Application.Interfaces.Settings;
using TortaTra.Mobile.PRO.Business.Interfaces.Services;
using TortaTra.Mobile.PRO.Business.Models;
using TortaTra.Mobile.PRO.Core.Enums;
using TortaTra.Mobile.PRO.Data.Models.Entities;
using Newtonsoft.Json;
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using System;
using System.Globalization;
using System.Linq;

using AutoMapper;

namespace TortaTra.Mobile.PRO.Application.Services.Settings
{
    public class AppSettingsService : IAppSettingsService
    {
        #region Id's

        private const string IdAccessToken = "access_token";

        private const string IdUserId = "user_id";
        private const string IdLoggedInUser = "logged_in_user";

        private const string IdLanguage = "application_language";
        private const string IdUserCountry = "user_country";

        #endregion Id's

        #region Dependencies

        private readonly ILocalizationService _localizationService;
        private readonly ITranslationService _translationService;

        #endregion Dependencies

        #region Properties

        /// <summary>
        /// Looked up on every access rather than stored in a field, so every property below reads
        /// and writes the shared settings store directly.
        /// </summary>
        private static ISettings _appSettings
        {
            get { return CrossSettings.Current; }
        }

        private string _accessToken
        {
            get { return _appSettings.GetValueOrDefault(IdAccessToken, string.Empty); }
            set { _appSettings.AddOrUpdateValue(IdAccessToken, value); }
        }

        private Guid _currentUserUniqueId
        {
            get { return _appSettings.GetValueOrDefault(IdUserId, Guid.Empty); }
            set { _appSettings.AddOrUpdateValue(IdUserId, value); }
        }

        private string _serializedLoggedInUser
        {
            // Defaults to null when nothing is stored; GetLoggedInUser treats null the same as an
            // empty or whitespace string.
            get { return _appSettings.GetValueOrDefault(IdLoggedInUser, null); }
            set { _appSettings.AddOrUpdateValue(IdLoggedInUser, value); }
        }

        private string _applicationLanguage
        {
            get { return _appSettings.GetValueOrDefault(IdLanguage, string.Empty); }
            set { _appSettings.AddOrUpdateValue(IdLanguage, value); }
        }

        private CountryIndex _currentUserCountryIndex
        {
            // Stored as an int; when nothing has been stored, the default 0 is cast to
            // CountryIndex.
            get { return (CountryIndex)_appSettings.GetValueOrDefault(IdUserCountry, 0); }
            set { _appSettings.AddOrUpdateValue(IdUserCountry, (int)value); }
        }
        #endregion Properties

        #region Constructor

        public AppSettingsService(
            ILocalizationService localizationService,
            ITranslationService translationService)
        {
            _localizationService = localizationService;
            _translationService = translationService;
        }


        #endregion

        #region IAppSettingsService implementation

        public Guid GetCurrentUserUniqueId()
        {
            return this._currentUserUniqueId;
        }

        public void SetCurrentUserUniqueId(Guid currentUserUniqueId)
        {
            _currentUserUniqueId = currentUserUniqueId;
        }

        public CultureInfo GetCurrentApplicationCulture()
        {
            // Each read of _applicationLanguage goes back to the store, so the value checked here
            // is whatever was last persisted. Example: if the stored string matches no supported
            // CultureIdentifier, this is false and the value is cleared below.
            bool isValidAppCulture = _translationService.GetSupportedLanguageDefinitions().Any(sc => sc.CultureIdentifier == _applicationLanguage);

            if (!isValidAppCulture)
            {
                _applicationLanguage = null;
            }

            // Falls back to the translation service's default definition for the device culture
            // and persists its identifier, so later calls find a matching value and skip this
            // branch.
            if (string.IsNullOrWhiteSpace(_applicationLanguage))
            {
                var deviceCulture = _localizationService.GetCurrentCultureInfo();
                var languageDefinition = _translationService.GetDefaultLanguageDefinition(deviceCulture);

                _applicationLanguage = languageDefinition.CultureIdentifier;
            }

            return new CultureInfo(_applicationLanguage);
        }

        /// <summary>
        /// This getter and the two below call GetCurrentApplicationCulture, so each of them may
        /// rewrite the stored language as a side effect.
        /// </summary>
        public string GetCurrentApplicationLanguage()
        {
            return GetCurrentApplicationCulture().IetfLanguageTag;
        }

        public string GetUserFriendlyCurrentApplicationLanguage()
        {
            return GetCurrentApplicationCulture().NativeName;
        }

        public CountryIndex GetCurrentApplicationLanguageCountryIndex()
        {
            var culture = GetCurrentApplicationCulture();
            var countryIndex = _translationService.GetCountryIndexForCulture(culture.IetfLanguageTag);

            return countryIndex;
        }

        public void SetCurrentApplicationCulture(CultureInfo cultureInfo)
        {
            string cultureString = string.Empty;

            // With no culture given, the device culture's tag is used instead.
            if (cultureInfo == null)
            {
                cultureString = _localizationService.GetCurrentCultureInfo().IetfLanguageTag;
            }
            else
            {
                cultureString = cultureInfo.IetfLanguageTag;
            }

            // GetValidCulture narrows the choice to two cultures. Its Name is what gets stored,
            // and GetCurrentApplicationCulture later checks that value against the supported
            // definitions.
            var validCulture = GetValidCulture(cultureString);

            _localizationService.SetLocale(validCulture);
            _applicationLanguage = validCulture.Name;
        }

        public bool UserIsLoggedIn()
        {
            // Login state depends only on the stored user id; the access token and the saved user
            // are not consulted.
            return _currentUserUniqueId != Guid.Empty;
        }

        public UserAccount GetLoggedInUser()
        {
            var userJson = _serializedLoggedInUser;
            UserAccountData entity = null;
            UserAccount result = null;

            if (!string.IsNullOrWhiteSpace(userJson))
            {
                // The JSON is read back as UserAccountData, while SaveLoggedInUser writes a
                // serialized UserAccount, so only properties whose names match between the two
                // types carry over.
                entity = JsonConvert.DeserializeObject<UserAccountData>(userJson);
            }

            if (entity != null)
            {
                result = Mapper.Map<UserAccountData, UserAccount>(entity);
            }

            return result;
        }

        public void SaveLoggedInUser(UserAccount user)
        {
            string json = string.Empty;

            // A null user is saved as an empty string, which GetLoggedInUser turns back into a
            // null result.
            if (user != null)
            {
                json = JsonConvert.SerializeObject(user);
            }

            _serializedLoggedInUser = json;
        }

        public string GetAccessToken()
        {
            return _accessToken;
        }

        public void SaveAccessToken(string token)
        {
            _accessToken = token;
        }

        /// <summary>
        /// Resetting the id to Guid.Empty is what makes UserIsLoggedIn return false; the language
        /// and country settings are kept.
        /// </summary>
        public void ClearUserData()
        {
            _currentUserUniqueId = Guid.Empty;
            _accessToken = null;
            _serializedLoggedInUser = null;
        }

        public CountryIndex GetCurrentUserCountryIndex()
        {
            return _currentUserCountryIndex;
        }

        public void SetCurrentUserCountryIndex(CountryIndex countryIndex)
        {
            _currentUserCountryIndex = countryIndex;
        }

        #endregion IAppSettingsService implementation

        #region Private methods

        private CultureInfo GetValidCulture(string cultureString)
        {
            CultureInfo result;

            // Only an exact, case-sensitive match on nb-NO is kept. Every other tag, such as
            // en-US, nn-NO or nb-no, becomes en-GB.
            if (cultureString == "nb-NO")
            {
                result = new CultureInfo("nb-NO");
            }
            else
            {
                result = new CultureInfo("en-GB");
            }

            return result;
        }

        #endregion method
    }
}
