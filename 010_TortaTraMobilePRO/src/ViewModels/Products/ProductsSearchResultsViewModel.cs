using TortaTra.Mobile.PRO.Application.Interfaces.Messaging;
using TortaTra.Mobile.PRO.Application.Interfaces.Settings;
using TortaTra.Mobile.PRO.Application.Models.UserInterface;
using TortaTra.Mobile.PRO.Business.Interfaces.Services;
using TortaTra.Mobile.PRO.Commands;
using TortaTra.Mobile.PRO.Entities;
using TortaTra.Mobile.PRO.NavigationParameters;
using TortaTra.Mobile.PRO.Services;
using TortaTra.Mobile.PRO.ViewModels.Base;
using TortaTra.Mobile.PRO.ViewModels.Interfaces;
using Xamarin.Forms;

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;

namespace TortaTra.Mobile.PRO.ViewModels.Products
{
    public class ProductsSearchResultsViewModel : ViewModelBase, IParameterizedViewModel<ProductSearchResultsParameter>
    {
        #region Fields

        private CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();
        private string _searchTextArg;
        private int _currentIndex;
        private bool _hasNextPage;
        private bool _noProductsAvailable;
        private string _searchText;

        // services
        private readonly IProductService _productService;
        private readonly IAppSettingsService _appSettingsService;
        private readonly INavigationService _navigationService;
        private readonly IMessagingService _messagingService;

        // collections
        private ObservableCollection<MessagedObservableProduct> _products;
        private bool _isLoadingMore;

        #endregion // Fields

        #region UI Data Properties

        public override AppIcon? PageIcon => AppIcon.Search;


        public override bool RequiresAuthentication => false;
        public override string PageTitle => TortaTra.Mobile.PRO.Resources.Resources.SelectProducts;
        public override string BackButtonTitle => TortaTra.Mobile.PRO.Resources.Resources.Back;

        public ObservableCollection<MessagedObservableProduct> Products
        {
            get => _products;
            set => SetProperty(ref _products, value);
        }
        public bool NoProductsAvailable
        {
            get => _noProductsAvailable;
            set => SetProperty(ref _noProductsAvailable, value);
        }
        public string SearchText
        {
            get => _searchText;
            set
            {
                // Only a changed value raises the change notification, so setting the same text on
                // a later appearance does not start another search.
                if (_searchText != value)
                {
                    SetProperty(ref _searchText, value);
                }
            }
        }
        public CancellationTokenSource CancellationTokenSource
        {
            get => _cancellationTokenSource;
            set => SetProperty(ref _cancellationTokenSource, value);
        }
        public bool IsLoadingMore
        {
            get => _isLoadingMore;
            set => SetProperty(ref _isLoadingMore, value);
        }

        #endregion // UI Data Properties

        #region Commands

        /// <summary>
        /// A new command instance is created on every read of the property.
        /// </summary>
        public IAsyncCommand SearchAsyncCommand => new AsyncCommand(SearchProductsAsync);
        public ICommand PageDownCommand => new Command<MessagedObservableProduct>(LoadNextPage);

        #endregion // Commands

        #region Constructors

        public ProductsSearchResultsViewModel(
            IAppSettingsService appSettingsService,
            IProductService productService,
            INavigationService navigationService,
            IMessagingService messagingService)
        {
            _productService = productService;
            _appSettingsService = appSettingsService;
            _navigationService = navigationService;
            _messagingService = messagingService;

            // Starts busy so the page shows the indicator until the first search completes; IsBusy
            // is cleared by LoadProductsAsync, or on appearing when the search text is blank.
            IsBusy = true;
        }

        #endregion // Constructors

        #region Page Lifecycle

        /// <summary>
        /// Configure the view.
        /// This function is called before <see cref="OnViewAppearing"/>.
        /// </summary>
        /// <param name="productSearchResultsParameter">Search result page navigation parameter</param>
        public void ConfigureView(ProductSearchResultsParameter productSearchResultsParameter)
        {
            // Stored here rather than assigned to SearchText so the search only starts once the
            // page appears.
            _searchTextArg = productSearchResultsParameter.SearchText;
        }

        /// <summary>
        /// Page is being shown.
        /// <see cref="ConfigureView(ProductSearchResultsParameter)"/> is called before this method.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        public override void OnViewAppearing(object sender, EventArgs e)
        {
            // Set the search text to start a search
            SearchText = _searchTextArg;
            if (string.IsNullOrWhiteSpace(_searchTextArg))
            {
                IsBusy = false;
            }
        }

        #endregion // Page Lifecycle

        #region Search Products

