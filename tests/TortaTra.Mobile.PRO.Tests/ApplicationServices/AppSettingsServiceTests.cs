/*
 * Runs AppSettingsService against a settings file at a new temp path for each test, with a fake
 * localization service whose device culture the test sets. Tests build a second service over the
 * same file and check what it reads back from storage. AutoMapper's static mapper is reset first
 * so that the app's Configure can run again for every test instance.
 */
using System;
using System.Globalization;
using System.IO;
using AutoMapper;
using Microsoft.Identity.Client;
using Plugin.Settings;
using TortaTra.Mobile.PRO.Application.Interfaces.Localization;
using TortaTra.Mobile.PRO.Application.Services.Settings;
using TortaTra.Mobile.PRO.Business.Models;
using TortaTra.Mobile.PRO.Business.Services;
using Xunit;

namespace TortaTra.Mobile.PRO.Tests.ApplicationServices
{
    /// <summary>
    /// AppSettingsService over a fresh settings file, with a phone whose language the test sets.
    /// </summary>
    [Collection("Phone")]
    public class AppSettingsServiceTests : IDisposable
    {
        /// <summary>
        /// There is one fake phone per test instance, shared by every service the test builds. The
        /// culture set before NewService is the one each service sees, and Locale records the last
        /// culture a service applied.
        /// </summary>
        private readonly Localization _phone = new Localization();

        public AppSettingsServiceTests()
        {
            // A GUID file name keeps each test's stored settings apart. The Phone collection stops
            // tests that set this static path from running at the same time.
            CrossSettings.FilePath = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
            Mapper.Reset();
            AutoMapper.Configuration.Configure();
        }

        /// <summary>
        /// The path is read back from CrossSettings, so the file removed is the one set for this
        /// test instance.
        /// </summary>
        public void Dispose() => File.Delete(CrossSettings.FilePath);

        /// <summary>
        /// Each call gives a new service over the same file, as after a restart.
        /// </summary>
        private AppSettingsService NewService() => new AppSettingsService(_phone, new TranslationService());

        [Fact]
        public void The_signed_in_user_is_kept_across_restarts_until_cleared()
        {
            var settings = NewService();
            settings.SaveAccessToken("token");
            settings.SaveLoggedInUser(new UserAccount
            {
                Username = "ola.nordmann@example.no",
                Name = "Ola Nordmann",
                HomeAccountId = new AccountId("oid.tid", "oid", "tid")
            });
            settings.SetCurrentUserUniqueId(Guid.Parse("11111111-1111-1111-1111-111111111111"));

            // The new service knows nothing in memory, so the user, account id and token it
            // returns come from the file.
            var restarted = NewService();
            var user = restarted.GetLoggedInUser();
            Assert.True(restarted.UserIsLoggedIn());
            Assert.Equal(("ola.nordmann@example.no", "oid.tid", "token"), (user.Username, user.HomeAccountId.Identifier, restarted.GetAccessToken()));

            // After clearing, the token reads as an empty string, not null, while the user reads
            // as null.
            restarted.ClearUserData();
            Assert.False(restarted.UserIsLoggedIn());
            Assert.Null(restarted.GetLoggedInUser());
            Assert.Equal(string.Empty, restarted.GetAccessToken());
        }

        /// <summary>
        /// No culture asked means the phone's; only an exact nb-NO stays Norwegian.
        /// </summary>
        [Theory]
        [InlineData(null, "nb-NO", "nb-NO")]
        [InlineData(null, "en-US", "en-GB")]
        [InlineData("nb-NO", "en-US", "nb-NO")]
        [InlineData("nn-NO", "nb-NO", "en-GB")]
        [InlineData("nb", "nb-NO", "en-GB")]
        public void The_language_set_is_nb_NO_or_en_GB(string asked, string phone, string expected)
        {
            _phone.Device = new CultureInfo(phone);
            var settings = NewService();

            // Passing null asks for the phone's culture, which the fake returns from Device.
            settings.SetCurrentApplicationCulture(asked == null ? null : new CultureInfo(asked));

            // The locale handed to the phone and the language a new service reads from the file
            // must agree. An en-US phone, nn-NO and the neutral nb all end as en-GB.
            Assert.Equal((expected, expected), (_phone.Locale.Name, NewService().GetCurrentApplicationLanguage()));
        }

        /// <summary>
        /// The first start takes the phone's language when the app offers it, else English.
        /// </summary>
        [Theory]
        [InlineData("nb-NO", "nb-NO")]
        [InlineData("sv-SE", "en-GB")]
        public void Without_a_stored_language_the_phones_is_taken(string phone, string expected)
        {
            // No language is ever set here, so the file holds none and the service falls back to
            // the phone's culture.
            _phone.Device = new CultureInfo(phone);

            Assert.Equal(expected, NewService().GetCurrentApplicationLanguage());
        }

        /// <summary>
        /// Returns the device culture the test sets and records the locale the service applies, so
        /// the test can check both.
        /// </summary>
        private sealed class Localization : ILocalizationService
        {
            public CultureInfo Device { get; set; }

            public CultureInfo Locale { get; private set; }

            public CultureInfo GetCurrentCultureInfo() => Device;

            public void SetLocale(CultureInfo cultureInfo) => Locale = cultureInfo;
        }
    }
}
