/*
 * Drives the favourites screens end to end through AppHarness, signed in as the harness's fixed
 * contact, and checks both what the view models show and what the API stub stores. OpenFavorites
 * reaches the favourite products through the tab at index 4. Stored reads the stored ids back from
 * the stub, so the toggle test can check that the server and the open list stay in step.
 */
using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using TortaTra.Mobile.PRO.Cells;
using TortaTra.Mobile.PRO.DependencyResolution;
using TortaTra.Mobile.PRO.Pages.Favorites;
using TortaTra.Mobile.PRO.Pages.Products;
using TortaTra.Mobile.PRO.Services;
using TortaTra.Mobile.PRO.ViewModels.Favorites;
using TortaTra.Mobile.PRO.ViewModels.Products;
using TortaTra.Mobile.PRO.Views.Buttons;
using TortaTra.Mobile.PRO.Views.ToolbarItems;
using Xunit;
using Strings = TortaTra.Mobile.PRO.Resources.Resources;

namespace TortaTra.Mobile.PRO.Tests.Jobs
{
    /// <summary>
    /// F1, F2 and D11: Ola's favourite products and companies, and the favourite toggle.
    /// </summary>
    [Collection("Phone")]
    public class FavoritesJobTests : IDisposable
    {
        private readonly AppHarness _app = new AppHarness();

        public void Dispose() => _app.Dispose();

        /// <summary>
        /// Signs in and opens the favourite products from the More tab.
        /// </summary>
        private FavoriteProductsViewModel OpenFavorites()
        {
            // Commands run on the shown page's view model, so each step depends on the page that
            // the step before it left on screen.
            _app.SignIn();
            _app.Execute("AddProductsNavigationCommand");
            _app.SelectTab(4);
            _app.Execute("FavoriteProductsCommand");
            Assert.IsType<FavoriteProductsPage>(_app.Shown);
            return _app.ViewModel<FavoriteProductsViewModel>();
        }

        /// <summary>
        /// $..productDistributorId finds the ids at any depth of the returned object, so their
        /// order follows the stub's JSON.
        /// </summary>
        private int[] Stored() =>
            _app.Get<JObject>($"/users/{AppHarness.Ola}/favorite-products").SelectTokens("$..productDistributorId").Select(id => (int)id).ToArray();

        [Fact]
        public void F1_the_favourite_products_are_listed()
        {
            var favorites = OpenFavorites();

            Assert.Equal(1001, Assert.Single(favorites.VisibleProducts).ProductDistributorId);
            Assert.False(favorites.NoFavoriteProductsAvailable);
        }

        [Fact]
        public void D11_the_overview_toggles_the_favourite_on_the_server_and_in_the_favourites_list()
        {
            var favorites = OpenFavorites();
            var product = favorites.VisibleProducts.Single();
            // The cell is built by hand and its tap handler is called on the main thread, which
            // opens the product's overview as a tapped row would.
            _app.Run(() => new FavoriteProductCell { Product = product }.OnProductTapped(null, EventArgs.Empty));
            Assert.IsType<ProductAggregatePage>(_app.Shown);
            var toggle = _app.Shown.ToolbarItems.OfType<FavoriteToolbarItem>().Single();

            // The first toggle removes the product: the stub's list empties, and the favourites
            // list, still open beneath the overview, drops it as well. The second toggle adds it
            // back.
            _app.Run(() => toggle.Command.Execute(null));
            Assert.Empty(Stored());
            Assert.Empty(favorites.VisibleProducts);
            _app.Run(() => toggle.Command.Execute(null));

            Assert.Equal(new[] { 1001 }, Stored());
            Assert.Single(favorites.VisibleProducts);
            // Alerts accumulate from the app's start, so the two toggles must leave exactly these
            // two messages, in this order.
            Assert.Equal(new[] { Strings.SuccessfullyRemovedFromFavorite, Strings.SuccessfullyAddedToFavorite }, _app.Alerts.Select(a => a.Message));
        }

        /// <summary>
        /// More › Favourite companies, the row shown when signed in.
        /// </summary>
        [Fact]
        public void F2_the_favourite_companies_are_listed_once_and_one_opens_as_a_dealer()
        {
            _app.SignIn();
            _app.Execute("AddProductsNavigationCommand");
            _app.SelectTab(4);
            // The row is the ImageTextButton whose text is the localized favourite companies
            // label, and Single fails if that row is missing or appears twice.
            var row = AppHarness.All(_app.Shown).OfType<ImageTextButton>().Single(b => b.Text == Strings.FavoriteCompanies);
            Assert.True(row.IsVisible);
            _app.Run(() => row.Command.Execute(null));
            Assert.IsType<FavoriteCompaniesPage>(_app.Shown);
            var company = Assert.Single(_app.ViewModel<FavoriteCompaniesViewModel>().VisibleCompanies);
            Assert.Equal("Nordic Gips AS", company.Name);

            _app.Execute("OpenCompanyCommand", company.AccountId);

            Assert.IsType<ProductDealerPage>(_app.Shown);
            Assert.Equal("Nordic Gips AS", _app.ViewModel<ProductDealerViewModel>().Account.Name);
            // Popping the dealer page returns to the companies list, which must still hold one
            // company rather than a second copy of it.
            _app.Run(() => DependencyResolver.Resolve<INavigationService>().PopAsync());
            Assert.Single(_app.ViewModel<FavoriteCompaniesViewModel>().VisibleCompanies);
        }
    }
}
