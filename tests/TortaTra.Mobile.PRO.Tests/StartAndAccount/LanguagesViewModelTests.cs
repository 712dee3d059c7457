/*
 * Tests the language list against the real AppSettingsService, which stores values through
 * Plugin.Settings in a new temporary file for each test, deleted on Dispose. The localization
 * service is a Recorder with no answers. CrossSettings.FilePath is static, so tests in the "Phone"
 * collection, which xUnit does not run in parallel, cannot overwrite each other's path. The app
 * starts in English before each test.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Plugin.Settings;
using TortaTra.Mobile.PRO.Application.Interfaces.Localization;
using TortaTra.Mobile.PRO.Application.Services.Settings;
using TortaTra.Mobile.PRO.Business.Services;
using TortaTra.Mobile.PRO.Services;
using TortaTra.Mobile.PRO.ViewModels.Settings;
using Xunit;

namespace TortaTra.Mobile.PRO.Tests.StartAndAccount
{
    /// <summary>
    /// The language list over the app's settings in a fresh settings file, with the app in English.
    /// </summary>
    [Collection("Phone")]
    public class LanguagesViewModelTests : IDisposable
    {
        private readonly ILocalizationService _phone = Recorder<ILocalizationService>.Create(out _);
        private readonly AppSettingsService _settings;

        public LanguagesViewModelTests()
        {
            // A fresh GUID file name keeps each test's stored language separate.
            CrossSettings.FilePath = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
            _settings = new AppSettingsService(_phone, new TranslationService());
            // English is the language in use, so picking en-GB counts as no change.
            _settings.SetCurrentApplicationCulture(new CultureInfo("en-GB"));
        }

        public void Dispose() => File.Delete(CrossSettings.FilePath);

        /// <summary>
        /// Another language is stored and the app restarts in it, without the consent check; the
        /// language in use, or none, changes nothing.
        /// </summary>
        [Theory]
        [InlineData("nb-NO", "nb-NO", true)]
        [InlineData("en-GB", "en-GB", false)]
        [InlineData(null, "en-GB", false)]
        public void Picking_a_language_stores_it_and_restarts_the_app(string picked, string stored, bool restarted)
        {
            var navigation = Recorder<INavigationService>.Create(out var navigated);
            var languages = new LanguagesViewModel(_settings, navigation, new TranslationService());
            languages.OnViewAppearing(null, EventArgs.Empty);

            // FirstOrDefault gives null for a null pick, so the command receives null.
            languages.LanguagesSelectedCommand.Execute(languages.Languages.FirstOrDefault(l => l.CultureIdentifier == picked));

            // The list offers English first, then Norwegian.
            Assert.Equal(new[] { "en-GB", "nb-NO" }, languages.Languages.Select(l => l.CultureIdentifier));
            // A new service instance reads the stored language back.
            Assert.Equal(stored, new AppSettingsService(_phone, new TranslationService()).GetCurrentApplicationLanguage());
            // Each call is formatted as "Name:args". A change gives one ReInitializeApp call with
            // False,True; no change gives none.
            Assert.Equal(restarted ? new[] { "ReInitializeApp:False,True" } : new string[0],
                navigated.Calls.Select(c => $"{c.Name}:{string.Join(",", c.Args)}"));
        }
    }
}
