/*
 * Code-behind for a Xamarin.Forms page whose XAML markup is compiled ahead of time.
 */
using TortaTra.Mobile.PRO.ViewModels.Images;
using TortaTra.Mobile.PRO.Application.Models.UserInterface;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TortaTra.Mobile.PRO.Pages.Images
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ImageSelectionPage : ContentPage
	{
		public ImageSelectionPage()
		{
			// Builds the controls declared in the XAML; any named elements stay null until this
			// runs.
			InitializeComponent();
		}
	}
}
