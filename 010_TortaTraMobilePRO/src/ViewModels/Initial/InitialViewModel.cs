/*
 * Runs app startup each time its view appears. It applies the stored culture, then starts
 * authentication right away if online, or registers a callback that runs it once connectivity
 * returns. Either way it goes on to ask the server whether this app version must or should be
 * updated. It then navigates to exactly one page in priority order: forced update, recommended
 * update, home if a user is logged in, else the main page. IsBusy covers the whole sequence.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using TortaTra.Mobile.PRO.Application.Interfaces.Authentication;
using TortaTra.Mobile.PRO.Application.Interfaces.Localization;
using TortaTra.Mobile.PRO.Application.Interfaces.Settings;
using TortaTra.Mobile.PRO.Application.Interfaces.Storage;
using TortaTra.Mobile.PRO.Core.Configuration;
using TortaTra.Mobile.PRO.Data.External.Interfaces;
using TortaTra.Mobile.PRO.Data.Models.Entities;
using TortaTra.Mobile.PRO.Services.ErrorHandling;
using TortaTra.Mobile.PRO.ViewModels.Base;
using TortaTra.Mobile.PRO.ViewModels.NotifyUpdate;
using Plugin.Connectivity;
using Xamarin.Forms;

namespace TortaTra.Mobile.PRO.ViewModels.Initial
{
    public class InitialViewModel : ViewModelBase
    {
        private readonly IAppSettingsService _appSettingsService;
        private readonly IExceptionHandlingService _exceptionHandlingService;
        private readonly IFileStorageService _fileStorageService;
        private readonly IConfiguration _configuration;
        private readonly ILocalizationService _localizationService;
        private readonly IAuthService _authService;
        private readonly Services.INavigationService _navigationService;
        private readonly IAppInfoService _appInfoService;
        private readonly IApiConnectService _apiConnectService;

        public override string PageTitle => string.Empty;

        public override bool HasTitleBar => false;

        /// <summary>
        /// The startup page has to open before any user is known.
        /// </summary>
        public override bool RequiresAuthentication => false;

        public InitialViewModel(IAppSettingsService appSettingsService, IExceptionHandlingService exceptionHandlingService, IFileStorageService fileStorageService, IConfiguration configuration, ILocalizationService localizationService, IAuthService authService, Services.INavigationService navigationService, IAppInfoService appInfoService, IApiConnectService apiConnectService)
        {
            _appSettingsService = appSettingsService;
            _exceptionHandlingService = exceptionHandlingService;
            _fileStorageService = fileStorageService;
            _configuration = configuration;
            _localizationService = localizationService;
            _authService = authService;
            _navigationService = navigationService;
            _appInfoService = appInfoService;
            _apiConnectService = apiConnectService;
        }

        public override async void OnViewAppearing(object sender, EventArgs e)
        {
            await InitializeAppAsync();
        }

        private async Task InitializeAppAsync()
        {
            IsBusy = true;

            // The culture is set first so that pages reached by the navigation below use the
            // stored language.
            SetLanguage();

            // Authentication waits for a connection only when the connectivity plugin is supported
            // and reports no connection; otherwise it runs now. The version check and navigation
            // below go ahead in both cases without waiting for the callback.
            if (CrossConnectivity.IsSupported && !CrossConnectivity.Current.IsConnected)
            {
                _exceptionHandlingService.SubscribeForConnectivityChanges(ConnectivityInitializeChanged);
            }
            else
            {
                await LoadUserDataAsync();
            }

            // The installed version is sent with Device.RuntimePlatform so the server can judge
            // the update per platform.
            string currentAppVersion = _appInfoService.GetAppCurrentVersion();
            CheckAppVersionData checkAppVersionData;
            try
            {
                checkAppVersionData = await _apiConnectService.CheckAppVersion(Device.RuntimePlatform, currentAppVersion);
            }
            catch (Exception)
            {
                // The version could not be checked; continue with the login-based start page.
                checkAppVersionData = new CheckAppVersionData();
            }

            // A forced update outranks a recommended one, and both outrank the login-based choice.
            if (checkAppVersionData.ForceUpdate)
            {
                await _navigationService.NavigateToAsync<ForceUpdateViewModel>(true);
            }
            else if (checkAppVersionData.RecommendUpdate)
            {
                await _navigationService.NavigateToAsync<RecommendUpdateViewModel>(true);
            }
            else if (_appSettingsService.UserIsLoggedIn())
            {
                await _navigationService.NavigateToAsync<HomeViewModel>(true);
            }
            else
            {
                await _navigationService.NavigateToAsync<MainViewModel>(true);
            }

            // Not reached if navigation throws, so IsBusy would stay true.
            IsBusy = false;
        }

        private void SetLanguage()
        {
            CultureInfo cultureInfo = _appSettingsService.GetCurrentApplicationCulture();
            _localizationService.SetLocale(cultureInfo);
        }

        private async Task InitializeDatabaseAsync()
        {
            await _fileStorageService.RegisterDatabaseAsync(_configuration.Infrastructure.SQLiteDatabase);
        }

        private async Task LoadUserDataAsync()
        {
            await _authService.InitializeAppAuthenticationAsync();
        }

        /// <summary>
        /// Disconnect events are ignored; on the first reconnect it unsubscribes before loading, so
        /// later changes do not start authentication again.
        /// </summary>
        private async void ConnectivityInitializeChanged(bool isConnected)
        {
            if (!isConnected)
            {
                return;
            }

            _exceptionHandlingService.UnsubscribeFromConnectivityChanges();
            await LoadUserDataAsync();
        }
    }
}
