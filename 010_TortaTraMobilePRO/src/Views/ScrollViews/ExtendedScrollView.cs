using Xamarin.Forms;

namespace TortaTra.Mobile.PRO.Views.ScrollViews
{
    /// <summary>
    /// The app's scroll view, e.g. the horizontal strip of chosen filters; it scrolls as the plain
    /// ScrollView does.
    /// </summary>
    public class ExtendedScrollView : ScrollView
    {
    }
}
