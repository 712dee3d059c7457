using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Input;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using netDumbster.smtp;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Plugin.Settings;
using TortaTra.Mobile.PRO.Application.Interfaces.Settings;
using TortaTra.Mobile.PRO.Application.Models.Messaging;
using TortaTra.Mobile.PRO.Application.Models.UserInterface;
using TortaTra.Mobile.PRO.Application.Services.Messaging;
using TortaTra.Mobile.PRO.Business.Models;
using TortaTra.Mobile.PRO.Core.Enums;
using TortaTra.Mobile.PRO.DependencyResolution;
using TortaTra.Mobile.PRO.Platform;
using TortaTra.Mobile.PRO.Services;
using TortaTra.Mobile.PRO.Stubs.Api;
using TortaTra.Mobile.PRO.Views.ToolbarItems;
using Xamarin.Forms;

namespace TortaTra.Mobile.PRO.Tests.Jobs
{
    /// <summary>
    /// The app as example/ starts it, for the job tests ([Collection("Phone")]): the API and mail
    /// stub on free loopback ports, a config.prod.json pointing at them in a fresh folder (the
    /// phone's package folder), a fresh settings file and app-data folder, the phone stand-in,
    /// and new App() on the phone's main thread, waited until the start settles (guest: Main with
    /// the guest tabs).
    /// Signed-in jobs: the app's start re-signs a stored user in silently through MSAL, which
    /// fails here and logs out (A2), and the app has no sign-in here (B1). So SignIn() begins
    /// after the guest start, where a sign-in would end: it stores the session as
    /// AuthService.SaveUserDataLocally does (token, contact id, country; the user only if asked)
    /// and goes on as LoginViewModel does after a sign-in, ReInitializeApp(true): the version
    /// check, then Home with the consent check. The contact and subscription checks stay in
    /// force: they run in the sign-in that the stored session stands for, and the app's own ways
    /// in (B1, A2) end without a session here. The user (UserAccount) is needed only by jobs that
    /// read it (Home's consents, the account, consent withdrawal); with it stored, every call
    /// that sends the token first renews it through MSAL (RequestService), which fails here
    /// (TokenAcquiringException), so jobs that call the server with the token store no user.
    /// Dispose ends the app: its message receivers are unsubscribed (the registry is static) and
    /// the phone's and settings' places are given back, and a page left open modally is closed.
    /// </summary>
    public sealed class AppHarness : IDisposable
    {
        public static readonly Guid Ola = Guid.Parse("11111111-1111-1111-1111-111111111111");

        public const string OlaUsername = "ola.nordmann@example.no";

        private static readonly HttpClient Http = new HttpClient();

        private readonly WebApplication _stub;

        // The phone's and the settings' places before this test, given back when it ends.
        private readonly (string Settings, string Package, string AppData, CultureInfo Culture, string Version) _before =
            (CrossSettings.FilePath, PhonePlatform.PackageFolder, PhonePlatform.AppDataFolder, PhonePlatform.DeviceCulture, PhonePlatform.AppVersion);

        /// <summary>
        /// Starts the stubs and the app (its installed version as given); the guest start has
        /// settled when this returns.
        /// </summary>
        public AppHarness(string appVersion = "2.0.0")
        {
            _stub = StubServer.Start("http://127.0.0.1:0", 0);
            BaseUrl = _stub.Urls.First();
            Folder = Path.Combine(Path.GetTempPath(), "pro-job-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Folder);

            var config = JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "config.prod.json")));
            config["Infrastructure"]["AppAndRegistrationApi"]["BaseUrl"] = BaseUrl;
            config["Infrastructure"]["LoggingServiceUrl"] = BaseUrl;
            config["SMTP"]["Port"] = _stub.Services.GetRequiredService<SimpleSmtpServer>().Configuration.Port;
            File.WriteAllText(Path.Combine(Folder, "config.prod.json"), config.ToString());

