/*
 * Code-behind for a Xamarin.Forms page whose content comes entirely from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PRO.Pages.NotifyUpdate
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RecommendUpdatePage : ContentPage
    {
        public RecommendUpdatePage()
        {
            // Builds the XAML-declared controls; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
