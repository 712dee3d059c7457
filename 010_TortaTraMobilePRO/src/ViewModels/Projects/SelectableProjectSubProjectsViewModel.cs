/*
 * Lists the child projects of one parent project as selectable cells, loads them page by page from
 * IProjectService, and tracks a single chosen project id. ConfigureView stores the parent id, the
 * preselected id, the message key and the selection mode. OnViewAppearing then loads the first
 * page, and LoadMoreCommand appends later ones. Tapping a child's sub-project cell pushes another
 * instance of this view model one level deeper, passing the same selection state along. Confirming
 * sends the chosen id under the message key and navigates to the screen that matches the selection
 * mode.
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
    public class SelectableProjectSubProjectsViewModel : ViewModelBase, IParameterizedViewModel<SelectableProjectSubProjectsParameter>
    {
        #region Private Fields

        /// <summary>
        /// Id of the parent project whose children are listed; it is passed as parentId on every
        /// page request.
        /// </summary>
        private int _projectId;
        /// <summary>
        /// Id of the chosen project, or null when none is chosen. It may point to a project that is
        /// on no loaded page, for example one chosen on a higher level and handed down by
        /// NavigateToSubProjectsAsync.
        /// </summary>
        private int? _selectedProjectId;
        private ProjectsSelectionMode _selectionMode;
        private readonly IProjectService _projectService;
        private readonly IAppSettingsService _appSettingsService;
        private readonly INavigationService _navigationService;
        private readonly IMessagingService _messagingService;
        /// <summary>
        /// Key under which SelectProjectAsync sends the chosen id through the messaging service.
        /// </summary>
        private string _messageKey;
        private ObservableCollection<SelectableData<ProjectMainInfo>> _subProjects;
        private bool _projectsSelected;
        private string _currentProjectName;

        /// <summary>
        /// Next page to request, starting at 1. It is advanced only after a page has been applied,
        /// so a failed request leaves it unchanged and the same page is asked for again.
        /// </summary>
        private int pageNumber = 1;

        #endregion

        #region Public Properties

        /// <inheritdoc />
        public override string PageTitle => Resources.SubProjects;

        /// <summary>
        /// Gets or sets all the sub projects which are available for the currently selected projects.
        /// </summary>
        public ObservableCollection<SelectableData<ProjectMainInfo>> SubProjects
        {
            get => _subProjects;
            set => SetProperty(ref _subProjects, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether there is a project selected.
        /// </summary>
        public bool ProjectSelected
        {
            get => _projectsSelected;
            set => SetProperty(ref _projectsSelected, value);
        }

        /// <summary>
        /// Gets or sets the the name of the current selected project. This value 
        /// will be set when a sub project list will be shown for a chosen project. 
        /// This value will indicate from which project these sub projects are taken.
        /// </summary>
        public string CurrentProjectName
        {
            get => _currentProjectName;
            set => SetProperty(ref _currentProjectName, value);
        }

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
        /// Gets the load more command.
        /// </summary>
        public ICommand LoadMoreCommand => new AsyncCommand(StartProjectLoad);


        #endregion

        #region Constructors

        public SelectableProjectSubProjectsViewModel(IAppSettingsService appSettingsService,
                                                     IProjectService projectService,
                                                     INavigationService navigationService,
                                                     IMessagingService messagingService)
        {
            _projectService = projectService;
            _appSettingsService = appSettingsService;
            _navigationService = navigationService;
            _messagingService = messagingService;

            // Busy is raised before the view first appears, so a loading state shows until the
            // first load finishes or OnViewAppearing finds rows already loaded.
            IsBusy = true;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Copies the navigation parameter into the fields that the load, selection and navigation
        /// methods read, so it has to run before the first load starts.
        /// </summary>
        public void ConfigureView(SelectableProjectSubProjectsParameter selectableProjectSubProjectsParameter)
        {
            _projectId = selectableProjectSubProjectsParameter.ProjectId;
            _selectedProjectId = selectableProjectSubProjectsParameter.SelectedProjectId;
            CurrentProjectName = selectableProjectSubProjectsParameter.CurrentProjectName;
            _messageKey = selectableProjectSubProjectsParameter.MessageKey;
            _selectionMode = selectableProjectSubProjectsParameter.SelectionMode;
        }

        public override async void OnViewAppearing(object sender, EventArgs e)
        {
            // A non-null list means the first page already loaded on an earlier appearance, for
            // example when coming back from a deeper sub-project page. Nothing is reloaded, and
            // only the busy flag from the constructor is cleared.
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

        #endregion

        #region Private Methods

        /// <summary>
        /// Fetches the page at pageNumber of the parent's children ordered by name and marks the
        /// chosen project in it. It then either replaces the list (page 1) or appends to it.
        /// </summary>
        private async Task LoadProjectsAsync()
        {
            var accessToken = _appSettingsService.GetAccessToken();
            var currentUserUniqueId = _appSettingsService.GetCurrentUserUniqueId();
            var subProjectsList = await _projectService.GetUserProjectsAsync(currentUserUniqueId,
                                                                        parentId:_projectId,
                                                                        orderBy: ProjectHierarchyOrderByEnum.Name,
                                                                        pageStart:pageNumber,
                                                                        accessToken: accessToken);

            // StartProjectLoad compares the list size with this service-reported total to stop
            // requesting further pages.
            TotalItemsCount = subProjectsList.TotalItemsCount;
            
            var selectableSearchedProjects = subProjectsList.Items.Select(p => new SelectableData<ProjectMainInfo>(p))
                                                            .ToList();

            // Marking happens before the items enter the observable list, so their cells show as
            // selected when first drawn.
            ToggleSelectedProjects(selectableSearchedProjects);

            if (pageNumber == 1)
            {
                // Page 1 builds a new collection, which raises one property change for the whole
                // list instead of one change per added item.
                SubProjects = new ObservableCollection<SelectableData<ProjectMainInfo>>(selectableSearchedProjects);
            }
            else
            {
                foreach (var project in selectableSearchedProjects)
                {
                    SubProjects.Add(project);
                }
            }

            pageNumber++;
        }

        /// <summary>
        /// Guards and flags one page load. Page 1 always loads. A later page is skipped while
        /// another later page is loading, or when the list already holds every item. Example: with
        /// TotalItemsCount 45 and 45 rows loaded, 45 &gt;= 45, so the call returns without a
        /// request.
        /// </summary>
        private async Task StartProjectLoad()
        {
            if (pageNumber != 1)
            {
                if (IsInfiniteScrollLoading || SubProjects != null && SubProjects.Count >= TotalItemsCount)
                {
                    return;
                }
            }

            // Only the first page shows the full busy state; later pages show the infinite-scroll
            // indicator instead.
            IsBusy = pageNumber == 1;
            IsInfiniteScrollLoading = pageNumber > 1;

            try
            {
                await LoadProjectsAsync();
            }
            finally
            {
                // Both flags are cleared even when the request throws, and the exception still
                // reaches the caller.
                IsBusy = false;
                IsInfiniteScrollLoading = false;
            }
        }

        /// <summary>
        /// Marks the cell whose project id equals the chosen id as selected, unless that cell is
        /// disabled. It then sets ProjectSelected from whether an id is held.
        /// </summary>
        private void ToggleSelectedProjects(IEnumerable<SelectableData<ProjectMainInfo>> selectableSearchedProjects)
        {
            // For an int? field, comparing with default is a null check.
            if (_selectedProjectId != default)
            {
                var selectedProject =
                    selectableSearchedProjects.FirstOrDefault(sp => sp.Data.Id == _selectedProjectId);

                if (selectedProject != null && selectedProject.Status != CellStatus.Disabled)
                {
                    selectedProject.Status = CellStatus.Selected;
                }
            }

            // This is true whenever an id is held, even if no cell on this page matched it.
            ProjectSelected = _selectedProjectId != null;
        }

        private static bool ProjectContainsLocation(ProjectMainInfo sp)
        {
            return sp.Location != null && (sp.Location.Latitude != 0 || sp.Location.Longitude != 0);
        }

        private async Task CancelAsync()
        {
            await _navigationService.PopAsync();
        }

        /// <summary>
        /// Does nothing without a chosen id. Otherwise the id is sent under the message key, and
        /// the navigation target is then picked by the selection mode. A mode with no case below
        /// sends the message but stays on this page.
        /// </summary>
        private async Task SelectProjectAsync()
        {
            if (!_selectedProjectId.HasValue)
            {
                return;
            }

            _messagingService.Send<ViewModelBase, int>(this, _messageKey, _selectedProjectId.Value);

            switch (_selectionMode)
            {
                case ProjectsSelectionMode.AddProduct:
                    // PopToAsync reports whether the add-products page is in the back stack. When
                    // it is not, a new one is opened with the chosen project id instead.
                    var isViewModelAvailableInBackStack = await _navigationService.PopToAsync<ViewModels.Products.AddProductsViewModel>();

                    if (!isViewModelAvailableInBackStack)
                    {
                        var parameter = new AddProductParameter
                        {
                            ProjectId = _selectedProjectId.Value
                        };

                        await _navigationService.NavigateToAsync<ViewModels.Products.AddProductsViewModel, AddProductParameter>(parameter, false);
                    }
                    break;
                case ProjectsSelectionMode.Check:
                    await _navigationService.PopToAsync<ViewModels.Check.CheckViewModel>();
                    break;
                case ProjectsSelectionMode.RequestProductForm:
                   await _navigationService.PopToAsync<ViewModels.Products.ProductRequestFormViewModel>();
                   break;
                case ProjectsSelectionMode.AddImage:
                    await _navigationService.PopToAsync<ViewModels.Images.TakePictureViewModel>();
                    break;
            }
        }

        /// <summary>
        /// Shows a no-access alert for a tapped disabled cell; the tapped item itself is not used.
        /// </summary>
        private async void DisabledProjectSelected(ISelectableData obj)
        {
            await App.DisplayAlertAsync(Resources.NoAccess,
                                        Resources.YouHaveNoAccessToViewThisProject,
                                        Resources.Cancel);
        }

        /// <summary>
        /// Mirrors the list's current selection into the chosen id, reading only the first project
        /// item in it.
        /// </summary>
        private void ProjectsSelectionChanged(IList selectedItems)
        {
            // A null selection clears the flag but keeps the stored id.
            if (selectedItems == null)
            {
                ProjectSelected = false;
                return;
            }

            // An empty selection is ignored when the chosen project is not among the loaded rows.
            // This way an id chosen on another level, which this list cannot show as selected,
            // survives the list reporting nothing selected.
            if (_selectedProjectId != null &&
                selectedItems.Count == 0 && !SubProjects.Any(p => p.Data.Id == _selectedProjectId))
            {
                return;
            }

            if (selectedItems.Count == 0)
            {
                _selectedProjectId = default;
            }
            else
            {
                _selectedProjectId = selectedItems.OfType<SelectableData<ProjectMainInfo>>()
                                                  .Select(sd => sd.Data.Id).FirstOrDefault();
            }

            // Comparing the int? with default makes this true whenever an id is held.
            ProjectSelected = _selectedProjectId != default;
        }

        /// <summary>
        /// Opens the children of the tapped project in a new instance of this view model. It hands
        /// on the chosen id, message key and selection mode, so a pick made deeper still reports to
        /// the same listener and uses the same return target. CurrentProjectName is passed on
        /// unchanged.
        /// </summary>
        private async void NavigateToSubProjectsAsync(int projectId)
        {
            SelectableProjectSubProjectsParameter selectableProjectSubProjectsParameter =
                new SelectableProjectSubProjectsParameter
                {
                    ProjectId = projectId,
                    SelectedProjectId = _selectedProjectId,
                    CurrentProjectName = CurrentProjectName,
                    MessageKey = _messageKey,
                    SelectionMode = _selectionMode
                };

            await _navigationService.NavigateToAsync<SelectableProjectSubProjectsViewModel, SelectableProjectSubProjectsParameter>(selectableProjectSubProjectsParameter, false);
        }

        #endregion
    }
}
