/*
 * Loads a project's subprojects page by page, with search, sort, a jump to the map and the
 * creation of new subprojects. Every load goes through StartProjectLoad: first appearance,
 * scroll-end, search and sort all use it. StartProjectLoad sets the busy flags and stamps a
 * version number. LoadProjectsAsync drops results whose version is stale, and only the newest load
 * clears the flags. Search and sort reset pageNumber to 1, so the list is replaced rather than
 * appended. ConfigureView supplies the project id sent with every request and the AllowActions
 * flag that later loads read.
 */
using Xamarin.Forms;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using TortaTra.Mobile.PRO.Application.Interfaces.UserInterface;
using TortaTra.Mobile.PRO.Application.Interfaces.Messaging;
using TortaTra.Mobile.PRO.Application.Interfaces.Settings;
using TortaTra.Mobile.PRO.Application.Models.UserInterface;
using TortaTra.Mobile.PRO.Application.Models.MessagingParameters;
using TortaTra.Mobile.PRO.Business.Interfaces.Services;
using TortaTra.Mobile.PRO.Business.Models;
using TortaTra.Mobile.PRO.Data.Models.Enums;
using TortaTra.Mobile.PRO.Commands;
using TortaTra.Mobile.PRO.Application.Models.Messaging;
using TortaTra.Mobile.PRO.NavigationParameters;
using TortaTra.Mobile.PRO.Services;
using TortaTra.Mobile.PRO.ViewModels.Base;
using TortaTra.Mobile.PRO.ViewModels.Interfaces;
using TortaTra.Mobile.PRO.ViewModels.Map;
using TortaTra.Mobile.PRO.Views.Base;
using TortaTra.Mobile.PRO.Application.Interfaces.Filter;
using TortaTra.Mobile.PRO.Application.Models.Enums;
using TortaTra.Mobile.PRO.Resources;

