/*
 * Loads the dealers of one product distributor and lets the user search and sort them.
 * ConfigureView must run first to store the distributor id. OnViewAppearing fetches the full list
 * once into _allDealers, shows it in Dealers and loads the default sorting options. The search and
 * sorting commands each store their own criterion and then call RefreshDealersAsync. That method
 * rebuilds Dealers from the unfiltered list using both stored criteria. Tapping a dealer navigates
 * to ProductDealerViewModel with that account.
 */
using AutoMapper;
using TortaTra.Mobile.PRO.Application.Interfaces.Device;
using TortaTra.Mobile.PRO.Application.Interfaces.Settings;
using TortaTra.Mobile.PRO.Business.Interfaces.Services;
using TortaTra.Mobile.PRO.Business.Models;
using TortaTra.Mobile.PRO.Commands;
using TortaTra.Mobile.PRO.Extensions;
using TortaTra.Mobile.PRO.Services;
using TortaTra.Mobile.PRO.Services.Documents;
using TortaTra.Mobile.PRO.ViewModels.Base;
using TortaTra.Mobile.PRO.ViewModels.Interfaces;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using TortaTra.Mobile.PRO.Application.Interfaces.Filter;
using TortaTra.Mobile.PRO.Application.Models.UserInterface;

namespace TortaTra.Mobile.PRO.ViewModels.Products
{
    // Inside this namespace a bare Account is the namespace ViewModels.Account.
    using Account = TortaTra.Mobile.PRO.Business.Models.Account;

    public class ProductDealersViewModel : ViewModelBase, IParameterizedViewModel<int>
    {
        /// <summary>
        /// Set by ConfigureView. If that never runs, the fetch uses 0.
        /// </summary>
        private int productDistributorId;
        private readonly IProductService _productService;
        private readonly INavigationService _navigationService;
        private readonly IDeviceService _deviceService;
        private readonly IFilterService _filterService;

        private IEnumerable<SortingFilterModel> _sortingOptions;
        /// <summary>
        /// Full result of the fetch. Every refresh starts from this list, so successive searches
        /// never narrow an already filtered set.
        /// </summary>
        private IEnumerable<Account> _allDealers;
        /// <summary>
        /// The last sort and the last search are kept separately, so changing one still applies the
        /// other.
        /// </summary>
        private SortingFilterModel _currentSortingOption;
        private string _currentSearchText;

        private ObservableCollection<Account> _dealers;
        private bool _noDealersAvailable;
        private bool _noSearchResultsMatched;


        public override string PageTitle => Resources.Resources.Dealer;
        public override bool RequiresAuthentication => false;

        public ObservableCollection<Account> Dealers
        {
            get => _dealers;
            set => SetProperty(ref _dealers, value);
        }

        public bool NoDealersAvailable
        {
            get => _noDealersAvailable;
            set => SetProperty(ref _noDealersAvailable, value);
        }

        public IEnumerable<SortingFilterModel> SortingOptions
        {
            get => _sortingOptions;
            set => SetProperty(ref _sortingOptions, value);
        }
        public bool NoSearchResultsMatched
        {
            get => _noSearchResultsMatched;
            set => SetProperty(ref _noSearchResultsMatched, value);
        }

        /// <summary>
        /// Each read of these properties builds a new command instance.
        /// </summary>
        public ICommand OpenDealerCommand => new Command<Account>(OpenDealerAsync);
        public ICommand SortingOptionChangedCommand => new AsyncCommand(SortDealersAsync);
        public ICommand SearchChangedCommand => new AsyncCommand<string>(SearchDealersAsync);


        public ProductDealersViewModel(IProductService productService,
                                       INavigationService navigationService,
                                       IDeviceService deviceService,
                                       IFilterService filterService)
        {
            _productService = productService;
            _navigationService = navigationService;
            _deviceService = deviceService;
            _filterService = filterService;

            // Busy from construction, so a busy state shows until the first OnViewAppearing
            // completes.
            IsBusy = true;
        }

        public void ConfigureView(int id)
        {
            productDistributorId = id;
        }

        /// <summary>
        /// A null dealer causes no navigation, but IsBusy is still set and then cleared by the
        /// finally block.
        /// </summary>
        public async void OpenDealerAsync(Account dealer)
        {
            IsBusy = true;

            try
            {
                if (dealer != null)
                {
                    await _navigationService.NavigateToAsync<ProductDealerViewModel, Account>(dealer, false);
                }
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// A non-null Dealers means an earlier load succeeded. Returning to this page, for example
        /// back from a dealer page, reuses the list without fetching again.
        /// </summary>
        public override async void OnViewAppearing(object sender, EventArgs e)
        {
            if (Dealers != null)
            {
                IsBusy = false;
                return;
            }

            IsBusy = true;

            try
            {
                _allDealers = await _productService.GetProductDealersAsync(productDistributorId);
                // For an empty result, Dealers is set to an empty collection rather than left
                // null. This stops later appearances from fetching again, and NoDealersAvailable
                // flags the empty source.
                if (!_allDealers.Any())
                {
                    NoDealersAvailable = true;
                    Dealers = new ObservableCollection<Account>();
                }
                else
                {
                    Dealers = new ObservableCollection<Account>(_allDealers);
                }

                // Runs after either branch, but only when the fetch did not throw.
                CreateSortingOptions();
            }
            catch (Exception)
            {
                // Dealers stays null, so the next appearance fetches the list again.
            }
            finally
            {
                IsBusy = false;
            }
        }       

        private void CreateSortingOptions()
        {
            // Keeps an existing non-empty option list, so the user's selection survives repeated
            // loads.
            if (SortingOptions != null && SortingOptions.Any())
            {
                return;
            }

            SortingOptions = _filterService.GetDefaultSortingFilters();
        }

        private async Task SortDealersAsync()
        {
            // If no option is selected, this is null, and SortUsing below receives null.
            _currentSortingOption = SortingOptions.FirstOrDefault(so => so.IsSelected);
            await RefreshDealersAsync();
        }

        private async Task SearchDealersAsync(string searchText)
        {
            _currentSearchText = searchText;
            await RefreshDealersAsync();
        }

        private async Task RefreshDealersAsync()
        {
            IsBusy = true;

            try
            {
                // The awaited delay returns control to the caller after IsBusy is set, so the
                // filtering runs in a later continuation.
                await Task.Delay(10);

                // Search filtering is applied first, then sorting. Example: search text set while
                // the second sort option is selected gives the matching dealers in that option's
                // order.
                var filteredDealers = _allDealers
                    .FilterBySearchText(_currentSearchText)
                    .SortUsing(_currentSortingOption?.SortingOption);
                Dealers = new ObservableCollection<Account>(filteredDealers);
                // Separate from NoDealersAvailable. This flag reports that the current search and
                // sort left nothing to show, not that the distributor has no dealers.
                NoSearchResultsMatched = !filteredDealers.Any();
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
