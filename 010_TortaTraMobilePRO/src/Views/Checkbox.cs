/*
 * Keeps the icon in step with IsChecked through the property's change callback. Taps go through
 * Toggle, which either writes IsChecked directly or only asks the command to change it.
 */
using System.Windows.Input;
using TortaTra.Mobile.PRO.Application.Models.UserInterface;
using TortaTra.Mobile.PRO.Extensions;
using TortaTra.Mobile.PRO.Views.Images;
using Xamarin.Forms;
using XamEffects;

namespace TortaTra.Mobile.PRO.Views
{
    /// <summary>
    /// A tick box. A tap (the XamEffects tap command on the box) runs CheckboxToggledCommand with
    /// the new value, which comes back through the IsChecked binding; with no command, the tap
    /// flips IsChecked.
    /// </summary>
    public class Checkbox : ContentView
    {
        public static readonly BindableProperty IsCheckedProperty = BindableProperty.Create(nameof(IsChecked), typeof(bool), typeof(Checkbox), false, propertyChanged: IsCheckedChanged);

        public static readonly BindableProperty CheckboxToggledCommandProperty = BindableProperty.Create(nameof(CheckboxToggledCommand), typeof(ICommand), typeof(Checkbox), null);

        private readonly ExtendedImage _image;

        public bool IsChecked
        {
            get => this.GetValue<bool>(IsCheckedProperty);
            set => SetValue(IsCheckedProperty, value);
        }

        public ICommand CheckboxToggledCommand
        {
            get => this.GetValue<ICommand>(CheckboxToggledCommandProperty);
            set => SetValue(CheckboxToggledCommandProperty, value);
        }

        public Checkbox()
        {
            // Starts on the unchecked icon because the change callback does not run for the
            // default false; setting IsChecked to true later swaps the icon.
            _image = new ExtendedImage { Source = AppIcon.CheckBoxUnchecked };
            Content = _image;

            XamEffects.Commands.SetTap(this, new Command(Toggle));
        }

        private void Toggle()
        {
            if (CheckboxToggledCommand == null)
            {
                IsChecked = !IsChecked;
            }
            else if (CheckboxToggledCommand.CanExecute(!IsChecked))
            {
                // IsChecked is left untouched here: tapping an unchecked box sends true, and the
                // icon changes only when the command's owner writes true back through the
                // IsChecked binding. If nothing writes back, the box stays as it was.
                CheckboxToggledCommand.Execute(!IsChecked);
            }
        }

        private static void IsCheckedChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var checkbox = (Checkbox)bindable;
            // The icon is the box's only visual state, and this callback keeps it in line with
            // IsChecked whether the value comes from a tap, a binding or code.
            checkbox._image.Source = (bool)newValue ? AppIcon.CheckBoxChecked : AppIcon.CheckBoxUnchecked;
        }
    }
}
