using System;
using System.Globalization;
using TortaTra.Mobile.PRO.Application.Models.UserInterface;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TortaTra.Mobile.PRO.Converters
{
    /// <summary>
    /// A product status value as its icon: yes is a check, no an alert, unknown (null) a question
    /// mark. Also usable inline as a markup extension.
    /// </summary>
    public class BoolToIconConverter : IValueConverter, IMarkupExtension
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is bool boolValue))
            {
                return AppIcon.QuestionCircle;
            }

            return boolValue ? AppIcon.IcCheck : FalseIcon;
        }

        /// <summary>
        /// The icon for no.
        /// </summary>
        protected virtual AppIcon FalseIcon => AppIcon.IcAlert;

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
