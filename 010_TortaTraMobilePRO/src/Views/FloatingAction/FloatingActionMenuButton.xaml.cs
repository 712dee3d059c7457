/*
 * Turns a floating action button into a menu toggle: tapping it rotates the button and shows or
 * hides FloatingActionItemWrapper entries plus an optional background view. Entries are inserted
 * into the button's own parent layout whenever MenuItems is set or the button's size changes, and
 * each entry's animation behavior is collected so the open state can be pushed to all of them
 * together. Hiding the button closes the menu, and the button's TranslationY is mirrored onto the
 * behaviors while the menu is open.
 */
using TortaTra.Mobile.PRO.Application.Models.Enums;
using TortaTra.Mobile.PRO.Behaviors;
using TortaTra.Mobile.PRO.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Xamarin.Forms;


namespace TortaTra.Mobile.PRO.Views.FloatingAction
{
    public class FloatingActionMenuButton : FloatingActionButton
    {
        private bool _isFloatingMenuVisible;

        public static readonly BindableProperty MenuItemsProperty = BindableProperty.Create(
           nameof(MenuItems),
           typeof(IList<FloatingActionItemWrapper>),
           typeof(FloatingActionMenuButton),
           default,
           BindingMode.OneWay,
           propertyChanged: MenuItemsChanged);


        public static readonly BindableProperty BackgroundViewProperty = BindableProperty.Create(
            nameof(BackgroundView),
            typeof(View),
            typeof(FloatingActionMenuButton),
            default,
            BindingMode.OneWay);

        public static readonly BindableProperty MenuDirectionProperty = BindableProperty.Create(
          nameof(MenuDirection),
          typeof(FloatingMenuDirection),
          typeof(FloatingActionMenuButton),
          FloatingMenuDirection.Up,
          BindingMode.OneWay);

        public IList<FloatingActionItemWrapper> MenuItems
        {
            get => this.GetValue<IList<FloatingActionItemWrapper>>(MenuItemsProperty);
            set => SetValue(MenuItemsProperty, value);
        }

        public View BackgroundView
        {
            get => this.GetValue<View>(BackgroundViewProperty);
            set => SetValue(BackgroundViewProperty, value);
        }

        public FloatingMenuDirection MenuDirection
        {
            get => this.GetValue<FloatingMenuDirection>(MenuDirectionProperty);
            set => SetValue(MenuDirectionProperty, value);
        }

        /// <summary>
        /// The setter only stores the flag and raises PropertyChanged; showing and hiding the
        /// entries happens in TriggerFloatingMenuAsync.
        /// </summary>
        public bool IsFloatingMenuVisible
        {
            get => _isFloatingMenuVisible;
            set
            {
                _isFloatingMenuVisible = value;
                OnPropertyChanged(nameof(IsFloatingMenuVisible));
            }
        }

        /// <summary>
        /// Behaviors of the entries inserted so far; it only grows, one element per inserted entry.
        /// </summary>
        private IList<FloatingMenuAnimationBehavior> _floatingBehaviors = new List<FloatingMenuAnimationBehavior>();

        public FloatingActionMenuButton()
        {
            SizeChanged += FloatingActionMenuButton_SizeChanged;
            PropertyChanged += FloatingActionMenuButton_PropertyChanged;
        }

        /// <summary>
        /// Each tap requests the opposite of the current state.
        /// </summary>
        public override async Task SendClickedAsync()
        {
            await TriggerFloatingMenuAsync(!IsFloatingMenuVisible);            
        }

        /// <summary>
        /// Returns at once when the menu is already in the requested state. Opening spins the
        /// button to 180 then back to 135 degrees; closing spins to -45 then back to 0. The flag,
        /// the behaviors and BackgroundView change only after the animation has been awaited.
        /// </summary>
        public async Task TriggerFloatingMenuAsync(bool value)
        {
            if (value == IsFloatingMenuVisible)
                return;

            if (IsFloatingMenuVisible)
            {
                await this.RotateTo(-45, 150, Easing.Linear);
                await this.RotateTo(0, 100, Easing.Linear);
            }
            else
            {
                await this.RotateTo(180, 150, Easing.Linear);
                await this.RotateTo(135, 100, Easing.Linear);
            }

            IsFloatingMenuVisible = value;

            foreach (var item in _floatingBehaviors)
                item.IsVisible = IsFloatingMenuVisible;

            if (BackgroundView != null)
                BackgroundView.IsVisible = IsFloatingMenuVisible;
        }

        private void FloatingActionMenuButton_SizeChanged(object sender, EventArgs e)
        {
            LoadMenuItems();
        }

        private static void MenuItemsChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (!(bindable is FloatingActionMenuButton floatingActionMenuButton))
                return;

            floatingActionMenuButton.LoadMenuItems();
        }

        /// <summary>
        /// Runs only with a non-empty MenuItems and a parent that is a Layout&lt;View&gt;;
        /// otherwise nothing changes and a later size change or MenuItems update tries again.
        /// </summary>
        private void LoadMenuItems()
        {
            if (MenuItems == null || !MenuItems.Any())
                return;

            var parent = this.GetParentView();
            if (parent == null)
                return;

            if (parent is Layout<View> layoutParent)
                AddFloatingMenuToLayoutParent(layoutParent);
        }

        private void AddFloatingMenuToLayoutParent(Layout<View> layoutParent)
        {
            // Positions start at 1 so the first entry sits one slot past the button. Every entry
            // is inserted at the button's original index, ahead of the button in the child list.
            int index = 1;
            int itemIndex = layoutParent.Children.IndexOf(this);
            foreach (var floatingItemWrapper in MenuItems)
            {
                floatingItemWrapper.ParentButton = this;
                floatingItemWrapper.Position = index;
                floatingItemWrapper.MenuDirection = MenuDirection;

                // Stops at the first entry that is already a child, so the repeated calls from
                // size changes add no duplicate children or behaviors; that entry's ParentButton,
                // Position and MenuDirection are still reassigned first.
                if (layoutParent.Children.Any(c => c == floatingItemWrapper))
                    break;

                _floatingBehaviors.Add(floatingItemWrapper.AnimationBehavior);
                layoutParent.Children.Insert(itemIndex, floatingItemWrapper);
                index++;
            }
        }

        private async void FloatingActionMenuButton_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Hiding the button also closes its menu.
            if (e.PropertyName == IsVisibleProperty.PropertyName)
            {
                if (!IsVisible)
                    await TriggerFloatingMenuAsync(false);

            }
            else if (e.PropertyName == TranslationYProperty.PropertyName)
            {
                // Copied only while open, so behaviors of a closed menu keep their last
                // TranslationY.
                if (!IsFloatingMenuVisible)
                    return;

                foreach (var c in _floatingBehaviors)
                    c.TranslationY = TranslationY;
            }
        }
    }
}
