/*
 * Builds a tabbed overview for one project. ConfigureView stores the project id, the id list, the
 * name and the actions flag from the navigation parameter. Each time the view appears, the name is
 * looked up if none was passed, and the child pages are created. The view factory resolves those
 * pages in a fixed order, and each gets the project id; three of them also get the actions flag.
 * Two commands leave the overview: one for the project's locations map and one for the check flow,
 * and both pass the same project id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using AutoMapper;
using TortaTra.Mobile.PRO.Application.Interfaces.Settings;
using TortaTra.Mobile.PRO.Application.Models.Entities;
using TortaTra.Mobile.PRO.Application.Models.UserInterface;
using TortaTra.Mobile.PRO.Business.Interfaces.Services;
using TortaTra.Mobile.PRO.Commands;
using TortaTra.Mobile.PRO.Entities;
using TortaTra.Mobile.PRO.NavigationParameters;
using TortaTra.Mobile.PRO.Resources;
using TortaTra.Mobile.PRO.Services;
using TortaTra.Mobile.PRO.ViewModels.Base;
using TortaTra.Mobile.PRO.ViewModels.Check;
using TortaTra.Mobile.PRO.ViewModels.Interfaces;
using TortaTra.Mobile.PRO.ViewModels.Products;
using TortaTra.Mobile.PRO.Views.Base;
using PRO.NavigationParameters;
using Xamarin.Forms;

namespace TortaTra.Mobile.PRO.ViewModels.Projects
{
    /// <summary>
    /// Implements IParameterizedViewModel, so it receives a ProjectAggregateParameter through
    /// ConfigureView.
    /// </summary>
    public class ProjectAggregateViewModel : ViewModelBase, IParameterizedViewModel<ProjectAggregateParameter>
    {
        #region Fields

        private readonly IViewFactory _viewFactory;
        private readonly INavigationService _navigationService;
        private readonly IAppSettingsService _appSettingsService;
        private readonly IProjectService _projectService;

        /// <summary>
        /// _projectId and _projectIds are set only by ConfigureView and are read by every page and
        /// command; until it runs, the id is 0 and the list is null.
        /// </summary>
        private int _projectId;
        private string _projectIds;
        private string _projectName;
        private bool _allowActions;
        /// <summary>
        /// Holds the child page views; once filled, the list is kept for later appearances.
        /// </summary>
        private IList<PageView> _pages;

        #endregion Fields

        #region Properties

        public override string PageTitle => Resources.Resources.ProjectOverview;
        public override string BackButtonTitle => Resources.Resources.Back;

        public string ProjectName
        {
            get => _projectName;
            set => SetProperty(ref _projectName, value);
        }

        public bool AllowActions
        {
            get => _allowActions;
            set => SetProperty(ref _allowActions, value);
        }

        public IList<PageView> Pages
        {
            get => _pages;
            set => SetProperty(ref _pages, value);
        }

        public ICommand CheckProjectCommand { get; set; }
        public ICommand NavigateToMapsCommand { get; set; }

        #endregion Properties

        #region Constructor

        public ProjectAggregateViewModel(IViewFactory viewFactory,
                                         IAppSettingsService appSettingsService,
                                         INavigationService navigationService,
                                         IProjectService projectService)
        {
            _viewFactory = viewFactory;
            _appSettingsService = appSettingsService;
            _navigationService = navigationService;
            _projectService = projectService;

            CheckProjectCommand = new AsyncCommand(CheckForProjectAsync);
            NavigateToMapsCommand = new AsyncCommand(NavigateToMapsAsync);
        }

        #endregion Constructor

        #region Methods

        #region IProjectAggregateViewModel Implementation

        public void ConfigureView(ProjectAggregateParameter projectAggregateParameter)
        {
            _projectId = projectAggregateParameter.ProjectId;
            _projectIds = projectAggregateParameter.ProjectIds;
            ProjectName = projectAggregateParameter.ProjectName;
            // AllowActions is forwarded later to the sub-projects, products and pictures pages, so
            // it must be set before LoadPages runs.
            AllowActions = projectAggregateParameter.AllowActions;
        }

        public override void OnViewAppearing(object sender, EventArgs e)
        {
            // A name passed in the parameter skips the service call; a null or empty one triggers
            // a lookup through the project service.
            if (string.IsNullOrEmpty(ProjectName))
            {
                // The returned task is not awaited, so LoadPages runs at once and ProjectName is
                // filled in later through SetProperty.
                LoadProjectNameAsync();
            }

            LoadPages();
        }

        private async Task LoadProjectNameAsync()
        {
            // The stored access token and current user id are used with _projectId for the lookup;
            // only the Name of the returned project is kept.
            string accessToken = _appSettingsService.GetAccessToken();
            Guid userUniqueId = _appSettingsService.GetCurrentUserUniqueId();

            var project = await _projectService.GetProjectInfoAsync(userUniqueId, _projectId, accessToken);
            ProjectName = project.Name;
        }

        private void LoadPages()
        {
            // Pages are built only once; later appearances keep the same view instances instead of
            // resolving new ones.
            if (Pages != null && Pages.Any())
            {
                return;
            }

            // The order of the Add calls sets the page order: details, sub-contractors,
            // sub-projects, products, documents, SDS documents, pictures.
            var pages = new List<PageView>();

            // Get view for the project details
            PageView projectDetailsView = _viewFactory.ResolveView<ProjectDetailsViewModel, ProjectDetailsParameter>(new ProjectDetailsParameter
            {
                Id = _projectId, 
                ProjectIds = _projectIds
            });
            pages.Add(projectDetailsView);

            // Get view for sub-contractors
            PageView projectSubContractorsView = _viewFactory.ResolveView<ProjectSubContractorsViewModel, int>(_projectId);
            pages.Add(projectSubContractorsView);

            // Get view for the sub-projects
            PageView projectSubProjectsView = _viewFactory.ResolveView<ProjectSubProjectsViewModel, SubProjectsParameter>(new SubProjectsParameter { Id = _projectId, AllowActions = AllowActions });
            pages.Add(projectSubProjectsView);

            // Get view for the project products
            PageView projectProductsView = _viewFactory.ResolveView<ProjectProductsViewModel, ProjectProductParameter>(new ProjectProductParameter { Id = _projectId, AllowActions = AllowActions });
            pages.Add(projectProductsView);

            // Get the view for project documents view
            PageView projectDocumentsView = _viewFactory.ResolveView<ProjectDocumentsViewModel, int>(_projectId);
            pages.Add(projectDocumentsView);

            // Get the view for project sds documents view
            PageView projectSDSDocumentsView = _viewFactory.ResolveView<ProjectSDSDocumentsViewModel, int>(_projectId);
            pages.Add(projectSDSDocumentsView);

            // Get the view for project pictures view
            PageView projectPicturesView = _viewFactory.ResolveView<ProjectPicturesViewModel, ProjectPicturesParameter>(new ProjectPicturesParameter { Id = _projectId, AllowActions = AllowActions });
            pages.Add(projectPicturesView);

            // Assigning the finished list in one step raises a single change through SetProperty,
            // rather than one change per page.
            Pages = pages;
        }

        #endregion IProjectAggregateViewModel Implementation

        private async Task NavigateToMapsAsync()
        {
            await _navigationService.NavigateToAsync<ProjectLocationsViewModel, int>(_projectId, false);
        }

        private async Task CheckForProjectAsync()
        {
            // Only ProjectId is set, so the check page starts from this project with no product
            // given.
            var parameters = new CheckProductParameter
            {
                ProjectId = _projectId
            };

            await _navigationService.NavigateToAsync<CheckViewModel, CheckProductParameter>(parameters, false);
        }

        #endregion Methods
    }
}
