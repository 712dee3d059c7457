/*
 * Shows a project's options and works out which of them apply. The host sets Project and the two
 * commands as bindable properties. The buttons in OptionsStack bind to this control, so they read
 * CanOpenProject and CanOpenSubProjects. Those two are computed from Project and raise no change
 * notice of their own, so the Project change callback raises PropertyChanged for both.
 */
using System.Windows.Input;
using TortaTra.Mobile.PRO.Business.Models;
using TortaTra.Mobile.PRO.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TortaTra.Mobile.PRO.Views.Popups
{
    /// <summary>
    /// The options a project row offers in its floating popup: open the project, unless the user
    /// has no access to it, and open its sub-projects, when it has any.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProjectOptionsPopup : ContentView
    {
        public static readonly BindableProperty ProjectProperty =
            BindableProperty.Create(nameof(Project), typeof(ProjectMainInfo), typeof(ProjectOptionsPopup),
                null, propertyChanged: ProjectPropertyChanged);

        public ProjectMainInfo Project
        {
            get => this.GetValue<ProjectMainInfo>(ProjectProperty);
            set => SetValue(ProjectProperty, value);
        }

        public static readonly BindableProperty OpenProjectCommandProperty =
            BindableProperty.Create(nameof(OpenProjectCommand), typeof(ICommand), typeof(ProjectOptionsPopup));

        public ICommand OpenProjectCommand
        {
            get => this.GetValue<ICommand>(OpenProjectCommandProperty);
            set => SetValue(OpenProjectCommandProperty, value);
        }

        public static readonly BindableProperty OpenSubProjectsCommandProperty =
            BindableProperty.Create(nameof(OpenSubProjectsCommand), typeof(ICommand), typeof(ProjectOptionsPopup));

        public ICommand OpenSubProjectsCommand
        {
            get => this.GetValue<ICommand>(OpenSubProjectsCommandProperty);
            set => SetValue(OpenSubProjectsCommandProperty, value);
        }

        /// <summary>
        /// With no Project set, both this and CanOpenSubProjects are false.
        /// </summary>
        public bool CanOpenProject => Project != null && !Project.IsNotAccessibleByUser;

        /// <summary>
        /// A SubprojectsCount of 0, or below, gives false.
        /// </summary>
        public bool CanOpenSubProjects => Project != null && Project.SubprojectsCount > 0;

        public ProjectOptionsPopup()
        {
            InitializeComponent();

            // The buttons bind to this popup; its own context stays with the host.
            OptionsStack.BindingContext = this;
        }

        /// <summary>
        /// Without this callback, bound buttons would keep the values they read first, since the
        /// computed properties have no setter that notifies.
        /// </summary>
        private static void ProjectPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Ignores a bindable of any other type.
            if (!(bindable is ProjectOptionsPopup popup)) return;

            popup.OnPropertyChanged(nameof(CanOpenProject));
            popup.OnPropertyChanged(nameof(CanOpenSubProjects));
        }
    }
}
