/*
 * Extends the platform list through three strands hooked in the constructor. For selection, the
 * list subscribes to PropertyChanged on each ISelectableData row of the current ItemsSource. It
 * resubscribes when ItemsSource is replaced or the collection changes, and it compares the
 * selected rows with the last reported list before running ItemsSelectedCommand. Appearing rows
 * drive paging, and scroll offsets drive the hiding of BottomViewToHide. The FiltersEnabled
 * callback builds a FilterView header bound back to this list's Filters properties. Commands are
 * run through ExecuteCommand, which skips null commands and those whose CanExecute is false.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using TortaTra.Mobile.PRO.Application.Models.Enums;
using TortaTra.Mobile.PRO.Application.Models.UserInterface;
using TortaTra.Mobile.PRO.Extensions;
using Xamarin.Forms;

namespace TortaTra.Mobile.PRO.Views.ListViews
{
    /// <summary>
    /// The app's list. A tapped row runs ItemTappedCommand. Rows that are ISelectableData carry
    /// their selection in Status: a single-select list selects the tapped row, a multi-select list
    /// is ticked through its cells; ItemsSelectedCommand gets the selected rows whenever they
    /// change, and a tap on a disabled row runs DisabledItemSelectedCommand. A row coming into
    /// sight runs PageDownCommand with that row, and the last row LoadMoreCommand.
    /// With FiltersEnabled, a FilterView heads the list. Scrolling down slides BottomViewToHide
    /// out of sight, scrolling up brings it back.
    /// </summary>
    public class ExtendedListView : ListView
    {
        public static readonly BindableProperty ItemTappedCommandProperty = BindableProperty.Create(nameof(ItemTappedCommand), typeof(ICommand), typeof(ExtendedListView), null);

        public static readonly BindableProperty ItemsSelectedCommandProperty = BindableProperty.Create(nameof(ItemsSelectedCommand), typeof(ICommand), typeof(ExtendedListView), null);

        public static readonly BindableProperty DisabledItemSelectedCommandProperty = BindableProperty.Create(nameof(DisabledItemSelectedCommand), typeof(ICommand), typeof(ExtendedListView), null);

        /// <summary>
        /// Changes two things: a tap no longer toggles Status here, and a row turning Selected no
        /// longer clears the others.
        /// </summary>
        public static readonly BindableProperty MultiSelectEnabledProperty = BindableProperty.Create(nameof(MultiSelectEnabled), typeof(bool), typeof(ExtendedListView), false);

        public static readonly BindableProperty PageDownCommandProperty = BindableProperty.Create(nameof(PageDownCommand), typeof(ICommand), typeof(ExtendedListView), null);

        public static readonly BindableProperty LoadMoreCommandProperty = BindableProperty.Create(nameof(LoadMoreCommand), typeof(ICommand), typeof(ExtendedListView), null);

        public static readonly BindableProperty IsInfiniteScrollLoadingProperty = BindableProperty.Create(nameof(IsInfiniteScrollLoading), typeof(bool), typeof(ExtendedListView), false);

        /// <summary>
        /// The view is only moved through its translation; its place in the layout stays where it
        /// is.
        /// </summary>
        public static readonly BindableProperty BottomViewToHideProperty = BindableProperty.Create(nameof(BottomViewToHide), typeof(View), typeof(ExtendedListView), null);

        /// <summary>
        /// Toggling this replaces Header. True puts in a fresh FilterView, and false sets Header to
        /// null, which also removes any header set by other means.
        /// </summary>
        public static readonly BindableProperty FiltersEnabledProperty = BindableProperty.Create(nameof(FiltersEnabled), typeof(bool), typeof(ExtendedListView), false, propertyChanged: FiltersEnabledChanged);

        public static readonly BindableProperty FiltersLabelProperty = BindableProperty.Create(nameof(FiltersLabel), typeof(string), typeof(ExtendedListView), null);

        public static readonly BindableProperty FiltersProperty = BindableProperty.Create(nameof(Filters), typeof(IEnumerable<FilterModel>), typeof(ExtendedListView), null);

        public static readonly BindableProperty FiltersSelectionChangedCommandProperty = BindableProperty.Create(nameof(FiltersSelectionChangedCommand), typeof(ICommand), typeof(ExtendedListView), null);

        public static readonly BindableProperty FiltersSearchEnabledProperty = BindableProperty.Create(nameof(FiltersSearchEnabled), typeof(bool), typeof(ExtendedListView), false);

        public static readonly BindableProperty FiltersSearchChangedCommandProperty = BindableProperty.Create(nameof(FiltersSearchChangedCommand), typeof(ICommand), typeof(ExtendedListView), null);

        public static readonly BindableProperty FiltersMultiSelectEnabledProperty = BindableProperty.Create(nameof(FiltersMultiSelectEnabled), typeof(bool), typeof(ExtendedListView), false);

        /// <summary>
        /// Scroll offset from the previous Scrolled event, used to tell a downward scroll from an
        /// upward one.
        /// </summary>
        private double _lastScrollY;
        /// <summary>
        /// Set while Item_PropertyChanged clears other rows, so the Status changes those writes
        /// raise return at once instead of re-entering the handler.
        /// </summary>
        private bool _updatingSelection;
        /// <summary>
        /// The collection currently subscribed to. ItemsSource already holds the new value when its
        /// change arrives, so only this field can reach the old collection to unsubscribe.
        /// </summary>
        private IEnumerable _watchedItemsSource;
        /// <summary>
        /// Selected rows, in list order, as last passed to ItemsSelectedCommand; a new report is
        /// made only when the current selection differs from this.
        /// </summary>
        private List<ISelectableData> _reportedSelection = new List<ISelectableData>();

        public ICommand ItemTappedCommand
        {
            get => this.GetValue<ICommand>(ItemTappedCommandProperty);
            set => SetValue(ItemTappedCommandProperty, value);
        }

        public ICommand ItemsSelectedCommand
        {
            get => this.GetValue<ICommand>(ItemsSelectedCommandProperty);
            set => SetValue(ItemsSelectedCommandProperty, value);
        }

        public ICommand DisabledItemSelectedCommand
        {
            get => this.GetValue<ICommand>(DisabledItemSelectedCommandProperty);
            set => SetValue(DisabledItemSelectedCommandProperty, value);
        }

        public bool MultiSelectEnabled
        {
            get => this.GetValue<bool>(MultiSelectEnabledProperty);
            set => SetValue(MultiSelectEnabledProperty, value);
        }

        public ICommand PageDownCommand
        {
            get => this.GetValue<ICommand>(PageDownCommandProperty);
            set => SetValue(PageDownCommandProperty, value);
        }

        public ICommand LoadMoreCommand
        {
            get => this.GetValue<ICommand>(LoadMoreCommandProperty);
            set => SetValue(LoadMoreCommandProperty, value);
        }

        /// <summary>
        /// While true, the last row coming into sight does not ask for more.
        /// </summary>
        public bool IsInfiniteScrollLoading
        {
            get => this.GetValue<bool>(IsInfiniteScrollLoadingProperty);
            set => SetValue(IsInfiniteScrollLoadingProperty, value);
        }

        public View BottomViewToHide
        {
            get => this.GetValue<View>(BottomViewToHideProperty);
            set => SetValue(BottomViewToHideProperty, value);
        }

        public bool FiltersEnabled
        {
            get => this.GetValue<bool>(FiltersEnabledProperty);
            set => SetValue(FiltersEnabledProperty, value);
        }

        public string FiltersLabel
        {
            get => this.GetValue<string>(FiltersLabelProperty);
            set => SetValue(FiltersLabelProperty, value);
        }

        public IEnumerable<FilterModel> Filters
        {
            get => this.GetValue<IEnumerable<FilterModel>>(FiltersProperty);
            set => SetValue(FiltersProperty, value);
        }

        public ICommand FiltersSelectionChangedCommand
        {
            get => this.GetValue<ICommand>(FiltersSelectionChangedCommandProperty);
            set => SetValue(FiltersSelectionChangedCommandProperty, value);
        }

        public bool FiltersSearchEnabled
        {
            get => this.GetValue<bool>(FiltersSearchEnabledProperty);
            set => SetValue(FiltersSearchEnabledProperty, value);
        }

        public ICommand FiltersSearchChangedCommand
        {
            get => this.GetValue<ICommand>(FiltersSearchChangedCommandProperty);
            set => SetValue(FiltersSearchChangedCommandProperty, value);
        }

        public bool FiltersMultiSelectEnabled
        {
            get => this.GetValue<bool>(FiltersMultiSelectEnabledProperty);
            set => SetValue(FiltersMultiSelectEnabledProperty, value);
        }

        public ExtendedListView()
        {
            ItemTapped += ExtendedListView_ItemTapped;
            ItemAppearing += ExtendedListView_ItemAppearing;
            Scrolled += ExtendedListView_Scrolled;
        }

        private void ExtendedListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // Rows are not left highlighted; selection is kept in the items' Status.
            SelectedItem = null;

            // Disabled rows keep their Status and report only through DisabledItemSelectedCommand.
            // In a multi-select list a tap leaves Status alone, because the cells do the ticking.
            if (e.Item is ISelectableData selectableItem)
            {
                if (selectableItem.Status == CellStatus.Disabled)
                {
                    ExecuteCommand(DisabledItemSelectedCommand, selectableItem);
                }
                else if (!MultiSelectEnabled)
                {
                    // When the row raises PropertyChanged for Status, Item_PropertyChanged clears
                    // the other selected row and reports the new selection before
                    // ItemTappedCommand runs below.
                    selectableItem.Status = selectableItem.Status == CellStatus.Selected ? CellStatus.Default : CellStatus.Selected;
                }
            }

            // Runs for every tap, including taps on disabled and non-selectable rows, with the
            // tapped item as the parameter.
            ExecuteCommand(ItemTappedCommand, e.Item);
        }

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            // ItemsSource is a ListView property, so its changes are caught through this override
            // rather than a propertyChanged callback.
            if (propertyName == ItemsSourceProperty.PropertyName)
            {
                WatchItemsSource();
            }
        }

        /// <summary>
        /// Follows the Status of the rows of a new ItemsSource, also of rows added later; the rows
        /// selected already count as reported.
        /// </summary>
        private void WatchItemsSource()
        {
            if (_watchedItemsSource is INotifyCollectionChanged oldCollection)
            {
                oldCollection.CollectionChanged -= Items_CollectionChanged;
            }

            // Unhooks the old rows before switching, so rows of a dropped list no longer report
            // into this one.
            WatchItems(_watchedItemsSource, false);
            _watchedItemsSource = ItemsSource;

            if (_watchedItemsSource is INotifyCollectionChanged newCollection)
            {
                newCollection.CollectionChanged += Items_CollectionChanged;
            }

            WatchItems(_watchedItemsSource, true);
            // For example, a new list with rows 2 and 5 already selected starts with [2, 5] as
            // reported, and the command first runs when some row's Status changes.
            _reportedSelection = GetSelectedItems();
        }

        private void Items_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // OldItems or NewItems is null for actions that do not carry it, and WatchItems treats
            // null as empty. A moved row appears in both, so it is unhooked and then hooked again.
            WatchItems(e.OldItems, false);
            WatchItems(e.NewItems, true);
        }

        private void WatchItems(IEnumerable items, bool watch)
        {
            // Only rows that are both ISelectableData and INotifyPropertyChanged are watched;
            // other items are passed over.
            foreach (var item in items?.OfType<ISelectableData>().OfType<INotifyPropertyChanged>() ?? Enumerable.Empty<INotifyPropertyChanged>())
            {
                // Removing first keeps a single subscription per row even when a row is watched
                // twice, as on re-adding. Removing a handler that was never added does nothing.
                item.PropertyChanged -= Item_PropertyChanged;

                if (watch)
                {
                    item.PropertyChanged += Item_PropertyChanged;
                }
            }
        }

        /// <summary>
        /// A row selected by a tap or by its cell (e.g. a checkbox) clears the others in a
        /// single-select list; whenever the selected rows differ from those last reported,
        /// ItemsSelectedCommand gets them.
        /// </summary>
        private void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (_updatingSelection || e.PropertyName != nameof(ISelectableData.Status))
            {
                return;
            }

            var changedItem = (ISelectableData)sender;

            // Only a row turning Selected clears the others; a row turning Default goes straight
            // on to the report.
            if (!MultiSelectEnabled && changedItem.Status == CellStatus.Selected)
            {
                _updatingSelection = true;

                // GetSelectedItems builds a list first, so setting Status inside the loop does not
                // change the sequence being enumerated.
                foreach (var item in GetSelectedItems().Where(i => i != changedItem))
                {
                    item.Status = CellStatus.Default;
                }

                _updatingSelection = false;
            }

            var selectedItems = GetSelectedItems();

            // SequenceEqual compares row references in list order. For example, with rows A and B
            // and [A] reported, tapping B in a single-select list sets B Selected and clears A.
            // The check then finds [B] differs from [A] and runs the command with [B]; tapping B
            // again leaves an empty selection, which is reported too.
            if (!selectedItems.SequenceEqual(_reportedSelection))
            {
                _reportedSelection = selectedItems;
                ExecuteCommand(ItemsSelectedCommand, selectedItems);
            }
        }

        private List<ISelectableData> GetSelectedItems()
        {
            // A null ItemsSource gives an empty list rather than null, so callers can compare and
            // report without checks.
            return ItemsSource?.OfType<ISelectableData>().Where(i => i.Status == CellStatus.Selected).ToList() ?? new List<ISelectableData>();
        }

        private void ExtendedListView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            // Runs each time any row appears, with that row as the parameter.
            ExecuteCommand(PageDownCommand, e.Item);

            // Walks the whole ItemsSource on every appearing row to find its last item.
            var lastItem = ItemsSource?.Cast<object>().LastOrDefault();

            // An empty list or a null last item never asks for more. The owner has to set
            // IsInfiniteScrollLoading while a page loads, or the last row appearing again asks a
            // second time.
            if (!IsInfiniteScrollLoading && lastItem != null && Equals(e.Item, lastItem))
            {
                ExecuteCommand(LoadMoreCommand, null);
            }
        }

        private async void ExtendedListView_Scrolled(object sender, ScrolledEventArgs e)
        {
            // Recorded before the null check, so the direction is already correct once a bottom
            // view is set. An unchanged offset counts as upward and brings the view back.
            var scrolledDown = e.ScrollY > _lastScrollY;
            _lastScrollY = e.ScrollY;

            if (BottomViewToHide == null)
            {
                return;
            }

            // Slides the view down by its height plus its bottom margin. For example, a 60-unit
            // bar with a 16-unit bottom margin moves 76 units, which clears the edge it sits
            // against.
            var hiddenTranslation = BottomViewToHide.Height + BottomViewToHide.Margin.Bottom;
            await BottomViewToHide.TranslateTo(0, scrolledDown ? hiddenTranslation : 0);
        }

        private static void FiltersEnabledChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var listView = (ExtendedListView)bindable;

            listView.Header = (bool)newValue ? listView.CreateFilterView() : null;
        }

        private FilterView CreateFilterView()
        {
            var filterView = new FilterView();
            // The bindings name this list as their source, so the header follows the list's
            // Filters properties whatever BindingContext the header inherits.
            filterView.SetBinding(FilterView.LabelProperty, new Binding(nameof(FiltersLabel), source: this));
            filterView.SetBinding(FilterView.FiltersProperty, new Binding(nameof(Filters), source: this));
            filterView.SetBinding(FilterView.FiltersChangedCommandProperty, new Binding(nameof(FiltersSelectionChangedCommand), source: this));
            filterView.SetBinding(FilterView.SearchEnabledProperty, new Binding(nameof(FiltersSearchEnabled), source: this));
            filterView.SetBinding(FilterView.SearchChangedCommandProperty, new Binding(nameof(FiltersSearchChangedCommand), source: this));
            filterView.SetBinding(FilterView.MultiSelectEnabledProperty, new Binding(nameof(FiltersMultiSelectEnabled), source: this));
            return filterView;
        }

        /// <summary>
        /// The guard used for every command the list runs: a null command or a false CanExecute
        /// means nothing runs and no error is raised.
        /// </summary>
        private static void ExecuteCommand(ICommand command, object parameter)
        {
            if (command != null && command.CanExecute(parameter))
            {
                command.Execute(parameter);
            }
        }
    }
}
