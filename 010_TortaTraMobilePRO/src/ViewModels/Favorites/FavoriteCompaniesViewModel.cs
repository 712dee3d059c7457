using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using TortaTra.Mobile.PRO.Application.Interfaces.Device;
using TortaTra.Mobile.PRO.Application.Interfaces.Settings;
using TortaTra.Mobile.PRO.Business.Interfaces.Services;
using TortaTra.Mobile.PRO.Business.Models;
using TortaTra.Mobile.PRO.ViewModels.Base;
using TortaTra.Mobile.PRO.ViewModels.Products;
using Xamarin.Forms;
using TortaTra.Mobile.PRO.Services;

namespace TortaTra.Mobile.PRO.ViewModels.Favorites
{
    // Inside this namespace a bare Account is the namespace ViewModels.Account.
    using Account = TortaTra.Mobile.PRO.Business.Models.Account;

    /// <summary>
    /// Keeps every loaded page of favourite companies in Companies and shows a search-filtered view
    /// of it in VisibleCompanies.
    /// </summary>
    public class FavoriteCompaniesViewModel : ViewModelBase
    {
        private readonly IFavoritesService _favoritesService;
        private readonly INavigationService _navigationService;
        private readonly IAppSettingsService _appSettingsService;
        private readonly IDeviceService _deviceService;
        private int _currentIndex;
        private bool _hasNextPage;
        private string searchText;
        private ObservableCollection<Account> _companies;
        private ObservableCollection<Account> _visibleCompanies;
        public override string PageTitle => Resources.Resources.FavoriteCompanies;
        /// <summary>
        /// Fired with an item's name; a new page is requested only when that name matches the last
        /// loaded company.
        /// </summary>
        public ICommand PageDown => new Command<string>(LoadNextPage);
        public ICommand OpenCompanyCommand => new Command<string>(OpenCompanyAsync);

        public FavoriteCompaniesViewModel(
            IFavoritesService favoritesService,
            INavigationService navigationService,
            IAppSettingsService appSettingsService,
            IDeviceService deviceService)
        {
            _favoritesService = favoritesService;
            _navigationService = navigationService;
            _appSettingsService = appSettingsService;
            _deviceService = deviceService;

            Companies = new ObservableCollection<Account>();
        }

        public ObservableCollection<Account> Companies
        {
            get
            {
                return _companies;
            }

            set
            {
                SetProperty(ref _companies, value);
            }
        }

        public ObservableCollection<Account> VisibleCompanies
        {
            get
            {
                return _visibleCompanies;
            }

            set
            {
                SetProperty(ref _visibleCompanies, value);
            }
        }

        /// <summary>
        /// Setting a different value refilters at once, so the visible list follows each keystroke.
        /// </summary>
        public string SearchText
        {
            get { return searchText; }
            set
            {
                if (searchText != value)
                {
                    searchText = value;
                    OnPropertyChanged("SearchText");
                    FilterVisibleCompanies();
                }
            }
        }

        public async void OpenCompanyAsync(string companyId)
        {
            // Looks up the full loaded list, not the filtered one, so a company can be opened
            // whatever the search text is.
            var company = _companies.FirstOrDefault(x => x.AccountId == companyId);

            IsBusy = true;

            if (company != null)
            {
                // The busy flag stays set until navigation has finished.
                await _navigationService.NavigateToAsync<ProductDealerViewModel, Account>(company);
                IsBusy = false;
            }
            IsBusy = false;
        }

        public override async void OnViewAppearing(object sender, EventArgs e)
        {
            // If we already have companies then don't load the same page again.
            if (Companies.Any())
                return;

            try
            {
                await LoadCompaniesAsync();
            }
            catch (Exception)
            {
                // No company is loaded, so the next appearance tries again.
            }
            // Shares the same collection instance until a search or a later page refilters it.
            VisibleCompanies = Companies;
        }

        private async Task LoadCompaniesAsync()
        {
            try
            {
                IsBusy = true;

                // Reset the has next page
                _hasNextPage = false;

                // Get favorite companies.
                var accessToken = _appSettingsService.GetAccessToken();
                var currentUserUniqueId = _appSettingsService.GetCurrentUserUniqueId();

                // Every page is loaded unsearched; the typed search filters them here.
                var pagedCompanies = await _favoritesService.GetFavoriteCompaniesAsync(
                    currentUserUniqueId,
                    "",
                    _currentIndex,
                    30,
                    accessToken);

                // If we got a page of favorites then add them to the collection
                if (pagedCompanies != null && pagedCompanies.Results != null && pagedCompanies.Results.Any())
                {
                    // Set the page flag
                    _hasNextPage = pagedCompanies.HasMore;

                    // Loop through and add the companies
                    foreach (var company in pagedCompanies.Results)
                    {
                        // Results are appended, so each next page joins the ones loaded before.
                        Companies.Add(company);
                    }

                    // The new page's companies join the visible list under the current search.
                    FilterVisibleCompanies();
                }
            }
            finally
            {
                IsBusy = false;
            }
        }

        public async void LoadNextPage(string itemName)
        {
            if (_hasNextPage)
            {
                var latestCompany = Companies.LastOrDefault();

                if (latestCompany != null)
                {
                    if (latestCompany.Name == itemName)
                    {
                        // The index is advanced before loading and never reset, so paging
                        // continues from the last page fetched.
                        _currentIndex++;

                        try
                        {
                            await LoadCompaniesAsync();
                        }
                        catch (Exception)
                        {
                            // A failed page stops the paging.
                        }
                    }
                }
            }
        }

        private void FilterVisibleCompanies()
        {
            if (!string.IsNullOrWhiteSpace(searchText))
            {
                // Case-insensitive substring match; a company with a null Name throws here.
                var filteredCompanies = _companies.Where(x => x.Name.ToLower().Contains(searchText.ToLower()));

                VisibleCompanies = new ObservableCollection<Account>(filteredCompanies);
            }
            else
            {
                // A copy; each later page refilters it.
                VisibleCompanies = new ObservableCollection<Account>(_companies);
            }
        }
    }
}
