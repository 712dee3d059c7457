using System;
using System.Globalization;
using TortaTra.Mobile.PRO.Application.Models.Enums;
using Xamarin.Forms;

namespace TortaTra.Mobile.PRO.Converters
{
    /// <summary>
    /// A selected row is a ticked checkbox; back, a tick selects the row and no tick clears it.
    /// </summary>
    public class CellStatusToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is CellStatus status && status == CellStatus.Selected;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool isChecked && isChecked ? CellStatus.Selected : CellStatus.Default;
        }
    }
}
