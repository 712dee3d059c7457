/*
 * Sets up the application's services, views, object maps and navigation, and offers static helpers
 * for alert dialogs. The constructor order matters: components are registered in
 * DependencyResolver, then the resolved IViewFactory registers its view connections, then
 * AutoMapper maps are configured, and only then is the navigation service resolved and
 * initialized. The alert helpers show dialogs on the current main page and return early when there
 * is none.
 */
using AutoMapper;
using TortaTra.Mobile.PRO.AutoMapper;
using TortaTra.Mobile.PRO.Business.Models;
using TortaTra.Mobile.PRO.DependencyResolution;
using TortaTra.Mobile.PRO.Entities;
using TortaTra.Mobile.PRO.Services;
using TortaTra.Mobile.PRO.Services.Documents;
using TortaTra.Mobile.PRO.Services.ErrorHandling;
using TortaTra.Mobile.PRO.Services.Scan;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TortaTra.Mobile.PRO.Application.Models.UserInterface;
using TortaTra.Mobile.PRO.Application.Models.Enums;

namespace TortaTra.Mobile.PRO
{
    public partial class App : Xamarin.Forms.Application
    {
        #region Construction

        public App()
        {
            InitializeComponent();
            // ConfigureServices must run before RegisterViews, because RegisterViews resolves the
            // IViewFactory that is registered there.
            ConfigureServices();
            RegisterViews();
            ConfigureMapper();

            // Resolved last so every registration and mapping already exists when navigation
            // starts.
            DependencyResolver
                .Resolve<INavigationService>()
                .Initialize();
        }

        #endregion

        #region Static Methods

        #region ConfigureMapper

        private static void ConfigureMapper()
        {
            AutoMapper.Configuration.Configure(cfg =>
            {
                // ReceiverId gets no value from the source, and AllowActions is set to true
                // whatever the product holds. The reverse map below uses default member matching.
                cfg.CreateMap<Business.Models.Product, MessagedObservableProduct>()
                .ForMember(dest => dest.ReceiverId, opt => opt.Ignore())
                .ForMember(dest => dest.AllowActions, opt => opt.MapFrom(src => true));
                cfg.CreateMap<MessagedObservableProduct, Business.Models.Product>();

                // The wrapper is built through its constructor, which receives the product already
                // run through the Product to MessagedObservableProduct map above. Status and Data
                // are left out of member mapping, so the wrapped object reaches it only through
                // that constructor argument.
                cfg.CreateMap<Business.Models.Product, SelectableData<MessagedObservableProduct>>()
                    .ForMember(dest => dest.Status, opt => opt.Ignore())
                    .ForMember(dest => dest.Data, opt => opt.Ignore())
                    .ConstructUsing(src => new SelectableData<MessagedObservableProduct>(Mapper.Map<MessagedObservableProduct>(src)));


                // Same pattern as the product maps: ReceiverId is ignored, AllowActions is forced
                // to true, and a reverse map is added.
                cfg.CreateMap<Business.Models.ProjectProduct, MessagedObservableProjectProduct>()
                .ForMember(dest => dest.ReceiverId, opt => opt.Ignore())
                .ForMember(dest => dest.AllowActions, opt => opt.MapFrom(src => true));
                cfg.CreateMap<MessagedObservableProjectProduct, Business.Models.ProjectProduct>();

                // Like the Product wrapper, this relies on the ProjectProduct map defined just
                // above in the same configuration.
                cfg.CreateMap<Business.Models.ProjectProduct, SelectableData<MessagedObservableProjectProduct>>()
                    .ForMember(dest => dest.Status, opt => opt.Ignore())
                    .ForMember(dest => dest.Data, opt => opt.Ignore())
                    .ConstructUsing(src => new SelectableData<MessagedObservableProjectProduct>(Mapper.Map<MessagedObservableProjectProduct>(src)));


            });

        }

        #endregion

        #region DisplayAlertAsync

        public static async Task DisplayAlertAsync(string title, string message, string cancelLabel)
        {
            // With no running application or main page the call returns at once, so it never
            // throws before a page exists.
            if (Xamarin.Forms.Application.Current == null || Xamarin.Forms.Application.Current.MainPage == null) return;
            await Xamarin.Forms.Application.Current.MainPage.DisplayAlert(title, message, cancelLabel);
        }
        #endregion

        #region DisplayConfirmationAlertAsync

        public static async Task<bool> DisplayConfirmationAlertAsync(string title, string message, string accept = null, string cancel = null)
        {
            // Null labels fall back to the localized OK and Cancel resource strings.
            if (accept == null)
                accept = global::TortaTra.Mobile.PRO.Resources.Resources.OK;
            if (cancel == null)
                cancel = global::TortaTra.Mobile.PRO.Resources.Resources.Cancel;

            // With no page to show the dialog on, it returns false, which is the same result as
            // the user pressing cancel.
            if (Xamarin.Forms.Application.Current == null || Xamarin.Forms.Application.Current.MainPage == null) return false;
            return await Xamarin.Forms.Application.Current.MainPage.DisplayAlert(title, message, accept, cancel);

        }
        #endregion

        #endregion

        #region UIParent

        public static object UiParent;

        #endregion

        #region Application Methods

        /// <summary>
        /// These lifecycle hooks are empty, so nothing is saved on sleep or restored on resume.
        /// </summary>
        protected override void OnStart()
        {
        }

        protected override void OnSleep()
        {
        } 
        protected override void OnResume()
        {
        }



        #endregion
        #region Configuration Methods
        private void ConfigureServices()
        {
            // IViewFactory, INavigationService and IExceptionHandlingService are singletons, so
            // each is one shared instance. IDocumentService and IScanService use RegisterType
            // instead.
            DependencyResolver.RegisterComponents();
            DependencyResolver.RegisterSingleton<IViewFactory, ViewFactory>();

            DependencyResolver.RegisterSingleton<INavigationService, NavigationService>();
            DependencyResolver.RegisterType<IDocumentService, DocumentService>();

            DependencyResolver.RegisterSingleton<IExceptionHandlingService, ExceptionHandlingService>();


            DependencyResolver.RegisterType<IScanService, ScanService>();

        }

        private void RegisterViews()
        {
            // This runs on the singleton factory, so the connections it registers stay with that
            // one shared instance.
            DependencyResolver.Resolve<IViewFactory>().RegisterConnections();

        }
        #endregion
    }
}
