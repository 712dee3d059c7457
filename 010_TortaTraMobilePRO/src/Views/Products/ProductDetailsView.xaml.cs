/*
 * Page deriving from PageView whose layout comes entirely from its XAML, compiled at build time.
 */
using TortaTra.Mobile.PRO.Views.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TortaTra.Mobile.PRO.Views.Products
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ProductDetailsView : PageView
	{
		public ProductDetailsView()
		{
			// Builds the XAML-declared elements; without this call the page stays empty.
			InitializeComponent();
		}
	}
}
