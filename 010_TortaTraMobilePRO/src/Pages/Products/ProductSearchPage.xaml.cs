/*
 * Xamarin.Forms page whose layout comes from its XAML, compiled at build time; its code only
 * builds that markup when constructed.
 */
using TortaTra.Mobile.PRO.Application.Models;
using TortaTra.Mobile.PRO.DependencyResolution;
using TortaTra.Mobile.PRO.ViewModels.Base;
using TortaTra.Mobile.PRO.ViewModels.Products;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TortaTra.Mobile.PRO.Pages.Products
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductSearchPage : ContentPage
    {
        public ProductSearchPage()
        {
            // Creates the controls declared in the XAML; without this call the page stays empty.
            InitializeComponent();
        }        
    }
}
