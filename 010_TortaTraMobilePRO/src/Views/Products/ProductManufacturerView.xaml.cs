/*
 * Code-behind for a Xamarin.Forms page on PageView whose layout comes from compiled XAML.
 */
using TortaTra.Mobile.PRO.Views.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TortaTra.Mobile.PRO.Views.Products
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductManufacturerView : PageView
	{
		public ProductManufacturerView ()
		{
			// Builds the XAML-declared controls; named elements stay null until this runs.
			InitializeComponent ();
		}
	}
}
