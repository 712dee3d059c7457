/*
 * Maps view model types to the page or embedded view types that display them, and builds those
 * pages with their view models configured and wired to lifecycle events. RegisterConnections fills
 * two dictionaries through Register and RegisterView: one for full pages and one for PageView
 * fragments. Register and RegisterView also hand each pair to DependencyResolver. The
 * parameterized Resolve methods pass a callback to the single-argument overloads, and that
 * callback hands the argument to the view model's ConfigureView. Root pages are wrapped in a
 * NavigationView whose Popped event drops the messaging subscriptions held by each popped page's
 * view model.
 */
using System;
using System.Collections.Generic;
using TortaTra.Mobile.PRO.Application.Interfaces.Messaging;
using TortaTra.Mobile.PRO.Application.Interfaces.Settings;
using TortaTra.Mobile.PRO.Application.Interfaces.UserInterface;
using TortaTra.Mobile.PRO.Application.Models.Messaging;
using TortaTra.Mobile.PRO.DependencyResolution;
using TortaTra.Mobile.PRO.ViewModels.Base;
using TortaTra.Mobile.PRO.ViewModels.Interfaces;
using TortaTra.Mobile.PRO.ViewModels.Images;
using TortaTra.Mobile.PRO.ViewModels.InvitedCompanies;
using TortaTra.Mobile.PRO.ViewModels.Initial;
using TortaTra.Mobile.PRO.ViewModels.Map;
using TortaTra.Mobile.PRO.ViewModels.NotifyUpdate;
using TortaTra.Mobile.PRO.ViewModels.Products;
using TortaTra.Mobile.PRO.ViewModels.Settings;
using TortaTra.Mobile.PRO.ViewModels.Account;
using TortaTra.Mobile.PRO.ViewModels.Web;
using TortaTra.Mobile.PRO.ViewModels.Projects;
using TortaTra.Mobile.PRO.ViewModels.Scan;
using TortaTra.Mobile.PRO.ViewModels.Check;
using TortaTra.Mobile.PRO.ViewModels.Favorites;
using TortaTra.Mobile.PRO.Views;
using TortaTra.Mobile.PRO.Views.Base;
using TortaTra.Mobile.PRO.Views.InvitedCompanies;
using TortaTra.Mobile.PRO.Views.Projects;
using TortaTra.Mobile.PRO.Views.Products;
using PRO.Pages.NotifyUpdate;
using TortaTra.Mobile.PRO.Pages.Account;
using TortaTra.Mobile.PRO.Pages.Base;
using TortaTra.Mobile.PRO.Pages.Favorites;
using TortaTra.Mobile.PRO.Pages.Images;
using TortaTra.Mobile.PRO.Pages.InvitedCompanies;
using TortaTra.Mobile.PRO.Pages.Map;
using TortaTra.Mobile.PRO.Pages.Projects;
using TortaTra.Mobile.PRO.Pages.Products;
using TortaTra.Mobile.PRO.Pages.Scan;
using TortaTra.Mobile.PRO.Pages.Check;
using TortaTra.Mobile.PRO.Pages.Settings;
using TortaTra.Mobile.PRO.Pages.Initial;
using TortaTra.Mobile.PRO.Pages.Web;
using Xamarin.Forms;

namespace TortaTra.Mobile.PRO.Services
{
    public partial class ViewFactory : IViewFactory
    {
        #region Attributes

        private readonly IImagesService _imagesService;
        private readonly IAppSettingsService _appSettingsService;
        private readonly IMessagingService _messagingService;
        /// <summary>
        /// View model type to page type, written only by Register and read by ResolveType. Entries
        /// are set through the indexer, so registering the same view model again replaces its page
        /// type instead of throwing.
        /// </summary>
        private readonly IDictionary<Type, Type> _map = new Dictionary<Type, Type>();
        /// <summary>
        /// View model type to PageView type, written by RegisterView and read by ResolveTypeView.
        /// It is kept apart from _map so one view model can have both a page and a view, as
        /// ProjectSubProjectsViewModel does in RegisterConnections.
        /// </summary>
        private readonly IDictionary<Type, Type> _viewMap = new Dictionary<Type, Type>();

        #endregion

