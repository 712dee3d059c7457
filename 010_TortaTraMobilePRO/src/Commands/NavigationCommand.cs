/*
 * Navigates to the view model named by the type argument whenever the command runs. Execute awaits
 * ExecuteAsync, which asks the injected navigation service to navigate and ignores the command
 * parameter.
 */
using TortaTra.Mobile.PRO.Services;
using TortaTra.Mobile.PRO.ViewModels.Base;
using System;
using System.Threading.Tasks;

namespace TortaTra.Mobile.PRO.Commands
{
    public class NavigationCommand<TViewModel> : IAsyncCommand
        where TViewModel : ViewModelBase
    {
        private readonly INavigationService _navigationService;

        public NavigationCommand(INavigationService navigationService)
        {
            _navigationService = navigationService;
        }

        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// The command is always executable, and this class never raises CanExecuteChanged.
        /// </summary>
        public bool CanExecute(object parameter)
        {
            return true;
        }

        public async void Execute(object parameter)
        {
            await ExecuteAsync(parameter);
        }

        public async Task ExecuteAsync(object parameter)
        {
            await _navigationService.NavigateToAsync<TViewModel>(false);
        }
    }
}
