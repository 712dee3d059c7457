using TortaTra.Mobile.PRO.Pages.Base;
using TortaTra.Mobile.PRO.ViewModels.Favorites;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TortaTra.Mobile.PRO.Pages.Favorites
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FavoriteCompaniesPage : SearchPage
    {
        public FavoriteCompaniesPage()
        {
            // A tapped company opens through its account id; the list pages down by the name of
            // the company that comes into view.
            InitializeComponent();
        }

        /// <summary>
        /// The view model's PageDown takes the company name, so the appearing row's name is
        /// handed on; the view model loads more only for the last loaded company.
        /// </summary>
        private void OnCompanyAppearing(object sender, ItemVisibilityEventArgs e)
        {
            if (BindingContext is FavoriteCompaniesViewModel viewModel && e.Item is Business.Models.Account company)
            {
                viewModel.PageDown.Execute(company.Name);
            }
        }
    }
}
