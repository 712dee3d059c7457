using System;
using System.Globalization;
using TortaTra.Mobile.PRO.Application.Models.Enums;
using Xamarin.Forms;

namespace TortaTra.Mobile.PRO.Converters
{
    /// <summary>
    /// Aligns a button's text away from its icon: start beside an icon on the left, end beside an
    /// icon on the right, centred under or over an icon.
    /// </summary>
    public class ImageTextFlowToTextDirectionConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                case ImageTextFlow.IconOnLeft:
                    return TextAlignment.Start;
                case ImageTextFlow.IconOnRight:
                    return TextAlignment.End;
                default:
                    return TextAlignment.Center;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
