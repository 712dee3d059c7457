/*
 * Code-behind for a Xamarin.Forms page whose layout comes entirely from its XAML, compiled ahead
 * of time.
 */
namespace TortaTra.Mobile.PRO.Pages.Projects {
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProjectsDeliveryInformationPage : ContentPage {

        public ProjectsDeliveryInformationPage() {
            // Loads the XAML-defined controls; any named element is null until this call runs.
            this.InitializeComponent();
        }
    }
}
