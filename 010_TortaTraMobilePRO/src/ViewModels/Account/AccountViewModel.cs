/*
 * Shows the signed-in user's name and username, and offers logout and navigation to the consent
 * page. User data is read from app settings each time the view appears, not in the constructor, so
 * it reflects whoever is logged in at that moment. Logout clears the session through the auth
 * service, then reinitializes the app through the navigation service.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using TortaTra.Mobile.PRO.Application.Interfaces.Authentication;
using TortaTra.Mobile.PRO.Application.Interfaces.Settings;
using TortaTra.Mobile.PRO.Application.Models.UserInterface;
using TortaTra.Mobile.PRO.Commands;
using TortaTra.Mobile.PRO.Resources;
using TortaTra.Mobile.PRO.Services;
using TortaTra.Mobile.PRO.ViewModels.Base;

namespace TortaTra.Mobile.PRO.ViewModels.Account
{
    public class AccountViewModel : ViewModelBase
    {
        private readonly IAppSettingsService _appSettingsService;
        private readonly INavigationService _navigationService;
        private readonly IAuthService _authService;
        private string _firstLastName;
        private string _username;

        public override string PageTitle => Resources.Resources.Account;
        public override AppIcon? PageIcon => AppIcon.profile;
        public string FirstLastName
        {
            get => _firstLastName;
            set => SetProperty(ref _firstLastName, value);
        }

        public string Username
        {
            get => _username;
            set => SetProperty(ref _username, value);
        }

        public ICommand LogoutCommand { get; set; }

        public ICommand ConsentsCommand { get; set; }

        public AccountViewModel(IAppSettingsService appSettingsService, 
            INavigationService navigationService,
            IAuthService authService)
        {
            _appSettingsService = appSettingsService;
            _authService = authService;
            _navigationService = navigationService;

            RegisterCommands();
        }

        public override void OnViewAppearing(object sender, System.EventArgs e)
        {
            // Runs on every appearance, so a change of user since the last visit is picked up.
            UpdateUserData();
        }

        private void UpdateUserData()
        {
            var loggedInUser = _appSettingsService.GetLoggedInUser();

            // Assumes a logged-in user exists; a null result from settings would throw here.
            FirstLastName = loggedInUser.Name;
            Username = loggedInUser.Username;
        }

        private void RegisterCommands()
        {
            LogoutCommand = new AsyncCommand(LogoutUserAsync);
            ConsentsCommand = new NavigationCommand<ConsentViewModel>(_navigationService);
        }

        private async Task LogoutUserAsync()
        {
            // Yields briefly first. Logout runs before ReInitializeApp, so the session is already
            // cleared when the app is rebuilt.
            await Task.Delay(10);
            _authService.Logout();

            _navigationService.ReInitializeApp(false, true);
        }
    }
}
