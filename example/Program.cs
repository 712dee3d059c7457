// The start: the phone stand-in (stubs/Platform) starts the real App as a phone's head would, and
// this prints what its first screen shows. Start the API and mail stubs first (README "Start").
using System;
using System.Linq;
using TortaTra.Mobile.PRO;
using TortaTra.Mobile.PRO.Platform;
using Xamarin.Forms;

PhonePlatform.Init();
// Run waits until the main thread settles: the start page has appeared and routed on.
PhonePlatform.Run(() => PhonePlatform.LoadApplication(new App()));

var mainPage = Xamarin.Forms.Application.Current.MainPage;
var shown = mainPage.Navigation.ModalStack.LastOrDefault() ?? mainPage;
while (shown is IPageContainer<Page> container && container.CurrentPage != null)
{
    shown = container.CurrentPage;
}

Console.WriteLine($"Main page: {mainPage.GetType().Name}");
Console.WriteLine($"Page: {shown.GetType().Name} '{shown.Title}'");
if (mainPage is TabbedPage tabbedPage)
{
    Console.WriteLine($"Tabs: {string.Join(", ", tabbedPage.Children.Select(tab => $"'{tab.Title}'"))}");
}

Console.WriteLine($"Alerts: {PhonePlatform.Alerts.Count}");
foreach (var alert in PhonePlatform.Alerts)
{
    Console.WriteLine($"  {alert}");
}
