/*
 * Drives the home screen: it shows the logged-in user's name, offers four commands that open the
 * main page on a chosen tab, and, when enabled, walks the user through their missing consents one
 * at a time. ConfigureView decides whether consents are checked, and OnViewAppearing then either
 * just sets the name or runs ValidateUserConsentsAsync. That method loads the missing consents
 * into _missingConsents, and DisplayUserConsents takes them out one by one, lowest SortOrder
 * first. ToggleConsentCommand flips the tick, and AcceptConsentAsync saves the shown consent and
 * then shows the next one until none remain.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using TortaTra.Mobile.PRO.Application.Interfaces.Network;
using TortaTra.Mobile.PRO.Application.Interfaces.Settings;
using TortaTra.Mobile.PRO.Business.Interfaces.Services;
using TortaTra.Mobile.PRO.Business.Models;
using TortaTra.Mobile.PRO.Commands;
using TortaTra.Mobile.PRO.Core.Exceptions;
using TortaTra.Mobile.PRO.Enums;
using TortaTra.Mobile.PRO.NavigationParameters;
using TortaTra.Mobile.PRO.ViewModels.Base;
using TortaTra.Mobile.PRO.ViewModels.Interfaces;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace TortaTra.Mobile.PRO.ViewModels.Initial
{
    public class HomeViewModel : ViewModelBase, IParameterizedViewModel<HomeParameter>
    {
        /// <summary>
        /// Consent text arrives with this HTML break tag, which is turned into platform new lines
        /// before display.
        /// </summary>
        private const string HtmlNewLineSymbol = "<br>";

        private readonly Services.INavigationService _navigationService;
        private readonly IAppSettingsService _appSettingsService;
        private readonly IUserConsentService _userConsentService;
        private readonly INetworkService _networkService;

        /// <summary>
        /// Defaults to true, so consents are checked unless a HomeParameter turns the check off.
        /// </summary>
        private bool _checkUserConsents = true;
        /// <summary>
        /// Holds the consents still to be shown; each call to DisplayUserConsents removes the one
        /// it displays, so the list only shrinks.
        /// </summary>
        private IList<Consent> _missingConsents;
        private bool _userHasMissingConsents;
        private Consent _consent;
        private bool _consentsAreLoading;
        private bool _isConsentAccepted;
        private string _consentsLoadingLabel;
        private string _userName;

        public override string PageTitle => string.Empty;

        public override bool HasTitleBar => false;

        public ICommand AddProductsNavigationCommand { get; set; }
        public ICommand ProjectsNavigationCommand { get; set; }
        public ICommand CheckNavigationCommand { get; set; }
        public ICommand TakePictureNavigationCommand { get; set; }
        public ICommand ToggleConsentCommand { get; set; }
        public ICommand AcceptConsentCommand { get; set; }

        public bool UserHasMissingConsents
        {
            get => _userHasMissingConsents;
            set => SetProperty(ref _userHasMissingConsents, value);
        }

        public Consent Consent
        {
            get => _consent;
            set => SetProperty(ref _consent, value);
        }

        public bool ConsentsAreLoading
        {
            get => _consentsAreLoading;
            set => SetProperty(ref _consentsAreLoading, value);
        }

        public bool IsConsentAccepted
        {
            get => _isConsentAccepted;
            set => SetProperty(ref _isConsentAccepted, value);
        }

        public string ConsentsLoadingLabel
        {
            get => _consentsLoadingLabel;
            set => SetProperty(ref _consentsLoadingLabel, value);
        }

        public string UserName
        {
            get => _userName;
            set => SetProperty(ref _userName, value);
        }

        public HomeViewModel(Services.INavigationService navigationService, IAppSettingsService appSettingsService, IUserConsentService userConsentService, INetworkService networkService)
        {
            _navigationService = navigationService;
            _appSettingsService = appSettingsService;
            _userConsentService = userConsentService;
            _networkService = networkService;

            AddProductsNavigationCommand = new AsyncCommand(NavigateToAddProductsAsync);
            ProjectsNavigationCommand = new AsyncCommand(NavigateToProjectsAsync);
            CheckNavigationCommand = new AsyncCommand(NavigateToCheckAsync);
            TakePictureNavigationCommand = new AsyncCommand(NavigateToTakePictureAsync);
            ToggleConsentCommand = new Command(ToggleConsent);
            AcceptConsentCommand = new AsyncCommand(AcceptConsentAsync);
        }

        public void ConfigureView(HomeParameter homeParameter)
        {
            _checkUserConsents = homeParameter.CheckUserConsents;
        }

        public override async void OnViewAppearing(object sender, EventArgs e)
        {
            // With the consent check off, only the user name is filled in and no service call is
            // made.
            if (!_checkUserConsents)
            {
                UserAccount user = _appSettingsService.GetLoggedInUser();
                if (user == null || string.IsNullOrWhiteSpace(user.Username))
                {
                    return;
                }

                UserName = user.Name;
                return;
            }

            // The label is empty during the initial check; AcceptConsentAsync sets it to the
            // saving text.
            ConsentsLoadingLabel = string.Empty;
            ConsentsAreLoading = true;

            try
            {
                await ValidateUserConsentsAsync();
            }
            catch (Exception)
            {
                // The consents could not be checked; the next appearance checks them again.
            }
            finally
            {
                ConsentsAreLoading = false;
            }
        }

        private async Task ValidateUserConsentsAsync()
        {
            UserAccount user = _appSettingsService.GetLoggedInUser();
            if (user == null || string.IsNullOrWhiteSpace(user.Username))
            {
                return;
            }

            string username = user.Username;
            UserName = user.Name;

            // With no current culture, the null-conditional passes a null culture name to the
            // service.
            string cultureName = _appSettingsService.GetCurrentApplicationCulture()?.Name;
            IEnumerable<Consent> missingConsentsInfo = await _userConsentService.GetMissingConsentForUserAsync(username, cultureName);
            // A null result means there is nothing to show, and UserHasMissingConsents keeps its
            // previous value.
            if (missingConsentsInfo == null)
            {
                return;
            }

            _missingConsents = missingConsentsInfo.ToList();

            // Display starts only if at least one consent is required, but the list keeps every
            // missing consent, so optional ones are shown afterwards too.
            if (_missingConsents.Any(c => c.IsRequired))
            {
                DisplayUserConsents();
            }
        }

        private void DisplayUserConsents()
        {
            UserHasMissingConsents = true;

            // Picks the lowest SortOrder; for consents with orders 2, 1 and 3, order 1 is shown
            // and 2 and 3 stay queued.
            Consent consent = _missingConsents.OrderBy(c => c.SortOrder).FirstOrDefault();
            // Removing the consent here keeps it from being shown again when AcceptConsentAsync
            // moves on to the next one.
            _missingConsents.Remove(consent);
            
            consent.Text = consent.Text.Replace(HtmlNewLineSymbol, Environment.NewLine);
            consent.ConsentInfo = consent.ConsentInfo.Replace(HtmlNewLineSymbol, Environment.NewLine);

            // Each consent starts unticked.
            IsConsentAccepted = false;
            Consent = consent;
        }

        private async Task AcceptConsentAsync()
        {
            // Saving only runs after the user has ticked the consent through ToggleConsentCommand.
            if (!IsConsentAccepted)
            {
                return;
            }

            UserAccount user = _appSettingsService.GetLoggedInUser();
            if (user == null || string.IsNullOrWhiteSpace(user.Username))
            {
                return;
            }

            ConsentsLoadingLabel = Resources.Resources.Saving;
            ConsentsAreLoading = true;

            try
            {
                string loggedInUsername = user.Username;
                string loggedInUser = user.Username;
                string loggedInUserFullName = user.Name;
                string ipAddress = _networkService.GetCurrentIpAddress();

                // Only the currently displayed consent is sent, marked as accepted; earlier
                // consents were saved on their own accept.
                List<VersionConsent> versionConsentIds = new List<VersionConsent>
                    {
                        new VersionConsent
                        {
                            ConsentInfo = Consent.ConsentInfo,
                            IsRequired = Consent.IsRequired,
                            SortOrder = Consent.SortOrder,
                            Text = Consent.Text,
                            VersionId = Consent.VersionId,
                            IsAccepted = true
                        }
                    };

                // On failure the tick is cleared and the same consent stays displayed, since
                // Consent and _missingConsents are left unchanged. The thrown error carries the
                // serialized payload plus a localized message, and the finally block still clears
                // the loading flag.
                if (!await _userConsentService.SetConsentAsync(loggedInUser, loggedInUserFullName, loggedInUsername, ipAddress, versionConsentIds))
                {
                    IsConsentAccepted = false;

                    string versionConsentIdsJsonString = JsonConvert.SerializeObject(versionConsentIds);
                    throw new AppUserException($"User consents - {Environment.NewLine}{versionConsentIdsJsonString}{Environment.NewLine}for user ({loggedInUser}, {loggedInUserFullName}, {ipAddress}){Environment.NewLine}failed while being accepted", Resources.Resources.ErrorOccurred);
                }

                // After the last consent is accepted the list is empty, so this becomes false;
                // otherwise the next consent is shown, with its tick reset.
                UserHasMissingConsents = _missingConsents != null && _missingConsents.Any();

                if (UserHasMissingConsents)
                {
                    DisplayUserConsents();
                }
            }
            finally
            {
                ConsentsAreLoading = false;
            }
        }

        private async Task NavigateToAddProductsAsync()
        {
            await NavigateToMainPageAsync(SelectedMainTab.AddProducts);
        }

        private async Task NavigateToProjectsAsync()
        {
            await NavigateToMainPageAsync(SelectedMainTab.Projects);
        }

        private async Task NavigateToCheckAsync()
        {
            await NavigateToMainPageAsync(SelectedMainTab.Check);
        }

        private async Task NavigateToTakePictureAsync()
        {
            await NavigateToMainPageAsync(SelectedMainTab.TakePicture);
        }

        /// <summary>
        /// Every tab command goes through here, so the main page is opened the same way and only
        /// the selected tab differs.
        /// </summary>
        private async Task NavigateToMainPageAsync(SelectedMainTab selectedMainTab)
        {
            MainParameter mainParameter = new MainParameter
            {
                SelectedTab = selectedMainTab
            };

            await _navigationService.NavigateToAsync<MainViewModel, MainParameter>(mainParameter, false);
        }

        private void ToggleConsent()
        {
            IsConsentAccepted = !IsConsentAccepted;
        }
    }
}
