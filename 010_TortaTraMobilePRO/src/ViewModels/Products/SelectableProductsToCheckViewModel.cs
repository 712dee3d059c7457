/*
 * Runs a paged product search and lets the user pick one product for the check screen.
 * SearchAsyncCommand clears the list, resets the page index to 0 and, when SearchText is not
 * blank, loads the first page of up to 30 results. When the view reports the last loaded item, the
 * next page is fetched and appended. The load methods share the paging state: _currentIndex is the
 * page to request, and _hasNextPage says whether another page may be fetched. Tapping a cell
 * broadcasts the chosen product and pops back to CheckViewModel. ConfigureView must run before
 * OnViewAppearing, because the search text from the navigation parameter is only applied when the
 * view appears.
 */
using AutoMapper;
using TortaTra.Mobile.PRO.Application.Interfaces.Messaging;
using TortaTra.Mobile.PRO.Application.Interfaces.Settings;
using TortaTra.Mobile.PRO.Application.Models.Entities;
using TortaTra.Mobile.PRO.Application.Models.MessagingParameters;
using TortaTra.Mobile.PRO.Application.Models.UserInterface;
using TortaTra.Mobile.PRO.Business.Interfaces.Services;
using TortaTra.Mobile.PRO.Business.Models;
using TortaTra.Mobile.PRO.Commands;
using TortaTra.Mobile.PRO.Entities;
using TortaTra.Mobile.PRO.NavigationParameters;
using TortaTra.Mobile.PRO.Services;
using TortaTra.Mobile.PRO.ViewModels.Base;
using TortaTra.Mobile.PRO.ViewModels.Check;
using TortaTra.Mobile.PRO.ViewModels.Interfaces;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace TortaTra.Mobile.PRO.ViewModels.Products
{
    public class SelectableProductsToCheckViewModel : ViewModelBase, IParameterizedViewModel<SelectableProductsToCheckParameter>
    {
        /// <summary>
        /// Its token is passed to every search request, so replacing the source through the
        /// property changes the token that later requests use.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();

        /// <summary>
        /// Zero-based page index passed to the product service. A new search resets it to 0, and
        /// LoadNextPage increments it before each further request.
        /// </summary>
        private int _currentIndex;
        /// <summary>
        /// True only after a request returned at least one result and the service reported HasMore.
        /// LoadNextPage does nothing while it is false.
        /// </summary>
        private bool _hasNextPage;
        private bool _noProductsAvailable;
        private string _searchText;
        private bool _productsSelected;
        /// <summary>
        /// Search text received in ConfigureView and held until OnViewAppearing copies it into
        /// SearchText.
        /// </summary>
        private string searchTextArg;
        private int? _projectId;

        private readonly IProductService _productService;
        private readonly IAppSettingsService _appSettingsService;
        private readonly INavigationService _navigationService;
        private readonly IMessagingService _messagingService;

        private ObservableCollection<SelectableData<MessagedObservableProduct>> _products;
        private ObservableCollection<SelectableData<MessagedObservableProduct>> _visibleProducts;

        private bool _isLoadingMore;

        public override AppIcon? PageIcon => AppIcon.SearchScanning;
        public override string PageTitle => Resources.Resources.SelectProducts;
        public override string BackButtonTitle => Resources.Resources.Back;

        public int? ProjectId
        {
            get => _projectId;
            set => SetProperty(ref _projectId, value);
        }
        public ObservableCollection<SelectableData<MessagedObservableProduct>> VisibleProducts
        {
            get => _visibleProducts;
            set
            {
                SetProperty(ref _visibleProducts, value);
            }
        }
        public ObservableCollection<SelectableData<MessagedObservableProduct>> Products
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
                if (_searchText != value)
                {
                    SetProperty(ref _searchText, value);
                }
            }
        }
        public bool ProductsSelected
        {
            get => _productsSelected;
            set => SetProperty(ref _productsSelected, value);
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

        public IAsyncCommand SearchAsyncCommand => new AsyncCommand(SearchProductsAsync);

        public ICommand PageDownCommand => new Command<SelectableData<MessagedObservableProduct>>(LoadNextPage);
        public ICommand CheckProductFromCellCommand => new Command<int>(CheckProductFromCell);

        public SelectableProductsToCheckViewModel(IAppSettingsService appSettingsService, IProductService productService, INavigationService navigationService, IMessagingService messagingService)
        {
            _productService = productService;
            _appSettingsService = appSettingsService;
            _navigationService = navigationService;
            _messagingService = messagingService;
            // Starts busy. Only LoadProductsAsync clears this, in its finally block, so a blank
            // search leaves it as it was.
            IsBusy = true;
        }

        #region -- Overrides --

        public void ConfigureView(SelectableProductsToCheckParameter selectableProductsToCheckParameter)
        {
            searchTextArg = selectableProductsToCheckParameter.SearchText;
            ProjectId = selectableProductsToCheckParameter.WorkplaceId;
        }

        public override void OnViewAppearing(object sender, EventArgs e) => SearchText = searchTextArg;

        #endregion

        /// <summary>
        /// Loads more only when the given item has the same ProductDistributorId as the last item
        /// in Products. For example, with 30 items loaded, only the 30th item requests page 1. If
        /// the request fails, _hasNextPage is set to false and paging stops until a new search; the
        /// index stays advanced, and the next search resets it.
        /// </summary>
        public async void LoadNextPage(SelectableData<MessagedObservableProduct> item)
        {
            if (Products == null || item?.Data == null || !_hasNextPage)
            {
                return;
            }

            var last = Products.LastOrDefault();
            if (last != null && last.Data.ProductDistributorId == item.Data.ProductDistributorId)
            {
                _currentIndex++;
                try
                {
                    await LoadMoreProductsAsync();
                }
                catch (Exception)
                {
                    _hasNextPage = false;
                }
            }
        }

        private async Task LoadMoreProductsAsync()
        {
            IsLoadingMore = true;

            try
            {
                var products = await SearchProductsForCurrentIndex();

                // Builds a new collection from the old items plus the new page and assigns it in
                // one step, so bindings get a single Products change instead of one event per
                // added item.
                List<SelectableData<MessagedObservableProduct>> existingProducts = Products.ToList();
                existingProducts.AddRange(products);

                Products = new ObservableCollection<SelectableData<MessagedObservableProduct>>(existingProducts);
                NoProductsAvailable = !Products.Any();
            }
            finally
            {
                IsLoadingMore = false;
            }
        }

        private async Task LoadProductsAsync()
        {
            IsBusy = true;

            try
            {
                var products = await SearchProductsForCurrentIndex();

                // Replaces the whole list with the first page. Earlier pages are not kept.
                Products = new ObservableCollection<SelectableData<MessagedObservableProduct>>(products);
                NoProductsAvailable = !Products.Any();
            }
            finally
            {
                IsBusy = false;
            }
        }

        private async Task<IList<SelectableData<MessagedObservableProduct>>> SearchProductsForCurrentIndex()
        { 
            // Cleared before the request, so an exception or an empty result leaves paging
            // switched off.
            _hasNextPage = false;

            string accessToken = _appSettingsService.GetAccessToken();
            Guid currentUserUniqueId = _appSettingsService.GetCurrentUserUniqueId();

            // Asks for page _currentIndex with a page size of 30, limited to _projectId, using the
            // stored access token and the current user id.
            SearchResult<Product> searchResult = await _productService.SearchProductsAsync(SearchText, _currentIndex, 30, true, currentUserUniqueId, accessToken, _projectId, CancellationTokenSource.Token, true);

            // A null or empty result returns an empty list and leaves _hasNextPage false. The
            // callers then set NoProductsAvailable from the resulting list.
            if (searchResult?.Results == null || !searchResult.Results.Any())
            {
                return new List<SelectableData<MessagedObservableProduct>>();
            }

            _hasNextPage = searchResult.HasMore;

            return Mapper.Map<List<SelectableData<MessagedObservableProduct>>>(searchResult.Results);
        }

        /// <summary>
        /// Looks the product up by ProductDistributorId in the loaded list. An id that is not
        /// loaded does nothing.
        /// </summary>
        private async void CheckProductFromCell(int productId)
        {
            var selectedProduct = Products.FirstOrDefault(p => p.Data.ProductDistributorId == productId);
            if (selectedProduct != null)
            {
                await CompleteProductsSelectionAsync(selectedProduct.Data);
            }
        }

        private async Task CompleteProductsSelectionAsync(MessagedObservableProduct product)
        {
            var parameter = new ProductSelectedParameter
            {
                Product = product,
                ProductAddedFromScan = false
            };
            // The product is sent under this message key with ProductAddedFromScan false, which
            // marks it as picked from the list rather than scanned. Only after sending does the
            // app navigate back.
            _messagingService.Send<ViewModelBase, ProductSelectedParameter>(this, "product_selected_for_check_product", parameter);
            await _navigationService.PopToAsync<CheckViewModel>();
        }

        /// <summary>
        /// The list is cleared and the index reset even when SearchText is blank. In that case no
        /// request is made, and NoProductsAvailable and IsBusy keep their previous values.
        /// </summary>
        private async Task SearchProductsAsync()
        {
            if (Products == null)
            {
                Products = new ObservableCollection<SelectableData<MessagedObservableProduct>>();
            }

            Products.Clear();
            
            _currentIndex = 0;
            if (!string.IsNullOrWhiteSpace(SearchText))
            {
                await LoadProductsAsync();
            }
        }
    }
}
