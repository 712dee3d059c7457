/*
 * Exercises the More tab's entries, starting either as a guest or signed in with a user. OpenMore
 * selects the last tab. When signed in, it first moves onto the main tabs through
 * AddProductsNavigationCommand. Missing asks the stub server which consent versions the signed-in
 * user still lacks in en-GB. Several tests detect a restart as a guest by comparing the tab titles
 * with GuestTabs, and the language test compares them with the resource strings of each culture.
 */
using System;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;
using TortaTra.Mobile.PRO.Application.Interfaces.Settings;
using TortaTra.Mobile.PRO.DependencyResolution;
using TortaTra.Mobile.PRO.Pages.Account;
using TortaTra.Mobile.PRO.Pages.Initial;
using TortaTra.Mobile.PRO.Pages.Settings;
using TortaTra.Mobile.PRO.Pages.Web;
using TortaTra.Mobile.PRO.Platform;
using TortaTra.Mobile.PRO.Services;
using TortaTra.Mobile.PRO.ViewModels.Account;
using TortaTra.Mobile.PRO.ViewModels.Initial;
using TortaTra.Mobile.PRO.ViewModels.Settings;
using TortaTra.Mobile.PRO.ViewModels.Web;
using Xamarin.Forms;
using Xunit;
using Strings = TortaTra.Mobile.PRO.Resources.Resources;

namespace TortaTra.Mobile.PRO.Tests.Jobs
{
    /// <summary>
    /// B2-B9, C1 and C2: the More tab's account, consent, about, privacy, feedback, help, home and
    /// language entries.
    /// </summary>
    [Collection("Phone")]
    public class MoreMenuJobTests : IDisposable
    {
        /// <summary>
        /// Compared in order against the harness's tab titles, so the order here must match the tab
        /// bar.
        /// </summary>
        private static readonly string[] GuestTabs = { Strings.Login, Strings.Scan, Strings.Search, Strings.More };

        private readonly AppHarness _app = new AppHarness();

        public void Dispose() => _app.Dispose();

        /// <summary>
        /// Shows the More tab: a guest's, or Ola's (signed in with his user, on Main through Home).
        /// </summary>
        private void OpenMore(bool signedIn = false)
        {
            if (signedIn)
            {
                _app.SignIn(withUser: true);
                _app.Execute("AddProductsNavigationCommand");
            }

            // The More tab is the last tab in both the guest and the signed-in tab sets.
            _app.SelectTab(_app.Tabs.Length - 1);
        }

        /// <summary>
        /// Returns the VersionId of each consent the stub still counts as missing for that user and
        /// language.
        /// </summary>
        private string[] Missing() =>
            _app.Get<JArray>($"/consent/missing?userName={AppHarness.OlaUsername}&languageCode=en-GB").Select(c => (string)c["VersionId"]).ToArray();

        [Fact]
        public void B2_B3_the_account_shows_the_user_and_signing_out_restarts_as_a_guest()
        {
            OpenMore(signedIn: true);
            _app.Execute("AccountCommand");
            var account = _app.ViewModel<AccountViewModel>();
            // The tuple compares the full name and the username in one assertion.
            Assert.Equal(("Ola Nordmann", AppHarness.OlaUsername), (account.FirstLastName, account.Username));

            _app.Execute("LogoutCommand");

            // Signing out must bring back the guest tab set and clear the logged-in setting.
            Assert.Equal(GuestTabs, _app.Tabs);
            Assert.False(DependencyResolver.Resolve<IAppSettingsService>().UserIsLoggedIn());
        }

        /// <summary>
        /// Turning the switch off asks first: Withdraw withdraws every consent and signs out;
        /// Cancel turns the switch back on.
        /// </summary>
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void B4_the_consents_are_shown_and_withdrawn_once_confirmed(bool confirm)
        {
            OpenMore(signedIn: true);
            _app.Execute("AccountCommand");
            _app.Execute("ConsentsCommand");
            var consent = _app.ViewModel<ConsentViewModel>();
            // The consent names are joined with Environment.NewLine in this order.
            Assert.Equal(string.Join(Environment.NewLine, "Terms of use", "Privacy", "Newsletter"), consent.ConsentText);

            // Only the confirming row sets the Withdraw answer ahead of time; the other row
            // expects the prompt to be cancelled and the switch restored.
            if (confirm)
            {
                _app.Press(Strings.Withdraw);
            }

            // Turning the switch off is done inside Run, which raises the question answered above.
            _app.Run(() => consent.IsConsentAccepted = false);

            // When confirmed, all three consents are missing. When cancelled, only privacy and
            // newsletter are missing, as before, because terms of use stays accepted.
            Assert.Equal(confirm ? new[] { "en-terms-1", "en-privacy-1", "en-news-1" } : new[] { "en-privacy-1", "en-news-1" }, Missing());
            Assert.Equal(confirm, _app.Tabs.SequenceEqual(GuestTabs));
            Assert.Equal(!confirm, consent.IsConsentAccepted);
        }

