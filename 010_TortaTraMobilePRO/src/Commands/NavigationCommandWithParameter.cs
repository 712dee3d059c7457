/*
 * Navigates to TViewModel and picks the argument in a fixed order: a value fixed at construction
 * first, then an Execute parameter of type TParameter, then, when the parameter is null,
 * navigation with no argument. Any other parameter type throws.
 */
namespace TortaTra.Mobile.PRO.Commands {
    using System;
    using System.Threading.Tasks;

    using TortaTra.Mobile.PRO.Services;
    using TortaTra.Mobile.PRO.ViewModels.Base;
    using TortaTra.Mobile.PRO.ViewModels.Interfaces;

    public class NavigationCommand<TViewModel, TParameter> : IAsyncCommand
        where TViewModel : ViewModelBase, IParameterizedViewModel<TParameter>
    {
        private readonly INavigationService _navigationService;
        private readonly TParameter _navigationArgument;
        /// <summary>
        /// True only after the two-argument constructor, and then the stored argument is used even
        /// if it is null, and any Execute parameter is ignored.
        /// </summary>
        private bool useCustomParameter;

        public NavigationCommand(INavigationService navigationService) {
            _navigationService = navigationService;
            this.useCustomParameter = false;
        }

        public NavigationCommand(INavigationService navigationService, TParameter navigationArgument) {
            _navigationService = navigationService;
            _navigationArgument = navigationArgument;
            this.useCustomParameter = true;
        }

        /// <summary>
        /// It is never raised, which fits CanExecute always returning true.
        /// </summary>
        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter) {
            return true;
        }

        /// <summary>
        /// Bridges ICommand to the async path, so an error such as the type mismatch below does not
        /// come back to the caller of Execute.
        /// </summary>
        public async void Execute(object parameter) {
            await this.ExecuteAsync(parameter);
        }

        public async Task ExecuteAsync(object parameter) {
            if (this.useCustomParameter) {
            	await _navigationService.NavigateToAsync<TViewModel, TParameter>(this._navigationArgument, false);
            	return;
            }

            // For example, with TParameter as int, a boxed 5 navigates with 5, while the string
            // "5" fails this test and throws below.
            if (parameter != null && parameter is TParameter) {
                var navigationParameter = (TParameter)parameter;
                await _navigationService.NavigateToAsync<TViewModel, TParameter>(navigationParameter, false);
                return;
            }

            if (parameter != null) {
                throw new ArgumentException($"Parameter is of incorrect type. Parameter type - {parameter?.GetType()}. Expected type - {typeof(TParameter)}");
            }

            // Reached only when no argument was fixed and the parameter is null, so the overload
            // without a parameter is used.
            await _navigationService.NavigateToAsync<TViewModel>(false);
        }
    }
}
