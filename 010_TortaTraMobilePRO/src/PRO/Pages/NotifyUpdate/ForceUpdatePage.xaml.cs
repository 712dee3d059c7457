/*
 * Xamarin.Forms page code-behind whose constructor only loads its compiled XAML layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PRO.Pages.NotifyUpdate
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ForceUpdatePage : ContentPage
	{
		public ForceUpdatePage()
		{
			InitializeComponent();
		}
	}
}