        /// <summary>
        /// Bound to the list's item-appearing command; only the appearance of the current last item
        /// triggers the next page. It is async void, so an exception from the load is not observed
        /// by the caller.
        /// </summary>
        public async void LoadNextPage(MessagedObservableProduct item)
        {
            if (Products == null || item == null || !_hasNextPage)
            {
                return;
            }

            // load next page if the selected item is the last one in the collection
            var lastProduct = Products.LastOrDefault();
            // Matching is by ProductDistributorId rather than reference, so a different item with
            // the same id as the last one also triggers loading.
            if (lastProduct != null && lastProduct.ProductDistributorId == item.ProductDistributorId)
            {
                // The index is advanced before the request; a second call for the same last item
                // while the first is still loading would skip ahead a page, since _hasNextPage is
                // only cleared once SearchProductsForCurrentIndex starts.
                _currentIndex++; // Increment the next page index
                try
                {
                    await LoadMoreProductsAsync();
                }
                catch (Exception)
                {
                    // A failed or cancelled page stops the paging.
                }
            }
        }

        /// <summary>
        /// Loads the next page of products.
        /// Called when the user reaches the list end to load next page of list.
        /// </summary>
        /// <returns>Next page task to wait</returns>
        private async Task LoadMoreProductsAsync()
        {
            IsLoadingMore = true;
            try
            {
                // Call the search products with next page
                var newProducts = await SearchProductsForCurrentIndex();

                // Chain the new list to the existing list
                var newProductsList = Products.ToList();
                newProductsList.AddRange(newProducts);

                // A new collection replaces the old one instead of appending, so the view rebinds
                // to the combined list in a single property change.
                Products = new ObservableCollection<MessagedObservableProduct>(newProductsList);
                NoProductsAvailable = !Products.Any();
            }
            finally
            {
                // Reset in finally so the loading-more indicator clears even when the request
                // throws.
                IsLoadingMore = false;
            }
        }

        /// <summary>
        /// Loads the products search results by executing the search query.
        /// </summary>
        /// <returns>Search results loading task</returns>
        private async Task LoadProductsAsync()
        {
            IsBusy = true;
            try
            {
                // Call the search products
                IList<MessagedObservableProduct> products = await SearchProductsForCurrentIndex();

                Products = new ObservableCollection<MessagedObservableProduct>(products);
                NoProductsAvailable = !Products.Any();
            }
            finally
            {
                // Reset in finally so the busy indicator clears even when the request throws.
                IsBusy = false;
            }
        }

        /// <summary>
        /// Search products for current search query and the current index.
        /// </summary>
        /// <returns>A product Task collection list.</returns>
        private async Task<IList<MessagedObservableProduct>> SearchProductsForCurrentIndex()
        {
            // Cleared before the request so a failed, cancelled or empty page leaves paging
            // stopped; only a non-empty result restores it from HasMore.
            _hasNextPage = false;

            var accessToken = _appSettingsService.GetAccessToken();
            var currentUserUniqueId = _appSettingsService.GetCurrentUserUniqueId();

            // Pages are 30 items long and indexed by _currentIndex from 0, so the third page is
            // index 2 and holds items 60 to 89.
            var productPagedList = await _productService.SearchProductsAsync(
                SearchText,
                _currentIndex,
                30,
                true,
                currentUserUniqueId,
                accessToken,
                cancellationToken: CancellationTokenSource.Token);

            // A null response, null results or an empty page all yield an empty list, and
            // _hasNextPage stays false so no further page is requested.
            if (productPagedList?.Results == null || !productPagedList.Results.Any())
            {
                return new List<MessagedObservableProduct>();
            }
            // Remember whether more pages are available
            _hasNextPage = productPagedList.HasMore;

            return global::AutoMapper.Mapper.Map<List<MessagedObservableProduct>>(productPagedList.Results);
        }

        /// <summary>
        /// Search button is tapped.
        /// This method restarts the search from the first page.
        /// </summary>
        /// <returns>Search task to wait</returns>
        private async Task SearchProductsAsync()
        {
            // Products starts null until the first search; it is created here so Clear can run.
            if (Products == null)
            {
                Products = new ObservableCollection<MessagedObservableProduct>();
            }

            Products.Clear();

            // A new search always restarts from the first page.
            _currentIndex = 0;

            // Blank or whitespace text leaves the list empty and never calls the service, so
            // NoProductsAvailable keeps its previous value.
            if (!string.IsNullOrWhiteSpace(SearchText))
            {
                // carry out the search operation
                await LoadProductsAsync();
            }
        }

        #endregion // Search Products
    }
}
