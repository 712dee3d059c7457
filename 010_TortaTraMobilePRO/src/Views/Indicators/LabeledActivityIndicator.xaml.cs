/*
 * The code-behind exposes IsRunning and Text as bindable properties and makes the XAML content
 * bind to the control itself.
 */
using TortaTra.Mobile.PRO.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TortaTra.Mobile.PRO.Views.Indicators
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LabeledActivityIndicator : ContentView
    {
        public static readonly BindableProperty IsRunningProperty = BindableProperty.Create(
            nameof(IsRunning),
            typeof(bool),
            typeof(LabeledActivityIndicator));

        public bool IsRunning
        {
            get => this.GetValue<bool>(IsRunningProperty);
            set => SetValue(IsRunningProperty, value);
        }

        public static readonly BindableProperty TextProperty = BindableProperty.Create(
            nameof(Text),
            typeof(string),
            typeof(LabeledActivityIndicator));

        public string Text
        {
            get => this.GetValue<string>(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public LabeledActivityIndicator()
        {
            InitializeComponent();
            // This line must follow InitializeComponent, which creates Content. Only Content is
            // pointed at this control, so the control's own BindingContext is still inherited, and
            // outside bindings to IsRunning and Text resolve against the page's context.
            Content.BindingContext = this;
        }
    }
}
