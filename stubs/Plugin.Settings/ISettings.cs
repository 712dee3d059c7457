// Stand-in for Xam.Plugins.Settings (Plugin.Settings.Abstractions.ISettings): only the members the app calls.
using System;

namespace Plugin.Settings.Abstractions
{
    /// <summary>
    /// The app's key/value settings, kept across restarts.
    /// </summary>
    public interface ISettings
    {
        /// <summary>
        /// Returns the stored value of the key, or defaultValue when the key was never written.
        /// </summary>
        string GetValueOrDefault(string key, string defaultValue);
        Guid GetValueOrDefault(string key, Guid defaultValue);
        int GetValueOrDefault(string key, int defaultValue);

        void AddOrUpdateValue(string key, string value);
        void AddOrUpdateValue(string key, Guid value);
        void AddOrUpdateValue(string key, int value);
    }
}
