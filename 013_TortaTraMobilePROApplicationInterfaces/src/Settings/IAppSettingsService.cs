using TortaTra.Mobile.PRO.Business.Models;
using TortaTra.Mobile.PRO.Core.Enums;
using System;
using System.Globalization;

namespace TortaTra.Mobile.PRO.Application.Interfaces.Settings
{
    /// <summary>
    /// What the app keeps on the device: the signed-in user, the access token, the app's
    /// language and the user's country.
    /// </summary>
    public interface IAppSettingsService
    {
        Guid GetCurrentUserUniqueId();
        void SetCurrentUserUniqueId(Guid currentUserUniqueId);
        CultureInfo GetCurrentApplicationCulture();
        string GetCurrentApplicationLanguage();
        string GetUserFriendlyCurrentApplicationLanguage();
        CountryIndex GetCurrentApplicationLanguageCountryIndex();
        void SetCurrentApplicationCulture(CultureInfo cultureInfo);
        bool UserIsLoggedIn();
        UserAccount GetLoggedInUser();
        void SaveLoggedInUser(UserAccount user);
        string GetAccessToken();
        void SaveAccessToken(string token);
        void ClearUserData();
        CountryIndex GetCurrentUserCountryIndex();
        void SetCurrentUserCountryIndex(CountryIndex countryIndex);
    }
}
