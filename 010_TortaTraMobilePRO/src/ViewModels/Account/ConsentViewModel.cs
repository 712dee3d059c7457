/*
 * Loads the consent texts for the current culture when the page appears and lets the user withdraw
 * consent. The loaded consents are kept in _consents and reused on withdrawal, where each one is
 * resent with IsAccepted false. IsConsentAccepted backs a toggle: the withdraw command acts only
 * once it is false, and a cancelled confirmation or a failed service call sets it back to true. A
 * successful withdrawal logs the user out and reinitializes the app.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Input;
using TortaTra.Mobile.PRO.Application.Interfaces.Authentication;
using TortaTra.Mobile.PRO.Application.Interfaces.Network;
using TortaTra.Mobile.PRO.Application.Interfaces.Settings;
using TortaTra.Mobile.PRO.Business.Interfaces.Services;
using TortaTra.Mobile.PRO.Business.Models;
using TortaTra.Mobile.PRO.Commands;
using TortaTra.Mobile.PRO.Core.Exceptions;
using TortaTra.Mobile.PRO.Services;
using TortaTra.Mobile.PRO.ViewModels.Base;
using Newtonsoft.Json;
using ResourcesStrings = TortaTra.Mobile.PRO.Resources.Resources;

namespace TortaTra.Mobile.PRO.ViewModels.Account
{
    public class ConsentViewModel : ViewModelBase
    {
        private const string HtmlNewLineSymbol = "<br>";

        private readonly IAppSettingsService _appSettingsService;
        private readonly IUserConsentService _userConsentService;
        private readonly INetworkService _networkService;
        private readonly IAuthService _authService;
        private readonly INavigationService _navigationService;
        /// <summary>
        /// Starts true, so the toggle shows consent as given until the user turns it off.
        /// </summary>
        private bool _isConsentAccepted = true;
        /// <summary>
        /// Filled by OnViewAppearing; WithdrawConsentAsync builds its request from these same
        /// items.
        /// </summary>
        private IEnumerable<Consent> _consents;
        private string _consentText;
        /// <summary>
        /// Set while the withdrawal request runs, separate from IsBusy, which covers loading.
        /// </summary>
        private bool _isUpdating;

        public override string PageTitle => ResourcesStrings.GDPR;
        public bool IsConsentAccepted
        {
            get => _isConsentAccepted;
            set => SetProperty(ref _isConsentAccepted, value);
        }

        public string ConsentText
        {
            get => _consentText;
            set => SetProperty(ref _consentText, value);
        }

        public bool IsUpdating
        {
            get => _isUpdating;
            set => SetProperty(ref _isUpdating, value);
        }

        public ICommand WithdrawConsentCommand { get; set; }

        public ConsentViewModel(IUserConsentService userConsentService, IAppSettingsService appSettingsService, INetworkService networkService, IAuthService authService, INavigationService navigationService)
        {
            _userConsentService = userConsentService;
            _appSettingsService = appSettingsService;
            _networkService = networkService;
            _authService = authService;
            _navigationService = navigationService;
            WithdrawConsentCommand = new AsyncCommand(WithdrawConsentAsync);
        }

        /// <summary>
        /// async void override; exceptions from the consent service are caught here, and IsBusy
        /// is still reset in finally.
        /// </summary>
        public override async void OnViewAppearing(object sender, EventArgs e)
        {
            IsBusy = true;
            try
            {
                var culture = _appSettingsService.GetCurrentApplicationCulture()?.Name;
                _consents = await _userConsentService.GetAllConsentsForRegisteringUsersAsync(culture);

                var consentStrings = _consents.Select(c => c.ConsentInfo);
                // Consents are joined one per line, then every <br> inside them also becomes a
                // line break. For example, texts "A<br>B" and "C" become three lines.
                var consentText = string.Join(Environment.NewLine, consentStrings);

                ConsentText = consentText.Replace(HtmlNewLineSymbol, Environment.NewLine);
            }
            catch (Exception)
            {
                // Consents could not be loaded; the consent text stays as it was.
            }
            finally
            {
                IsBusy = false;
            }
        }

        private async Task WithdrawConsentAsync()
        {
            // Acts only when the toggle has been switched off; while consent is still accepted it
            // returns without asking.
            if (IsConsentAccepted)
            {
                return;
            }

            var withdrawConsentQuestion = $"{ResourcesStrings.WithdrawYourConsent}?";
            var consentWasWithdrawn = await App.DisplayConfirmationAlertAsync(withdrawConsentQuestion, ResourcesStrings.WithdrawConsentInfo, ResourcesStrings.Withdraw);
            if (!consentWasWithdrawn)
            {
                // Declining the confirmation turns the toggle back on, so it matches the unchanged
                // consent.
                IsConsentAccepted = true;
                return;
            }

            IsUpdating = true;

            var loggedInUser = _appSettingsService.GetLoggedInUser();
            // Without a logged-in user who has a username, the method returns and sends no
            // request.
            if (loggedInUser == null || string.IsNullOrWhiteSpace(loggedInUser.Username))
            {
                return;
            }

            try
            {
                var userName = loggedInUser.Username;
                // The username is also sent as the email value.
                var email = loggedInUser.Username;
                var userFullName = loggedInUser.Name;
                var ipAddress = _networkService.GetCurrentIpAddress();

                // Every loaded consent is copied with IsAccepted false, so all of them are
                // withdrawn together, keeping their version ids, order and texts.
                var versionConsentIds = _consents.Select(c => new VersionConsent
                {
                    ConsentInfo = c.ConsentInfo,
                    IsAccepted = false,
                    IsRequired = c.IsRequired,
                    SortOrder = c.SortOrder,
                    Text = c.Text,
                    VersionId = c.VersionId
                }).ToList();

                var areUserConsentsSet = await _userConsentService.SetConsentAsync(userName, userFullName, email, ipAddress, versionConsentIds);
                if (!areUserConsentsSet)
                {
                    // On failure the toggle is reset to accepted. An AppUserException then carries
                    // the serialized consents and the user's details, with a localized error text
                    // as its second argument.
                    IsConsentAccepted = true;
                    var versionConsentIdsString = JsonConvert.SerializeObject(versionConsentIds);
                    var errorMessage = new StringBuilder();
                    errorMessage.AppendLine($"User consents - ");
                    errorMessage.AppendLine(versionConsentIdsString);
                    errorMessage.AppendLine($"for user ({userName}, {userFullName}, {ipAddress})");
                    errorMessage.Append("failed while being withdrawn");

                    throw new AppUserException(errorMessage.ToString(), ResourcesStrings.ErrorOccurred);
                }

                // Reached only when the service reports success; the user is logged out before the
                // app is reinitialized.
                _authService.Logout();
                _navigationService.ReInitializeApp(false, true);
            }
            finally
            {
                // Runs whether the try block finishes or throws, so the updating indicator is
                // cleared on both paths.
                IsUpdating = false;
            }
        }
    }
}