        [Fact]
        public void B5_B6_about_shows_the_version_and_privacy_policy_its_text()
        {
            OpenMore();
            _app.Execute("AboutCommand");
            var about = _app.ViewModel<AboutViewModel>();
            Assert.Equal("v2.0.0", about.VersionText);
            Assert.StartsWith($"© 2017-{DateTime.Now.Year}", about.CopyrightsText);

            // The About page is popped so that the privacy command runs from the More tab.
            _app.Run(() => _app.Shown.Navigation.PopAsync());
            _app.Execute("PrivacyPolicyCommand");

            Assert.Equal(Strings.PrivacyPolicyText, _app.ViewModel<PrivacyPolicyViewModel>().HtmlText);
        }

        /// <summary>
        /// The mail reaches support only from a valid address; else the form stays with its error.
        /// </summary>
        [Theory]
        [InlineData("ola.nordmann@example.no", true)]
        [InlineData("ola.nordmann@example", false)]
        public void B7_feedback_is_mailed_to_support(string from, bool sent)
        {
            OpenMore();
            _app.Execute("ContactCommand");
            var feedback = _app.ViewModel<SendFeedbackViewModel>();
            feedback.EmailAddress.Value = from;
            feedback.EmailSubject.Value = "Scanner";
            feedback.EmailContent.Value = "It reads nothing.";

            _app.Execute("SendEmailCommand");

            // Each stored mail is rendered as From>To:Subject:Body, using only its first
            // recipient.
            var mail = _app.Get<JArray>("/mail").Select(m => $"{m["From"]}>{m["To"][0]}:{m["Subject"]}:{m["Body"]}");
            Assert.Equal(sent ? new[] { "ola.nordmann@example.no>support@example.no:Scanner:It reads nothing." } : new string[0], mail);
            // Here the alert's Title, not its Message, carries the success text.
            Assert.Equal(sent ? new[] { Strings.EmailSentSuccessfully } : new string[0], _app.Alerts.Select(a => a.Title));
            // A sent mail returns to the More tab's page; a rejected one stays on the form.
            Assert.Equal(sent, _app.Shown is OtherPagesPage);
            Assert.Equal(sent ? new string[0] : new[] { Strings.YouMustEnterValidEmail }, feedback.EmailAddress.Errors);
        }

        [Fact]
        public void B8_help_opens_the_helpdesk_in_the_web_view()
        {
            OpenMore();
            _app.Execute("HelpCommand");

            var web = Assert.IsType<WebViewPage>(_app.Shown);
            Assert.Equal(Strings.Help, web.Title);
            // The source is cast to UrlWebViewSource, so any other source type fails the test with
            // an InvalidCastException.
            Assert.Equal("https://helpdesk.example/support/solutions/folders/80000434816", ((UrlWebViewSource)_app.ViewModel<WebViewModel>().WebViewSource).Url);

            // Help offers neither share nor e-mail.
            Assert.Empty(web.ToolbarItems);
            // The commands run even without toolbar items, to prove they share and mail nothing.
            _app.Execute("ShareCommand");
            _app.Execute("EmailCommand");
            Assert.Empty(PhonePlatform.OpenedUris);
            Assert.Empty(PhonePlatform.Shared);
        }

        [Fact]
        public void B9_home_restarts_at_Home_without_the_consent_check()
        {
            OpenMore(signedIn: true);
            _app.Execute("HomeCommand");

            var home = (HomeViewModel)Assert.IsType<HomePage>(_app.MainPage).BindingContext;
            // HomeCommand skips the consent check, so the missing-consents flag stays false.
            Assert.Equal(("Ola Nordmann", false), (home.UserName, home.UserHasMissingConsents));
        }

        /// <summary>
        /// C1 (nothing opens the settings page: opened as its callers do) leads to C2; each pick
        /// restarts the app in that language, also when the version check cannot reach the server.
        /// </summary>
        [Fact]
        public void C1_C2_the_settings_show_the_language_and_a_new_one_restarts_the_app_in_it()
        {
            OpenMore();
            // Opened straight through the navigation service, the way its callers do.
            _app.Run(() => DependencyResolver.Resolve<INavigationService>().NavigateToAsync<SettingsViewModel>());
            Assert.Equal("English (United Kingdom)", _app.ViewModel<SettingsViewModel>().CurrentLanguage);
            _app.Execute("SelectLanguageCommand");
            // the restarts' version checks cannot reach the server
            _app.StopServer();

            // Picks nb-NO and then en-GB, which leaves the app in its starting language.
            foreach (var language in new[] { "nb-NO", "en-GB" })
            {
                Assert.IsType<LanguagesPage>(_app.Shown);
                var languages = _app.ViewModel<LanguagesViewModel>();
                _app.Execute("LanguagesSelectedCommand", languages.Languages.Single(l => l.CultureIdentifier == language));

                var culture = new CultureInfo(language);
                // The expected tab titles are looked up in the resources for that culture, so each
                // restart must have switched every title.
                Assert.Equal(new[] { "Login", "Scan", "Search", "More" }.Select(key => Strings.ResourceManager.GetString(key, culture)), _app.Tabs);
                // The More tab and its languages entry reopen the languages page for the next
                // pass. After the last pass it is opened once more and left unused.
                OpenMore();
                _app.Execute("LanguagesCommand");
            }
        }
    }
}
