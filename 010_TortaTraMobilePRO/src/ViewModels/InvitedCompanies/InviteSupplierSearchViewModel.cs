/*
 * Holds the project id from ConfigureView and turns each search into a navigation to the results
 * page. The command's parameter is the entered text. It is packed with the project id into an
 * InviteSupplierSearchResultParameter, which the results view model reads in its own
 * ConfigureView. If ConfigureView has not run, the project id sent is 0.
 */
using System.Threading.Tasks;
using TortaTra.Mobile.PRO.Commands;
using TortaTra.Mobile.PRO.Services;
using TortaTra.Mobile.PRO.ViewModels.Base;
using TortaTra.Mobile.PRO.ViewModels.Interfaces;
using PRO.NavigationParameters;

namespace TortaTra.Mobile.PRO.ViewModels.InvitedCompanies
{
    /// <summary>
    /// Search entry for the suppliers to invite into a project; a search opens the results page
    /// with the text and the project id from ConfigureView.
    /// </summary>
    public class InviteSupplierSearchViewModel : ViewModelBase, IParameterizedViewModel<int>
    {
        private readonly INavigationService _navigationService;

        private int _projectId;

        public override string PageTitle => Resources.Resources.Search;
        public override string BackButtonTitle => Resources.Resources.Back;

        public IAsyncCommand SearchCommand { get; set; }

        public InviteSupplierSearchViewModel(INavigationService navigationService)
        {
            _navigationService = navigationService;

            // Built once in the constructor; the text is passed on unchanged, including null or
            // empty.
            SearchCommand = new AsyncCommand<string>(RedirectToSearchResultsAsync);
        }

        public void ConfigureView(int projectId)
        {
            _projectId = projectId;
        }

        private async Task RedirectToSearchResultsAsync(string searchText)
        {
            var parameter = new InviteSupplierSearchResultParameter
            {
                SearchText = searchText,
                ProjectId = _projectId
            };

            // popUpCurrentPage is passed as false, the same as its default.
            await _navigationService.NavigateToAsync<InviteSupplierSearchResultViewModel, InviteSupplierSearchResultParameter>(parameter, false);
        }
    }
}
