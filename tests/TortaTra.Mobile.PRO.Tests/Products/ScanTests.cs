using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using TortaTra.Mobile.PRO.Application.Interfaces.Device;
using TortaTra.Mobile.PRO.Application.Interfaces.Messaging;
using TortaTra.Mobile.PRO.Application.Interfaces.Permissions;
using TortaTra.Mobile.PRO.Application.Interfaces.Settings;
using TortaTra.Mobile.PRO.Application.Interfaces.UserInterface;
using TortaTra.Mobile.PRO.Application.Models.Enums;
using TortaTra.Mobile.PRO.Application.Models.MessagingParameters;
using TortaTra.Mobile.PRO.Application.Models.Scan;
using TortaTra.Mobile.PRO.Business.Interfaces.Services;
using TortaTra.Mobile.PRO.Business.Models;
using TortaTra.Mobile.PRO.Commands;
using TortaTra.Mobile.PRO.DependencyResolution;
using TortaTra.Mobile.PRO.Entities;
using TortaTra.Mobile.PRO.NavigationParameters;
using TortaTra.Mobile.PRO.Platform;
using TortaTra.Mobile.PRO.Services;
using TortaTra.Mobile.PRO.Services.ErrorHandling;
using TortaTra.Mobile.PRO.Services.Scan;
using TortaTra.Mobile.PRO.ViewModels.Scan;
using Unity;
using Xamarin.Forms;
using Xunit;
using ZXing.Net.Mobile.Forms;

namespace TortaTra.Mobile.PRO.Tests.Products
{
    /// <summary>
    /// The scanner page as the camera (the test puts the code in view) and the scan page's rules
    /// for what it looks up and where a found product goes.
    /// </summary>
    [Collection("Phone")]
    public class ScanTests
    {
        private readonly Fake<INavigationService> _navigation = Fake<INavigationService>.Of();
        private readonly Fake<IPermissionService> _permissions = Fake<IPermissionService>.Of();
        private readonly Fake<IProductService> _products = Fake<IProductService>.Of();
        private readonly Fake<IScanService> _scanner = Fake<IScanService>.Of();

        /// <summary>
        /// The phone and the app's registrations (the scanner's overlay draws the app's icons); an
        /// error in a command comes back to the test rather than to the app's error handling.
        /// </summary>
        public ScanTests()
        {
            PhonePlatform.Init();
            DependencyResolver.RegisterComponents();
            var errors = Fake<IExceptionHandlingService>.Of();
            errors.Answers[nameof(IExceptionHandlingService.HandleExceptionAsync)] = (Func<object[], object>)(args => throw (Exception)args[0]);
            DependencyResolver.Instance.RegisterInstance(errors.Object);
        }

        private ScanService NewScanService()
        {
            var device = Fake<IDeviceService>.Of();
            device.Answers[nameof(IDeviceService.InvokeOnUIThread)] = (Func<object[], object>)(args => { ((Action)args[0])(); return null; });
            return new ScanService(_navigation.Object, _permissions.Object, device.Object);
        }

        [Theory]
        [InlineData(ZXing.BarcodeFormat.EAN_13, BarcodeFormat.Ean13)]
        [InlineData(ZXing.BarcodeFormat.UPC_A, BarcodeFormat.UPC_A)]
        [InlineData(ZXing.BarcodeFormat.QR_CODE, BarcodeFormat.QR_Code)]
        [InlineData(ZXing.BarcodeFormat.RSS_EXPANDED, BarcodeFormat.RSS_Expanded)]
        public async Task The_scanner_reports_the_code_it_sees_in_the_apps_format(ZXing.BarcodeFormat seen, BarcodeFormat reported)
        {
            _permissions.Answers[nameof(IPermissionService.GetCameraAccessPermissionAsync)] = true;
            var scan = NewScanService().ScanAsync(true, true);
            var page = (ZXingScannerPage)_navigation.Calls.Single(c => c.Name == nameof(INavigationService.OpenModalAsync)).Args[0];
            ((IPageController)page).SendAppearing();

            ZXingScannerPage.Present("7041234567894", seen);
            var result = await scan;
            ((IPageController)page).SendDisappearing();

            Assert.Equal(("7041234567894", reported), (result.BarcodeText, result.BarcodeFormat));
            Assert.Equal(nameof(INavigationService.PopModalAsync), _navigation.Calls.Last().Name);
        }

        [Fact]
        public async Task Without_the_camera_permission_no_scanner_opens()
        {
            Assert.Null(await NewScanService().ScanAsync(true, true));
            Assert.Empty(_navigation.Calls);
        }

