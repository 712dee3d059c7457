/*
 * A reusable Xamarin.Forms view that shows a caption next to a value and, depending on a bindable
 * value type, can send that value to a map page, a web browser, an email composer or a phone call.
 * Bindable properties hold the texts, styling and value type, and the XAML content binds back to
 * this control itself. Change callbacks on ValueText and ValueType raise notifications for the two
 * computed flags so that bindings on them re-evaluate. A tap runs TappedCommand, which calls
 * OpenExternalApplicationForTypeAsync to dispatch on ValueType to the navigation or device service
 * resolved in the constructor.
 */
using TortaTra.Mobile.PRO.Application.Interfaces.Device;
using TortaTra.Mobile.PRO.Core.Enums;
using TortaTra.Mobile.PRO.DependencyResolution;
using TortaTra.Mobile.PRO.Extensions;
using TortaTra.Mobile.PRO.NavigationParameters;
using TortaTra.Mobile.PRO.Services;
using TortaTra.Mobile.PRO.ViewModels.Map;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TortaTra.Mobile.PRO.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LabeledValue : ContentView
    {
        /// <summary>
        /// Used only for the Location case, to open the map page; resolved in the constructor
        /// rather than passed in.
        /// </summary>
        private readonly INavigationService _navigationService;

        private readonly IDeviceService _deviceService;

        /// <summary>
        /// Has no change callback because no computed property reads LabelText.
        /// </summary>
        public static readonly BindableProperty LabelTextProperty = BindableProperty.Create(nameof(LabelText),
                                                typeof(string),
                                                typeof(LabeledValue),
                                                string.Empty,
                                                BindingMode.OneWay);


        /// <summary>
        /// ValueTextChanged is attached because both CanOpenValueForType and
        /// ValueIsLocationAndNotEmpty read ValueText.
        /// </summary>
        public static readonly BindableProperty ValueTextProperty = BindableProperty.Create(nameof(ValueText),
                                                typeof(string),
                                                typeof(LabeledValue),
                                                string.Empty,
                                                BindingMode.OneWay,
                                                propertyChanged: ValueTextChanged);

        /// <summary>
        /// The Default type makes the value non-actionable, so a plain LabeledValue does nothing on
        /// tap until a type is bound.
        /// </summary>
        public static readonly BindableProperty ValueTypeProperty = BindableProperty.Create(nameof(ValueType),
                                                typeof(TextValueType),
                                                typeof(LabeledValue),
                                                TextValueType.Default,
                                                BindingMode.OneWay,
                                                propertyChanged: ValueTypeChanged);

        public static readonly BindableProperty LabelFontAttributesProperty = BindableProperty.Create(nameof(LabelFontAttributes),
                                                typeof(Xamarin.Forms.FontAttributes),
                                                typeof(LabeledValue),
                                                FontAttributes.None,
                                                BindingMode.OneWay);

        public static readonly BindableProperty ValueFontAttributesProperty = BindableProperty.Create(nameof(ValueFontAttributes),
                                                typeof(Xamarin.Forms.FontAttributes),
                                                typeof(LabeledValue),
                                                FontAttributes.None,
                                                BindingMode.OneWay);

        public static readonly BindableProperty LabelTextColorProperty = BindableProperty.Create(nameof(LabelTextColor),
                                                typeof(Xamarin.Forms.Color),
                                                typeof(LabeledValue),
                                                Xamarin.Forms.Color.Black,
                                                BindingMode.OneWay);

        public static readonly BindableProperty ValueTextColorProperty = BindableProperty.Create(nameof(ValueTextColor),
                                                typeof(Xamarin.Forms.Color),
                                                typeof(LabeledValue),
                                                Xamarin.Forms.Color.Black,
                                                BindingMode.OneWay);

        /// <summary>
        /// The default Thickness(0, 15) means 0 left and right and 15 top and bottom.
        /// </summary>
        public static readonly BindableProperty PaddingProperty = BindableProperty.Create(nameof(Padding),
                                                typeof(Xamarin.Forms.Thickness),
                                                typeof(LabeledValue),
                                                new Thickness(0, 15),
                                                BindingMode.OneWay);

        /// <summary>
        /// Computed on each read, not stored. Bindings learn of changes only through the
        /// notifications raised in ValueTextChanged and ValueTypeChanged. For example, a value of "
        /// " with type Email gives false because the text is blank.
        /// </summary>
        public bool CanOpenValueForType
        {
            get
            {
                return !string.IsNullOrWhiteSpace(ValueText) && ValueType != TextValueType.Default;
            }
        }

        public string LabelText
        {
            get { return this.GetValue<string>(LabelTextProperty); }
            set { SetValue(LabelTextProperty, value); }
        }

        public string ValueText
        {
            get { return this.GetValue<string>(ValueTextProperty); }
            set { SetValue(ValueTextProperty, value); }
        }

        public TextValueType ValueType
        {
            get { return this.GetValue<TextValueType>(ValueTypeProperty); }
            set { SetValue(ValueTypeProperty, value); }
        }

        public FontAttributes LabelFontAttributes
        {
            get { return this.GetValue<Xamarin.Forms.FontAttributes>(LabelFontAttributesProperty); }
            set { SetValue(LabelFontAttributesProperty, value); }
        }

        public FontAttributes ValueFontAttributes
        {
            get { return this.GetValue<Xamarin.Forms.FontAttributes>(ValueFontAttributesProperty); }
            set { this.SetValue(ValueFontAttributesProperty, value); }
        }

        public Xamarin.Forms.Color LabelTextColor
        {
            get { return this.GetValue<Xamarin.Forms.Color>(LabelTextColorProperty); }
            set { this.SetValue(LabelTextColorProperty, value); }
        }

        public Xamarin.Forms.Color ValueTextColor
        {
            get { return this.GetValue<Xamarin.Forms.Color>(ValueTextColorProperty); }
            set { this.SetValue(ValueTextColorProperty, value); }
        }

        public Xamarin.Forms.Thickness Padding
        {
            get { return this.GetValue<Xamarin.Forms.Thickness>(PaddingProperty); }
            set { this.SetValue(PaddingProperty, value); }
        }

        /// <summary>
        /// The expression body builds a new Command on every read. It has no CanExecute, so a tap
        /// always runs, and the guards live in OpenExternalApplicationForTypeAsync.
        /// </summary>
        public Command TappedCommand => new Command(async () =>  await OpenExternalApplicationForTypeAsync());

        /// <summary>
        /// True only for non-blank text with type Location. For example, "Main St" typed as Url
        /// gives false. Like CanOpenValueForType, it is refreshed by the change callbacks.
        /// </summary>
        public bool ValueIsLocationAndNotEmpty
        {
            get
            {
                return !String.IsNullOrWhiteSpace(ValueText) && ValueType == TextValueType.Location;
            }
        }

        public LabeledValue()
        {
            InitializeComponent();

            // Only the inner content binds to this control, while the control's own BindingContext
            // is still inherited from its parent. That lets a page bind LabelText or ValueText to
            // its view model while the XAML inside reads those properties from here.
            this.Content.BindingContext = this;

            // Both services come from the container at construction time, so each instance gets
            // them before any tap can reach the Navigate methods.
            _navigationService = DependencyResolver.Resolve<INavigationService>();
            _deviceService = DependencyResolver.Resolve<IDeviceService>();
        }

        /// <summary>
        /// Returns at once for null, empty or whitespace text. Default and any unlisted enum value
        /// also fall through without action. Only the Location branch is awaited; the other
        /// branches call the device service synchronously.
        /// </summary>
        public async Task OpenExternalApplicationForTypeAsync()
        {
            if (string.IsNullOrWhiteSpace(ValueText))
                return;

            switch (ValueType)
            {
                case TextValueType.Default:
                    break;
                case TextValueType.Email:
                    NavigateToEmailApp(ValueText);
                    break;
                case TextValueType.Location:
                    await NavigateToMapPageAsync(ValueText);
                    break;
                case TextValueType.Url:
                    NavigateToWebBrowser(ValueText);
                    break;
                case TextValueType.PhoneNumber:
                    NavigateToPhoneCall(ValueText);
                    break;
                default:
                    break;
            }
        }

        private async Task NavigateToMapPageAsync(string address)
        {
            // The raw value text is passed as the address to geocode. No parsing happens here, so
            // the map view model gets exactly what was bound.
            MapParameter param = new MapParameter { AddressToGeocode = address };
            await _navigationService.NavigateToAsync<MapViewModel, MapParameter>(param);
        }

        /// <summary>
        /// The Url, Email and phone helpers pass the value on unchanged, so any formatting or
        /// checking is left to the device service.
        /// </summary>
        private void NavigateToWebBrowser(string url)
        {
            _deviceService.OpenUrl(url);
        }

        private void NavigateToEmailApp(string email)
        {
            _deviceService.NavigateToSendEmail(email);
        }

        private void NavigateToPhoneCall(string phoneNumber)
        {
            _deviceService.NavigateToCallPhoneNumber(phoneNumber);
        }

        private static void ValueTypeChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // The 'as' cast and the 'is' pattern below test the same thing. If the sender is not a
            // LabeledValue, neither notification is raised.
            LabeledValue labeledValue = bindable as LabeledValue;

            if (bindable is LabeledValue labeledValue2)
            {
                // Both computed flags depend on ValueType, so each is notified after the type
                // changes.
                labeledValue2.OnPropertyChanged(nameof(CanOpenValueForType));
            }

            if (labeledValue == null) return;

            labeledValue.OnPropertyChanged(nameof(ValueIsLocationAndNotEmpty));
        }

        private static void ValueTextChanged(BindableObject bindable, object oldValue, object newValue)
        {
            LabeledValue labeledValue = bindable as LabeledValue;

            if (bindable is LabeledValue labeledValue2)
            {
                // Both flags also depend on ValueText. Without these notifications, a view bound
                // to them would keep the result from before the text changed.
                labeledValue2.OnPropertyChanged(nameof(CanOpenValueForType));
            }

            if (labeledValue == null) return;

            labeledValue.OnPropertyChanged(nameof(ValueIsLocationAndNotEmpty));
        }
    }
}
