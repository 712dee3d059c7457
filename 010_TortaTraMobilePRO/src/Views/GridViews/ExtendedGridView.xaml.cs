/*
 * Lays out one templated view per ItemsSource item in a grid of equal-width columns inside a
 * scroll view, and keeps that grid in step with the source when it raises collection-change
 * events. Setting ItemsSource rebuilds _contentGrid from scratch, and Add, Remove, Replace, Move
 * and Reset notifications then patch it or rebuild it. Layout passes go through
 * RedefineGridRowsAndColumns, which recreates column and row definitions and then gives each child
 * a cell from its order in Children, filling rows left to right. Columns and RowHeightRequest have
 * no change callbacks, so changing them alone does not trigger a relayout. IsEnabled changes are
 * copied onto the child views.
 */
using TortaTra.Mobile.PRO.Extensions;
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TortaTra.Mobile.PRO.Views.GridViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ExtendedGridView : ContentView
    {
        /// <summary>
        /// Replaced by a new Grid on every AddItemsToGridView call. It stays null until ItemsSource
        /// is first set, which TriggerChildrenIsEnabled checks for.
        /// </summary>
        private Grid _contentGrid;

        #region Bindable Properties

        /// <summary>
        /// ItemsSourceChanged rebuilds the whole grid on every assignment. Assigning null leaves an
        /// empty grid, because null lists add nothing and count as 0.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(ExtendedGridView), null, BindingMode.OneWay, null, ItemsSourceChanged);
        public IEnumerable ItemsSource
        {
            get { return this.GetValue<IEnumerable>(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(ExtendedGridView));
        public DataTemplate ItemTemplate
        {
            get { return this.GetValue<DataTemplate>(ItemTemplateProperty); }
            set { SetValue(ItemTemplateProperty, value); }
        }

        /// <summary>
        /// The default of 0 produces no column or row definitions. UpdateGridItemsPositions shows
        /// where views go in that case.
        /// </summary>
        public static readonly BindableProperty ColumnsProperty = BindableProperty.Create(nameof(Columns), typeof(int), typeof(ExtendedGridView), 0);
        public int Columns
        {
            get { return this.GetValue<int>(ColumnsProperty); }
            set { SetValue(ColumnsProperty, value); }
        }

        /// <summary>
        /// Used both as each row's fixed height and as each item view's HeightRequest. With the
        /// default of 0, both are 0.
        /// </summary>
        public static readonly BindableProperty RowHeightRequestProperty = BindableProperty.Create(nameof(RowHeightRequest), typeof(int), typeof(ExtendedGridView), 0);
        public int RowHeightRequest
        {
            get { return this.GetValue<int>(RowHeightRequestProperty); }
            set { SetValue(RowHeightRequestProperty, value); }
        }

        /// <summary>
        /// Registered on this type under the name IsEnabled, using VisualElement's default. Its
        /// callback copies every change onto the current child views.
        /// </summary>
        public static readonly BindableProperty IsEnabledProperty = BindableProperty.Create(nameof(IsEnabled), typeof(bool), typeof(ExtendedGridView), VisualElement.IsEnabledProperty.DefaultValue, BindingMode.OneWay, null, IsEnabledPropertyChanged);

        #endregion

        #region Event Handlers

        /// <summary>
        /// Raised after the views for an Add notification are placed, not when the grid is first
        /// filled.
        /// </summary>
        public event EventHandler ItemAdded;

        #endregion

        #region Constructor

        public ExtendedGridView()
        {
            InitializeComponent();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Scrolls with animation to a vertical offset equal to the full content height, so the
        /// last rows come into view.
        /// </summary>
        public async Task ScrollToBottomAsync()
        {
            await MainScrollView.ScrollToAsync(0, MainScrollView.ContentSize.Height, true);
        }

        #endregion

        #region Private Methods

        private static void ItemsSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as ExtendedGridView)?.AddItemsToGridView();
        }

        /// <summary>
        /// The handler is removed and then added again, so repeated rebuilds on the same
        /// collection, such as after Reset or Move, leave exactly one handler attached. The grid is
        /// filled while detached from the scroll view and attached once it is complete.
        /// </summary>
        private void AddItemsToGridView()
        {
            if (ItemsSource is INotifyCollectionChanged observableCollection)
            {
                observableCollection.CollectionChanged -= ObservableCollection_CollectionChanged;
                observableCollection.CollectionChanged += ObservableCollection_CollectionChanged;
            }

            MainScrollView.Content = null;
            _contentGrid = new Grid()
            {
                Padding = 10
            };

            AddItemsToGrid(ItemsSource);
            RedefineGridRowsAndColumns();

            MainScrollView.Content = _contentGrid;
        }

        private void RedefineGridRowsAndColumns()
        {
            DefineGridColumns();
            DefineGridRows();

            UpdateGridItemsPositions();
        }

        /// <summary>
        /// Children are visited in Children order, and each row is filled before moving to the
        /// next. For example, with Columns 3 the fifth child (index 4) gets column 1, row 1. With
        /// Columns at 0 or less, the check passes after every child, so each view gets column 0 on
        /// a row of its own.
        /// </summary>
        private void UpdateGridItemsPositions()
        {
            var childrenViews = _contentGrid.Children;

            var rowCount = 0;
            var columnCount = 0;

            foreach (var view in childrenViews)
            {
                Grid.SetColumn(view, columnCount);
                Grid.SetRow(view, rowCount);

                columnCount += 1;

                if (columnCount >= Columns)
                {
                    columnCount = 0;
                    rowCount += 1;
                }
            }
        }
        private void DefineGridRows()
        {
            _contentGrid.RowDefinitions.Clear();

            // The row count is the item count divided by Columns, rounded up: 7 items in 3 columns
            // give ceil(2.33) = 3 rows. The count comes from ItemsSource, not from the children.
            // Columns 0 yields no rows instead of dividing by zero.
            var rowCount = Columns > 0 ? Math.Ceiling((double)GetCount(ItemsSource) / Columns) : 0;

            for (var i = 0; i < rowCount; i++)
            {
                var rowDefinition = new RowDefinition()
                {
                    Height = RowHeightRequest
                };

                _contentGrid.RowDefinitions.Add(rowDefinition);
            }
        }

        private void DefineGridColumns()
        {
            _contentGrid.ColumnDefinitions.Clear();

            // Every column is star-sized, so the available width is split evenly.
            for (var i = 0; i < Columns; i++)
            {
                var columnDefinition = new ColumnDefinition()
                {
                    Width = GridLength.Star
                };

                _contentGrid.ColumnDefinitions.Add(columnDefinition);
            }
        }

        /// <summary>
        /// Add appends the new views after the existing ones, so their cells follow Children order,
        /// not their index in the collection. Move rebuilds everything so the grid matches the
        /// source order again. Reset clears the grid and then rebuilds it from ItemsSource.
        /// </summary>
        private void ObservableCollection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    AddItemsToGrid(e.NewItems);
                    ItemAdded?.Invoke(this, EventArgs.Empty);
                    break;

                case NotifyCollectionChangedAction.Remove:
                    RemoveItemsFromGrid(e.OldItems);
                    break;

                case NotifyCollectionChangedAction.Reset:
                    RemoveAllItemsFromGrid();
                    AddItemsToGridView();
                    break;
                case NotifyCollectionChangedAction.Replace:
                    ReplaceItemsInGrid(e.OldItems, e.NewItems);
                    break;
                case NotifyCollectionChangedAction.Move:
                    AddItemsToGridView();
                    break;
            }
        }

        /// <summary>
        /// Items are paired by index, and each new view takes the column and row of the view it
        /// replaces. Nothing changes when either list is null or there are fewer new items than old
        /// ones. Old items are matched by value, so boxed ids match too.
        /// </summary>
        private void ReplaceItemsInGrid(IEnumerable oldItems, IEnumerable newItems)
        {
            // OfType<object> drops null entries, so index pairing happens after nulls are removed.
            var oldItemsList = oldItems?.OfType<object>()?.ToList();
            var newItemsList = newItems?.OfType<object>()?.ToList();

            if (oldItemsList == null || newItemsList == null) return;

            var oldItemsCount = oldItemsList.Count;
            if (newItemsList.Count < oldItemsCount) return;


            for (int i = 0; i < oldItemsCount; i++)
            {
                var oldItem = oldItemsList.ElementAt(i);

                var viewToRemove = _contentGrid.Children.FirstOrDefault(c => Equals(c.BindingContext, oldItem));

                if (viewToRemove != null)
                {
                    // The cell is read before the view is removed, so the replacement view can be
                    // put into the same column and row.
                    int columnPosition = Grid.GetColumn(viewToRemove);
                    int rowPosition = Grid.GetRow(viewToRemove);

                    _contentGrid.Children.Remove(viewToRemove);

                    var newItem = newItemsList.ElementAt(i);
                    AddItemToGrid(newItem, columnPosition, rowPosition);
                }
            }
        }

        private void AddItemsToGrid(IEnumerable newItems)
        {
            // A null list adds nothing, but the relayout still runs.
            foreach (var newItem in newItems ?? Enumerable.Empty<object>())
            {
                AddItemToGrid(newItem);
            }

            RedefineGridRowsAndColumns();
        }


        private void RemoveAllItemsFromGrid()
        {
            // Keeps the same _contentGrid instance and leaves it with no children and no
            // definitions.
            _contentGrid.Children.Clear();
            _contentGrid.RowDefinitions.Clear();
            _contentGrid.ColumnDefinitions.Clear();
        }

        private void RemoveItemsFromGrid(IEnumerable itemsToBeRemoved)
        {
            foreach (var item in itemsToBeRemoved)
            {
                // Matches by Equals on each view's BindingContext. For each item, only the first
                // matching view is removed.
                var viewToRemove = _contentGrid.Children.FirstOrDefault(c => c.BindingContext.Equals(item));

                if (viewToRemove != null)
                {
                    _contentGrid.Children.Remove(viewToRemove);
                }
            }

            RedefineGridRowsAndColumns();
        }

        private void RemoveItemFromGrid(object item)
        {
            // Matches by reference, unlike the Equals match in RemoveItemsFromGrid. The relayout
            // runs only when a view was found.
            var viewToRemove = _contentGrid.Children.FirstOrDefault(c => c.BindingContext == item);

            if (viewToRemove != null)
            {
                _contentGrid.Children.Remove(viewToRemove);
                RedefineGridRowsAndColumns();
            }
        }

        private void AddItemToGrid(object item)
        {
            var viewToAdd = CreateViewForItemFromTemplate(item);

            // No cell is set here. UpdateGridItemsPositions places the view on the next relayout.
            if (viewToAdd == null) return;

            _contentGrid.Children.Add(viewToAdd);
        }

        private void AddItemToGrid(object item, int column, int row)
        {
            var viewToAdd = CreateViewForItemFromTemplate(item);

            if (viewToAdd == null) return;

            _contentGrid.Children.Add(viewToAdd, column, row);
        }

        /// <summary>
        /// Returns null when the template's content is not a View, and callers then skip that item.
        /// </summary>
        private View CreateViewForItemFromTemplate(object item)
        {
            var viewForItem = ItemTemplate.CreateContent() as View;

            if (viewForItem == null) return null;

            viewForItem.BindingContext = item;

            viewForItem.HeightRequest = RowHeightRequest;

            return viewForItem;
        }

        /// <summary>
        /// IEnumerable has no Count property, so the list is enumerated fully. A null list counts
        /// as 0.
        /// </summary>
        private int GetCount(IEnumerable list)
        {
            int count = 0;
            if (list == null) return count;
            foreach (var item in list)
            {
                count++;
            }
            return count;
        }

        private static void IsEnabledPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as ExtendedGridView)?.TriggerChildrenIsEnabled();
        }

        /// <summary>
        /// Reads the value through this type's own IsEnabledProperty. Only views present at this
        /// moment are updated.
        /// </summary>
        private void TriggerChildrenIsEnabled()
        {
            if (_contentGrid == null || _contentGrid.Children == null) return;

            foreach (var child in _contentGrid.Children)
            {
                child.IsEnabled = (bool)GetValue(IsEnabledProperty);
            }
        }

        #endregion
    }
}
