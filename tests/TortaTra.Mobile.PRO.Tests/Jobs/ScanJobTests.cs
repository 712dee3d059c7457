using System;
using System.Linq;
using TortaTra.Mobile.PRO.Pages.Check;
using TortaTra.Mobile.PRO.Pages.Products;
using TortaTra.Mobile.PRO.Pages.Scan;
using TortaTra.Mobile.PRO.ViewModels.Check;
using TortaTra.Mobile.PRO.ViewModels.Products;
using TortaTra.Mobile.PRO.ViewModels.Scan;
using Xunit;
using ZXing;
using ZXing.Net.Mobile.Forms;
using static TortaTra.Mobile.PRO.Tests.Jobs.ProductsJobTests;
using Strings = TortaTra.Mobile.PRO.Resources.Resources;

namespace TortaTra.Mobile.PRO.Tests.Jobs
{
    /// <summary>
    /// E1-E5: a code held in front of the camera (the scanner stand-in), from the guest Scan tab
    /// (view) or the signed-in add (0) and check (1) tabs' selection card.
    /// </summary>
    [Collection("Phone")]
    public class ScanJobTests : IDisposable
    {
        private readonly AppHarness _app = new AppHarness();

        public void Dispose() => _app.Dispose();

        /// <summary>
        /// Holds the code in front of the camera, then opens the scanner from the guest Scan tab
        /// (tab -1) or a signed-in tab's card; the scanner reads it as it appears.
        /// </summary>
        private void Scan(int tab, string code, BarcodeFormat format = BarcodeFormat.EAN_13)
        {
            ZXingScannerPage.Present(code, format);
            if (tab < 0)
            {
                _app.SelectTab(1);
            }
            else
            {
                SignedInTab(_app, tab);
                Card(_app, "NavigateToScanCommand");
            }
        }

        [Fact]
        public void E1_one_match_opens_the_product_overview()
        {
            Scan(-1, "7041234567894");

            Assert.IsType<ProductAggregatePage>(_app.Shown);
            Assert.Equal(1001, _app.ViewModel<ProductAggregateViewModel>().Product.ProductDistributorId);

            // back, to the Search tab and back to Scan: the scanner opens again
            _app.Run(() => _app.Shown.Navigation.PopAsync());
            ZXingScannerPage.Present("7041234567894", BarcodeFormat.EAN_13);
            _app.SelectTab(2);
            _app.SelectTab(1);
            Assert.IsType<ProductAggregatePage>(_app.Shown);
        }

        /// <summary>
        /// Adding: the product joins the add page's selection; checking: it goes to the check page.
        /// </summary>
        [Theory]
        [InlineData(0, typeof(AddProductsPage))]
        [InlineData(1, typeof(CheckPage))]
        public void E1_one_match_goes_to_the_selection_of_the_add_or_check_tab(int tab, Type page)
        {
            Scan(tab, "7041234567894");

            Assert.IsType(page, _app.Shown);
            var products = tab == 0 ? _app.ViewModel<AddProductsViewModel>().Products : _app.ViewModel<CheckViewModel>().Products;
            Assert.Equal(1001, Assert.Single(products).ProductDistributorId);
        }

        /// <summary>
        /// Adding to project 100: 1003 scanned, then Select more › scan 1003 again.
        /// </summary>
        [Fact]
        public void E1_a_product_scanned_again_while_adding_returns_to_the_add_page_as_it_was()
        {
            SignedInTab(_app, 0);
            CheckJobTests.PickProject(_app, Find<Views.Projects.ProjectsSelectionView>(_app.Shown), 100);
            ZXingScannerPage.Present("96385074", BarcodeFormat.EAN_8);
            Card(_app, "NavigateToScanCommand");
            Card(_app, "SelectMoreProductsCommand");
            ZXingScannerPage.Present("96385074", BarcodeFormat.EAN_8);
            _app.Execute("NavigateToScanCommand");

            Assert.Equal(Strings.ThisProductIsAlreadySelected, _app.Alerts.Last().Message);
            Assert.IsType<AddProductsPage>(_app.Shown);
            var add = _app.ViewModel<AddProductsViewModel>();
            Assert.Equal((100, 1003), (add.ProjectId, Assert.Single(add.Products).ProductDistributorId));
        }

