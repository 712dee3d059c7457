/*
 * Xamarin.Forms page code-behind that only loads its compiled XAML layout.
 */
using TortaTra.Mobile.PRO.Extensions.Markup;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TortaTra.Mobile.PRO.Pages.Images
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TakePicturePage : ContentPage
    {
        public TakePicturePage()
        {
            // Builds the controls declared in XAML; must run before they are used.
            InitializeComponent();
        }
    }
}
