/*
 * Exercises the invited-company screens and supplier invitations, signed in. OpenInvitedCompany
 * opens project 100's sub-contractors tab (index 1) through the shared ProjectTab helper. It then
 * builds a ContractorCell for the single contractor there and fires its tap by reflection, which
 * leads to the invited company's aggregate view model. The tests then switch tabs with
 * TabChangedCommand, read each tab's list by reflection on its binding context, and check the stub
 * server for the stored invitation.
 */
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;
using TortaTra.Mobile.PRO.Cells;
using TortaTra.Mobile.PRO.Pages.InvitedCompanies;
using TortaTra.Mobile.PRO.Pages.Projects;
using TortaTra.Mobile.PRO.ViewModels.InvitedCompanies;
using TortaTra.Mobile.PRO.ViewModels.Projects;
using TortaTra.Mobile.PRO.Views.Tab;
using Xamarin.Forms;
using Xunit;
using Strings = TortaTra.Mobile.PRO.Resources.Resources;
using static TortaTra.Mobile.PRO.Tests.Jobs.CheckJobTests;

namespace TortaTra.Mobile.PRO.Tests.Jobs
{
    /// <summary>
    /// J1-J3: project 100's invited company 110 and the suppliers to invite, signed in.
    /// </summary>
    [Collection("Phone")]
    public class InvitedCompaniesJobTests : IDisposable
    {
        private readonly AppHarness _app = new AppHarness();

        public void Dispose() => _app.Dispose();

        [Fact]
        public void J1_a_tapped_contractor_opens_the_invited_company_overview_and_its_map()
        {
            var company = OpenInvitedCompany();

            Assert.IsType<InvitedCompanyAggregatePage>(_app.Shown);
            Assert.Equal("Elektro Vest AS", company.InvitedCompanyName);
            // The overview is expected to hold seven pages; the tab indices used below fall within
            // them.
            Assert.Equal(7, company.Pages.Count);

            _app.Execute("NavigateToMapsCommand");

            Assert.IsType<InvitedCompanyLocationsPage>(_app.Shown);
            Assert.Single(_app.ViewModel<InvitedCompanyLocationsViewModel>().Locations);
        }

        /// <summary>
        /// Each row pairs a tab index with the name of the list property on that tab's view model;
        /// tabs 4 and 5 both expose Documents.
        /// </summary>
        [Theory]
        [InlineData(3, "Products")]
        [InlineData(4, "Documents")]
        [InlineData(5, "Documents")]
        public void J2_the_invited_company_tabs_show_its_products_and_documents(int tab, string list)
        {
            var company = OpenInvitedCompany();

            _app.Execute("TabChangedCommand", tab, Find<TabView>(_app.Shown));

            var model = company.Pages[tab].Content.BindingContext;
            // GetProperty returns null for an unknown name, which makes GetValue throw.
            // Assert.Single then requires exactly one item in the list.
            Assert.Single((IEnumerable)model.GetType().GetProperty(list).GetValue(model));
        }

        [Fact]
        public void J2_a_product_removed_from_the_invited_company_stays_out_of_its_searched_list()
        {
            var company = OpenInvitedCompany();
            _app.Execute("TabChangedCommand", 3, Find<TabView>(_app.Shown));
            var products = (InvitedCompanyProductsViewModel)company.Pages[3].Content.BindingContext;

            // The Delete answer is set before the removal command, for the prompt that removal
            // raises.
            _app.Press(Strings.Delete);
            _app.Execute("ProductRemovedFromProjectCommand", products.Products.Single().ProductDistributorId, products);
            // An empty search reloads the list, and the removed product must not come back with
            // it.
            _app.Execute("SearchChangedCommand", "", products);

            Assert.Empty(products.Products);
        }

        [Fact]
        public void J3_a_supplier_found_from_the_sub_contractors_tab_is_invited_to_the_project()
        {
            _app.Execute("NavigateToSearchCompaniesCommand", viewModel: ProjectTab<ProjectSubContractorsViewModel>(_app, 1));
            _app.Execute("SearchCommand", "AS");
            var result = _app.ViewModel<InviteSupplierSearchResultViewModel>();
            // The row index comes from the order of Suppliers and assumes the cells are listed in
            // that same order. A missing name gives -1, and the indexing below then fails.
            var row = result.Suppliers.Select(s => s.Name).ToList().IndexOf("Rørlegger Hansen AS");

            // a tap on its row
            _app.Execute("SupplierSelectedCommandInternal", null, AppHarness.Cells(_app.Shown)[row]);
            Assert.True(result.SupplierSelected);
            _app.Execute("InviteSupplierCommand");

            Assert.Contains(_app.Alerts, a => a.Message == Strings.Success);
            Assert.IsType<ProjectAggregatePage>(_app.Shown);
            // The stub's supplier list for project 100 must now include organisation element 503.
            Assert.Contains(_app.Get<JArray>("/project/100/suppliers"), s => (int)s["OrganizationElementId"] == 503);
        }

        /// <summary>
        /// Project 100's sub-contractors tab (G6), a tap on its one contractor, Elektro Vest AS (110).
        /// </summary>
        private InvitedCompanyAggregateViewModel OpenInvitedCompany()
        {
            var contractors = ProjectTab<ProjectSubContractorsViewModel>(_app, 1);
            // ParentProjectId is set by hand here, as the list would set it on the cell.
            var cell = new ContractorCell { Contractor = contractors.SubContractors.Single(), ParentProjectId = 100 };
            // The list raises the tapped row's Tapped through Cell.OnTapped.
            _app.Run(() => typeof(Cell).GetMethod("OnTapped", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(cell, null));
            return _app.ViewModel<InvitedCompanyAggregateViewModel>();
        }
    }
}
