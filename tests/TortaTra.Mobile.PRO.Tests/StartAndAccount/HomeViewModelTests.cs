/*
 * Tests the home page view model over Recorder proxies: the consent flow and the four shortcut
 * commands. The settings proxy answers GetLoggedInUser with a fixed account and every other call
 * with an empty result. The navigation proxy has no answers and only records. The consent test
 * builds its consents from a short string, then accepts one at a time while the model reports
 * missing consents, collecting each version id shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TortaTra.Mobile.PRO.Application.Interfaces.Network;
using TortaTra.Mobile.PRO.Application.Interfaces.Settings;
using TortaTra.Mobile.PRO.Business.Interfaces.Services;
using TortaTra.Mobile.PRO.Business.Models;
using TortaTra.Mobile.PRO.Enums;
using TortaTra.Mobile.PRO.NavigationParameters;
using TortaTra.Mobile.PRO.Services;
using TortaTra.Mobile.PRO.ViewModels.Initial;
using Xunit;

namespace TortaTra.Mobile.PRO.Tests.StartAndAccount
{
    public class HomeViewModelTests
    {
        private readonly INavigationService _navigation;
        private readonly Recorder<INavigationService> _navigated;
        /// <summary>
        /// Only GetLoggedInUser has an answer. The consent test expects this account's Name as
        /// UserName.
        /// </summary>
        private readonly IAppSettingsService _settings = Recorder<IAppSettingsService>.Create(out _, (name, args) =>
            name == nameof(IAppSettingsService.GetLoggedInUser) ? new UserAccount { Username = "ola.nordmann@example.no", Name = "Ola Nordmann" } : null);

        /// <summary>
        /// With no answer function, every navigation call gets a completed Task and is only
        /// recorded.
        /// </summary>
        public HomeViewModelTests() => _navigation = Recorder<INavigationService>.Create(out _navigated);

        /// <summary>
        /// Missing consents ("SortOrder" and r for required, o for optional) are shown only when
        /// one is required, lowest SortOrder first, each unticked, one per accept; accepting needs
        /// the tick and sends just the consent shown, accepted.
        /// </summary>
        [Theory]
        [InlineData("3r,1o,2o", "1,2,3")]
        [InlineData("2o,1o", "")]
        public void Missing_consents_are_accepted_one_at_a_time(string missing, string shown)
        {
            // Parses entries such as "3r" into SortOrder 3 (digit minus '0'), required, VersionId
            // "v3". Only single digits work. The "a<br>b" text checks that the model shows the
            // break as a newline.
            var consents = missing.Split(',').Select(c => new Consent { SortOrder = c[0] - '0', IsRequired = c[1] == 'r', VersionId = "v" + c[0], Text = "a<br>b", ConsentInfo = "i" }).ToList();
            // SetConsentAsync answers true. Every other call answers the consent list, which the
            // (object) cast lets the conditional return.
            var service = Recorder<IUserConsentService>.Create(out var sent, (name, args) =>
                name == nameof(IUserConsentService.SetConsentAsync) ? true : (object)consents);
            var home = new HomeViewModel(_navigation, _settings, service, Recorder<INetworkService>.Create(out _));
            home.OnViewAppearing(null, EventArgs.Empty);
            // Accepting before any tick is expected to send nothing, which is why only calls after
            // the first recorded one are compared.
            home.AcceptConsentCommand.Execute(null);

            var seen = new List<string>();
            // Each pass ticks, then accepts. "3r,1o,2o" shows v1, v2, v3 by SortOrder. "2o,1o" has
            // no required consent, so the loop never runs.
            while (home.UserHasMissingConsents)
            {
                seen.Add(home.Consent.VersionId);
                Assert.Equal($"a{Environment.NewLine}b", home.Consent.Text);
                Assert.False(home.IsConsentAccepted);
                home.ToggleConsentCommand.Execute(null);
                home.AcceptConsentCommand.Execute(null);
            }

            var expected = shown.Split(',', StringSplitOptions.RemoveEmptyEntries).Select(s => "v" + s);
            Assert.Equal(expected, seen);
            // Skip(1) drops the first consent-service call. The fifth argument of each later call
            // holds the version consents, and exactly one must be accepted.
            Assert.Equal(expected, sent.Calls.Skip(1).Select(c => ((IEnumerable<VersionConsent>)c.Args[4]).Single(v => v.IsAccepted).VersionId));
            Assert.Equal("Ola Nordmann", home.UserName);
        }

        /// <summary>
        /// The shortcuts open the main page on their tab.
        /// </summary>
        [Fact]
        public void Shortcuts_open_the_main_page_on_their_tab()
        {
            // The shortcuts only navigate, so the consent and network services are null.
            var home = new HomeViewModel(_navigation, _settings, null, null);

            foreach (var shortcut in new[] { home.AddProductsNavigationCommand, home.CheckNavigationCommand, home.TakePictureNavigationCommand, home.ProjectsNavigationCommand })
            {
                shortcut.Execute(null);
            }

            // The Recorder names generic calls with their type arguments, giving this exact
            // string.
            Assert.All(_navigated.Calls, c => Assert.Equal("NavigateToAsync<MainViewModel,MainParameter>", c.Name));
            Assert.Equal(new[] { SelectedMainTab.AddProducts, SelectedMainTab.Check, SelectedMainTab.TakePicture, SelectedMainTab.Projects },
                _navigated.Calls.Select(c => ((MainParameter)c.Args[0]).SelectedTab));
        }
    }
}