        private ScanViewModel NewScanViewModel(BarcodeFormat format, string text, IMessagingService messaging = null, IAlertService alerts = null)
        {
            _scanner.Answers[nameof(IScanService.ScanAsync)] = new BarcodeScanResult { BarcodeFormat = format, BarcodeText = text };
            return new ScanViewModel(_navigation.Object, _products.Object, null, messaging,
                Fake<IAppSettingsService>.Of().Object, alerts, null, _scanner.Object);
        }

        /// <summary>
        /// Only EAN-13, UPC-A, UPC-E and EAN-8 codes with a digit and more than two characters are
        /// looked up; a 12-digit UPC-A starting with 0 gets another 0. A code nobody knows leads to
        /// the product request, anything else to the invalid-scan page.
        /// </summary>
        [Theory]
        [InlineData(BarcodeFormat.EAN13, "4000000000006", "4000000000006")]
        [InlineData(BarcodeFormat.UPC_A, "012345678905", "0012345678905")]
        [InlineData(BarcodeFormat.UPC_A, "712345678904", "712345678904")]
        [InlineData(BarcodeFormat.UPC_E, "01234565", "01234565")]
        [InlineData(BarcodeFormat.QR_Code, "4000000000006", null)]
        [InlineData(BarcodeFormat.EAN8, "12", null)]
        [InlineData(BarcodeFormat.EAN8, "abcdefgh", null)]
        public async Task Only_retail_codes_are_looked_up(BarcodeFormat format, string text, string lookedUp)
        {
            _products.Answers[nameof(IProductService.GetProductByBarcodeAsync)] = new SearchResult<Product> { Results = new List<Product>() };
            var scan = NewScanViewModel(format, text);

            await ((IAsyncCommand)scan.ScanCommand).ExecuteAsync(null);

            var navigated = Assert.Single(_navigation.Calls);
            if (lookedUp == null)
            {
                Assert.Equal("NavigateToAsync<InvalidScanResultViewModel,InvalidScanResultParameter>", navigated.Name);
                Assert.Empty(_products.Calls);
            }
            else
            {
                Assert.Equal(("NavigateToAsync<ProductRequestViewModel,String>", lookedUp), (navigated.Name, navigated.Args[0]));
                Assert.Equal(lookedUp, Assert.Single(_products.Calls).Args[0]);
            }
        }

        /// <summary>
        /// Adding: the one product found joins the selection, unless it is already there (a toast
        /// says so); the selection goes on to the add-products page.
        /// </summary>
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public async Task A_scanned_product_joins_the_selection_once(bool alreadySelected)
        {
            // The product map the app's start adds (App.ConfigureMapper, issue 13's).
            Mapper.Reset();
            AutoMapper.Configuration.Configure(cfg => cfg.CreateMap<Product, MessagedObservableProduct>()
                .ForMember(dest => dest.ReceiverId, opt => opt.Ignore())
                .ForMember(dest => dest.AllowActions, opt => opt.MapFrom(src => true)));
            _products.Answers[nameof(IProductService.GetProductByBarcodeAsync)] = new SearchResult<Product>
            {
                Results = new List<Product> { new Product { ProductDistributorId = 1001, Name = "Gipsplate", Bits = new ProductBits() } }
            };
            var selected = new List<MessagedObservableProduct>();
            if (alreadySelected) selected.Add(new MessagedObservableProduct { ProductDistributorId = 1001 });
            var messaging = Fake<IMessagingService>.Of();
            var alerts = Fake<IAlertService>.Of();
            var scan = NewScanViewModel(BarcodeFormat.EAN13, "7041234567894", messaging.Object, alerts.Object);
            scan.ConfigureView(new ScanParameter { ProductsSelectionMode = ProductsSelectionMode.ToAdd, SelectedProducts = selected, ProjectId = 100 });

            await ((IAsyncCommand)scan.ScanCommand).ExecuteAsync(null);

            Assert.Equal(1001, Assert.Single(selected).ProductDistributorId);
            Assert.Equal(alreadySelected ? 1 : 0, alerts.Calls.Count);
            var sent = (ProductsAddedParameter)Assert.Single(messaging.Calls).Args[2];
            Assert.Same(selected, sent.Products);
            var added = (AddProductParameter)_navigation.Calls.Single(c => c.Name == "NavigateToAsync<AddProductsViewModel,AddProductParameter>").Args[0];
            Assert.Equal((100, (object)selected), (added.ProjectId, (object)added.Products));
        }
    }
}
