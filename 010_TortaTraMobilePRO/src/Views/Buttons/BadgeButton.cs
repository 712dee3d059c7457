/*
 * Builds its whole content in code. A one-cell Grid holds an icon and a label that lies over the
 * icon's top-right corner. Both children bind to this control's own properties, because the Grid's
 * binding context is the control itself. A value set on the control therefore reaches the children
 * only through these bindings. The tap effect is bound separately to Command.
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
    /// An icon with a small badge (e.g. a count) on its corner that runs Command when tapped (the
    /// XamEffects tap command on the button).
    /// </summary>
    public class BadgeButton : ContentView
    {
        /// <summary>
        /// Despite its name, it holds an AppIcon, defaulting to AppIcon.None; it is bound onto the
        /// inner ExtendedImage's Source.
        /// </summary>
        public static readonly BindableProperty ImageSourceProperty = BindableProperty.Create(nameof(ImageSource), typeof(AppIcon), typeof(BadgeButton), AppIcon.None);

        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(BadgeButton), null);

        public static readonly BindableProperty BadgeTextProperty = BindableProperty.Create(nameof(BadgeText), typeof(string), typeof(BadgeButton), null);

        /// <summary>
        /// Color.Default leaves the badge's background at the platform default until a colour is
        /// set.
        /// </summary>
        public static readonly BindableProperty BadgeBackgroundColorProperty = BindableProperty.Create(nameof(BadgeBackgroundColor), typeof(Color), typeof(BadgeButton), Color.Default);

        public static readonly BindableProperty BadgeTextColorProperty = BindableProperty.Create(nameof(BadgeTextColor), typeof(Color), typeof(BadgeButton), Color.Default);

        /// <summary>
        /// The default is copied from Label's own font size default, so the badge looks like a
        /// plain label until this is set.
        /// </summary>
        public static readonly BindableProperty BadgeFontSizeProperty = BindableProperty.Create(nameof(BadgeFontSize), typeof(double), typeof(BadgeButton), Label.FontSizeProperty.DefaultValue);

        public AppIcon ImageSource
        {
            get => this.GetValue<AppIcon>(ImageSourceProperty);
            set => SetValue(ImageSourceProperty, value);
        }

        public ICommand Command
        {
            get => this.GetValue<ICommand>(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public string BadgeText
        {
            get => this.GetValue<string>(BadgeTextProperty);
            set => SetValue(BadgeTextProperty, value);
        }

        public Color BadgeBackgroundColor
        {
            get => this.GetValue<Color>(BadgeBackgroundColorProperty);
            set => SetValue(BadgeBackgroundColorProperty, value);
        }

        public Color BadgeTextColor
        {
            get => this.GetValue<Color>(BadgeTextColorProperty);
            set => SetValue(BadgeTextColorProperty, value);
        }

        public double BadgeFontSize
        {
            get => this.GetValue<double>(BadgeFontSizeProperty);
            set => SetValue(BadgeFontSizeProperty, value);
        }

        public BadgeButton()
        {
            // The 5-unit margin insets the icon on all sides, while the badge is not inset and so
            // sits further out, at the corner.
            var image = new ExtendedImage { Margin = 5 };
            image.SetBinding(ExtendedImage.SourceProperty, nameof(ImageSource));

            // End and Start put the label at the top-right of the single cell. It is added after
            // the image, so it draws on top of it.
            var badge = new Label
            {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Center
            };
            badge.SetBinding(Label.TextProperty, nameof(BadgeText));
            badge.SetBinding(Label.TextColorProperty, nameof(BadgeTextColor));
            badge.SetBinding(Label.FontSizeProperty, nameof(BadgeFontSize));
            // This is the label's own BackgroundColor, so only the badge is coloured, not the
            // whole button.
            badge.SetBinding(BackgroundColorProperty, nameof(BadgeBackgroundColor));

            // The explicit context keeps the children from inheriting the caller's view model, so
            // the paths above resolve against this control.
            Content = new Grid { BindingContext = this, Children = { image, badge } };

            // The source is given as this because the control's own binding context comes from its
            // parent. A bare path would look up Command there.
            SetBinding(XamEffects.Commands.TapProperty, new Binding(nameof(Command), source: this));
        }
    }
}
