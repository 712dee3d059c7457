/*
 * Shows one selectable project in a list, binding its inner grid to the cell itself so the XAML
 * can read computed values such as whether sub-projects exist and how many there are. When the
 * bound project changes, the cell re-raises notifications for those computed values, hides the
 * open button for projects the user cannot access and marks such items inactive. Tapping the
 * sub-projects element passes the project id to a command supplied by the host list. Opening a
 * project navigates to the project aggregate view with the project's id, name and id list.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using TortaTra.Mobile.PRO.Application.Models.UserInterface;
using TortaTra.Mobile.PRO.Business.Models;
using TortaTra.Mobile.PRO.Cells.Base;
using TortaTra.Mobile.PRO.Commands;
using TortaTra.Mobile.PRO.DependencyResolution;
using TortaTra.Mobile.PRO.Extensions;
using TortaTra.Mobile.PRO.NavigationParameters;
using TortaTra.Mobile.PRO.Services;
using TortaTra.Mobile.PRO.ViewModels.Projects;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TortaTra.Mobile.PRO.Cells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectableProjectCell : ExtendedViewCell
    {
        /// <summary>
        /// Resolved once in the constructor and used only for opening a project.
        /// </summary>
        private readonly INavigationService _navigationService;

        /// <summary>
        /// Defaults to null; every change runs ProjectPropertyChanged, which refreshes the derived
        /// state.
        /// </summary>
        public static readonly BindableProperty ProjectProperty =
            BindableProperty.Create(nameof(Project), typeof(SelectableData<ProjectMainInfo>), typeof(SelectableProjectCell),
                null, propertyChanged: ProjectPropertyChanged);

        public SelectableData<ProjectMainInfo> Project
        {
            get => this.GetValue<SelectableData<ProjectMainInfo>>(ProjectProperty);
            set => SetValue(ProjectProperty, value);
        }
        
        /// <summary>
        /// Supplied by the hosting list; OpenSubProjects passes it the project id as the parameter.
        /// </summary>
        public static readonly BindableProperty SubProjectsClickedCommandProperty =
            BindableProperty.Create(nameof(SubProjectsClickedCommand), typeof(ICommand), typeof(SelectableProjectCell));

        public ICommand SubProjectsClickedCommand
        {
            get => this.GetValue<ICommand>(SubProjectsClickedCommandProperty);
            set => SetValue(SubProjectsClickedCommandProperty, value);
        }

        public static readonly BindableProperty CurrentProjectNameProperty =
            BindableProperty.Create(nameof(CurrentProjectName), typeof(string), typeof(SelectableProjectCell));

        public string CurrentProjectName
        {
            get => this.GetValue<string>(CurrentProjectNameProperty);
            set => SetValue(CurrentProjectNameProperty, value);
        }

        private static void ProjectPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (!(bindable is SelectableProjectCell celectedProjectCell)) return;
            celectedProjectCell.RefreshProjectCellData();
        }

        private void RefreshProjectCellData()
        {
            // These are raised before the null check, so bindings also clear when Project becomes
            // null.
            OnPropertyChanged(nameof(ProjectContainsSubProjects));
            OnPropertyChanged(nameof(SubProjectsCount));

            if (Project == null || Project.Data == null) return;
            
            var isAccessible = !Project.Data.IsNotAccessibleByUser;
            OpenProjectButton.IsVisible = isAccessible;

            if (!isAccessible)
            {
                // Writes into the shared selectable item, so other bindings to the same item see
                // it; accessible projects keep their current status.
                Project.Status = Application.Models.Enums.CellStatus.Inactive;
            }
        }

        /// <summary>
        /// A count of 0, a null project or null data all give false.
        /// </summary>
        public bool ProjectContainsSubProjects => Project != null && Project.Data != null && Project.Data.SubprojectsCount > 0;

        public int? SubProjectsCount => Project?.Data?.SubprojectsCount;

        /// <summary>
        /// Each read builds a new command instance.
        /// </summary>
        public ICommand OpenProjectCommand => new AsyncCommand(OpenProjectAsync);

        public ICommand SubProjectsClickedCommandInternal => new Command(OpenSubProjects);

        public SelectableProjectCell()
        {
            InitializeComponent();

            _navigationService = DependencyResolver.Resolve<INavigationService>();

            // Only the grid gets the cell as context, so the cell's own BindingContext can still
            // supply Project and the other bindable properties.
            CellGrid.BindingContext = this;
        }

        private void OpenSubProjects()
        {
            // IsBusy is cleared again right after the synchronous Execute returns.
            IsBusy = true;

            // If the host supplies no command, or it refuses this id, nothing happens.
            if (SubProjectsClickedCommand != null && SubProjectsClickedCommand.CanExecute(Project.Data.Id))
            {
                SubProjectsClickedCommand.Execute(Project.Data.Id);
            }

            IsBusy = false;
        }

        private async Task OpenProjectAsync()
        {
            var projectAggregateParameter = new ProjectAggregateParameter
            {
                ProjectId = Project.Data.Id,
                ProjectName = Project.Data.Name,
                ProjectIds = Project.Data.ProjectIds
            };

            await _navigationService
                .NavigateToAsync<ProjectAggregateViewModel, ProjectAggregateParameter>(projectAggregateParameter, false);
        }
    }
}
