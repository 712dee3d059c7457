/*
 * A reusable project picker view. Setting ProjectId starts an async fetch of that project's
 * details through the project service, using the stored access token and current user id, and
 * IsBusy disables the view while the fetch runs. A loaded project raises property change and the
 * ProjectLoaded event, and IsSelected is written back to the binding source. The select command
 * navigates to the selectable-projects view model, passing the current id, message key and
 * selection mode.
 */
using System;
using System.Threading.Tasks;
using TortaTra.Mobile.PRO.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TortaTra.Mobile.PRO.NavigationParameters;
using TortaTra.Mobile.PRO.ViewModels.Projects;
using TortaTra.Mobile.PRO.DependencyResolution;
using TortaTra.Mobile.PRO.Application.Interfaces.Settings;
using TortaTra.Mobile.PRO.Extensions;
using TortaTra.Mobile.PRO.Business.Interfaces.Services;
using TortaTra.Mobile.PRO.Business.Models;
using TortaTra.Mobile.PRO.Commands;
using TortaTra.Mobile.PRO.Application.Models.Enums;

namespace TortaTra.Mobile.PRO.Views.Projects
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SimpleProjectsSelectionView : ContentView
    {
        /// <summary>
        /// ProjectIdChanged runs on every change of this value, so each new id starts a fresh load.
        /// </summary>
        public static readonly BindableProperty ProjectIdProperty =
        BindableProperty.Create(nameof(ProjectId), typeof(int?), typeof(SimpleProjectsSelectionView), null, BindingMode.OneWay, null, ProjectIdChanged);

        /// <summary>
        /// OneWayToSource means the view only writes IsSelected out to the bound source and never
        /// reads changes back from it.
        /// </summary>
        public static readonly BindableProperty IsSelectedProperty =
            BindableProperty.Create(nameof(IsSelected), typeof(bool), typeof(SimpleProjectsSelectionView), false, BindingMode.OneWayToSource);

        public static readonly BindableProperty MessageKeyProperty =
            BindableProperty.Create(nameof(MessageKey), typeof(string), typeof(SimpleProjectsSelectionView), null, BindingMode.TwoWay);

        public static readonly BindableProperty SelectionModeProperty =
            BindableProperty.Create(nameof(SelectionMode), typeof(ProjectsSelectionMode), typeof(SimpleProjectsSelectionView), ProjectsSelectionMode.SingleSelection, BindingMode.OneWay);

        private readonly INavigationService _navigationService;
        private readonly IAppSettingsService _appSettingsService;
        private readonly IProjectService _projectService;
        private SelectableProjectsParameter _selectedProjectParameter;
        private bool _isBusy;
        private ProjectInfo _projectInfo;

        /// <summary>
        /// Raised from the ProjectInfo setter, and only when a non-null value is assigned.
        /// </summary>
        public EventHandler ProjectLoaded;

        public int? ProjectId
        {
            get => this.GetValue<int?>(ProjectIdProperty);
            set => SetValue(ProjectIdProperty, value);
        }

        public bool IsSelected
        {
            get => this.GetValue<bool>(IsSelectedProperty);
            set => SetValue(IsSelectedProperty, value);
        }

        public string MessageKey
        {
            get => this.GetValue<string>(MessageKeyProperty);
            set => SetValue(MessageKeyProperty, value);
        }

        public ProjectsSelectionMode SelectionMode
        {
            get => this.GetValue<ProjectsSelectionMode>(SelectionModeProperty);
            set => SetValue(SelectionModeProperty, value);
        }

        public ProjectInfo ProjectInfo
        {
            get { return _projectInfo; }
            set
            {
                _projectInfo = value;
                OnPropertyChanged(nameof(ProjectInfo));
                if (_projectInfo != null)
                {
                    EventHandler handler = ProjectLoaded;
                    handler?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public bool IsBusy
        {
            get { return _isBusy; }

            // IsEnabled is set to the inverse of IsBusy, so the view cannot be used while a load
            // is running.
            set { _isBusy = value; IsEnabled = !_isBusy; OnPropertyChanged(nameof(IsBusy)); }
        }

        public IAsyncCommand SelectProjectCommand
        {
            get
            {
                // Each read of this property builds a new AsyncCommand instance.
                return new AsyncCommand(NavigateToSelectProjectAsync);
            }
        }

        public SimpleProjectsSelectionView()
        {
            InitializeComponent();
            _navigationService = DependencyResolver.Resolve<INavigationService>();
            _appSettingsService = DependencyResolver.Resolve<IAppSettingsService>();
            _projectService = DependencyResolver.Resolve<IProjectService>();
            // The grid's children bind to this view's own properties. The view's BindingContext is
            // left inherited, so the host's bindings for ProjectId and the other properties still
            // resolve against the host.
            MainGrid.BindingContext = this;
        }

        private async Task NavigateToSelectProjectAsync()
        {
            _selectedProjectParameter = new SelectableProjectsParameter()
            {
                ProjectId = ProjectId,
                Message = MessageKey,
                SelectionMode = this.SelectionMode
            };
            await _navigationService.NavigateToAsync<SelectableProjectsViewModel, SelectableProjectsParameter>(_selectedProjectParameter, false);
        }

        /// <summary>
        /// This method is async void because property-changed callbacks return void. The catch
        /// keeps a failed load from escaping a method that nothing awaits.
        /// </summary>
        private static async void ProjectIdChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var item = bindable as SimpleProjectsSelectionView;

            if (item == null)
                return;

            try
            {
                await item.LoadProjectInfoAsync();
            }
            catch (Exception)
            {
                // A failed load leaves the project unselected and the prompt shown.
            }
        }

        private async Task LoadProjectInfoAsync()
        {
            if (ProjectId.HasValue)
            {
                // Clearing these first keeps a stale project from showing during the load, and
                // IsSelected stays false until the load finishes.
                ProjectInfo = null;
                IsSelected = false;
                IsBusy = true;
                try
                {
                    //Loading Project
                    string accessToken = _appSettingsService.GetAccessToken();
                    var currentUserUniqueId = _appSettingsService.GetCurrentUserUniqueId();
                    // If the service returns null, ProjectInfo stays null and ProjectLoaded is not
                    // raised. IsSelected still becomes true below.
                    var project = await _projectService.GetProjectInfoAsync(currentUserUniqueId, ProjectId.Value, accessToken);
                    ProjectInfo = project;
                }
                finally
                {
                    // The finally block re-enables the view even when the fetch throws. The
                    // exception then goes up to ProjectIdChanged and skips the IsSelected
                    // assignment, so IsSelected stays false.
                    IsBusy = false;
                }
            }
            // With an id of 5, a successful load sets IsSelected to true. When ProjectId becomes
            // null, no load runs: IsSelected becomes false, but ProjectInfo keeps its previous
            // value.
            IsSelected = ProjectId.HasValue;
        }
    }
}
