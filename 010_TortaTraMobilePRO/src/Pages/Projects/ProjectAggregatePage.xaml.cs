/*
 * Code-behind for a XAML page whose markup is compiled at build time.
 */
using Xamarin.Forms.Xaml;

namespace TortaTra.Mobile.PRO.Pages.Projects
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProjectAggregatePage 
    {
        public ProjectAggregatePage()
        {
            // Builds the XAML-declared controls, which are unset before this call.
            InitializeComponent();
        }
    }
}
