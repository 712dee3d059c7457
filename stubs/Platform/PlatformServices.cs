// Stand-in for the phone's platform (the Android/iOS head): Xamarin.Forms' platform services.
using System;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace TortaTra.Mobile.PRO.Platform
{
    /// <summary>
    /// What Xamarin.Forms asks of the phone: the main thread, timers, named sizes, opening links.
    /// Nothing is drawn, so native sizes are empty.
    /// </summary>
    internal sealed class PlatformServices : IPlatformServices
    {
        private static readonly HttpClient Http = new HttpClient();

        private readonly MainThread _mainThread;

        public PlatformServices(MainThread mainThread)
        {
            _mainThread = mainThread;
        }

        public bool IsInvokeRequired => !_mainThread.IsCurrent;

        /// <summary>
        /// Always light in this stub, whereas a phone reports the theme the user chose in its
        /// system settings.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public string RuntimePlatform => PhonePlatform.RuntimePlatform;

        public void BeginInvokeOnMainThread(Action action) => _mainThread.Post(_ => action(), null);

        public Ticker CreateTicker() => new FrameTicker(_mainThread);

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input)
        {
            using (var md5 = MD5.Create())
            {
                var hash = md5.ComputeHash(Encoding.UTF8.GetBytes(input));
                return BitConverter.ToString(hash).Replace("-", string.Empty).ToLowerInvariant();
            }
        }

        /// <summary>
        /// Font sizes in device-independent units, as a phone's default text settings give them.
        /// </summary>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 14;
                case NamedSize.Medium: return 17;
                case NamedSize.Large: return 22;
                case NamedSize.Body: return 16;
                case NamedSize.Caption: return 12;
                case NamedSize.Header: return 96;
                case NamedSize.Title: return 24;
                case NamedSize.Subtitle: return 16;
                default: return 14;
            }
        }

        public Color GetNamedColor(string name) => Color.Default;

        /// <summary>
        /// This stub ignores the cancellation token, so cancelling does not stop the download;
        /// Xamarin.Forms' own platforms pass the token on to the request.
        /// </summary>
        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => Http.GetStreamAsync(uri);

        public IIsolatedStorageFile GetUserStoreForApplication() => new AppStorage();

        /// <summary>
        /// The phone would hand the link to another app (store, mail, dialer); here it is printed
        /// and kept.
        /// </summary>
        public void OpenUriAction(Uri uri)
        {
            Console.WriteLine($"[open] {uri}");
            lock (PhonePlatform.OpenedUrisList)
            {
                PhonePlatform.OpenedUrisList.Add(uri);
            }
        }

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => _mainThread.Post(__ =>
            {
                if (callback())
                {
                    timer.Change(interval, Timeout.InfiniteTimeSpan);
                }
                else
                {
                    timer.Dispose();
                }
            }, null));
            timer.Change(interval, Timeout.InfiniteTimeSpan);
        }

        public void QuitApplication() => Console.WriteLine("[quit]");

        /// <summary>
        /// Every view measures zero by zero in this stub, whereas a phone measures the native
        /// control behind the view.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) =>
            new SizeRequest(Size.Zero);

        /// <summary>
        /// Animation frames, about sixty a second, on the main thread.
        /// </summary>
        private sealed class FrameTicker : Ticker
        {
            private readonly MainThread _mainThread;
            private Timer _timer;

            public FrameTicker(MainThread mainThread)
            {
                _mainThread = mainThread;
            }

            protected override void EnableTimer()
            {
                _timer = new Timer(_ => _mainThread.Post(__ => SendSignals(), null), null, 16, 16);
            }

            protected override void DisableTimer()
            {
                _timer?.Dispose();
                _timer = null;
            }
        }
    }
}
