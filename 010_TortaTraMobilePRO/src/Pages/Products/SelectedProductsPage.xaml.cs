using TortaTra.Mobile.PRO.Pages.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TortaTra.Mobile.PRO.Pages.Products
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectedProductsPage : SearchPage
    {
        public SelectedProductsPage()
        {
            // The search text and the deviation filters narrow the shown selection; the add
            // buttons lead to search or scan for more products.
            InitializeComponent();
        }
    }
}