        /// <summary>
        /// Only stores the services; no mappings exist until RegisterConnections (or
        /// Register/RegisterView) is called.
        /// </summary>
        public ViewFactory(
            IImagesService imagesService,
            IAppSettingsService appSettingsService,
            IMessagingService messagingService)
        {
            _imagesService = imagesService;
            _appSettingsService = appSettingsService;
            _messagingService = messagingService;
        }

        public void Register<TViewModel, TPage>()
            where TViewModel : ViewModelBase
            where TPage : Page
        {
            // Records the pairing both with DependencyResolver and in _map, so the resolver and
            // ResolveType agree on which page goes with this view model.
            DependencyResolver.Register<TViewModel, TPage>();
            _map[typeof(TViewModel)] = typeof(TPage);
        }

        public void RegisterView<TViewModel, TView>()
            where TViewModel : ViewModelBase
            where TView : PageView
        {
            // Same as Register, but the constraint requires a PageView and the pair lands in
            // _viewMap, so it is found only through ResolveTypeView.
            DependencyResolver.Register<TViewModel, TView>();
            _viewMap[typeof(TViewModel)] = typeof(TView);
        }

        /// <summary>
        /// Resolve a page given a view model
        /// </summary>
        /// <typeparam name="TViewModel">The type of view model</typeparam>
        /// <typeparam name="TParameter">The type of parameter to use for the Configure method of the panigated view model</typeparam>
        /// <param name="viewModelArgument">The arguments to be passed to the view model</param>
        /// <returns>The page</returns>
        public Page Resolve<TViewModel, TParameter>(TParameter viewModelArgument)
            where TViewModel : ViewModelBase, IParameterizedViewModel<TParameter>
        {
            var resolvedPage = Resolve<TViewModel>(page =>
            {
                // The callback receives the page. Configuration happens only when the page's
                // binding context is a TViewModel, which then gets the argument through
                // ConfigureView.
                if (page?.BindingContext != null && page.BindingContext is TViewModel viewModel)
                {
                    viewModel.ConfigureView(viewModelArgument);
                    return;
                }

                // A null page, a missing binding context or a binding context of another type all
                // end here, and the exception names viewModelArgument.
                throw new ArgumentNullException(nameof(viewModelArgument));
            });
            return resolvedPage;
        }

        /// <summary>
        /// Resolve a page given a view model
        /// </summary>
        /// <typeparam name="TViewModel">The type of view model</typeparam>
        /// <typeparam name="TParameter">The type of parameter to use for the Configure method of the panigated view model</typeparam>
        /// <param name="viewModelArgument">The arguments to be passed to the view model</param>
        /// <returns>The page</returns>
        public PageView ResolveView<TViewModel, TParameter>(TParameter viewModelArgument)
            where TViewModel : ViewModelBase, IParameterizedViewModel<TParameter>
        {
            var resolvedView = ResolveView<TViewModel>(view =>
            {
                // For a PageView the view model sits on view.Content's binding context, not on the
                // view itself, so Content must also be non-null.
                if (view != null && view.Content?.BindingContext != null && view.Content.BindingContext is TViewModel viewModel)
                {
                    viewModel.ConfigureView(viewModelArgument);
                    return;
                }

                throw new ArgumentNullException(nameof(viewModelArgument));
            });
            return resolvedView;
        }

        /// <summary>
        /// Get the view model for a given page
        /// </summary>
        /// <typeparam name="TViewModel">The type of view model</typeparam>
        /// <param name="pageView">The page view</param>
        /// <returns>The view model</returns>
        public TViewModel GetPageViewViewModel<TViewModel>(PageView pageView)
            where TViewModel : ViewModelBase
        {
            // Each step is null-conditional, so a null view, null Content or a binding context of
            // another type all yield null rather than an exception.
            return pageView?.Content?.BindingContext as TViewModel;
        }

        /// <summary>
        /// Based on the view model type, work out which page we should
        /// be using as is mapped in the <see cref="ViewFactory"/>
        /// </summary>
        /// <typeparam name="TViewModel">The type of view model</typeparam>
        /// <returns>The page type</returns>
        public Type ResolveType<TViewModel>()
            where TViewModel : ViewModelBase
        {
            var viewModelType = typeof(TViewModel);

            // Example: after RegisterConnections, ResolveType<MapViewModel>() returns
            // typeof(MapPage). Called before any registration, it throws here.
            if (!_map.ContainsKey(viewModelType))
            {
                throw new Exception($"Type '{viewModelType}' is not registered as a view model for a page");
            }

            var pageType = _map[viewModelType];
            return pageType;
        }

