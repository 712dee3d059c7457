/*
 * Code-behind for a Xamarin.Forms page built entirely from compiled XAML.
 */
using TortaTra.Mobile.PRO.Extensions.Markup;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TortaTra.Mobile.PRO.Pages.Products
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductNotFoundPage : ContentPage
    {
        public ProductNotFoundPage()
        {
            // Creates the elements declared in XAML, so any code that uses them must come after
            // this call.
            InitializeComponent();            
        }
    }
}
