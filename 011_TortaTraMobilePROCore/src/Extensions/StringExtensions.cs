using System.ComponentModel;

namespace TortaTra.Mobile.PRO.Core.Extensions
{
    public static class StringExtensions
    {
        /// <summary>
        /// Converts the text to T with T's type converter; null, empty or unconvertible text gives
        /// default(T).
        /// </summary>
        public static T ConvertTo<T>(this string value)
        {
            if (string.IsNullOrWhiteSpace(value))
                return default(T);

            try
            {
                return (T)TypeDescriptor.GetConverter(typeof(T)).ConvertFromInvariantString(value);
            }
            catch
            {
                return default(T);
            }
        }
    }
}