        /// <summary>
        /// Based on the view model type, work out which view we should
        /// be using as is mapped in the <see cref="ViewFactory"/>
        /// </summary>
        /// <typeparam name="TViewModel">The type of view model</typeparam>
        /// <returns>The view type</returns>
        public Type ResolveTypeView<TViewModel>()
            where TViewModel : ViewModelBase
        {
            var viewModelType = typeof(TViewModel);

            // Example: ResolveTypeView<ProjectDetailsViewModel>() returns
            // typeof(ProjectDetailsView). MapViewModel, registered only through Register, throws
            // here because _viewMap is separate from _map.
            if (!_viewMap.ContainsKey(viewModelType))
            {
                throw new Exception($"Type '{viewModelType}' is not registered as a view model for a page");
            }

            var viewType = _viewMap[viewModelType];
            return viewType;
        }

        /// <summary>
        /// Resolves the root page for the application given the type of view model. 
        /// </summary>
        /// <typeparam name="TViewModel">The view model for the root page.</typeparam>
        /// <returns>A <see cref="NavigationView"/> with the resolved page pushed as the root page.</returns>
        public Page ResolveRootPage<TViewModel>()
            where TViewModel : ViewModelBase
        {
            // A null callback means no ConfigureView step; the page is used as resolved.
            var resolvedPage = Resolve<TViewModel>(null);
            return CreateRootNavigationPage(resolvedPage);
        }

        /// <summary>
        /// Resolves the root page for the application given the type of view model, as wel as a navigation parameter. 
        /// </summary>
        /// <typeparam name="TViewModel">The view model for the root page.</typeparam>
        /// <typeparam name="TParameter">The type of the view model parameter to navigate with.</typeparam>
        /// <param name="viewModelArgument">The view model parameter to navigate with.</param>
        /// <returns>A <see cref="NavigationView"/> with the resolved page pushed as the root page.</returns>
        public Page ResolveRootPage<TViewModel, TParameter>(TParameter viewModelArgument)
            where TViewModel : ViewModelBase, IParameterizedViewModel<TParameter>
        {
            // Goes through the parameterized Resolve, so a page whose binding context is not a
            // TViewModel throws before any navigation wrapper is built.
            var resolvedPage = Resolve<TViewModel, TParameter>(viewModelArgument);
            return CreateRootNavigationPage(resolvedPage);
        }

        private Page CreateRootNavigationPage(Page resolvedPage)
        {
            // The root page's BindingContext, Title, AutomationId and Icon are copied onto the
            // wrapper, so anything bound to or showing the navigation container sees the same view
            // model and title. resolvedPage must be non-null, since these property reads
            // dereference it.
            var newNavigationPage = new NavigationView(resolvedPage)
            {
                BindingContext = resolvedPage.BindingContext,
                Title = resolvedPage.Title,
                AutomationId = resolvedPage.AutomationId,
                Icon = resolvedPage.Icon
            };
            // The handler is attached only to navigation pages built here, so subscription cleanup
            // on pop applies only to stacks created through ResolveRootPage.
            newNavigationPage.Popped += NavigationPage_Popped;
            return newNavigationPage;
        }

        private void NavigationPage_Popped(object sender, NavigationEventArgs e)
        {
            // Pops with no page or no binding context are ignored.
            if (e != null && e.Page != null && e.Page.BindingContext != null)
            {
                if (e.Page.BindingContext is IMessagingReceiver messagingReceiver)
                {
                    // Removes every message subscription of the leaving page's view model. This
                    // pairs with the SubscribeForMessages call made on Appearing in
                    // RegisterViewForViewModel.
                    _messagingService.UsubscribeAllMessagesForReceiver(messagingReceiver);
                }
            }
        }

