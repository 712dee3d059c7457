/*
 * Wraps a date picker in a reusable view whose color, date range, display format, selected date
 * and validation command are bindable properties. The constructor binds the inner content to the
 * view itself, and a tap command moves focus to the picker.
 */
using System;
using System.Windows.Input;
using TortaTra.Mobile.PRO.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TortaTra.Mobile.PRO.Views.DatePickers
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ImageDatePicker : ContentView
    {
        #region Properties

        public static readonly BindableProperty TextColorProperty =
            BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(ImageDatePicker), Color.Default);
        public Color TextColor
        {
            get => this.GetValue<Color>(TextColorProperty);
            set => SetValue(TextColorProperty, value);
        }

        /// <summary>
        /// With MinValue and MaxValue as defaults the range is open until set, and nothing here
        /// keeps Date inside it.
        /// </summary>
        public static readonly BindableProperty MinimumDateProperty =
            BindableProperty.Create(nameof(MinimumDate), typeof(DateTime), typeof(ImageDatePicker), DateTime.MinValue);
        public DateTime MinimumDate
        {
            get => this.GetValue<DateTime>(MinimumDateProperty);
            set => SetValue(MinimumDateProperty, value);
        }

        public static readonly BindableProperty MaximumDateProperty =
            BindableProperty.Create(nameof(MaximumDate), typeof(DateTime), typeof(ImageDatePicker), DateTime.MaxValue);
        public DateTime MaximumDate
        {
            get => this.GetValue<DateTime>(MaximumDateProperty);
            set => SetValue(MaximumDateProperty, value);
        }

        /// <summary>
        /// The default pattern shows 5 March 2024 as "05-03-2024".
        /// </summary>
        public static readonly BindableProperty FormatProperty =
            BindableProperty.Create(nameof(Format), typeof(string), typeof(ImageDatePicker), "dd-MM-yyyy");
        public string Format
        {
            get => this.GetValue<string>(FormatProperty);
            set => SetValue(FormatProperty, value);
        }
        
        /// <summary>
        /// DateTime.Now is read once, when this static field initializes, so every instance
        /// defaults to that same moment.
        /// </summary>
        public static readonly BindableProperty DateProperty =
            BindableProperty.Create(nameof(Date), typeof(DateTime), typeof(ImageDatePicker), DateTime.Now);
        public DateTime Date
        {
            get => this.GetValue<DateTime>(DateProperty);
            set => SetValue(DateProperty, value);
        }

        /// <summary>
        /// Only stored here; this class never executes it.
        /// </summary>
        public static readonly BindableProperty ValidationCommandProperty =
            BindableProperty.Create(nameof(ValidationCommand), typeof(ICommand), typeof(ImageDatePicker), null);
        public ICommand ValidationCommand
        {
            get => this.GetValue<ICommand>(ValidationCommandProperty);
            set => SetValue(ValidationCommandProperty, value);
        }

        /// <summary>
        /// Each read builds a new Command.
        /// </summary>
        public ICommand TappedCommand => new Command(OnTapGesture);

        private void OnTapGesture()
        {
            DatePicker.Focus();
        }

        #endregion

        #region Methods

        public ImageDatePicker()
        {
            InitializeComponent();
            // Setting this on Content rather than on the view leaves the view's own BindingContext
            // inherited, so outer bindings on its properties still resolve against the page's
            // model.
            Content.BindingContext = this;
        }

        #endregion
    }
}
