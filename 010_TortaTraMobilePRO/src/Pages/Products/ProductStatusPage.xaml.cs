using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TortaTra.Mobile.PRO.Pages.Products
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductStatusPage : ContentPage
    {
        public ProductStatusPage()
        {
            // One deviation section per product bit; each reports its visibility back to the
            // view model, which decides which separators show.
            InitializeComponent();
        }
    }
}
