/*
 * Shows the details of one product and leads on to its status page. ConfigureView takes a
 * ProductDetailsParameter and copies its product, its optional project id and the product's
 * expired flag into the view model. OnViewAppearing fetches and maps product info only when
 * Product is still null; otherwise the passed product is shown as is. ProductBitsTappedCommand
 * builds a ProductStatusParameter from the current product and project id. It navigates to
 * ProductStatusViewModel only when the product has at least one status item to show.
 */
using AutoMapper;
using TortaTra.Mobile.PRO.Application.Interfaces.Settings;
using TortaTra.Mobile.PRO.Business.Interfaces.Services;
using TortaTra.Mobile.PRO.Business.Models;
using TortaTra.Mobile.PRO.Commands;
using TortaTra.Mobile.PRO.Entities;
using TortaTra.Mobile.PRO.NavigationParameters;
using TortaTra.Mobile.PRO.Resources;
using TortaTra.Mobile.PRO.Services;
using TortaTra.Mobile.PRO.ViewModels.Base;
using TortaTra.Mobile.PRO.ViewModels.Interfaces;
using PRO.NavigationParameters;
using System;
using System.Threading.Tasks;
using System.Windows.Input;

namespace TortaTra.Mobile.PRO.ViewModels.Products
{
    public class ProductDetailsViewModel : ViewModelBase, IParameterizedViewModel<ProductDetailsParameter>
    {
        private readonly IProductService _productService;
        private readonly INavigationService _navigationService;
        private readonly IAppSettingsService _appSettingsService;
        /// <summary>
        /// Nullable, so a product opened outside a project carries null. It is passed unchanged to
        /// the status page.
        /// </summary>
        private int? _projectId;
        private bool _showProductExpiredFrame;
        private MessagedObservableProduct _product;

        public override string PageTitle => Resources.Resources.General;
        public override bool RequiresAuthentication => false;

        public MessagedObservableProduct Product
        {
            get => _product;
            set => SetProperty(ref _product, value);
        }
        public bool ShowProductExpiredFrame
        {
            get => _showProductExpiredFrame;
            set => SetProperty(ref _showProductExpiredFrame, value);
        }

        /// <summary>
        /// Each read builds a new AsyncCommand wrapping NavigateToProductStatusAsync.
        /// </summary>
        public ICommand ProductBitsTappedCommand => new AsyncCommand(NavigateToProductStatusAsync);



        public ProductDetailsViewModel(IProductService productService, INavigationService navigationService, IAppSettingsService appSettingsService)
        {
            _navigationService = navigationService;
            _productService = productService;
            _appSettingsService = appSettingsService;
        }

        public void ConfigureView(ProductDetailsParameter productDetailsParameter)
        {
            Product = productDetailsParameter.Product;
            _projectId = productDetailsParameter.ProjectId;
            // ConfigureView sets the expired frame from the passed product, while OnViewAppearing
            // sets it from the fetched product.
            ShowProductExpiredFrame = productDetailsParameter.Product.Expired;
        }

        public override async void OnViewAppearing(object sender, EventArgs e)
        {
            // A product supplied through ConfigureView skips the fetch entirely.
            if (Product != null)
            {
                return;
            }

            IsBusy = true;

            try
            {
                var currentUserId = _appSettingsService.GetCurrentUserUniqueId();
                var product = await _productService.GetProductInfoAsync(currentUserId, _product.ProductDistributorId);
                // The service result is mapped into the observable product type that the page
                // binds to.
                Product = Mapper.Map<MessagedObservableProduct>(product);

                // Read from the raw service result rather than from the mapped Product.
                ShowProductExpiredFrame = product.Expired;
            }
            finally
            {
                IsBusy = false;
            }
        }

        private async Task NavigateToProductStatusAsync()
        {
            try
            {
                // Set inside the try block, so the finally block always clears it, including when
                // the condition fails or navigation throws.
                IsBusy = true;

                var parameter = new ProductStatusParameter
                {
                    Product = Product,
                    ProjectId = _projectId
                };

                // Navigation happens if any one flag holds: assembly instructions, non-compliance
                // with filters, a DOP value, an SDS, or Green. Example: a product whose only flag
                // is HasSds still opens the status page, while a product with none of them makes
                // the tap do nothing.
                if (Product.Bits.AssemblyInstructions ||
                    Product.NonCompliantWithFilters ||
                    (Product.Bits?.DOP != null) ||
                    Product.HasSds ||
                    Product.Bits.Green)
                {
                    await _navigationService.NavigateToAsync<ProductStatusViewModel, ProductStatusParameter>(parameter, false);
                }
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
