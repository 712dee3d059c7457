/*
 * Takes search text and sends the user to one of three result pages, chosen by the
 * ProductsSelectionMode that ConfigureView stored. Open mode passes only the text. SelectForAdding
 * also passes the already selected products and the project id. SelectForChecking passes the
 * project id as the workplace id. If no user is logged in when the view model is built, the title
 * changes from SearchProducts to Search.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using TortaTra.Mobile.PRO.Application.Interfaces.Device;
using TortaTra.Mobile.PRO.Application.Interfaces.Settings;
using TortaTra.Mobile.PRO.Application.Models.Enums;
using TortaTra.Mobile.PRO.Application.Models.UserInterface;
using TortaTra.Mobile.PRO.Business.Interfaces.Services;
using TortaTra.Mobile.PRO.Commands;
using TortaTra.Mobile.PRO.Entities;
using TortaTra.Mobile.PRO.NavigationParameters;
using TortaTra.Mobile.PRO.Services;
using TortaTra.Mobile.PRO.ViewModels.Base;
using TortaTra.Mobile.PRO.ViewModels.Interfaces;

namespace TortaTra.Mobile.PRO.ViewModels.Products
{
    public class ProductSearchViewModel : ViewModelBase, IParameterizedViewModel<ProductSearchParameter>
    {
        private readonly INavigationService _navigationService;
        private readonly IDeviceService _deviceService;
        private readonly IProductService _productService;
        private readonly IAppSettingsService _appSettingsService;

        /// <summary>
        /// Readonly, but the constructor may still assign it; after construction the title stays
        /// fixed.
        /// </summary>
        private readonly string _pageTitle = Resources.Resources.SearchProducts;

        private ProductsSelectionMode _productsSelectionMode;
        private IList<MessagedObservableProduct> _selectedProducts;
        private int? _projectId;

        public override string PageTitle => _pageTitle;

        public override string BackButtonTitle => Resources.Resources.Back;

        public override AppIcon? PageIcon => AppIcon.Search;

        public override bool RequiresAuthentication => false;

        public ProductSearchViewModel(
            INavigationService navigationService,
            IDeviceService deviceService,
            IProductService productService,
            IAppSettingsService appSettingsService)
        {
            _navigationService = navigationService;
            _deviceService = deviceService;
            _productService = productService;
            _appSettingsService = appSettingsService;

            // Built once here; the command passes its string argument to RedirectToSearchResults.
            SearchCommand = new AsyncCommand<string>(RedirectToSearchResults);

            if(!appSettingsService.UserIsLoggedIn())
            {
                _pageTitle = Resources.Resources.Search;
                // Asks for a title refresh because PageTitle now returns a different value.
                InvokeTitleUpdate();
            }
        }

        public IAsyncCommand SearchCommand
        {
            get;
            set;
        }

        /// <summary>
        /// IsBusy covers the whole navigation; a mode outside the three cases navigates nowhere but
        /// still clears IsBusy.
        /// </summary>
        public async Task RedirectToSearchResults(string searchText)
        {
            IsBusy = true;

            switch (_productsSelectionMode)
            {
                case ProductsSelectionMode.Open:
                    await RedirectToProductsViewPageAsync(searchText);
                    break;
                case ProductsSelectionMode.SelectForAdding:
                    await RedirectToSelectableProductsToAddPageAsync(searchText);
                    break;
                case ProductsSelectionMode.SelectForChecking:
                    await RedirectToSelectableProductsToCheckPageAsync(searchText);
                    break;
            }

            IsBusy = false;
        }

        /// <summary>
        /// Must run before a search; until then the mode, the selection and the project id keep
        /// their default values.
        /// </summary>
        public void ConfigureView(ProductSearchParameter productSearchParameter)
        {
            _productsSelectionMode = productSearchParameter.ProductsSelectionMode;
            _selectedProducts = productSearchParameter.SelectedProducts;
            _projectId = productSearchParameter.ProjectId;
        }

        private async Task RedirectToSelectableProductsToAddPageAsync(string searchText)
        {
            var viewModelParameter = new SelectableProductSearchResultsParameter
            {
                SearchText = searchText,
                SelectedProducts = _selectedProducts,
                ProjectId = _projectId
            };

            await _navigationService.NavigateToAsync<SelectableProductsSearchResultsViewModel, SelectableProductSearchResultsParameter>(viewModelParameter, false);
        }

        private async Task RedirectToSelectableProductsToCheckPageAsync(string searchText)
        {
            // The project id is passed as the checking page's workplace id and may be null.
            var viewModelParameter = new SelectableProductsToCheckParameter
            {
                SearchText = searchText,
                WorkplaceId = _projectId
            };

            await _navigationService.NavigateToAsync<SelectableProductsToCheckViewModel, SelectableProductsToCheckParameter>(viewModelParameter, false);
        }

        private async Task RedirectToProductsViewPageAsync(string searchText)
        {
            // Only the search text is passed; the selection and the project id are not sent to
            // this page.
            var viewModelParameter = new ProductSearchResultsParameter
            {
                SearchText = searchText
            };

            await _navigationService.NavigateToAsync<ProductsSearchResultsViewModel, ProductSearchResultsParameter>(viewModelParameter, false);
        }
    }
}
