/*
 * Maps a row's CellStatus to its background colour for a one-way binding, taking the colours from
 * the shared UserInterface constants.
 */
using System;
using System.Globalization;
using TortaTra.Mobile.PRO.Application.Models.Enums;
using Xamarin.Forms;

namespace TortaTra.Mobile.PRO.Converters
{
    /// <summary>
    /// A row's background: the cells' selected or disabled colour, otherwise none.
    /// </summary>
    public class CellStatusToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                case CellStatus.Selected:
                    return Constants.UserInterface.SelectedViewCellBackgroundColor;
                case CellStatus.Disabled:
                    return Constants.UserInterface.DisabledViewCellBackgroundColor;
                // Any other status, a null value or a value of another type lands here, so an
                // unset binding leaves the row transparent.
                default:
                    return Color.Transparent;
            }
        }

        /// <summary>
        /// One-way only: a binding that writes back gets NotSupportedException.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
