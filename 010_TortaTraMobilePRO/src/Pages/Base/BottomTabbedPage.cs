using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;

namespace TortaTra.Mobile.PRO.Pages.Base
{
    /// <summary>
    /// The main page: a tabbed page whose tabs sit at the bottom of the screen, each holding a
    /// NavigationView.
    /// </summary>
    public class BottomTabbedPage : Xamarin.Forms.TabbedPage
    {
        public BottomTabbedPage()
        {
            On<Android>().SetToolbarPlacement(ToolbarPlacement.Bottom);
        }
    }
}
