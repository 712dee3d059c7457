/*
 * Drives the Projects tab through an AppHarness and checks what the screens show, what the view
 * models hold and what the server returns. Each test gets a new instance, so it starts signed in
 * on the projects page, as the constructor sets up. The helpers find the single TabView on the
 * shown page, switch its tab with TabChangedCommand, read the first ExtendedListView on a tab, or
 * pick a cell by row. Several tests call Tab and throw away its result before calling Rows, so the
 * tab is on screen before its list is read. Tab, Rows and Cell are internal static so that other
 * job test classes can use them on their own harness.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using TortaTra.Mobile.PRO.Business.Models;
using TortaTra.Mobile.PRO.Cells;
using TortaTra.Mobile.PRO.Entities;
using TortaTra.Mobile.PRO.Pages.Projects;
using TortaTra.Mobile.PRO.ViewModels.Projects;
using TortaTra.Mobile.PRO.Views.Base;
using TortaTra.Mobile.PRO.Views.ListViews;
using TortaTra.Mobile.PRO.Views.Tab;
using Xamarin.Forms;
using Xunit;
using Strings = TortaTra.Mobile.PRO.Resources.Resources;

namespace TortaTra.Mobile.PRO.Tests.Jobs
{
    /// <summary>
    /// G1-G12 (projects: list, map, create, the overview and its tabs) from the Projects tab of a
    /// signed-in start against the stubs.
    /// </summary>
    [Collection("Phone")]
    public class ProjectsJobTests : IDisposable
    {
        /// <summary>
        /// Each test instance builds its own harness, and Dispose releases it, so no state carries
        /// over between tests; the "Phone" collection keeps xUnit from running them in parallel
        /// with other classes in that collection.
        /// </summary>
        private readonly AppHarness _app = new AppHarness();

        public ProjectsJobTests()
        {
            _app.SignIn();
            _app.Execute("ProjectsNavigationCommand");
        }

        public void Dispose() => _app.Dispose();

        /// <summary>
        /// The tab of the shown page's tab view at that index, brought on the screen as a tap on
        /// its header does; its view model.
        /// </summary>
        internal static T Tab<T>(AppHarness app, int index)
        {
            var tabs = AppHarness.All(app.Shown).OfType<TabView>().Single();
            // Switching runs through the harness's Run, as the header tap would, before the
            // binding context is read.
            app.Run(() => tabs.TabChangedCommand.Execute(index));
            // The content's BindingContext is cast to T, so a wrong T throws InvalidCastException;
            // callers that only want to switch tabs pass object.
            return (T)tabs.PageViews.ElementAt(index).Content.BindingContext;
        }

        /// <summary>
        /// What the list on the tab at that index shows.
        /// </summary>
        internal static IEnumerable<T> Rows<T>(AppHarness app, int index) =>
            AppHarness.All(AppHarness.All(app.Shown).OfType<TabView>().Single().PageViews.ElementAt(index).Content).OfType<ExtendedListView>().First().ItemsSource.Cast<T>();

        /// <summary>
        /// Reading List switches the page to tab 0 each time.
        /// </summary>
        private ProjectsListViewModel List => Tab<ProjectsListViewModel>(_app, 0);

        /// <summary>
        /// Opens the project of that row as a tap on its cell does.
        /// </summary>
        private void OpenProject(int row)
        {
            // Row 1 is project 100, because the list shows 200 first and 100 second (see G1); the
            // type check confirms that the overview opened.
            _app.Execute("OpenProjectCommand", null, Cell(_app, 0, row));
            Assert.IsType<ProjectAggregatePage>(_app.Shown);
        }

        /// <summary>
        /// The cell of that row in the list on the shown page's tab at that index.
        /// </summary>
        internal static Cell Cell(AppHarness app, int tab, int row) =>
            AppHarness.Cells(AppHarness.All(app.Shown).OfType<TabView>().Single().PageViews.ElementAt(tab).Content)[row];

        /// <summary>
        /// SearchCommand runs with no parameter, so the text has to be set on ProjectsViewModel
        /// first; the command reads it from there.
        /// </summary>
        private void Search(string text)
        {
            _app.ViewModel<ProjectsViewModel>().SearchText = text;
            _app.Execute("SearchCommand");
        }

        [Fact]
        public void G1_the_project_list_shows_the_users_projects_and_searches_them()
        {
            Assert.IsType<ProjectsPage>(_app.Shown);
            Assert.Equal(new[] { 200, 100 }, Rows<ProjectMainInfo>(_app, 0).Select(p => p.Id));

            Search("nordbyen");
            Assert.Equal(new[] { 100 }, Rows<ProjectMainInfo>(_app, 0).Select(p => p.Id));

            Search("no such project");
            Assert.Empty(Rows<ProjectMainInfo>(_app, 0));
            // An empty result also sets the list's NoSearchResultsMatched flag, so the view can
            // show its empty state.
            Assert.True(List.NoSearchResultsMatched);
        }

        [Fact]
        public void G2_the_map_shows_the_located_projects_and_filters_them_by_address()
        {
            // searched before the map tab is first opened
            Search("bryggen");
            // The map tab first opens after the search and still shows only the matching
            // locations, so the search filters the map as well.
            var map = Tab<ProjectsMapViewModel>(_app, 1);
            Assert.NotEmpty(map.Locations);
            Assert.All(map.Locations, l => Assert.Contains("Bryggen", l.Address));

            // An empty search brings back the locations of both projects.
            Search("");
            Assert.Contains(map.Locations, l => l.Address.Contains("Bryggen 12"));
            Assert.Contains(map.Locations, l => l.Address.Contains("Skoleveien 1"));
        }
        /// <summary>
        /// Opens the create form from the list's button and fills it in; the fields not given are
        /// those of a valid project.
        /// </summary>
        private ProjectCreateViewModel CreateForm(params (string Field, string Value)[] values) => CreateForm(List, values);

        /// <summary>
        /// from is the view model that runs NavigateToProjectCreateCommand: the projects list for a
        /// top-level project, the sub-projects tab for a sub-project.
        /// </summary>
        private ProjectCreateViewModel CreateForm(object from, params (string Field, string Value)[] values)
        {
            _app.Execute("NavigateToProjectCreateCommand", null, from);
            var form = _app.ViewModel<ProjectCreateViewModel>();
            // These defaults make a valid project; any key in values replaces its default, so a
            // test changes only the field it is about.
            var fields = new Dictionary<string, string>
            {
                ["ProjectName"] = "Fjordparken", ["ProjectId"] = "P-2025-100", ["EmailAddress"] = "fjordparken@example.no",
                ["PhoneNumber"] = "+47 22 00 22 00", ["Address"] = "Fjordveien 2", ["PostalCode"] = "0150", ["City"] = "Oslo",
                ["ContactName"] = "Ola Nordmann", ["ContactEmail"] = "ola.nordmann@example.no", ["ContactPhoneNumber"] = "+47 900 88 888"
            };
            foreach (var (field, value) in values)
            {
                fields[field] = value;
            }

            // Each key must name a ValidatableObject<string> property on ProjectCreateViewModel;
            // otherwise GetProperty returns null or the cast fails, and the test throws before it
            // submits.
            foreach (var field in fields)
            {
                ((Validation.ValidatableObject<string>)typeof(ProjectCreateViewModel).GetProperty(field.Key).GetValue(form)).Value = field.Value;
            }

            return form;
        }

        [Fact]
        public void G3_a_created_project_is_held_by_the_server_and_listed()
        {
            CreateForm();
            _app.Execute("SubmitProjectDataCommand");

            // Single requires exactly one alert, so any extra alert fails the test.
            Assert.Equal(Strings.ProjectCreatedSuccessfully, _app.Alerts.Single().Message);
            Assert.IsType<ProjectsPage>(_app.Shown);
            var created = Rows<ProjectMainInfo>(_app, 0).Single(p => p.Name == "Fjordparken");
            // The new project's id is read from the list, then its information is fetched from the
            // server, where the project id is held under projectIds.
            Assert.Equal("P-2025-100", (string)_app.Get<JObject>($"/projects/{created.Id}/information")["projectIds"]);
        }

        [Fact]
        public void G3_a_sub_project_created_from_the_sub_projects_tab_is_held_below_its_project()
        {
            OpenProject(1);
            // A form opened from the sub-projects tab carries the sub-project title, unlike one
            // opened from the list.
            var form = CreateForm(Tab<ProjectSubProjectsViewModel>(_app, 2));
            Assert.Equal(Strings.SubProjectCreate, form.PageTitle);
            _app.Execute("SubmitProjectDataCommand");

            Assert.IsType<ProjectAggregatePage>(_app.Shown);
            Assert.Equal("Fjordparken", Rows<ProjectMainInfo>(_app, 2).Last().Name);
            // After the sub-project is created, the server holds five project locations for
            // project 100.
            Assert.Equal(5, _app.Get<JArray>("/projects/100/project-locations").Count);
        }

        [Fact]
        public void G3_a_taken_project_id_is_refused_and_the_form_stays()
        {
            // P-2024-001 is already the id of project 100 (see G5), so the server refuses it.
            CreateForm(("ProjectId", "P-2024-001"));
            _app.Execute("SubmitProjectDataCommand");

            Assert.Equal(Strings.DuplicatedProjectIdError, _app.Alerts.Single().Message);
            Assert.IsType<ProjectCreatePage>(_app.Shown);
        }

        /// <summary>
        /// Missing fields and invalid e-mails show their errors; a start after the end is told in an
        /// alert; nothing is sent.
        /// </summary>
        [Theory]
        [InlineData("ProjectName", "", "RequiredWithStar", null)]
        [InlineData("ContactEmail", "ola.nordmann", "EmailAddressIsInvalid", null)]
        [InlineData(null, null, null, "IncorrectFromToDates")]
        public void G3_a_mistake_in_the_form_is_shown_and_nothing_is_created(string field, string value, string error, string alert)
        {
            // With no field given, City is set to Oslo, its default, so only the dates can be
            // wrong. For example, the IncorrectFromToDates row starts tomorrow and ends today; the
            // other rows start and end today, which passes.
            var form = CreateForm((field ?? "City", value ?? "Oslo"));
            form.StartDate.Value = alert == null ? DateTime.Today : DateTime.Today.AddDays(1);
            form.EstimatedEndDate.Value = DateTime.Today;
            _app.Execute("SubmitProjectDataCommand");

            Assert.IsType<ProjectCreatePage>(_app.Shown);
            // A field error raises no alert. The date error raises exactly one, whose text is
            // looked up by the resource name in alert.
            Assert.Equal(alert == null ? new string[0] : new[] { Strings.ResourceManager.GetString(alert) }, _app.Alerts.Select(a => a.Message));
            if (field != null)
            {
                var invalid = (Validation.ValidatableObject<string>)typeof(ProjectCreateViewModel).GetProperty(field).GetValue(form);
                // The field must hold exactly one error, the resource string named by error.
                Assert.Equal(Strings.ResourceManager.GetString(error), invalid.Errors.Single());
            }

            // 301 would be the new project's id
            Assert.Throws<System.Net.Http.HttpRequestException>(() => _app.Get<JObject>("/projects/301/information"));
        }
        [Fact]
        public void G4_a_tapped_project_opens_its_overview_with_seven_tabs()
        {
            OpenProject(1);

            // Opening row 1 shows Nordbyen skole, which is project 100.
            Assert.Equal("Nordbyen skole", _app.ViewModel<ProjectAggregateViewModel>().ProjectName);
            Assert.Equal(new[] { Strings.General, Strings.SubContractors, Strings.SubProjects, Strings.Products, Strings.Documents, Strings.SDS, Strings.Pictures },
                AppHarness.All(_app.Shown).OfType<TabView>().Single().PageHeaders);

            // The Check toolbar item takes the open project along, so the check view model
            // receives id 100.
            _app.TapToolbarItem(Application.Models.UserInterface.AppIcon.Check);
            Assert.Equal(100, _app.ViewModel<ViewModels.Check.CheckViewModel>().ProjectId);
        }

        [Fact]
        public void G5_the_details_tab_shows_the_project_and_its_responsible()
        {
            OpenProject(1);

            var details = Tab<ProjectDetailsViewModel>(_app, 0).ProjectInfo;
            // The tuple checks name, project id, postcode and responsible person in one assertion.
            Assert.Equal(("Nordbyen skole", "P-2024-001", "0560", "Per Berg"), (details.Name, details.ProjectIds, details.Postcode, details.ResponsibleName));
        }

        [Fact]
        public void G6_the_sub_contractors_tab_lists_the_invited_companies()
        {
            OpenProject(1);

            // The result is discarded; the call only brings the sub-contractors tab on screen so
            // its list can be read.
            Tab<ProjectSubContractorsViewModel>(_app, 1);
            Assert.Equal(new[] { "Elektro Vest AS" }, Rows<ContractorMainInfo>(_app, 1).Select(c => c.Name));
        }

        [Fact]
        public void G7_the_sub_projects_tab_lists_and_sorts_the_sub_projects()
        {
            OpenProject(1);

            var subProjects = Tab<ProjectSubProjectsViewModel>(_app, 2);
            Assert.Equal(new[] { 101, 102 }, Rows<ProjectMainInfo>(_app, 2).Select(p => p.Id));

            // Selecting the last sorting option and running the command turns 101, 102 into 102,
            // 101.
            subProjects.SortingOptions.Last().IsSelected = true;
            _app.Execute("SortingOptionChangedCommand", null, subProjects);
            Assert.Equal(new[] { 102, 101 }, Rows<ProjectMainInfo>(_app, 2).Select(p => p.Id));
        }

        [Fact]
        public void G8_a_product_removed_from_the_products_tab_leaves_the_list_and_the_project()
        {
            OpenProject(1);

            var products = Tab<ProjectProductsViewModel>(_app, 3);
            Assert.Equal(new[] { 1001, 1003, 1002, 1004 }, Rows<MessagedObservableProjectProduct>(_app, 3).Select(p => p.ProductDistributorId));

            // the delete icon on its row
            _app.Press(Strings.Delete);
            // Row 0 of the products tab is product 1001, the first in the list above.
            _app.Execute("RemoveFromProjectCommand", null, Cell(_app, 3, 0));

            Assert.Equal(Strings.ProductRemovedSuccessfully, _app.Alerts.Last().Message);
            Assert.Equal(new[] { 1003, 1002, 1004 }, Rows<MessagedObservableProjectProduct>(_app, 3).Select(p => p.ProductDistributorId));
            // The server's product list for project 100 must match the shown list, so the removal
            // reached the server and did not only change the view.
            Assert.Equal(new[] { 1003, 1002, 1004 }, _app.Get<JArray>("/projects/100/products").Select(p => (int)p["productDistributorId"]));

            // and stays out of the list when it is sorted again
            _app.Execute("SortingOptionChangedCommand", null, products);
            Assert.DoesNotContain(1001, Rows<MessagedObservableProjectProduct>(_app, 3).Select(p => p.ProductDistributorId));
        }

        [Fact]
        public void G8_the_products_tab_stays_unloaded_when_the_server_cannot_be_reached()
        {
            OpenProject(1);
            // The server stops after the overview has opened but before the products tab is first
            // shown, so only that tab's load fails.
            _app.StopServer();

            var products = Tab<ProjectProductsViewModel>(_app, 3);

            // A failed load leaves Products null and must still clear IsBusy, or the tab would
            // look busy forever.
            Assert.Null(products.Products);
            Assert.False(products.IsBusy);
        }

        [Fact]
        public void G8_a_product_searched_from_the_products_tab_is_added_to_the_project()
        {
            OpenProject(1);
            // The search is opened from the products tab's view model, so the add page that
            // follows already knows project 100.
            _app.Execute("AddProductFromSearchCommand", null, Tab<ProjectProductsViewModel>(_app, 3));
            _app.Execute("SearchCommand", "gips");
            // 1005 is passed as the product id of the tapped cell.
            _app.Execute("AddProductFromCellCommand", 1005);

            var addProducts = _app.ViewModel<ViewModels.Products.AddProductsViewModel>();
            // Only product 1005 is chosen, and it is bound to project 100, before
            // AddProductCommand sends it.
            Assert.Equal((100, 1005), (addProducts.ProjectId, addProducts.Products.Single().ProductDistributorId));
            _app.Execute("AddProductCommand");
            Assert.Contains(_app.Get<JArray>("/projects/100/products"), p => (int)p["productDistributorId"] == 1005);
        }

        /// <summary>
        /// G9 all documents of the project's products, G10 only the safety data sheets.
        /// </summary>
        [Theory]
        [InlineData(4, "5001,5002,5003,5006,5004,5005,5007")]
        [InlineData(5, "5004,5007")]
        public void G9_G10_the_documents_tabs_list_the_products_documents(int tab, string documents)
        {
            OpenProject(1);

            Tab<object>(_app, tab);
            // Ids are joined into a string so that each InlineData row can give the expected order
            // as one value.
            Assert.Equal(documents, string.Join(",", Rows<Document>(_app, tab).Select(d => d.KortId)));
        }

        /// <summary>
        /// The documents tab's type filters: the safety data sheets, then the declarations of
        /// performance.
        /// </summary>
        [Fact]
        public void G9_the_documents_tab_filters_by_document_type()
        {
            OpenProject(1);
            var documents = Tab<ProjectDocumentsViewModel>(_app, 4);

            // Selects exactly the option of that type and clears all the others, then runs
            // FilterOptionChangedCommand so the list refilters.
            void Filter(Application.Models.Enums.DocumentType type)
            {
                foreach (var option in documents.FilterOptions)
                {
                    option.IsSelected = option.DocumentType == type;
                }

                _app.Execute("FilterOptionChangedCommand", null, documents);
            }

            Filter(Application.Models.Enums.DocumentType.SDS);
            // SDS keeps 5004 and 5007, the same set the SDS tab shows in G10.
            Assert.Equal(new[] { 5004, 5007 }, Rows<Document>(_app, 4).Select(d => d.KortId));
            Filter(Application.Models.Enums.DocumentType.DoP);
            Assert.Equal(new[] { 5001, 5006 }, Rows<Document>(_app, 4).Select(d => d.KortId));
        }

        [Fact]
        public void G11_the_pictures_tab_shows_the_pictures_of_the_project_and_below()
        {
            OpenProject(1);

            // Tab 6 is the last of the seven tabs, so the PageViews.Last() below is the pictures
            // tab.
            Assert.Equal(new[] { 1, 2 }, Tab<ProjectPicturesViewModel>(_app, 6).PictureIds);
            // the pictures can be tapped open
            Assert.True(AppHarness.All(AppHarness.All(_app.Shown).OfType<TabView>().Single().PageViews.Last().Content).OfType<Views.GridViews.ExtendedGridView>().Single().IsEnabled);
        }

        [Fact]
        public void G12_the_overview_map_shows_the_locations_of_the_project_and_below()
        {
            OpenProject(1);
            // NavigateToMapsCommand runs on the overview's view model with no parameter.
            _app.Execute("NavigateToMapsCommand");

            Assert.IsType<ProjectLocationsPage>(_app.Shown);
            // The overview map shows four locations, for the project and the sub-projects below
            // it.
            Assert.Equal(4, _app.ViewModel<ProjectLocationsViewModel>().Locations.Count());
        }
    }
}
