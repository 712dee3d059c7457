/*
 * Loads a project's documents once per view-model instance and lets the page narrow them by search
 * text and document type. ConfigureView must set the project id before the view first appears,
 * because OnViewAppearing uses it for the request. The full result is kept in _allDocuments. Each
 * search or filter change rebuilds the visible Documents collection from that full set, not from
 * the current view, so clearing a search brings every item back. Filter options are fetched after
 * the first successful load and then kept.
 */
namespace TortaTra.Mobile.PRO.ViewModels.InvitedCompanies
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows.Input;

    using TortaTra.Mobile.PRO.Application.Interfaces.Filter;
    using TortaTra.Mobile.PRO.Application.Interfaces.Settings;
    using TortaTra.Mobile.PRO.Application.Models.UserInterface;
    using TortaTra.Mobile.PRO.Business.Interfaces.Services;
    using TortaTra.Mobile.PRO.Business.Models;
    using TortaTra.Mobile.PRO.Commands;
    using TortaTra.Mobile.PRO.Extensions;
    using TortaTra.Mobile.PRO.ViewModels.Base;
    using TortaTra.Mobile.PRO.ViewModels.Interfaces;

    using Xamarin.Forms;

    public class InvitedCompanyDocumentsViewModel : ViewModelBase, IParameterizedViewModel<int>
    {
        private readonly IProjectService _projectService;
        private readonly IAppSettingsService _appSettingsService;
        private readonly IFilterService _filterService;
        private int _projectId;
        /// <summary>
        /// Type filter choices bound to the page; the filter service fills them, and
        /// RefreshDocumentsAsync reads their state when it rebuilds the list.
        /// </summary>
        private IEnumerable<DocumentTypeFilterModel> _filterOptions;
        /// <summary>
        /// Last search text applied; it is null until the first search and is used to skip repeated
        /// searches.
        /// </summary>
        private string _currentSearchText;
        /// <summary>
        /// Unfiltered fetch result, the source for every rebuilt Documents list.
        /// </summary>
        private IEnumerable<Document> _allDocuments;
        private ObservableCollection<Document> _documents;
        private bool _noDocumentsAvailable;

        public override string PageTitle => Resources.Resources.Documents;

        public ObservableCollection<Document> Documents
        {
            get => this._documents;
            set => this.SetProperty(ref this._documents, value);
        }

        public bool NoDocumentsAvailable
        {
            get => this._noDocumentsAvailable;

            set => this.SetProperty(ref this._noDocumentsAvailable, value);
        }

        public IEnumerable<DocumentTypeFilterModel> FilterOptions
        {
            get => this._filterOptions;
            set => this.SetProperty(ref this._filterOptions, value);
        }

        public ICommand StartingOperationCommand => new Command(() => IsBusy = true);

        public ICommand EndedOperationCommand => new Command(() => IsBusy = false);

        public ICommand FilterOptionChangedCommand { get; set; }

        public ICommand SearchChangedCommand { get; set; }

        public InvitedCompanyDocumentsViewModel(IAppSettingsService appSettingsService, IProjectService projectService, IFilterService filterService)
        {
            this._projectService = projectService;
            this._appSettingsService = appSettingsService;
            this._filterService = filterService;
            this.FilterOptionChangedCommand = new AsyncCommand(this.RefreshDocumentsAsync);
            this.SearchChangedCommand = new AsyncCommand<string>(this.SearchDocumentsAsync);

            // Starts busy so the page shows progress before OnViewAppearing runs; that method
            // clears the flag on every path.
            IsBusy = true;
        }

        public void ConfigureView(int id)
        {
            this._projectId = id;
        }

        public override async void OnViewAppearing(object sender, EventArgs e)
        {
            // A non-null Documents means an earlier load completed, so a later appearance shows
            // the cached list without a new request.
            if (Documents != null)
            {
                IsBusy = false;
                return;
            }

            IsBusy = true;
            try
            {
                string accessToken = this._appSettingsService.GetAccessToken();
                this._allDocuments = await this._projectService.GetProjectDocumentsAsync(this._projectId, accessToken);
                // A null result and an empty result both produce an empty collection, so Documents
                // becomes non-null and the load is not retried.
                if (this._allDocuments == null || !this._allDocuments.Any())
                {
                    NoDocumentsAvailable = true;
                    Documents = new ObservableCollection<Document>();
                }
                else
                {
                    // The collection is built from the full result, so later changes to Documents
                    // leave _allDocuments as fetched.
                    Documents = new ObservableCollection<Document>(this._allDocuments);
                }

                this.CreateFilterOptions();
            }
            catch (Exception)
            {
                // Documents stays null, so the next appearance tries the fetch again.
            }
            finally
            {
                IsBusy = false;
            }
        }

        private async Task SearchDocumentsAsync(string searchText)
        {
            // Repeated text, for example "pipe" arriving twice, returns at once so the list is not
            // rebuilt when nothing changed.
            if (this._currentSearchText == searchText)
            {
                return;
            }

            this._currentSearchText = searchText;
            await this.RefreshDocumentsAsync();
        }

        private async Task RefreshDocumentsAsync()
        {
            IsBusy = true;
            try
            {
                // Applies the search first and then the type filter. OfType casts the result back
                // to Document for the collection. For example, if 4 of 10 documents match the
                // text, the type filter then works on those 4 only.
                var filteredResult = this._allDocuments.FilterBySearchText(this._currentSearchText).FilterByType(this.FilterOptions).OfType<Document>();
                Documents = new ObservableCollection<Document>(filteredResult);
            }
            finally
            {
                IsBusy = false;
            }
        }

        private void CreateFilterOptions()
        {
            // Existing options are kept so the user's filter choices survive; only a missing or
            // empty set is fetched.
            if (this.FilterOptions != null && this.FilterOptions.Any())
            {
                return;
            }

            this.FilterOptions = this._filterService.GetDocumentFilters();
        }
    }
}
