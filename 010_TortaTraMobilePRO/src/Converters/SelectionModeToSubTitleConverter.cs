using System;
using System.Globalization;
using TortaTra.Mobile.PRO.Application.Models.Enums;
using Xamarin.Forms;

namespace TortaTra.Mobile.PRO.Converters
{
    /// <summary>
    /// The line beside "Find product" that says what the product is found for: adding to a
    /// project or checking; nothing when it is only viewed.
    /// </summary>
    public class SelectionModeToSubTitleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                case ProductsSelectionMode.ToAdd:
                    return Resources.Resources.AddProducts;
                case ProductsSelectionMode.ToCheck:
                    return Resources.Resources.CheckProduct;
                default:
                    return string.Empty;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
