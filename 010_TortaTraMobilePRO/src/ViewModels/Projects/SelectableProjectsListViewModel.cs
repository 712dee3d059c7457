/*
 * Lists the current user's projects as selectable cells, loaded page by page from IProjectService
 * with an optional search text, and tracks one chosen project id. ConfigureView supplies the
 * preselected id, the message key and the selection mode. OnViewAppearing loads page 1,
 * LoadMoreCommand appends pages, and SearchCommand restarts from page 1 with new text. A version
 * counter lets a slower response for an older search be dropped. Tapping a project's sub-project
 * cell opens SelectableProjectSubProjectsViewModel with the same selection state, while the select
 * button sends the chosen id under the message key and pops this page.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using TortaTra.Mobile.PRO.Application.Interfaces.Messaging;
using TortaTra.Mobile.PRO.Application.Interfaces.Settings;
using TortaTra.Mobile.PRO.Application.Models.Enums;
using TortaTra.Mobile.PRO.Application.Models.UserInterface;
using TortaTra.Mobile.PRO.Business.Interfaces.Services;
using TortaTra.Mobile.PRO.Business.Models;
using TortaTra.Mobile.PRO.Commands;
using TortaTra.Mobile.PRO.Data.Models.Enums;
using TortaTra.Mobile.PRO.NavigationParameters;
using TortaTra.Mobile.PRO.Services;
using TortaTra.Mobile.PRO.ViewModels.Base;
using TortaTra.Mobile.PRO.ViewModels.Interfaces;
using Xamarin.Forms;

namespace TortaTra.Mobile.PRO.ViewModels.Projects
{
    using Resources = TortaTra.Mobile.PRO.Resources.Resources;
    /// <inheritdoc cref="ViewModelBase" />
    /// <inheritdoc cref="IParameterizedViewModel{TParameter}" />
    public class SelectableProjectsListViewModel : ViewModelBase, IParameterizedViewModel<SelectableProjectsListParameter>
    {
        #region Private Fields

        /// <summary>
        /// Chosen project id, or null. It is seeded from the parameter's ProjectId, so an earlier
        /// choice shows as selected once its row loads.
        /// </summary>
        private int? _selectedProjectId;
        /// <summary>
        /// Used as the message key, both for the selection message here and for the sub-project
        /// pages opened from this list.
        /// </summary>
        private string _message;
        /// <summary>
        /// Starts as null, so a first SearchProjects call with an empty string still counts as a
        /// change and reloads.
        /// </summary>
        private string _searchText;
        private ProjectsSelectionMode _selectionMode;
        private ObservableCollection<SelectableData<ProjectMainInfo>> _projects;
        private readonly IProjectService _projectService;
        private readonly IAppSettingsService _appSettingsService;
        private readonly INavigationService _navigationService;
        private readonly IMessagingService _messagingService;

        /// <summary>
        /// Next page to request. A new search resets it to 1, and it is advanced only after a page
        /// is applied.
        /// </summary>
        private int pageNumber = 1;

        /// <summary>
        /// Advances on each new search, so a response for an earlier search is dropped.
        /// </summary>
        private int _searchVersion;
        /// <summary>
        /// Holds only the items of the most recently applied page, not all loaded rows.
        /// </summary>
        private IEnumerable<ProjectMainInfo> _allProjects = new List<ProjectMainInfo>();
        private bool _noProjectsAvailable;
        private bool _projectSelected;

        #endregion

        #region Public Properties

        /// <inheritdoc />
        public override string PageTitle => Resources.List;

        /// <summary>
        /// Gets or sets all the projects which are available for the current user.
        /// </summary>
        public ObservableCollection<SelectableData<ProjectMainInfo>> Projects
        {
            get => _projects;
            set => SetProperty(ref _projects, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether there are projects available for the currently signed in user.
        /// </summary>
        public bool NoProjectsAvailable
        {
            get => _noProjectsAvailable;
            set => SetProperty(ref _noProjectsAvailable, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether there is a project selected.
        /// </summary>
        public bool ProjectSelected
        {
            get => _projectSelected;
            set => SetProperty(ref _projectSelected, value);
        }

        /// <summary>
        /// Gets the command which will be triggered after search was requested.
        /// </summary>
        public ICommand SearchCommand => new Command<string>(SearchProjects);

        /// <summary>
        /// Gets the command which will be triggered, after the cancel button was selected.
        /// </summary>
        public IAsyncCommand CancelCommand => new AsyncCommand(CancelAsync);

        /// <summary>
        /// Gets the command which will be triggered, after the select button was selected.
        /// </summary>
        public IAsyncCommand SelectProjectCommand => new AsyncCommand(SelectProjectAsync);

        /// <summary>
        /// Gets the command which will be triggered, after a project was selected from the list.
        /// </summary>
        public ICommand ProjectsSelectedCommand => new Command<IList>(ProjectsSelectionChanged);

        /// <summary>
        /// Gets the command which will be triggered, after a disabled project cell was tapped.
        /// </summary>
        public ICommand DisabledProjectSelectedCommand => new Command<ISelectableData>(DisabledProjectSelected);

        /// <summary>
        /// Gets the command which will be triggered, after the sub project cell was tapped.
        /// </summary>
        public ICommand SubProjectsClickedCommand => new Command<int>(NavigateToSubProjectsAsync);

        /// <summary>
        /// Gets the load more command
        /// </summary>
        public ICommand LoadMoreCommand => new AsyncCommand(StartProjectLoad);

        #endregion

        #region Constructors

        public SelectableProjectsListViewModel(IAppSettingsService appSettingsService,
                                               IProjectService projectService,
                                               INavigationService navigationService,
                                               IMessagingService messagingService)
        {
            _projectService = projectService;
            _appSettingsService = appSettingsService;
            _navigationService = navigationService;
            _messagingService = messagingService;

            // The busy state shows until the first load finishes or OnViewAppearing finds rows
            // already loaded.
            IsBusy = true;
            IsInfiniteScrollLoading = false;
        }

        #endregion

        #region Public Methods

        public override async void OnViewAppearing(object sender, EventArgs e)
        {
            // Loaded rows mean the page is being shown again, for example after returning from a
            // sub-project page, so the list and any search results are kept.
            if (Projects != null)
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
                // A failed first load leaves Projects null, so the next appearance tries again.
            }
        }

        /// <summary>
        /// Page 1 always loads. A later page loads only when no other page is loading and fewer
        /// rows than TotalItemsCount are present.
        /// </summary>
        private async Task StartProjectLoad()
        {
            if (pageNumber != 1)
            {
                if (IsInfiniteScrollLoading || Projects != null && Projects.Count >= TotalItemsCount)
                {
                    return;
                }
            }

            IsBusy = pageNumber == 1;
            IsInfiniteScrollLoading = pageNumber > 1;

            // Cleared before each load so the empty-state message is hidden while loading;
            // LoadProjectsAsync sets it again if the list ends up empty.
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

        private async Task LoadProjectsAsync()
        {
            var accessToken = _appSettingsService.GetAccessToken();
            var currentUserUniqueId = _appSettingsService.GetCurrentUserUniqueId();
            // The version is read before the await so it can be compared once the response
            // arrives.
            var searchVersion = _searchVersion;

            var projectsForUser = await _projectService.GetUserProjectsAsync(currentUserUniqueId,
                                                                             pageStart: pageNumber,
                                                                             accessToken,
                                                                             _searchText,
                                                                             orderBy: ProjectHierarchyOrderByEnum.Name);

            // Example: a search for a starts with version 1, then ab raises it to 2. When the
            // response for a arrives, 1 != 2, so it is dropped without touching the list or
            // pageNumber, and only the ab response is applied.
            if (searchVersion != _searchVersion)
            {
                return;
            }

            _allProjects = projectsForUser.Items;
            TotalItemsCount = projectsForUser.TotalItemsCount;
            var selectableSearchedProjects = _allProjects.Select(p => new SelectableData<ProjectMainInfo>(p))
                                                         .ToList();

            // Rows are marked before being added, so the preselected row appears selected.
            ToggleSelectedProjects(selectableSearchedProjects);

            if (pageNumber == 1)
            {
                Projects = new ObservableCollection<SelectableData<ProjectMainInfo>>(selectableSearchedProjects);
            }
            else
            {
                foreach (var project in selectableSearchedProjects)
                {
                    Projects.Add(project);
                }
            }

            // This checks the whole list, so it only becomes true when page 1 came back empty,
            // such as a search with no match.
            if (!Projects.Any())
            {
                NoProjectsAvailable = true;
            }

            pageNumber++;
        }

        /// <summary>
        /// Stores the parameter values read by the load, select and navigation methods, so it has
        /// to run before the first load.
        /// </summary>
        public void ConfigureView(SelectableProjectsListParameter selectableProjectsListParameter)
        {
            _selectedProjectId = selectableProjectsListParameter.ProjectId;
            _message = selectableProjectsListParameter.Message;
            _selectionMode = selectableProjectsListParameter.SelectionMode;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Ignores a repeat of the current text. A new text raises the version and resets to page
        /// 1, so the next load replaces the list instead of appending. A failed load leaves the
        /// current rows in place.
        /// </summary>
        private async void SearchProjects(string searchText)
        {
            if (searchText == _searchText)
            {
                return;
            }

            _searchText = searchText;
            _searchVersion++;
            pageNumber = 1;
            try
            {
                await StartProjectLoad();
            }
            catch (Exception)
            {
                // The list keeps its rows; searching again retries.
            }
        }

        /// <summary>
        /// Marks the chosen project's cell as selected unless it is disabled. It sets
        /// ProjectSelected whenever an id is held, even if that project is not among these rows.
        /// </summary>
        private void ToggleSelectedProjects(IEnumerable<SelectableData<ProjectMainInfo>> selectableSearchedProjects)
        {
            if (_selectedProjectId != default)
            {
                var selectedProject =
                    selectableSearchedProjects.FirstOrDefault(sp => sp.Data.Id == _selectedProjectId);

                if (selectedProject != null && selectedProject.Status != CellStatus.Disabled)
                {
                    selectedProject.Status = CellStatus.Selected;
                }
            }

            ProjectSelected = _selectedProjectId != null;
        }

        private async Task CancelAsync()
        {
            await _navigationService.PopAsync();
        }

        /// <summary>
        /// Sends the chosen id under the message key only when one is held, then always pops back
        /// to the previous page.
        /// </summary>
        private async Task SelectProjectAsync()
        {
            if (_selectedProjectId != default)
            {
                _messagingService.Send<ViewModelBase, int>(this, _message, _selectedProjectId.Value);
            }

            await _navigationService.PopAsync();
        }

        private async void DisabledProjectSelected(ISelectableData obj)
        {
            await App.DisplayAlertAsync(Resources.NoAccess,
                                        Resources.YouHaveNoAccessToViewThisProject,
                                        Resources.Cancel);
        }

        /// <summary>
        /// Mirrors the list's selection into the chosen id. A null list clears only the flag. An
        /// empty list is ignored while the chosen project is not among the loaded rows, which keeps
        /// a preselected id from being lost before its row is shown.
        /// </summary>
        private void ProjectsSelectionChanged(IList selectedItems)
        {
            if (selectedItems == null)
            {
                ProjectSelected = false;
                return;
            }

            if (_selectedProjectId != null &&
                selectedItems.Count == 0 && !Projects.Any(p => p.Data.Id == _selectedProjectId))
            {
                return;
            }

            if (selectedItems.Count == 0)
            {
                _selectedProjectId = default;
            }
            else
            {
                // Only the first project item in the selection is used; other items are ignored.
                var selectedItem = selectedItems.OfType<SelectableData<ProjectMainInfo>>().FirstOrDefault();

                _selectedProjectId = selectedItem.Data.Id;
            }

            ProjectSelected = _selectedProjectId != default;
        }

        /// <summary>
        /// Opens the tapped project's children, titling the page with that project's name as found
        /// in the loaded rows, or null if it is not found. The chosen id, message key and selection
        /// mode are handed on.
        /// </summary>
        private async void NavigateToSubProjectsAsync(int projectId)
        {
            var currentProjectName = Projects.FirstOrDefault(p => p.Data.Id == projectId)?.Data.Name;

            SelectableProjectSubProjectsParameter selectableProjectSubProjectsParameter =
            new SelectableProjectSubProjectsParameter
            {
                ProjectId = projectId,
                SelectedProjectId = _selectedProjectId,
                CurrentProjectName = currentProjectName,
                MessageKey = _message,
                SelectionMode = _selectionMode
            };

            await _navigationService.NavigateToAsync<SelectableProjectSubProjectsViewModel, SelectableProjectSubProjectsParameter>(selectableProjectSubProjectsParameter, false);
        }


        #endregion
    }
}
