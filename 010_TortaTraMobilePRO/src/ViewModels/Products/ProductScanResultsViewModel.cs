/*
 * Shows products handed over through navigation and lets the user run a text search with paged
 * loading. The view stays busy from construction until ConfigureView maps the passed products. A
 * search clears the list, resets the page index to zero and fetches the first page of up to 30
 * results. Reaching the last shown item asks for the next page, which is appended only while the
 * previous response reported more. Every fetch goes through SearchProductsForCurrentIndex, which
 * reads _currentIndex and SearchText and sets _hasNextPage.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using AutoMapper;
using TortaTra.Mobile.PRO.Application.Interfaces.Settings;
using TortaTra.Mobile.PRO.Application.Models.UserInterface;
using TortaTra.Mobile.PRO.Business.Interfaces.Services;
using TortaTra.Mobile.PRO.Business.Models;
using TortaTra.Mobile.PRO.Commands;
using TortaTra.Mobile.PRO.Entities;
using TortaTra.Mobile.PRO.NavigationParameters;
using TortaTra.Mobile.PRO.ViewModels.Base;
using TortaTra.Mobile.PRO.ViewModels.Interfaces;
using TortaTra.Mobile.PRO.Views.Products;
using Xamarin.Forms;
using Command = Xamarin.Forms.Command;

namespace TortaTra.Mobile.PRO.ViewModels.Products
{
    public class ProductScanResultsViewModel : ViewModelBase, IParameterizedViewModel<ProductScanResultsParameter>
    {
        #region Private Fields

        private string _searchTextArg;
        /// <summary>
        /// Page index sent with each search: 0 for a new search, raised by one before each further
        /// page.
        /// </summary>
        private int _currentIndex;
        /// <summary>
        /// True only after a response that had results and reported more; it is cleared before
        /// every request.
        /// </summary>
        private bool _hasNextPage;
        private bool _noProductsAvailable;
        private string _searchText;
        private readonly IProductService _productService;
        private readonly IAppSettingsService _appSettingsService;
        /// <summary>
        /// Its token goes into every search call; the public property allows the source to be
        /// replaced.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();

        #endregion

        #region Public Properties

        public override AppIcon? PageIcon => AppIcon.Back;

        public override bool RequiresAuthentication => false;

        public override string PageTitle => Resources.Resources.SelectProducts;

        public override string BackButtonTitle => Resources.Resources.Back;

        private ObservableCollection<MessagedObservableProduct> _products;

        public ObservableCollection<MessagedObservableProduct> Products
        {
            get { return _products; }
            set { SetProperty(ref _products, value); }
        }

        public bool NoProductsAvailable
        {
            get { return _noProductsAvailable; }
            set { SetProperty(ref _noProductsAvailable, value); }
        }

        public string SearchText
        {
            get { return _searchText; }
            set
            {
                if (_searchText != value)
                {
                    SetProperty(ref _searchText, value);
                }
            }
        }

        public CancellationTokenSource CancellationTokenSource
        {
            get { return _cancellationTokenSource; }
            set { SetProperty(ref _cancellationTokenSource, value); }
        }

        private bool _isLoadingMore;

        public bool IsLoadingMore
        {
            get { return _isLoadingMore; }
            set { SetProperty(ref _isLoadingMore, value); }
        }

        public IAsyncCommand SearchAsyncCommand => new AsyncCommand(SearchProductsAsync);

        public ICommand PageDownCommand => new Command<MessagedObservableProduct>(LoadNextPage);

        #endregion

        public ProductScanResultsViewModel(
            IAppSettingsService appSettingsService,
            IProductService productService)
        {
            _productService = productService;
            _appSettingsService = appSettingsService;

            // Busy from construction until ConfigureView has filled Products.
            IsBusy = true;
        }

        public void ConfigureView(ProductScanResultsParameter productSearchResultsParameter)
        {
            // Maps the passed entities to MessagedObservableProduct with AutoMapper's static
            // Mapper, then replaces the whole collection.
            var products = Mapper.Map<List<MessagedObservableProduct>>(productSearchResultsParameter.Products);
            Products = new ObservableCollection<MessagedObservableProduct>(products);
            IsBusy = false;
        }

        public override void OnViewAppearing(object sender, EventArgs e)
        {
            // _searchTextArg is only applied when set, so typed search text is kept when the view
            // appears again.
            if (_searchTextArg != null)
            {
                SearchText = _searchTextArg;
            }
        }

        /// <summary>
        /// Runs for any item but loads only when the item matches the last listed item by
        /// ProductDistributorId and more pages exist. Example: with 30 items shown and HasMore
        /// true, passing the 30th raises _currentIndex from 0 to 1 and appends the next page;
        /// passing the 29th does nothing.
        /// </summary>
        public async void LoadNextPage(MessagedObservableProduct item)
        {
            if (Products == null || item == null || !_hasNextPage)
                return;

            var lastItem = Products.LastOrDefault();
            if (lastItem != null && lastItem.ProductDistributorId == item.ProductDistributorId)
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

        private async Task LoadMoreProductsAsync()
        {
            IsLoadingMore = true;
            try
            {
                var searchResults = await SearchProductsForCurrentIndex();

                // A new collection is built from the old and new items and assigned through the
                // Products setter, instead of adding the items one by one.
                var oldProducts = Products.ToList();

                oldProducts.AddRange(searchResults);

                Products = new ObservableCollection<MessagedObservableProduct>(oldProducts);

                NoProductsAvailable = !Products.Any();
            }
            finally
            {
                IsLoadingMore = false;
            }
        }

        /// <summary>
        /// Replaces the list with the current page instead of appending, and uses IsBusy where
        /// paging uses IsLoadingMore.
        /// </summary>
        private async Task LoadProductsAsync()
        {
            IsBusy = true;

            try
            {
                var searchResults = await SearchProductsForCurrentIndex();

                Products = new ObservableCollection<MessagedObservableProduct>(searchResults);

                NoProductsAvailable = !Products.Any();
            }
            finally
            {
                IsBusy = false;
            }
        }

        private async Task<IList<MessagedObservableProduct>> SearchProductsForCurrentIndex()
        {
            // Cleared first, so an empty result, a null result or an exception from the service
            // leaves paging stopped.
            _hasNextPage = false;

            var accessToken = _appSettingsService.GetAccessToken();
            var currentUserUniqueId = _appSettingsService.GetCurrentUserUniqueId();
            // Page size is fixed at 30, and the user id and access token are read from app
            // settings on each call.
            var searchResult = await _productService.SearchProductsAsync(SearchText,
                                                _currentIndex,
                                                30,
                                                true,
                                                currentUserUniqueId,
                                                accessToken,
                                                cancellationToken: CancellationTokenSource.Token);

            if (searchResult?.Results == null || !searchResult.Results.Any())
            {
                return new List<MessagedObservableProduct>();
            }

            // Only reached when there were results, so an empty page never turns paging back on.
            _hasNextPage = searchResult.HasMore;

            return Mapper.Map<List<MessagedObservableProduct>>(searchResult.Results);
        }

        /// <summary>
        /// Starts a fresh search by emptying the list and setting the index back to 0. Blank or
        /// whitespace text stops after the clear, so the list stays empty and NoProductsAvailable
        /// keeps its earlier value.
        /// </summary>
        private async Task SearchProductsAsync()
        {
            if (Products == null)
            {
                Products = new ObservableCollection<MessagedObservableProduct>();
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
