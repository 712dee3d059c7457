/*
 * Wraps a project selection view so that the project it loads lands in a bound ValidatableObject,
 * which can then be validated on command. The constructor subscribes to the inner view's
 * ProjectLoaded event. It also makes the control itself the binding context of its XAML content,
 * so the inner view binds to properties such as ProjectId and SelectionMode. ValidationInput must
 * be set before a project loads.
 */
using System;
using System.Windows.Input;
using TortaTra.Mobile.PRO.Application.Models.Enums;
using TortaTra.Mobile.PRO.Business.Models;
using TortaTra.Mobile.PRO.Extensions;
using TortaTra.Mobile.PRO.Validation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TortaTra.Mobile.PRO.Views.Validatable
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ValidatableProjectPicker : ContentView, IValidatableControl<ProjectInfo>
    {
        public ValidatableObject<ProjectInfo> ValidationInput
        {
            get => this.GetValue<ValidatableObject<ProjectInfo>>(ValidationInputProperty);
            set => SetValue(ValidationInputProperty, value);
        }

        public int? ProjectId
        {
            get => this.GetValue<int?>(ProjectIdProperty);
            set => SetValue(ProjectIdProperty, value);
        }
        
        /// <summary>
        /// OneWayToSource: values flow from this control out to the bound source, never in from it.
        /// </summary>
        public bool IsSelected
        {
            get => this.GetValue<bool>(IsSelectedProperty);
            set => SetValue(IsSelectedProperty, value);
        }

        /// <summary>
        /// TwoWay, so the inner content and the outer binding can each update the key.
        /// </summary>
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

        public ICommand ValidationCommand
        {
            // A new Command is built on every read. Executing it does nothing while
            // ValidationInput is null.
            get => new Command(ValidateProject);
        }

        public static readonly BindableProperty ValidationInputProperty =
            BindableProperty.Create(nameof(ValidationInput),
                typeof(ValidatableObject<ProjectInfo>),
                typeof(ValidatableImagePicker));

        public static readonly BindableProperty ProjectIdProperty = BindableProperty.Create(nameof(ProjectId), typeof(int?), typeof(ValidatableProjectPicker));

        public static readonly BindableProperty IsSelectedProperty =
            BindableProperty.Create(nameof(IsSelected), typeof(bool), typeof(ValidatableProjectPicker), false, BindingMode.OneWayToSource);

        public static readonly BindableProperty MessageKeyProperty =
            BindableProperty.Create(nameof(MessageKey), typeof(string), typeof(ValidatableProjectPicker), null, BindingMode.TwoWay);

        public static readonly BindableProperty SelectionModeProperty =
            BindableProperty.Create(nameof(SelectionMode), typeof(ProjectsSelectionMode), typeof(ValidatableProjectPicker), default(ProjectsSelectionMode));


        public ValidatableProjectPicker()
        {
            InitializeComponent();

            SimpleProjectsSelectionView.ProjectLoaded += OnProjectLoaded;

            // Only Content gets this context, so the control's own BindingContext stays inherited.
            // Outer bindings on these properties still resolve against the page, while the inner
            // XAML resolves against this control.
            Content.BindingContext = this;
        }

        private void OnProjectLoaded(object sender, EventArgs e)
        {
            // Reads ValidationInput without a null check, so a project loading before it is bound
            // throws NullReferenceException.
            ValidationInput.Value = SimpleProjectsSelectionView.ProjectInfo;
        }

        private void ValidateProject()
        {
            // Passes true to Validate. What that flag controls is defined by ValidatableObject.
            ValidationInput?.Validate(true);
        }
    }
}
