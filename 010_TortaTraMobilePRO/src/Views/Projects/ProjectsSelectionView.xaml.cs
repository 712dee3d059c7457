/*
 * A Xamarin.Forms view that lets the user pick a project and shows the one already picked. Setting
 * ProjectId through binding starts a load of that project's info from the project service, using
 * the stored access token and current user id. While the load runs, IsBusy disables the view.
 * IsSelected is written back to the bound source to report whether a project id is present. The
 * select button opens the selectable-projects screen with the current id, message key and mode,
 * and tapping the loaded project opens its aggregate screen.
 */
using TortaTra.Mobile.PRO.Application.Interfaces.Settings;
using TortaTra.Mobile.PRO.Application.Models.Enums;
using TortaTra.Mobile.PRO.Business.Interfaces.Services;
using TortaTra.Mobile.PRO.Business.Models;
using TortaTra.Mobile.PRO.Commands;
using TortaTra.Mobile.PRO.DependencyResolution;
using TortaTra.Mobile.PRO.Extensions;
using TortaTra.Mobile.PRO.NavigationParameters;
using TortaTra.Mobile.PRO.Services;
using TortaTra.Mobile.PRO.ViewModels.Projects;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TortaTra.Mobile.PRO.Views.Projects
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProjectsSelectionView : ContentView
    {
        /// <summary>
        /// Each change of this value runs ProjectIdChanged, which reloads the project info shown in
        /// the card.
        /// </summary>
        public static readonly BindableProperty ProjectIdProperty = BindableProperty.Create(
            nameof(ProjectId),
            typeof(int?),
            typeof(ProjectsSelectionView),
            propertyChanged: ProjectIdChanged,
            defaultBindingMode: BindingMode.OneWay);
        public int? ProjectId
        {
            get { return this.GetValue<int?>(ProjectIdProperty); }
            set { SetValue(ProjectIdProperty, value); }
        }

        /// <summary>
        /// OneWayToSource means the view sets this value and the bound source only reads it, so the
        /// source cannot drive the selected state.
        /// </summary>
        public static readonly BindableProperty IsSelectedProperty = BindableProperty.Create(
            nameof(IsSelected),
            typeof(bool),
            typeof(ProjectsSelectionView),
            defaultValue: false,
            defaultBindingMode: BindingMode.OneWayToSource);
        public bool IsSelected
        {
            get { return this.GetValue<bool>(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }

        /// <summary>
        /// Passed on as the Message of the navigation parameter when the select command runs.
        /// </summary>
        public static readonly BindableProperty MessageKeyProperty = BindableProperty.Create(
            nameof(MessageKey),
            typeof(string),
            typeof(ProjectsSelectionView),
            defaultBindingMode: BindingMode.TwoWay);
        public string MessageKey
        {
            get { return this.GetValue<string>(MessageKeyProperty); }
            set { SetValue(MessageKeyProperty, value); }
        }

        public static readonly BindableProperty SelectionModeProperty = BindableProperty.Create(
            nameof(SelectionMode),
            typeof(ProjectsSelectionMode),
            typeof(ProjectsSelectionView),
            defaultValue: default(ProjectsSelectionMode),
            defaultBindingMode: BindingMode.OneWay);
        public ProjectsSelectionMode SelectionMode
        {
            get { return this.GetValue<ProjectsSelectionMode>(SelectionModeProperty); }
            set { SetValue(SelectionModeProperty, value); }
        }

        private readonly INavigationService _navigationService;
        private readonly IAppSettingsService _appSettingsService;
        private readonly IProjectService _projectService;
        private SelectableProjectsParameter _selectedProjectParameter;

        public ProjectsSelectionView()
        {
            InitializeComponent();

            _navigationService = DependencyResolver.Resolve<INavigationService>();
            _appSettingsService = DependencyResolver.Resolve<IAppSettingsService>();
            _projectService = DependencyResolver.Resolve<IProjectService>();

            // Only the grid gets this view as its context, so its XAML binds to ProjectInfo and
            // the commands. The view's own BindingContext still comes from its parent, which feeds
            // the bindable properties above.
            MainGrid.BindingContext = this;
        }

        private ProjectInfo _projectInfo;
        public ProjectInfo ProjectInfo
        {
            get { return _projectInfo; }
            set
            {
                _projectInfo = value;
                OnPropertyChanged(nameof(ProjectInfo));
            }
        }

        public IAsyncCommand SelectProjectCommand
        {
            get
            {
                // A new command instance is built on every read of this property.
                return new AsyncCommand(NavigateAsync);
            }
        }

        private async Task NavigateAsync()
        {
            _selectedProjectParameter = new SelectableProjectsParameter
            {
                ProjectId = this.ProjectId,
                Message = this.MessageKey,
                SelectionMode = this.SelectionMode
            };
            await _navigationService.NavigateToAsync<SelectableProjectsViewModel, SelectableProjectsParameter>(_selectedProjectParameter);
        }

        /// <summary>
        /// Property-changed callbacks return void, so the async work runs as async void. Catching
        /// here keeps a failed load from escaping that method.
        /// </summary>
        private static async void ProjectIdChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var projectsSelectionView = bindable as ProjectsSelectionView;
            if (projectsSelectionView == null)
            {
                return;
            }
            try
            {
                await projectsSelectionView.LoadProjectInfoAsync();
            }
            catch (Exception)
            {
                // A failed load leaves the card hidden and the select button shown.
            }

        }

        private async Task LoadProjectInfoAsync()
        {
            if (ProjectId.HasValue)
            {
                // The previous project and selected state are cleared before fetching, so a stale
                // card is not shown during or after a failed load.
                ProjectInfo = null;
                IsSelected = false;
                IsBusy = true;

                try
                {
                    var accessToken = _appSettingsService.GetAccessToken();
                    var currentUserUniqueId = _appSettingsService.GetCurrentUserUniqueId();
                    // The user id and token are read fresh on each load rather than cached in the
                    // view.
                    var project = await _projectService.GetProjectInfoAsync(currentUserUniqueId, ProjectId.Value, accessToken);

                    ProjectInfo = project;
                }
                finally
                {
                    // Re-enables the view even when the fetch throws. That exception then skips
                    // the IsSelected update below and reaches ProjectIdChanged, leaving IsSelected
                    // false.
                    IsBusy = false;
                }
            }
            // For example, a ProjectId of 5 that loads successfully gives true, and a null
            // ProjectId skips the fetch and gives false.
            IsSelected = ProjectId.HasValue;
        }

        public ICommand SelectedProjectTappedCommand
        {
            get
            {
                return new AsyncCommand(NavigateToProjectOverviewAsync);
            }
        }

        private async Task NavigateToProjectOverviewAsync()
        {
            // Ignores taps before a project has loaded or after a failed load.
            if (ProjectInfo == null)
            {
                return;
            }

            var projectOverviewParameter = new ProjectAggregateParameter
            {
                ProjectId = ProjectInfo.Id,
                ProjectName = ProjectInfo.Name
            };

            await _navigationService.NavigateToAsync<ProjectAggregateViewModel, ProjectAggregateParameter>(projectOverviewParameter);

        }

        private bool _isBusy;
        public bool IsBusy
        {
            get { return _isBusy; }
            set
            {
                _isBusy = value;
                // Disabling the view while busy blocks both commands during a load.
                IsEnabled = !_isBusy;
                OnPropertyChanged(nameof(IsBusy));
            }
        }
    }
}
