/*
 * Manages the list of products selected for adding. ConfigureView seeds a master list and a
 * project id, and the visible Products collection is rebuilt from that master list by search text
 * and deviation filters. Removing a product edits both lists, while the scan and search commands
 * open other pages that carry the master list. A received "more_products_selected_for_add_product"
 * message replaces the master list, but only after SubscribeForMessages has run. Adding all
 * products sends the master list in a "products_selected_for_add_product" message and then returns
 * to, or opens, the add-products page.
 */
using TortaTra.Mobile.PRO.Application.Interfaces.Filter;
using TortaTra.Mobile.PRO.Application.Interfaces.Messaging;
using TortaTra.Mobile.PRO.Application.Models.Enums;
using TortaTra.Mobile.PRO.Application.Models.Messaging;
using TortaTra.Mobile.PRO.Application.Models.MessagingParameters;
using TortaTra.Mobile.PRO.Application.Models.UserInterface;
using TortaTra.Mobile.PRO.Commands;
using TortaTra.Mobile.PRO.Entities;
using TortaTra.Mobile.PRO.Extensions;
using TortaTra.Mobile.PRO.NavigationParameters;
using TortaTra.Mobile.PRO.Services;
using TortaTra.Mobile.PRO.ViewModels.Base;
using TortaTra.Mobile.PRO.ViewModels.Interfaces;
using TortaTra.Mobile.PRO.ViewModels.Scan;
using PRO.NavigationParameters;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace TortaTra.Mobile.PRO.ViewModels.Products
{
    public class SelectedProductsViewModel : ViewModelBase, IParameterizedViewModel<SelectedProductsParameter>, IMessagingReceiver
    {
        private readonly INavigationService _navigationService;
        private readonly IMessagingService _messagingService;
        private readonly IFilterService _filterService;

        private IEnumerable<ProductDeviationFilterModel> _productFilters;
        private ObservableCollection<MessagedObservableProduct> _products;
        private string _searchText;
        private bool _isFloatingMenuVisible;

        /// <summary>
        /// This master list holds every selected product, and Products holds a filtered copy of it.
        /// Changes that must survive the next filter pass therefore go here.
        /// </summary>
        private IList<MessagedObservableProduct> _allProducts = new List<MessagedObservableProduct>();

        private int? _projectId;

        public ObservableCollection<MessagedObservableProduct> Products
        {
            get => _products;
            set => SetProperty(ref _products, value);
        }

        public string SearchText
        {
            get => _searchText;
            set
            {
                // The value is assigned only when it changes, so setting the same text again
                // raises no property change.
                if (_searchText != value) _ = SetProperty(ref _searchText, value);
            }
        }

        public bool IsFloatingMenuVisible
        {
            get => _isFloatingMenuVisible;
            set => SetProperty(ref _isFloatingMenuVisible, value);
        }

        public int? ProjectId
        {
            get => _projectId;
            set => SetProperty(ref _projectId, value);
        }
        public IEnumerable<ProductDeviationFilterModel> ProductFilters
        {
            get => _productFilters;
            set => SetProperty(ref _productFilters, value);
        }

        public override string PageTitle => Resources.Resources.AddProducts;

        /// <summary>
        /// Each read of a command property returns a new command instance.
        /// </summary>
        public ICommand SearchUpdateCommand
        {
            get { return new Command(SearchUpdate); }
        }

        public ICommand RemoveSelectedProductCommand
        {
            get { return new Command<int>(RemoveSelectedProduct); }
        }

        public ICommand CancelCommand
        {
            get { return new AsyncCommand(CancelAsync); }
        }

        public IAsyncCommand AddAllProductsCommand
        {
            get { return new AsyncCommand(AddAllProductsCommandAsync); }
        }

        public ICommand AddProductFromScanCommand
        {
            get { return new AsyncCommand(AddProductFromScanAsync); }
        }

        public ICommand AddProductFromSearchCommand
        {
            get { return new AsyncCommand(AddProductFromSearchAsync); }
        }

        public ICommand FilterItemsCommand
        {
            get { return new Command(FilterItems); }
        }

        public ICommand StartingToHideViewsCommand { get; set; }

        public ICommand StartingToShowViewsCommand { get; set; }

        public Guid ReceiverId { get; set; } = Guid.NewGuid();

        public SelectedProductsViewModel(INavigationService navigationService,
            IMessagingService messagingService,
            IFilterService filterService)
        {
            _navigationService = navigationService;
            _messagingService = messagingService;
            _filterService = filterService;

            StartingToHideViewsCommand = new Command(HideViews);
            StartingToShowViewsCommand = new Command(ShowViews);
        }

        private bool _viewsAreHidden;
        public bool ViewsAreHidden
        {
            get => _viewsAreHidden;
            set => SetProperty(ref _viewsAreHidden, value);
        }

        private void ShowViews() => ViewsAreHidden = false;

        private void HideViews() => ViewsAreHidden = true;

        public void ConfigureView(SelectedProductsParameter parameter)
        {
            // A null parameter throws. parameter.Products is copied into a new list here, so a
            // null Products throws at this point as well.
            if (parameter == null) throw new ArgumentNullException(nameof(parameter));

            _allProducts = parameter.Products.ToList();
            _projectId = parameter.ProjectId;
        }

        public override async void OnViewAppearing(object sender, EventArgs e)
        {
            await Task.Delay(10);
            IsBusy = true;

            try
            {
                // Together with the check in CreateProductFilters, defaults are requested only
                // when ProductFilters is null. A non-empty set returns early there, and an empty
                // non-null set never reaches that call.
                if (ProductFilters is null || ProductFilters.Any())
                {
                    CreateProductFilters();
                }

                // Products is created from the unfiltered master list only on the first
                // appearance. Later appearances keep the current filtered collection.
                if (Products is null) Products = new ObservableCollection<MessagedObservableProduct>(_allProducts);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// ProductsAddedToSelection is registered for messages sent under this key by a
        /// ViewModelBase sender, with this instance as the subscriber.
        /// </summary>
        public void SubscribeForMessages()
        {
            _messagingService.Subscribe<ViewModelBase, ProductsAddedParameter>(
                this,
                "more_products_selected_for_add_product",
                ProductsAddedToSelection);
        }

        private void SearchUpdate()
        {
            FilterVisibleProducts();
        }

        private void RemoveSelectedProduct(int productDistributorId)
        {
            // Only the first product with this distributor id is removed from each list. An id
            // that is missing from either list is ignored.
            var removedProduct = _allProducts.FirstOrDefault(p => p.ProductDistributorId == productDistributorId);

            if (removedProduct is not null) _ = _allProducts.Remove(removedProduct);

            var removeVisibleProduct = Products.FirstOrDefault(p => p.ProductDistributorId == productDistributorId);

            if (removeVisibleProduct is not null) this.Products.Remove(removeVisibleProduct);
        }

        private async Task CancelAsync()
        {
            await _navigationService.PopAsync();
        }

        private async Task AddAllProductsCommandAsync()
        {
            if (_allProducts is null || !_allProducts.Any()) return;

            var productsAddedParameter = new ProductsAddedParameter
            {
                Products = _allProducts,
                ProductsAddedFromScan = false
            };

            _messagingService.Send<ViewModelBase, ProductsAddedParameter>(
                this,
                "products_selected_for_add_product",
                productsAddedParameter);

            // When PopToAsync reports false, the add-products page is opened instead, with the
            // same master list as its parameter.
            if (!await _navigationService.PopToAsync<AddProductsViewModel>())
            {
                var addProductParameter = new AddProductParameter
                {
                    Products = _allProducts
                };

                await _navigationService.NavigateToAsync<AddProductsViewModel, AddProductParameter>(addProductParameter, false);
            }
        }

        private async Task AddProductFromScanAsync()
        {
            // The scan page receives the master list itself, the project id and the Add selection
            // mode.
            var scanParameter = new ScanParameter
            {
                SelectedProducts = _allProducts,
                ProductsSelectionMode = ProductsSelectionMode.Add,
                ProjectId = ProjectId
            };

            await _navigationService.NavigateToAsync<ScanViewModel, ScanParameter>(scanParameter, false);
        }

        private void ProductsAddedToSelection(ViewModelBase sender, ProductsAddedParameter productsAddedParameter)
        {
            // A null message parameter or a null product list throws.
            if (productsAddedParameter == null || productsAddedParameter.Products is null)
                throw new ArgumentNullException(nameof(productsAddedParameter));

            // Items that are not MessagedObservableProduct are dropped, and the result replaces
            // the master list. The visible list is then rebuilt with the current search text and
            // filters.
            _allProducts = productsAddedParameter.Products.OfType<MessagedObservableProduct>().ToList();

            SearchUpdate();
        }

        private async Task AddProductFromSearchAsync()
        {
            var searchParameter = new ProductSearchParameter
            {
                SelectedProducts = _allProducts,
                ProductsSelectionMode = ProductsSelectionMode.Add,
                ProjectId = ProjectId
            };

            await _navigationService.NavigateToAsync<ProductSearchViewModel, ProductSearchParameter>(searchParameter, false);
        }

        private void FilterItems()
        {
            FilterVisibleProducts();
        }

        private void FilterVisibleProducts()
        {
            if (_allProducts is null) return;

            // Search text is applied first, then the deviation filters. The result becomes a new
            // collection rather than an edit of the old one, so Products raises a property change.
            var results = _allProducts
                .FilterBySearchText(SearchText)
                .FilterByDeviations(ProductFilters);

            Products = new ObservableCollection<MessagedObservableProduct>(results);
        }

        private bool GetTrulyItems(bool? item) =>item is null || item != false ? true: false;

        private void CreateProductFilters()
        {
            if (ProductFilters is not null && ProductFilters.Any()) return;

            // The defaults come from the filter service. FilterVisibleProducts reads this property
            // when it narrows the list.
            ProductFilters = _filterService.GetDefaultProductDeviationFilters();
        }
    }
}
