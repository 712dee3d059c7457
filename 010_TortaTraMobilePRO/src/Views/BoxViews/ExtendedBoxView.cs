/*
 * Extends BoxView with bindable corner radius, border thickness, border color and shadow settings.
 * The class only stores these values and draws nothing from them itself. Every property defaults
 * to two-way binding mode.
 */
using Xamarin.Forms;

namespace TortaTra.Mobile.PRO.Views.BoxViews
{
    public class ExtendedBoxView : BoxView
    {
        /// <summary>
        /// The default is written as 0.0 because BindableProperty.Create rejects a default whose
        /// type does not match the declared double.
        /// </summary>
        public static readonly BindableProperty CornerRadiusProperty =
            BindableProperty.Create("CornerRadius",
            typeof(double),
            typeof(ExtendedBoxView),
            0.0,
            defaultBindingMode: BindingMode.TwoWay);
        public double CornerRadius
        {
            get => (double)GetValue(CornerRadiusProperty);
            set => SetValue(CornerRadiusProperty, value);
        }

        /// <summary>
        /// Unlike CornerRadius, this is an int, so fractional border widths cannot be set.
        /// </summary>
        public static readonly BindableProperty BorderThicknessProperty =
          BindableProperty.Create("BorderThickness",
            typeof(int),
            typeof(ExtendedBoxView),
            0,
            defaultBindingMode: BindingMode.TwoWay);

        public int BorderThickness
        {
            get => (int)GetValue(BorderThicknessProperty);
            set => SetValue(BorderThicknessProperty, value);
        }

        /// <summary>
        /// The default border color is white, while the default thickness is 0.
        /// </summary>
        public static readonly BindableProperty BorderColorProperty =
        BindableProperty.Create("BorderColor",
            typeof(Color),
            typeof(ExtendedBoxView),
            Color.White,
            defaultBindingMode: BindingMode.TwoWay);
        public Color BorderColor
        {
            get => (Color)GetValue(BorderColorProperty);
            set => SetValue(BorderColorProperty, value);
        }

        /// <summary>
        /// The shadow flag is off by default.
        /// </summary>
        public static readonly BindableProperty HasShadowProperty =
        BindableProperty.Create("HasShadow",
            typeof(bool),
            typeof(ExtendedBoxView),
            false,
            defaultBindingMode: BindingMode.TwoWay);

        public bool HasShadow
        {
            get => (bool)GetValue(HasShadowProperty);
            set => SetValue(HasShadowProperty, value);
        }
    }
}
