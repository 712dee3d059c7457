/*
 * Code-behind for a XAML search page whose markup is compiled at build time; the class adds no
 * behaviour beyond what SearchPage already provides.
 */
namespace TortaTra.Mobile.PRO.Pages.Projects
{
    using TortaTra.Mobile.PRO.Extensions.Markup;
    using TortaTra.Mobile.PRO.Pages.Base;
    using TortaTra.Mobile.PRO.ViewModels.Projects;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using TabView = TortaTra.Mobile.PRO.Views.Tab.TabView;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectableProjectsPage : SearchPage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SelectableProjectsPage" /> class.
        /// </summary>
        public SelectableProjectsPage()
        {
            // Builds the page from its compiled XAML and sets up the named elements, so it must
            // run before any code touches them.
            this.InitializeComponent();
        }
    }
}
