/*
 * Loads a project's products once, when the view first appears, and keeps two lists: _allProducts
 * holds the full mapped list and Products holds what the view shows. Searching and sorting rebuild
 * Products from _allProducts, so _allProducts is the source for every refresh. Removal calls the
 * product service and then drops the item from both lists. ConfigureView must run before the view
 * appears, because the load reads _projectId and AllowActions. When AllowActions is false, each
 * shown product is marked non-actionable, and both add commands show a snackbar instead of
 * navigating.
 */
using AutoMapper;
using TortaTra.Mobile.PRO.Application.Interfaces.Filter;
using TortaTra.Mobile.PRO.Application.Interfaces.Settings;
using TortaTra.Mobile.PRO.Application.Interfaces.UserInterface;
using TortaTra.Mobile.PRO.Application.Models.Enums;
using TortaTra.Mobile.PRO.Application.Models.UserInterface;
using TortaTra.Mobile.PRO.Business.Interfaces.Services;
using TortaTra.Mobile.PRO.Commands;
using TortaTra.Mobile.PRO.Core.Extensions;
using TortaTra.Mobile.PRO.Entities;
using TortaTra.Mobile.PRO.Extensions;
using TortaTra.Mobile.PRO.NavigationParameters;
using TortaTra.Mobile.PRO.Services;
using TortaTra.Mobile.PRO.ViewModels.Base;
using TortaTra.Mobile.PRO.ViewModels.Interfaces;
using TortaTra.Mobile.PRO.ViewModels.Products;
using TortaTra.Mobile.PRO.ViewModels.Scan;
using PRO.NavigationParameters;
using Resx = TortaTra.Mobile.PRO.Resources.Resources;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace TortaTra.Mobile.PRO.ViewModels.Projects
{
    public class ProjectProductsViewModel : ViewModelBase, IParameterizedViewModel<ProjectProductParameter>
    {
        #region Private Fields

        private readonly IProductService _productService;
        private readonly IProjectService _projectService;
        private readonly IAppSettingsService _appSettingsService;
        private readonly IAlertService _alertService;
        private readonly INavigationService _navigationService;
        private readonly IFilterService _filterService;
        /// <summary>
        /// Last search text applied, kept so a repeated identical search does not rebuild the list.
        /// </summary>
        private string _currentSearchText;
        /// <summary>
        /// Full product list from the last load; Products is always rebuilt from this and never
        /// reloaded from the service.
        /// </summary>
        private IEnumerable<MessagedObservableProjectProduct> _allProducts;
        private IEnumerable<SortingFilterModel> _sortingOptions;
        /// <summary>
        /// Stays null until the user picks a sorting option; RefreshProductsAsync passes its
        /// SortingOption through a null-conditional.
        /// </summary>
        private SortingFilterModel _currentSortingOption;
        private int _projectId;
        private ObservableCollection<MessagedObservableProjectProduct> _products;
        private bool _noProductsAvailable;
        private bool _allowActions;

        #endregion Private Fields

        #region Public Properties

        public override string PageTitle => Resx.Products;

        public int ProjectId
        {
            get { return _projectId; }
            set { SetProperty(ref _projectId, value); }
        }

        public ObservableCollection<MessagedObservableProjectProduct> Products
        {
            get { return _products; }
            set { SetProperty(ref _products, value); }
        }

        public bool NoProductsAvailable
        {
            get { return _noProductsAvailable; }
            set { SetProperty(ref _noProductsAvailable, value); }
        }

        public bool AllowActions
        {
            get { return _allowActions; }
            set { SetProperty(ref _allowActions, value); }
        }

        public IEnumerable<SortingFilterModel> SortingOptions
        {
            get { return _sortingOptions; }
            set { SetProperty(ref _sortingOptions, value); }
        }

        public ICommand StartingOperationCommand => new Command(() => { IsBusy = true; });

        public ICommand EndedOperationCommand => new Command(() => { IsBusy = false; });

        public IAsyncCommand ProductRemovedFromProjectCommand { get; set; }

        public ICommand AddProductFromSearchCommand { get; set; }

        public ICommand AddProductFromScanCommand { get; set; }

        public ICommand SortingOptionChangedCommand { get; set; }

        public ICommand SearchChangedCommand { get; set; }

        #endregion Public Properties

        #region Constructor

        public ProjectProductsViewModel(IAppSettingsService appSettingsService,
                IProjectService projectService,
                INavigationService navigationService,
                IProductService productService,
                IAlertService alertService,
                IFilterService filterService)
        {
            _projectService = projectService;
            _appSettingsService = appSettingsService;
            _navigationService = navigationService;
            _productService = productService;
            _alertService = alertService;
            _filterService = filterService;

            // The generic commands receive their argument from the view: the product's distributor
            // id for removal and the new text for search.
            ProductRemovedFromProjectCommand = new AsyncCommand<int>(RemoveProductFromProjectAsync);
            AddProductFromScanCommand = new AsyncCommand(AddProductFromScanAsync);
            AddProductFromSearchCommand = new AsyncCommand(AddProductFromSearchAsync);
            SortingOptionChangedCommand = new AsyncCommand(SortProductsAsync);
            SearchChangedCommand = new AsyncCommand<string>(SearchProductsAsync);

            // The view starts busy, and OnViewAppearing clears the flag on every path.
            IsBusy = true;
        }

        /// <summary>
        /// Writes the _projectId backing field directly, so no change notification is raised for
        /// ProjectId; AllowActions goes through its setter.
        /// </summary>
        public void ConfigureView(ProjectProductParameter projectProductParameter)
        {
            _projectId = projectProductParameter.Id;
            AllowActions = projectProductParameter.AllowActions;
        }

        #endregion Constructor

        #region Events

        /// <summary>
        /// Products stays null only until a load succeeds, so a view that appears again (for
        /// example after returning from scan or search) skips the service call and keeps any search
        /// or sort already shown.
        /// </summary>
        public override async void OnViewAppearing(object sender, EventArgs e)
        {
            // Prevent data relaoding if the products are already loaded
            if (Products != null)
            {
                IsBusy = false;
                return;
            }

            IsBusy = true;
            try
            {
                var accessToken = _appSettingsService.GetAccessToken();
                var currentUserUniqueId = _appSettingsService.GetCurrentUserUniqueId();

                var allProducts = await _projectService.GetProjectProductsAsync(currentUserUniqueId, _projectId, accessToken);
                // Maps the service's entities into the observable wrapper type used by the view.
                _allProducts = Mapper.Map<IEnumerable<MessagedObservableProjectProduct>>(allProducts);
                // A null or empty result still gives Products an empty collection, so later
                // appearances also skip the load.
                if (_allProducts == null || !_allProducts.Any())
                {
                    NoProductsAvailable = true;
                    Products = new ObservableCollection<MessagedObservableProjectProduct>();
                }
                else
                {
                    if (!AllowActions)
                    {
                        // Marking happens before the collection is built, so every item the view
                        // binds to already has AllowActions false.
                        MarkProductsAsNonActionable(_allProducts);
                    }

                    Products = new ObservableCollection<MessagedObservableProjectProduct>(_allProducts);
                }

                // Runs only after a successful load; if the service call throws, SortingOptions
                // stays as it was.
                CreateSortingOptions();
            }
            catch (Exception)
            {
                // Products stays null, so the next appearance tries the load again.
            }
            finally
            {
                IsBusy = false;
            }
        }

        #endregion Events

        #region Methods

        private void MarkProductsAsNonActionable(IEnumerable<MessagedObservableProjectProduct> products)
        {
            foreach (var product in products)
            {
                product.AllowActions = false;
            }
        }

        /// <summary>
        /// Asks for confirmation first, and cancelling returns before IsBusy is touched. A false
        /// service result shows a snackbar and leaves both lists unchanged. An exception from the
        /// service is not caught here; the finally block still clears IsBusy.
        /// </summary>
        private async Task RemoveProductFromProjectAsync(int productDistributorId)
        {
            var confirmed = await App.DisplayConfirmationAlertAsync(Resx.Confirmation, Resx.ConfirmProductRemovalFromProject, Resx.Delete, Resx.Cancel);
            if (confirmed == false)
            {
                return;
            }

            IsBusy = true;
            try
            {
                var currentUserUniqueId = _appSettingsService.GetCurrentUserUniqueId();
                var accessToken = _appSettingsService.GetAccessToken();
                var result = await _productService.RemoveProductFromProjectAsync(currentUserUniqueId, _projectId, productDistributorId, accessToken);
                if (!result)
                {
                    _alertService.DisplaySnackbar(Resx.ErrorOccuredWhileRemovingProductPleaseTryAgain);
                    return;
                }

                // Only the first match by ProductDistributorId is removed from the visible list.
                var productToRemove = Products.FirstOrDefault(p => p.ProductDistributorId == productDistributorId);
                if (productToRemove != null)
                {
                    Products.Remove(productToRemove);
                    // Filters by reference, so the removed item cannot come back through a later
                    // search or sort. For example, with three loaded products and one removed,
                    // _allProducts holds two afterwards.
                    _allProducts = _allProducts.Where(p => p != productToRemove).ToList();
                }

                _alertService.DisplayShortAlert(Resx.ProductRemovedSuccessfully);
            }
            finally
            {
                IsBusy = false;
            }
        }

        private async Task AddProductFromScanAsync()
        {
            // The same AllowActions gate is used in AddProductFromSearchAsync below.
            if (AllowActions)
            {
                // Tells the scan screen to add its picks to this project, identified by ProjectId.
                var scanParameter = new ScanParameter
                {
                    ProductsSelectionMode = ProductsSelectionMode.AddToProject,
                    ProjectId = ProjectId
                };
                await _navigationService.NavigateToAsync<ScanViewModel, ScanParameter>(scanParameter);
            }
            else
            {
                _alertService.DisplaySnackbar(Resx.YouCannotManageProductsForThisCompany);
            }
        }

        private async Task AddProductFromSearchAsync()
        {
            if (AllowActions)
            {
                // Same parameters as the scan path, here for the product search screen.
                var searchParameter = new ProductSearchParameter
                {
                    ProductsSelectionMode = ProductsSelectionMode.AddToProject,
                    ProjectId = ProjectId
                };
                await _navigationService.NavigateToAsync<ProductSearchViewModel, ProductSearchParameter>(searchParameter);
            }
            else
            {
                _alertService.DisplaySnackbar(Resx.YouCannotManageProductsForThisCompany);
            }
        }

        private async Task SortProductsAsync()
        {
            // The view is expected to have set IsSelected on one option; if none is selected, the
            // sort option becomes null.
            var chosenFilter = SortingOptions.FirstOrDefault(so => so.IsSelected);
            _currentSortingOption = chosenFilter;
            await RefreshProductsAsync();
        }

        private async Task SearchProductsAsync(string searchText)
        {
            // For example, a second "abc" after "abc" returns without touching IsBusy or Products.
            if (_currentSearchText == searchText)
            {
                return;
            }

            _currentSearchText = searchText;
            await RefreshProductsAsync();
        }

        private async Task RefreshProductsAsync()
        {
            IsBusy = true;
            try
            {
                // Search filtering comes first, then sorting, and OfType casts the result back to
                // the wrapper type and drops anything else. The query is deferred, so it is
                // enumerated once by the marking loop and again when the collection is built.
                var filteredProducts = _allProducts
                    .FilterBySearchText(_currentSearchText)
                    .SortUsing(_currentSortingOption?.SortingOption)
                    .OfType<MessagedObservableProjectProduct>();

                // The filtered items are the same objects as in _allProducts, so marking here
                // changes the shared instances.
                if (!AllowActions)
                {
                    MarkProductsAsNonActionable(filteredProducts);
                }

                // Replaces the whole collection through the setter instead of editing items in
                // place, so the view rebinds to the new list.
                Products = new ObservableCollection<MessagedObservableProjectProduct>(filteredProducts);
            }
            finally
            {
                IsBusy = false;
            }
        }

        private void CreateSortingOptions()
        {
            // Options are fetched once; later successful loads keep the existing options and their
            // selection.
            if (SortingOptions != null && SortingOptions.Any())
            {
                return;
            }

            SortingOptions = _filterService.GetDefaultSortingFilters();
        }

        #endregion Methods
    }
}
