using System;
using System.Linq;
using System.Reflection;
using TortaTra.Mobile.PRO.Application.Models.UserInterface;
using TortaTra.Mobile.PRO.Business.Interfaces.Services;
using TortaTra.Mobile.PRO.Cells;
using TortaTra.Mobile.PRO.DependencyResolution;
using TortaTra.Mobile.PRO.Pages.Map;
using TortaTra.Mobile.PRO.Pages.Web;
using TortaTra.Mobile.PRO.Platform;
using TortaTra.Mobile.PRO.ViewModels.Map;
using TortaTra.Mobile.PRO.ViewModels.Web;
using TortaTra.Mobile.PRO.Views.Tab;
using Xamarin.Forms;
using Xunit;
using Strings = TortaTra.Mobile.PRO.Resources.Resources;

namespace TortaTra.Mobile.PRO.Tests.Jobs
{
    /// <summary>
    /// K1 (the map) and K2 (the web view as document viewer; as help page see B8).
    /// </summary>
    [Collection("Phone")]
    public class MapAndWebJobTests : IDisposable
    {
        private readonly AppHarness _app = new AppHarness();

        public void Dispose() => _app.Dispose();

        /// <summary>
        /// From the projects tab, the sub-projects of Nordbyen skole (a tap on its cell's
        /// sub-projects count) and their map (its toolbar item, offered as they have locations).
        /// </summary>
        [Fact]
        public void K1_the_map_shows_the_locations_it_is_given()
        {
            _app.SignIn();
            _app.Execute("ProjectsNavigationCommand");
            _app.Execute("TabChangedCommand", 0, AppHarness.All(_app.Shown).OfType<TabView>().Single());
            var cell = AppHarness.Cells(_app.Shown).OfType<ProjectCell>().Single(c => c.Project.Id == 100);
            _app.Execute("OpenSubProjectsCommand", null, cell);

            _app.TapToolbarItem(AppIcon.Map);

            Assert.IsType<MapPage>(_app.Shown);
            var map = _app.ViewModel<MapViewModel>();
            Assert.Equal(new[] { 59.9228, 59.9231 }, map.Locations.Select(l => l.Latitude));
            Assert.False(map.NoLocationsAvailable);
        }

        /// <summary>
        /// A tap on a product's PDF document opens it in the web view; share hands the downloaded
        /// file to another app, e-mail to the mail app.
        /// </summary>
        [Fact]
        public void K2_a_document_in_the_web_view_is_shared_and_mailed()
        {
            var document = DependencyResolver.Resolve<IProductService>().GetProductDocumentsAsync(1001).GetAwaiter().GetResult().First(d => d.FileExtension == "pdf");
            var cell = new DocumentCell { Document = document };
            _app.Run(() => typeof(Cell).GetMethod("OnTapped", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(cell, null));
            var web = _app.ViewModel<WebViewModel>();
            Assert.Equal(document.Name, Assert.IsType<WebViewPage>(_app.Shown).Title);

            _app.TapToolbarItem(AppIcon.Share);
            _app.TapToolbarItem(AppIcon.Email);

            Assert.Single(PhonePlatform.OpenedUris);
            Assert.Single(PhonePlatform.Shared);
            Assert.Equal(new[] { Strings.EmailSentSuccessfully }, _app.Alerts.Select(a => a.Message));
        }
    }
}
