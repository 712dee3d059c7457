using System.Collections.Generic;
using TortaTra.Mobile.PRO.Extensions;
using TortaTra.Mobile.PRO.Pages.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TortaTra.Mobile.PRO.Pages.Initial
{
    /// <summary>
    /// The app's main page: one bottom tab for each page the view model builds, showing the tab it
    /// selects.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainPage : BottomTabbedPage
    {
        public static readonly BindableProperty PagesProperty = BindableProperty.Create(
            nameof(Pages),
            typeof(IList<Page>),
            typeof(MainPage),
            propertyChanged: PagesPropertyChanged);

        public IList<Page> Pages
        {
            get => this.GetValue<IList<Page>>(PagesProperty);
            set => SetValue(PagesProperty, value);
        }

        /// <summary>
        /// Null keeps the tab that is shown.
        /// </summary>
        public static readonly BindableProperty SelectedPageIndexProperty = BindableProperty.Create(
            nameof(SelectedPageIndex),
            typeof(int?),
            typeof(MainPage),
            propertyChanged: SelectedPageIndexPropertyChanged);

        public int? SelectedPageIndex
        {
            get => this.GetValue<int?>(SelectedPageIndexProperty);
            set => SetValue(SelectedPageIndexProperty, value);
        }

        public MainPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The view model sets an empty list and then fills it, so the tabs are taken from it on
        /// the main thread once that is done.
        /// </summary>
        private static void PagesPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var mainPage = (MainPage)bindable;
            Device.BeginInvokeOnMainThread(mainPage.ShowPages);
        }

        private static void SelectedPageIndexPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((MainPage)bindable).SelectPage();
        }

        private void ShowPages()
        {
            if (Pages == null)
            {
                return;
            }

            foreach (var page in Pages)
            {
                Children.Add(page);
            }

            // The index may have been set before the tabs existed.
            SelectPage();
        }

        private void SelectPage()
        {
            if (SelectedPageIndex is int index && index >= 0 && index < Children.Count)
            {
                CurrentPage = Children[index];
            }
        }
    }
}
