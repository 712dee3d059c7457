/*
 * Defines a Xamarin.Forms page whose layout comes entirely from its compiled XAML, and lets the
 * iOS and Android assemblies use this assembly's internal members.
 */
using TortaTra.Mobile.PRO.Cells;
using TortaTra.Mobile.PRO.DependencyResolution;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Runtime.CompilerServices;

[assembly:InternalsVisibleToAttribute("TortaTra.Mobile.PRO.iOS")]
[assembly:InternalsVisibleToAttribute("TortaTra.Mobile.PRO.Android")]
namespace TortaTra.Mobile.PRO.Pages.Projects
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectableProjectSubProjectsPage : ContentPage
    {
        public SelectableProjectSubProjectsPage()
        {
            // Builds the page's controls from the XAML, which is compiled at build time.
            InitializeComponent();
        }
    }
}
