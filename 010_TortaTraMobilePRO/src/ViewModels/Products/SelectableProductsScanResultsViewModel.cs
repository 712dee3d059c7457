/*
 * Shows the products from a scan result so the user can pick some, and hands the picks to the
 * add-products flow. ConfigureView seeds the list and any earlier selection. As the view scrolls,
 * LoadNextPage fetches more pages through SearchProductsForCurrentIndex and adds them to the end.
 * Selection events from the view rebuild _selectedProducts. CompleteProductsSelectionAsync sends
 * that selection either back to SelectedProductsViewModel or on to AddProductsViewModel, using
 * messages and navigation.
 */
using System.Collections;
using System.Collections.Generic;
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
using TortaTra.Mobile.PRO.Business.Models;
using TortaTra.Mobile.PRO.Commands;
using TortaTra.Mobile.PRO.Entities;
using TortaTra.Mobile.PRO.NavigationParameters;
using TortaTra.Mobile.PRO.Resources;
using TortaTra.Mobile.PRO.Services;
using TortaTra.Mobile.PRO.ViewModels.Base;
using TortaTra.Mobile.PRO.ViewModels.Interfaces;
using Xamarin.Forms;
using System;
using System.Collections.ObjectModel;

namespace TortaTra.Mobile.PRO.ViewModels.Products
{
    public class SelectableProductsScanResultsViewModel : ViewModelBase, IParameterizedViewModel<SelectableProductsScanResultsParameter>
    {
        #region Fields

        /// <summary>
        /// The working selection, shared by the selection handler, the page toggling, Cancel and
        /// completion; null or empty means nothing is chosen.
        /// </summary>
        private IList<MessagedObservableProduct> _selectedProducts;
        private string _searchTextArg;
        /// <summary>
        /// Page index passed to the search; it rises by one before each further page is requested
        /// and is never reset here.
        /// </summary>
        private int _currentIndex;
        /// <summary>
        /// Cleared at the start of every search and set from HasMore only when a page returns
        /// results, so an empty, null or throwing search stops further paging.
        /// </summary>
        private bool _hasNextPage;
        /// <summary>
        /// Captured once in ConfigureView; it decides whether completion first tries to return to
        /// the selected-products page.
        /// </summary>
        private bool _productsAlreadySelected;
        private bool _noProductsAvailable;
        private string _searchText;
        private bool _productsSelected;
        private int? _projectId;
        private readonly IProductService _productService;
        private readonly IAppSettingsService _appSettingsService;
        private readonly INavigationService _navigationService;
        private readonly IMessagingService _messagingService;
        /// <summary>
        /// The token of this source is passed to every product search.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();
        private ObservableCollection<SelectableData<MessagedObservableProduct>> _products;
        private bool _isLoadingMore;

        #endregion

        #region Properties

        public override AppIcon? PageIcon => AppIcon.BackArrow;

        public override string PageTitle => Resources.Resources.SelectProducts;

        public override string BackButtonTitle => Resources.Resources.Back;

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

        /// <summary>
        /// Each read of these command properties builds a new command instance.
        /// </summary>
        public ICommand CancelCommand => new Command(Cancel);

        public IAsyncCommand CompleteProductsSelectionCommand => new AsyncCommand(CompleteProductsSelectionAsync);

        public ICommand ProductsSelectedCommand => new Command<IList>(ProductsSelectionChanged);

        public ICommand DisabledProductSelectedCommand => new Command<ISelectableData>(DisabledProductSelected);

        public ICommand PageDownCommand => new Command<SelectableData<MessagedObservableProduct>>(LoadNextPage);

        public ICommand AddProductFromCellCommand => new Command<int>(AddProductFromCell);

        #endregion

        #region Constructor

