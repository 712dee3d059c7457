/*
 * Shows a set of filter options as toggle buttons in a floating popup, shows each chosen option as
 * a tappable chip, and adds a search entry that slides in and out. Assigning Filters rebuilds both
 * sets of controls, one chip and one button per item, and attaches a new popup with a dimming
 * background to the topmost layout. Picking a button toggles the item's IsSelected flag and fades
 * its chip in or out. Tapping a chip clears the flag, fades the chip out and untoggles the
 * matching button. Items, chips and buttons are matched to each other by name only, and every
 * selection change ends by running FiltersChangedCommand.
 */
using TortaTra.Mobile.PRO.Application.Models.UserInterface;
using TortaTra.Mobile.PRO.Extensions;
using TortaTra.Mobile.PRO.Views.Buttons;
using TortaTra.Mobile.PRO.Views.Entries;
using TortaTra.Mobile.PRO.Views.Popups;
using TortaTra.Mobile.PRO.Views.ToggleButtons;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TortaTra.Mobile.PRO.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FilterView : ContentView
    {
        #region attributes

        /// <summary>
        /// Popup built by the latest CreateUIElements call; it stays null until Filters is first
        /// set, which is why it is only used through null-conditional calls.
        /// </summary>
        private FloatingPopupControl _popupControl;

        private Style _textButtonStyle;

        /// <summary>
        /// Backing field for SearchEntryEnabled, which is true while the search entry is slid in
        /// and visible.
        /// </summary>
        private bool _searchEntryEnabled;

        #endregion

        #region public properties

        /// <summary>
        /// Looks up the "textButton" application resource lazily and caches it only when found, so
        /// a missing resource gives null and is looked up again on the next read.
        /// </summary>
        public Style TextButtonStyle
        {
            get
            {
                if(_textButtonStyle == null && Xamarin.Forms.Application.Current.Resources.ContainsKey("textButton"))
                {
                    _textButtonStyle = Xamarin.Forms.Application.Current.Resources["textButton"] as Style;
                }

                return _textButtonStyle;
            }
        }

        public bool SearchEntryEnabled
        {
            get => _searchEntryEnabled;
            set
            {
                _searchEntryEnabled = value;
                // Raises the change notification on this view so bindings to this flag see when
                // the entry is shown or hidden.
                OnPropertyChanged(nameof(SearchEntryEnabled));
            }
        }

        #endregion

        /// <summary>
        /// A TwoWay binding with a null default; its property-changed callback rebuilds all chips
        /// and popup buttons.
        /// </summary>
        public static readonly BindableProperty FiltersProperty = BindableProperty.Create(
            "Filters", typeof(IEnumerable<FilterModel>), typeof(FilterView), null, BindingMode.TwoWay, propertyChanged: FiltersChanged);

        public IEnumerable<FilterModel> Filters
        {
            get => this.GetValue<IEnumerable<FilterModel>>(FiltersProperty);
            set => SetValue(FiltersProperty, value);
        }

        public static readonly BindableProperty FiltersChangedCommandProperty = BindableProperty.Create(
           "FiltersChangedCommand", typeof(ICommand), typeof(FilterView), null, BindingMode.OneWay);

        public ICommand FiltersChangedCommand
        {
            get => this.GetValue<ICommand>(FiltersChangedCommandProperty);
            set => SetValue(FiltersChangedCommandProperty, value);
        }

        public static readonly BindableProperty LabelProperty = BindableProperty.Create(
            "Label", typeof(string), typeof(FilterView), null, BindingMode.OneWay);

        public string Label
        {
            get => this.GetValue<string>(LabelProperty);
            set => SetValue(LabelProperty, value);
        }

        /// <summary>
        /// Defaults to false, so the view works in single-select mode unless this is set.
        /// </summary>
        public static readonly BindableProperty MultiSelectEnabledProperty = BindableProperty.Create(
            "MultiSelectEnabled", typeof(bool), typeof(FilterView), false, BindingMode.OneWay);

        public bool MultiSelectEnabled
        {
            get => this.GetValue<bool>(MultiSelectEnabledProperty);
            set => SetValue(MultiSelectEnabledProperty, value);
        }

        public static readonly BindableProperty SearchEnabledProperty = BindableProperty.Create(
            "SearchEnabled", typeof(bool), typeof(FilterView), false, BindingMode.OneWay);

        public bool SearchEnabled
        {
            get => this.GetValue<bool>(SearchEnabledProperty);
            set => SetValue(SearchEnabledProperty, value);
        }

        public static readonly BindableProperty SearchChangedCommandProperty = BindableProperty.Create(
           "SearchChangedCommand", typeof(ICommand), typeof(FilterView), null, BindingMode.OneWay);

        public ICommand SearchChangedCommand
        {
            get => this.GetValue<ICommand>(SearchChangedCommandProperty);
            set => SetValue(SearchChangedCommandProperty, value);
        }

        /// <summary>
        /// Each read builds a new Command wrapping the handler; generated chips and buttons receive
        /// these when CreateUIElements runs.
        /// </summary>
        public ICommand FilterUnselectedCommand => new Command<FilterModel>(FilterUnselectedAsync);

        public ICommand FilterSelectedCommand => new Command<FilterModel>(FilterSelectedAsync);

        public ICommand SearchButtonClickedCommand => new Command<string>(SearchButtonClicked);

        public FilterView()
        {
            InitializeComponent();

            // Setting the context on Content, not on the view, lets the XAML inside bind to this
            // view's own properties while the view keeps the context given by its parent.
            Content.BindingContext = this;
        }

        /// <summary>
        /// Event that is fired when an button is selected
        /// </summary>
        /// <param name="filterModel"></param>
        private async void FilterSelectedAsync(FilterModel filterModel)
        {
            // Nothing happens when no chip has this name; this also covers a null Filters, because
            // the chips are cleared then, so Filters is never read below in that case.
            var tappableFrame = TappableFramesWrapper.Children.OfType<TappableFrame>().FirstOrDefault(tf => TappableFrameContainsFilterWithName(tf, filterModel.Name));
            if(tappableFrame == null)
            {
                return;
            }

            // In single-select mode, every other chip, model flag and popup button is cleared
            // first, so only the picked item can end up selected.
            if (!MultiSelectEnabled)
            {
                DeselectPreviouslySelectedTappableFrames(filterModel, TappableFramesWrapper.Children.OfType<TappableFrame>());
                DeselectPreviouslySelectedFilters(filterModel);
                DeselectPreviouslySelectedToggleTextButtons(filterModel);
            }

            var selectedFilter = Filters.FirstOrDefault(f => FilterHasName(f, filterModel.Name));
            if (selectedFilter != null)
            {
                // The flag is toggled, not set. Example in single-select mode with A selected and
                // B picked: A's chip is hidden, A is cleared and A's button untoggled, then B
                // flips from false to true and B's chip fades in.
                selectedFilter.IsSelected = !selectedFilter.IsSelected;
            }

            // The chip follows its own visibility rather than the model flag: a hidden chip is
            // made visible before fading to 1, and a shown chip fades to 0 before being hidden.
            if (!tappableFrame.IsVisible)
            {
                tappableFrame.IsVisible = true;
                await tappableFrame.FadeTo(1, easing: Easing.SpringIn);
            }
            else
            {
                await tappableFrame.FadeTo(0, easing: Easing.SpringIn);
                tappableFrame.IsVisible = false;
            }

            // In single-select mode a pick closes the popup; in multi-select mode it stays open
            // for further picks.
            if (!MultiSelectEnabled)
            {
                _popupControl?.HideControl();
            }

            TriggerFiltersChangedCommand();
        }

        private void DeselectPreviouslySelectedToggleTextButtons(FilterModel filterModel)
        {
            // Buttons are matched to filters by their text; the list is built first, so the set to
            // untoggle does not depend on changes made in the loop.
            var toggleTextButtonsToDeselect = PopupStackLayout.Children
                .OfType<ToggleTextButton>()
                .Where(ttb => ttb.IsToggled && ttb.Text != filterModel.Name)
                .ToList();

            foreach (var toggleTextButton in toggleTextButtonsToDeselect)
            {
                toggleTextButton.IsToggled = false;
            }
        }

        private static void DeselectPreviouslySelectedTappableFrames(FilterModel filterModel, IEnumerable<TappableFrame> tappableFrames)
        {
            var tappableFramesToDeselect = tappableFrames.Where(tf => !TappableFrameContainsFilterWithName(tf, filterModel.Name)).Cast<VisualElement>();
            foreach (var tappableFrameToDeselect in tappableFramesToDeselect)
            {
                tappableFrameToDeselect.IsVisible = false;
                // Opacity is reset without animation so a chip shown later fades in from 0 again.
                tappableFrameToDeselect.Opacity = 0;
            }
        }

        private void DeselectPreviouslySelectedFilters(FilterModel filterModel)
        {
            // The list is built before the loop because the loop clears the same IsSelected flag
            // the query filters on.
            var selectedFiltersToDeselect = Filters.Where(f => f.IsSelected && !FilterHasName(f, filterModel.Name)).ToList();
            foreach (var selectedFilter in selectedFiltersToDeselect)
            {
                selectedFilter.IsSelected = false;
            }
        }

        private static bool TappableFrameContainsFilterWithName(TappableFrame tappableFrame, string filterName)
        {
            return tappableFrame.Filter.Name == filterName;
        }

        private static bool FilterHasName(FilterModel filter, string filterName)
        {
            return filter.Name == filterName;
        }

        private void TriggerFiltersChangedCommand()
        {
            // Runs with a null parameter; the new selection state is already held in the
            // IsSelected flags of the Filters items.
            if (FiltersChangedCommand == null || !FiltersChangedCommand.CanExecute(null))
            {
                return;
            }

            FiltersChangedCommand.Execute(null);
        }

        /// <summary>
        /// Event that is fired when an button is unselected
        /// </summary>
        /// <param name="filterModel"></param>
        private async void FilterUnselectedAsync(FilterModel filterModel)
        {
            // Called when a chip is tapped; unlike selection it always clears the flag rather than
            // toggling it.
            var tappableFrame = TappableFramesWrapper.Children.OfType<TappableFrame>().FirstOrDefault(tf => tf.Filter.Name == filterModel.Name);
            if(tappableFrame == null)
            {
                return;
            }

            var selectedFilter = Filters.FirstOrDefault(f => f.Name == filterModel.Name);
            if (selectedFilter != null)
            {
                selectedFilter.IsSelected = false;
            }

            // The chip is hidden only after its fade completes, and the matching popup button is
            // then untoggled so the popup agrees with the chips.
            await tappableFrame.FadeTo(0, easing: Easing.SpringIn);
            tappableFrame.IsVisible = false;
            var popupControlButton = PopupStackLayout.Children.OfType<ToggleTextButton>().FirstOrDefault(ttb => ttb.Text == filterModel.Name);
            if (popupControlButton != null)
            {
                popupControlButton.IsToggled = false;
            }

            if (!MultiSelectEnabled)
            {
                _popupControl?.HideControl();
            }

            TriggerFiltersChangedCommand();
        }

        /// <summary>
        /// Recreates all Filters as UI Controls
        /// </summary>
        private void CreateUIElements()
        {
            // This runs on every change of Filters; a null list leaves no chips and no popup
            // buttons.
            if (Filters == null)
            {
                // Both containers are emptied so the view shows no chips and no popup buttons; the
                // popup itself is not rebuilt in this case.
                TappableFramesWrapper.Children.Clear();
                PopupStackLayout.Children.Clear();
                return;
            }

            TappableFramesWrapper.Children.Clear();
            PopupStackLayout.Children.Clear();


            foreach (var filter in Filters)
            {
                // Each chip starts hidden at opacity 0 and is shown only when its filter is
                // picked; tapping it calls FilterUnselectedCommand with its filter.
                var tappableFrame = new TappableFrame
                {
                    Filter = filter,
                    OnTapCommand = FilterUnselectedCommand,
                    IsVisible = false,
                    Margin = new Thickness(0, 5)
                };
                tappableFrame.Opacity = 0;
                TappableFramesWrapper.Children.Add(tappableFrame);

                // Each popup button passes its own filter to FilterSelectedCommand when toggled.
                var filterButton = new ToggleTextButton
                {
                    Text = filter.Name,
                    ToggleCommand = FilterSelectedCommand,
                    ToggleCommandParameter = filter,
                    HeightRequest = 40,
                    Margin = 0
                };
                PopupStackLayout.Children.Add(filterButton);
            }

            // A new popup is created on every rebuild; it is attached to the page only when the
            // top parent view is a Layout<View>.
            _popupControl = new FloatingPopupControl();

            var UIRoot = this.GetTopParentView();
            if (UIRoot != null)
            {
                var layout = UIRoot as Layout<View>;
                if (layout != null)
                {
                    var grid = layout as Grid;
                    BoxView background = new BoxView { Opacity = 0, IsVisible = false };
                    if (grid != null)
                    {
                        // The popup and its background span every row so they cover the whole
                        // grid; a grid with no row definitions has a single implicit row and needs
                        // no span.
                        if (grid.RowDefinitions.Count > 0)
                        {
                            Grid.SetRowSpan(_popupControl, grid.RowDefinitions.Count);
                            Grid.SetRowSpan(background, grid.RowDefinitions.Count);
                        }
                    }

                    // Registers this popup in FloatingPopupBehavior's static PopupControl, so the
                    // most recently built popup is the one it uses.
                    FloatingPopupBehavior.PopupControl = _popupControl;
                    // The background is added before the popup, so the popup is drawn above the
                    // dimming view.
                    layout.Children.Add(background);
                    layout.Children.Add(_popupControl);
                    _popupControl.BackgroundDimView = background;
                }
            }
        }

        /// <summary>
        /// Runs only when a different value is assigned to Filters; adding or removing items in the
        /// same collection object does not rebuild the controls.
        /// </summary>
        private static void FiltersChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var filterView = bindable as FilterView;
            if (filterView == null)
            {
                return;
            }

            filterView.CreateUIElements();
        }

        private async void SearchButtonClicked(string searchText)
        {
            // The first click opens the entry and the next click applies the search and closes it,
            // with SearchEntryEnabled tracking which state is current.
            if (!SearchEntryEnabled)
            {
                // Starts the entry one width to its right, so with a width of 200 it slides 200
                // units left to its place while fading in.
                SearchEntry.TranslationX = SearchEntry.Width;
                SearchEntryEnabled = true;

                var fadeTask = SearchEntry.FadeTo(1);
                var translateTask = SearchEntry.TranslateTo(0, 0);

                await Task.WhenAll(fadeTask, translateTask);

                // Focus is given only after both animations finish, once the entry is in place.
                SearchEntry.Focus();
            }
            else
            {
                if(searchText == null)
                {
                    // A null entry text becomes an empty string, so the search command always
                    // receives a string.
                    searchText = string.Empty;
                }
                
                if (SearchChangedCommand != null && SearchChangedCommand.CanExecute(searchText))
                {
                    SearchChangedCommand.Execute(searchText);
                }

                var fadeTask = SearchEntry.FadeTo(0);
                var translateTask = SearchEntry.TranslateTo(SearchEntry.Width, 0);

                await Task.WhenAll(fadeTask, translateTask);
                // The flag is cleared only after the entry has faded and slid out.
                SearchEntryEnabled = false;
            }
        }

        private void SearchEntry_Completed(object sender, EventArgs e)
        {
            // Pressing return in the entry raises the search button's click, so the keyboard takes
            // the same path as a tap on the button.
            SearchButton.SendClicked();
        }
    }
}
