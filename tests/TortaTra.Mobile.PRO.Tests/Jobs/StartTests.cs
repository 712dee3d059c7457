/*
 * Runs the app from its start against the stubs through AppHarness. One test checks that a guest
 * lands on Main with the guest tabs and the login page showing. The other runs the login command
 * and checks that no session or token is stored. xUnit builds a new class instance for each test,
 * so each test gets its own harness and Dispose tears it down.
 */
using System;
using TortaTra.Mobile.PRO.Application.Interfaces.Settings;
using TortaTra.Mobile.PRO.DependencyResolution;
using TortaTra.Mobile.PRO.Pages.Account;
using TortaTra.Mobile.PRO.Pages.Initial;
using Xunit;
using Strings = TortaTra.Mobile.PRO.Resources.Resources;

namespace TortaTra.Mobile.PRO.Tests.Jobs
{
    /// <summary>
    /// A1 (start and routing) and B1 (sign-in) from the app's start against the stubs.
    /// </summary>
    [Collection("Phone")]
    public class StartTests : IDisposable
    {
        /// <summary>
        /// A fresh harness for every test, because xUnit constructs the class once per test.
        /// </summary>
        private readonly AppHarness _app = new AppHarness();

        public void Dispose() => _app.Dispose();

        [Fact]
        public void A1_a_guest_start_passes_the_version_check_and_shows_Main_with_the_guest_tabs()
        {
            Assert.IsType<MainPage>(_app.MainPage);
            Assert.Equal(new[] { Strings.Login, Strings.Scan, Strings.Search, Strings.More }, _app.Tabs);
            Assert.IsType<LoginPage>(_app.Shown);
            Assert.Empty(_app.Alerts);
        }

        [Fact]
        public void B1_sign_in_ends_without_a_session_and_the_login_page_stays()
        {
            // Sign-in against the stubs does not produce a session, so the next asserts expect the
            // logged-out state.
            _app.Execute("LoginCommand");

            Assert.IsType<LoginPage>(_app.Shown);
            // Read through the resolver so the check sees the same settings service the app itself
            // resolved.
            Assert.False(DependencyResolver.Resolve<IAppSettingsService>().UserIsLoggedIn());
            Assert.Empty(DependencyResolver.Resolve<IAppSettingsService>().GetAccessToken());
            Assert.Empty(_app.Alerts);
        }
    }
}
