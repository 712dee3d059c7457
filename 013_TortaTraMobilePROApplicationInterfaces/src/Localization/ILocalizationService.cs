using System.Globalization;

namespace TortaTra.Mobile.PRO.Application.Interfaces.Localization
{
    /// <summary>
    /// The device's culture, and the culture the app's strings are shown in.
    /// </summary>
    public interface ILocalizationService
    {
        CultureInfo GetCurrentCultureInfo();
        void SetLocale(CultureInfo cultureInfo);
    }
}
