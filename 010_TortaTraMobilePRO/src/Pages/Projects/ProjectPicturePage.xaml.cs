using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TortaTra.Mobile.PRO.Pages.Projects
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProjectPicturePage : ContentPage
    {
        public ProjectPicturePage()
        {
            // Builds the XAML tree; the edit fields and the submit bar show only in edit mode.
            InitializeComponent();
        }
    }
}
