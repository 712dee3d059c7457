/*
 * A text button view that flips its IsToggled state each time its inner content invokes
 * ToggledInternalCommand. It then runs the bound ToggleCommand with ToggleCommandParameter, but
 * only if that command exists and allows it. The constructor points the content's binding context
 * at the view itself, so the XAML can bind to these properties.
 */
using System.Windows.Input;
using TortaTra.Mobile.PRO.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TortaTra.Mobile.PRO.Views.ToggleButtons
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ToggleTextButton : ContentView
    {
        public ICommand ToggleCommand
        {
            get => this.GetValue<ICommand>(ToggleCommandProperty);
            set => SetValue(ToggleCommandProperty, value);
        }

        public object ToggleCommandParameter
        {
            get => this.GetValue<object>(ToggleCommandParameterProperty);
            set => SetValue(ToggleCommandParameterProperty, value);
        }

        public bool IsToggled
        {
            get => this.GetValue<bool>(IsToggledProperty);
            set => SetValue(IsToggledProperty, value);
        }

        public string Text
        {
            get => this.GetValue<string>(TextProperty);
            set => SetValue(TextProperty, value);
        }

        /// <summary>
        /// A new Command is built on every read, and each instance calls Toggle.
        /// </summary>
        public ICommand ToggledInternalCommand => new Command(Toggle);
        
        public static readonly BindableProperty ToggleCommandProperty = BindableProperty.Create(nameof(ToggleCommand), typeof(ICommand), typeof(ToggleTextButton), null, BindingMode.OneWay);
        public static readonly BindableProperty ToggleCommandParameterProperty = BindableProperty.Create(nameof(ToggleCommandParameter), typeof(object), typeof(ToggleTextButton), null, BindingMode.OneWay);
        public static readonly BindableProperty IsToggledProperty = BindableProperty.Create(nameof(IsToggled), typeof(bool), typeof(ToggleTextButton), false, BindingMode.OneWay);
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(ToggleTextButton), null, BindingMode.OneWay);

        public ToggleTextButton()
        {
            InitializeComponent();

            // Must come after InitializeComponent, because Content is created there.
            Content.BindingContext = this;
        }

        private void Toggle()
        {
            // The state flips first, so the command sees the new value; for example, false becomes
            // true and then Execute runs.
            IsToggled = !IsToggled;
            
            // The flip stays even when no command is set or CanExecute returns false.
            if (ToggleCommand != null && ToggleCommand.CanExecute(ToggleCommandParameter))
            {
                ToggleCommand.Execute(ToggleCommandParameter);
            }
        }
    }
}