        [Fact]
        public void E1_D12_no_match_opens_the_product_request_and_it_leads_back_to_scanning()
        {
            Scan(-1, "4000000000006");
            Assert.IsType<ProductRequestPage>(_app.Shown);

            ZXingScannerPage.Present("7041234567894", BarcodeFormat.EAN_13);
            _app.Execute("NavigateToScanCommand");

            Assert.IsType<ProductAggregatePage>(_app.Shown);
        }

        [Fact]
        public void E2_a_code_of_another_format_shows_the_invalid_scan_page_and_retry_scans_again()
        {
            Scan(-1, "4000000000006", BarcodeFormat.QR_CODE);

            Assert.IsType<InvalidScanResultPage>(_app.Shown);
            Assert.Equal(Strings.InvalidBarcodeFormatPageMessage, _app.ViewModel<InvalidScanResultViewModel>().ScanResultMessage);
            ZXingScannerPage.Present("7041234567894", BarcodeFormat.EAN_13);
            _app.Execute("NavigateToScanCommand");
            Assert.IsType<ProductAggregatePage>(_app.Shown);
        }

        /// <summary>
        /// Ola (Norway) scans 1007, a product only for the United Kingdom.
        /// </summary>
        [Fact]
        public void E2_a_product_only_of_another_country_shows_the_invalid_scan_page_when_signed_in()
        {
            Scan(0, "7047770003339");

            Assert.IsType<InvalidScanResultPage>(_app.Shown);
            Assert.Equal(Strings.YouScannedAProductNotApplicableToCurrentLoggedInUsersCountry, _app.ViewModel<InvalidScanResultViewModel>().ScanResultMessage);
        }

        /// <summary>
        /// With the server gone, each scan's lookup fails: the one as the page appears is silent,
        /// the page's scan button's is shown, and the button scans again each time.
        /// </summary>
        [Fact]
        public void E1_a_scan_whose_lookup_fails_leaves_the_scanner_ready_for_the_next()
        {
            _app.StopServer();
            Scan(-1, "7041234567894");

            foreach (var expected in new[] { 1, 2 })
            {
                var before = _app.Alerts.Length;
                ZXingScannerPage.Present("7041234567894", BarcodeFormat.EAN_13);
                _app.Execute("ScanCommand");
                Assert.Equal(before + 1, _app.Alerts.Length);
            }

            Assert.IsType<ScanPage>(_app.Shown);
        }

        [Fact]
        public void E3_several_matches_to_view_are_listed()
        {
            Scan(-1, "7045550002220");

            Assert.IsType<ProductScanResultsPage>(_app.Shown);
            Assert.Equal(new[] { 1005, 1006 }, _app.ViewModel<ProductScanResultsViewModel>().Products.Select(p => p.ProductDistributorId));
        }

        [Fact]
        public void E4_one_of_several_matches_picked_for_adding_goes_to_the_add_page()
        {
            Scan(0, "7045550002220");
            Assert.IsType<SelectableProductSearchResultsPage>(_app.Shown);
            _app.Execute("AddProductFromCellCommand", 1006);

            Assert.IsType<AddProductsPage>(_app.Shown);
            Assert.Equal(1006, Assert.Single(_app.ViewModel<AddProductsViewModel>().Products).ProductDistributorId);
        }

        [Fact]
        public void E5_one_of_several_matches_picked_for_checking_goes_to_the_check_page()
        {
            Scan(1, "7045550002220");
            Assert.IsType<SelectableScannedProductsToCheckPage>(_app.Shown);
            _app.Execute("CheckProductFromCellCommand", 1006);

            Assert.IsType<CheckPage>(_app.Shown);
            Assert.Equal(1006, Assert.Single(_app.ViewModel<CheckViewModel>().Products).ProductDistributorId);
        }
    }
}
