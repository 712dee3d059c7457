/*
 * Code-behind for a Base.SearchPage subclass whose XAML is compiled at build time.
 */
using Xamarin.Forms ;
using Xamarin.Forms.Xaml;

namespace TortaTra.Mobile.PRO.Pages.Projects
{
    [XamlCompilationAttribute(XamlCompilationOptions.Compile)]
    public partial class ProjectsPage : Base.SearchPage
    {
        public ProjectsPage()
        {
            // Builds the XAML-defined layout, so named elements stay null before this call.
            this.InitializeComponent();
        }
    }
}
