/*
 * Adds two bindable settings to the stock Button: UppercaseText, off by default, and
 * VerticalContentAlignment, centred by default. The class only stores them through the
 * bindable-property store and reads them back with the project's GetValue helper.
 */
using TortaTra.Mobile.PRO.Extensions;
using Xamarin.Forms;

namespace TortaTra.Mobile.PRO.Views.Buttons
{
    /// <summary>
    /// A button whose text the phone's renderer can show in capitals and align vertically.
    /// </summary>
    public class ExtendedButton : Button
    {
        public static readonly BindableProperty UppercaseTextProperty = BindableProperty.Create(nameof(UppercaseText), typeof(bool), typeof(ExtendedButton), false);

        /// <summary>
        /// Defaults to Center, so buttons that never set it keep their text vertically centred.
        /// </summary>
        public static readonly BindableProperty VerticalContentAlignmentProperty = BindableProperty.Create(nameof(VerticalContentAlignment), typeof(TextAlignment), typeof(ExtendedButton), TextAlignment.Center);

        public bool UppercaseText
        {
            get => this.GetValue<bool>(UppercaseTextProperty);
            set => SetValue(UppercaseTextProperty, value);
        }

        public TextAlignment VerticalContentAlignment
        {
            get => this.GetValue<TextAlignment>(VerticalContentAlignmentProperty);
            set => SetValue(VerticalContentAlignmentProperty, value);
        }
    }
}
