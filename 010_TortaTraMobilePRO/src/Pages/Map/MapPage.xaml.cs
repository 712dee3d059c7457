using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TortaTra.Mobile.PRO.Pages.Map
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MapPage : ContentPage
    {
        public MapPage()
        {
            // Builds the map with its notice and busy overlays; later children draw on top.
            InitializeComponent();
        }
    }
}
