using System;
using System.Collections.Generic;
using System.Linq;
using TortaTra.Mobile.PRO.Cells;
using TortaTra.Mobile.PRO.Pages.Products;
using TortaTra.Mobile.PRO.ViewModels.Products;
using TortaTra.Mobile.PRO.Views.Entries;
using TortaTra.Mobile.PRO.Views.Tab;
using Xamarin.Forms;
using Xunit;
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
        /// The first view of that type inside the element (a page's content, a view's children).
        /// </summary>
        internal static T Find<T>(Element root) where T : Element =>
            root as T ?? ((IElementController)root).LogicalChildren.Select(Find<T>).FirstOrDefault(found => found != null);

        private void Search(string text)
        {
            var entry = Find<SearchEntry>(_app.Shown);
            _app.Run(() => entry.SearchText.Value = text);
            _app.Execute("SearchButtonTappedCommand", viewModel: entry);
        }

        /// <summary>
        /// Taps the product's row in the list shown (the list makes a ProductCell for each row).
        /// </summary>
        private void TapProduct(string name)
        {
            var product = _app.ViewModel<ProductsSearchResultsViewModel>().Products.First(p => p.Name == name);
            _app.Run(() => new ProductCell { Product = product }.OnProductTapped(null, EventArgs.Empty));
        }

        /// <summary>
        /// Selects that tab of the product overview, as the tab bar does, and gives back its view model.
        /// </summary>
        private T OverviewTab<T>(int index)
        {
            var tabs = Find<TabView>(_app.Shown);
            _app.Execute("TabChangedCommand", index, tabs);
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
            Assert.Equal(4, results.Products.Count);
            Assert.All(results.Products, p => Assert.Contains("Gips", p.Name));
        }
    
        [Theory]
        [InlineData("")]
        [InlineData("   ")]
        public void D1_an_empty_search_shows_required_and_opens_nothing(string text)
        {
            _app.SelectTab(2);
            Search(text);

            Assert.IsType<ProductSearchPage>(_app.Shown);
            Assert.Equal(Strings.RequiredWithStar, Assert.Single(_app.Alerts).Message);
        }

        [Fact]
        public void D5_D6_D9_D10_the_overview_of_a_found_product_shows_its_details_manufacturer_and_dealers()
        {
            _app.SelectTab(2);
            Search("gips");
            TapProduct("Gipsplate Standard 12,5 mm");

            Assert.IsType<ProductAggregatePage>(_app.Shown);
            Assert.Equal(1001, OverviewTab<ProductDetailsViewModel>(0).Product.ProductDistributorId);
            Assert.Equal("Nordic Gips AS", OverviewTab<ProductManufacturerViewModel>(2).Account.Name);
            var dealers = OverviewTab<ProductDealersViewModel>(3);
            Assert.Equal(2, dealers.Dealers.Count);

            _app.Execute("OpenDealerCommand", dealers.Dealers[0], dealers);

            Assert.IsType<ProductDealerPage>(_app.Shown);
            Assert.Equal(dealers.Dealers[0].Name, _app.ViewModel<ProductDealerViewModel>().Account.Name);
        }
    }
}
