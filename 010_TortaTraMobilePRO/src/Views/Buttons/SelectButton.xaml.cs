/*
 * A reusable Xamarin.Forms view that exposes a command, its parameter, an icon and a text as
 * bindable properties. The constructor points the inner content's binding context at the view
 * itself, so inner controls can bind to these properties while the view's own BindingContext stays
 * with the hosting page.
 */
using System.Windows.Input;

using TortaTra.Mobile.PRO.Application.Models.UserInterface;
using TortaTra.Mobile.PRO.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TortaTra.Mobile.PRO.Views.Buttons
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectButton : ContentView
    {
        #region Constructors

        public SelectButton()
        {
            InitializeComponent();

            // Runs after InitializeComponent, which builds the content tree this binding context
            // is set on.
            Content.BindingContext = this;
        }

        #endregion

        #region Bindable Properties

        /// <summary>
        /// Defaults to no command. TwoWay mode also writes changes made on this view back to a
        /// bound source.
        /// </summary>
        public static readonly BindableProperty CommandProperty = BindableProperty.Create("Command", typeof(ICommand), typeof(SelectButton), default(ICommand), BindingMode.TwoWay);

        public ICommand Command
        {
            get => this.GetValue<ICommand>(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create("CommandParameter", typeof(object), typeof(SelectButton), null, BindingMode.TwoWay);

        public object CommandParameter
        {
            get => this.GetValue<object>(CommandParameterProperty);
            set => SetValue(CommandParameterProperty, value);
        }

        /// <summary>
        /// Without a binding or value, the icon is AppIcon.None.
        /// </summary>
        public static readonly BindableProperty IconProperty = BindableProperty.Create("Icon", typeof(AppIcon), typeof(SelectButton), AppIcon.None, BindingMode.TwoWay);

        public AppIcon Icon
        {
            get => this.GetValue<AppIcon>(IconProperty);
            set => SetValue(IconProperty, value);
        }

        /// <summary>
        /// Text defaults to null, so nothing is shown until it is set or bound.
        /// </summary>
        public static readonly BindableProperty TextProperty = BindableProperty.Create("Text", typeof(string), typeof(SelectButton), null, BindingMode.TwoWay);

        public string Text
        {
            get => this.GetValue<string>(TextProperty);
            set => SetValue(TextProperty, value);
        }

        #endregion
    }
}
