/*
 * Tests the version check, the silent re-sign-in on start and Home's consent and shortcut
 * commands, each driven through its own AppHarness. The version string passed to the harness picks
 * the path. 1.4.9 leads to ForceUpdatePage and 1.9.0 to RecommendUpdatePage. Opened store links
 * are read back from PhonePlatform.OpenedUris, and consents left over are read straight from the
 * stub's missing-consent endpoint.
 */
using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using PRO.Pages.NotifyUpdate;
using TortaTra.Mobile.PRO.Application.Interfaces.Settings;
using TortaTra.Mobile.PRO.DependencyResolution;
using TortaTra.Mobile.PRO.Pages.Initial;
using TortaTra.Mobile.PRO.Platform;
using TortaTra.Mobile.PRO.ViewModels.Initial;
using Xunit;
using Strings = TortaTra.Mobile.PRO.Resources.Resources;

namespace TortaTra.Mobile.PRO.Tests.Jobs
{
    /// <summary>
    /// A2-A6: the silent re-sign-in, the update pages, and Home's consents and shortcuts.
    /// </summary>
    [Collection("Phone")]
    public class VersionAndHomeJobTests
    {
        /// <summary>
        /// The store link both update pages are expected to open, compared with what PhonePlatform
        /// recorded.
        /// </summary>
        private static readonly Uri Store = new Uri("market://details?id=com.example.app");

        [Fact]
        public void A2_a_stored_session_whose_silent_sign_in_fails_starts_as_a_guest()
        {
            using var app = new AppHarness();
            // Stores Ola's session before the app is loaded again, so that the start attempts the
            // silent sign-in.
            app.SignIn(withUser: true);

            app.Run(() =>
            {
                // The static Mapper takes only one Initialize, and the app's start configures it
                // again, so it is reset first.
                global::AutoMapper.Mapper.Reset();
                PhonePlatform.LoadApplication(new global::TortaTra.Mobile.PRO.App());
            });

            // The silent sign-in fails, so no user is logged in and the four guest tabs are shown
            // with no alert.
            Assert.False(DependencyResolver.Resolve<IAppSettingsService>().UserIsLoggedIn());
            Assert.Equal(new[] { Strings.Login, Strings.Scan, Strings.Search, Strings.More }, app.Tabs);
            Assert.Empty(app.Alerts);
        }

        [Fact]
        public void A3_below_the_minimum_version_only_the_store_is_offered()
        {
            using var app = new AppHarness("1.4.9");

            // At 1.4.9 only the update command is offered, and it opens the store once.
            app.Execute("UpdateCommand");

            Assert.IsType<ForceUpdatePage>(app.Shown);
            Assert.Equal(new[] { Store }, PhonePlatform.OpenedUris);
        }

        [Fact]
        public void A4_below_the_recommended_version_the_store_is_offered_and_not_now_goes_on_to_Main()
        {
            using var app = new AppHarness("1.9.0");
            Assert.IsType<RecommendUpdatePage>(app.Shown);

            app.Execute("UpdateCommand");
            // The not-now command, named CanelUpdateCommand, continues to Main. The store link is
            // still recorded only once, from UpdateCommand.
            app.Execute("CanelUpdateCommand");

            Assert.Equal(new[] { Store }, PhonePlatform.OpenedUris);
            Assert.Equal(new[] { Strings.Login, Strings.Scan, Strings.Search, Strings.More }, app.Tabs);
        }

        /// <summary>
        /// Ola misses the required privacy consent and the optional newsletter: they are shown in
        /// turn, each unticked; OK without the tick saves nothing.
        /// </summary>
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void A5_missing_consents_are_accepted_on_Home_once_ticked(bool tick)
        {
            using var app = new AppHarness();
            app.SignIn(withUser: true);
            var home = app.ViewModel<HomeViewModel>();
            // Ola starts with missing consents, and the first one shown is the privacy consent.
            Assert.Equal(("Ola Nordmann", true, "en-privacy-1"), (home.UserName, home.UserHasMissingConsents, home.Consent.VersionId));

            if (tick)
            {
                app.Execute("ToggleConsentCommand");
            }

            // With the tick, privacy is saved and the newsletter (en-news-1) is shown next,
            // unticked. Without the tick nothing is saved and privacy stays shown.
            app.Execute("AcceptConsentCommand");
            Assert.Equal((tick ? "en-news-1" : "en-privacy-1", false), (home.Consent.VersionId, home.IsConsentAccepted));
            // A second accept without a tick saves nothing. The stub then still lists en-news-1,
            // or both consents when nothing was ticked.
            app.Execute("AcceptConsentCommand");

            // Asks the stub which consent versions Ola still lacks, keeping the order it returns.
            string[] Missing() => app.Get<JArray>($"/consent/missing?userName={AppHarness.OlaUsername}&languageCode=en-GB").Select(c => (string)c["VersionId"]).ToArray();
            Assert.Equal(tick ? new[] { "en-news-1" } : new[] { "en-privacy-1", "en-news-1" }, Missing());
            Assert.True(home.UserHasMissingConsents);
            if (tick)
            {
                app.Execute("ToggleConsentCommand");
                // Ticking and accepting the newsletter as well leaves nothing missing and clears
                // the Home flag.
                app.Execute("AcceptConsentCommand");
                Assert.Empty(Missing());
                Assert.False(home.UserHasMissingConsents);
            }

            Assert.Empty(app.Alerts);
        }

        [Theory]
        [InlineData("AddProductsNavigationCommand", 0)]
        [InlineData("CheckNavigationCommand", 1)]
        [InlineData("TakePictureNavigationCommand", 2)]
        [InlineData("ProjectsNavigationCommand", 3)]
        public void A6_a_Home_shortcut_opens_its_tab_of_Main(string shortcut, int tab)
        {
            using var app = new AppHarness();
            // Signed in without the user argument, the start lands on Home rather than Main.
            app.SignIn();
            Assert.IsType<HomePage>(app.MainPage);

            app.Execute(shortcut);

            var main = Assert.IsType<MainPage>(app.MainPage);
            Assert.Equal(new[] { Strings.AddProduct, Strings.Check, Strings.Picture, Strings.Projects, Strings.More }, app.Tabs);
            // Each shortcut selects its own tab among Main's children: AddProducts 0, Check 1,
            // Picture 2, Projects 3.
            Assert.Equal(tab, main.Children.IndexOf(main.CurrentPage));
        }
    }
}
