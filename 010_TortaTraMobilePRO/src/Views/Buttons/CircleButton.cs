/*
 * Draws a round button from a Frame holding an icon centred in it. Setting DiameterRequest makes
 * the width and height requests equal and sets the Frame's corner radius to half of that, which
 * makes it round. The image and the Frame take this control as their binding context, so their
 * bindings follow its icon, opacity, border, shadow and background properties. The tap effect is
 * bound to Command.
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
    /// A round button with an icon in its middle that runs Command when tapped (the XamEffects tap
    /// command on the button). DiameterRequest sets its width and height together.
    /// </summary>
    public class CircleButton : ContentView
    {
        public static readonly BindableProperty IconProperty = BindableProperty.Create(nameof(Icon), typeof(AppIcon), typeof(CircleButton), AppIcon.None);

        /// <summary>
        /// The default is copied from VisualElement's opacity default, so the icon is fully opaque
        /// until this is set.
        /// </summary>
        public static readonly BindableProperty IconOpacityProperty = BindableProperty.Create(nameof(IconOpacity), typeof(double), typeof(CircleButton), VisualElement.OpacityProperty.DefaultValue);

        public static readonly BindableProperty BorderColorProperty = BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(CircleButton), Color.Transparent);

        public static readonly BindableProperty BorderThicknessProperty = BindableProperty.Create(nameof(BorderThickness), typeof(double), typeof(CircleButton), 0d);

        /// <summary>
        /// The change callback fires only when the value differs from the current one. While it
        /// stays at -1, no size requests or radius are set.
        /// </summary>
        public static readonly BindableProperty DiameterRequestProperty = BindableProperty.Create(nameof(DiameterRequest), typeof(double), typeof(CircleButton), -1d, propertyChanged: DiameterRequestChanged);

        public static readonly BindableProperty HasShadowProperty = BindableProperty.Create(nameof(HasShadow), typeof(bool), typeof(CircleButton), false);

        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(CircleButton), null);

        public AppIcon Icon
        {
            get => this.GetValue<AppIcon>(IconProperty);
            set => SetValue(IconProperty, value);
        }

        public double IconOpacity
        {
            get => this.GetValue<double>(IconOpacityProperty);
            set => SetValue(IconOpacityProperty, value);
        }

        public Color BorderColor
        {
            get => this.GetValue<Color>(BorderColorProperty);
            set => SetValue(BorderColorProperty, value);
        }

        /// <summary>
        /// Width of the border line; kept for the phone's renderer.
        /// </summary>
        public double BorderThickness
        {
            get => this.GetValue<double>(BorderThicknessProperty);
            set => SetValue(BorderThicknessProperty, value);
        }

        public double DiameterRequest
        {
            get => this.GetValue<double>(DiameterRequestProperty);
            set => SetValue(DiameterRequestProperty, value);
        }

        public bool HasShadow
        {
            get => this.GetValue<bool>(HasShadowProperty);
            set => SetValue(HasShadowProperty, value);
        }

        public ICommand Command
        {
            get => this.GetValue<ICommand>(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public CircleButton()
        {
            // Its own binding context is this control, so the paths below name this control's
            // properties.
            var image = new ExtendedImage
            {
                BindingContext = this,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            image.SetBinding(ExtendedImage.SourceProperty, nameof(Icon));
            image.SetBinding(OpacityProperty, nameof(IconOpacity));

            // With zero padding, nothing sits between the frame's edge and the centred image.
            var frame = new Frame { BindingContext = this, Padding = 0, Content = image };
            frame.SetBinding(Frame.BorderColorProperty, nameof(BorderColor));
            frame.SetBinding(Frame.HasShadowProperty, nameof(HasShadow));
            // The frame paints the control's BackgroundColor, so the fill follows the frame's
            // rounded corners.
            frame.SetBinding(BackgroundColorProperty, nameof(BackgroundColor));
            // DiameterRequestChanged casts Content to Frame, so Content must stay this Frame.
            Content = frame;

            SetBinding(XamEffects.Commands.TapProperty, new Binding(nameof(Command), source: this));
        }

        /// <summary>
        /// For example, setting 48 gives WidthRequest 48, HeightRequest 48 and CornerRadius 24,
        /// which makes a circle 48 units across.
        /// </summary>
        private static void DiameterRequestChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var circleButton = (CircleButton)bindable;
            // The property is declared as double, so the value always arrives as a boxed double.
            var diameter = (double)newValue;

            circleButton.WidthRequest = diameter;
            circleButton.HeightRequest = diameter;
            ((Frame)circleButton.Content).CornerRadius = (float)(diameter / 2);
        }
    }
}
