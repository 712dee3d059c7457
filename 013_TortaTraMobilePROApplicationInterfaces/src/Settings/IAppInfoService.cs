namespace TortaTra.Mobile.PRO.Application.Interfaces.Settings
{
    /// <summary>
    /// The installed app's version, as the app store knows it.
    /// </summary>
    public interface IAppInfoService
    {
        string GetAppCurrentVersion();
    }
}