namespace TortaTra.Mobile.PRO.ViewModels.Projects
{
    public class ProjectSubProjectsViewModel
        : ViewModelBase, IParameterizedViewModel<SubProjectsParameter>, IMessagingReceiver
    {
        private readonly IProjectService _projectService;
        private readonly IAppSettingsService _appSettingsService;
        private readonly INavigationService _navigationService;
        private readonly IMessagingService _messagingService;
        private readonly IFilterService _filterService;
        private readonly IAlertService _alertService;

        /// <summary>
        /// Id of the parent project whose children are requested; sent with every page request.
        /// </summary>
        private int _projectId;
        private IEnumerable<SortingFilterModel> _sortingOptions;
        private SortingFilterModel _currentSortingOption;
        private string _currentSearchText;
        /// <summary>
        /// Holds only the most recently fetched page, not the whole list shown in SubProjects.
        /// </summary>
        private IEnumerable<ProjectMainInfo> _allSubProjects;
        /// <summary>
        /// Stays at the enum's default value until a sort option is applied, after which it is
        /// always Name.
        /// </summary>
        private ProjectHierarchyOrderByEnum orderBy;
        private bool isDescendingOrder;
        private bool _allowActions;
        private ObservableCollection<ProjectMainInfo> _subProjects;
        private bool _noSubProjectsAvailable;
        private bool _anySubProjectsWithLocations;
        /// <summary>
        /// Next page to request. It starts at 1, advances only after a non-empty page arrives, and
        /// is reset to 1 by search and sort.
        /// </summary>
        private int pageNumber = 1;
        /// <summary>
        /// Incremented by each load; a load whose stamp no longer matches has been superseded and
        /// must not touch the list or the flags.
        /// </summary>
        private int _loadVersion;
        /// <summary>
        /// Set while a load is in flight so LoadMoreAsync does not start another from repeated
        /// scroll-end events.
        /// </summary>
        private bool _isLoading;
        private string _currentProjectName;

        public override string PageTitle => Resources.Resources.SubProjects;

        public override string BackButtonTitle => Resources.Resources.Back;

        public int ProjectId
        {
            get => _projectId;
            set => SetProperty(ref _projectId, value);
        }

        public bool AllowActions
        {
            get => _allowActions;
            set
            {
                SetProperty(ref _allowActions, value);
            }
        }

        /// <summary>
        /// Hidden while a full load or another busy operation is running.
        /// </summary>
        public bool ShowFloatingButton
        {
            get => !IsBusy;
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
        /// These set IsBusy directly, which also decides ShowFloatingButton.
        /// </summary>
        public ICommand StartingOperationCommand => new Command(() => IsBusy = true);
        public ICommand EndedOperationCommand => new Command(() => IsBusy = false);

        public Guid ReceiverId { get; set; } = Guid.NewGuid();
        public ICommand NavigateToProjectCreateCommand => new AsyncCommand(NavigateToCreateNewProject);

        public ICommand SortingOptionChangedCommand => new AsyncCommand(SortSubProjectsAsync);

        public ICommand SearchChangedCommand => new AsyncCommand<string>(SearchSubProjectsAsync);

        public ICommand LoadMoreCommand => new AsyncCommand(LoadMoreAsync);

        public ProjectSubProjectsViewModel(
            IAppSettingsService appSettingsService,
            IProjectService projectService,
            INavigationService navigationService,
            IMessagingService messagingService,
            IFilterService filterService,
            IAlertService alertService)
        {
            _projectService = projectService;
            _appSettingsService = appSettingsService;
            _navigationService = navigationService;
            _messagingService = messagingService;
            _filterService = filterService;
            _alertService = alertService;

            // Starts busy so the loading indicator shows before the first load; OnViewAppearing or
            // the end of that load clears it.
            IsBusy = true;
            IsInfiniteScrollLoading = false;
        }

        public void ConfigureView(SubProjectsParameter subProjectsParameter)
        {
            ProjectId = subProjectsParameter.Id;
            CurrentProjectName = subProjectsParameter.CurrentProjectName;
            AllowActions = subProjectsParameter.AllowActions;
        }

        public override async void OnViewAppearing(object sender, EventArgs e)
        {
            // A list that is already loaded, for example when returning from another page, is kept
            // as is, and only the busy flag is cleared.
            if (SubProjects != null)
            {
                IsBusy = false;
                return;
            }

            try
            {
                await StartProjectLoad();
            }
            catch (Exception)
            {
                // A failed first load leaves SubProjects null, so the next appearance tries again.
            }
        }

        /// <summary>
        /// Bound to the scroll-end event; it loads the next page once no load is in flight.
        /// </summary>
        private async Task LoadMoreAsync()
        {
            if (_isLoading)
                return;

            await StartProjectLoad();
        }

        private async Task StartProjectLoad()
        {
            // Page 1 always loads. A later page is skipped while another scroll load runs or once
            // every item is shown. Example: TotalItemsCount 45 with 20 items per page gives 20, 40
            // and then 45 items. At pageNumber 4, 45 >= 45 returns early.
            if (pageNumber != 1 && (IsInfiniteScrollLoading || (SubProjects != null && SubProjects.Count >= TotalItemsCount)))
            {
                return;
            }

            // A first page shows the full-screen busy state, and later pages show only the
            // infinite-scroll indicator.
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
                // Only the newest load resets the flags, so an older one finishing late cannot
                // hide the indicator of a load still running.
                if (version == _loadVersion)
                {
                    IsBusy = false;
                    IsInfiniteScrollLoading = false;
                    _isLoading = false;
                }
            }
        }

        private async Task LoadProjectsAsync()
        {
            var accessToken = _appSettingsService.GetAccessToken();
            var currentUserId = _appSettingsService.GetCurrentUserUniqueId();
            // Equals the version StartProjectLoad just stamped, because nothing awaits between the
            // increment and this read.
            var loadVersion = _loadVersion;
            var pagedSubProjects =
                await _projectService.GetUserProjectsAsync(
                    currentUserId,
                    pageNumber,
                    accessToken,
                    _currentSearchText,
                    _projectId,
                    orderBy,
                    isDescendingOrder);

            // A newer search or sort started while this page was loading.
            if (loadVersion != _loadVersion)
                return;

            _allSubProjects = pagedSubProjects.Items;
            TotalItemsCount = pagedSubProjects.TotalItemsCount;

            if (_allSubProjects == null || !_allSubProjects.Any())
            {
                // The empty state is shown only without a search, so a search with no hits shows
                // an empty list rather than the no-subprojects message.
                if (string.IsNullOrEmpty(_currentSearchText))
                {
                    NoSubProjectsAvailable = true;
                }

                SubProjects = new ObservableCollection<ProjectMainInfo>();
                AnySubProjectsWithLocations = SubProjects.Any(ProjectContainsLocation);
                CreateSortingOptions();

                return;
            }

            // Without action rights every fetched item is flagged IsImported before it reaches the
            // list.
            if (!AllowActions)
            {
                MarkAllProjectsAsInvited(_allSubProjects);
            }

            // A first page replaces the collection and drops results of an earlier search or sort;
            // later pages are appended to the existing one.
            if (pageNumber == 1)
            {
                SubProjects = new ObservableCollection<ProjectMainInfo>(_allSubProjects);
            }
            else
            {
                foreach (var subProject in _allSubProjects)
                {
                    SubProjects.Add(subProject);
                }
            }

            // Advanced only here, after a non-empty page, so an empty page leaves the next request
            // at the same number.
            pageNumber++;
            AnySubProjectsWithLocations = SubProjects.Any(ProjectContainsLocation);
            CreateSortingOptions();
        }

        public void SubscribeForMessages()
        {
            _messagingService.Subscribe<ProjectCreateViewModel, ProjectCreatedParameter>(this,
                "project_created", AddCreatedProject);
        }

        private static bool ProjectContainsLocation(ProjectMainInfo sp)
        {
            // A location at exactly 0,0 counts as no location, as does a null one.
            return sp.Location != null && (sp.Location.Latitude != 0 || sp.Location.Longitude != 0);
        }

        private async Task NavigateToMapsAsync()
        {
            // Only null locations are dropped. If no list has loaded yet, Locations is passed as
            // null.
            var locations = SubProjects?.Select(sp => sp.Location).Where(l => l != null).ToList();

            var mapModel = new MapParameter
            {
                Locations = locations
            };

            await _navigationService.NavigateToAsync<MapViewModel, MapParameter>(mapModel, false);
        }

        private async Task NavigateToCreateNewProject()
        {
            if (AllowActions)
            {
                // The current project id is passed as the parent of the project to be created.
                await _navigationService.NavigateToAsync<ProjectCreateViewModel, int?>(_projectId, false);
            }
            else
            {
                _alertService.DisplaySnackbar(Resources.Resources.YouCannotManageThoseCompanies);
            }
        }

        private void AddCreatedProject(object sender, ProjectCreatedParameter projectCreated)
        {
            // The item is built from the message with only id and name and is appended at the end,
            // whatever sort order is active.
            var subProject = new ProjectMainInfo
            {
                Id = projectCreated.Id,
                Name = projectCreated.Name,
                IsNewlyCreated = true
            };

            _subProjects.Add(subProject);
            OnPropertyChanged(nameof(SubProjects));
            if (SubProjects.Any())
            {
                NoSubProjectsAvailable = false;
            }
        }

        private async Task SortSubProjectsAsync()
        {
            var selectedSortingOption = SortingOptions.FirstOrDefault(so => so.IsSelected);

            _currentSortingOption = selectedSortingOption;
            // The field is always Name; only the direction changes. With no option selected the
            // order is ascending.
            orderBy = ProjectHierarchyOrderByEnum.Name;
            isDescendingOrder = _currentSortingOption != null &&
                                _currentSortingOption.SortingOption == SortingOption.Descending;
            // Resetting to page 1 bypasses the page guard in StartProjectLoad and makes the new
            // order replace the list.
            pageNumber = 1;
            await StartProjectLoad();
        }

        private async Task SearchSubProjectsAsync(string searchText)
        {
            // The same text arriving again does not trigger a reload or reset paging.
            if (_currentSearchText == searchText)
            {
                return;
            }

            _currentSearchText = searchText;
            pageNumber = 1;
            await StartProjectLoad();
        }

        private void MarkAllProjectsAsInvited(IEnumerable<ProjectMainInfo> projectList)
        {
            foreach (var project in projectList)
            {
                project.IsImported = true;
            }

            OnPropertyChanged(nameof(SubProjects));
        }

        private void CreateSortingOptions()
        {
            // Options are created once. Later loads keep the same objects, including which one is
            // selected.
            if (SortingOptions != null && SortingOptions.Any())
            {
                return;
            }

            SortingOptions = _filterService.GetDefaultSortingFilters();
        }
    }
}
