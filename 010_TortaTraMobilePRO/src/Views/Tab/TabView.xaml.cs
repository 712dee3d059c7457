/*
 * Shows a set of page views in a carousel with a segmented header bar and keeps the two positions
 * in step. When PageViews changes to a different sequence of page types, the header titles are
 * rebuilt, the first page is initialized, and the pages reach the carousel after a one-second
 * delay during which IsBusy is true. A carousel move updates the bar and initializes the page now
 * shown. A tab change moves the carousel. Initializing a page gives it this view as parent if it
 * has none, then raises its OnAppearing after a short delay.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using TortaTra.Mobile.PRO.Application.Models.Enums;
using TortaTra.Mobile.PRO.Extensions;
using TortaTra.Mobile.PRO.Views.Base;
using TortaTra.Mobile.PRO.Application.Models.Events;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using TortaTra.Mobile.PRO.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Command = Xamarin.Forms.Command;

namespace TortaTra.Mobile.PRO.Views.Tab
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TabView : ContentView
    {
        public static readonly BindableProperty PageViewsProperty = BindableProperty.Create(nameof(PageViews),
            typeof(IEnumerable<PageView>), typeof(TabView), default(IEnumerable<PageView>),
            propertyChanged: PageViewsPropertyChanged);

        public IEnumerable<PageView> PageViews
        {
            get => this.GetValue<IEnumerable<PageView>>(PageViewsProperty);
            set => SetValue(PageViewsProperty, value);
        }

        public static readonly BindableProperty TabModeProperty = BindableProperty.Create(nameof(TabMode), typeof(TabMode),
            typeof(TabView), default(TabMode));

        public TabMode TabMode
        {
            get => this.GetValue<TabMode>(TabModeProperty);
            set => SetValue(TabModeProperty, value);
        }

        /// <summary>
        /// _currentCarouselPosition holds the last carousel position a page was initialized for, so
        /// PositionSelected can skip repeats.
        /// </summary>
        private int _currentCarouselPosition = 0,
            _currentSegmentedBarViewPosition = 0;

        private const int DefaultPageIndex = 0;
        private ObservableCollection<string> _pageHeaders;

        public ObservableCollection<string> PageHeaders
        {
            get => _pageHeaders;
            set
            {
                _pageHeaders = value;
                OnPropertyChanged(nameof(PageHeaders));
            }
        }
        private bool _isBusy;
        public bool IsBusy
        {
            get => _isBusy;
            set
            {
                _isBusy = value;
                OnPropertyChanged(nameof(IsBusy));
            }
        }

        /// <summary>
        /// The getter builds a new Command each time it is read.
        /// </summary>
        public ICommand TabChangedCommand => new Command<int>(TabChanged);

        public ICommand PositionSelectedCommand => new Command(PositionSelected);

        public TabView()
        {
            InitializeComponent();
            // Binds the inner content to this view so its XAML can reach PageHeaders, IsBusy and
            // the commands instead of inheriting the outer binding context.
            Content.BindingContext = this;
        }

        private static void PageViewsPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Replacing the pages with a sequence of the same page types in the same order keeps
            // the current carousel as it is.
            if(PageViewCollectionsAreEqual(oldValue as IEnumerable<PageView>, newValue as IEnumerable<PageView>))
            {
                return;
            }
            (bindable as TabView)?.LoadPageViews();
        }

        private async void LoadPageViews()
        {
            // Execution goes on after clearing the headers: PageHeaders becomes empty and
            // InitializePage receives null, which only waits.
            if (PageViews == null || !PageViews.Any())
            {
                segmentedBarView.TabHeaders = new List<string>();
            }

            PageHeaders = new ObservableCollection<string>(PageViews?.Select(p => p.PageTitle) ?? Enumerable.Empty<string>());
            IsBusy = true;
            
            InitializePage(PageViews?.FirstOrDefault());
            // IsBusy stays true during this pause, and the carousel gets its items only
            // afterwards.
            await Task.Delay(1000);

            carouselPages.ItemsSource = PageViews;
            IsBusy = false;
        }

        private void CarouselPages_PositionSelected(object sender, PositionSelectedEventArgs e)
        {
            // Records the event's new value, but the bar and the page to initialize follow the
            // carousel's own Position.
            _currentCarouselPosition = e.NewValue;
            segmentedBarView.Position = carouselPages.Position;
            InitializePage(carouselPages.Position);
        }

        private void PositionSelected()
        {
            // Stops OnAppearing from being raised again for a page that is already shown.
            if (carouselPages.Position == _currentCarouselPosition)
            {
                return;
            }

            _currentCarouselPosition = carouselPages.Position;
            segmentedBarView.Position = carouselPages.Position;
            InitializePage(carouselPages.Position);
        }

        private void TabChanged(int position)
        {
            carouselPages.Position = position;
            _currentSegmentedBarViewPosition = position;
        }

        private void InitializePage(int index)
        {
            // An index past the end is ignored, for example index 3 with three pages.
            if (PageViews.Count() <= index)
            {
                return;
            }

            var page = PageViews.ElementAt(index);
            InitializePage(page);
        }

        private async void InitializePage(PageView page)
        {
            // A page that already has a parent keeps it.
            if (page != null && page.Parent == null)
            {
                page.Parent = this;
            }

            // As an async void method, callers do not wait for this delay or for OnAppearing.
            await Task.Delay(10);
            page?.OnAppearing(this, EventArgs.Empty);
        }

        /// <summary>
        /// Compares the two sequences by count and by runtime type at each position, not by
        /// instance. For example, [A, B] against a new [A, B] is equal, but [A, B] against [B, A]
        /// is not.
        /// </summary>
        private static bool PageViewCollectionsAreEqual(IEnumerable<PageView> firstPageViews, IEnumerable<PageView> secondPageViews)
        {
            if ((firstPageViews == null && secondPageViews != null) ||
                (firstPageViews != null && secondPageViews == null))
            {
                return false;
            }
            
            if (firstPageViews.Count() != secondPageViews.Count())
            {
                return false;
            }

            var size = firstPageViews.Count();
            for (int position = 0; position < size; position++)
            {
                if(firstPageViews.ElementAt(position).GetType() != secondPageViews.ElementAt(position).GetType())
                {
                    return false;
                }
            }

            return true;
        }
    }
}
