// Stand-in for the phone's platform (the Android/iOS head): what the host starts and reads.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;
using TortaTra.Mobile.PRO.Application.Interfaces.Camera;
using TortaTra.Mobile.PRO.Application.Interfaces.Localization;
using TortaTra.Mobile.PRO.Application.Interfaces.Media;
using TortaTra.Mobile.PRO.Application.Interfaces.Network;
using TortaTra.Mobile.PRO.Application.Interfaces.Permissions;
using TortaTra.Mobile.PRO.Application.Interfaces.Settings;
using TortaTra.Mobile.PRO.Application.Interfaces.Sharing;
using TortaTra.Mobile.PRO.Application.Interfaces.Storage;
using TortaTra.Mobile.PRO.Application.Interfaces.UserInterface;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace TortaTra.Mobile.PRO.Platform
{
    /// <summary>
    /// The phone's part, for the start example and the tests: Init starts it once,
    /// LoadApplication hands it the application (as a phone's head does with new App()), Run
    /// does work on its main thread and waits until that thread settles, and the host reads what
    /// the user was shown (Alerts, OpenedUris, Shared) and queues the buttons the user presses and
    /// the pictures the camera and gallery give.
    /// </summary>
    public static class PhonePlatform
    {
        private static readonly object InitLock = new object();
        private static MainThread _mainThread;
        private static Alerts _alerts;

        internal static readonly List<Uri> OpenedUrisList = new List<Uri>();
        internal static readonly List<string> SharedList = new List<string>();

        /// <summary>
        /// A blank 1x1 white PNG: the picture the camera and gallery give when the host handed none.
        /// </summary>
        private static readonly byte[] PlaceholderPicture = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR42mP4//8/AAX+Av4zEpUUAAAAAElFTkSuQmCC");
        private static readonly Queue<string> Pictures = new Queue<string>();

        /// <summary>
        /// What Device.RuntimePlatform answers; Android unless the host sets it.
        /// </summary>
        public static string RuntimePlatform { get; set; } = Device.Android;

        /// <summary>
        /// The app's private data folder on the phone.
        /// </summary>
        public static string AppDataFolder { get; set; } =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "TortaTra.Mobile.PRO");

        /// <summary>
        /// The folder of the files shipped with the app (its package), such as config.prod.json;
        /// beside the host unless the host sets another.
        /// </summary>
        public static string PackageFolder { get; set; } = AppContext.BaseDirectory;

        /// <summary>
        /// The phone's language setting; this machine's unless the host sets it.
        /// </summary>
        public static CultureInfo DeviceCulture { get; set; } = CultureInfo.CurrentUICulture;

        /// <summary>
        /// The user's answer when the app asks for the camera or the location.
        /// </summary>
        public static bool PermissionsGranted { get; set; } = true;

        /// <summary>
        /// The version of the installed app package (the phone head's, which is not in the repo).
        /// </summary>
        public static string AppVersion { get; set; } = "2.0.0";

        /// <summary>
        /// Alerts, action sheets and notices (toasts, snackbars) shown so far, oldest first.
        /// </summary>
        public static IReadOnlyList<PhoneAlert> Alerts
        {
            get
            {
                lock (_alerts)
                {
                    return _alerts.Shown.ToArray();
                }
            }
        }

        /// <summary>
        /// Links handed to other apps (store, mail, dialer) so far, oldest first.
        /// </summary>
        public static IReadOnlyList<Uri> OpenedUris
        {
            get
            {
                lock (OpenedUrisList)
                {
                    return OpenedUrisList.ToArray();
                }
            }
        }

        /// <summary>
        /// Files handed to the share sheet or the mail app so far, oldest first.
        /// </summary>
        public static IReadOnlyList<string> Shared
        {
            get
            {
                lock (SharedList)
                {
                    return SharedList.ToArray();
                }
            }
        }

        /// <summary>
        /// Starts the main thread, sets Xamarin.Forms' platform services and registers the phone's
        /// services that DependencyResolver takes from DependencyService; later calls do nothing.
        /// </summary>
        public static void Init()
        {
            lock (InitLock)
            {
                if (_mainThread != null)
                {
                    return;
                }

                _mainThread = new MainThread();
                Device.PlatformServices = new PlatformServices(_mainThread);
                DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
                _alerts = new Alerts(_mainThread);
                DependencyService.RegisterSingleton<IAlertService>(new AlertService(_alerts));
                DependencyService.Register<IPermissionService, PermissionService>();
                DependencyService.Register<ILocalizationService, LocalizationService>();
                DependencyService.Register<INetworkService, NetworkService>();
                DependencyService.Register<IFileStorageService, FileStorageService>();
                DependencyService.Register<ICameraService, CameraService>();
                DependencyService.Register<IShareService, ShareService>();
                DependencyService.Register<IMediaService, MediaService>();
                DependencyService.Register<IAppInfoService, AppInfoService>();
            }
        }

        /// <summary>
        /// Puts the application on the screen: its main page appears, and from then on pages
        /// appear and disappear as the application navigates. Runs on the main thread.
        /// </summary>
        public static void LoadApplication(Xamarin.Forms.Application application) =>
            _mainThread.Send(_ => new Screen(application), null);

        /// <summary>
        /// Runs the work on the main thread and waits until that thread settles.
        /// </summary>
        public static void Run(Action work)
        {
            _mainThread.Post(_ => work(), null);
            WaitIdle();
        }

        /// <summary>
        /// Runs the work on the main thread and waits until it has ended and that thread settles.
        /// </summary>
        public static void Run(Func<Task> work)
        {
            _mainThread.Post(async _ => await work(), null);
            WaitIdle();
        }

        /// <summary>
        /// Waits until the main thread has nothing queued and every async void method started on
        /// it has ended (thirty seconds unless told), then throws the first exception that went
        /// unhandled there, as it would have ended the app on a phone.
        /// </summary>
        public static void WaitIdle(TimeSpan? timeout = null) => _mainThread.WaitIdle(timeout ?? TimeSpan.FromSeconds(30));

        /// <summary>
        /// Queues the buttons the user presses on the next alerts and action sheets, one each;
        /// without one, the user presses the cancel button.
        /// </summary>
        public static void Press(params string[] buttons)
        {
            lock (_alerts)
            {
                foreach (var button in buttons)
                {
                    _alerts.Presses.Enqueue(button);
                }
            }
        }

        /// <summary>
        /// Hands the camera or the gallery the picture file the user takes or picks next.
        /// </summary>
        public static void HandPicture(string filePath)
        {
            lock (Pictures)
            {
                Pictures.Enqueue(filePath);
            }
        }

        internal static byte[] NextPicture()
        {
            lock (Pictures)
            {
                return Pictures.Count > 0 ? File.ReadAllBytes(Pictures.Dequeue()) : PlaceholderPicture;
            }
        }

        /// <summary>
        /// Forgets the alerts shown, the links opened, the files shared and the presses and
        /// pictures still queued.
        /// </summary>
        public static void Clear()
        {
            lock (_alerts)
            {
                _alerts.Shown.Clear();
                _alerts.Presses.Clear();
            }

            lock (OpenedUrisList)
            {
                OpenedUrisList.Clear();
            }

            lock (SharedList)
            {
                SharedList.Clear();
            }

            lock (Pictures)
            {
                Pictures.Clear();
            }
        }
    }
}
