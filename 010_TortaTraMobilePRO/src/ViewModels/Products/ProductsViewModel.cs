/*
 * Acts as a hub page that forwards the product selection context to either the product search page
 * or the scan page. ConfigureView stores the selection mode, the already selected products and the
 * project id from the navigation parameter. The two async commands then pack these values into new
 * parameter objects for the navigation service.
 */
using System.Collections.Generic;
using System.Windows.Input;
using TortaTra.Mobile.PRO.ViewModels.Base;
using TortaTra.Mobile.PRO.Entities;
using TortaTra.Mobile.PRO.Application.Models.Enums;
using TortaTra.Mobile.PRO.Commands;
using TortaTra.Mobile.PRO.NavigationParameters;
using TortaTra.Mobile.PRO.Services;
using TortaTra.Mobile.PRO.ViewModels.Interfaces;
using TortaTra.Mobile.PRO.ViewModels.Scan;
using TortaTra.Mobile.PRO.ViewModels.Settings;
using System.Threading.Tasks;
using AppIcon = TortaTra.Mobile.PRO.Application.Models.UserInterface.AppIcon;

namespace TortaTra.Mobile.PRO.ViewModels.Products
{
    public class ProductsViewModel : ViewModelBase, IParameterizedViewModel<ProductsParameter>
    {
        #region "Fields"

        private readonly INavigationService _navigationService;
        private IList<MessagedObservableProduct> _selectedProducts;
        private ProductsSelectionMode _productsSelectionMode;
        private int? _projectId;

        #endregion
        #region Properties
        #region Page.Properties
        public override string PageTitle => Resources.Resources.Products;

        public override AppIcon? PageIcon => AppIcon.ScanTab;
        #endregion

        #region Commands
        /// <summary>
        /// These properties are expression-bodied, so each read of a command property builds a new
        /// command instance around the navigation service.
        /// </summary>
        public ICommand NavigateToSettingsCommand
            => new NavigationCommand<SettingsViewModel>(_navigationService);

        public IAsyncCommand NavigateToScanCommand
            => new AsyncCommand(NavigateToScanAsync);

        public IAsyncCommand NavigateToProductsSearchCommand
            => new AsyncCommand(NavigateToProductsSearchAsync);
        #endregion
        #endregion
        #region Contructors
        public ProductsViewModel(
            INavigationService navigationService)
        {
            _navigationService = navigationService;
        }
        #endregion
        /// <summary>
        /// This must run before either navigate command is used; otherwise the fields still hold
        /// their defaults, and those defaults are forwarded.
        /// </summary>
        public void ConfigureView(ProductsParameter productsParameter)
        {
            _productsSelectionMode = productsParameter.ProductsSelectionMode;
            _selectedProducts = productsParameter.SelectedProducts;
            _projectId = productsParameter.ProjectId;

        }
        #region Private Helper Methods
        private async Task NavigateToProductsSearchAsync()
        {
            // The parameter object holds the same list reference that ConfigureView stored, not a
            // copy of the list.
            var param = new ProductSearchParameter
            {
                ProductsSelectionMode = _productsSelectionMode,
                SelectedProducts = _selectedProducts,
                ProjectId = _projectId
            };
            await _navigationService
                .NavigateToAsync<ProductSearchViewModel, ProductSearchParameter>(param, false);
        }
        private async Task NavigateToScanAsync()
        {
            // Unlike the search path, the scan parameter carries no project id; only the selection
            // mode and the selected products are forwarded.
            var param = new ScanParameter
            {
                ProductsSelectionMode = _productsSelectionMode,
                SelectedProducts = _selectedProducts
            };
            await _navigationService
                .NavigateToAsync<ScanViewModel, ScanParameter>(param, false);
        }
        #endregion
    }
}
