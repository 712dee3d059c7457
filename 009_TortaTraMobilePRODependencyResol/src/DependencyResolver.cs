/*
 * Builds and exposes one process-wide Unity container that wires the app's layers together.
 * RegisterComponents fills it in a fixed sequence: application, business, data and external
 * service mappings, then objects fetched from the Xamarin.Forms DependencyService, and finally a
 * configuration object read from a JSON file. Every helper writes to or reads from the same static
 * container, so a registration made anywhere is visible to all later Resolve calls. The
 * configuration step resolves the file storage service registered just before it, so it has to run
 * last.
 */
using Unity;
using System;
using Unity.Lifetime;
using Newtonsoft.Json;
using System.Threading.Tasks;
using Xamarin.Forms;
using TortaTra.Mobile.PRO.Core.Configuration;
using TortaTra.Mobile.PRO.Business.Services;
using TortaTra.Mobile.PRO.Data.Services.Repositories;
using TortaTra.Mobile.PRO.Business.Interfaces.Services;
using TortaTra.Mobile.PRO.Data.Interfaces.Repositories;
using TortaTra.Mobile.PRO.Application.Interfaces.Localization;
using TortaTra.Mobile.PRO.Application.Interfaces.Permissions;
using TortaTra.Mobile.PRO.Application.Interfaces.Network;
using TortaTra.Mobile.PRO.Application.Interfaces.UserInterface;
using TortaTra.Mobile.PRO.Application.Interfaces.Storage;
using TortaTra.Mobile.PRO.Application.Interfaces.Camera;
using TortaTra.Mobile.PRO.Application.Interfaces.Sharing;
using TortaTra.Mobile.PRO.Application.Interfaces.Settings;
using TortaTra.Mobile.PRO.Application.Interfaces.Media;
using TortaTra.Mobile.PRO.Application.Services.UserInterface;
using TortaTra.Mobile.PRO.Application.Services.Messaging;
using TortaTra.Mobile.PRO.Application.Services.Settings;
using TortaTra.Mobile.PRO.Application.Interfaces.Font;
using TortaTra.Mobile.PRO.Application.Services.Font;
using TortaTra.Mobile.PRO.Application.Interfaces.Messaging;
using TortaTra.Mobile.PRO.Application.Interfaces.Product;
using TortaTra.Mobile.PRO.Application.Services.Product;
using TortaTra.Mobile.PRO.Application.Interfaces.Filter;
using TortaTra.Mobile.PRO.Application.Services.Filter;
using TortaTra.Mobile.PRO.Application.Interfaces.Authentication;
using TortaTra.Mobile.PRO.Application.Services.Authentication;
using TortaTra.Mobile.PRO.Application.Interfaces.Device;
using TortaTra.Mobile.PRO.Application.Services.Device;
using TortaTra.Mobile.PRO.Application.Interfaces.File;
using TortaTra.Mobile.PRO.Application.Services.File;
using TortaTra.Mobile.PRO.Application.Services.Location;
using TortaTra.Mobile.PRO.Application.Interfaces.Location;
using TortaTra.Mobile.PRO.Data.External.Interfaces;
using TortaTra.Mobile.PRO.Data.External.Services;

namespace TortaTra.Mobile.PRO.DependencyResolution
{
    public static class DependencyResolver
    {
        /// <summary>
        ///   Container UnityContainer.
        /// </summary>
        private static readonly IUnityContainer instance;

        static DependencyResolver()
        {
            // Runs once, before any member of the class is first used, so the container exists
            // before RegisterComponents or any Resolve call, and the readonly field never changes
            // afterwards.
            instance = new UnityContainer();
        }

        /// <summary>
        ///   Get Instance of UnityContainer.
        /// </summary>
        public static IUnityContainer Instance
        {
            get
            {
                // Hands out the shared container itself, so callers can register or resolve
                // directly without going through the helpers below.
                return instance;
            }
        }

        /// <summary>
        ///   Register application components.
        /// </summary>
        public static void RegisterComponents()
        {
            // Register components
            RegisterGlobalComponents();
            // These mapping steps only record type registrations. Unity builds objects lazily at
            // resolve time, so dependencies between these services do not depend on the order of
            // the mapping steps.
            RegisterApplicationComponents();
            RegisterBusinessComponents();
            RegisterDataComponents();
            RegisterExternalComponents();
            // The platform objects are fetched eagerly here, so the platform projects must have
            // their DependencyService implementations available before RegisterComponents is
            // called.
            RegisterPlatformSpecificComponents();

            // This step must come after the platform step because it resolves IFileStorageService
            // straight away. Wait blocks until the file is read and IConfiguration is registered,
            // so callers can resolve the configuration as soon as this method returns. A failure
            // inside the task surfaces here as an AggregateException thrown by Wait.
            RegisterConfiguration().Wait();
        }

