using TortaTra.Mobile.PRO.Cells;
using TortaTra.Mobile.PRO.DependencyResolution;
using TortaTra.Mobile.PRO.Excpetions;
using TortaTra.Mobile.PRO.PO.ViewModels.Projects;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Runtime.CompilerServices;
using TortaTra.Mobile.PRO.Models;

[assembly:InternalsVisibleToAttribute("TortaTra.Mobile.PRO.iOS")]
[assembly:InternalsVisibleToAttribute("TortaTra.Mobile.PRO.Android")]
namespace TortaTra.Mobile.PRO.Pages.Projects
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectableProjectSubProjectsPage : ContentPage
    {
        /// <summary>
        /// No BindingContext is set here, so the page's bindings stay empty until a view model is
        /// assigned.
        /// </summary>
        public SelectableProjectSubProjectsPage()
        {
            // Named elements such as SubProjectsListView are null until this runs.
            InitializeComponent();
        }
    }
}
