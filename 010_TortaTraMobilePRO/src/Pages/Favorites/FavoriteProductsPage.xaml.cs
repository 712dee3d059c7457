using TortaTra.Mobile.PRO.Pages.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TortaTra.Mobile.PRO.Pages.Favorites
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FavoriteProductsPage : SearchPage
    {
        public FavoriteProductsPage()
        {
            // The search text and the deviation filters narrow the favourites the list shows.
            InitializeComponent();
        }
    }
}
