/*
 * Code-behind for a Xamarin.Forms page laid out in XAML that is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TortaTra.Mobile.PRO.Views.InvitedCompanies
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class InviteSupplierSearchResultView : ContentPage
	{
		public InviteSupplierSearchResultView ()
		{
			// Builds the XAML controls; named element fields stay null until this runs.
			InitializeComponent ();
		}
	}
}