        private void RegisterViewForViewModel<TViewModel>(Page page)
            where TViewModel : ViewModelBase
        {
            // Pages with no binding context, or with a binding context that is not a TViewModel,
            // are left unwired without error.
            if (page.BindingContext == null)
            {
                return;
            }

            var viewModel = page.BindingContext as TViewModel;
            if (viewModel == null)
            {
                return;
            }

            // The title is set once now and then kept in step by the PageTitlePropertyChanged
            // handler. That lambda captures the page, so the view model keeps a reference to it
            // for as long as the handler stays attached.
            page.Title = viewModel.PageTitle;
            viewModel.PageTitlePropertyChanged += (sender, args) => { page.Title = viewModel.PageTitle; };

            // On every appearance the view model subscribes for messages first and only then runs
            // OnViewAppearing, so its appearing logic can rely on the subscriptions being in
            // place.
            page.Appearing += (sender, e) =>
            {
                if (viewModel is IMessagingReceiver messagingReceiver)
                {
                    messagingReceiver.SubscribeForMessages();
                }

                viewModel.OnViewAppearing(sender, e);
            };
            // Disappearing goes straight to the view model and does not unsubscribe; only the
            // Popped handler removes subscriptions.
            page.Disappearing += viewModel.OnViewDisappearing;
        }

        private void RegisterViewForViewModel<TViewModel>(PageView view)
           where TViewModel : ViewModelBase
        {
            // PageView version of the wiring: the view model comes from view.Content's binding
            // context, and the title goes to PageTitle instead of Title.
            if (view.Content?.BindingContext == null)
            {
                return;
            }

            var viewModel = view.Content.BindingContext as TViewModel;
            if (viewModel == null)
            {
                return;
            }

            view.PageTitle = viewModel.PageTitle;
            viewModel.PageTitlePropertyChanged += (sender, args) => { view.PageTitle = viewModel.PageTitle; };

            // Same order as for pages: subscribe if the view model receives messages, then
            // OnViewAppearing.
            view.Appearing += (sender, e) =>
            {
                if (viewModel is IMessagingReceiver messagingReceiver)
                {
                    messagingReceiver.SubscribeForMessages();
                }

                viewModel.OnViewAppearing(sender, e);
            };
            view.Disappearing += viewModel.OnViewDisappearing;
        }

