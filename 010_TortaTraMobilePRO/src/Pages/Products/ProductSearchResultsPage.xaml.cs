/*
 * Code-behind for a XAML search page derived from SearchPage, whose markup is compiled at build
 * time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using XamEffects;
using TortaTra.Mobile.PRO.Pages.Base;
using TortaTra.Mobile.PRO.Application.Interfaces;
using TortaTra.Mobile.PRO.Application.Models;
using TortaTra.Mobile.PRO.DependencyResolution;
using TortaTra.Mobile.PRO.Resources;
using TortaTra.Mobile.PRO.Cells;

namespace TortaTra.Mobile.PRO.Pages.Products
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductSearchResultsPage : SearchPage
    {
        public ProductSearchResultsPage()
        {
            // Builds the visual tree from the XAML and sets named elements, so it must run before
            // any code uses them.
            InitializeComponent();
        }
    }
}
