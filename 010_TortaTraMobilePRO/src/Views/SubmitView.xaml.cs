/*
 * A reusable view that pairs a cancel action with a submit action, exposing each one's text,
 * command and enabled flag as bindable properties. The constructor loads the XAML-defined content
 * and makes the view itself the binding source for that content, so inner elements can bind to
 * these properties while callers set them from outside.
 */
#pragma warning disable RECS0108 // Warns about static fields in generic types
#pragma warning disable CS1591
namespace TortaTra.Mobile.PRO.Views
{
    using Xamarin.Forms.Xaml;
    using Xamarin.Forms;
    using TortaTra.Mobile.PRO.Extensions;
    using System.Windows.Input;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SubmitView : ContentView
    {
        /// <summary>
        /// Both text properties default to an empty string, and all six properties bind one-way, so
        /// values flow into the view but are not pushed back to the source.
        /// </summary>
        public static readonly BindableProperty CancelButtonTextProperty = BindableProperty.Create("CancelButtonText", typeof(string), typeof(SubmitView), string.Empty, defaultBindingMode: BindingMode.OneWay);
        /// <summary>
        /// Commands default to null, so nothing runs until a caller supplies one.
        /// </summary>
        public static readonly BindableProperty CancelButtonCommandProperty = BindableProperty.Create("CancelButtonCommand", typeof(ICommand), typeof(SubmitView), null, defaultBindingMode: BindingMode.OneWay);
        public static readonly BindableProperty SubmitButtonTextProperty = BindableProperty.Create("SubmitButtonText", typeof(string), typeof(SubmitView), string.Empty, defaultBindingMode: BindingMode.OneWay);
        public static readonly BindableProperty SubmitButtonCommandProperty = BindableProperty.Create("SubmitButtonCommand", typeof(ICommand), typeof(SubmitView), null, defaultBindingMode: BindingMode.OneWay);
        /// <summary>
        /// Both enabled flags default to true, so each action is available unless a binding turns
        /// it off.
        /// </summary>
        public static readonly BindableProperty IsCancelEnabledProperty = BindableProperty.Create("IsCancelEnabled", typeof(bool), typeof(SubmitView), true, defaultBindingMode: BindingMode.OneWay);
        public static readonly BindableProperty IsSubmitEnabledProperty = BindableProperty.Create("IsSubmitEnabled", typeof(bool), typeof(SubmitView), true, defaultBindingMode: BindingMode.OneWay);

        public string CancelButtonText { get => this.GetValue<string>(CancelButtonTextProperty); set => SetValue(CancelButtonTextProperty, value); }
        public ICommand CancelButtonCommand { get => this.GetValue<ICommand>(CancelButtonCommandProperty); set => SetValue(CancelButtonCommandProperty, value); }
        public string SubmitButtonText { get => this.GetValue<string>(SubmitButtonTextProperty); set => SetValue(SubmitButtonTextProperty, value); }
        public ICommand SubmitButtonCommand { get => this.GetValue<ICommand>(SubmitButtonCommandProperty); set => SetValue(SubmitButtonCommandProperty, value); }
        public bool IsCancelEnabled { get => this.GetValue<bool>(IsCancelEnabledProperty); set => SetValue(IsCancelEnabledProperty, value); }
        public bool IsSubmitEnabled { get => this.GetValue<bool>(IsSubmitEnabledProperty); set => SetValue(IsSubmitEnabledProperty, value); }

        public SubmitView()
        {
            this.InitializeComponent();
            // Only Content gets this binding context, not the view itself, so the view's own
            // BindingContext is still inherited from its parent. Bindings set on the view then
            // resolve against the outer context, while bindings inside the content resolve against
            // these properties. This must follow InitializeComponent, which creates Content. If
            // Content were still null here, this line would throw.
            this.Content.BindingContext = this;
        }
    }
}
#pragma warning restore RECS0108 // Warns about static fields in generic types
#pragma warning restore CS1591
