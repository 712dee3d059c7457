/*
 * Wraps a web view in a reusable control that exposes a bindable Source and navigation toggle,
 * tracks whether a page is loading, and offers back and forward commands. The web view's
 * Navigating and Navigated events flip the loading flag, and the commands step through its
 * history.
 */
using TortaTra.Mobile.PRO.Application.Models;
using TortaTra.Mobile.PRO.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TortaTra.Mobile.PRO.Views.Web
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ExtendedWebView : ContentView
    {
        private bool _isLoading;
        #region BINDABLE PROPERTIES

        public static readonly BindableProperty SourceProperty = BindableProperty.Create("Source", typeof(WebViewSource), typeof(ExtendedWebView));
        public WebViewSource Source { get => this.GetValue<WebViewSource>(SourceProperty); set => SetValue(SourceProperty, value); }


        /// <summary>
        /// Defaults to true when no value is set.
        /// </summary>
        public static readonly BindableProperty DisplayNavigationProperty = BindableProperty.Create("DisplayNavigation", typeof(bool), typeof(ExtendedWebView), true);
        public bool DisplayNavigation { get => this.GetValue<bool>(DisplayNavigationProperty); set => SetValue(DisplayNavigationProperty, value); }

        /// <summary>
        /// IsLoading is not a bindable property, so it raises PropertyChanged itself for bindings
        /// to notice changes.
        /// </summary>
        public bool IsLoading
        {
            get
            {
                return _isLoading;
            }
            set
            {
                _isLoading = value;
                OnPropertyChanged();
            }
        }

        #endregion

        #region COMMANDS

        public System.Windows.Input.ICommand BackCommand { get; set; }
        public System.Windows.Input.ICommand ForwardCommand { get; set; }

        #endregion


        public ExtendedWebView()
        {
            InitializeComponent();
            BackCommand = new Command(this.GoBack);
            ForwardCommand = new Command(this.GoForward);
            // Setting this on Content rather than on the control lets inner elements bind to these
            // properties while the control's own BindingContext stays with the page that binds
            // Source.
            Content.BindingContext = this;
        }

        void WebViewElement_Navigating(object sender, WebNavigatingEventArgs e)
        {
            IsLoading = true;
        }

        void WebViewElement_Navigated(object sender, WebNavigatedEventArgs e)
        {
            IsLoading = false;
        }

        /// <summary>
        /// Does nothing when there is no history to go back to.
        /// </summary>
        void GoBack()
        {
            if (WebViewElement.CanGoBack)
            {
                WebViewElement.GoBack();
            }
        }

        void GoForward()
        {
            if (WebViewElement.CanGoForward)
            {
                WebViewElement.GoForward();
            }
        }

    }
}
