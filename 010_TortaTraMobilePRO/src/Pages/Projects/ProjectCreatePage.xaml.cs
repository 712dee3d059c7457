/*
 * A Xamarin.Forms page whose content is defined in its XAML, with no code-behind logic.
 */
namespace TortaTra.Mobile.PRO.Pages.Projects
{
    [Xamarin.Forms.Xaml.XamlCompilation(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class ProjectCreatePage : Xamarin.Forms.ContentPage
    {
        public ProjectCreatePage()
        {
            // Builds the XAML-declared controls; named elements are unusable before this call.
            InitializeComponent();
        }
    }
}
