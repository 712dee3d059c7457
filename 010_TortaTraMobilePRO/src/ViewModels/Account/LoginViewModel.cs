/*
 * Drives the sign-in page. The login command asks the auth service to log in with the app's UI
 * parent and, on success, reinitializes the app through the navigation service. The page has no
 * title bar and can be used without authentication.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using TortaTra.Mobile.PRO.Application.Interfaces.Authentication;
using TortaTra.Mobile.PRO.Application.Models.UserInterface;
using TortaTra.Mobile.PRO.Commands;
using TortaTra.Mobile.PRO.Services;
using TortaTra.Mobile.PRO.ViewModels.Base;
using TortaTra.Mobile.PRO.ViewModels.Settings;
using Xamarin.Forms;

namespace TortaTra.Mobile.PRO.ViewModels.Account
{
    public class LoginViewModel : ViewModelBase
    {
        private readonly INavigationService _navigationService;
        private readonly IAuthService _authService;

        public override string PageTitle => Resources.Resources.Login;
        public override AppIcon? PageIcon => AppIcon.login;
        public override bool HasTitleBar => false;
        public override bool RequiresAuthentication => false;
        public string Username { get; set; }
        public string Password { get; set; }
        public bool RememberMe { get; set; }
        /// <summary>
        /// Expression-bodied, so each read of this property creates a new AsyncCommand instance, as
        /// it does for NavigateToSettingsCommand.
        /// </summary>
        public ICommand LoginCommand => new AsyncCommand(LoginAsync);
        public ICommand ForgotPasswordCommand { get; set; }
        public ICommand NavigateToSettingsCommand => new NavigationCommand<SettingsViewModel>(_navigationService);

        public LoginViewModel(IAuthService authService,
            INavigationService navigationService)
        {
            _authService = authService;
            _navigationService = navigationService;

            RegisterCommands();
        }

        private void RegisterCommands()
        {
            ForgotPasswordCommand = new Command(() => { });
        }

        private async Task LoginAsync()
        {
            // IsBusy stops a second login from starting while one is running; the finally block
            // clears it even if LoginAsync throws.
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;
            try
            {
                var loginResult = await _authService.LoginAsync(App.UiParent);
                if (loginResult)
                {
                    // A false login result leaves the user on this page and does nothing else.
                    _navigationService.ReInitializeApp(true);
                }
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
