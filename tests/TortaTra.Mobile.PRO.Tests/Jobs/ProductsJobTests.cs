/*
 * Exercises product search, the product overview and its tabs, product picking for the add and
 * check tabs, the product request form and the orphan pages. Search types into the shown
 * SearchEntry on the UI context and runs its search command. TapProduct and the cell-based steps
 * build the list's cells by hand and call their tap handlers. OverviewTab selects a tab the way
 * the tab bar does and returns that tab's binding context. SignedInTab and Card take the harness
 * as a parameter. Box, Tap and Added read and toggle tick boxes in the selectable results and list
 * the picked products.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Newtonsoft.Json.Linq;
using System.Reflection;
using TortaTra.Mobile.PRO.Cells;
using TortaTra.Mobile.PRO.DependencyResolution;
using TortaTra.Mobile.PRO.Pages.Check;
using TortaTra.Mobile.PRO.Pages.Images;
using TortaTra.Mobile.PRO.Pages.Products;
using TortaTra.Mobile.PRO.Pages.Web;
using TortaTra.Mobile.PRO.Services;
using TortaTra.Mobile.PRO.ViewModels.Check;
using TortaTra.Mobile.PRO.ViewModels.Products;
using TortaTra.Mobile.PRO.ViewModels.Projects;
using TortaTra.Mobile.PRO.Views.Entries;
using TortaTra.Mobile.PRO.Views.Products;
using TortaTra.Mobile.PRO.Views.Projects;
using TortaTra.Mobile.PRO.Views.Validatable;
using TortaTra.Mobile.PRO.Views.Tab;
using Xamarin.Forms;
using Xunit;
using ZXing;
using ZXing.Net.Mobile.Forms;
using Strings = TortaTra.Mobile.PRO.Resources.Resources;

namespace TortaTra.Mobile.PRO.Tests.Jobs
{
    /// <summary>
    /// D1-D17: product search, results, selection, the product overview and its tabs, favourites,
    /// the product request, the basket and the orphan pages, from the app's start against the stubs.
    /// </summary>
    [Collection("Phone")]
    public class ProductsJobTests : IDisposable
    {
        private readonly AppHarness _app = new AppHarness();

        public void Dispose() => _app.Dispose();

        /// <summary>
        /// The views of that type inside the element (a page's content, a view's children).
        /// </summary>
        internal static IEnumerable<T> All<T>(Element root) where T : Element =>
            AppHarness.All(root).OfType<T>();

        /// <summary>
        /// Returns null when no such element exists; Execute is then handed a null context.
        /// </summary>
        internal static T Find<T>(Element root) where T : Element => All<T>(root).FirstOrDefault();

        private void Search(string text)
        {
            var entry = Find<SearchEntry>(_app.Shown);
            // SearchText is set inside Run so its binding updates on the harness's UI context
            // before the search runs.
            _app.Run(() => entry.SearchText.Value = text);
            _app.Execute("SearchButtonTappedCommand", viewModel: entry);
        }

        /// <summary>
        /// Taps the product's row in the list shown (the list makes a ProductCell for each row).
        /// </summary>
        private void TapProduct(string name)
        {
            var product = _app.ViewModel<ProductsSearchResultsViewModel>().Products.First(p => p.Name == name);
            // A new cell is built for the product rather than using the list's own cell, and its
            // tap handler opens the overview.
            _app.Run(() => new ProductCell { Product = product }.OnProductTapped(null, EventArgs.Empty));
        }

        /// <summary>
        /// Selects that tab of the product overview, as the tab bar does, and gives back its view model.
        /// </summary>
        private T OverviewTab<T>(int index)
        {
            var tabs = Find<TabView>(_app.Shown);
            _app.Execute("TabChangedCommand", index, tabs);
            // PositionSelectedCommand follows TabChangedCommand, as on the tab bar. The tab's view
            // model is then read from the page's BindingContext.
            _app.Execute("PositionSelectedCommand", null, tabs);
            return (T)_app.ViewModel<ProductAggregateViewModel>().Pages[index].BindingContext;
        }

        [Fact]
        public void D1_D2_a_guest_search_opens_the_results_with_the_matching_products()
        {
            _app.SelectTab(2);
            Search("gips");

            Assert.IsType<ProductSearchResultsPage>(_app.Shown);
            var results = _app.ViewModel<ProductsSearchResultsViewModel>();
            // "gips" matches four stub products, each with "Gips" in its name.
            Assert.Equal(4, results.Products.Count);
            Assert.All(results.Products, p => Assert.Contains("Gips", p.Name));
        }
    
        [Fact]
        public void D2_a_search_text_with_an_ampersand_is_searched_whole()
        {
            _app.SelectTab(2);
            // The whole text, ampersand included, is searched, and no stub product matches it.
            Search("gips & fuge");

            Assert.True(_app.ViewModel<ProductsSearchResultsViewModel>().NoProductsAvailable);
        }

        [Theory]
        [InlineData("")]
        [InlineData("   ")]
        public void D1_an_empty_search_shows_required_and_opens_nothing(string text)
        {
            _app.SelectTab(2);
            Search(text);

            Assert.IsType<ProductSearchPage>(_app.Shown);
            // Exactly one alert, carrying the required-field text; the search page stays shown.
            Assert.Equal(Strings.RequiredWithStar, Assert.Single(_app.Alerts).Message);
        }

        [Fact]
        public void D5_D6_D9_D10_the_overview_of_a_found_product_shows_its_details_manufacturer_and_dealers()
        {
            _app.SelectTab(2);
            Search("gips");
            TapProduct("Gipsplate Standard 12,5 mm");

            Assert.IsType<ProductAggregatePage>(_app.Shown);
            // Overview tabs used here: 0 details, 1 documents, 2 manufacturer, 3 dealers.
            Assert.Equal(1001, OverviewTab<ProductDetailsViewModel>(0).Product.ProductDistributorId);
            Assert.Equal("Nordic Gips AS", OverviewTab<ProductManufacturerViewModel>(2).Account.Name);
            var dealers = OverviewTab<ProductDealersViewModel>(3);
            Assert.Equal(2, dealers.Dealers.Count);

            // The first dealer is passed as the parameter, with the dealers view model as context.
            _app.Execute("OpenDealerCommand", dealers.Dealers[0], dealers);

            Assert.IsType<ProductDealerPage>(_app.Shown);
            Assert.Equal(dealers.Dealers[0].Name, _app.ViewModel<ProductDealerViewModel>().Account.Name);
        }
    
        [Fact]
        public void D7_the_status_of_a_non_compliant_product_shows_why()
        {
            _app.SelectTab(2);
            Search("gips");
            TapProduct("Gipsplate Våtrom 12,5 mm");
            _app.Execute("ProductBitsTappedCommand", viewModel: OverviewTab<ProductDetailsViewModel>(0));

            Assert.IsType<ProductStatusPage>(_app.Shown);
            Assert.NotEmpty(_app.ViewModel<ProductStatusViewModel>().NonCompliantDescriptions);
        }

        /// <summary>
        /// A pdf opens in the web view, a picture in the image page.
        /// </summary>
        [Theory]
        [InlineData("pdf", typeof(WebViewPage))]
        [InlineData("png", typeof(ImagePage))]
        public void D8_the_documents_tab_lists_the_documents_and_a_tap_opens_one(string extension, Type page)
        {
            _app.SelectTab(2);
            Search("gips");
            TapProduct("Gipsplate Standard 12,5 mm");
            var documents = OverviewTab<ProductDocumentsViewModel>(1).Documents;
            Assert.Equal(3, documents.Count);

            // The first document with the row's extension decides which page opens.
            var cell = new DocumentCell { Document = documents.First(d => d.FileExtension == extension) };
            // The list raises the tapped row's Tapped through Cell.OnTapped.
            _app.Run(() => typeof(Cell).GetMethod("OnTapped", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(cell, null));

            Assert.IsType(page, _app.Shown);
        }

        /// <summary>
        /// Signs in and opens the add-products (0) or check (1) tab from Home.
        /// </summary>
        internal static void SignedInTab(AppHarness app, int tab)
        {
            app.SignIn();
            // Tab 0 opens the add-products tab; any other value opens the check tab.
            app.Execute(tab == 0 ? "AddProductsNavigationCommand" : "CheckNavigationCommand");
        }

        /// <summary>
        /// Executes a command of the products selection card on the page shown.
        /// </summary>
        internal static void Card(AppHarness app, string command) =>
            app.Execute(command, viewModel: Find<ProductsSelectionView>(app.Shown));

        /// <summary>
        /// The tick box on the row of that product in the selectable results shown.
        /// </summary>
        private Views.Checkbox Box(int product) =>
            Find<Views.Checkbox>(AppHarness.Cells(_app.Shown)
                .OfType<SelectableProductCell>().Single(c => c.Product.Data.ProductDistributorId == product).View);

        /// <summary>
        /// Runs the tap command attached to the box, as a finger tap would.
        /// </summary>
        private void Tap(Views.Checkbox box) => _app.Run(() => XamEffects.Commands.GetTap(box).Execute(null));

        private IEnumerable<int> Added() =>
            _app.ViewModel<AddProductsViewModel>().Products.Select(p => p.ProductDistributorId);

        [Fact]
        public void D3_D14_products_picked_from_search_go_to_the_basket_and_from_there_to_the_add_page()
        {
            SignedInTab(_app, 0);
            Card(_app, "NavigateToSearchCommand");
            Search("gips");

            // the rows' tick boxes: ticked, cancelled (unticked) and ticked again
            var boxes = new[] { Box(1001), Box(1002) };
            // Taps each box in order: 1001, then 1002.
            void Tick() => Array.ForEach(boxes, Tap);
            Tick();
            // Cancelling must untick both boxes; they are then ticked again.
            _app.Execute("CancelCommand");
            Assert.All(boxes, box => Assert.False(box.IsChecked));
            Tick();
            Assert.All(boxes, box => Assert.True(box.IsChecked));
            _app.Execute("CompleteProductsSelectionCommand");
            // Both picks reach the add page, in the order they were ticked.
            Assert.Equal(new[] { 1001, 1002 }, Added());

            Card(_app, "ViewSelectedProductsCommand");
            Assert.IsType<SelectedProductsPage>(_app.Shown);
            // Removes 1002 by its id, so only 1001 goes on to the add page.
            _app.Execute("RemoveSelectedProductCommand", 1002);
            _app.Execute("AddAllProductsCommand");

            Assert.IsType<AddProductsPage>(_app.Shown);
            Assert.Equal(new[] { 1001 }, Added());
        }

        [Fact]
        public void D3_a_product_picked_in_an_earlier_search_is_unpicked_in_a_later_one()
        {
            SignedInTab(_app, 0);
            Card(_app, "NavigateToSearchCommand");
            Search("Gipsplate Standard");
            // Picks 1001 straight from its row, which leaves its box ticked in later searches.
            _app.Execute("AddProductFromCellCommand", 1001);
            Card(_app, "SelectMoreProductsCommand");
            _app.Execute("NavigateToProductsSearchCommand");
            Search("gips");
            Assert.True(Box(1001).IsChecked);

            // Unticks the earlier pick and ticks 1002, so only 1002 remains picked.
            Tap(Box(1001));
            Tap(Box(1002));
            _app.Execute("CompleteProductsSelectionCommand");

            Assert.Equal(new[] { 1002 }, Added());
        }

        [Fact]
        public void D5_submitting_the_overview_of_a_product_opened_while_adding_picks_it()
        {
            SignedInTab(_app, 0);
            Card(_app, "NavigateToSearchCommand");
            Search("gips");
            var product = _app.ViewModel<SelectableProductsSearchResultsViewModel>().Products.First(p => p.Data.ProductDistributorId == 1002);
            // Tapping a selectable row opens that product's overview; SubmitCommand there picks
            // the product.
            _app.Run(() => new SelectableProductCell { Product = product }.OnProductTapped(null, EventArgs.Empty));
            _app.Execute("SubmitCommand");

            Assert.IsType<AddProductsPage>(_app.Shown);
            Assert.Equal(new[] { 1002 }, Added());
        }

        [Fact]
        public void D15_select_more_searches_again_and_adds_to_the_products_already_picked()
        {
            SignedInTab(_app, 0);
            Card(_app, "NavigateToSearchCommand");
            Search("Gipsplate Standard");
            _app.Execute("AddProductFromCellCommand", 1001);

            Card(_app, "SelectMoreProductsCommand");
            Assert.IsType<ProductsPage>(_app.Shown);
            _app.Execute("NavigateToProductsSearchCommand");
            Search("Våtrom");
            // The second pick is added to the first rather than replacing it.
            _app.Execute("AddProductFromCellCommand", 1002);

            Assert.Equal(new[] { 1001, 1002 }, Added());
        }

        [Fact]
        public void D4_a_product_picked_from_search_on_the_check_tab_comes_back_to_the_check()
        {
            SignedInTab(_app, 1);
            Card(_app, "NavigateToSearchCommand");
            Search("gips");
            Assert.IsType<SelectableProductsToCheckPage>(_app.Shown);
            // Picking from a row on the check tab's results returns to the check with that
            // product.
            _app.Execute("CheckProductFromCellCommand", 1002);

            Assert.IsType<CheckPage>(_app.Shown);
            Assert.Equal(1002, Assert.Single(_app.ViewModel<CheckViewModel>().Products).ProductDistributorId);
        }
    
        /// <summary>
        /// A signed-in scan of an unknown code from the add tab, then the request page's form: a
        /// project picked in the picker, the name and supplier typed, the photos taken (the
        /// camera's blank picture) unless the supplier is left out.
        /// </summary>
        private ProductRequestFormViewModel FillRequestForm(bool withSupplier)
        {
            SignedInTab(_app, 0);
            // The scanner stub is given this code before the scan opens, so the scan reads it as
            // unknown.
            ZXingScannerPage.Present("4000000000006", BarcodeFormat.EAN_13);
            Card(_app, "NavigateToScanCommand");
            _app.Execute("NavigateToFormCommand");
            var form = _app.ViewModel<ProductRequestFormViewModel>();

            _app.Execute("SelectProjectCommand", viewModel: Find<SimpleProjectsSelectionView>(_app.Shown));
            // The cast with as yields null if page 0 has another view model, and the next line
            // then throws.
            var projects = _app.ViewModel<SelectableProjectsViewModel>().Pages[0].BindingContext as SelectableProjectsListViewModel;
            // Passes project 100 as the selection, then confirms it with SelectProjectCommand.
            _app.Execute("ProjectsSelectedCommand", projects.Projects.Where(p => p.Data.Id == 100).ToList(), projects);
            _app.Execute("SelectProjectCommand", viewModel: projects);
            // Each image picker on the form takes a picture, so the form gets one photo per
            // picker.
            foreach (var picker in All<ValidatableImagePicker>(_app.Shown))
            {
                _app.Execute("TakePictureCommand", viewModel: picker);
            }

            _app.Run(() =>
            {
                form.ProductName.Value = "Gipsplate Brann 15 mm";
                // An empty supplier fails validation, which the D13 missing-field test relies on.
                form.ProductSupplier.Value = withSupplier ? "Nordic Gips AS" : "";
            });
            _app.Execute("SendRequestFormCommand");
            return form;
        }

        [Fact]
        public void D13_the_product_request_is_sent_with_its_two_photos()
        {
            FillRequestForm(true);

            Assert.IsType<AddProductsPage>(_app.Shown);
            Assert.Equal(Strings.SuccessfullySentProductRequest, _app.Alerts.Last().Message);
            var request = _app.Get<JObject>("/temp-products/1");
            Assert.Equal("4000000000006", (string)request["GTIN"]);
            Assert.Equal(100, (int)request["ProjectId"]);
            // The stored request lists photo indexes 0 and 1, one for each picture taken.
            Assert.Equal(new[] { 0, 1 }, request["PhotoIndexes"].Select(i => (int)i));
        }

        [Fact]
        public void D13_a_request_with_a_field_missing_is_not_sent()
        {
            var form = FillRequestForm(false);

            Assert.IsType<ProductRequestFormPage>(_app.Shown);
            Assert.Equal(Strings.RequiredWithStar, Assert.Single(form.ProductSupplier.Errors));
            // Nothing was stored, so the stub's Get throws an HttpRequestException.
            Assert.Throws<HttpRequestException>(() => _app.Get<JObject>("/temp-products/1"));
        }

        /// <summary>
        /// Orphan pages, opened through the app's navigation as their code would be.
        /// </summary>
        [Fact]
        public void D16_the_filter_page_offers_the_three_document_filters()
        {
            _app.Run(() => DependencyResolver.Resolve<INavigationService>().NavigateToAsync<ProductFilterViewModel>());

            Assert.IsType<ProductFilterPage>(_app.Shown);
            // The three filter options, in this order.
            Assert.Equal(new[] { Strings.DoP, Strings.EcoLabel, Strings.AssemblyInstructions }, _app.ViewModel<ProductFilterViewModel>().FilterOptions);
        }

        [Fact]
        public void D17_the_not_found_page_shows_its_title()
        {
            _app.Run(() => DependencyResolver.Resolve<INavigationService>().NavigateToAsync<ProductNotFoundViewModel>());

            Assert.IsType<ProductNotFoundPage>(_app.Shown);
            // The page title comes from the resource text for a missing product.
            Assert.Equal(Strings.ProductNotFound, _app.Shown.Title);
        }
    }
}
