using System;
using System.Globalization;
using Xamarin.Forms;

namespace TortaTra.Mobile.PRO.Converters
{
    /// <summary>
    /// A toggled button's background is the selected colour, an untoggled one white.
    /// </summary>
    public class BoolToBackgroundColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool isToggled && isToggled ? Constants.UserInterface.SelectedViewCellBackgroundColor : Color.White;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
