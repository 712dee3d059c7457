/*
 * Drives the check tab end to end through AppHarness. Each test signs in, opens the check tab,
 * picks project 100 through the project picker, searches for "gips" and checks one product, then
 * asserts on the CheckViewModel and on the pages its commands open. PickProject, ProjectTab and
 * Find are internal static so that other job tests can reuse these steps.
 */
using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using TortaTra.Mobile.PRO.Pages.Check;
using TortaTra.Mobile.PRO.ViewModels.Check;
using TortaTra.Mobile.PRO.ViewModels.Projects;
using TortaTra.Mobile.PRO.Views.Products;
using TortaTra.Mobile.PRO.Views.Projects;
using TortaTra.Mobile.PRO.Views.Tab;
using Xamarin.Forms;
using Xunit;
using Strings = TortaTra.Mobile.PRO.Resources.Resources;

namespace TortaTra.Mobile.PRO.Tests.Jobs
{
    /// <summary>
    /// H1-H4: the check tab, signed in; project 100 holds 1001 and not 1005.
    /// </summary>
    [Collection("Phone")]
    public class CheckJobTests : IDisposable
    {
        /// <summary>
        /// A field initializer: xUnit constructs the class once per test, so each test gets a newly
        /// started app and stub.
        /// </summary>
        private readonly AppHarness _app = new AppHarness();

        public void Dispose() => _app.Dispose();

        [Theory]
        [InlineData(1001, true)]
        [InlineData(1005, false)]
        public void H1_a_product_searched_from_the_check_tab_is_checked_against_the_picked_project(int product, bool found)
        {
            var check = CheckProduct(product);

            // Checking leaves the app on CheckPage, where exactly one of the two frames shows,
            // chosen by whether project 100 holds the product.
            Assert.IsType<CheckPage>(_app.Shown);
            Assert.True(check.SelectionIsCompleted);
            Assert.Equal(found, check.ShowProductExistsFrame);
            Assert.Equal(!found, check.ShowProductNotFoundFrame);
        }

        [Fact]
        public void H2_a_product_not_found_is_added_to_the_project()
        {
            var check = CheckProduct(1005);

            // The add goes through to the stub, so the product list read back from
            // /projects/100/products must now contain 1005.
            _app.Execute("AddProductToProjectCommand");

            Assert.Contains(_app.Alerts, a => a.Message == Strings.CheckProductAddedToProject);
            Assert.False(check.ShowProductNotFoundFrame);
            Assert.Contains(_app.Get<JArray>("/projects/100/products"), p => (int)p["productDistributorId"] == 1005);
        }

        [Theory]
        [InlineData(1001, "InfoCommand")]
        [InlineData(1005, "FeedbackCommand")]
        public void H3_info_or_feedback_opens_the_delivery_information(int product, string command)
        {
            CheckProduct(product);

            _app.Execute(command);

            var delivery = _app.ViewModel<ProjectsDeliveryInformationViewModel>();
            // ProjectContainsProduct follows the product: it is true for 1001, reached through
            // Info, and false for 1005, reached through Feedback.
            Assert.Equal(command == "InfoCommand", delivery.ProjectContainsProduct);
            Assert.NotEmpty(delivery.ProductDeliveryCompanies);
        }

        [Theory]
        [InlineData("NewCheckCommand", 100)]
        [InlineData("CancelCommand", null)]
        public void H4_a_new_check_keeps_the_project_and_cancel_clears_both(string command, int? project)
        {
            var check = CheckProduct(1002);

            _app.Execute(command);

            // A new check keeps ProjectId at 100, cancel sets it to null, and both clear the
            // product.
            Assert.Equal(project, check.ProjectId);
            Assert.Null(check.Products);
            Assert.False(check.SelectionIsCompleted || check.ShowProductExistsFrame);

            // the next product's card shows its own status bits: 1002 has a safety data sheet, 1001 none
            _app.Execute("NavigateToSearchCommand", viewModel: Find<ProductsSelectionView>(_app.Shown));
            _app.Execute("SearchCommand", "gips");
            _app.Execute("CheckProductFromCellCommand", 1001);
            Assert.False(Find<ProductBitsView>(_app.Shown).ContainsSDS);
        }

        /// <summary>
        /// Signed in, the check tab: project 100 through the project picker, then the product
        /// through a search for "gips".
        /// </summary>
        private CheckViewModel CheckProduct(int product)
        {
            _app.SignIn();
            _app.Execute("CheckNavigationCommand");
            PickProject(_app, Find<ProjectsSelectionView>(_app.Shown), 100);
            _app.Execute("NavigateToSearchCommand", viewModel: Find<ProductsSelectionView>(_app.Shown));
            _app.Execute("SearchCommand", "gips");
            _app.Execute("CheckProductFromCellCommand", product);
            return _app.ViewModel<CheckViewModel>();
        }

        /// <summary>
        /// Picks the project through the picker that the selection view opens (G13).
        /// </summary>
        internal static void PickProject(AppHarness app, Element selectionView, int project)
        {
            // SelectProjectCommand on the selection view opens the picker; its first page's list
            // view model then gets ProjectsSelectedCommand with the matching project, followed by
            // its own SelectProjectCommand.
            app.Execute("SelectProjectCommand", viewModel: selectionView);
            // The picker's first page content is bound to the list view model that the next two
            // commands run on.
            var list = app.ViewModel<SelectableProjectsViewModel>().Pages[0].Content.BindingContext;
            app.Execute("ProjectsSelectedCommand", ((SelectableProjectsListViewModel)list).Projects.Where(p => p.Data.Id == project).ToList(), list);
            app.Execute("SelectProjectCommand", viewModel: list);
        }

        /// <summary>
        /// Signed in: project 100's overview from the check tab's project card, on the tab asked.
        /// </summary>
        internal static T ProjectTab<T>(AppHarness app, int tab)
        {
            app.SignIn();
            app.Execute("CheckNavigationCommand");
            var selection = Find<ProjectsSelectionView>(app.Shown);
            PickProject(app, selection, 100);
            app.Execute("SelectedProjectTappedCommand", viewModel: selection);
            app.Execute("TabChangedCommand", tab, Find<TabView>(app.Shown));
            // The tab index is both the TabChangedCommand parameter and the page whose
            // BindingContext is returned, so T must match that tab's view model.
            return (T)app.ViewModel<ProjectAggregateViewModel>().Pages[tab].Content.BindingContext;
        }

        /// <summary>
        /// Searches depth first: it returns root if root is a T, otherwise it searches the logical
        /// children plus the Content of a ContentView or ScrollView. Nulls are skipped, the first
        /// match wins, and null comes back when nothing matches.
        /// </summary>
        internal static T Find<T>(Element root) where T : Element =>
            root as T ?? ((IElementController)root).LogicalChildren.Append((root as ContentView)?.Content).Append((root as ScrollView)?.Content)
                .Where(e => e != null).Select(Find<T>).FirstOrDefault(e => e != null);
    }
}
