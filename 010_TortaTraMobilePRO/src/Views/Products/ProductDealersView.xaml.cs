/*
 * Page code-behind; its constructor only builds the XAML layout.
 */
using TortaTra.Mobile.PRO.Views.Base;
using Xamarin.Forms.Xaml;

namespace TortaTra.Mobile.PRO.Views.Products {
	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class ProductDealersView : PageView
	{
		public ProductDealersView ()
		{
			// Named XAML elements stay null until this runs.
			InitializeComponent ();
		}
	}
}
