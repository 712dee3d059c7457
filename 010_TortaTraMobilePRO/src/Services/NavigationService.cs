/*
 * Drives page navigation for an app whose root page is expected to be a BottomTabbedPage: pushes,
 * pops and modal calls act on the Navigation of that tab page's CurrentPage, the selected tab.
 * Pages come from IViewFactory, which resolves a page for a view model type, optionally handing it
 * a parameter. Initialize and ReInitializeApp replace App.Current.MainPage outright.
 * ReInitializeApp first asks the API whether this app version must or should be updated, then
 * picks an update page, the home page or the main page. When the root is not a BottomTabbedPage,
 * pops and modal calls do nothing, while a push makes the new page the root.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TortaTra.Mobile.PRO.ViewModels.Base;
using Xamarin.Forms;
using TortaTra.Mobile.PRO.Data.External.Interfaces;
using TortaTra.Mobile.PRO.Pages.Base;
using TortaTra.Mobile.PRO.Application.Interfaces.Settings;
using TortaTra.Mobile.PRO.ViewModels.Interfaces;
using TortaTra.Mobile.PRO.ViewModels.NotifyUpdate;
using TortaTra.Mobile.PRO.Application.Interfaces.Pages;
using TortaTra.Mobile.PRO.ViewModels.Initial;
using TortaTra.Mobile.PRO.NavigationParameters;
using TortaTra.Mobile.PRO.Enums;

namespace TortaTra.Mobile.PRO.Services
{
    public class NavigationService : INavigationService
    {
        /// <summary>
        /// Builds every page this service shows, except pages passed in directly.
        /// </summary>
        private readonly IViewFactory _viewFactory;
        private readonly IAppSettingsService _appSettingsService;
        /// <summary>
        /// Supplies the current version string sent with the version check in ReInitializeApp.
        /// </summary>
        private readonly IAppInfoService _appInfoService;
        private readonly IApiConnectService _apiConnectService;

        public NavigationService(IViewFactory viewFactory, IAppSettingsService appSettingsService, IAppInfoService appInfoService, IApiConnectService apiConnectService)
        {
            _viewFactory = viewFactory;
            _appSettingsService = appSettingsService;
            _appInfoService = appInfoService;
            _apiConnectService = apiConnectService;
        }

        /// <summary>
        /// Replaces the root with the page for InitialViewModel. Unless that page is a
        /// BottomTabbedPage, later pushes replace the root again instead of stacking.
        /// </summary>
        public void Initialize()
        {
            var initialPage = _viewFactory.Resolve<InitialViewModel>();
            ApplyMainPage(initialPage);
        }

        /// <summary>
        /// Pops only the selected tab's stack and leaves modal pages alone.
        /// </summary>
        public async Task PopAsync()
        {
            if (App.Current.MainPage is BottomTabbedPage mainPage && mainPage.CurrentPage != null)
            {
                await mainPage.CurrentPage.Navigation.PopAsync();
            }
        }

        public async Task PopToRootAsync()
        {

            if (App.Current.MainPage is BottomTabbedPage mainPage && mainPage.CurrentPage != null)
            {
                // false turns off the transition animation.
                await mainPage.CurrentPage.Navigation.PopToRootAsync(false);
            }
        }

        /// <summary>
        /// Returns true when a page of the view model's page type ends up on top of the selected
        /// tab's stack. Returns false when no such page is in the stack, when the tab is not a
        /// NavigationView, or when there is no tab root.
        /// </summary>
        public async Task<bool> PopToAsync<TViewModel>()
            where TViewModel : ViewModelBase
        {
            if (App.Current.MainPage is BottomTabbedPage mainPage && mainPage.CurrentPage != null)
            {
                var pageType = _viewFactory.ResolveType<TViewModel>();

                // Matching uses the exact runtime type, so a subclass of the resolved page type
                // does not count.
                if (!mainPage.CurrentPage.Navigation.NavigationStack.Any(p => p.GetType() == pageType))
                {
                    return false;
                }

                if (!(mainPage.CurrentPage is NavigationView currentPage))
                {
                    return false;
                }

                // Already on top, so nothing is removed or popped.
                if (currentPage.CurrentPage.GetType() == pageType)
                {
                    return true;
                }

                // Reverse puts the top page first, and Skip(1) leaves it out because the final
                // PopAsync removes it. Example: for stack [Root, A, B, C] with target A this gives
                // [B, A, Root]. The loop collects B and stops at A. B is removed, then PopAsync
                // takes C, leaving [Root, A]. The loop stops at the nearest match from the top.
                var pageStack = currentPage.Navigation.NavigationStack.Reverse().Skip(1).ToList();
                var pagesToRemove = new List<Page>();

                foreach (var page in pageStack)
                {
                    if (page.GetType() == pageType)
                    {
                        break;
                    }

                    pagesToRemove.Add(page);
                }

                // These removals are not animated; only the final pop of the top page is.
                foreach (var page in pagesToRemove)
                {
                    currentPage.Navigation.RemovePage(page);
                }

                await currentPage.PopAsync();

                return true;
            }

            return false;
        }

        /// <summary>
        /// Pushes onto the selected tab's stack. With popUpCurrentPage, the page that was on top
        /// before the push is then removed, so going back skips it. Example: [Root, A] pushed with
        /// B gives [Root, B].
        /// </summary>
        public async Task NavigateToAsync<TViewModel>(bool popUpCurrentPage = false)
            where TViewModel : ViewModelBase
        {
            var page = _viewFactory.Resolve<TViewModel>();

            await AddPageToCurrentNavigationStackAsync(page);

            if (popUpCurrentPage)
            {
                PopUpCurrentPage();
            }
        }

        /// <summary>
        /// Same as the overload above, but the factory passes argument to the view model, which
        /// implements IParameterizedViewModel&lt;TParameter&gt;.
        /// </summary>
        public async Task NavigateToAsync<TViewModel, TParameter>(TParameter argument, bool popUpCurrentPage = false)
            where TViewModel : ViewModelBase, IParameterizedViewModel<TParameter>
        {
            var newPage = _viewFactory.Resolve<TViewModel, TParameter>(argument);

            await AddPageToCurrentNavigationStackAsync(newPage);

            if (popUpCurrentPage)
            {
                PopUpCurrentPage();
            }
        }

        public async Task NavigateToAsync(Page page)
        {
            await AddPageToCurrentNavigationStackAsync(page);
        }

        /// <summary>
        /// Unlike a push, opening a modal does nothing when the root is not a BottomTabbedPage, and
        /// the resolved page is not shown.
        /// </summary>
        public async Task OpenModalAsync<TViewModel>()
            where TViewModel : ViewModelBase
        {
            var page = _viewFactory.Resolve<TViewModel>();

            await AddPageModalToCurrentNavigationStackAsync(page);
        }

        public async Task OpenModalAsync<TViewModel, TParameter>(TParameter argument)
            where TViewModel : ViewModelBase, IParameterizedViewModel<TParameter>
        {
            var page = _viewFactory.Resolve<TViewModel, TParameter>(argument);

            await AddPageModalToCurrentNavigationStackAsync(page);
        }

        public async Task OpenModalAsync(Page page)
        {
            await AddPageModalToCurrentNavigationStackAsync(page);
        }

        public async Task PopModalAsync()
        {
            // PopModalAsync is only called when the selected tab has at least one modal page open.
            if (App.Current.MainPage is BottomTabbedPage mainPage
                && mainPage.CurrentPage != null
                && mainPage.CurrentPage.Navigation.ModalStack.Count > 0)
            {
                await mainPage.CurrentPage.Navigation.PopModalAsync();
            }
        }

        /// <summary>
        /// async void: callers cannot await it. A version check that fails goes on to the
        /// login-based start page.
        /// </summary>
        public async void ReInitializeApp(bool checkUserConsents = true, bool checkAppVersion = true)
        {
            // The branches below always assign newPage: an update page if the check asks for one,
            // otherwise the home or main page.
            Page newPage = null;
            var isUpToDate = false;

            if (checkAppVersion)
            {
                var currentVersion = _appInfoService.GetAppCurrentVersion();

                try
                {
                    var checkAppVersionData = await _apiConnectService.CheckAppVersion(
                        Device.RuntimePlatform,
                        currentVersion);

                    // ForceUpdate takes precedence when both flags are set.
                    if (checkAppVersionData.ForceUpdate)
                    {
                        newPage = _viewFactory.Resolve<ForceUpdateViewModel>();
                    }
                    else if (checkAppVersionData.RecommendUpdate)
                    {
                        newPage = _viewFactory.Resolve<RecommendUpdateViewModel>();
                    }
                    else
                    {
                        isUpToDate = true;
                    }
                }
                catch (Exception)
                {
                    // The version could not be checked; continue with the login-based start page.
                    isUpToDate = true;
                }
            }

            // Reached when the check was skipped or found the app up to date. A page chosen for an
            // update is not touched.
            if (!checkAppVersion || isUpToDate)
            {
                if (_appSettingsService.UserIsLoggedIn())
                {
                    // checkUserConsents reaches the home page only through this parameter.
                    var homeParameter = new HomeParameter
                    {
                        CheckUserConsents = checkUserConsents
                    };

                    newPage = _viewFactory.Resolve<HomeViewModel, HomeParameter>(homeParameter);
                }
                else
                {
                    // Users who are not logged in get the main page on its default tab.
                    var mainParameter = new MainParameter
                    {
                        SelectedTab = SelectedMainTab.Default
                    };

                    newPage = _viewFactory.Resolve<MainViewModel, MainParameter>(mainParameter);
                }
            }

            // Setting MainPage drops the previous root page along with its tabs.
            ApplyMainPage(newPage);
        }

        /// <summary>
        /// Shows the action sheet on the selected tab's NavigationView and returns the text of the
        /// chosen button. Returns null without showing anything when the root or the tab has the
        /// wrong type.
        /// </summary>
        public async Task<string> DisplayActionSheetInCurrentNavigationStackAsync(string titleText, string cancelText, string destructionText, params string[] buttons)
        {
            if (App.Current.MainPage != null)
            {
                var bottomTabbedPage = App.Current.MainPage as BottomTabbedPage;

                if (bottomTabbedPage != null && bottomTabbedPage.CurrentPage != null)
                {
                    var currentPage = bottomTabbedPage.CurrentPage as NavigationView;

                    if (currentPage != null)
                    {
                        return await currentPage.DisplayActionSheet(titleText, cancelText, destructionText, buttons);
                    }
                }
            }

            return null;
        }

        private void ApplyMainPage(Page page)
        {
            App.Current.MainPage = page;
        }

        /// <summary>
        /// If the page on top of the tab's NavigationPage implements IPageEventManager,
        /// InvokePushedBack is called on it before PushAsync, while it is still the top page.
        /// </summary>
        private async Task AddPageToCurrentNavigationStackAsync(Page page)
        {
            if (App.Current.MainPage is BottomTabbedPage mainPage
                && mainPage.CurrentPage != null)
            {
                if (mainPage.CurrentPage is NavigationPage currentPage
                    && currentPage.CurrentPage is IPageEventManager pageEventManager)
                {
                    pageEventManager.InvokePushedBack();
                }

                await mainPage.CurrentPage.Navigation.PushAsync(page);
            }
            else
            {
                // No tab root: the page becomes the whole root, with no stack to go back through.
                ApplyMainPage(page);
            }
        }

        private static async Task AddPageModalToCurrentNavigationStackAsync(Page page)
        {
            if (App.Current.MainPage is BottomTabbedPage mainPage
                && mainPage.CurrentPage != null)
            {
                await mainPage.CurrentPage.Navigation.PushModalAsync(page);
            }
        }

        /// <summary>
        /// Removes the page just below the top of the selected tab's stack, which is the page that
        /// was on top before the latest push. Needs at least two pages. Example: for [Root, A, B],
        /// reversing gives [B, A, Root], Skip(1) then First picks A, leaving [Root, B].
        /// </summary>
        private void PopUpCurrentPage()
        {
            if (App.Current.MainPage is BottomTabbedPage mainPage
                 && mainPage.CurrentPage != null)
            {
                if (mainPage.CurrentPage is NavigationPage currentPage)
                {
                    if (currentPage.Navigation.NavigationStack.Count > 1)
                    {
                        var page = currentPage.Navigation.NavigationStack.Reverse().Skip(1).FirstOrDefault();
                        currentPage.Navigation.RemovePage(page);
                    }
                }
            }
        }
    }
}
