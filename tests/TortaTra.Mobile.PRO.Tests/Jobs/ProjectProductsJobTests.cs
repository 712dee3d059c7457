using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using TortaTra.Mobile.PRO.Application.Models.UserInterface;
using TortaTra.Mobile.PRO.Business.Models;
using TortaTra.Mobile.PRO.Entities;
using TortaTra.Mobile.PRO.Pages.Products;
using TortaTra.Mobile.PRO.Pages.Projects;
using TortaTra.Mobile.PRO.ViewModels.Products;
using TortaTra.Mobile.PRO.ViewModels.Projects;
using TortaTra.Mobile.PRO.Views.Products;
using TortaTra.Mobile.PRO.Views.Projects;
using Xunit;
using Strings = TortaTra.Mobile.PRO.Resources.Resources;

namespace TortaTra.Mobile.PRO.Tests.Jobs
{
    /// <summary>
    /// G13 (the project picker) and G14 (add products to a project) from the Add products tab,
    /// G15 (delivery information) and G16 (feedback) from the Check tab (after H1), of a
    /// signed-in start against the stubs.
    /// </summary>
    [Collection("Phone")]
    public class ProjectProductsJobTests : IDisposable
    {
        private readonly AppHarness _app = new AppHarness();

        public ProjectProductsJobTests()
        {
            _app.SignIn();
            _app.Execute("AddProductsNavigationCommand");
        }

        public void Dispose() => _app.Dispose();

        private T ViewOnPage<T>() => AppHarness.All(_app.Shown).OfType<T>().Single();

        /// <summary>
        /// Picks the project through the picker: from the top level, or from the sub-projects of
        /// the top-level project given.
        /// </summary>
        private void PickProject(int projectId, int? parentId = null)
        {

            _app.Execute("SelectProjectCommand", null, ViewOnPage<ProjectsSelectionView>());
            Assert.IsType<SelectableProjectsPage>(_app.Shown);
            var list = ProjectsJobTests.Tab<SelectableProjectsListViewModel>(_app, 0);
            if (parentId.HasValue)
            {
                // the sub-projects badge on its row
                var row = list.Projects.Select(p => p.Data.Id).ToList().IndexOf(parentId.Value);
                _app.Execute("SubProjectsClickedCommandInternal", null, ProjectsJobTests.Cell(_app, 0, row));
                Assert.IsType<SelectableProjectSubProjectsPage>(_app.Shown);
                var subProjects = _app.ViewModel<SelectableProjectSubProjectsViewModel>();
                _app.Execute("ProjectsSelectedCommand", subProjects.SubProjects.Where(p => p.Data.Id == projectId).ToList(), subProjects);
                _app.Execute("SelectProjectCommand", null, subProjects);
                return;
            }

            _app.Execute("ProjectsSelectedCommand", list.Projects.Where(p => p.Data.Id == projectId).ToList(), list);
            _app.Execute("SelectProjectCommand", null, list);
        }

        /// <summary>
        /// Searches products through the product selection and picks those of the given ids.
        /// </summary>
        private void PickProducts(string search, params int[] ids)
        {
            _app.Execute("NavigateToSearchCommand", null, ViewOnPage<ProductsSelectionView>());
            _app.Execute("SearchCommand", search);
            var results = _app.ViewModel<SelectableProductsSearchResultsViewModel>();
            _app.Execute("ProductsSelectedCommand", results.Products.Where(p => ids.Contains(p.Data.ProductDistributorId)).ToList(), results);
            _app.Execute("CompleteProductsSelectionCommand", null, results);
        }

        /// <summary>
        /// The chosen project comes back to the page that asked, from the top level or from a
        /// sub-project list, and shows as a card.
        /// </summary>
        [Theory]
        [InlineData(200, null, "Kaikanten boliger")]
        [InlineData(101, 100, "Nordbyen skole - byggetrinn 1")]
        public void G13_the_picked_project_returns_to_the_asking_page(int projectId, int? parentId, string name)
        {
            PickProject(projectId, parentId);

            Assert.IsType<AddProductsPage>(_app.Shown);
            Assert.Equal(projectId, _app.ViewModel<AddProductsViewModel>().ProjectId);
            Assert.Equal(name, ViewOnPage<ProjectsSelectionView>().ProjectInfo.Name);
        }

