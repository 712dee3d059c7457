// Stand-in for the phone's platform (the Android/iOS head): the installed app's package.
using TortaTra.Mobile.PRO.Application.Interfaces.Settings;

namespace TortaTra.Mobile.PRO.Platform
{
    /// <summary>
    /// The version of the installed app package (PhonePlatform.AppVersion).
    /// </summary>
    internal sealed class AppInfoService : IAppInfoService
    {
        public string GetAppCurrentVersion() => PhonePlatform.AppVersion;
    }
}
