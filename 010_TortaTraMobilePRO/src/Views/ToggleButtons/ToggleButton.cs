/*
 * Implements an image button that flips a bound boolean, IsToggled, on every tap and shows one of
 * two icons to match it. A tap runs a fixed sequence: an optional awaited "changing" command
 * receives the coming value, the state flips, the overridable DoWorkAsync hook runs, and an
 * optional "changed" command receives the final value. Subclasses use the hook to do real work and
 * may set IsToggled back inside it. The displayed icon is recomputed whenever IsToggled or either
 * icon property changes, and once at construction.
 */
using TortaTra.Mobile.PRO.Application.Models.UserInterface;
using TortaTra.Mobile.PRO.Commands;
using TortaTra.Mobile.PRO.Extensions;
using TortaTra.Mobile.PRO.Resources;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace TortaTra.Mobile.PRO.Views.ToggleButtons
{
    public class ToggleButton : Buttons.ImageButton
    {
        public bool IsToggled { get => this.GetValue<bool>(IsToggledProperty); set => SetValue(IsToggledProperty, value); }

        /// <summary>
        /// Two-way, so a tap also writes the new state back to a bound view-model property, and a
        /// change from the binding side updates the icon without running any commands.
        /// </summary>
        public static readonly BindableProperty IsToggledProperty = BindableProperty.Create("IsToggled", typeof(bool), typeof(ToggleButton), false, BindingMode.TwoWay, null, IsToggledChanged);

        public AppIcon ToggledIcon
        {
            get => this.GetValue<AppIcon>(ToggledIconProperty);
            set => SetValue(ToggledIconProperty, value);
        }

        public static readonly BindableProperty ToggledIconProperty = BindableProperty.Create("ToggledIcon", typeof(AppIcon), typeof(ToggleButton), AppIcon.none, BindingMode.OneWay, null, ToggledIconChanged);

        public AppIcon UnToggledIcon
        {
            get => this.GetValue<AppIcon>(UnToggledIconProperty);
            set => SetValue(UnToggledIconProperty, value);
        }

        public static readonly BindableProperty UnToggledIconProperty = BindableProperty.Create("UnToggledIcon", typeof(AppIcon), typeof(ToggleButton), AppIcon.none, BindingMode.OneWay, null, UnToggledIconChanged);

        private static void UnToggledIconChanged(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as ToggleButton)?.UpdateActiveIcon();
        }

        private static void ToggledIconChanged(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as ToggleButton)?.UpdateActiveIcon();
        }

        /// <summary>
        /// Awaited before the flip and given the value the toggle is about to take; it runs only if
        /// CanExecute returns true for that value.
        /// </summary>
        public IAsyncCommand ToggleStatusChangingCommand
        {
            get => this.GetValue<IAsyncCommand>(ToggleStatusChangingCommandProperty);
            set => SetValue(ToggleStatusChangingCommandProperty, value);
        }

        public static readonly BindableProperty ToggleStatusChangingCommandProperty = BindableProperty.Create("ToggleStatusChangingCommand", typeof(IAsyncCommand), typeof(ToggleButton));


        /// <summary>
        /// Receives the state after DoWorkAsync, which can differ from the tapped value if a
        /// subclass reverted it.
        /// </summary>
        public ICommand ToggleStatusChangedCommand
        {
            get => this.GetValue<ICommand>(ToggleStatusChangedCommandProperty);
            set => SetValue(ToggleStatusChangedCommandProperty, value);
        }

        public static readonly BindableProperty ToggleStatusChangedCommandProperty = BindableProperty.Create("ToggleStatusChangedCommand", typeof(ICommand), typeof(ToggleButton));

        public ToggleButton()
        {
            // Every click starts the tap sequence in OnScreenTapped.
            ClickCommand = new Command(ToggleStatus);
            UpdateActiveIcon();
        }

        private void ToggleStatus()
        {
            OnScreenTapped();
        }

        private void ToggleStatusChanged(bool status)
        {
            if (ToggleStatusChangedCommand != null && ToggleStatusChangedCommand.CanExecute(status))
            {
                ToggleStatusChangedCommand.Execute(status);
            }
        }

        private async Task ToggleStatusChangingAsync(bool status)
        {
            if (ToggleStatusChangingCommand != null && ToggleStatusChangingCommand.CanExecute(status))
            {
                await ToggleStatusChangingCommand.ExecuteAsync(status);
            }
        }

        /// <summary>
        /// Empty by default, so a plain toggle button only flips and notifies.
        /// </summary>
        protected virtual async Task DoWorkAsync()
        {
        }

        /// <summary>
        /// Returns void so the synchronous click command can start it, and callers cannot await its
        /// end. Example: from false, the changing command gets true, IsToggled becomes true,
        /// DoWorkAsync runs, and the changed command gets true, or false if the hook reverted it.
        /// </summary>
        public async void OnScreenTapped()
        {
            await ToggleStatusChangingAsync(!IsToggled);

            IsToggled = !IsToggled;

            await DoWorkAsync();

            ToggleStatusChanged(IsToggled);
        }

        private static void IsToggledChanged(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as ToggleButton)?.UpdateActiveIcon();
        }

        private void UpdateActiveIcon()
        {
            // Copies the current laid-out width into the size requests before the image changes,
            // so the button keeps its width when the new icon loads. Before layout Width is
            // negative, and the rounded check then skips this step.
            var width = Width;
            if (System.Math.Round(width) > 0)
            {
                MinimumWidthRequest = width;
                WidthRequest = width;
            }

            // The chosen icon follows IsToggled even when it was changed by a binding rather than
            // a tap.
            if (IsToggled)
            {
                Source = ToggledIcon;
            }
            else
            {
                Source = UnToggledIcon;
            }
        }
    }
}
