/*
 * Shows a list of products passed in through the navigation parameter, instead of running its own
 * first search, and lets the user pick one for the check screen. ConfigureView maps the
 * parameter's products into selectable wrappers, stores the workplace id as ProjectId and clears
 * IsBusy. Further pages can be appended through LoadNextPage only while _hasNextPage is true. That
 * flag starts false and is set only by SearchProductsForCurrentIndex. Picking a cell broadcasts
 * the product under the same message key as the search screen and pops back to CheckViewModel.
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
    public class SelectableScannedProductsToCheckViewModel : ViewModelBase, IParameterizedViewModel<SelectableScannedProductsToCheckParameter>
    {
        private CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();

        /// <summary>
        /// Zero-based page index for further requests. LoadNextPage increments it before each
        /// request.
        /// </summary>
        private int _currentIndex;
        /// <summary>
        /// Gate for LoadNextPage. It is set only inside SearchProductsForCurrentIndex, and only
        /// when results arrive and the service reports HasMore.
        /// </summary>
        private bool _hasNextPage;
        private bool _noProductsAvailable;
        private string _searchText;
        private bool _productsSelected;
        /// <summary>
        /// Read by OnViewAppearing to set SearchText. ConfigureView in this class does not assign
        /// it.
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

        public ICommand PageDownCommand => new Command<SelectableData<MessagedObservableProduct>>(LoadNextPage);
        public ICommand CheckProductFromCellCommand => new Command<int>(CheckProductFromCell);

        public SelectableScannedProductsToCheckViewModel(IAppSettingsService appSettingsService, IProductService productService, INavigationService navigationService, IMessagingService messagingService)
        {
            _productService = productService;
            _appSettingsService = appSettingsService;
            _navigationService = navigationService;
            _messagingService = messagingService;
            // Stays busy until ConfigureView has filled Products.
            IsBusy = true;
        }

        #region -- Overrides --

        public void ConfigureView(SelectableScannedProductsToCheckParameter selectableProductsToCheckParameter)
        {
            ProjectId = selectableProductsToCheckParameter.WorkplaceId;
            // AutoMapper converts the products passed in into selectable wrappers. The order of
            // the list comes from the parameter.
            List<SelectableData<MessagedObservableProduct>> mappedProducts = Mapper.Map<List<SelectableData<MessagedObservableProduct>>>(selectableProductsToCheckParameter.Products);
            Products = new ObservableCollection<SelectableData<MessagedObservableProduct>>(mappedProducts);

            // Busy is cleared here, since this screen has no initial search to wait for.
            IsBusy = false;
        }

        public override void OnViewAppearing(object sender, EventArgs e) => SearchText = searchTextArg;

        #endregion

        /// <summary>
        /// Loads more only when the item matches the last loaded item by ProductDistributorId. Any
        /// exception from the request is not caught in this method.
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
                await LoadMoreProductsAsync();
            }
        }

        private async Task LoadMoreProductsAsync()
        {
            IsLoadingMore = true;

            try
            {
                var products = await SearchProductsForCurrentIndex();

                // Appends the new page to a copy of the existing items and assigns a new
                // collection, so bindings get a single Products change.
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

        private async Task<IList<SelectableData<MessagedObservableProduct>>> SearchProductsForCurrentIndex()
        {
            // Reset before the request, so an empty or failed result leaves further paging off.
            _hasNextPage = false;

            string accessToken = _appSettingsService.GetAccessToken();
            Guid currentUserUniqueId = _appSettingsService.GetCurrentUserUniqueId();

            // Requests page _currentIndex with a page size of 30, filtered by _projectId and the
            // current SearchText.
            SearchResult<Product> searchResult = await _productService.SearchProductsAsync(SearchText, _currentIndex, 30, true, currentUserUniqueId, accessToken, _projectId, CancellationTokenSource.Token, true);

            // A null or empty result yields an empty list, so LoadMoreProductsAsync appends
            // nothing.
            if (searchResult?.Results == null || !searchResult.Results.Any())
            {
                return new List<SelectableData<MessagedObservableProduct>>();
            }

            _hasNextPage = searchResult.HasMore;

            return Mapper.Map<List<SelectableData<MessagedObservableProduct>>>(searchResult.Results);
        }

        /// <summary>
        /// Finds the first loaded product with the given ProductDistributorId. An unknown id does
        /// nothing.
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
            // Sends the product with ProductAddedFromScan false under the same key as the search
            // screen, then navigates back.
            _messagingService.Send<ViewModelBase, ProductSelectedParameter>(this, "product_selected_for_check_product", parameter);
            await _navigationService.PopToAsync<CheckViewModel>();
        }
    }
}
