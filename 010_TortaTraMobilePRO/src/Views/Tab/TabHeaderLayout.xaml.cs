/*
 * A StackLayout for one tab header that exposes bindable header text, text color, indicator color
 * and a tap command, plus a Guid made per instance. The constructor sets the binding context to
 * the control itself, so bindings without an explicit source inside it resolve against these
 * properties.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XamEffects;
using TortaTra.Mobile.PRO.Extensions;

namespace TortaTra.Mobile.PRO.Views.Tab
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TabHeaderLayout : StackLayout
    {
        /// <summary>
        /// Defaults to null and binds two-way by default, so a binding on Header writes changes
        /// back to its source.
        /// </summary>
        public static readonly BindableProperty HeaderProperty = BindableProperty.Create(
                "Header",
                typeof(string),
                typeof(TabHeaderLayout),
                null,
                BindingMode.TwoWay);

        public string Header
        {
            get { return this.GetValue<string>(HeaderProperty); }
            set { SetValue(HeaderProperty, value); }
        }

        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(
                "TextColor",
                typeof(Color),
                typeof(TabHeaderLayout),
                Color.DarkGray,
                BindingMode.TwoWay);

        public Color TextColor
        {
            get { return this.GetValue<Color>(TextColorProperty); }
            set { SetValue(TextColorProperty, value); }
        }

        /// <summary>
        /// Transparent by default, so anything drawn with this color stays invisible until one is
        /// assigned.
        /// </summary>
        public static readonly BindableProperty IndicatorColorProperty = BindableProperty.Create(
                "IndicatorColor",
                typeof(Color),
                typeof(TabHeaderLayout),
                Color.Transparent,
                BindingMode.TwoWay);

        public Color IndicatorColor
        {
            get { return this.GetValue<Color>(IndicatorColorProperty); }
            set { SetValue(IndicatorColorProperty, value); }
        }

        /// <summary>
        /// A plain CLR property, not bindable; the constructor sets it once per instance.
        /// </summary>
        public Guid HeaderId { get; set; }

        public static readonly BindableProperty TappedCommandProperty = BindableProperty.Create(
                "TappedCommand",
                typeof(ICommand),
                typeof(TabHeaderLayout),
                null,
                BindingMode.TwoWay);

        public ICommand TappedCommand
        {
            get { return this.GetValue<ICommand>(TappedCommandProperty); }
            set { SetValue(TappedCommandProperty, value); }
        }

        public TabHeaderLayout()
        {

            InitializeComponent();
            // This replaces any binding context inherited from the parent with the control itself.
            BindingContext = this;
            // Each header gets a fresh Guid, so two headers with the same text still differ.
            HeaderId = Guid.NewGuid();
        }
    }
}
