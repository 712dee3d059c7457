/*
 * Code-behind for a XAML-defined Xamarin.Forms page; it adds no behavior beyond loading its
 * markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TortaTra.Mobile.PRO.Application.Models.UserInterface;

namespace TortaTra.Mobile.PRO.Pages.Products
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductRequestPage : ContentPage
    {
        public ProductRequestPage()
        {
            // Builds the controls declared in XAML, so it must run before any of them are used.
            InitializeComponent();
        }
    }
}
