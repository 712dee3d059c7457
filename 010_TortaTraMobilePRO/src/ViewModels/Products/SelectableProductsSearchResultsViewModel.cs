/*
 * Runs a paged product search and lets the user pick results that are then handed to the
 * add-products flow. ConfigureView stores the search text and any products picked earlier,
 * OnViewAppearing copies that text into SearchText, and SearchAsyncCommand clears the list and
 * loads page zero. Further pages load when the last row comes into view. The selection is kept in
 * _selectedProducts across pages and searches, matched by ProductDistributorId.
 * CompleteProductsSelectionAsync ends the flow either by messaging a page further back in the
 * stack or by navigating forward.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using AutoMapper;
using TortaTra.Mobile.PRO.Application.Interfaces.Messaging;
using TortaTra.Mobile.PRO.Application.Interfaces.Settings;
using TortaTra.Mobile.PRO.Application.Models.Enums;
using TortaTra.Mobile.PRO.Application.Models.MessagingParameters;
using TortaTra.Mobile.PRO.Application.Models.UserInterface;
using TortaTra.Mobile.PRO.Business.Interfaces.Services;
using TortaTra.Mobile.PRO.Commands;
using TortaTra.Mobile.PRO.Entities;
using TortaTra.Mobile.PRO.NavigationParameters;
using TortaTra.Mobile.PRO.Services;
using TortaTra.Mobile.PRO.ViewModels.Base;
using TortaTra.Mobile.PRO.ViewModels.Interfaces;
using Xamarin.Forms;

namespace TortaTra.Mobile.PRO.ViewModels.Products
{
    public class SelectableProductsSearchResultsViewModel : ViewModelBase, IParameterizedViewModel<SelectableProductSearchResultsParameter>
    {
        /// <summary>
        /// Current selection, matched by ProductDistributorId; it can hold products that are not in
        /// the current result list. Null and empty both mean nothing is selected, and Cancel sets
        /// it back to null.
        /// </summary>
        IList<MessagedObservableProduct> _selectedProducts;
        /// <summary>
        /// Held from ConfigureView until OnViewAppearing, which moves it into SearchText.
        /// </summary>
        string _searchTextArg;
        /// <summary>
        /// Zero-based page index sent to the service; reset by each new search and raised by one
        /// per extra page.
        /// </summary>
        int _currentIndex = 0;
        /// <summary>
        /// Cleared before every request and set from HasMore only when a page comes back non-empty,
        /// so it also serves as the guard against a second page load while one is in flight.
        /// </summary>
        bool _hasNextPage;
        /// <summary>
        /// Set once in ConfigureView; it makes CompleteProductsSelectionAsync try the
        /// selected-products page first.
        /// </summary>
        bool _productsAlreadySelected;
        bool _noProductsAvailable;
        string _searchText;
        bool _productsSelected;
        int? _projectId;
        readonly IProductService _productService;
        readonly IAppSettingsService _appSettingsService;
        readonly INavigationService _navigationService;
        readonly IMessagingService _messagingService;
        ObservableCollection<SelectableData<MessagedObservableProduct>> _products;
        /// <summary>
        /// Its token is passed to every search request made by this view model.
        /// </summary>
        CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();
        bool _isLoadingMore;

        public override AppIcon? PageIcon => AppIcon.None;

        public override string PageTitle => Resources.Resources.SelectProducts;

        public override string BackButtonTitle => Resources.Resources.Back;

        public Guid ReceiverId { get; set; } = Guid.NewGuid();

        public ObservableCollection<SelectableData<MessagedObservableProduct>> Products
        {
            get => _products;
            set => SetProperty(ref _products, value);
        }

        public int? ProjectId
        {
            get => _projectId;
            set => SetProperty(ref _projectId, value);
        }

        public bool NoProductsAvailable
        {
            get => _noProductsAvailable;
            set => SetProperty(ref _noProductsAvailable, value);
        }

        public string SearchText
        {
            get => _searchText;
            set { if (_searchText != value) { SetProperty(ref _searchText, value); } }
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

        public ICommand CancelCommand => new Command(Cancel);

        public IAsyncCommand CompleteProductsSelectionCommand => new AsyncCommand(CompleteProductsSelectionAsync);

        /// <summary>
        /// The view passes its whole current selection, not just the change.
        /// </summary>
        public ICommand ProductsSelectedCommand => new Command<IList>(ProductsSelectionChanged);

        public ICommand DisabledProductSelectedCommand => new Command<ISelectableData>(DisabledProductSelected);

        /// <summary>
        /// Receives the row that came into view; only the last row of Products triggers a load.
        /// </summary>
        public ICommand PageDownCommand => new Command<SelectableData<MessagedObservableProduct>>(LoadNextPage);

        public ICommand AddProductFromCellCommand => new Command<int>(AddProductFromCell);
        #region Constructor

        public SelectableProductsSearchResultsViewModel(IAppSettingsService appSettingsService,
                                                    IProductService productService,
                                                    INavigationService navigationService,
                                                    IMessagingService messagingService)
        {
            _productService = productService;
            _appSettingsService = appSettingsService;
            _navigationService = navigationService;
            _messagingService = messagingService;

            // IsBusy stays set until the first LoadProductsAsync finishes.
            IsBusy = true;
        }
        #endregion

        #region Methods
        /// <summary>
        /// OfType drops any entry that is not a MessagedObservableProduct, and ToList gives this
        /// view model its own list. If SelectedProducts is null, _selectedProducts keeps its
        /// earlier value.
        /// </summary>
        public void ConfigureView(SelectableProductSearchResultsParameter selectableProductSearchResultsParameter)
        {
            _searchTextArg = selectableProductSearchResultsParameter.SearchText;

            if (selectableProductSearchResultsParameter.SelectedProducts != null)
            {
                _selectedProducts = selectableProductSearchResultsParameter.SelectedProducts.OfType<MessagedObservableProduct>().ToList();
            }

            _productsAlreadySelected = _selectedProducts != null && _selectedProducts.Any();
            ProjectId = selectableProductSearchResultsParameter.ProjectId;
        }

        public override void OnViewAppearing(object sender, EventArgs e)
        {
            SearchText = _searchTextArg;
        }

        /// <summary>
        /// Loads the next page only when the row is the last item and more pages exist. Example:
        /// page 0 returns 30 rows with HasMore true; when row 30 appears, _currentIndex goes from 0
        /// to 1 and page 1 is requested. A failure leaves _currentIndex raised and _hasNextPage
        /// false, so no more pages load.
        /// </summary>
        public async void LoadNextPage(SelectableData<MessagedObservableProduct> item)
        {
            if (Products == null || item?.Data == null || !_hasNextPage)
            {
                return;
            }

            SelectableData<MessagedObservableProduct> lastProduct = Products.LastOrDefault();

            if (lastProduct != null && lastProduct.Data.ProductDistributorId == item.Data.ProductDistributorId)
            {
                _currentIndex++;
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
        /// Copies the current rows, appends the new page and assigns a new collection, so Products
        /// raises a change for the whole list instead of per row.
        /// </summary>
        async Task LoadMoreProductsAsync()
        {
            IsLoadingMore = true;

            try
            {
                IList<SelectableData<MessagedObservableProduct>> moreProducts = await SearchProductsForCurrentIndex();
               
                List<SelectableData<MessagedObservableProduct>> products = Products.ToList();
                products.AddRange(moreProducts);
                Products = new ObservableCollection<SelectableData<MessagedObservableProduct>>(products);
                NoProductsAvailable = !Products.Any();
            }
            finally
            {
                IsLoadingMore = false;
            }
        }
        /// <summary>
        /// Replaces Products with the first page of results; IsBusy is cleared even if the search
        /// throws.
        /// </summary>
        async Task LoadProductsAsync()
        {
            IsBusy = true;

            try
            {
                var products = await SearchProductsForCurrentIndex();

                Products = new ObservableCollection<SelectableData<MessagedObservableProduct>>(products);
                NoProductsAvailable = !Products.Any();
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Requests 30 rows for the current page index. _hasNextPage is cleared before the first
        /// await, so a second LoadNextPage call made while this request runs returns early. A null
        /// or empty response returns an empty list. Otherwise the results are mapped through
        /// AutoMapper and rows already in the selection are marked Selected.
        /// </summary>
        async Task<IList<SelectableData<MessagedObservableProduct>>> SearchProductsForCurrentIndex()
        {
            _hasNextPage = false;

            string accessToken = _appSettingsService.GetAccessToken();
            Guid userId = _appSettingsService.GetCurrentUserUniqueId();
            var results = await _productService.SearchProductsAsync(SearchText, _currentIndex, 30, true, userId, accessToken, _projectId, CancellationTokenSource.Token, true);

            if (results?.Results == null || !results.Results.Any())
            {
                return new List<SelectableData<MessagedObservableProduct>>();
            }

            _hasNextPage = results.HasMore;   
            var selectableSearchedProducts = Mapper.Map<List<SelectableData<MessagedObservableProduct>>>(results.Results);
            ToggleSelectedProducts(selectableSearchedProducts);
            return selectableSearchedProducts;
        }

        /// <summary>
        /// For each selected product, the first result with the same ProductDistributorId is marked
        /// Selected unless it is Disabled. The loop is one scan of the results per selected
        /// product. ProductsSelected is refreshed even when no row matched.
        /// </summary>
        void ToggleSelectedProducts(IEnumerable<SelectableData<MessagedObservableProduct>> selectableSearchedProducts)
        {
            if (_selectedProducts != null && _selectedProducts.Any())
            {
                foreach (MessagedObservableProduct product in _selectedProducts)
                {
                    SelectableData<MessagedObservableProduct> foundSelectedProduct = selectableSearchedProducts.FirstOrDefault(sp => sp.Data.ProductDistributorId == product.ProductDistributorId);

                    if (foundSelectedProduct != null && foundSelectedProduct.Status != CellStatus.Disabled)
                    {
                        foundSelectedProduct.Status = CellStatus.Selected;
                    }
                }
            }

            ProductsSelected = _selectedProducts != null && _selectedProducts.Any();
        }

        /// <summary>
        /// Resets every row that is not Disabled and drops the whole selection, including products
        /// picked in earlier searches.
        /// </summary>
        void Cancel()
        {
            foreach (SelectableData<MessagedObservableProduct> product in Products)
            {
                if (product.Status != CellStatus.Disabled)
                {
                    product.Status = CellStatus.Default;
                }
            }

            ProductsSelected = false;
            _selectedProducts = null;
        }

        /// <summary>
        /// Does nothing with an empty selection. When products came in through ConfigureView, it
        /// first tries to return to the selected-products page. If that pop fails, it falls through
        /// to the add-products route. That route messages an AddProductsViewModel already on the
        /// stack, or else navigates to a new one with the selection and project id.
        /// </summary>
        async Task CompleteProductsSelectionAsync()
        {
            if (_selectedProducts == null || !_selectedProducts.Any()) return;

            if (_productsAlreadySelected)
            {
                if (await NavigateToSelectedProductsPage()) return;
            }

            var productsAddedParameter = new ProductsAddedParameter { Products = _selectedProducts, ProductsAddedFromScan = false, ProjectId = _projectId };

            if (await _navigationService.PopToAsync<AddProductsViewModel>())
            {
                _messagingService.Send<ViewModelBase, ProductsAddedParameter>(this, "products_selected_for_add_product", productsAddedParameter);
            }
            else
            {
                var addProductParameter = new AddProductParameter { Products = _selectedProducts, ProjectId = _projectId };

                await _navigationService.NavigateToAsync<AddProductsViewModel, AddProductParameter>(addProductParameter, false);
            }
        }

        /// <summary>
        /// Adds the product with this id and finishes at once. If the id is not in Products, or the
        /// product is already selected, nothing is added and no navigation happens, though an empty
        /// selection list may still be created.
        /// </summary>
        async void AddProductFromCell(int productId)
        {
            SelectableData<MessagedObservableProduct> product = Products.FirstOrDefault(p => p.Data.ProductDistributorId == productId);

            if (_selectedProducts == null)
            {
                _selectedProducts = new List<MessagedObservableProduct>();
            }

            if (product != null && !_selectedProducts.Any(p => p.ProductDistributorId == product.Data.ProductDistributorId))
            {
                _selectedProducts.Add(product.Data);

                await CompleteProductsSelectionAsync();
            }
        }

        /// <summary>
        /// The message is sent before the pop, so it goes out whether or not the pop succeeds.
        /// Unlike the add-products route, this parameter carries no ProjectId.
        /// </summary>
        async Task<bool> NavigateToSelectedProductsPage()
        {
            var productsAddedParameter = new ProductsAddedParameter { Products = _selectedProducts, ProductsAddedFromScan = false };
            _messagingService.Send<ViewModelBase, ProductsAddedParameter>(this, "more_products_selected_for_add_product", productsAddedParameter);
            return await _navigationService.PopToAsync<SelectedProductsViewModel>();
        }

        /// <summary>
        /// The tapped row is not used; the same no-access alert is shown for every disabled row.
        /// </summary>
        async void DisabledProductSelected(ISelectableData obj)
        {
            await App.DisplayAlertAsync(Resources.Resources.NoAccess, Resources.Resources.YouHaveNoAccessToViewThisProject, Resources.Resources.Cancel);
        }

        void ProductsSelectionChanged(IList selectedItems)
        {
            // With no list from the view, only the flag is cleared; _selectedProducts keeps its
            // contents.
            if (selectedItems == null)
            {
                ProductsSelected = false;
                return;
            }

            var productsWhichWereInSelectionListAndNoLongerSelected = new List<MessagedObservableProduct>();

            // Products picked earlier that are not in the current result list (from an earlier
            // search, or passed in through ConfigureView) never show up in selectedItems. They are
            // collected here so that rebuilding the selection below does not drop them. The match
            // is by ProductDistributorId.
            if (_selectedProducts != null && Products != null && _selectedProducts.Any(sp => !Products.Any(p => p.Data.ProductDistributorId == sp.ProductDistributorId)))
            {
                productsWhichWereInSelectionListAndNoLongerSelected = _selectedProducts.Where(sp => !Products.Any(p => p.Data.ProductDistributorId == sp.ProductDistributorId)).ToList();
            }

            // Example: A was picked in an earlier search, and the current list shows B and C. When
            // the user ticks B, selectedItems is [B], A is restored below, and the selection
            // becomes [B, A].
            _selectedProducts =  selectedItems
                .OfType<SelectableData<MessagedObservableProduct>>()
                .Select(sd => sd.Data)
                .ToList();

            if (productsWhichWereInSelectionListAndNoLongerSelected.Any())
            {
                foreach (MessagedObservableProduct product in productsWhichWereInSelectionListAndNoLongerSelected)
                {
                    if (!_selectedProducts.Any(p => p.ProductDistributorId == product.ProductDistributorId))
                    {
                        _selectedProducts.Add(product);
                    }
                }
            }

            // True only when the rebuilt selection, including restored products, is non-empty.
            ProductsSelected = _selectedProducts.Any();
        }

        /// <summary>
        /// Clears the rows in place and restarts at page zero. Blank or whitespace search text
        /// leaves the list empty and sends no request.
        /// </summary>
        async Task SearchProductsAsync()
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

        #endregion
    }
}
