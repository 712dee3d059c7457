/*
 * Loads a project's products for the current user, lets the page search and sort them, and removes
 * a product from the project after the user confirms. ConfigureView must set the project id before
 * the first appearance. OnViewAppearing maps the service result into
 * MessagedObservableProjectProduct items, clears AllowActions on each, and keeps the full set in
 * _allProducts. Search and sort changes rebuild Products from that set using the stored search
 * text and sorting option, so the two combine. A successful removal updates both _allProducts and
 * Products, so later rebuilds stay consistent.
 */
namespace TortaTra.Mobile.PRO.ViewModels.InvitedCompanies
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows.Input;

    using global::AutoMapper;

    using TortaTra.Mobile.PRO.Application.Interfaces.Filter;
    using TortaTra.Mobile.PRO.Application.Interfaces.Settings;
    using TortaTra.Mobile.PRO.Application.Interfaces.UserInterface;
    using TortaTra.Mobile.PRO.Application.Models.UserInterface;
    using TortaTra.Mobile.PRO.Business.Interfaces.Services;
    using TortaTra.Mobile.PRO.Business.Models;
    using TortaTra.Mobile.PRO.Commands;
    using TortaTra.Mobile.PRO.Entities;
    using TortaTra.Mobile.PRO.Extensions;
    using TortaTra.Mobile.PRO.NavigationParameters;
    using TortaTra.Mobile.PRO.ViewModels.Base;
    using TortaTra.Mobile.PRO.ViewModels.Interfaces;
    using TortaTra.Mobile.PRO.ViewModels.Projects;

    using Xamarin.Forms;

    using INavigationService = TortaTra.Mobile.PRO.Services.INavigationService;

    public class InvitedCompanyProductsViewModel : ViewModelBase, IParameterizedViewModel<int>
    {
        private readonly IProductService _productService;
        private readonly IProjectService _projectService;
        private readonly IAppSettingsService _appSettingsService;
        private readonly IAlertService _alertService;
        private readonly IFilterService _filterService;
        /// <summary>
        /// Sort choices bound to the page; SortProductsAsync reads which one is selected.
        /// </summary>
        private IEnumerable<SortingFilterModel> _sortingOptions;
        /// <summary>
        /// Null until the user picks a sort option; until then RefreshProductsAsync passes null to
        /// SortUsing.
        /// </summary>
        private SortingFilterModel _currentSortingOption;
        private string _currentSearchText;
        /// <summary>
        /// Full mapped product list; every search or sort rebuild starts from here, never from
        /// Products.
        /// </summary>
        private IEnumerable<MessagedObservableProjectProduct> _allProducts;
        private int _projectId;
        private ObservableCollection<MessagedObservableProjectProduct> _products;
        private bool _noProductsAvailable;

        public override string PageTitle => Resources.Resources.Products;
        public ObservableCollection<MessagedObservableProjectProduct> Products
        {
            get => this._products;
            set => this.SetProperty(ref this._products, value);
        }

        public bool NoProductsAvailable
        {
            get => this._noProductsAvailable;

            set => this.SetProperty(ref this._noProductsAvailable, value);
        }

        public IEnumerable<SortingFilterModel> SortingOptions
        {
            get => this._sortingOptions;
            set => this.SetProperty(ref this._sortingOptions, value);
        }

        public ICommand StartingOperationCommand => new Command(() => IsBusy = true);

        public ICommand EndedOperationCommand => new Command(() => IsBusy = false);

        /// <summary>
        /// Typed as IAsyncCommand, unlike the other commands, and takes the product distributor id
        /// of the item to remove.
        /// </summary>
        public IAsyncCommand ProductRemovedFromProjectCommand { get; set; }

        public ICommand SortingOptionChangedCommand { get; set; }

        public ICommand SearchChangedCommand { get; set; }

        public InvitedCompanyProductsViewModel(IAppSettingsService appSettingsService, IProjectService projectService, INavigationService navigationService, IProductService productService, IAlertService alertService, IFilterService filterService)
        {
            this._projectService = projectService;
            this._appSettingsService = appSettingsService;
            this._productService = productService;
            this._alertService = alertService;
            this._filterService = filterService;
            this.ProductRemovedFromProjectCommand = new AsyncCommand<int>(this.RemoveProductFromProjectAsync);
            this.SortingOptionChangedCommand = new AsyncCommand(this.SortProductsAsync);
            this.SearchChangedCommand = new AsyncCommand<string>(this.SearchProductsAsync);

            // Busy until the first OnViewAppearing finishes, which clears the flag on every path.
            IsBusy = true;
        }

        public void ConfigureView(int id)
        {
            this._projectId = id;
        }

        public override async void OnViewAppearing(object sender, EventArgs e)
        {
            // A non-null Products means an earlier load completed, so returning to the page reuses
            // it without a request.
            if (this.Products != null)
            {
                IsBusy = false;
                return;
            }

            IsBusy = true;
            try
            {
                string accessToken = this._appSettingsService.GetAccessToken();
                // The product request needs the current user's id as well as the project id.
                Guid currentUserId = this._appSettingsService.GetCurrentUserUniqueId();

                IEnumerable<ProjectProduct> projectProducts = await this._projectService.GetProjectProductsAsync(currentUserId, this._projectId, accessToken);
                // AutoMapper's static Mapper converts each ProjectProduct to its observable
                // wrapper, so the mapping configuration must be in place before this runs.
                this._allProducts = Mapper.Map<IEnumerable<MessagedObservableProjectProduct>>(projectProducts);
                // Runs before Products is built, so every item that goes into Products already has
                // AllowActions set to false.
                this.MarkProductsAsUnActionable();
                // A null result and an empty result both give an empty, non-null Products, which
                // counts as loaded and is not fetched again.
                if (this._allProducts == null || !this._allProducts.Any())
                {
                    this.NoProductsAvailable = true;
                    this.Products = new ObservableCollection<MessagedObservableProjectProduct>();
                }
                else
                {
                    this.Products = new ObservableCollection<MessagedObservableProjectProduct>(this._allProducts);
                }

                // Sorting options are created only after a successful load.
                this.CreateSortingOptions();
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

        /// <summary>
        /// Sets AllowActions to false on every product in the full list.
        /// </summary>
        private void MarkProductsAsUnActionable()
        {
            foreach (var product in this._allProducts)
            {
                product.AllowActions = false;
            }
        }

        private async Task RemoveProductFromProjectAsync(int productDistributorId)
        {
            // The confirmation is awaited before IsBusy is set, so cancelling leaves the busy
            // state and both lists untouched.
            bool confirmed = await App.DisplayConfirmationAlertAsync(Resources.Resources.Confirmation,
                                                  Resources.Resources.ConfirmProductRemovalFromProject,
                                                  Resources.Resources.Delete,
                                                  Resources.Resources.Cancel);

            if (!confirmed)
            {
                return;
            }

            IsBusy = true;
            try
            {
                Guid currentUserId = this._appSettingsService.GetCurrentUserUniqueId();
                string accessToken = this._appSettingsService.GetAccessToken();

                bool productIsRemovedFromProject = await this._productService.RemoveProductFromProjectAsync(currentUserId, this._projectId, productDistributorId, accessToken);
                // A false result shows a snackbar and returns, leaving _allProducts and Products
                // unchanged; the finally block still clears IsBusy.
                if (!productIsRemovedFromProject)
                {
                    this._alertService.DisplaySnackbar(Resources.Resources.ErrorOccuredWhileRemovingProductPleaseTryAgain);
                    return;
                }

                // Both the visible collection and _allProducts lose the item, so a later search
                // or sort that rebuilds the list from _allProducts does not bring it back.
                this._allProducts = this._allProducts.Where(p => p.ProductDistributorId != productDistributorId).ToList();
                // Example: removing id 7 from products 5, 7 and 9 leaves 5 and 9 in _allProducts.
                // The visible item is removed in place only if the current search shows it;
                // otherwise nothing more is done.
                MessagedObservableProjectProduct removedProduct = this.Products.FirstOrDefault(p => p.ProductDistributorId == productDistributorId);
                if (removedProduct != null)
                {
                    this.Products.Remove(removedProduct);
                }
                this._alertService.DisplayShortAlert(Resources.Resources.ProductRemovedSuccessfully);
            }
            finally
            {
                IsBusy = false;
            }
        }

        private async Task SortProductsAsync()
        {
            // Takes the first option flagged IsSelected; if none is flagged, the stored option
            // becomes null.
            SortingFilterModel selectedSortingOption = this.SortingOptions.FirstOrDefault(so => so.IsSelected);
            this._currentSortingOption = selectedSortingOption;

            await this.RefreshProductsAsync();
        }

        private async Task SearchProductsAsync(string searchText)
        {
            // The same text twice, for example "seal" and then "seal", returns without rebuilding.
            if (this._currentSearchText == searchText)
            {
                return;
            }

            this._currentSearchText = searchText;
            await this.RefreshProductsAsync();
        }

        private async Task RefreshProductsAsync()
        {
            IsBusy = true;
            try
            {
                // Filters the full set by the stored search text and then sorts by the stored
                // option, so a sort change keeps the active search and a search change keeps the
                // active sort.
                var filteredResult = this._allProducts.FilterBySearchText(this._currentSearchText);
                var sortedResult = filteredResult.SortUsing(this._currentSortingOption?.SortingOption);
                // OfType narrows the sorted result back to the wrapper type the collection needs.
                var finalResult = sortedResult.OfType<MessagedObservableProjectProduct>();

                this.Products = new ObservableCollection<MessagedObservableProjectProduct>(finalResult);
            }
            finally
            {
                IsBusy = false;
            }
        }

        private void CreateSortingOptions()
        {
            // Existing options are kept, and with them their IsSelected state; only a missing or
            // empty set is fetched.
            if (this.SortingOptions != null && this.SortingOptions.Any())
            {
                return;
            }

            this.SortingOptions = this._filterService.GetDefaultSortingFilters();
        }
    }
}
