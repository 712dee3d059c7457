/*
 * Lists a project's documents, fetching them once and then narrowing them locally by search text
 * and document type without fetching again. The full fetched list is kept in _allDocuments, and
 * every search or filter change rebuilds Documents from that list. Filter options are requested
 * from the filter service once, after the first successful load. The view reports its own long
 * operations through the start and end commands, which drive IsBusy.
 */
namespace TortaTra.Mobile.PRO.ViewModels.Projects
{
    using TortaTra.Mobile.PRO.Application.Interfaces.Filter;
    using TortaTra.Mobile.PRO.Application.Interfaces.Settings;
    using TortaTra.Mobile.PRO.Application.Models.UserInterface;
    using TortaTra.Mobile.PRO.Business.Interfaces.Services;
    using TortaTra.Mobile.PRO.Business.Models;
    using TortaTra.Mobile.PRO.Commands;
    using TortaTra.Mobile.PRO.Extensions;
    using TortaTra.Mobile.PRO.Resources;
    using TortaTra.Mobile.PRO.ViewModels.Base;
    using TortaTra.Mobile.PRO.ViewModels.Interfaces;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using Xamarin.Forms;

    public class ProjectDocumentsViewModel : ViewModelBase, IParameterizedViewModel<int>
    {
        private readonly IProjectService _projectService;
        private readonly IAppSettingsService _appSettingsService;
        private readonly IFilterService _filterService;

        private int _projectId;

        private IEnumerable<DocumentTypeFilterModel> _filterOptions;
        private string _currentSearchText;

        /// <summary>
        /// The complete unfiltered result of the fetch; every refresh filters from this list and
        /// not from Documents.
        /// </summary>
        private IEnumerable<Document> _allDocuments;
        private ObservableCollection<Document> _documents;
        private bool _noDocumentsAvailable;

        public override string PageTitle => Resources.Documents;

        public ObservableCollection<Document> Documents
        {
            get => _documents;
            set => SetProperty(ref _documents, value);
        }

        public bool NoDocumentsAvailable
        {
            get => _noDocumentsAvailable;
            set => SetProperty(ref _noDocumentsAvailable, value);
        }

        public IEnumerable<DocumentTypeFilterModel> FilterOptions
        {
            get => _filterOptions;
            set => SetProperty(ref _filterOptions, value);
        }

        /// <summary>
        /// Each read creates a new Command; these let the view turn the busy indicator on and off
        /// around its own work.
        /// </summary>
        public ICommand StartingOperationCommand => new Command(() => IsBusy = true);

        public ICommand EndedOperationCommand => new Command(() => IsBusy = false);

        public ICommand FilterOptionChangedCommand { get; set; }

        public ICommand SearchChangedCommand { get; set; }

        public ProjectDocumentsViewModel(
            IAppSettingsService appSettingsService,
            IProjectService projectService,
            IFilterService filterService)
        {
            _projectService = projectService;
            _appSettingsService = appSettingsService;
            _filterService = filterService;

            // Created once in the constructor so the view keeps the same instances; a change of
            // filter option re-applies the current search text too.
            FilterOptionChangedCommand = new AsyncCommand(() => RefreshDocumentsAsync());
            SearchChangedCommand = new AsyncCommand<string>(text => SearchDocumentsAsync(text));

            IsBusy = true;
        }

        public void ConfigureView(int id)
        {
            _projectId = id;
        }

        /// <summary>
        /// A non-null Documents means a load already succeeded, so later appearances neither fetch
        /// again nor reset the filters.
        /// </summary>
        public override async void OnViewAppearing(object sender, EventArgs e)
        {
            if (Documents != null)
            {
                IsBusy = false;
                return;
            }

            IsBusy = true;

            try
            {
                var accessToken = _appSettingsService.GetAccessToken();
                _allDocuments = await _projectService.GetProjectDocumentsAsync(_projectId, accessToken);
                // A null or empty result still sets Documents to an empty collection, so the empty
                // state is treated as loaded and not fetched again; NoDocumentsAvailable is only
                // ever set to true.
                if (_allDocuments == null || !_allDocuments.Any())
                {
                    NoDocumentsAvailable = true;
                    Documents = new ObservableCollection<Document>();
                }
                else
                {
                    Documents = new ObservableCollection<Document>(_allDocuments);
                }

                // Runs after both branches, so filter options exist even when the project has no
                // documents.
                CreateFilterOptions();
            }
            catch (Exception ex)
            {
                // Documents stays null, so the next appearance tries the fetch again.
                System.Diagnostics.Debug.WriteLine(ex);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Example: receiving "plan" twice in a row refreshes once; the first call stores "plan"
        /// and the second returns here.
        /// </summary>
        private async Task SearchDocumentsAsync(string searchText)
        {
            if (_currentSearchText == searchText)
            {
                return;
            }

            _currentSearchText = searchText;
            await RefreshDocumentsAsync();
        }

        private async Task RefreshDocumentsAsync()
        {
            IsBusy = true;
            try
            {
                // The search text is applied first and then the selected types; OfType drops any
                // element that is not a Document, including nulls.
                var filteredList = _allDocuments
                    .FilterBySearchText(_currentSearchText)
                    .FilterByType(FilterOptions)
                    .OfType<Document>();

                // A new collection replaces the old one, so the setter raises one change
                // notification rather than one per item.
                Documents = new ObservableCollection<Document>(filteredList);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Keeps existing options so the selections the user made survive; the same FilterOptions
        /// sequence is read by FilterByType on each refresh.
        /// </summary>
        private void CreateFilterOptions()
        {
            if (FilterOptions != null && FilterOptions.Any())
            {
                return;
            }

            FilterOptions = _filterService.GetDocumentFilters();
        }
    }
}
