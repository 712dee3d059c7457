/*
 * Shows the current app language as readable text and opens the language list. CurrentLanguage is
 * read again from the settings service on every appearance. After the user returns from the
 * languages page, or after the app is re-initialized, it therefore shows the saved setting.
 * SelectLanguageCommand only navigates to LanguagesViewModel.
 */
using TortaTra.Mobile.PRO.Application.Interfaces.Settings;
using TortaTra.Mobile.PRO.Commands;
using TortaTra.Mobile.PRO.Services;
using TortaTra.Mobile.PRO.ViewModels.Base;
using System;
using System.Threading.Tasks;
using System.Windows.Input;

namespace TortaTra.Mobile.PRO.ViewModels.Settings
{
    public class SettingsViewModel : ViewModelBase
    {
        #region Properties

        public sealed override string PageTitle => Resources.Resources.Settings;
        public sealed override bool RequiresAuthentication => false;

        /// <summary>
        /// A new AsyncCommand is created on each read of this property.
        /// </summary>
        public ICommand SelectLanguageCommand => new AsyncCommand(NavigateToLanguagesAsync);

        public string CurrentLanguage
        {
            get => _currentLanguage;
            set => this.SetProperty(ref _currentLanguage, value);
        }
        #endregion // Properties

        #region Constructors

        public SettingsViewModel(INavigationService navigationService, IAppSettingsService appSettingsService)
        {
            _navigationService = navigationService;
            _appSettingsService = appSettingsService;
        }

        #endregion

        private readonly INavigationService _navigationService;
        private readonly IAppSettingsService _appSettingsService;

        private string _currentLanguage;

        #region Methods

        /// <summary>
        /// Refreshed here, not in the constructor, so that a language changed elsewhere appears
        /// when this page is shown again.
        /// </summary>
        public override void OnViewAppearing(object sender, EventArgs e)
        {
            CurrentLanguage = _appSettingsService.GetUserFriendlyCurrentApplicationLanguage();
        }

        private async Task NavigateToLanguagesAsync()
        {
            // Opens the language list with no parameters, because LanguagesViewModel loads its own
            // data.
            await _navigationService.NavigateToAsync<LanguagesViewModel>(false);
        }
        #endregion
    }
}
