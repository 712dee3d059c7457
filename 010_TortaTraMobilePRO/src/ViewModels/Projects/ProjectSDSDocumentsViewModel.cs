/*
 * Shows the SDS documents of one project. ConfigureView stores the project id, and the first
 * appearance of the view fetches the list with the stored access token and keeps the whole result
 * in _allDocuments. The search and sort commands never fetch again: each records its current
 * choice and rebuilds Documents from that cached list, so search text and sort option always apply
 * together. A non-null Documents marks the load as done, and the sorting options are filled only
 * after a fetch succeeds.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using TortaTra.Mobile.PRO.Extensions;
using TortaTra.Mobile.PRO.Application.Interfaces.Filter;
using TortaTra.Mobile.PRO.Application.Interfaces.Settings;
using TortaTra.Mobile.PRO.Application.Models.UserInterface;
using TortaTra.Mobile.PRO.Business.Interfaces.Services;
using TortaTra.Mobile.PRO.Business.Models;
using TortaTra.Mobile.PRO.ViewModels.Base;
using TortaTra.Mobile.PRO.Commands;
using TortaTra.Mobile.PRO.ViewModels.Interfaces;
using Xamarin.Forms;

namespace TortaTra.Mobile.PRO.ViewModels.Projects
{
    public class ProjectSDSDocumentsViewModel : ViewModelBase, IParameterizedViewModel<int>
    {
        private readonly IProjectService _projectService;
        private readonly IAppSettingsService _appSettingsService;
        private readonly IFilterService _filterService;
        /// <summary>
        /// Set by ConfigureView; the fetch reads it, so ConfigureView has to run before the view
        /// appears or the default 0 is sent.
        /// </summary>
        private int _projectId;

        private IEnumerable<SortingFilterModel> _sortingOptions;
        private SortingFilterModel _currentSortingOption;
        private string _currentSearchText;
        /// <summary>
        /// Unfiltered fetch result that every search and sort starts from, so filters never stack
        /// on a list that is already filtered; it stays null until a fetch succeeds.
        /// </summary>
        private IEnumerable<Document> _allDocuments;

        public override string PageTitle => Resources.Resources.SDS;

        private ObservableCollection<Document> _documents;
        public ObservableCollection<Document> Documents
        {
            get => _documents;
            set => SetProperty(ref _documents, value);
        }

        private bool _noDocumentsAvailable;
        public bool NoDocumentsAvailable
        {
            get => _noDocumentsAvailable;
            set => SetProperty(ref _noDocumentsAvailable, value);
        }

        public IEnumerable<SortingFilterModel> SortingOptions
        {
            get => _sortingOptions;
            set => SetProperty(ref _sortingOptions, value);
        }

        /// <summary>
        /// Each read builds a new Command; the view can call this pair to show the busy indicator
        /// around work it does itself.
        /// </summary>
        public ICommand StartingOperationCommand
        {
            get
            {
                return new Command(() =>
                {
                    IsBusy = true;
                });
            }
        }

        public ICommand EndedOperationCommand
        {
            get
            {
                return new Command(() =>
                {
                    IsBusy = false;
                });
            }
        }

        public ICommand SortingOptionChangedCommand { get; set; }
        public ICommand SearchChangedCommand { get; set; }

        public ProjectSDSDocumentsViewModel(IAppSettingsService appSettingsService, IProjectService projectService,
            IFilterService filterService)
        {
            _projectService = projectService;
            _appSettingsService = appSettingsService;
            _filterService = filterService;

            // These commands are made once here, unlike the getter-built ones above; IsBusy starts
            // true so the page shows busy until the first appearance ends its load.
            SortingOptionChangedCommand = new AsyncCommand(SortDocumentsAsync);
            SearchChangedCommand = new AsyncCommand<string>(SearchDocumentsAsync);

            IsBusy = true;
        }

        public void ConfigureView(int id)
        {
            _projectId = id;
        }
        
        public override async void OnViewAppearing(object sender, EventArgs e)
        {
            // A non-null list, even an empty one, means an earlier fetch succeeded, so returning
            // to the page reuses it; IsBusy is still cleared because the constructor set it.
            if (Documents != null)
            {
                IsBusy = false;
                return;
            }

            IsBusy = true;

            try
            {
                var accessToken = _appSettingsService.GetAccessToken();
                _allDocuments = await _projectService.GetProjectSDSDocumentsAsync(_projectId, accessToken);

                // A null or empty result still gets an empty collection, which marks the load as
                // done so it is not repeated.
                if (_allDocuments == null || !_allDocuments.Any())
                {
                    NoDocumentsAvailable = true;
                    Documents = new ObservableCollection<Document>();
                }
                else
                    Documents = new ObservableCollection<Document>(_allDocuments);

                CreateSortingOptions();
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

        private async Task SortDocumentsAsync()
        {
            // Takes the first option whose IsSelected is true; if none is marked, the current
            // option becomes null and that null is passed on to SortUsing.
            var selectedSortingOption = SortingOptions.FirstOrDefault(so => so.IsSelected);

            _currentSortingOption = selectedSortingOption;

            await RefreshDocumentsAsync();
        }

        private async Task SearchDocumentsAsync(string searchText)
        {
            // Unchanged text skips the rebuild; null and an empty string count as different, so
            // the first empty search after load still rebuilds.
            if (_currentSearchText == searchText)
                return;
            
            _currentSearchText = searchText;

            await RefreshDocumentsAsync();
        }

        private async Task RefreshDocumentsAsync()
        {
            IsBusy = true;

            try
            {
                // Always starts from the full list: the search filter runs first, then the sort,
                // then OfType, which keeps only Document items and drops null entries.
                var dataToDisplay = _allDocuments
                    .FilterBySearchText(_currentSearchText)
                    .SortUsing(_currentSortingOption?.SortingOption)
                    .OfType<Document>();

                // A new collection replaces the bound one instead of being edited in place.
                Documents = new ObservableCollection<Document>(dataToDisplay);
            }
            finally
            {
                IsBusy = false;
            }
        }

        private void CreateSortingOptions()
        {
            // Fills the list only once, so the existing option objects and their IsSelected marks
            // survive later calls.
            if (SortingOptions != null && SortingOptions.Any())
                return;
            
            SortingOptions = _filterService.GetDefaultSortingFilters();
        }
    }
}
