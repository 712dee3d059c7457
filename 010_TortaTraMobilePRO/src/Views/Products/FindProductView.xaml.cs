/*
 * Exposes a reusable content view with two commands and a subtitle as bindable properties. Its
 * inner content binds to the view itself, so the XAML can bind to these properties.
 */
using TortaTra.Mobile.PRO.Extensions;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TortaTra.Mobile.PRO.Views.Products {

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FindProductView : ContentView {

        #region bindable properties
        /// <summary>
        /// The default is null, so the inner XAML has no command to invoke until a parent binds
        /// one.
        /// </summary>
        public static readonly BindableProperty ScanSelectedCommandProperty = BindableProperty.Create(nameof(ScanSelectedCommand), typeof(ICommand), typeof(FindProductView), null, BindingMode.OneWay, null, null, null);
        public ICommand ScanSelectedCommand {
            get => this.GetValue<ICommand>(ScanSelectedCommandProperty);
            set => SetValue(ScanSelectedCommandProperty, value);
        }

        public static readonly BindableProperty SearchSelectedCommandProperty = BindableProperty.Create(nameof(SearchSelectedCommand), typeof(ICommand), typeof(FindProductView), null, BindingMode.OneWay, null, null, null);
        public ICommand SearchSelectedCommand {
            get => this.GetValue<ICommand>(SearchSelectedCommandProperty);
            set => SetValue(SearchSelectedCommandProperty, value);
        }

        /// <summary>
        /// The default is an empty string rather than null, so the subtitle starts out with no
        /// text.
        /// </summary>
        public static readonly BindableProperty SubTitleTextProperty = BindableProperty.Create(nameof(SubTitleText), typeof(string), typeof(FindProductView), string.Empty, BindingMode.OneWay, null, null, null);
        public string SubTitleText {
            get => this.GetValue<string>(SubTitleTextProperty);
            set => SetValue(SubTitleTextProperty, value);
        }

        #endregion

        public FindProductView() {
            InitializeComponent();
            // Must follow InitializeComponent, which creates Content. Only Content is rebound, so
            // the view's own BindingContext still inherits from its parent, and bindings set on
            // these properties from outside resolve there.
            this.Content.BindingContext = this;
        }

    }
}
