/*
 * Shows a Xamarin.Forms entry whose text and validation state come from a
 * ValidatableObject<string>, and whose styling comes from bindable properties on the control. The
 * constructor sets the inner content's binding context to the control itself. When the validation
 * input or the placeholder changes, UpdateIfRequired looks for an IsNotNullOrEmptyRule<string>
 * among the rules. If one is found, it marks the field required and appends " *" to the
 * placeholder. ValidationCommand calls Validate(true) on the current input.
 */
using TortaTra.Mobile.PRO.Extensions;
using TortaTra.Mobile.PRO.Validation;
using System.Windows.Input;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TortaTra.Mobile.PRO.Validation.Rules;

namespace TortaTra.Mobile.PRO.Views.Validatable
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StringValidatableEntry : ContentView, IValidatableControl<string>
    {
        public static readonly BindableProperty PlaceholderProperty =
         BindableProperty.Create(nameof(Placeholder), typeof(string), typeof(StringValidatableEntry), null, BindingMode.OneWay, propertyChanged: PlaceholderPropertyChanged);

        public static readonly BindableProperty ValidationInputProperty =
         BindableProperty.Create(nameof(ValidationInput), typeof(ValidatableObject<string>), typeof(StringValidatableEntry), null, BindingMode.OneWay, propertyChanged: ValidationInputPropertyChanged);

        public static readonly BindableProperty KeyboardProperty =
         BindableProperty.Create(nameof(Keyboard), typeof(Keyboard), typeof(StringValidatableEntry), null, BindingMode.OneWay);

        public static readonly BindableProperty TextColorProperty =
         BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(StringValidatableEntry), Color.Default, BindingMode.OneWay);

        /// <summary>
        /// Unlike the other colors, which default to Color.Default, the border defaults to white.
        /// </summary>
        public static readonly BindableProperty BorderColorProperty =
         BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(StringValidatableEntry), Color.FromHex("#FFFFFF"), BindingMode.OneWay);

        public static readonly BindableProperty PlaceholderColorProperty =
         BindableProperty.Create(nameof(PlaceholderColor), typeof(Color), typeof(StringValidatableEntry), Color.Default, BindingMode.OneWay);

        public static readonly BindableProperty IsPasswordProperty =
         BindableProperty.Create(nameof(IsPassword), typeof(bool), typeof(StringValidatableEntry), false, BindingMode.OneWay);

        public static readonly BindableProperty FloatingHintEnabledProperty =
         BindableProperty.Create(nameof(FloatingHintEnabled), typeof(bool), typeof(StringValidatableEntry), true, BindingMode.OneWay);

        /// <summary>
        /// IsRequired is a plain CLR property, not a bindable one, so its setter must raise
        /// OnPropertyChanged itself for bindings to see changes.
        /// </summary>
        private bool _isRequired;
        public bool IsRequired
        {
            get => _isRequired;
            set
            {
                _isRequired = value;
                OnPropertyChanged();
            }
        }

        public string Placeholder
        {
            get => this.GetValue<string>(PlaceholderProperty);
            set => SetValue(PlaceholderProperty, value);
        }

        public ValidatableObject<string> ValidationInput
        {
            get => this.GetValue<ValidatableObject<string>>(ValidationInputProperty);
            set => SetValue(ValidationInputProperty, value);
        }

        public Keyboard Keyboard
        {
            get => this.GetValue<Keyboard>(KeyboardProperty);
            set => SetValue(KeyboardProperty, value);
        }

        public Color TextColor
        {
            get => this.GetValue<Color>(TextColorProperty);
            set => SetValue(TextColorProperty, value);
        }

        public Color BorderColor
        {
            get => this.GetValue<Color>(BorderColorProperty);
            set => SetValue(BorderColorProperty, value);
        }

        public Color PlaceholderColor
        {
            get => this.GetValue<Color>(PlaceholderColorProperty);
            set => SetValue(PlaceholderColorProperty, value);
        }

        public bool IsPassword
        {
            get => this.GetValue<bool>(IsPasswordProperty);
            set => SetValue(IsPasswordProperty, value);
        }

        public bool FloatingHintEnabled
        {
            get => this.GetValue<bool>(FloatingHintEnabledProperty);
            set => SetValue(FloatingHintEnabledProperty, value);
        }

        /// <summary>
        /// The getter builds a new Command on every read. Each instance calls ValidateEntry.
        /// </summary>
        public ICommand ValidationCommand => new Command(ValidateEntry);

        public StringValidatableEntry()
        {
            InitializeComponent();
            // Only the inner content is rebound, so it sees this control's properties. The
            // ContentView keeps the binding context it inherits from its parent, and that context
            // supplies ValidationInput and the other bindings.
            Content.BindingContext = this;
        }

        private void ValidateEntry()
        {
            // Does nothing while no ValidationInput is bound.
            ValidationInput?.Validate(true);
        }

        /// <summary>
        /// Both change handlers run the same check, so the placeholder and the validation input can
        /// be set in either order. Whichever is set second sees both values.
        /// </summary>
        static void ValidationInputPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((bindable as StringValidatableEntry))?.UpdateIfRequired();
        }
        static void PlaceholderPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((bindable as StringValidatableEntry))?.UpdateIfRequired();
        }

        /// <summary>
        /// Example: with placeholder "Email" and a not-empty rule, the placeholder becomes "Email
        /// *".
        /// </summary>
        private void UpdateIfRequired()
        {
            // Reset first, so missing rules, a missing placeholder or one already ending in "*"
            // leave the field not required.
            IsRequired = false;
            // The trailing "*" check keeps the marker from being appended twice.
            if (ValidationInput?.Validations == null ||
                    Placeholder == null || Placeholder.EndsWith("*"))
                return;

            var hasRequiredRule = ValidationInput.Validations.Any(v => v is IsNotNullOrEmptyRule<string>);
            IsRequired = hasRequiredRule;
            if (IsRequired)
            {
                // Setting Placeholder raises PlaceholderPropertyChanged and runs this method
                // again. That inner call sees the trailing "*", sets IsRequired back to false and
                // returns.
                Placeholder += " *";
                // This line restores the true value that the re-entrant call cleared.
                IsRequired = true;
            }
        }
    }
}
