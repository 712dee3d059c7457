/*
 * Runs a barcode scan and routes its result. A scan starts when the view appears or through
 * ScanCommand, and a guard flag keeps two scans from overlapping. Each result is checked for
 * format and content, a short UPC-A code is widened by a leading zero, and the product service is
 * then queried by barcode. What happens next depends on the selection mode from ConfigureView:
 * viewing opens a product page or a results list, adding merges the product into the shared
 * selection and messages or returns to the add-products pages, and checking messages the check
 * page. Invalid codes, products for another country and unknown barcodes each lead to their own
 * page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Text.RegularExpressions;
using AutoMapper;
using TortaTra.Mobile.PRO.Services.Scan;
using Xamarin.Forms;
using TortaTra.Mobile.PRO.Services;
using TortaTra.Mobile.PRO.Application.Interfaces.Device;
using TortaTra.Mobile.PRO.Application.Interfaces.Messaging;
using TortaTra.Mobile.PRO.Application.Interfaces.Settings;
using TortaTra.Mobile.PRO.Application.Interfaces.UserInterface;
using TortaTra.Mobile.PRO.Application.Models.Enums;
using TortaTra.Mobile.PRO.Application.Models.MessagingParameters;
using TortaTra.Mobile.PRO.Application.Models.Scan;
using TortaTra.Mobile.PRO.Application.Models.UserInterface;
using TortaTra.Mobile.PRO.Business.Interfaces.Services;
using TortaTra.Mobile.PRO.Commands;
using TortaTra.Mobile.PRO.Entities;
using TortaTra.Mobile.PRO.NavigationParameters;
using TortaTra.Mobile.PRO.Resources;
using TortaTra.Mobile.PRO.ViewModels.Base;
using TortaTra.Mobile.PRO.ViewModels.Interfaces;
using TortaTra.Mobile.PRO.Views.Base;

namespace TortaTra.Mobile.PRO.ViewModels.Scan
{
    public class ScanViewModel : ViewModelBase, IParameterizedViewModel<ScanParameter>
    {
        private readonly INavigationService _navigationService;
        private readonly IProductService _productService;
        private readonly IDeviceService _deviceService;
        private readonly IMessagingService _messagingService;
        private readonly IAppSettingsService _appSettingsService;
        private readonly IAlertService _alertService;
        private readonly ICompanyService _companyService;
        private readonly IScanService _scanService;
        private ProductsSelectionMode _productsSelectionMode;
        /// <summary>
        /// _selectedProducts holds the same list object passed in the parameter, so products
        /// appended here also appear in the caller's list; after ConfigureView it is never null.
        /// </summary>
        private IList<MessagedObservableProduct> _selectedProducts;
        private bool _isLoadingScanner;
        private bool _isScanning;
        /// <summary>
        /// Defaults to true and is replaced by the parameter. It is passed to the navigations for
        /// an invalid result, an unknown barcode and the add-products page, while result lists and
        /// the product page are pushed with false.
        /// </summary>
        private bool _popPageAfterScan = true;
        private int? _projectId;
        /// <summary>
        /// _appeared and _dissapeared together decide whether an appearance starts a new scan.
        /// </summary>
        private bool _appeared;
        private bool _dissapeared;

        /// <summary>
        /// Serves both as the prefix tested on UPC-A codes and as the character added to them.
        /// </summary>
        private const string LeadingZero = "0";
        /// <summary>
        /// Only these four formats pass validation; any other format goes to the invalid-result
        /// page.
        /// </summary>
        private static readonly IList<BarcodeFormat> BarcodeFormats = new List<BarcodeFormat>(new[]
        {
            BarcodeFormat.EAN13,
            BarcodeFormat.UPC_A,
            BarcodeFormat.UPC_E,
            BarcodeFormat.EAN8
        }).AsReadOnly();

        public override string PageTitle => _pageTitle;
        public override string BackButtonTitle => Resources.Resources.Back;
        public override AppIcon? PageIcon => AppIcon.ScanMenu;
        public override bool RequiresAuthentication => false;

        /// <summary>
        /// Starts as the GTIN scan title and is switched in the constructor for signed-out users.
        /// </summary>
        private string _pageTitle = Resources.Resources.ScanGTINCode;

        public ICommand ScanCommand { get; set; }        

        public bool IsLoadingScanner
        {
            get { return _isLoadingScanner; }
            set { SetProperty(ref _isLoadingScanner, value); }
        }

        public ScanViewModel(INavigationService navigationService,
                             IProductService productService,
                             IDeviceService deviceService,
                             IMessagingService messagingService,
                             IAppSettingsService appSettingsService,
                             IAlertService alertService,
                             ICompanyService companyService,
                             IScanService scanService)
        {
            _navigationService = navigationService;
            _productService = productService;
            _deviceService = deviceService;
            _messagingService = messagingService;            
            _appSettingsService = appSettingsService;
            _alertService = alertService;
            _companyService = companyService;
            _scanService = scanService;

            // The command and the automatic scan on appearance share StartScanningAsync, so the
            // _isScanning guard also covers a tap during an automatic scan.
            ScanCommand = new AsyncCommand(StartScanningAsync);            

            // PageTitle has no setter, so the switch to the plain scan title is announced through
            // InvokeTitleUpdate.
            if (!_appSettingsService.UserIsLoggedIn())
            {
                _pageTitle = Resources.Resources.Scan;
                InvokeTitleUpdate();
            }

            // The loading flag stays on until the first scan attempt on appearance has finished.
            IsLoadingScanner = true;
        }

        public void ConfigureView(ScanParameter scanParameter)
        {
            _productsSelectionMode = scanParameter.ProductsSelectionMode;
            // A missing selection becomes an empty list, so the add flow can always read it and
            // append to it.
            _selectedProducts = scanParameter.SelectedProducts ?? new List<MessagedObservableProduct>();
            _projectId = scanParameter.ProjectId;
            _popPageAfterScan = scanParameter.PopPageAfterScan;
        }

        public override async void OnViewAppearing(object sender, EventArgs e)
        {
            // This will otherwise be true if navigating back
            IsBusy = false;

            // appeared should handle cases where view appears twice such as popping the moving backwards, see Samsung A7
            if (!_appeared || _dissapeared)
            {
                // A scan starts on the first appearance, or on one after a disappearance recorded
                // outside a scan; any other appearance only resets IsBusy.
                _appeared = true;
                _dissapeared = false;

                try
                {
                    await StartScanningAsync();
                }
                catch (Exception)
                {
                    // The scan could not be processed; the next appearance scans again.
                }
                // Cleared after the attempt, whether it found something, returned nothing or
                // threw, since exceptions are caught above.
                IsLoadingScanner = false;
            }
        }

        public override void OnViewDisappearing(object sender, EventArgs e)
        {
            // A disappearance while a scan is running is not recorded, so the next appearance does
            // not start another scan because of it.
            if (!_isScanning)
            {
                _dissapeared = true;
            }
        }

        private async Task StartScanningAsync()
        {
            // Returns at once when a scan is already running, for example when ScanCommand is
            // tapped during the automatic scan.
            if (_isScanning)
            {
                return;
            }

            _isScanning = true;
            try
            {
                BarcodeScanResult result = await _scanService.ScanAsync(true, true);
                // A null result ends the attempt without any navigation.
                if (result != null)
                {
                    await ProcessScanResultAsync(result);
                }
            }
            finally
            {
                // Also when processing throws, so later scans still run.
                _isScanning = false;
            }
        }

        private async Task ProcessScanResultAsync(BarcodeScanResult result)
        {
            // Invalid codes never reach the product service; the invalid-result page receives the
            // mode, the selection and the project id.
            if (!ValidateScannedBarcode(result))
            {
                var parameters = new InvalidScanResultParameter
                {
                    ScanResultMessage = Resources.Resources.InvalidBarcodeFormatPageMessage,
                    SelectionMode = _productsSelectionMode,
                    SelectedProducts = _selectedProducts,
                    ProjectId = _projectId
                };

                await _navigationService.NavigateToAsync<InvalidScanResultViewModel, InvalidScanResultParameter>(parameters, _popPageAfterScan);

                return;
            }

            // IsBusy covers only the lookup and the navigation that follows it, and the finally
            // block resets it even if either throws.
            IsBusy = true;

            try
            {
                Guid currentUserUniqueId = _appSettingsService.GetCurrentUserUniqueId();

                // The widened code is used both for the lookup and as the barcode handed to the
                // product request page.
                string fixedSearchResult = AddLeadingZeroForShorterCode(result.BarcodeText, result.BarcodeFormat);
                var businessProducts = await _productService.GetProductByBarcodeAsync(fixedSearchResult);

                // Any match goes to the found path; an empty result goes to the product request
                // page with the barcode.
                if (businessProducts.Results.Any())
                {
                    await ProcessFoundProductAsync(businessProducts);
                    return;
                }

                await ProcessNotFoundProductAsync(fixedSearchResult, currentUserUniqueId);
            }
            finally
            {
                IsBusy = false;
            }
        }

        private async Task ProcessFoundProductAsync(Business.Models.SearchResult<Business.Models.Product> businessProducts)
        {
            // A signed-in user is told when none of the matches is for the user's country.
            if (_appSettingsService.UserIsLoggedIn() && !businessProducts.Results.Any(x => x.CountryIndex == _appSettingsService.GetCurrentUserCountryIndex()))
            {
                // This branch runs only when no result has the user's country index, so the filter
                // leaves Results empty before the invalid page opens.
                var userCountryIndex = _appSettingsService.GetCurrentUserCountryIndex();
                businessProducts.Results = businessProducts.Results
                    .Where(x => x.CountryIndex == userCountryIndex)
                    .ToList();

                var parameters = new InvalidScanResultParameter
                {
                    ScanResultMessage = Resources.Resources.YouScannedAProductNotApplicableToCurrentLoggedInUsersCountry,
                    SelectionMode = _productsSelectionMode,
                    SelectedProducts = _selectedProducts,
                    ProjectId = _projectId
                };

                await _navigationService.NavigateToAsync<InvalidScanResultViewModel, InvalidScanResultParameter>(parameters, _popPageAfterScan);

                return;
            }

            // Results are non-empty here; a mode other than these three falls through without
            // navigation.
            switch (_productsSelectionMode)
            {
                case ProductsSelectionMode.ToView:
                    await NavigateToProductOverviewAsync(businessProducts.Results);
                    break;

                case ProductsSelectionMode.ToAdd:
                    await SendProductToBeAddedAsync(businessProducts.Results);
                    break;

                case ProductsSelectionMode.ToCheck:
                    await SendProductToBeCheckedAsync(businessProducts.Results);
                    break;
            }
        }

        private async Task NavigateToProductOverviewAsync(IList<Business.Models.Product> products)
        {
            // Exactly one product opens its overview page, mapped with AutoMapper's static Mapper;
            // two or more open a list of scan results.
            if (products.Count == 1)
            {
                MessagedObservableProduct mappedProduct = Mapper.Map<MessagedObservableProduct>(products.First());

                var parameters = new ProductAggregateParameter
                {
                    NavigatingFromScan = true,
                    Product = mappedProduct,
                    ProductsSelectionMode = _productsSelectionMode
                };

                await _navigationService.NavigateToAsync<Products.ProductAggregateViewModel, ProductAggregateParameter>(parameters, false);
            }
            else
            {
                var parameters = new ProductScanResultsParameter
                {
                    Products = products
                };

                await _navigationService.NavigateToAsync<Products.ProductScanResultsViewModel, ProductScanResultsParameter>(parameters, false);
            }
        }

        private async Task ProcessNotFoundProductAsync(string barcode, Guid currentUserUniqueId)
        {
            await _navigationService.NavigateToAsync<Products.ProductRequestViewModel, string>(barcode, _popPageAfterScan);
        }

        private bool ValidateScannedBarcode(BarcodeScanResult result)
        {
            // All three must hold: a listed format, at least one digit somewhere in the text (the
            // pattern is not anchored, so other characters may surround it), and more than two
            // characters. For example, a two-character text fails on length even in a valid
            // format.
            return BarcodeFormats.Contains(result.BarcodeFormat) &&
                            Regex.IsMatch(result.BarcodeText, @"[0-9]+") &&
                            result.BarcodeText.Length > 2;
        }

        private async Task SendProductToBeAddedAsync(IList<Business.Models.Product> products)
        {
            if (products.Count == 1)
            {
                // The single product is still mapped as a list, so the duplicate test below can
                // compare ProductDistributorId values.
                List<MessagedObservableProduct> mappedProducts = Mapper.Map<List<MessagedObservableProduct>>(products);
                bool productIsAlreadySelected = false;

                // The scan counts as already selected when every mapped product's
                // ProductDistributorId is in the selection. For example, selection ids {5, 7} and
                // scanned id 7 give 1 == 1, so the alert is shown and nothing is added.
                if (mappedProducts.Where(x => _selectedProducts.Select(y => y.ProductDistributorId).Contains(x.ProductDistributorId)).Count() == mappedProducts.Count())
                {
                    productIsAlreadySelected = true;
                    _alertService.DisplayLongAlert(Resources.Resources.ThisProductIsAlreadySelected);
                }
                else
                {
                    foreach (MessagedObservableProduct mappedProduct in mappedProducts)
                    {
                        _selectedProducts.Add(mappedProduct);
                    }
                }

                // Carries the whole shared selection, including the new product when it was added.
                var productsAddedParameter = new ProductsAddedParameter
                {
                    Products = _selectedProducts,
                    ProductsAddedFromScan = true,
                    ProjectId = _projectId
                };
                // This message is sent on every single-product add, duplicate or not, before any
                // page is popped.
                _messagingService.Send<ViewModelBase, ProductsAddedParameter>(this, "more_products_selected_for_add_product", productsAddedParameter);

                // The flow ends here if popping to SelectedProductsViewModel returns true.
                // Otherwise AddProductsViewModel is tried, and only if neither pop returns true is
                // that page pushed with the current selection.
                if (await _navigationService.PopToAsync<Products.SelectedProductsViewModel>())
                {
                    return;
                }

                if (await _navigationService.PopToAsync<Products.AddProductsViewModel>())
                {
                    // This second message goes only to the add-products page and only for a new
                    // product, so a duplicate scan sends just the first message.
                    if (!productIsAlreadySelected)
                    {
                        _messagingService.Send<ViewModelBase, ProductsAddedParameter>(this, "products_selected_for_add_product", productsAddedParameter);
                    }

                    return;
                }

                var messagingParameters = new AddProductParameter
                {
                    Products = _selectedProducts,
                    ProjectId = _projectId
                };
                await _navigationService.NavigateToAsync<Products.AddProductsViewModel, AddProductParameter>(messagingParameters, _popPageAfterScan);
            }
            else
            {
                // Several matches open a selectable list that receives the current selection and
                // the project id.
                var parameters = new SelectableProductsScanResultsParameter
                {
                    SelectedProducts = _selectedProducts,
                    ProjectId = _projectId,
                    Products = products
                };

                await _navigationService.NavigateToAsync<Products.SelectableProductsScanResultsViewModel, SelectableProductsScanResultsParameter>(parameters, false);
            }
        }

        private async Task SendProductToBeCheckedAsync(IList<Business.Models.Product> products)
        {
            if (products.Count == 1)
            {
                // One product is messaged to the check page, and the stack is then popped back to
                // CheckViewModel.
                MessagedObservableProduct mappedProduct = Mapper.Map<MessagedObservableProduct>(products.First());
                var messagingParameters = new ProductSelectedParameter
                {
                    Product = mappedProduct,
                    ProductAddedFromScan = true
                };
                _messagingService.Send<ViewModelBase, ProductSelectedParameter>(this, "product_selected_for_check_product", messagingParameters);

                await _navigationService.PopToAsync<Check.CheckViewModel>();

                return;
            }

            // Several matches open a selectable list, with the project id passed as WorkplaceId.
            var parameters = new SelectableScannedProductsToCheckParameter
            {
                WorkplaceId = _projectId,
                Products = products
            };

            await _navigationService.NavigateToAsync<Products.SelectableScannedProductsToCheckViewModel, SelectableScannedProductsToCheckParameter>(parameters, false);
        }

        private string AddLeadingZeroForShorterCode(string text, BarcodeFormat barcodeFormat)
        {
            // Only a 12-character UPC-A text starting with 0 is widened: 012345678905 becomes
            // 0012345678905. An 11-character code, one without a leading zero, or any other format
            // is returned unchanged.
            if (!string.IsNullOrWhiteSpace(text) &&
                barcodeFormat == BarcodeFormat.UPC_A &&
                text.Length == 12 &&
                text.StartsWith(LeadingZero))
            {
                return LeadingZero + text;
            }

            return text;
        }
    }
}
