/*
 * Code-behind for a XAML-compiled content page whose constructor just builds the declared layout.
 */
using TortaTra.Mobile.PRO.ViewModels.Products;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TortaTra.Mobile.PRO.Pages.Products
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductAggregatePage : ContentPage
    {
        public ProductAggregatePage()
        {
            // Builds this page's view tree from its compiled XAML markup.
            InitializeComponent();
        }
    }
}
