/*
 * Code-behind for a Xamarin.Forms page whose layout is declared in compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TortaTra.Mobile.PRO.Pages.Projects
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProjectFeedbackPage : ContentPage
    {
        public ProjectFeedbackPage()
        {
			// Builds the XAML-defined controls; named elements stay null until this call runs.
			InitializeComponent();
        }
    }
}
