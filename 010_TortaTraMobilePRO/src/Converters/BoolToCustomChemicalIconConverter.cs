using System;
using System.Globalization;
using TortaTra.Mobile.PRO.Application.Models.UserInterface;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TortaTra.Mobile.PRO.Converters
{
    /// <summary>
    /// Whether a product meets the chemical filters, as its icon: yes is a check, no the deviation
    /// icon, unknown (null) a question mark. Also usable inline as a markup extension.
    /// </summary>
    public class BoolToCustomChemicalIconConverter : IValueConverter, IMarkupExtension
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is bool boolValue))
            {
                return AppIcon.QuestionCircle;
            }

            return boolValue ? AppIcon.IcCheck : AppIcon.IcStateDeviation;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
