/*
 * Shows a row of tab headers built from the TabHeaders strings and highlights the one at Position.
 * Assigning TabHeaders rebuilds the row: RefreshTabMode first builds the container for the current
 * TabMode, which is an equal-width Grid for Adjustable or a horizontal StackLayout inside a scroll
 * view for Scrollable. Each string then becomes a TabHeaderLayout that is added both to that
 * container and to _tabHeaderLayouts, whose index is the tab's position. A tap or any change of
 * Position goes through RefreshSelectedItem to restyle the old and new headers, and a tap also
 * runs TabChangedCommand with the new position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using TortaTra.Mobile.PRO.Application.Models.Enums;
using TortaTra.Mobile.PRO.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TortaTra.Mobile.PRO.Views.Tab
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SegmentedBarView : ContentView
    {
        #region Variables

        #region Private

        /// <summary>
        /// Holds the headers in Adjustable mode, with one star-width column per tab; RefreshTabMode
        /// sets it to null when it builds the Scrollable container.
        /// </summary>
        private Grid _fixedGridLayout;
        /// <summary>
        /// Holds the headers in Scrollable mode inside _tabContainerScrollView; RefreshTabMode sets
        /// it to null when it builds the Adjustable grid.
        /// </summary>
        private StackLayout _scrollableStackLayout;
        /// <summary>
        /// Created only when RefreshTabMode builds the Scrollable container; SelectElement scrolls
        /// it to center the selected header.
        /// </summary>
        private ScrollViews.ExtendedScrollView _tabContainerScrollView;
        /// <summary>
        /// Headers in the order they were added, so an index into this list equals that tab's
        /// Position; null until TabHeaders is first assigned.
        /// </summary>
        private IList<TabHeaderLayout> _tabHeaderLayouts;

        #endregion

        #endregion

        #region Bindable Properties

        /// <summary>
        /// Zero-based index of the selected header; every change, whether from a binding or a tap,
        /// restyles headers through PositionPropertyChanged.
        /// </summary>
        public static readonly BindableProperty PositionProperty = BindableProperty.Create("Position",
            typeof(int),
            typeof(SegmentedBarView),
            0,
            BindingMode.TwoWay,
            propertyChanged: PositionPropertyChanged);

        public int Position
        {
            get => this.GetValue<int>(PositionProperty);
            set => this.SetValue(PositionProperty, value);
        }

        /// <summary>
        /// Each assignment of this property rebuilds every header through
        /// TabHeadersPropertyChanged; a null value only empties the row.
        /// </summary>
        public static readonly BindableProperty TabHeadersProperty = BindableProperty.Create("TabHeaders",
            typeof(IList<string>),
            typeof(SegmentedBarView),
            null,
            BindingMode.TwoWay,
            propertyChanged: TabHeadersPropertyChanged);

        public IEnumerable<string> TabHeaders
        {
            get => this.GetValue<IEnumerable<string>>(TabHeadersProperty);
            set => this.SetValue(TabHeadersProperty, value);
        }

        /// <summary>
        /// No change callback is registered, so this color reaches headers only when they are
        /// created or lose selection, not existing ones.
        /// </summary>
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create("TextColor",
            typeof(Color),
            typeof(SegmentedBarView),
            Color.DarkGray,
            BindingMode.TwoWay);

        public Color TextColor
        {
            get => this.GetValue<Color>(TextColorProperty);
            set => this.SetValue(TextColorProperty, value);
        }

        public static readonly BindableProperty SelectedLineColorProperty = BindableProperty.Create("SelectedLineColor",
            typeof(Color),
            typeof(SegmentedBarView),
            Color.Black,
            BindingMode.TwoWay);

        public Color SelectedLineColor
        {
            get => this.GetValue<Color>(SelectedLineColorProperty);
            set => this.SetValue(SelectedLineColorProperty, value);
        }

        public static readonly BindableProperty SelectedTextColorProperty = BindableProperty.Create("SelectedTextColor",
            typeof(Color),
            typeof(SegmentedBarView),
            Color.Black,
            BindingMode.TwoWay);

        public Color SelectedTextColor
        {
            get => this.GetValue<Color>(SelectedTextColorProperty);
            set => this.SetValue(SelectedTextColorProperty, value);
        }

        /// <summary>
        /// Used by SelectElement whenever the caller passes no explicit scroll choice, which is the
        /// case for every Position change.
        /// </summary>
        public static readonly BindableProperty AutoScrollProperty = BindableProperty.Create("AutoScroll",
            typeof(bool),
            typeof(SegmentedBarView),
            true,
            BindingMode.TwoWay);

        public bool AutoScroll
        {
            get => this.GetValue<bool>(AutoScrollProperty);
            set => this.SetValue(AutoScrollProperty, value);
        }

        /// <summary>
        /// Executed with the new Position after a tap or an out-of-range reset, but not when a
        /// binding sets Position to a valid index.
        /// </summary>
        public static readonly BindableProperty TabChangedCommandProperty = BindableProperty.Create("TabChangedCommand",
            typeof(ICommand),
            typeof(SegmentedBarView),
            null,
            BindingMode.TwoWay);

        public ICommand TabChangedCommand
        {
            get => this.GetValue<ICommand>(TabChangedCommandProperty);
            set => this.SetValue(TabChangedCommandProperty, value);
        }

        public static readonly BindableProperty TabModeProperty = BindableProperty.Create("TabMode", 
            typeof(TabMode), 
            typeof(SegmentedBarView),
            TabMode.Adjustable,
            BindingMode.TwoWay,
            propertyChanged: TabModePropertyChanged);

        public TabMode TabMode
        {
            get => this.GetValue<TabMode>(TabModeProperty);
            set => this.SetValue(TabModeProperty, value);
        }

        #endregion

        #region Commands

        /// <summary>
        /// Each read builds a new Command, so every header created by CreateTabHeaderLayout holds
        /// its own instance, and all of them route to TabHeaderTapped.
        /// </summary>
        public ICommand TabHeaderTappedCommand => new Command<object>(TabHeaderTapped);

        #endregion

        #region Constructors

        /// <summary>
        /// No tab container exists yet; the first one is built when TabHeaders is assigned or
        /// TabMode changes.
        /// </summary>
        public SegmentedBarView()
        {
            InitializeComponent();
        }

        #endregion

        #region Bindable Properties Callbacks

        private static void TabHeadersPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (!(bindable is SegmentedBarView instance))
            {
                return;
            }

            instance.InitializeTabHeaders();
        }

        private static void PositionPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (!(bindable is SegmentedBarView instance))
            {
                return;
            }

            // Bindable values arrive as boxed ints, so both casts yield values; passing the old
            // one lets SelectElement clear its highlight.
            instance.RefreshSelectedItem(oldValue as int?, newValue as int?);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Ignores any parameter that is not one of the current headers, for example a header from
        /// a list already replaced by a rebuild.
        /// </summary>
        private void TabHeaderTapped(object sender)
        {
            if (sender == null)
            {
                return;
            }

            if (!(sender is TabHeaderLayout tab) || !_tabHeaderLayouts.Contains(tab))
            {
                return;
            }

            var position = _tabHeaderLayouts.IndexOf(tab);
            // Tapping the already selected tab neither restyles anything nor runs the command.
            if (position == Position)
            {
                return;
            }

            // SetValue runs PositionPropertyChanged before returning, so the highlight has already
            // moved when the command runs; tapping the third header moves it, then executes the
            // command with 2.
            Position = position;
            
            InvokeTabChangedCommand();
        }

        private void RefreshSelectedItem(int? oldPosition = null, int? newPosition = null, bool? scrollToElement = null)
        {
            // Before TabHeaders is first assigned there are no headers to select. Loading the
            // headers later selects the current Position.
            if (_tabHeaderLayouts == null)
            {
                return;
            }

            var currentPosition = Position;

            // With 3 headers and a bound Position of 5, Position becomes 0; the nested callback
            // highlights tab 0, skips the old index 5 as out of range, then the command runs with
            // 0. With no headers and Position 0 the value does not change, so only the command
            // runs.
            if (_tabHeaderLayouts.Count <= currentPosition)
            {
                Position = 0;

                InvokeTabChangedCommand();

                return;
            }

            // Null when called from InitializeTabHeaders, which then selects the current Position.
            newPosition ??= Position;

            SelectElement(newPosition.Value, oldPosition, scrollToElement);
        }

        private void InitializeTabHeaders()
        {
            if (TabHeaders == null)
            {
                ClearTabHeaders();

                return;
            }

            _tabHeaderLayouts = new List<TabHeaderLayout>();

            // Must come before LoadTabHeaders, since AddTab writes into the container for the
            // current mode and that container may not exist yet.
            RefreshTabMode();

            LoadTabHeaders();

            // Styles the initial selection without scrolling; no old position is passed because
            // every header was just created unselected.
            RefreshSelectedItem(scrollToElement: false);
        }

        private void LoadTabHeaders()
        {
            // Empties the list and containers first, so headers that RefreshTabMode already added
            // are replaced, not duplicated.
            ClearTabHeaders();

            foreach (var header in TabHeaders)
            {
                AddTab(header);
            }
        }

        /// <summary>
        /// Column definitions are removed too, so AddTab's column indexes start again from 0.
        /// </summary>
        private void ClearTabHeaders()
        {
            _tabHeaderLayouts = new List<TabHeaderLayout>();

            _scrollableStackLayout?.Children.Clear();
            _fixedGridLayout?.Children.Clear();
            _fixedGridLayout?.ColumnDefinitions.Clear();
        }

        /// <summary>
        /// newPosition must be a valid index, which RefreshSelectedItem checks beforehand;
        /// oldPosition is skipped when it no longer fits the list.
        /// </summary>
        private void SelectElement(int newPosition, int? oldPosition = null, bool? scrollToElement = null)
        {
            if (oldPosition != null && _tabHeaderLayouts.Count > oldPosition.Value)
            {
                var oldItem = _tabHeaderLayouts[oldPosition.Value];

                oldItem.IndicatorColor = Color.Transparent;
                oldItem.TextColor = TextColor;
            }

            var selectedTabHeader = _tabHeaderLayouts[newPosition];

            selectedTabHeader.IndicatorColor = SelectedLineColor;
            selectedTabHeader.TextColor = SelectedTextColor;

            if (_tabContainerScrollView != null && (scrollToElement ?? AutoScroll))
            {
                // The returned task is not awaited, so this returns while the scroll animation is
                // still running.
                _tabContainerScrollView.ScrollToAsync(selectedTabHeader, ScrollToPosition.Center, true);
            }
        }

        /// <summary>
        /// New headers start unselected. On Android the text is upper-cased, on iOS it is kept as
        /// given, and on other platforms no header text is set.
        /// </summary>
        private TabHeaderLayout CreateTabHeaderLayout(string header)
        {
            var layout = new TabHeaderLayout
            {
                TextColor = TextColor,
                IndicatorColor = Color.Transparent,
                TappedCommand = TabHeaderTappedCommand
            };

            switch (Device.RuntimePlatform)
            {
                case Device.Android:
                    layout.Header = header.ToUpper();
                    break;
                case Device.iOS:
                    layout.Header = header;
                    break;
            }

            return layout;
        }

        private void InvokeTabChangedCommand()
        {
            // CanExecute receives the same Position that Execute gets.
            if (TabChangedCommand == null || !TabChangedCommand.CanExecute(Position))
            {
                return;
            }

            TabChangedCommand.Execute(Position);
        }

        #endregion

        #region Tab mode

        private static void TabModePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (oldValue == newValue)
            {
                return;
            }

            (bindable as SegmentedBarView)?.RefreshTabMode();
        }

        /// <summary>
        /// Builds the container for the current mode only if it does not exist, dropping the other
        /// mode's container, then re-adds every header so none stays in a discarded container.
        /// Content is cleared before the new container is assigned.
        /// </summary>
        private void RefreshTabMode()
        {
            switch (TabMode)
            {
                case TabMode.Adjustable:
                    if (_fixedGridLayout == null)
                    {
                        _fixedGridLayout = new Grid
                        {
                            RowSpacing = 0,
                            ColumnSpacing = 0,
                            VerticalOptions = LayoutOptions.Start,
                        };

                        if (_scrollableStackLayout != null)
                        {
                            _scrollableStackLayout.Children.Clear();
                            _scrollableStackLayout = null;
                        }

                        Content = null;
                        Content = _fixedGridLayout;
                    }
                    break;
                case TabMode.Scrollable:
                    if (_scrollableStackLayout == null)
                    {
                        _scrollableStackLayout = new StackLayout
                        {
                            Orientation = StackOrientation.Horizontal,
                            Spacing = 0,
                        };

                        if (_fixedGridLayout != null)
                        {
                            _fixedGridLayout.Children.Clear();
                            _fixedGridLayout = null;
                        }

                        // A new scroll view is created each time Scrollable mode is set up,
                        // wrapping the new stack layout.
                        _tabContainerScrollView = new ScrollViews.ExtendedScrollView
                        {
                            VerticalOptions = LayoutOptions.Center,
                            Orientation = ScrollOrientation.Horizontal
                        };
                        _tabContainerScrollView.Content = _scrollableStackLayout;

                        Content = null;
                        Content = _tabContainerScrollView;
                    }
                    break;
            }

            // Also runs when the mode's container already existed, so every call rebuilds all
            // headers.
            if (TabHeaders != null && TabHeaders.Any())
            {
                ClearTabHeaders();

                foreach (var header in TabHeaders)
                {
                    AddTab(header);
                }
            }
        }

        /// <summary>
        /// Requires the container for the current TabMode to exist; both InitializeTabHeaders and
        /// RefreshTabMode build it before calling this.
        /// </summary>
        private void AddTab(string tabHeader)
        {
            var tabHeaderLayout = CreateTabHeaderLayout(tabHeader);

            switch (TabMode)
            {
                case TabMode.Adjustable:
                    // The child count before adding is the new column index, so the third header
                    // lands in column 2.
                    var position = _fixedGridLayout.Children.Count;

                    // Every column gets a star weight of 1, so the width is split evenly: with 4
                    // tabs each takes a quarter.
                    _fixedGridLayout.ColumnDefinitions.Add(new ColumnDefinition
                    {
                        Width = new GridLength(1, GridUnitType.Star)
                    });
                    
                    Grid.SetColumn(tabHeaderLayout, position);
                    _fixedGridLayout.Children.Add(tabHeaderLayout);
                    break;
                case TabMode.Scrollable:
                    // In Scrollable mode headers sit side by side with no spacing, each as wide as
                    // its content.
                    _scrollableStackLayout.Children.Add(tabHeaderLayout);
                    break;
            }

            // Appended last, so its list index matches its column or its place in the stack.
            _tabHeaderLayouts.Add(tabHeaderLayout);
        }

        #endregion
    }
}
