/*
 * Loads a project's SDS documents once and lets the page search and sort them. ConfigureView sets
 * the project id that the first OnViewAppearing uses for its request. The fetch result stays in
 * _allDocuments, and RefreshDocumentsAsync rebuilds Documents from it using both the stored search
 * text and the stored sorting option, so each change keeps the other in effect. A null Documents
 * means no load has succeeded yet, which makes the next appearance fetch again.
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

    public class InvitedCompanySDSDocumentsViewModel : ViewModelBase, IParameterizedViewModel<int>
    {
        private readonly IProjectService _projectService;
        private readonly IAppSettingsService _appSettingsService;
        private readonly IFilterService _filterService;
        private int _projectId;
        private IEnumerable<SortingFilterModel> _sortingOptions;
        /// <summary>
        /// Null until a sort option is picked through SortDocumentsAsync.
        /// </summary>
        private SortingFilterModel _currentSortingOption;
        private string _currentSearchText;
        /// <summary>
        /// Unfiltered fetch result; search and sort never read from Documents.
        /// </summary>
        private IEnumerable<Document> _allDocuments;
        private ObservableCollection<Document> _documents;
        private bool _noDocumentsAvailable;

        public override string PageTitle => Resources.Resources.SDS;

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

        public IEnumerable<SortingFilterModel> SortingOptions
        {
            get => this._sortingOptions;
            set => this.SetProperty(ref this._sortingOptions, value);
        }

        public ICommand StartingOperationCommand => new Command(() => IsBusy = true);

        public ICommand EndedOperationCommand => new Command(() => IsBusy = false);

        public ICommand SortingOptionChangedCommand { get; set; }

        public ICommand SearchChangedCommand { get; set; }

        public InvitedCompanySDSDocumentsViewModel(IAppSettingsService appSettingsService, IProjectService projectService, IFilterService filterService)
        {
            this._projectService = projectService;
            this._appSettingsService = appSettingsService;
            this._filterService = filterService;
            this.SortingOptionChangedCommand = new AsyncCommand(this.SortDocumentsAsync);
            this.SearchChangedCommand = new AsyncCommand<string>(this.SearchDocumentsAsync);

            // Busy from construction until the first appearance finishes.
            IsBusy = true;
        }

        public void ConfigureView(int id)
        {
            this._projectId = id;
        }

        public override async void OnViewAppearing(object sender, EventArgs e)
        {
            // Returns with the cached list when an earlier load completed, without a new request.
            if (this.Documents != null)
            {
                IsBusy = false;
                return;
            }

            IsBusy = true;
            try
            {
                string accessToken = this._appSettingsService.GetAccessToken();
                this._allDocuments = await this._projectService.GetProjectSDSDocumentsAsync(this._projectId, accessToken);
                // A null result and an empty result both leave a non-null, empty Documents, which
                // counts as loaded.
                if (this._allDocuments == null || !this._allDocuments.Any())
                {
                    this.NoDocumentsAvailable = true;
                    this.Documents = new ObservableCollection<Document>();
                }
                else
                {
                    // Set explicitly so a successful, non-empty load clears a true value left by
                    // an earlier failed attempt.
                    this.NoDocumentsAvailable = false;
                    this.Documents = new ObservableCollection<Document>(this._allDocuments);
                }

                // Fills SortingOptions, and only when they are not set yet.
                this.CreateSortingOptions();
            }
            catch (Exception)
            {
                // Documents stays null so the next appearance fetches again.
                this.NoDocumentsAvailable = true;
            }
            finally
            {
                IsBusy = false;
            }
        }

        private async Task SortDocumentsAsync()
        {
            // Takes the first option flagged IsSelected; if none is flagged the value is null,
            // which RefreshDocumentsAsync passes to SortUsing.
            SortingFilterModel selectedSortingOption = this.SortingOptions.FirstOrDefault(so => so.IsSelected);
            this._currentSortingOption = selectedSortingOption;

            await this.RefreshDocumentsAsync();
        }

        private async Task SearchDocumentsAsync(string searchText)
        {
            // Repeated text returns early, so "resin" sent twice rebuilds the list only once.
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
                // Searches first and then sorts: with 20 documents and 6 matching the text, only
                // those 6 are sorted.
                var filteredResult = this._allDocuments.FilterBySearchText(this._currentSearchText);
                var sortedResult = filteredResult.SortUsing(this._currentSortingOption?.SortingOption);
                // OfType casts the sorted sequence back to Document for the collection.
                var finalResult = sortedResult.OfType<Document>();
                this.Documents = new ObservableCollection<Document>(finalResult);
            }
            finally
            {
                IsBusy = false;
            }
        }

        private void CreateSortingOptions()
        {
            // Existing options are kept together with their selection; only a missing or empty set
            // is fetched.
            if (this.SortingOptions != null && this.SortingOptions.Any())
            {
                return;
            }

            this.SortingOptions = this._filterService.GetDefaultSortingFilters();
        }
    }
}
