/*
 * Keeps a single view on screen and rebuilds it whenever ItemsSource, ItemTemplate or Position
 * changes; each of these change callbacks ends in ShowItem. ShowItem picks the item at Position
 * and inflates a fresh view from the template for it. A Position change also notifies listeners,
 * first through the PositionSelected event and then through the command.
 */
using System.Collections;
using System.Linq;
using System.Windows.Input;
using TortaTra.Mobile.PRO.Application.Models.Events;
using TortaTra.Mobile.PRO.Extensions;
using Xamarin.Forms;

namespace TortaTra.Mobile.PRO.Views.Tab
{
    /// <summary>
    /// Shows one item of ItemsSource at a time, the one at Position, built from ItemTemplate with
    /// the item as its binding context. A new position runs PositionSelectedCommand and raises
    /// PositionSelected.
    /// </summary>
    public class CarouselViewControl : ContentView
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(CarouselViewControl), null, propertyChanged: ItemsChanged);

        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(CarouselViewControl), null, propertyChanged: ItemsChanged);

        /// <summary>
        /// Two-way, so a view model bound to Position sees changes made on this side; the default 0
        /// shows the first item. Setting the same value again raises no change, so nothing is
        /// rebuilt.
        /// </summary>
        public static readonly BindableProperty PositionProperty = BindableProperty.Create(nameof(Position), typeof(int), typeof(CarouselViewControl), 0, BindingMode.TwoWay, propertyChanged: PositionChanged);

        public static readonly BindableProperty PositionSelectedCommandProperty = BindableProperty.Create(nameof(PositionSelectedCommand), typeof(ICommand), typeof(CarouselViewControl), null);

        public static readonly BindableProperty InterPageSpacingProperty = BindableProperty.Create(nameof(InterPageSpacing), typeof(int), typeof(CarouselViewControl), 0);

        public event System.EventHandler<PositionSelectedEventArgs> PositionSelected;

        public IEnumerable ItemsSource
        {
            get => this.GetValue<IEnumerable>(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public DataTemplate ItemTemplate
        {
            get => this.GetValue<DataTemplate>(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }

        public int Position
        {
            get => this.GetValue<int>(PositionProperty);
            set => SetValue(PositionProperty, value);
        }

        public ICommand PositionSelectedCommand
        {
            get => this.GetValue<ICommand>(PositionSelectedCommandProperty);
            set => SetValue(PositionSelectedCommandProperty, value);
        }

        /// <summary>
        /// Space between pages while swiping; kept for the phone's renderer.
        /// </summary>
        public int InterPageSpacing
        {
            get => this.GetValue<int>(InterPageSpacingProperty);
            set => SetValue(InterPageSpacingProperty, value);
        }

        /// <summary>
        /// Shared by ItemsSource and ItemTemplate, so replacing either one rebuilds the shown view
        /// from scratch.
        /// </summary>
        private static void ItemsChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((CarouselViewControl)bindable).ShowItem();
        }

        private static void PositionChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var carousel = (CarouselViewControl)bindable;
            carousel.ShowItem();
            // The event carries the new position. The command below gets null, so anything it
            // needs must come from the bound Position.
            carousel.PositionSelected?.Invoke(carousel, new PositionSelectedEventArgs { NewValue = carousel.Position });

            if (carousel.PositionSelectedCommand != null && carousel.PositionSelectedCommand.CanExecute(null))
            {
                carousel.PositionSelectedCommand.Execute(null);
            }
        }

        private void ShowItem()
        {
            // ElementAtOrDefault walks the sequence up to Position, and an index past the end or
            // below zero yields null. For example, three items with Position 5 give null and blank
            // the control.
            var item = ItemsSource?.Cast<object>().ElementAtOrDefault(Position);

            // A null item at a valid index is treated like a missing one, so the control shows
            // nothing rather than an empty template.
            if (item == null || ItemTemplate == null)
            {
                Content = null;
                return;
            }

            // A new view is created on every call, so any state held in the previous view is lost
            // on each change. The cast requires the template to produce a View.
            var view = (View)ItemTemplate.CreateContent();
            view.BindingContext = item;
            Content = view;
        }
    }
}
