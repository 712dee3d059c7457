// Stand-in for the phone's platform (the Android/iOS head): its language setting.
using System.Globalization;
using TortaTra.Mobile.PRO.Application.Interfaces.Localization;

namespace TortaTra.Mobile.PRO.Platform
{
    /// <summary>
    /// The phone's language (PhonePlatform.DeviceCulture), and the culture the app runs in.
    /// </summary>
    internal sealed class LocalizationService : ILocalizationService
    {
        public CultureInfo GetCurrentCultureInfo() => PhonePlatform.DeviceCulture;

        /// <summary>
        /// The calling thread and every thread after it take the culture, so strings and formats
        /// follow it on the main thread and in background work alike.
        /// </summary>
        public void SetLocale(CultureInfo cultureInfo)
        {
            CultureInfo.DefaultThreadCurrentCulture = cultureInfo;
            CultureInfo.DefaultThreadCurrentUICulture = cultureInfo;
            CultureInfo.CurrentCulture = cultureInfo;
            CultureInfo.CurrentUICulture = cultureInfo;
        }
    }
}
