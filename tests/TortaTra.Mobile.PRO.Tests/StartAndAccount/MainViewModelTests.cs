/*
 * Checks which tabs MainViewModel builds from the view factory, based on sign-in and the requested
 * tab. The factory proxy answers every call with a new ContentPage, and each call's name shows the
 * view model type resolved. The settings proxy answers every call with the signedIn flag.
 */
using System;
using System.Linq;
using TortaTra.Mobile.PRO.Application.Interfaces.Settings;
using TortaTra.Mobile.PRO.Enums;
using TortaTra.Mobile.PRO.NavigationParameters;
using TortaTra.Mobile.PRO.Services;
using TortaTra.Mobile.PRO.ViewModels.Initial;
using Xamarin.Forms;
using Xunit;

namespace TortaTra.Mobile.PRO.Tests.StartAndAccount
{
    public class MainViewModelTests
    {
        /// <summary>
        /// Guests get Login, Scan, Search and More; a signed-in user gets Add products, Check,
        /// Take picture, Projects and More, with the tab asked for selected (none for Default).
        /// </summary>
        [Theory]
        [InlineData(false, SelectedMainTab.Default, "Login,Scan,ProductSearch,OtherPages", null)]
        [InlineData(true, SelectedMainTab.Check, "AddProducts,Check,TakePicture,Projects,OtherPages", 1)]
        [InlineData(true, SelectedMainTab.Projects, "AddProducts,Check,TakePicture,Projects,OtherPages", 3)]
        public void The_tabs_follow_the_sign_in(bool signedIn, SelectedMainTab tab, string tabs, int? selected)
        {
            var views = Recorder<IViewFactory>.Create(out var resolved, (name, args) => new ContentPage());
            // Every settings call answers the same bool, whatever method is asked.
            var main = new MainViewModel(views, Recorder<IAppSettingsService>.Create(out _, (name, args) => signedIn), null);
            main.ConfigureView(new MainParameter { SelectedTab = tab });

            // Appearing twice must not add pages; the resolved calls must still match the tab list
            // exactly.
            main.OnViewAppearing(null, EventArgs.Empty);
            main.OnViewAppearing(null, EventArgs.Empty);

            // The text between the first '<' and the next ',' or '>' is the first type argument,
            // for example "LoginViewModel".
            Assert.Equal(tabs.Split(',').Select(t => t + "ViewModel"), resolved.Calls.Select(c => c.Name.Split('<', ',', '>')[1]));
            Assert.Equal(resolved.Calls.Count, main.Pages.Count);
            // The selected index follows the tab order: Check is 1 and Projects is 3. Default
            // selects nothing, so the index is null.
            Assert.Equal(selected, main.SelectedPageIndex);
        }
    }
}