        /// <summary>
        /// Must run before any ResolveType, ResolveTypeView or Resolve call, or lookups throw for
        /// unregistered view models. Order matters only for a view model listed more than once,
        /// where the later entry wins in _map.
        /// </summary>
        public void RegisterConnections()
        {
            Register<InitialViewModel, InitialPage>();
            Register<MainViewModel, MainPage>();
            Register<LoginViewModel, LoginPage>();
            Register<AccountViewModel, AccountPage>();
            Register<FromInvitedViewModel, FromInvitedPage>();
            Register<SendFeedbackViewModel, SendFeedbackPage>();
            Register<ScanViewModel, ScanPage>();
            Register<InvalidScanResultViewModel, InvalidScanResultPage>();
            Register<CheckViewModel, CheckPage>();
            Register<LanguagesViewModel, LanguagesPage>();
            Register<SettingsViewModel, SettingsPage>();
            Register<ProductRequestFormViewModel, ProductRequestFormPage>();
            Register<ImageViewModel, ImagePage>();
            Register<OtherPagesViewModel, OtherPagesPage>();
            Register<ImageSelectionViewModel, ImageSelectionPage>();
            Register<HomeViewModel, HomePage>();
            Register<ForceUpdateViewModel, ForceUpdatePage>();
            Register<RecommendUpdateViewModel, RecommendUpdatePage>();
            Register<ProductRequestViewModel, ProductRequestPage>();
            Register<ProductsViewModel, ProductsPage>();
            Register<ProductAggregateViewModel, ProductAggregatePage>();
            Register<ProductDealerViewModel, ProductDealerPage>();
            Register<ProductSearchViewModel, ProductSearchPage>();
            Register<ProductNotFoundViewModel, ProductNotFoundPage>();
            Register<AddProductsViewModel, AddProductsPage>();
            Register<ProductFilterViewModel, ProductFilterPage>();
            Register<ProductStatusViewModel, ProductStatusPage>();
            Register<ProductScanResultsViewModel, ProductScanResultsPage>();
            // SelectableProductSearchResultsPage is also mapped from
            // SelectableProductsSearchResultsViewModel further down; _map allows several view
            // models to share one page type.
            Register<SelectableProductsScanResultsViewModel, SelectableProductSearchResultsPage>();
            Register<SelectableScannedProductsToCheckViewModel, SelectableScannedProductsToCheckPage>();
            Register<ProjectsViewModel, ProjectsPage>();
            Register<ProjectAggregateViewModel, ProjectAggregatePage>();
            Register<ProjectCreateViewModel, ProjectCreatePage>();
            Register<ProjectPictureViewModel, ProjectPicturePage>();
            Register<ProjectsDeliveryInformationViewModel, ProjectsDeliveryInformationPage>();
            Register<ProjectLocationsViewModel, ProjectLocationsPage>();
            Register<InvitedCompanyAggregateViewModel, InvitedCompanyAggregatePage>();
            Register<InvitedCompanyLocationsViewModel, InvitedCompanyLocationsPage>();
            Register<SelectableProjectsViewModel, SelectableProjectsPage>();
            Register<SelectableProductsSearchResultsViewModel, SelectableProductSearchResultsPage>();
            Register<ProductsSearchResultsViewModel, ProductSearchResultsPage>();
            Register<SelectableProductsToCheckViewModel, SelectableProductsToCheckPage>();
            Register<SelectableProjectSubProjectsViewModel, SelectableProjectSubProjectsPage>();
            Register<SelectedProductsViewModel, SelectedProductsPage>();
            // ProductSearchViewModel and ProductNotFoundViewModel were registered above with the
            // same pages, so these calls write identical _map entries again.
            Register<ProductSearchViewModel, ProductSearchPage>();
            Register<ProductNotFoundViewModel, ProductNotFoundPage>();
            Register<FavoriteCompaniesViewModel, FavoriteCompaniesPage>();
            Register<FavoriteProductsViewModel, FavoriteProductsPage>();
            Register<TakePictureViewModel, TakePicturePage>();
            Register<ProjectNewPictureViewModel, ProjectNewPicturePage>();
            Register<MapViewModel, MapPage>();
            Register<ProjectSubProjectsViewModel, ProjectSubProjectsPage>();
            // These View-named types satisfy Register's Page constraint, so they are stored in
            // _map and resolved as pages, not through _viewMap.
            Register<InviteSupplierSearchViewModel, InviteCompanySearchView>();
            Register<InviteSupplierSearchResultViewModel, InviteSupplierSearchResultView>();
            // From here the entries go to _viewMap via RegisterView and are reachable only through
            // ResolveTypeView and ResolveView.
            RegisterView<ProjectDetailsViewModel, ProjectDetailsView>();
            RegisterView<ProjectDocumentsViewModel, ProjectDocumentsView>();
            RegisterView<ProjectSDSDocumentsViewModel, ProjectSDSDocumentsView>();
            RegisterView<ProjectProductsViewModel, ProjectProductsView>();
            RegisterView<ProjectSubProjectsViewModel, ProjectSubProjectsView>();
            RegisterView<ProjectSubContractorsViewModel, ProjectSubContractorsView>();
            RegisterView<ProjectPicturesViewModel, ProjectPicturesView>();
            RegisterView<InvitedCompanyDetailsViewModel, InvitedCompanyDetailsView>();
            RegisterView<InvitedCompanyDocumentsViewModel, InvitedCompanyDocumentsView>();
            RegisterView<InvitedCompanySDSDocumentsViewModel, InvitedCompanySDSDocumentsView>();
            RegisterView<InvitedCompanyProductsViewModel, InvitedCompanyProductsView>();
            RegisterView<InvitedCompanySubProjectsViewModel, InvitedCompanySubProjectsView>();
            RegisterView<InvitedCompanySubContractorsViewModel, InvitedCompanySubContractorsView>();
            RegisterView<InvitedCompanyPicturesViewModel, InvitedCompanyPicturesView>();
            RegisterView<ProductDetailsViewModel, ProductDetailsView>();
            RegisterView<ProductDocumentsViewModel, ProductDocumentsView>();
            RegisterView<ProductManufacturerViewModel, ProductManufacturerView>();
            RegisterView<ProductDealersViewModel, ProductDealersView>();
            RegisterView<ProjectsListViewModel, ProjectsListView>();
            RegisterView<ProjectsMapViewModel, ProjectsMapView>();
            RegisterView<SelectableProjectsListViewModel, SelectableProjectsListView>();
            // Page registrations resume after the views; interleaving has no effect because pages
            // and views live in separate dictionaries.
            Register<ProjectFeedbackViewModel, ProjectFeedbackPage>();
            Register<WebViewModel, WebViewPage>();
            Register<AboutViewModel, AboutPage>();
            Register<PrivacyPolicyViewModel, PrivacyPolicyPage>();
            Register<ConsentViewModel, ConsentPage>();
        }
    }
}
