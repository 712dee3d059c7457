/*
 * Shows the signed-in user's favourite products and keeps them in step with favourite add and
 * remove messages. On first appearance it loads every favourite in one call, maps them into the
 * master list _allProducts, and sets up the default deviation filters; later appearances reuse
 * that list. The search and filter commands rebuild VisibleProducts from the master list as a new
 * collection. After SubscribeForMessages, incoming messages add or remove master-list entries by
 * ProductDistributorId, then refilter and update the empty-state flag.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using TortaTra.Mobile.PRO.Application.Interfaces.Filter;
using Xamarin.Forms;
using TortaTra.Mobile.PRO.Services;
using System.Windows.Input;
using TortaTra.Mobile.PRO.ViewModels.Base;
using TortaTra.Mobile.PRO.Application.Interfaces.Settings;
using TortaTra.Mobile.PRO.Business.Interfaces.Services;
using TortaTra.Mobile.PRO.Extensions;
using TortaTra.Mobile.PRO.Application.Models.Messaging;
using TortaTra.Mobile.PRO.Application.Models.UserInterface;
using TortaTra.Mobile.PRO.Application.Models.Message;
using TortaTra.Mobile.PRO.Application.Interfaces.Product;
using TortaTra.Mobile.PRO.Application.Interfaces.Messaging;
using TortaTra.Mobile.PRO.Entities;
using TortaTra.Mobile.PRO.Commands;
// Business.Interfaces.Services has an IProductService too; the favourite messages come from the application one.
using IProductService = TortaTra.Mobile.PRO.Application.Interfaces.Product.IProductService;

namespace TortaTra.Mobile.PRO.ViewModels.Favorites
{
    public class FavoriteProductsViewModel : ViewModelBase, IMessagingReceiver
    {
        private ObservableCollection<MessagedObservableProduct> _visibleProducts;
        private IEnumerable<ProductDeviationFilterModel> _productFilters;

        /// <summary>
        /// The favorites service.
        /// </summary>
        private readonly IFavoritesService _favoritesService;

        /// <summary>
        /// The app settings service.
        /// </summary>
        private readonly IAppSettingsService _appSettingsService;

        /// <summary>
        /// The navigation service.
        /// </summary>
        private readonly INavigationService _navigationService;

        private readonly IMessagingService _messagingService;

        private readonly IFilterService _filterService;

        private string _searchText;
        private bool _noFavoriteProductsAvailable;
        /// <summary>
        /// Master list of every loaded favourite, null until the first load succeeds;
        /// VisibleProducts is always built from it, never edited directly.
        /// </summary>
        private IList<MessagedObservableProduct> _allProducts;

        public override string PageTitle => Resources.Resources.Favorites;

        public override AppIcon? PageIcon => AppIcon.FAVORITE;

        public ObservableCollection<MessagedObservableProduct> VisibleProducts
        {
            get { return _visibleProducts; }
            set { SetProperty(ref _visibleProducts, value); }
        }

        public bool NoFavoriteProductsAvailable
        {
            get { return _noFavoriteProductsAvailable; }
            set { SetProperty(ref _noFavoriteProductsAvailable, value); }
        }

        public string SearchText
        {
            get { return _searchText; }
            // Setting the text only raises the change; the list is refiltered when SearchCommand
            // runs.
            set { SetProperty(ref _searchText, value); }
        }

        public IEnumerable<ProductDeviationFilterModel> ProductFilters
        {
            get { return _productFilters; }
            set { SetProperty(ref _productFilters, value); }
        }

        public ICommand FilterItemsCommand { get; set; }

        public ICommand SearchCommand { get; set; }

        /// <summary>
        /// A new Guid per instance, giving each receiver its own identity for the messaging
        /// service.
        /// </summary>
        public Guid ReceiverId { get; set; } = Guid.NewGuid();

        /// <summary>
        /// Initializes a new instance of the <see cref="FavoriteProductsViewModel"/> class.
        /// </summary>
        /// <param name="favoritesService">The favorites service.</param>
        /// <param name="appSettingsService">The app settings service.</param>
        /// <param name="navigationService">The navigation service.</param>
        public FavoriteProductsViewModel(
            IFavoritesService favoritesService,
            IAppSettingsService appSettingsService,
            INavigationService navigationService,
            IMessagingService messagingService,
            IFilterService filterService)
        {
            _favoritesService = favoritesService;
            _appSettingsService = appSettingsService;
            _navigationService = navigationService;
            _messagingService = messagingService;
            _filterService = filterService;

            FilterItemsCommand = new AsyncCommand(FilterVisibleProductsAsync);
            SearchCommand = new AsyncCommand(FilterVisibleProductsAsync);

            // Busy from construction, so the indicator shows until the first appearance either
            // loads the list or finds it already loaded.
            IsBusy = true;
        }

        public override async void OnViewAppearing(object sender, EventArgs e)
        {
            // If we already have products then don't reload us from the repo.
            if (_allProducts != null && _allProducts.Any())
            {
                // The cached path must clear the flag itself, because the constructor set it and
                // no load will.
                IsBusy = false;
                return;
            }

            try
            {
                await LoadProductsAsync();
            }
            catch (Exception)
            {
                // No product is loaded, so the next appearance tries again.
            }

            // Runs even when loading failed, and keeps filters that already exist.
            CreateProductFilters();
        }

        /// <summary>
        /// Subscribes for required messages.
        /// </summary>
        public void SubscribeForMessages()
        {
            // The string keys must equal the ones the sending product service uses, or the
            // handlers never fire.
            _messagingService.Subscribe<IProductService, FavoriteProductAddMessage>(this, "product_added_as_favorite", AddProductAsFavorite);
            _messagingService.Subscribe<IProductService, FavoriteProductRemoveMessage>(this, "product_removed_as_favorite", RemoveProductAsFavorite);
        }

        private async void AddProductAsFavorite(IProductService service, FavoriteProductAddMessage message)
        {
            // A product already present, matched by ProductDistributorId, is ignored, so a
            // repeated message adds no duplicate.
            if (_allProducts.Any(p => p.ProductDistributorId == message.Product.ProductDistributorId))
            {
                return;
            }

            // The static AutoMapper mapping turns the message's product into the observable type
            // held in the list.
            var addedProduct = global::AutoMapper.Mapper.Map<MessagedObservableProduct>(message.Product);

            _allProducts.Add(addedProduct);

            // The added product shows only if it matches the current search text and deviation
            // filters.
            await FilterVisibleProductsAsync();

            ShowMessageForNoProducts();
        }

        private async void RemoveProductAsFavorite(IProductService service, FavoriteProductRemoveMessage message)
        {
            if (!_allProducts.Any(p => p.ProductDistributorId == message.Product.ProductDistributorId))
            {
                return;
            }

            // Only the first entry with that ProductDistributorId is removed.
            var item = _allProducts.FirstOrDefault(p => p.ProductDistributorId == message.Product.ProductDistributorId);

            _allProducts.Remove(item);

            await FilterVisibleProductsAsync();

            ShowMessageForNoProducts();
        }

        private async Task LoadProductsAsync()
        {
            try
            {
                IsBusy = true;

                // Get access token
                var accessToken = _appSettingsService.GetAccessToken();
                var currentUserUniqueId = _appSettingsService.GetCurrentUserUniqueId();

                // Load all favorite products
                var allFavorites = await _favoritesService.GetAllFavoriteProductsAsync(currentUserUniqueId, accessToken);

                var allFavoriteVisibleProducts = global::AutoMapper.Mapper.Map<List<MessagedObservableProduct>>(allFavorites);

                // A list this view model owns, so later adds and removes from messages change it
                // in place.
                _allProducts = new List<MessagedObservableProduct>(allFavoriteVisibleProducts);

                // The first view shows all favourites unfiltered, whatever search text or filters
                // are set.
                VisibleProducts = new ObservableCollection<MessagedObservableProduct>(_allProducts);

                ShowMessageForNoProducts();
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Filters the visible products asynchronously.
        /// </summary>
        /// <returns>A <see cref="Task"/> object.</returns>
        private async Task FilterVisibleProductsAsync()
        {
            if (_allProducts == null)
            {
                return;
            }

            // Yields briefly to the caller before the filtering work runs.
            await Task.Delay(10);

            // Search text is applied first, then the deviation filters, for example 12 favourites,
            // 5 matching the text, 2 of those passing the filters, giving 2 visible.
            var filteredProducts = _allProducts
                .FilterBySearchText(SearchText)
                .FilterByDeviations(ProductFilters);

            // A new collection replaces the old one, so the view rebinds rather than getting
            // per-item changes.
            VisibleProducts = new ObservableCollection<MessagedObservableProduct>(filteredProducts);
        }

        private void CreateProductFilters()
        {
            // Filters the user has already adjusted survive later appearances instead of being
            // reset to defaults.
            if (ProductFilters != null && ProductFilters.Any())
            {
                return;
            }

            ProductFilters = _filterService.GetDefaultProductDeviationFilters();
        }

        private void ShowMessageForNoProducts()
        {
            // Reflects the master list, not the visible one, so a search with no matches does not
            // show the no-favourites message.
            NoFavoriteProductsAvailable = !_allProducts.Any();
        }
    }
}
