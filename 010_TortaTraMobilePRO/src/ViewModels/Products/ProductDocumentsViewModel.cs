/*
 * Shows a product's documents. ConfigureView stores the product from the navigation parameter.
 * OnViewAppearing then fetches that product's documents once, by ProductDistributorId, and keeps
 * the full result in _allDocuments. The sort and search commands rebuild Documents from that full
 * list. The last search text and the last sort option are kept in fields, so each refresh applies
 * both together. ConfigureView must run before the view appears, because the fetch reads Product.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using TortaTra.Mobile.PRO.Application.Interfaces.Filter;
using TortaTra.Mobile.PRO.Application.Models.UserInterface;
using TortaTra.Mobile.PRO.Business.Interfaces.Services;
using TortaTra.Mobile.PRO.Business.Models;
using TortaTra.Mobile.PRO.Commands;
using TortaTra.Mobile.PRO.Entities;
using TortaTra.Mobile.PRO.Extensions;
using TortaTra.Mobile.PRO.NavigationParameters;
using TortaTra.Mobile.PRO.ViewModels.Base;
using TortaTra.Mobile.PRO.ViewModels.Interfaces;
using Xamarin.Forms;

namespace TortaTra.Mobile.PRO.ViewModels.Products
{
    /// <summary>
    /// Navigation passes a ProductDetailsParameter to this view model through ConfigureView.
    /// </summary>
    public class ProductDocumentsViewModel : ViewModelBase, IParameterizedViewModel<ProductDetailsParameter>
    {
        private readonly IProductService _productService;
        private readonly IFilterService _filterService;

        private IEnumerable<SortingFilterModel> _sortingOptions;
        /// <summary>
        /// Kept between commands, so a new search reapplies the last chosen sort, and a new sort
        /// reapplies the last search.
        /// </summary>
        private SortingFilterModel _currentSortingOption;
        private string _currentSearchText;

        private ObservableCollection<Document> _documents;
        /// <summary>
        /// Holds the unfiltered fetch result. Every refresh starts from this list rather than from
        /// Documents, so widening a search brings back items that an earlier, narrower search hid.
        /// </summary>
        private IEnumerable<Document> _allDocuments;

        private bool _noDocumentsAvailable;
        private bool _noSearchResultsMatched;

        private MessagedObservableProduct _product;

        public ObservableCollection<Document> Documents
        {
            get { return _documents; }
            set { SetProperty(ref _documents, value); }
        }

        public MessagedObservableProduct Product
        {
            get { return _product; }
            set { SetProperty(ref _product, value); }
        }

        public bool NoDocumentsAvailable
        {
            get { return _noDocumentsAvailable; }
            set { SetProperty(ref _noDocumentsAvailable, value); }
        }

        public bool NoSearchResultsMatched
        {
            get { return _noSearchResultsMatched; }
            set { SetProperty(ref _noSearchResultsMatched, value); }
        }

        public IEnumerable<SortingFilterModel> SortingOptions
        {
            get { return _sortingOptions; }
            set { SetProperty(ref _sortingOptions, value); }
        }

        /// <summary>
        /// Lets the view mark work it starts itself as busy; EndedOperationCommand clears the flag
        /// again.
        /// </summary>
        public ICommand StartingOperationCommand =>
            new Command(() =>
            {
                IsBusy = true;
            });

        public ICommand EndedOperationCommand =>
            new Command(() =>
            {
                IsBusy = false;
            });

        public ICommand SortingOptionChangedCommand =>
            new AsyncCommand(SortDocumentsAsync);

        public ICommand SearchChangedCommand =>
            new AsyncCommand<string>(SearchDocumentsAsync);

        public override string PageTitle => Resources.Resources.Documents;
        public override bool RequiresAuthentication => false;

        public ProductDocumentsViewModel(IProductService productService, IFilterService filterService)
        {
            _productService = productService;
            _filterService = filterService;

            // The view model is busy from construction, so the page shows a loading state before
            // OnViewAppearing begins the fetch.
            IsBusy = true;
        }

        public void ConfigureView(ProductDetailsParameter productDetails)
        {
            Product = productDetails.Product;
        }

        /// <summary>
        /// async void because it is an event handler; an exception from the fetch is caught
        /// here, and IsBusy is reset.
        /// </summary>
        public override async void OnViewAppearing(object sender, EventArgs e)
        {
            // Documents is only set after a successful fetch, so returning to the page skips a
            // second fetch and just clears the busy flag left from construction.
            if (Documents != null)
            {
                IsBusy = false;

                return;
            }

            IsBusy = true;

            try
            {
                _allDocuments = await _productService.GetProductDocumentsAsync(Product.ProductDistributorId);

                // An empty result still gets an empty collection rather than null, so later
                // appearances also skip the fetch.
                if (!_allDocuments.Any())
                {
                    NoDocumentsAvailable = true;
                    Documents = new ObservableCollection<Document>();
                }
                else
                {
                    Documents = new ObservableCollection<Document>(_allDocuments);
                }

                CreateSortingOptions();
            }
            catch (Exception)
            {
                // Documents stays null, so the next appearance tries the fetch again.
            }
            finally
            {
                IsBusy = false;
            }
        }

        private void CreateSortingOptions()
        {
            // Options are fetched only once. An existing non-empty list is kept, along with
            // whichever option currently has IsSelected set.
            if (SortingOptions != null && SortingOptions.Any()) return;

            SortingOptions = _filterService.GetDocumentSortingFilters();
        }

        private async Task SortDocumentsAsync()
        {
            // Takes the option the view marked as selected, or null if none is marked. A null
            // option makes SortUsing receive a null sorting option.
            _currentSortingOption = SortingOptions.FirstOrDefault(so => so.IsSelected);

            await RefreshDocumentsAsync();
        }

        private async Task SearchDocumentsAsync(string searchText)
        {
            _currentSearchText = searchText;

            await RefreshDocumentsAsync();
        }

        private async Task RefreshDocumentsAsync()
        {
            IsBusy = true;

            try
            {
                // Filters first and then sorts, always starting from the full list. For example,
                // searching "a" and then picking a sort gives the "a" matches in that order.
                var sortedAndFilteredItems = _allDocuments
                    .FilterBySearchText(_currentSearchText)
                    .SortUsing(_currentSortingOption?.SortingOption);

                Documents = new ObservableCollection<Document>(sortedAndFilteredItems);
                // Reflects only the current search and sort result. This is separate from
                // NoDocumentsAvailable, which marks an empty fetch.
                NoSearchResultsMatched = !sortedAndFilteredItems.Any();
            }
            finally
            {
                // Clears the busy flag even if filtering or sorting throws.
                IsBusy = false;
            }
        }
    }
}
