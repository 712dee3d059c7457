/*
 * A Xamarin.Forms content page whose layout comes from XAML compiled at build time.
 */
namespace TortaTra.Mobile.PRO.Pages.Projects {
    
    
    [Xamarin.Forms.Xaml.XamlCompilationAttribute(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class ProjectSubProjectsPage : Xamarin.Forms.ContentPage {
        
        public ProjectSubProjectsPage() {
            // Builds the XAML-defined controls; named elements stay null until this runs.
            this.InitializeComponent();
        }
    }
}
