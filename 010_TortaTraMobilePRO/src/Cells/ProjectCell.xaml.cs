using System.Threading.Tasks;
using System.Windows.Input;
using TortaTra.Mobile.PRO.Business.Models;
using TortaTra.Mobile.PRO.Cells.Base;
using TortaTra.Mobile.PRO.Commands;
using TortaTra.Mobile.PRO.DependencyResolution;
using TortaTra.Mobile.PRO.Extensions;
using TortaTra.Mobile.PRO.NavigationParameters;
using TortaTra.Mobile.PRO.Services;
using TortaTra.Mobile.PRO.ViewModels.Projects;
using TortaTra.Mobile.PRO.Views.Popups;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TortaTra.Mobile.PRO.Cells
{
    /// <summary>
    /// A project row of the project and sub-project lists. A tap on the row opens the options
    /// popup (open the project, its sub-projects); the badge opens the sub-projects at once.
    /// Rows without AllowActions, as an invited company's, open nothing.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProjectCell : ExtendedViewCell
    {
        private readonly INavigationService _navigationService;

        public static readonly BindableProperty ProjectProperty =
            BindableProperty.Create(nameof(Project), typeof(ProjectMainInfo), typeof(ProjectCell),
                null, propertyChanged: ProjectPropertyChanged);

        public ProjectMainInfo Project
        {
            get => this.GetValue<ProjectMainInfo>(ProjectProperty);
            set => SetValue(ProjectProperty, value);
        }

        public static readonly BindableProperty CurrentProjectNameProperty =
            BindableProperty.Create(nameof(CurrentProjectName), typeof(string), typeof(ProjectCell));

        public string CurrentProjectName
        {
            get => this.GetValue<string>(CurrentProjectNameProperty);
            set => SetValue(CurrentProjectNameProperty, value);
        }

        /// <summary>
        /// The list's popup host; the options popup of this row is shown in it.
        /// </summary>
        public static readonly BindableProperty PopupControlProperty =
            BindableProperty.Create(nameof(PopupControl), typeof(FloatingPopupControl), typeof(ProjectCell),
                null, propertyChanged: PopupControlPropertyChanged);

        public FloatingPopupControl PopupControl
        {
            get => this.GetValue<FloatingPopupControl>(PopupControlProperty);
            set => SetValue(PopupControlProperty, value);
        }

        /// <summary>
        /// A null Project, a project without actions or without sub-projects hides the badge.
        /// </summary>
        public bool ProjectContainsSubProjects => Project != null && Project.AllowActions && Project.SubprojectsCount > 0;

        public int? SubProjectsCount => Project?.SubprojectsCount;

        public ICommand OpenProjectCommand => new AsyncCommand(OpenProjectAsync);

        public ICommand OpenSubProjectsCommand => new AsyncCommand(OpenSubProjectsAsync);

        public ProjectCell()
        {
            InitializeComponent();

            _navigationService = DependencyResolver.Resolve<INavigationService>();

            // The grid and the popup content bind to the cell itself, so their paths read
            // Project.*, while the cell's own context stays the list item.
            MainGrid.BindingContext = this;
            OptionsPopup.BindingContext = this;
        }

        private static void ProjectPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (!(bindable is ProjectCell projectCell)) return;
            projectCell.RefreshProjectCellData();
        }

        private static void PopupControlPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (!(bindable is ProjectCell projectCell)) return;
            projectCell.RefreshPopupControl();
        }

        /// <summary>
        /// Rows without actions get no popup host, so a tap on them opens nothing.
        /// </summary>
        private void RefreshPopupControl()
        {
            FloatingPopupBehavior.PopupControl = Project != null && Project.AllowActions ? PopupControl : null;
        }

        private void RefreshProjectCellData()
        {
            // Computed values, so their bindings are told by hand, also when Project is cleared.
            OnPropertyChanged(nameof(ProjectContainsSubProjects));
            OnPropertyChanged(nameof(SubProjectsCount));

            RefreshPopupControl();

            if (Project == null) return;

            if (!Project.AllowActions || Project.IsNotAccessibleByUser)
            {
                MainGrid.BackgroundColor = DisabledBackgroundColor;
            }
            else if (Project.IsNewlyCreated)
            {
                MainGrid.BackgroundColor = SelectedBackgroundColor;
            }
            else
            {
                MainGrid.BackgroundColor = Color.Transparent;
            }
        }

        private async Task OpenProjectAsync()
        {
            PopupControl?.HideControl();

            IsBusy = true;
            try
            {
                // Projects imported from an invited company open read-only.
                var projectAggregateParameter = new ProjectAggregateParameter
                {
                    ProjectId = Project.Id,
                    ProjectName = Project.Name,
                    ProjectIds = Project.ProjectIds,
                    AllowActions = !Project.IsImported
                };

                await _navigationService
                    .NavigateToAsync<ProjectAggregateViewModel, ProjectAggregateParameter>(projectAggregateParameter, false);
            }
            finally
            {
                IsBusy = false;
            }
        }

        private async Task OpenSubProjectsAsync()
        {
            PopupControl?.HideControl();

            IsBusy = true;
            try
            {
                var subProjectsParameter = new SubProjectsParameter
                {
                    Id = Project.Id,
                    CurrentProjectName = Project.Name,
                    AllowActions = !Project.IsImported
                };

                await _navigationService
                    .NavigateToAsync<ProjectSubProjectsViewModel, SubProjectsParameter>(subProjectsParameter, false);
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
