/*
 * Code-behind whose only work is loading this page's XAML, which is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace TortaTra.Mobile.PRO.Pages.Scan
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InvalidScanResultPage : ContentPage
    {
        public InvalidScanResultPage()
        {
            this.InitializeComponent();
        }
    }
}
