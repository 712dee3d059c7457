/*
 * Builds the main tab layout. MainViewModel fills Pages once with root pages resolved through the
 * view factory. A logged-in user gets add products, check, take picture and projects, a guest gets
 * login, scan and product search, and both sets end with the "more" page. ConfigureView stores the
 * requested tab, and each appearance turns it into SelectedPageIndex, whose numbers follow the
 * logged-in page order. OtherPagesViewModel backs that last page with commands that open the
 * language, favourites, account, privacy, contact and about pages, open help in a web view, and
 * restart the app at home.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using TortaTra.Mobile.PRO.Application.Interfaces.Settings;
using TortaTra.Mobile.PRO.Application.Models.UserInterface;
using TortaTra.Mobile.PRO.Business.Interfaces.Services;
using TortaTra.Mobile.PRO.Enums;
using TortaTra.Mobile.PRO.ViewModels.Interfaces;
using Xamarin.Forms;
using TortaTra.Mobile.PRO.NavigationParameters;
using TortaTra.Mobile.PRO.ViewModels.Account;
using TortaTra.Mobile.PRO.ViewModels.Base;
using TortaTra.Mobile.PRO.ViewModels.Check;
using TortaTra.Mobile.PRO.ViewModels.Images;
using TortaTra.Mobile.PRO.ViewModels.Products;
using TortaTra.Mobile.PRO.ViewModels.Projects;
using TortaTra.Mobile.PRO.ViewModels.Scan;
using TortaTra.Mobile.PRO.Application.Models.Enums;
using TortaTra.Mobile.PRO.Services;
using TortaTra.Mobile.PRO.Application.Interfaces.Device;
using TortaTra.Mobile.PRO.Commands;
using TortaTra.Mobile.PRO.ViewModels.Favorites;
using TortaTra.Mobile.PRO.ViewModels.Settings;
using TortaTra.Mobile.PRO.ViewModels.Web;

namespace TortaTra.Mobile.PRO.ViewModels.Initial
{
    public class MainViewModel : ViewModelBase, IParameterizedViewModel<MainParameter>
    {
        private readonly IViewFactory _viewFactory;
        private readonly IAppSettingsService _appSettingsService;
        private readonly IUserConsentService _userConsentService;
        /// <summary>
        /// Tab requested by the caller. It is null when no parameter was given, and then
        /// SelectedPageIndex is left as it was.
        /// </summary>
        private SelectedMainTab? _selectedTab;
        private IList<Page> _pages;
        private int? _selectedPageIndex;

        #region PageData
        public override string PageTitle => Resources.Resources.MainPage;
        public override bool RequiresAuthentication => false;
        public IList<Page> Pages
        {
            get => _pages;
            set => SetProperty(ref _pages, value);
        }
        public int? SelectedPageIndex
        {
            get => _selectedPageIndex;
            set => SetProperty(ref _selectedPageIndex, value);
        }
        #endregion

        public MainViewModel(IViewFactory viewFactory, IAppSettingsService appSettingsService,
            IUserConsentService userConsentService)
        {
            _viewFactory = viewFactory;
            _appSettingsService = appSettingsService;
            _userConsentService = userConsentService;
        }

        public void ConfigureView(MainParameter mainParameter)
        {
            _selectedTab = mainParameter?.SelectedTab;
        }

        public override async void OnViewAppearing(object sender, EventArgs e)
        {
            if (_selectedTab != null)
            {
                // Indices follow the order in which PopulatePages adds pages for a logged-in user,
                // so TakePicture maps to 2, the third page added, and Default clears the
                // selection. For a guest, the same indices point at login, scan, search and the
                // "more" page.
                switch (_selectedTab)
                {
                    case SelectedMainTab.Default:
                        SelectedPageIndex = null;
                        break;
                    case SelectedMainTab.AddProducts:
                        SelectedPageIndex = 0;
                        break;
                    case SelectedMainTab.Check:
                        SelectedPageIndex = 1;
                        break;
                    case SelectedMainTab.TakePicture:
                        SelectedPageIndex = 2;
                        break;
                    case SelectedMainTab.Projects:
                        SelectedPageIndex = 3;
                        break;
                }
            }
            // On the first appearance the index is set before any pages exist.
            PopulatePages();
        }

        private void PopulatePages()
        {
            // Pages are built only once per instance, so later appearances keep the first set even
            // if the login state has changed.
            if (Pages != null && Pages.Any())
            {
                return;
            }

            // The empty list is assigned first, so SetProperty notifies only for that list, and
            // the following Adds change the same list without going through the setter.
            Pages = new List<Page>();

            Page firstPage;

            if (_appSettingsService.UserIsLoggedIn())
            {
                // logged in user pages
                firstPage = _viewFactory.ResolveRootPage<AddProductsViewModel>();
                Pages.Add(firstPage);

                var check = _viewFactory.ResolveRootPage<CheckViewModel>();
                Pages.Add(check);

                var takePicture = _viewFactory.ResolveRootPage<TakePictureViewModel>();
                Pages.Add(takePicture);

                var projects = _viewFactory.ResolveRootPage<ProjectsViewModel>();
                Pages.Add(projects);
            }
            else
            {
                firstPage = _viewFactory.ResolveRootPage<LoginViewModel>();
                Pages.Add(firstPage);

                // The scan tab only browses: it selects no products and is not popped after
                // scanning, because it is a root tab.
                var scanParameter = new ScanParameter
                {
                    ProductsSelectionMode = ProductsSelectionMode.None,
                    PopPageAfterScan = false
                };

                var scan = _viewFactory.ResolveRootPage<ScanViewModel, ScanParameter>(scanParameter);
                Pages.Add(scan);

                var productSearchParameter = new ProductSearchParameter
                {
                    ProductsSelectionMode = ProductsSelectionMode.None
                };

                var search = _viewFactory.ResolveRootPage<ProductSearchViewModel, ProductSearchParameter>(
                    productSearchParameter);
                Pages.Add(search);
            }

            // The firstPage variable is reused here for the last tab, which both branches end
            // with.
            firstPage = _viewFactory.ResolveRootPage<OtherPagesViewModel>();
            Pages.Add(firstPage);
        }
    }

    public class OtherPagesViewModel : ViewModelBase
    {
        private readonly IViewFactory _viewFactory;
        private readonly INavigationService _navigationService;
        private readonly IAppSettingsService _appSettingsService;
        private readonly IDeviceService _deviceService;
        private const string HelpUrl = "https://helpdesk.example/support/solutions/folders/80000434816";
        /// <summary>
        /// Holds the login state read once in the constructor, so it reflects the state at the time
        /// the page was created.
        /// </summary>
        private bool _userIsLoggedIn;
        public ICommand LanguagesCommand { get; set; }
        public ICommand PrivacyPolicyCommand { get; set; }
        public ICommand AboutCommand { get; set; }
        public ICommand ContactCommand { get; set; }
        public ICommand HelpCommand { get; set; }
        public ICommand HomeCommand { get; set; }
        public ICommand AccountCommand { get; set; }
        public ICommand FavoriteProductsCommand { get; set; }
        public ICommand FavoriteCompaniesCommand { get; set; }

        public override string PageTitle => Resources.Resources.More;
        public override AppIcon? PageIcon => AppIcon.More;
        public override bool RequiresAuthentication => false;
        public bool UserIsLoggedIn
        {
            get => _userIsLoggedIn;
            set => SetProperty(ref _userIsLoggedIn, value);
        }

        public OtherPagesViewModel(IViewFactory viewFactory, INavigationService navigationService,
            IAppSettingsService appSettingsService, IDeviceService deviceService)
        {
            _viewFactory = viewFactory;
            _appSettingsService = appSettingsService;
            _navigationService = navigationService;
            _deviceService = deviceService;

            // Most entries are plain navigation commands. Home and Help need custom steps, so they
            // use async methods.
            LanguagesCommand = new NavigationCommand<LanguagesViewModel>(_navigationService);
            FavoriteProductsCommand = new NavigationCommand<FavoriteProductsViewModel>(_navigationService);
            FavoriteCompaniesCommand = new NavigationCommand<FavoriteCompaniesViewModel>(_navigationService);
            AccountCommand = new NavigationCommand<AccountViewModel>(_navigationService);
            HomeCommand = new AsyncCommand(NavigateToHomeAsync);
            HelpCommand = new AsyncCommand(OpenHelpAsync);
            PrivacyPolicyCommand = new NavigationCommand<PrivacyPolicyViewModel>(_navigationService);
            ContactCommand = new NavigationCommand<SendFeedbackViewModel>(_navigationService);
            AboutCommand = new NavigationCommand<AboutViewModel>(_navigationService);
            UserIsLoggedIn = _appSettingsService.UserIsLoggedIn();
        }

        private async Task NavigateToHomeAsync()
        {
            // for ios enough time to change back to main view
            await Task.Delay(10);
            // Restarts the app through the navigation service instead of pushing a page.
            _navigationService.ReInitializeApp(false, true);
        }

        private async Task OpenHelpAsync()
        {
            // Help opens inside WebViewModel with a localized header and the fixed help address.
            var webViewParameter = new WebViewParameter
            {
                Header = Resources.Resources.Help,
                Url = HelpUrl
            };

            await _navigationService.NavigateToAsync<WebViewModel, WebViewParameter>(webViewParameter);
        }
    }
}
