using System;
using System.Globalization;
using Xamarin.Forms;

namespace TortaTra.Mobile.PRO.Converters
{
    /// <summary>
    /// Picks a grid row: the row in the parameter (0 or 1) while the value is false, the other
    /// row while it is true, so two views bound this way swap places.
    /// </summary>
    public class BoolToIntConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var row = System.Convert.ToInt32(parameter, CultureInfo.InvariantCulture);

            return value is bool boolValue && boolValue ? 1 - row : row;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
