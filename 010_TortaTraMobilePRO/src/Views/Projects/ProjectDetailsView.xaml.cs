/*
 * Code-behind for a page derived from Base.PageView, with its XAML compiled at build time.
 */
namespace TortaTra.Mobile.PRO.Views.Projects
{
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProjectDetailsView : Base.PageView
    {
        public ProjectDetailsView()
        {
            // Builds the controls declared in the paired XAML markup; they don't exist before this
            // call.
            InitializeComponent();
        }
    }
}
