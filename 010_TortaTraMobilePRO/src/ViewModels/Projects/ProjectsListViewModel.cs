/*
 * Shows the current user's projects as a paged list with search on the server and infinite
 * scrolling. LoadProjectsAsync requests one page at a time: page 1 replaces Projects, later pages
 * are appended, and pageNumber advances only after a page is applied. StartProjectLoad keeps
 * later-page loads from overlapping or running after the end, and picks which busy indicator to
 * show. SearchProjects resets paging to page 1 for new text, and a "project_created" message
 * reloads the first page. Each response is checked against the page and text it was requested for,
 * so the results of an outdated request are dropped.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using TortaTra.Mobile.PRO.Application.Interfaces.Settings;
using TortaTra.Mobile.PRO.Application.Models.Messaging;
using TortaTra.Mobile.PRO.Application.Models.MessagingParameters;
using TortaTra.Mobile.PRO.Business.Interfaces.Services;
using TortaTra.Mobile.PRO.Business.Models;
using TortaTra.Mobile.PRO.Commands;
using TortaTra.Mobile.PRO.Data.Models.Entities.Base;
using TortaTra.Mobile.PRO.ViewModels.Base;
using TortaTra.Mobile.PRO.NavigationParameters;
using TortaTra.Mobile.PRO.Data.Models.Enums;
using TortaTra.Mobile.PRO.Services;
using Xamarin.Forms;
using TortaTra.Mobile.PRO.Application.Interfaces.Messaging;

namespace TortaTra.Mobile.PRO.ViewModels.Projects
{
    public class ProjectsListViewModel : ViewModelBase, IMessagingReceiver
    {
        private readonly IProjectService _projectService;
        private readonly IAppSettingsService _appSettingsService;
        private readonly INavigationService _navigationService;
        private readonly IMessagingService _messagingService;

        private string _searchText;
        /// <summary>
        /// Next page to request, starting at 1. It is incremented only after a page's items have
        /// been applied, so whenever it is above 1, Projects has already been set.
        /// </summary>
        private int pageNumber = 1;
        /// <summary>
        /// Holds only the items of the latest first page; later pages go straight into Projects.
        /// </summary>
        private IList<ProjectMainInfo> _allProjects = new List<ProjectMainInfo>();

        /// <summary>
        /// A new id for each instance, exposed through IMessagingReceiver.
        /// </summary>
        public Guid ReceiverId { get; set; } = Guid.NewGuid();

        public override string PageTitle => Resources.Resources.List;
        public override string BackButtonTitle => Resources.Resources.Back;

        private ObservableCollection<ProjectMainInfo> _projects;
        public ObservableCollection<ProjectMainInfo> Projects
        {
            get => _projects;
            set => SetProperty(ref _projects, value);
        }

        private bool _noProjectsAvailable;
        public bool NoProjectsAvailable
        {
            get => _noProjectsAvailable;
            set => SetProperty(ref _noProjectsAvailable, value);
        }

        private bool _noSearchResultsMatched;
        public bool NoSearchResultsMatched
        {
            get => _noSearchResultsMatched;
            set => SetProperty(ref _noSearchResultsMatched, value);
        }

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

        /// <summary>
        /// Each read of these commands builds a new command object.
        /// </summary>
        public ICommand SearchCommand
        {
            get
            {
                return new AsyncCommand<string>(SearchProjects);
            }
        }

        public ICommand NavigateToProjectCreateCommand
        {
            get
            {
                return new AsyncCommand(NavigateToProjectCreateAsync);
            }
        }

        public ICommand LoadMoreCommand
        {
            get
            {
                return new AsyncCommand(StartProjectLoad);
            }
        }
        
        public ProjectsListViewModel(IAppSettingsService appSettingsService, IProjectService projectService, 
            INavigationService navigationService, IMessagingService messagingService)
        {
            _projectService = projectService;
            _appSettingsService = appSettingsService;
            _navigationService = navigationService;
            _messagingService = messagingService;
            
            // Busy until the first appearance finishes its load; the infinite scroll indicator
            // starts off.
            IsBusy = true;
            IsInfiniteScrollLoading = false;
        }

        public override async void OnViewAppearing(object sender, EventArgs e)
        {
            // An existing list, even an empty one, is reused instead of fetched again; only the
            // no-match flag is recomputed from what is shown, and new projects arrive through the
            // created message.
            if (this.Projects != null)
            {
                IsBusy = false;
                NoSearchResultsMatched = !this.Projects.Any();
                return;
            }

            try
            {
                await StartProjectLoad();
            }
            catch (Exception)
            {
                // A failed first load leaves Projects null, so the next appearance tries again.
            }
        }

        private async Task StartProjectLoad()
        {
            // Later pages are skipped while a scroll load is running or once every item is shown.
            // && binds tighter than ||, so with TotalItemsCount 45 and 45 projects loaded,
            // LoadMore does nothing. Page 1 always loads.
            if (pageNumber != 1)
            {
                if (IsInfiniteScrollLoading || Projects != null && Projects.Count >= TotalItemsCount)
                    return;
            }

            // Page 1 shows the full-page busy indicator and later pages show the scroll indicator;
            // the finally block clears both, even if the request throws.
            IsBusy = pageNumber == 1;
            IsInfiniteScrollLoading = pageNumber > 1;

            // Both empty-state flags are cleared while loading; LoadProjectsAsync sets one of them
            // again if the result is empty.
            NoSearchResultsMatched = false;
            NoProjectsAvailable = false;

            try
            {
                await LoadProjectsAsync();
            }
            finally
            {
                IsBusy = false;
                IsInfiniteScrollLoading = false;
            }
        }

        public override void OnViewDisappearing(object sender, EventArgs e)
        {
        }

        public void SubscribeForMessages()
        {
            _messagingService.Subscribe<ProjectCreateViewModel, ProjectCreatedParameter>(this,
                "project_created", AddCreatedProject);
        }

        private async Task SearchProjects(string searchText)
        {
            // The same text does nothing; new text restarts paging at page 1, so the next load
            // replaces the list.
            if (_searchText == searchText)
                return;

            _searchText = searchText;
            pageNumber = 1;

            await StartProjectLoad();
        }

        private async void AddCreatedProject(object sender, ProjectCreatedParameter projectCreated)
        {
            try
            {
                // Reloads the first page with the current search text so that the new project can
                // appear in it.
                pageNumber = 1;
                await LoadProjectsAsync();
                await SearchProjects(_searchText);
            }
            catch (Exception)
            {
            }
        }

        private async Task NavigateToProjectCreateAsync()
        {
            await _navigationService.NavigateToAsync<ProjectCreateViewModel, int?>(null);
        }

        private async Task LoadProjectsAsync()
        {
            var accessToken = _appSettingsService.GetAccessToken();
            var userId = _appSettingsService.GetCurrentUserUniqueId();
            
            // The page and search text are captured before the await, so the response can be
            // matched against the state at the time of the request.
            var requestedPage = pageNumber;
            var requestedSearchText = _searchText;

            // If the user types "roa" while a page 1 request for "ro" is pending, the check below
            // finds different text and drops this result without touching pageNumber.
            var projects = await _projectService.GetUserProjectsAsync(userId, requestedPage, accessToken,
                requestedSearchText, null, ProjectHierarchyOrderByEnum.Name);

            // A newer search started while this page was loading, so these results no longer apply.
            if (pageNumber != requestedPage || requestedSearchText != _searchText)
                return;

            // Comes from the server response; StartProjectLoad compares the shown count against
            // it.
            TotalItemsCount = projects.TotalItemsCount;

            if (pageNumber == 1)
            {
                _allProjects = projects.Items;
                this.Projects = new ObservableCollection<ProjectMainInfo>(_allProjects);
            }
            else
            {
                // Later pages are appended one item at a time to the existing collection.
                foreach (var project in projects.Items)
                {
                    this.Projects.Add(project);
                }
            }

            // An empty list sets exactly one flag: no projects at all when there is no search
            // text, otherwise no matches for the search.
            if (!this.Projects.Any())
            {
                if (String.IsNullOrEmpty(_searchText))
                {
                    NoProjectsAvailable = true;
                }
                else
                {
                    NoSearchResultsMatched = true;
                }
            }

            // Advanced only when the response was applied, so a dropped or failed request is
            // retried with the same page.
            pageNumber++;
        }
    }
}
