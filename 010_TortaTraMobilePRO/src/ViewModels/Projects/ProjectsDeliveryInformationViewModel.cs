/*
 * Shows the delivery companies for a project, or for one product within a project, and lets the
 * user search and sort them. ConfigureView must run first: it stores the IDs and the product flag
 * that OnViewAppearing uses to choose which service to call. The fetched list is kept unchanged in
 * _allProductDeliveryCompanies. Each search or sort change rebuilds the bound
 * ProductDeliveryCompanies from that list, using both the latest search text and the latest sort
 * option. The product flag also decides whether date sort options are offered.
 */
using TortaTra.Mobile.PRO.Application.Interfaces.Filter;
using TortaTra.Mobile.PRO.Application.Interfaces.Settings;
using TortaTra.Mobile.PRO.Application.Models.UserInterface;
using TortaTra.Mobile.PRO.Business.Interfaces.Services;
using TortaTra.Mobile.PRO.Business.Models;
using TortaTra.Mobile.PRO.Commands;
using TortaTra.Mobile.PRO.Entities;
using TortaTra.Mobile.PRO.Extensions;
using TortaTra.Mobile.PRO.NavigationParameters;
using TortaTra.Mobile.PRO.Resources;
using TortaTra.Mobile.PRO.Services;
using TortaTra.Mobile.PRO.ViewModels.Base;
using TortaTra.Mobile.PRO.ViewModels.Interfaces;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace TortaTra.Mobile.PRO.ViewModels.Projects
{
    public class ProjectsDeliveryInformationViewModel : ViewModelBase, IParameterizedViewModel<ProjectsDeliveryInformationParameter>
    {
        #region Private Fields

        private int _productDistributorId;
        private int _projectId;

        private readonly INavigationService _navigationService;
        private readonly IProductService _productService;
        private readonly IProjectService _projectService;
        private readonly IAppSettingsService _appSettingsService;
        private readonly IFilterService _filterService;

        /// <summary>
        /// Unfiltered result of the fetch; null means not yet loaded, which both lets
        /// OnViewAppearing fetch and is the source every refresh filters from.
        /// </summary>
        private IEnumerable<ProductDeliveryCompany> _allProductDeliveryCompanies;

        /// <summary>
        /// Search and sort are remembered separately, so changing one keeps the other applied on
        /// the next refresh.
        /// </summary>
        private SortingFilterModel _currentSortingOption;
        private string _currentSearchText;

        #endregion

        #region Bindable Properties

        private ObservableCollection<ProductDeliveryCompany> _productDeliveryCompanies;
        public ObservableCollection<ProductDeliveryCompany> ProductDeliveryCompanies
        {
            get => _productDeliveryCompanies;
            set => SetProperty(ref _productDeliveryCompanies, value);
        }

        private bool _noDeliveryCompaniesFound;
        public bool NoDeliveryCompaniesFound
        {
            get => _noDeliveryCompaniesFound;
            set => SetProperty(ref _noDeliveryCompaniesFound, value);
        }

        private bool _projectContainsProduct;
        public bool ProjectContainsProduct
        {
            get => _projectContainsProduct;
            set => SetProperty(ref _projectContainsProduct, value);
        }

        private MessagedObservableProduct _product;
        public MessagedObservableProduct Product
        {
            get => _product;
            set => SetProperty(ref _product, value);
        }

        private IList<SortingFilterModel> _sortingOptions;
        public IList<SortingFilterModel> SortingOptions
        {
            get => _sortingOptions;
            set => SetProperty(ref _sortingOptions, value);
        }

        public override string PageTitle => Resources.Resources.DeliverySubprojects;

        public override AppIcon? PageIcon => AppIcon.Truck;

        #endregion
        #region Commands

        /// <summary>
        /// Sorts by whichever entry in SortingOptions has IsSelected set when the command runs, not
        /// by a command parameter.
        /// </summary>
        public ICommand SortingOptionChangedCommand => new AsyncCommand(SortProductDeliveryCompaniesAsync);

        /// <summary>
        /// The command parameter is the new search text, stored and then applied together with the
        /// current sort.
        /// </summary>
        public ICommand SearchChangedCommand => new AsyncCommand<string>(SearchProductDeliveryCompaniesAsync);

        #endregion

        #region Constructor

        public ProjectsDeliveryInformationViewModel(
            INavigationService navigationService,
            IProductService productService,
            IAppSettingsService appSettingsService,
            IProjectService projectService,
            IFilterService filterService)
        {
            _navigationService = navigationService;
            _productService = productService;
            _appSettingsService = appSettingsService;
            _projectService = projectService;
            _filterService = filterService;
        }

        #endregion

        #region View Setup

        /// <summary>
        /// Copies navigation input into fields; OnViewAppearing reads them, so this call must come
        /// first.
        /// </summary>
        public void ConfigureView(ProjectsDeliveryInformationParameter projectsDeliveryInformationParameter)
        {
            _productDistributorId = projectsDeliveryInformationParameter.ProductDistributorId;
            _projectId = projectsDeliveryInformationParameter.ProjectId;
            ProjectContainsProduct = projectsDeliveryInformationParameter.ProjectContainsProduct;
            _product = projectsDeliveryInformationParameter.Product;
        }

        /// <summary>
        /// Async void handler: an exception thrown by the fetch is caught here and shown as no
        /// delivery companies found, and IsBusy is still reset by the finally block.
        /// </summary>
        public override async void OnViewAppearing(object sender, EventArgs e)
        {
            // Runs the fetch only once per instance; after a successful load, appearing again
            // keeps the current filtered view.
            if (_allProductDeliveryCompanies != null)
                return;

            IsBusy = true;

            try
            {
                var accessToken = _appSettingsService.GetAccessToken();

                // When the project contains the product, companies come from the product service
                // for that distributor; otherwise all delivery companies of the project are
                // loaded.
                if (_projectContainsProduct)
                {
                    // Get the delivery companies for the product
                    _allProductDeliveryCompanies = await _productService.GetProductDeliveryCompaniesForProjectAsync(
                        _productDistributorId, _projectId, accessToken);
                }
                else
                {
                    // Get the delivery companies for the project
                    var projectDeliveryInfo = await _projectService.GetAllDeliveryCompaniesForProjectAsync(_projectId, accessToken);
                    _allProductDeliveryCompanies = projectDeliveryInfo;
                }

                // On a null result the bound collection keeps its previous value, which is null on
                // first load, so the empty-state flag below becomes true.
                if (_allProductDeliveryCompanies != null)
                    ProductDeliveryCompanies = new ObservableCollection<ProductDeliveryCompany>(_allProductDeliveryCompanies);

                // An empty list also counts as nothing found, for example zero companies returned
                // gives true.
                NoDeliveryCompaniesFound = ProductDeliveryCompanies == null || !ProductDeliveryCompanies.Any();

                // Sorting options are built only after a fetch that did not throw.
                CreateSortingOptions();
            }
            catch (Exception)
            {
                // The list stays unloaded, so the next appearance fetches again.
                NoDeliveryCompaniesFound = true;
            }
            finally
            {
                IsBusy = false;
            }
        }

        private void CreateSortingOptions()
        {
            // Keeps an existing non-empty option list, so the date options are never added twice.
            if (SortingOptions != null && SortingOptions.Any())
                return;

            // Load the default sorting options
            SortingOptions = _filterService.GetDefaultSortingFilters().ToList();

            // Set the sorting option names
            var sortNameAtoZ = SortingOptions.FirstOrDefault(so => so.SortingOption == Application.Models.Enums.SortingOption.NameAtoZ);
            // Options missing from the default set are skipped instead of failing.
            if (sortNameAtoZ != null)
                sortNameAtoZ.Name = Resources.Resources.NameAtoZ;

            var sortNameZtoA = SortingOptions.FirstOrDefault(so => so.SortingOption == Application.Models.Enums.SortingOption.NameZtoA);
            if (sortNameZtoA != null)
                sortNameZtoA.Name = Resources.Resources.NameZtoA;

            //Only load the date sorting options if the project has the product
            if (_projectContainsProduct)
            {
                // Date options are appended after the name options and exist only in the product
                // case, since only that fetch path runs when the flag is set.
                SortingOptions.Add(new SortingFilterModel
                {
                    Name = Resources.Resources.DateNewest,
                    SortingOption = Application.Models.Enums.SortingOption.DateNewest
                });

                SortingOptions.Add(new SortingFilterModel
                {
                    Name = Resources.Resources.DateOldest,
                    SortingOption = Application.Models.Enums.SortingOption.DateOldest
                });
            }
        }

        private async Task SortProductDeliveryCompaniesAsync()
        {
            // If no option is selected this is null, and the refresh then passes a null sort
            // option to SortUsing.
            var selectedFilter = SortingOptions.FirstOrDefault(so => so.IsSelected);

            _currentSortingOption = selectedFilter;
            await RefreshProductDeliveryCompaniesAsync();
        }

        private async Task SearchProductDeliveryCompaniesAsync(string searchText)
        {
            _currentSearchText = searchText;
            await RefreshProductDeliveryCompaniesAsync();
        }

        /// <summary>
        /// Filters first and then sorts the full fetched list, so the result never depends on an
        /// earlier filtered view. For example, searching for "ab" and then choosing Z to A yields
        /// only matching companies in descending name order.
        /// </summary>
        private async Task RefreshProductDeliveryCompaniesAsync()
        {
            IsBusy = true;

            try
            {
                // Awaits a 10 ms delay before the synchronous filter and sort, so the method
                // returns to its caller with IsBusy already set.
                await Task.Delay(10);

                var filteredProductDeliveryCompanies = _allProductDeliveryCompanies
                    .FilterBySearchText(_currentSearchText)
                    .SortUsing(_currentSortingOption?.SortingOption);

                // Assigns a new collection instead of changing the old one, so the property setter
                // raises the change for the whole list.
                ProductDeliveryCompanies = new ObservableCollection<ProductDeliveryCompany>(filteredProductDeliveryCompanies);
            }
            finally
            {
                // Clears the busy flag even when filtering or sorting throws; that exception still
                // passes to the command.
                IsBusy = false;
            }
        }

        #endregion
    }
}
