/*
 * Shows the child projects of one project as a paged list that loads more items as the user
 * scrolls. The first appearance, a search change and a sort change all reset to page one and go
 * through StartProjectLoad. That method sets the busy or scroll-loading flags, increments a load
 * version and awaits LoadProjectsAsync; the scroll-end command uses the same path for later pages.
 * Each request sends the page number, search text, parent project id and order to the service, and
 * a result that a newer request has superseded is dropped. Page one replaces the list, later pages
 * append to it, and each received item is marked as not allowing actions.
 */
namespace TortaTra.Mobile.PRO.ViewModels.InvitedCompanies
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using Business.Interfaces.Services;
    using Business.Models;
    using TortaTra.Mobile.PRO.Application.Interfaces.Filter;
    using TortaTra.Mobile.PRO.Application.Interfaces.Messaging;
    using TortaTra.Mobile.PRO.Application.Interfaces.Settings;
    using TortaTra.Mobile.PRO.Application.Models.Enums;
    using TortaTra.Mobile.PRO.Application.Models.UserInterface;
    using TortaTra.Mobile.PRO.Data.Models.Enums;
    using TortaTra.Mobile.PRO.Extensions;
    using TortaTra.Mobile.PRO.NavigationParameters;
    using TortaTra.Mobile.PRO.Resources;
    using TortaTra.Mobile.PRO.Services;
    using TortaTra.Mobile.PRO.ViewModels.Base;
    using TortaTra.Mobile.PRO.ViewModels.Interfaces;
    using Commands;
    using Xamarin.Forms;

    public class InvitedCompanySubProjectsViewModel : ViewModelBase, IParameterizedViewModel<SubProjectsParameter>
    {
        readonly IProjectService _projectService;
        readonly IAppSettingsService _appSettingsService;
        readonly INavigationService _navigationService;
        readonly IMessagingService _messagingService;
        readonly IFilterService _filterService;

        int _projectId;
        string _currentSearchText;
        /// <summary>
        /// Next page to request. It starts at 1, advances only after a non-empty page is shown, and
        /// search and sort set it back to 1.
        /// </summary>
        int pageNumber = 1;
        /// <summary>
        /// Incremented each time a load starts. A load whose captured value no longer matches has
        /// been superseded, so it neither publishes results nor clears the loading flags.
        /// </summary>
        int _loadVersion;
        /// <summary>
        /// Set when a load starts and cleared only by the newest load, so LoadMoreAsync ignores
        /// scroll-end events while a request is pending.
        /// </summary>
        bool _isLoading;

        /// <summary>
        /// Sent with every request. SortSubProjectsAsync sets both fields; until then they keep
        /// their default values.
        /// </summary>
        ProjectHierarchyOrderByEnum orderBy;
        bool isDescendingOrder;

        IEnumerable<SortingFilterModel> _sortingOptions;
        SortingFilterModel _currentSortingOption;

        /// <summary>
        /// Holds only the page most recently received, not the whole shown list. It is used for
        /// marking items and for the empty check.
        /// </summary>
        IEnumerable<ProjectMainInfo> _allSubProjects;
        ObservableCollection<ProjectMainInfo> _subProjects;
        string _currentProjectName;

        bool _noSubProjectsAvailable;
        bool _anySubProjectsWithLocations;
        public override string PageTitle => Resources.SubProjects;
        public override string BackButtonTitle => Resources.Back;

        public int ProjectId
        {
            get => _projectId;
            set => SetProperty(ref _projectId, value);
        }

        public ObservableCollection<ProjectMainInfo> SubProjects
        {
            get => _subProjects;
            set => SetProperty(ref _subProjects, value);
        }

        public bool NoSubProjectsAvailable
        {
            get => _noSubProjectsAvailable;
            set => SetProperty(ref _noSubProjectsAvailable, value);
        }

        public bool AnySubProjectsWithLocations
        {
            get => _anySubProjectsWithLocations;
            set => SetProperty(ref _anySubProjectsWithLocations, value);
        }

        public string CurrentProjectName
        {
            get => _currentProjectName;
            set => SetProperty(ref _currentProjectName, value);
        }

        public IEnumerable<SortingFilterModel> SortingOptions
        {
            get => _sortingOptions;
            set => SetProperty(ref _sortingOptions, value);
        }

        public ICommand NavigateToMapsCommand => new AsyncCommand(NavigateToMapsAsync);
        /// <summary>
        /// Let the view turn the busy indicator on and off around its own operations.
        /// </summary>
        public ICommand StartingOperationCommand => new Command(() => IsBusy = true);
        public ICommand EndedOperationCommand => new Command(() => IsBusy = false);
        public ICommand SortingOptionChangedCommand => new AsyncCommand(SortSubProjectsAsync);
        public ICommand SearchChangedCommand => new AsyncCommand<string>(SearchSubProjectsAsync);
        /// <summary>
        /// Bound to the scroll-end event, this calls the same loader as the first load once no load
        /// is in flight. The loader's guard stops extra requests.
        /// </summary>
        public ICommand LoadMoreCommand => new AsyncCommand(LoadMoreAsync);
        public InvitedCompanySubProjectsViewModel(IAppSettingsService appSettingsService,
                                                  IProjectService projectService,
                                                  INavigationService navigationService,
                                                  IMessagingService messagingService,
                                                  IFilterService filterService)
        {
            this._projectService = projectService;
            this._appSettingsService = appSettingsService;
            this._navigationService = navigationService;
            this._messagingService = messagingService;
            this._filterService = filterService;

            IsBusy = true;
            IsInfiniteScrollLoading = false;
        }

        public void ConfigureView(SubProjectsParameter subProjectsParameter)
        {
            ProjectId = subProjectsParameter.Id;
            CurrentProjectName = subProjectsParameter.CurrentProjectName;
            // Shows the busy state at once for the new parameter, before the page has appeared.
            IsBusy = true;
        }

        public override async void OnViewAppearing(object sender, System.EventArgs e)
        {
            // A non-null list means page one has already been shown, so coming back to the page
            // keeps the loaded pages and the current scroll depth.
            if (SubProjects != null)
            {
                IsBusy = false;
                return;
            }

            try
            {
                await StartProjectLoad();
            }
            catch (System.Exception)
            {
                // The loader resets the busy indicators; the list stays empty until the page appears again.
            }
        }

        async Task LoadMoreAsync()
        {
            if (_isLoading)
                return;

            await StartProjectLoad();
        }

        async Task StartProjectLoad()
        {
            // For later pages, the load is skipped while one is already running or once the shown
            // count reaches the server total (for example, 45 shown of 45 stops). Page-one loads
            // always go ahead, so a new search or sort can supersede a running request.
            if (pageNumber != 1)
                if (IsInfiniteScrollLoading || (SubProjects != null && SubProjects.Count >= TotalItemsCount))
                    return;

            // Page one shows the full-page busy indicator; later pages show only the scroll
            // indicator.
            IsBusy = pageNumber == 1;
            IsInfiniteScrollLoading = pageNumber > 1;
            NoSubProjectsAvailable = false;
            var version = ++_loadVersion;
            _isLoading = true;

            try
            {
                await LoadProjectsAsync();
            }
            finally
            {
                // Only the newest load resets the flags. An older load that finishes late leaves
                // them set for the load still running.
                if (version == _loadVersion)
                {
                    IsBusy = false;
                    IsInfiniteScrollLoading = false;
                    _isLoading = false;
                }
            }
        }

        async Task LoadProjectsAsync()
        {
            var accessToken = _appSettingsService.GetAccessToken();
            var currentUserId = _appSettingsService.GetCurrentUserUniqueId();
            // Captured after StartProjectLoad incremented it, so a search or sort started during
            // the await makes this result stale.
            var loadVersion = _loadVersion;

            var result = await _projectService.GetUserProjectsAsync(currentUserId,
                                                                    pageNumber,
                                                                    accessToken,
                                                                    _currentSearchText,
                                                                    _projectId,
                                                                    orderBy,
                                                                    isDescendingOrder);

            if (loadVersion != _loadVersion)
                return;

            // Server total across all pages. The guard in StartProjectLoad compares it with the
            // shown count to decide when paging stops.
            TotalItemsCount = result.TotalItemsCount;
            _allSubProjects = result.Items;

            // Done before the items are added to the list, so the view never shows them with
            // actions allowed.
            MarkProjectsAsUnActionable();

            if (_allSubProjects == null || !_allSubProjects.Any())
            {
                NoSubProjectsAvailable = true;
                SubProjects = new ObservableCollection<ProjectMainInfo>();
                AnySubProjectsWithLocations = false;
            }
            else
            {
                // For example, on page 1 the list is replaced; on page 3 the third page is
                // appended to the items already shown, and pageNumber then becomes 4.
                if (pageNumber == 1)
                {
                    SubProjects = new ObservableCollection<ProjectMainInfo>(_allSubProjects);
                }
                else
                {
                    foreach (var subProject in _allSubProjects)
                        SubProjects.Add(subProject);
                }
                pageNumber++;
                // Recomputed over all shown items, not only the new page, using the same
                // nonzero-location rule as below.
                AnySubProjectsWithLocations = SubProjects.Any(ProjectContainsLocation);
            }
            CreateSortingOptions();
        }

        private void MarkProjectsAsUnActionable()
        {
            if (_allSubProjects == null)
                return;

            foreach (var projectItem in _allSubProjects)
            {
                projectItem.AllowActions = false;
            }
        }

        static bool ProjectContainsLocation(ProjectMainInfo sp)
        {
            // Treats exactly (0,0) as no location, so such items do not make the map worth
            // offering.
            return sp.Location != null && !(sp.Location.Latitude == 0 && sp.Location.Longitude == 0);
        }

        async Task NavigateToMapsAsync()
        {
            // ToList takes a snapshot when the command runs, so pages that load afterwards do not
            // change what the map receives.
            var locations = SubProjects?.Select(sp => sp.Location).
                                         Where(l => l != null).
                                         ToList();

            var parameter = new MapParameter { Locations = locations };
            await _navigationService.NavigateToAsync<Map.MapViewModel, MapParameter>(parameter, false);
        }

        async Task SortSubProjectsAsync()
        {
            var selectedSortingOption = SortingOptions.FirstOrDefault(so => so.IsSelected);
            _currentSortingOption = selectedSortingOption;
            // The order is always by name. Descending is sent only when the selected option is
            // Descending; Ascending or no selection sends false.
            orderBy = ProjectHierarchyOrderByEnum.Name;
            isDescendingOrder = _currentSortingOption != null ? _currentSortingOption.SortingOption == SortingOption.Descending : false;

            // Sorting is done on the server here, so it restarts from page one and the result
            // replaces the list instead of reordering the loaded pages.
            pageNumber = 1;
            await StartProjectLoad();
        }

        async Task SearchSubProjectsAsync(string searchText)
        {
            // Skips a reload when the text has not changed. Otherwise the search restarts paging
            // from page one, with filtering done on the server.
            if (_currentSearchText == searchText)
                return;

            _currentSearchText = searchText;
            pageNumber = 1;
            await StartProjectLoad();
        }

        void CreateSortingOptions()
        {
            // Keeps existing options, so reloading page one after a sort keeps the user's
            // selection instead of resetting it.
            if (SortingOptions != null && SortingOptions.Any())
                return;

            SortingOptions = _filterService.GetDefaultSortingFilters();
        }
    }
}
