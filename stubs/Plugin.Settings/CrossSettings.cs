// Stand-in for Xam.Plugins.Settings (Plugin.Settings.CrossSettings), which is not served: the
// settings are kept per key in a small JSON file under the app-data folder, as on a phone.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;
using Plugin.Settings.Abstractions;

namespace Plugin.Settings
{
    public static class CrossSettings
    {
        private static readonly Lazy<ISettings> _current = new Lazy<ISettings>(() => new FileSettings());

        /// <summary>
        /// The JSON file the settings live in. Defaults to settings.json in a folder named after
        /// the app under LocalApplicationData; the host (or a test) may point it elsewhere.
        /// </summary>
        public static string FilePath { get; set; } = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
            Assembly.GetEntryAssembly()?.GetName().Name ?? "Plugin.Settings",
            "settings.json");

        public static ISettings Current => _current.Value;

        /// <summary>
        /// Reads the file on every call and writes it on every change, so values survive a restart
        /// and a changed FilePath is honoured at once.
        /// </summary>
        private class FileSettings : ISettings
        {
            private readonly object _lock = new object();

            public string GetValueOrDefault(string key, string defaultValue)
            {
                lock (_lock)
                {
                    return Load().TryGetValue(key, out var value) ? value : defaultValue;
                }
            }

            public Guid GetValueOrDefault(string key, Guid defaultValue)
            {
                var value = GetValueOrDefault(key, (string)null);
                return value == null ? defaultValue : Guid.Parse(value);
            }

            public int GetValueOrDefault(string key, int defaultValue)
            {
                var value = GetValueOrDefault(key, (string)null);
                return value == null ? defaultValue : int.Parse(value, CultureInfo.InvariantCulture);
            }

            public void AddOrUpdateValue(string key, string value)
            {
                lock (_lock)
                {
                    var values = Load();

                    // A null value clears the key, so its getter returns the caller's default again.
                    if (value == null)
                        values.Remove(key);
                    else
                        values[key] = value;

                    Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
                    File.WriteAllText(FilePath, JsonConvert.SerializeObject(values));
                }
            }

            public void AddOrUpdateValue(string key, Guid value) => AddOrUpdateValue(key, value.ToString());

            public void AddOrUpdateValue(string key, int value) => AddOrUpdateValue(key, value.ToString(CultureInfo.InvariantCulture));

            private Dictionary<string, string> Load()
            {
                if (!File.Exists(FilePath))
                    return new Dictionary<string, string>();

                return JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(FilePath))
                    ?? new Dictionary<string, string>();
            }
        }
    }
}
