/*
 * Builds an icon-and-text control whose command, icon, text, colours and layout are exposed as
 * bindable properties, so pages can set or bind them. Each property is declared one-way and read
 * or written through the typed accessors below. The markup loaded by InitializeComponent reaches
 * these values because the constructor makes this control the binding context of its inner
 * content. Font size is the only value this class pushes to a child in code: a change callback
 * converts the named size into a numeric size on the text label.
 */
using System.Windows.Input;
using TortaTra.Mobile.PRO.Application.Models.Enums;
using TortaTra.Mobile.PRO.Application.Models.UserInterface;
using TortaTra.Mobile.PRO.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TortaTra.Mobile.PRO.Views.Buttons
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ImageTextButton : ContentView
    {
        /// <summary>
        /// With no default command, the control does nothing when invoked until a page sets or
        /// binds one. CommandParameter is the value handed to that command.
        /// </summary>
        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create("Command", typeof(ICommand), typeof(ImageTextButton), null, BindingMode.OneWay);

        public static readonly BindableProperty CommandParameterProperty =
            BindableProperty.Create("CommandParameter", typeof(object), typeof(ImageTextButton), null, BindingMode.OneWay);

        public static readonly BindableProperty IconProperty =
            BindableProperty.Create("Icon", typeof(AppIcon), typeof(ImageTextButton), AppIcon.None, BindingMode.OneWay);

        /// <summary>
        /// Defaults to an empty string rather than null, so anything bound to the text always
        /// receives a string.
        /// </summary>
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create("Text", typeof(string), typeof(ImageTextButton), string.Empty, BindingMode.OneWay);

        public static readonly BindableProperty FontAttributesProperty =
            BindableProperty.Create("FontAttributes", typeof(FontAttributes), typeof(ImageTextButton), FontAttributes.None, BindingMode.OneWay);

        /// <summary>
        /// The change callback is the only hook in this class that updates a child element
        /// directly. Every other property reaches the inner elements through bindings.
        /// </summary>
        public static readonly BindableProperty FontSizeProperty =
            BindableProperty.Create("FontSize", typeof(NamedSize), typeof(ImageTextButton), NamedSize.Small, BindingMode.OneWay, null, FontSizePropertyChanged);

        /// <summary>
        /// Borrows the default from Label, so an unset colour looks the same as a plain label's
        /// text.
        /// </summary>
        public static readonly BindableProperty TextColorProperty =
            BindableProperty.Create("TextColor", typeof(Color), typeof(ImageTextButton), Label.TextColorProperty.DefaultValue, BindingMode.OneWay);

        /// <summary>
        /// Borrows the default opacity of any visual element, so an unset value leaves the icon
        /// fully drawn.
        /// </summary>
        public static readonly BindableProperty IconOpacityProperty =
            BindableProperty.Create("IconOpacity", typeof(double), typeof(ImageTextButton), VisualElement.OpacityProperty.DefaultValue, BindingMode.OneWay);

        public static readonly BindableProperty ImageTextFlowProperty = 
            BindableProperty.Create("ImageTextFlow", typeof(ImageTextFlow), typeof(ImageTextButton), ImageTextFlow.IconOnLeft, BindingMode.OneWay);

        public static readonly BindableProperty FillColorProperty = 
            BindableProperty.Create("FillColor", typeof(Color), typeof(ImageTextButton), Color.White, BindingMode.OneWay);

        public static readonly BindableProperty IconTintColorProperty = 
            BindableProperty.Create("IconTintColor", typeof(Color), typeof(ImageTextButton), default(Color), BindingMode.OneWay);

        /// <summary>
        /// Holds a separate on/off flag, so a tint colour can be kept while tinting is switched
        /// off.
        /// </summary>
        public static readonly BindableProperty IconTintEnabledProperty = 
            BindableProperty.Create("IconTintEnabled", typeof(bool), typeof(ImageTextButton), false, BindingMode.OneWay);

        /// <summary>
        /// Unlike Text, this defaults to null, so an unset sub-text can be told apart from an empty
        /// one.
        /// </summary>
        public static readonly BindableProperty SubTextProperty =
            BindableProperty.Create("SubText", typeof(string), typeof(ImageTextButton), null, BindingMode.OneWay);

        public static readonly BindableProperty PaddingProperty =
            BindableProperty.Create("Padding", typeof(Thickness), typeof(SimpleButton), new Thickness(10), BindingMode.OneWay);

        public ICommand Command
        {
            get { return this.GetValue<ICommand>(CommandProperty); }
            set
            {
                SetValue(CommandProperty, value);
            }
        }

        public object CommandParameter
        {
            get { return this.GetValue<object>(CommandParameterProperty); }
            set
            {
                SetValue(CommandParameterProperty, value);
            }
        }

        public AppIcon Icon
        {
            get { return this.GetValue<AppIcon>(IconProperty); }
            set
            {
                SetValue(IconProperty, value);
            }
        }

        public string Text
        {
            get { return this.GetValue<string>(TextProperty); }
            set
            {
                SetValue(TextProperty, value);
            }
        }

        public FontAttributes FontAttributes
        {
            get { return this.GetValue<FontAttributes>(FontAttributesProperty); }
            set
            {
                SetValue(FontAttributesProperty, value);
            }
        }

        /// <summary>
        /// Holds a named size, not a number. The numeric value applied to the label is worked out
        /// per platform in UpdateFontSize.
        /// </summary>
        public NamedSize FontSize
        {
            get { return this.GetValue<NamedSize>(FontSizeProperty); }
            set
            {
                SetValue(FontSizeProperty, value);
            }
        }

        public Color TextColor
        {
            get { return this.GetValue<Color>(TextColorProperty); }
            set
            {
                SetValue(TextColorProperty, value);
            }
        }

        public double IconOpacity
        {
            get { return this.GetValue<double>(IconOpacityProperty); }
            set
            {
                SetValue(IconOpacityProperty, value);
            }
        }

        public ImageTextFlow ImageTextFlow
        {
            get { return this.GetValue<ImageTextFlow>(ImageTextFlowProperty); }
            set
            {
                SetValue(ImageTextFlowProperty, value);
            }
        }

        public Color FillColor
        {
            get { return this.GetValue<Color>(FillColorProperty); }
            set
            {
                SetValue(FillColorProperty, value);
            }
        }

        public Color IconTintColor
        {
            get { return this.GetValue<Color>(IconTintColorProperty); }
            set
            {
                SetValue(IconTintColorProperty, value);
            }
        }

        public bool IconTintEnabled
        {
            get { return this.GetValue<bool>(IconTintEnabledProperty); }
            set
            {
                SetValue(IconTintEnabledProperty, value);
            }
        }

        public string SubText
        {
            get { return this.GetValue<string>(SubTextProperty); }
            set
            {
                SetValue(SubTextProperty, value);
            }
        }

        public Thickness Padding
        {
            get { return this.GetValue<Thickness>(PaddingProperty); }
            set
            {
                SetValue(PaddingProperty, value);
            }
        }

        public ImageTextButton()
        {
            InitializeComponent();
            // This must follow InitializeComponent, since the content exists only after it runs.
            // Only the inner content gets this control as its context. The control itself keeps
            // the context inherited from its parent, so bindings a page places on it still resolve
            // against the page's data.
            Content.BindingContext = this;
        }

        /// <summary>
        /// Runs only when the stored value actually changes. If FontSize is never set, or is set to
        /// Small (equal to the default), the label's own size stays untouched. The cast guards
        /// against any other bindable object being passed in.
        /// </summary>
        private static void FontSizePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as ImageTextButton)?.UpdateFontSize();
        }

        private void UpdateFontSize()
        {
            // Device.GetNamedSize turns the enum into a point size for the current platform, sized
            // as it would be for a Label. For example, Small becomes whatever number the running
            // platform uses for small label text.
            ButtonTextLabel.FontSize = Device.GetNamedSize(FontSize, typeof(Label));
        }
    }
}
