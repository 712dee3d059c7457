namespace TortaTra.Mobile.PRO.Core.Enums
{
    /// <summary>
    /// Language chosen in the app's settings row.
    /// </summary>
    public enum AppLanguage
    {
        English = 0,
        Norwegian = 1
    }
}
