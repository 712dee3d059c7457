/*
 * A Xamarin.Forms page whose content comes entirely from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TortaTra.Mobile.PRO.Pages.Account
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SendFeedbackPage : ContentPage
    {
        public SendFeedbackPage()
        {
            // Builds the controls declared in the page's XAML.
            InitializeComponent();
        }
    }
}