        [Fact]
        public void G14_the_chosen_products_are_added_to_the_chosen_project()
        {
            PickProject(200);
            PickProducts("gips", 1001, 1002);
            Assert.True(_app.ViewModel<AddProductsViewModel>().SelectionIsCompleted);

            _app.Execute("AddProductCommand");

            Assert.Equal(Strings.ProductsAddedSuccessfully, _app.Alerts.Last().Message);
            Assert.Null(_app.ViewModel<AddProductsViewModel>().ProjectId);
            Assert.Equal(new[] { 1005, 1001, 1002 }, _app.Get<JArray>("/projects/200/products").Select(p => (int)p["productDistributorId"]));
        }

        [Fact]
        public void G14_products_without_a_project_are_not_added()
        {
            PickProducts("gips", 1001);

            _app.Execute("AddProductCommand");

            Assert.Equal(Strings.ErrorOccurred, _app.Alerts.Last().Message);
            Assert.Equal(new[] { 1001 }, _app.ViewModel<AddProductsViewModel>().Products.Select(p => p.ProductDistributorId));
        }
        /// <summary>
        /// From the Check tab: project 100 and the product checked (H1), then its info (in the
        /// project) or feedback (not in it) button.
        /// </summary>
        private ProjectsDeliveryInformationViewModel DeliveryInformation(int product)
        {
            _app.SelectTab(1);
            PickProject(100);
            _app.Execute("NavigateToSearchCommand", null, ViewOnPage<ProductsSelectionView>());
            _app.Execute("SearchCommand", "gips");
            _app.Execute("CheckProductFromCellCommand", product);
            _app.Execute(product == 1001 ? "InfoCommand" : "FeedbackCommand");
            Assert.IsType<ProjectsDeliveryInformationPage>(_app.Shown);
            return _app.ViewModel<ProjectsDeliveryInformationViewModel>();
        }

        private string[] Companies => _app.ViewModel<ProjectsDeliveryInformationViewModel>().ProductDeliveryCompanies.Select(c => c.CompanyName).ToArray();

        /// <summary>
        /// The product's deliveries to the project, or all the project's deliveries when it does
        /// not hold the product; searched by company.
        /// </summary>
        [Theory]
        [InlineData(1001, "Byggvare Grossist AS")]
        [InlineData(1005, "Byggvare Grossist AS,Proff Byggvarer AS,Byggvare Grossist AS")]
        public void G15_the_delivery_information_lists_the_delivering_companies(int product, string companies)
        {
            var delivery = DeliveryInformation(product);

            Assert.Equal(companies.Split(','), Companies);
            _app.Execute("SearchChangedCommand", "proff", delivery);
            Assert.Equal(companies.Split(',').Where(c => c.StartsWith("Proff")), Companies);
        }

        [Fact]
        public void G16_feedback_calls_or_mails_the_project_responsible()
        {
            DeliveryInformation(1001);
            _app.Execute("FeedbackCommand", null, AppHarness.Cells(_app.Shown)[0]);
            Assert.IsType<ProjectFeedbackPage>(_app.Shown);

            _app.Execute("CallCommand");
            _app.Execute("EmailCommand");

            var uris = Platform.PhonePlatform.OpenedUris.Select(u => Uri.UnescapeDataString(u.OriginalString)).ToArray();
            Assert.Equal("tel:+47 900 11 111", uris[0]);
            Assert.StartsWith("mailto:per.berg@byggmester-nord.example.no?subject=", uris[1]);
            Assert.Contains("Gipsplate Standard 12,5 mm", uris[1]);
            Assert.Contains("Nordic Gips AS", uris[1]);
            Assert.Contains("Byggmester Nord AS", uris[1]);
            Assert.Contains("P-2024-001", uris[1]);

            _app.Execute("ProjectTappedCommand");
            Assert.IsType<ProjectAggregatePage>(_app.Shown);
        }
    }
}