        public static InterfaceType Resolve<InterfaceType>()
        {
            // Unity builds the type together with its constructor dependencies. If the type or one
            // of its dependencies cannot be built, Unity throws instead of returning null.
            return instance.Resolve<InterfaceType>();
        }

        public static object Resolve(Type interfaceType)
        {
            // This is the non-generic counterpart for callers that only know the type at run time.
            // The caller has to cast the returned object.
            return instance.Resolve(interfaceType);
        }

        public static void Register<TType>()
        {
            // Registers the concrete type under itself with a per-resolve lifetime. One instance
            // is shared within the object graph of a single Resolve call, and the next Resolve
            // call makes a new one.
            instance.RegisterType<TType>(new PerResolveLifetimeManager());
        }

        public static void Register<TType, ViewModelType>()
        {
            // Both types get the same per-resolve lifetime. If one depends on the other within a
            // single resolve, Unity creates it only once for that graph.
            Register<TType>();
            instance.RegisterType<ViewModelType>(new PerResolveLifetimeManager());
        }

        public static void RegisterSingleton<TInterfaceType,TImplementationType>() where TImplementationType : TInterfaceType
        {
            // Unity creates the implementation on the first resolve. It returns that same object
            // for every later resolve from this container.
            instance.RegisterSingleton<TInterfaceType,TImplementationType>();
        }

        public static void RegisterType<TInterfaceType, TImplementationType>() where TImplementationType : TInterfaceType
        {
            // No lifetime manager is given, so Unity's default transient lifetime applies and
            // every resolve builds a new implementation.
            instance.RegisterType<TInterfaceType, TImplementationType>();
        }

        private static void RegisterGlobalComponents()
        {
            if (instance != null)
            {
                return;
            }

            instance.RegisterInstance<IUnityContainer>(instance);
        }

        private static void RegisterPlatformSpecificComponents()
        {
            // DialogService
            var alertService = DependencyService.Get<IAlertService>();
            // RegisterInstance makes the container return this exact object on each resolve. Each
            // platform service registered this way therefore acts as a single shared instance for
            // the whole app.
            instance.RegisterInstance<IAlertService>(alertService);

            // Permissions
            var permissionsService = DependencyService.Get<IPermissionService>();
            instance.RegisterInstance<IPermissionService>(permissionsService);

            // Localization
            var localizationService = DependencyService.Get<ILocalizationService>();
            instance.RegisterInstance<ILocalizationService>(localizationService);

            // Network
            var networkService = DependencyService.Get<INetworkService>();
            instance.RegisterInstance<INetworkService>(networkService);

            // FileStorageService
            var fileStorageService = DependencyService.Get<IFileStorageService>();
            instance.RegisterInstance<IFileStorageService>(fileStorageService);

            // Camera
            var cameraService = DependencyService.Get<ICameraService>();
            instance.RegisterInstance<ICameraService>(cameraService);

            // ShareService
            var shareService = DependencyService.Get<IShareService>();
            instance.RegisterInstance<IShareService>(shareService);

            // MediaService
            var mediaService = DependencyService.Get<IMediaService>();
             instance.RegisterInstance<IMediaService>(mediaService);

            // AppInfoService
            var appInfoService = DependencyService.Get<IAppInfoService>();
            instance.RegisterInstance<IAppInfoService>(appInfoService);
        }

        /// <summary>
        ///   Register application services.
        /// </summary>
        private static void RegisterApplicationComponents()
        {
            // MappingService
            instance.RegisterType<IMappingService, MappingService>();

            // DeviceService
            instance.RegisterType<IDeviceService, DeviceService>();

            // AuthService
            instance.RegisterType<IAuthService, AuthService>();

            // AppSettingsService
            instance.RegisterSingleton<IAppSettingsService, AppSettingsService>();

            // FontService
            instance.RegisterType<IFontService, FontService>();

            // ImagesService
            instance.RegisterType<IImagesService, ImagesService>();

            // MessagingService
            instance.RegisterType<IMessagingService, MessagingService>();

            // ProductService
            instance.RegisterType<TortaTra.Mobile.PRO.Application.Interfaces.Product.IProductService, TortaTra.Mobile.PRO.Application.Services.Product.ProductService>();

            // FilterService
            instance.RegisterType<IFilterService, FilterService>();

            // FileService
            instance.RegisterType<IFileService, FileService>();
        }

