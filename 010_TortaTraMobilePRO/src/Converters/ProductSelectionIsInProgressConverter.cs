using System;
using System.Globalization;
using TortaTra.Mobile.PRO.Application.Models.Enums;
using Xamarin.Forms;

namespace TortaTra.Mobile.PRO.Converters
{
    /// <summary>
    /// True while the product is being picked to be added to a project or checked, the modes in
    /// which the product overview offers its submit bar.
    /// </summary>
    public class ProductSelectionIsInProgressConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is ProductsSelectionMode mode
                && (mode == ProductsSelectionMode.ToAdd || mode == ProductsSelectionMode.ToCheck);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
