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
    /// G13 (the project picker) and G14 (add products to a project) from the Add products tab of
    /// a signed-in start against the stubs.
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

        private T ViewOnPage<T>() => ProjectsJobTests.All(_app.Shown).OfType<T>().Single();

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
                _app.Execute("SubProjectsClickedCommand", parentId.Value, list);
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
    }
}
