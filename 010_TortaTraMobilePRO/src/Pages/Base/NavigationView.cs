using Xamarin.Forms;

namespace TortaTra.Mobile.PRO.Pages.Base
{
    /// <summary>
    /// The navigation stack of one tab of the main page, with the tab's root page at its bottom.
    /// </summary>
    public class NavigationView : NavigationPage
    {
        public NavigationView(Page root) : base(root)
        {
        }
    }
}
