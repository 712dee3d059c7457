/*
 * Wraps one ExtendedImage and forwards four of its own bindable properties to it, so callers set
 * icon, tint, foreground and fill on the button while the image does the drawing. Clicks do not
 * come from the image: the constructor registers a XamEffects tap command on the button itself.
 * That tap command and a direct call to SendClicked both go through the same guarded path to
 * ClickCommand.
 */
using System.Windows.Input;
using TortaTra.Mobile.PRO.Application.Models.UserInterface;
using TortaTra.Mobile.PRO.Extensions;
using TortaTra.Mobile.PRO.Views.Images;
using Xamarin.Forms;
using XamEffects;

namespace TortaTra.Mobile.PRO.Views.Buttons
{
    /// <summary>
    /// An icon that runs ClickCommand with ClickCommandParameter when tapped. The tap is the
    /// XamEffects tap command on the button itself.
    /// </summary>
    public class ImageButton : ContentView
    {
        public static readonly BindableProperty SourceProperty = BindableProperty.Create(nameof(Source), typeof(AppIcon), typeof(ImageButton), AppIcon.None);

        public static readonly BindableProperty ClickCommandProperty = BindableProperty.Create(nameof(ClickCommand), typeof(ICommand), typeof(ImageButton), null);

        public static readonly BindableProperty ClickCommandParameterProperty = BindableProperty.Create(nameof(ClickCommandParameter), typeof(object), typeof(ImageButton), null);

        public static readonly BindableProperty FillColorProperty = BindableProperty.Create(nameof(FillColor), typeof(Color), typeof(ImageButton), Color.Transparent);

        public static readonly BindableProperty TintIconProperty = BindableProperty.Create(nameof(TintIcon), typeof(bool), typeof(ImageButton), false);

        public static readonly BindableProperty ForegroundProperty = BindableProperty.Create(nameof(Foreground), typeof(Color), typeof(ImageButton), Color.Default);

        public AppIcon Source
        {
            get => this.GetValue<AppIcon>(SourceProperty);
            set => SetValue(SourceProperty, value);
        }

        public ICommand ClickCommand
        {
            get => this.GetValue<ICommand>(ClickCommandProperty);
            set => SetValue(ClickCommandProperty, value);
        }

        public object ClickCommandParameter
        {
            get => this.GetValue<object>(ClickCommandParameterProperty);
            set => SetValue(ClickCommandParameterProperty, value);
        }

        public Color FillColor
        {
            get => this.GetValue<Color>(FillColorProperty);
            set => SetValue(FillColorProperty, value);
        }

        public bool TintIcon
        {
            get => this.GetValue<bool>(TintIconProperty);
            set => SetValue(TintIconProperty, value);
        }

        public Color Foreground
        {
            get => this.GetValue<Color>(ForegroundProperty);
            set => SetValue(ForegroundProperty, value);
        }

        public ImageButton()
        {
            // Pointing the image's BindingContext at this button makes the bindings below read the
            // button's properties instead of the inherited page context, so later changes to
            // Source, TintIcon, Foreground or FillColor reach the image.
            var image = new ExtendedImage { BindingContext = this };
            image.SetBinding(ExtendedImage.SourceProperty, nameof(Source));
            image.SetBinding(ExtendedImage.TintIconProperty, nameof(TintIcon));
            image.SetBinding(ExtendedImage.ForegroundProperty, nameof(Foreground));
            // The target here is the image's own BackgroundColor, filled from FillColor; with the
            // transparent default, whatever lies behind shows through.
            image.SetBinding(BackgroundColorProperty, nameof(FillColor));
            Content = image;

            // The tap is attached to the whole ContentView, so a tap anywhere in its bounds
            // counts, not only on the drawn icon.
            XamEffects.Commands.SetTap(this, new Command(SendClicked));
        }

        /// <summary>
        /// Does what a tap does: runs ClickCommand with ClickCommandParameter when it can execute.
        /// </summary>
        public void SendClicked()
        {
            // ClickCommandParameter is read once for CanExecute and again for Execute. A null
            // command or a false CanExecute makes the tap do nothing, without an error.
            if (ClickCommand != null && ClickCommand.CanExecute(ClickCommandParameter))
            {
                ClickCommand.Execute(ClickCommandParameter);
            }
        }
    }
}