            CrossSettings.FilePath = Path.Combine(Folder, "settings.json");
            PhonePlatform.PackageFolder = Folder;
            PhonePlatform.AppDataFolder = Path.Combine(Folder, "data");
            PhonePlatform.DeviceCulture = new CultureInfo("en-GB");
            PhonePlatform.AppVersion = appVersion;
            global::AutoMapper.Mapper.Reset();
            PhonePlatform.Init();
            PhonePlatform.Clear();
            PhonePlatform.Run(() => PhonePlatform.LoadApplication(new global::TortaTra.Mobile.PRO.App()));
        }

        /// <summary>
        /// The API stub's address, e.g. http://127.0.0.1:34567.
        /// </summary>
        public string BaseUrl { get; }

        /// <summary>
        /// This test's folder: config.prod.json, settings.json and the app-data folder "data".
        /// </summary>
        public string Folder { get; }

        public Page MainPage => Xamarin.Forms.Application.Current.MainPage;

        /// <summary>
        /// The element and every element below it in the logical tree, parents first.
        /// </summary>
        internal static IEnumerable<Element> All(Element root) =>
            new[] { root }.Concat(((IElementController)root).LogicalChildren.SelectMany(All));

        /// <summary>
        /// The cells that the first list view inside the element made for its rows, in row order.
        /// </summary>
        internal static IReadOnlyList<Cell> Cells(Element root) =>
            ((ITemplatedItemsView<Cell>)All(root).OfType<Views.ListViews.ExtendedListView>().First()).TemplatedItems;

        /// <summary>
        /// The page on the screen: the top modal page, or else the main page, down through the
        /// current tab and the top of its navigation stack.
        /// </summary>
        public Page Shown
        {
            get
            {
                var page = MainPage.Navigation.ModalStack.LastOrDefault() ?? MainPage;
                while (page is IPageContainer<Page> container && container.CurrentPage != null)
                {
                    page = container.CurrentPage;
                }

                return page;
            }
        }

        /// <summary>
        /// The view model of the page on the screen.
        /// </summary>
        public T ViewModel<T>() where T : class => (T)Shown.BindingContext;

        /// <summary>
        /// The titles of the main page's tabs (none when the main page has no tabs).
        /// </summary>
        public string[] Tabs => (MainPage as TabbedPage)?.Children.Select(tab => tab.Title).ToArray() ?? new string[0];

        /// <summary>
        /// Alerts, action sheets and notices shown since the app started.
        /// </summary>
        public PhoneAlert[] Alerts => PhonePlatform.Alerts.ToArray();

        public void SelectTab(int index) =>
            PhonePlatform.Run(() => ((TabbedPage)MainPage).CurrentPage = ((TabbedPage)MainPage).Children[index]);

        /// <summary>
        /// Executes the bound command of that name on the view model (the shown page's unless
        /// given) on the main thread, and waits until the app settles.
        /// </summary>
        public void Execute(string command, object parameter = null, object viewModel = null)
        {
            viewModel = viewModel ?? Shown.BindingContext;
            var property = viewModel.GetType().GetProperty(command, BindingFlags.Public | BindingFlags.Instance)
                ?? throw new ArgumentException($"{viewModel.GetType().Name} has no {command}");
            PhonePlatform.Run(() => ((ICommand)property.GetValue(viewModel)).Execute(parameter));
        }

        /// <summary>
        /// Taps the shown page's toolbar item with that icon, which must be in its toolbar, and
        /// waits until the app settles.
        /// </summary>
        public void TapToolbarItem(AppIcon icon) =>
            PhonePlatform.Run(() => ((IMenuItemController)Shown.ToolbarItems.OfType<ExtendedToolbarItem>().Single(i => i.Icon == icon)).Activate());

        public void Run(Action work) => PhonePlatform.Run(work);

        public void Run(Func<Task> work) => PhonePlatform.Run(work);

        /// <summary>
        /// Queues the buttons the user presses on the next alerts, action sheets or snackbars.
        /// </summary>
        public void Press(params string[] buttons) => PhonePlatform.Press(buttons);

        /// <summary>
        /// Reads back what the API stub holds, e.g. Get&lt;JArray&gt;("/log/error"), "/mail",
        /// "/temp-products/1".
        /// </summary>
        public T Get<T>(string path) =>
            JsonConvert.DeserializeObject<T>(Http.GetStringAsync(BaseUrl + path).GetAwaiter().GetResult());

        /// <summary>
        /// Stores Ola's session where a sign-in ends and goes on as the app does then (see the
        /// class summary); settled when this returns.
        /// </summary>
        public void SignIn(bool withUser = false)
        {
            PhonePlatform.Run(() =>
            {
                var settings = DependencyResolver.Resolve<IAppSettingsService>();
                settings.SaveAccessToken("access-token-of-ola");
                if (withUser)
                {
                    settings.SaveLoggedInUser(new UserAccount { Username = OlaUsername, Name = "Ola Nordmann" });
                }

                settings.SetCurrentUserUniqueId(Ola);
                settings.SetCurrentUserCountryIndex(CountryIndex.Norway);
                DependencyResolver.Resolve<INavigationService>().ReInitializeApp(true);
            });
        }

        /// <summary>
        /// Takes the API stub away, as when the phone loses its connection.
        /// </summary>
        public void StopServer() => _stub.StopAsync().GetAwaiter().GetResult();

        public void Dispose()
        {
            PhonePlatform.Run(async () =>
            {
                // A page left open modally is closed (the scanner waits for a code till then).
                var navigation = MainPage.Navigation;
                while (navigation.ModalStack.Count > 0)
                {
                    await navigation.PopModalAsync(false);
                }

                // The app's message registry is static and keeps its receivers: those of this app
                // (pages still shown or replaced) must not answer the next test's messages.
                var registry = (IDictionary<Guid, IList<MessagingActiveSubscription>>)typeof(MessagingService)
                    .GetField("_receiverMessagingSubscriptions", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
                foreach (var subscription in registry.Values.SelectMany(s => s).ToList())
                {
                    subscription.UnsubscribeAction();
                }

                registry.Clear();
                Xamarin.Forms.Application.Current = null;
            });
            (CrossSettings.FilePath, PhonePlatform.PackageFolder, PhonePlatform.AppDataFolder, PhonePlatform.DeviceCulture, PhonePlatform.AppVersion) = _before;
            _stub.StopAsync().GetAwaiter().GetResult();
            ((IDisposable)_stub).Dispose();
            try
            {
                Directory.Delete(Folder, true);
            }
            catch (IOException)
            {
                // a file still open; the temp folder keeps it
            }
        }
    }
}
