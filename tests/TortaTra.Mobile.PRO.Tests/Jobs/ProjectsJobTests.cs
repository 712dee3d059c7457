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
        private readonly AppHarness _app = new AppHarness();

        public ProjectsJobTests()
        {
            _app.SignIn();
            _app.Execute("ProjectsNavigationCommand");
        }

        public void Dispose() => _app.Dispose();

        internal static IEnumerable<Element> All(Element element) =>
            new[] { element }.Concat(((IElementController)element).LogicalChildren.SelectMany(All));

        /// <summary>
        /// The tab of the shown page's tab view at that index, brought on the screen as a tap on
        /// its header does; its view model.
        /// </summary>
        internal static T Tab<T>(AppHarness app, int index)
        {
            var tabs = All(app.Shown).OfType<TabView>().Single();
            app.Run(() => tabs.TabChangedCommand.Execute(index));
            return (T)tabs.PageViews.ElementAt(index).Content.BindingContext;
        }

        /// <summary>
        /// What the list on the tab at that index shows.
        /// </summary>
        internal static IEnumerable<T> Rows<T>(AppHarness app, int index) =>
            All(All(app.Shown).OfType<TabView>().Single().PageViews.ElementAt(index).Content).OfType<ExtendedListView>().First().ItemsSource.Cast<T>();

        private ProjectsListViewModel List => Tab<ProjectsListViewModel>(_app, 0);

        /// <summary>
        /// Opens the project of that row as a tap on its cell does.
        /// </summary>
        private void OpenProject(int row)
        {
            var list = All(All(_app.Shown).OfType<TabView>().Single().PageViews.First().Content).OfType<ExtendedListView>().First();
            _app.Execute("OpenProjectCommand", null, ((ITemplatedItemsView<Cell>)list).TemplatedItems[row]);
            Assert.IsType<ProjectAggregatePage>(_app.Shown);
        }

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
            Assert.True(List.NoSearchResultsMatched);
        }

        [Fact]
        public void G2_the_map_shows_the_located_projects_and_filters_them_by_address()
        {
            var map = Tab<ProjectsMapViewModel>(_app, 1);
            Assert.Contains(map.Locations, l => l.Address.Contains("Bryggen 12"));
            Assert.Contains(map.Locations, l => l.Address.Contains("Skoleveien 1"));

            Search("bryggen");
            Assert.NotEmpty(map.Locations);
            Assert.All(map.Locations, l => Assert.Contains("Bryggen", l.Address));
        }
    }
}
