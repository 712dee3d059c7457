/*
 * Lists the supported languages and switches the app culture when the user picks a different one.
 * The list loads on the first appearance, using the current language setting passed to the
 * translation service, and later appearances keep it. A null pick or the current language is
 * ignored. Any other culture identifier becomes a CultureInfo, is saved through the settings
 * service, and the app is then re-initialized through the navigation service.
 */
using TortaTra.Mobile.PRO.Application.Interfaces.Settings;
using TortaTra.Mobile.PRO.Business.Interfaces.Services;
using TortaTra.Mobile.PRO.Business.Models;
using TortaTra.Mobile.PRO.Services;
using TortaTra.Mobile.PRO.ViewModels.Base;
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows.Input;
using Xamarin.Forms;

namespace TortaTra.Mobile.PRO.ViewModels.Settings
{
    public class LanguagesViewModel : ViewModelBase
    {
        #region Properties
        public sealed override string PageTitle => Resources.Resources.Language;

        public sealed override bool RequiresAuthentication => false;

        /// <summary>
        /// A new Command is built each time the property is read. It holds no state, so every
        /// instance behaves the same.
        /// </summary>
        public ICommand LanguagesSelectedCommand => new Command<LanguageDefinition>(LanguagesSelectionChanged);

        public ObservableCollection<LanguageDefinition> Languages
        {
            get => _languages;
            set => this.SetProperty(ref _languages, value);
        }
        #endregion // Properties

        #region Data Members
        /// <summary>
        /// Cached when the list loads. It is compared with picked items so that choosing the active
        /// language does not restart the app.
        /// </summary>
        private string _currentLanguage;
        private readonly IAppSettingsService _appSettingsService;
        private readonly INavigationService _navigationService;
        private readonly ITranslationService _translationService;
        private ObservableCollection<LanguageDefinition> _languages;
        #endregion

        #region Constructors

        public LanguagesViewModel(IAppSettingsService appSettingsService, INavigationService navigationService, ITranslationService translationService)
        {
            _appSettingsService = appSettingsService;
            _navigationService = navigationService;
            _translationService = translationService;
            Languages = new ObservableCollection<LanguageDefinition>();
        }
        #endregion // Constructors

        #region Methods

        public override void OnViewAppearing(object sender, EventArgs e)
        {
            // The constructor sets an empty collection, so Count > 0 means a load already
            // happened. If the service returns no languages, the load runs again on every
            // appearance.
            if (Languages.Count > 0)
            {
                return;
            }
            PopulateLanguageCollection();
        }

        private void PopulateLanguageCollection()
        {
            _currentLanguage = _appSettingsService.GetCurrentApplicationLanguage();
            var languages = _translationService.GetSupportedLanguageDefinitions(_currentLanguage);
            // Replaces the whole collection through the setter, so bindings get a single change
            // notification for the new list.
            Languages = new ObservableCollection<LanguageDefinition>(languages);
        }

        private void LanguagesSelectionChanged(LanguageDefinition selectedItem)
        {
            // Re-selecting the active culture would only re-initialize the app with no visible
            // change, so it stops here.
            if (selectedItem == null || selectedItem.CultureIdentifier == _currentLanguage)
                return;

            SetApplicationLanguage(selectedItem.CultureIdentifier);
        }

        /// <summary>
        /// A public entry point that can also be called directly. A null, empty or blank identifier
        /// is ignored rather than passed to CultureInfo.
        /// </summary>
        public void SetApplicationLanguage(string cultureIdentifier)
        {
            if (string.IsNullOrWhiteSpace(cultureIdentifier))
            {
                return;
            }

            // CultureInfo throws CultureNotFoundException for a name it does not recognize, and
            // nothing here catches it.
            var newCulture = new CultureInfo(cultureIdentifier);

            // The culture is saved before re-initialization so that the rebuilt app picks up the
            // new setting.
            _appSettingsService.SetCurrentApplicationCulture(newCulture);
            _navigationService.ReInitializeApp(false, true);
        }
        #endregion
    }
}
