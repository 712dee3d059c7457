/*
 * Defines a reusable button-like view whose XAML content binds to the control's own bindable
 * properties: command and parameter, text, font, colors, alignment and padding. Callers set or
 * bind these properties on the control. The constructor makes the control the binding context of
 * its inner content, so that content reads the values straight from the control. Every property
 * defaults to two-way binding mode, and the class holds no logic beyond storing the values.
 */
using System.Windows.Input;

using TortaTra.Mobile.PRO.Extensions;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TortaTra.Mobile.PRO.Views.Buttons
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SimpleButton : ContentView
    {
        #region Properties

        /// <summary>
        /// The default is null, so there is no command until one is set or bound.
        /// </summary>
        public static readonly BindableProperty CommandProperty = BindableProperty.Create("Command",
            typeof(ICommand),
            typeof(SimpleButton),
            null,
            defaultBindingMode: BindingMode.TwoWay);

        public ICommand Command
        {
            // This reads through the project's typed GetValue extension instead of casting the
            // result of GetValue.
            get => this.GetValue<ICommand>(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        /// <summary>
        /// The fifth positional argument here is the default binding mode, which gives the same
        /// two-way mode the other properties set by name.
        /// </summary>
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create("CommandParameter", typeof(object), typeof(SimpleButton), null, BindingMode.TwoWay);

        public object CommandParameter
        {
            get => this.GetValue<object>(CommandParameterProperty);
            set => SetValue(CommandParameterProperty, value);
        }

        public static readonly BindableProperty TextProperty = BindableProperty.Create("Text", typeof(string), typeof(SimpleButton), string.Empty, defaultBindingMode: BindingMode.TwoWay);

        public string Text
        {
            get => this.GetValue<string>(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public static readonly BindableProperty FontAttributesProperty = BindableProperty.Create("FontAttributes", typeof(FontAttributes), typeof(SimpleButton), FontAttributes.None, defaultBindingMode: BindingMode.TwoWay);

        public FontAttributes FontAttributes
        {
            get => this.GetValue<FontAttributes>(FontAttributesProperty);
            set => SetValue(FontAttributesProperty, value);
        }

        /// <summary>
        /// The default is taken from Button's own FontSize default, so an unset SimpleButton uses
        /// the same size as a stock button.
        /// </summary>
        public static readonly BindableProperty FontSizeProperty = BindableProperty.Create("FontSize",
            typeof(double),
            typeof(SimpleButton),
            Button.FontSizeProperty.DefaultValue,
            defaultBindingMode: BindingMode.TwoWay);
        public double FontSize
        {
            get => this.GetValue<double>(FontSizeProperty);
            set => SetValue(FontSizeProperty, value);
        }

        /// <summary>
        /// The default is taken from Label's TextColor default, which fits content that renders its
        /// text with a label.
        /// </summary>
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create("TextColor",
            typeof(Color),
            typeof(SimpleButton),
            Label.TextColorProperty.DefaultValue,
            defaultBindingMode: BindingMode.TwoWay);

        public Color TextColor
        {
            get => this.GetValue<Color>(TextColorProperty);
            set => SetValue(TextColorProperty, value);
        }

        /// <summary>
        /// Fill defaults to white and is independent of TextColor.
        /// </summary>
        public static readonly BindableProperty FillColorProperty = BindableProperty.Create("FillColor",
            typeof(Color),
            typeof(SimpleButton),
            Color.White,
            defaultBindingMode: BindingMode.TwoWay);

        public Color FillColor
        {
            get => this.GetValue<Color>(FillColorProperty);
            set => SetValue(FillColorProperty, value);
        }

        public static readonly BindableProperty HorizontalContentAlignmentProperty = BindableProperty.Create("HorizontalContentAlignment",
            typeof(TextAlignment),
            typeof(SimpleButton),
            TextAlignment.Center,
            defaultBindingMode: BindingMode.TwoWay);

        public TextAlignment HorizontalContentAlignment
        {
            get => this.GetValue<TextAlignment>(HorizontalContentAlignmentProperty);
            set => SetValue(HorizontalContentAlignmentProperty, value);
        }

        /// <summary>
        /// Padding defaults to 15 on all four sides.
        /// </summary>
        public static readonly BindableProperty PaddingProperty = BindableProperty.Create("Padding",
            typeof(Thickness),
            typeof(SimpleButton),
            new Thickness(15),
            defaultBindingMode: BindingMode.TwoWay);

        public Thickness Padding
        {
            get => this.GetValue<Thickness>(PaddingProperty);
            set => SetValue(PaddingProperty, value);
        }


        #endregion

        /// <summary>
        /// InitializeComponent must run first because it builds Content. Setting BindingContext
        /// before that would hit a null Content. Setting it on Content instead of on this keeps the
        /// control's own BindingContext inherited from its parent, so outer bindings on Text or
        /// Command still resolve against the page's context.
        /// </summary>
        public SimpleButton()
        {
            InitializeComponent();
            Content.BindingContext = this;
        }
    }
}