        public SelectableProductsScanResultsViewModel(IAppSettingsService appSettingsService, IProductService productService, INavigationService navigationService, IMessagingService messagingService)
        {
            _productService = productService;
            _appSettingsService = appSettingsService;
            _navigationService = navigationService;
            _messagingService = messagingService;

            // Stays busy until ConfigureView has mapped the initial products.
            IsBusy = true;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Must run before the paging and selection handlers do anything useful: until then
        /// Products is null and LoadNextPage returns early.
        /// </summary>
        public void ConfigureView(SelectableProductsScanResultsParameter selectableProductSearchResultsParameter)
        {
            if (selectableProductSearchResultsParameter.SelectedProducts != null)
            {
                // Only items that are MessagedObservableProduct are kept; anything else in the
                // incoming selection is dropped.
                _selectedProducts = selectableProductSearchResultsParameter.SelectedProducts.OfType<MessagedObservableProduct>().ToList();
            }

            // True only when at least one earlier product survived the type filter above.
            _productsAlreadySelected = _selectedProducts != null && _selectedProducts.Any();
            ProjectId = selectableProductSearchResultsParameter.ProjectId;

            var products = Mapper.Map<List<SelectableData<MessagedObservableProduct>>>(selectableProductSearchResultsParameter.Products);

            Products = new ObservableCollection<SelectableData<MessagedObservableProduct>>(products);

            IsBusy = false;
        }

        public Guid ReceiverId { get; set; } = Guid.NewGuid();

        public override void OnViewAppearing(object sender, EventArgs e)
        {
            // The search text used by every later page request comes from _searchTextArg at each
            // appearance.
            SearchText = _searchTextArg;
        }

        /// <summary>
        /// The view calls this for items it reports through PageDownCommand. A page loads only when
        /// the reported item has the same ProductDistributorId as the current last item and another
        /// page exists. For example, with 30 items shown and item 30 reported, _currentIndex goes
        /// from 0 to 1 and page 1 is appended.
        /// </summary>
        public async void LoadNextPage(SelectableData<MessagedObservableProduct> item)
        {
            if (Products == null || item?.Data == null)
            {
                return;
            }

            if (_hasNextPage)
            {
                var lastItem = Products.LastOrDefault();

                if (lastItem != null && lastItem.Data.ProductDistributorId == item.Data.ProductDistributorId)
                {
                    // The increment is not undone when the load fails; paging simply stops because
                    // _hasNextPage was cleared.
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
        }

        /// <summary>
        /// Copies the current items, appends the new page and assigns a fresh collection, so the
        /// view rebinds to the whole list rather than getting add notifications.
        /// </summary>
        private async Task LoadMoreProductsAsync()
        {
            IsLoadingMore = true;
            try
            {
                var searchedProducts = await SearchProductsForCurrentIndex();
                var mutableProducts = Products.ToList();
                mutableProducts.AddRange(searchedProducts);
                Products = new ObservableCollection<SelectableData<MessagedObservableProduct>>(mutableProducts);
                // Stays false while earlier items remain, even if the new page was empty.
                NoProductsAvailable = !Products.Any();
            }
            finally
            {
                IsLoadingMore = false;
            }
        }

        /// <summary>
        /// Replaces the list with the page at the current index, showing the full busy state
        /// instead of the load-more indicator.
        /// </summary>
        private async Task LoadProductsAsync()
        {
            IsBusy = true;
            try
            {
                var searchedProducts = await SearchProductsForCurrentIndex();
                Products = new ObservableCollection<SelectableData<MessagedObservableProduct>>(searchedProducts);
                NoProductsAvailable = !Products.Any();
            }
            finally
            {
                IsBusy = false;
            }
        }

        private async Task<IList<SelectableData<MessagedObservableProduct>>> SearchProductsForCurrentIndex()
        {
            // Cleared before the await so an exception leaves paging switched off.
            _hasNextPage = false;
            var accessToken = _appSettingsService.GetAccessToken();
            Guid currentUserUniqueId = _appSettingsService.GetCurrentUserUniqueId();
            // Pages hold 30 items; ProjectId narrows the search when set.
            var searchResult = await _productService.SearchProductsAsync(SearchText, _currentIndex, 30, true, currentUserUniqueId, accessToken, ProjectId, CancellationTokenSource.Token, true);

            // A null result, null Results or an empty page all yield an empty list and leave
            // _hasNextPage false.
            if (searchResult?.Results == null || !searchResult.Results.Any())
            {
                return new List<SelectableData<MessagedObservableProduct>>();
            }

            _hasNextPage = searchResult.HasMore;

            var products = Mapper.Map<List<SelectableData<MessagedObservableProduct>>>(searchResult.Results);
            ToggleSelectedProducts(products);

            return products;
        }

        /// <summary>
        /// Marks each searched product whose ProductDistributorId matches a selected product as
        /// Selected, leaving Disabled cells untouched. ProductsSelected reflects whether any
        /// selection exists, even when nothing on this page matched.
        /// </summary>
        private void ToggleSelectedProducts(IEnumerable<SelectableData<MessagedObservableProduct>> selectableSearchedProducts)
        {
            if (_selectedProducts != null && _selectedProducts.Any())
            {
                foreach (var product in _selectedProducts)
                {
                    var foundProduct = selectableSearchedProducts.FirstOrDefault(sp => sp.Data.ProductDistributorId == product.ProductDistributorId);

                    if (foundProduct != null && foundProduct.Status != CellStatus.Disabled)
                    {
                        foundProduct.Status = CellStatus.Selected;
                    }
                }
            }

            ProductsSelected = _selectedProducts != null && _selectedProducts.Any();
        }

        /// <summary>
        /// Resets every enabled cell to Normal and discards the whole selection, including picks
        /// that are no longer in the list.
        /// </summary>
        private void Cancel()
        {
            foreach (var selectableProdcut in Products)
            {
                if (selectableProdcut.Status != CellStatus.Disabled)
                {
                    selectableProdcut.Status = CellStatus.Normal;
                }
            }

            ProductsSelected = false;
            _selectedProducts = null;
        }

        /// <summary>
        /// Does nothing without a selection. When products were already selected on entry, it first
        /// tries to pop back to the selected-products page and stops if that works. Otherwise it
        /// pops to an AddProductsViewModel on the stack and messages it, or navigates to a new one
        /// that carries the selection as a parameter.
        /// </summary>
        private async Task CompleteProductsSelectionAsync()
        {
            if (_selectedProducts == null || !_selectedProducts.Any())
            {
                return;
            }

            if (_productsAlreadySelected)
            {
                var navigateToSelectedProductsPage = await NavigateToSelectedProductsPage();

                if (navigateToSelectedProductsPage)
                {
                    return;
                }
            }

            var productsAddedParameter = new ProductsAddedParameter
            {
                Products = _selectedProducts, ProductsAddedFromScan = false,
                ProjectId = _projectId
            };

            var popped = await _navigationService.PopToAsync<AddProductsViewModel>();

            if (popped)
            {
                // Sent only after a successful pop; when the pop fails, the selection travels in
                // the navigation parameter instead.
                _messagingService.Send<ViewModelBase, ProductsAddedParameter>(this, "products_selected_for_add_product", productsAddedParameter);
            }
            else
            {
                var addProductParameter = new AddProductParameter {Products = _selectedProducts, ProjectId =_projectId};
                await _navigationService.NavigateToAsync<AddProductsViewModel, AddProductParameter>(addProductParameter, false);
            }
        }

        /// <summary>
        /// Adds the tapped product to the selection and completes at once. If the id is not in the
        /// list or is already selected, nothing happens, including no navigation.
        /// </summary>
        private async void AddProductFromCell(int productId)
        {
            var product = Products.FirstOrDefault(p => p.Data.ProductDistributorId == productId);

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

        private async Task<bool> NavigateToSelectedProductsPage()
        {
            // This parameter carries no ProjectId, unlike the one built in
            // CompleteProductsSelectionAsync.
            var productsAddedParameter = new ProductsAddedParameter {Products = _selectedProducts, ProductsAddedFromScan = false};

            // The message goes out before the pop, so it is sent even when the pop fails and
            // completion falls through to the add-products route.
            _messagingService.Send<ViewModelBase, ProductsAddedParameter>(this, "more_products_selected_for_add_product", productsAddedParameter);

            return await _navigationService.PopToAsync<SelectedProductsViewModel>();
        }

        /// <summary>
        /// The tapped item is ignored; every disabled cell shows the same no-access alert.
        /// </summary>
        private async void DisabledProductSelected(ISelectableData obj)
        {
            await App.DisplayAlertAsync(
                Resources.Resources.NoAccess, Resources.Resources.YouHaveNoAccessToViewThisProject, Resources.Resources.Cancel);
        }

        /// <summary>
        /// selectedItems is the view's whole current selection. Earlier picks whose Data object is
        /// not in Products cannot be reported by the view, so they are carried over unless the new
        /// selection already has the same ProductDistributorId. Example: selection {A,B}, list
        /// shows B and C, view reports {C}: A is kept, giving {C,A}, and B is dropped as
        /// deselected.
        /// </summary>
        private void ProductsSelectionChanged(IList selectedItems)
        {
            // A null list clears the flag but leaves _selectedProducts as it was.
            if (selectedItems == null)
            {
                ProductsSelected = false;
                return;
            }

            var productsToRemove = new List<MessagedObservableProduct>();

            if (_selectedProducts != null &&
                Products != null &&
                _selectedProducts.Any(sp => !Products.Any(p => p.Data == sp)))
            {

                // Data is compared by reference here, but duplicates are checked by
                // ProductDistributorId below.
                productsToRemove = _selectedProducts.Where(sp => !Products.Any(
                    p => p.Data == sp)).ToList();
            }
            _selectedProducts = selectedItems.OfType<SelectableData<MessagedObservableProduct>>().Select(sd => sd.Data).ToList();

            if (productsToRemove.Any())
            {
                foreach (var product in productsToRemove)
                {
                    if (!_selectedProducts.Any(p=>p.ProductDistributorId==product.ProductDistributorId))
                    {
                        _selectedProducts.Add(product);
                    }
                }

            }

            ProductsSelected = _selectedProducts.Any();
        }

        #endregion
    }
}
