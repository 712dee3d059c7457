using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using TortaTra.Mobile.PRO.Application.Interfaces.Messaging;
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
using TortaTra.Mobile.PRO.Services;
using TortaTra.Mobile.PRO.Services.ErrorHandling;
using TortaTra.Mobile.PRO.Services.Scan;
using TortaTra.Mobile.PRO.Tests.StartAndAccount;
using TortaTra.Mobile.PRO.ViewModels.Scan;
using Unity;
using Xunit;

namespace TortaTra.Mobile.PRO.Tests.Products
{
    /// <summary>
    /// The scan page's rules for what it looks up and where a found product goes.
    /// </summary>
    [Collection("Phone")]
    public class ScanPageTests
    {
        private readonly INavigationService _navigation;
        private readonly Recorder<INavigationService> _navigated;
        private Recorder<IProductService> _lookedUp;

        /// <summary>
        /// An error in the scan command comes back to the test rather than to the app's handling.
        /// </summary>
        public ScanPageTests()
        {
            DependencyResolver.Instance.RegisterInstance(Recorder<IExceptionHandlingService>.Create(out _, (name, args) => throw (Exception)args[0]));
            _navigation = Recorder<INavigationService>.Create(out _navigated);
        }

        private ScanViewModel NewScanPage(BarcodeFormat format, string text, IList<Product> found, IMessagingService messaging = null, IAlertService alerts = null)
        {
            var scanner = Recorder<IScanService>.Create(out _, (name, args) => new BarcodeScanResult { BarcodeFormat = format, BarcodeText = text });
            var products = Recorder<IProductService>.Create(out _lookedUp, (name, args) => new SearchResult<Product> { Results = found });
            return new ScanViewModel(_navigation, products, null, messaging, Recorder<IAppSettingsService>.Create(out _), alerts, null, scanner);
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
            var scan = NewScanPage(format, text, new List<Product>());

            await ((IAsyncCommand)scan.ScanCommand).ExecuteAsync(null);

            var navigated = Assert.Single(_navigated.Calls);
            if (lookedUp == null)
            {
                Assert.Equal("NavigateToAsync<InvalidScanResultViewModel,InvalidScanResultParameter>", navigated.Name);
                Assert.Empty(_lookedUp.Calls);
            }
            else
            {
                Assert.Equal(("NavigateToAsync<ProductRequestViewModel,String>", lookedUp), (navigated.Name, navigated.Args[0]));
                Assert.Equal(lookedUp, Assert.Single(_lookedUp.Calls).Args[0]);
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
            // The product map the app's start adds (App.ConfigureMapper).
            Mapper.Reset();
            AutoMapper.Configuration.Configure(cfg => cfg.CreateMap<Product, MessagedObservableProduct>()
                .ForMember(dest => dest.ReceiverId, opt => opt.Ignore())
                .ForMember(dest => dest.AllowActions, opt => opt.MapFrom(src => true)));
            var selected = new List<MessagedObservableProduct>();
            if (alreadySelected) selected.Add(new MessagedObservableProduct { ProductDistributorId = 1001 });
            var messaging = Recorder<IMessagingService>.Create(out var sent);
            var alerts = Recorder<IAlertService>.Create(out var alerted);
            var found = new List<Product> { new Product { ProductDistributorId = 1001, Name = "Gipsplate", Bits = new ProductBits() } };
            var scan = NewScanPage(BarcodeFormat.EAN13, "7041234567894", found, messaging, alerts);
            scan.ConfigureView(new ScanParameter { ProductsSelectionMode = ProductsSelectionMode.ToAdd, SelectedProducts = selected, ProjectId = 100 });

            await ((IAsyncCommand)scan.ScanCommand).ExecuteAsync(null);

            Assert.Equal(1001, Assert.Single(selected).ProductDistributorId);
            Assert.Equal(alreadySelected ? 1 : 0, alerted.Calls.Count);
            Assert.Same(selected, ((ProductsAddedParameter)Assert.Single(sent.Calls).Args[2]).Products);
            var added = (AddProductParameter)_navigated.Calls.Single(c => c.Name == "NavigateToAsync<AddProductsViewModel,AddProductParameter>").Args[0];
            Assert.Equal((100, (object)selected), (added.ProjectId, (object)added.Products));
        }
    }
}