        /// <summary>
        ///   Register business services.
        /// </summary>
        private static void RegisterBusinessComponents()
        {
            // ProductService
            instance.RegisterType<TortaTra.Mobile.PRO.Business.Interfaces.Services.IProductService, TortaTra.Mobile.PRO.Business.Services.ProductService>();

            // ProjectService
            instance.RegisterType<IProjectService, ProjectService>();

            // SettingsService
            instance.RegisterType<ISettingsService, SettingsService>();

            // FavoritesService
            instance.RegisterType<IFavoritesService, FavoritesService>();

            // UserService
            instance.RegisterType<IUserService, UserService>();

            // DataService
            instance.RegisterType<IDataService, DataService>();

            // EmailService
            instance.RegisterType<IEmailService, EmailService>();

            // CryptService
            instance.RegisterType<ICryptService, CryptService>();

            // WebOperationsService
            instance.RegisterType<IWebOperationsService, WebOperationsService>();

            // PictureService
            instance.RegisterType<IPictureService, PictureService>();

            // LogService
            instance.RegisterType<ILogService, LogService>();

            // CompanyService
            instance.RegisterType<ICompanyService, CompanyService>();

            // TranslationService
            instance.RegisterType<ITranslationService, TranslationService>();

            // InvitedCompanyService
            instance.RegisterType<IInvitedCompanyService, InvitedCompanyService>();

            // UserConsentService
            instance.RegisterType<IUserConsentService, UserConsentService>();
        }

        /// <summary>
        ///   Register data services.
        /// </summary>
        private static void RegisterDataComponents()
        {
            // ProductRepository
            instance.RegisterType<IProductRepository, ProductRepository>();

            // ProjectRepository
            instance.RegisterType<IProjectRepository, ProjectRepository>();

            // SettingsRepository
            instance.RegisterType<ISettingsRepository, SettingsRepository>();

            // FavoritesRepository
            instance.RegisterType<IFavoritesRepository, FavoritesRepository>();

            // UserRepository
            instance.RegisterType<IUserRepository, UserRepository>();

            // DataRepository
            instance.RegisterType<IDataRepository, DataRepository>();

            // EmailRepository
            instance.RegisterType<IEmailRepository, EmailRepository>();

            // CryptRepository
            instance.RegisterType<ICryptRepository, CryptRepository>();

            // WebOperationsRepository
            instance.RegisterType<IWebOperationsRepository, WebOperationsRepository>();

            // PictureRepository
            instance.RegisterType<IPictureRepository, PictureRepository>();

            // LogRepository
            instance.RegisterType<ILogRepository, LogRepository>();

            // CompanyRepository
            instance.RegisterType<ICompanyRepository, CompanyRepository>();

            // InvitedCompanyRepository
            instance.RegisterType<IInvitedCompanyRepository, InvitedCompanyRepository>();

            // UserConsentRepository
            instance.RegisterType<IUserConsentRepository, UserConsentRepository>();
        }

        /// <summary>
        /// Only IRequestService is a singleton here, so every consumer shares one request service
        /// object. The other external services are transient and are rebuilt on each resolve.
        /// </summary>
        private static void RegisterExternalComponents()
        {
            // RequestService
            instance.RegisterSingleton<IRequestService, RequestService>();

            // ApiConnectService
            instance.RegisterType<IApiConnectService, ApiConnectService>();

            // LogExternalService
            instance.RegisterType<ILogExternalService, LogExternalService>();

            // ErrorResolveService
            instance.RegisterType<IErrorResolveService, ErrorResolveService>();

            // UserConsentApiService
            instance.RegisterType<IUserConsentApiService, UserConsentApiService>();
        }

		/// <summary>
		///   Register config from json.
		/// </summary>
		private static async Task RegisterConfiguration()
        {
            // specify the name of the config file
            string confName;

            // The file name is fixed, so every start loads the same file through the platform
            // storage service.
            confName = "config.prod.json";

            // The storage service is resolved through the container rather than through
            // DependencyService. This is why RegisterPlatformSpecificComponents must already have
            // run.
            var fileStorageService = Resolve<IFileStorageService>();

            // The name is handed to the storage service unchanged. Where the file is looked up
            // depends on that service's platform implementation.
            var confContent = await fileStorageService.ReadAsStringAsync(confName);

            // Json.NET maps the JSON properties onto the concrete Configuration class. Malformed
            // JSON makes this call throw, and the exception propagates out of RegisterComponents
            // through Wait.
            var conf = JsonConvert.DeserializeObject<Configuration>(confContent);

            // The cast gives the argument the static type IConfiguration, so the generic type
            // inferred for RegisterInstance is IConfiguration. Consumers therefore resolve the
            // configuration by the interface, not by Configuration.
            instance.RegisterInstance(conf as IConfiguration);
        }
    }
}
