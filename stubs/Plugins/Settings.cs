// Stand-in for the Xam settings plug-in (Plugin.Settings), which NuGet here doesn't serve: keys and values kept in a JSON file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;
using Plugin.Settings.Abstractions;

namespace Plugin.Settings.Abstractions
{
    /// <summary>
    /// App-wide key and value storage that lasts across runs; a missing key reads as the given default.
    /// </summary>
    public interface ISettings
    {
        string GetValueOrDefault(string key, string defaultValue);

        int GetValueOrDefault(string key, int defaultValue);

        void AddOrUpdateValue(string key, string value);

        void AddOrUpdateValue(string key, int value);
    }
}

namespace Plugin.Settings
{
    public static class CrossSettings
    {
        private static JsonFileSettings current;

        /// <summary>
        /// The JSON file the settings live in: PELBELIX_SETTINGS if set, else settings.json under the local app data folder.
        /// </summary>
        public static string FilePath { get; set; } =
            Environment.GetEnvironmentVariable("PELBELIX_SETTINGS")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Pelbelix", "settings.json");

        /// <summary>
        /// The settings in FilePath, read again when FilePath changes.
        /// </summary>
        public static ISettings Current
        {
            get
            {
                var settings = current;
                if (settings == null || settings.FilePath != FilePath)
                {
                    current = settings = new JsonFileSettings(FilePath);
                }
                return settings;
            }
        }
    }

    internal class JsonFileSettings : ISettings
    {
        private readonly Dictionary<string, string> values;

        public JsonFileSettings(string filePath)
        {
            FilePath = filePath;
            values = File.Exists(filePath)
                ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(filePath))
                : null;
            values = values ?? new Dictionary<string, string>();
        }

        public string FilePath { get; }

        public string GetValueOrDefault(string key, string defaultValue)
        {
            lock (values)
            {
                string value;
                return values.TryGetValue(key, out value) ? value : defaultValue;
            }
        }

        public int GetValueOrDefault(string key, int defaultValue)
        {
            int value;
            return int.TryParse(GetValueOrDefault(key, (string)null), NumberStyles.Integer, CultureInfo.InvariantCulture, out value)
                ? value
                : defaultValue;
        }

        public void AddOrUpdateValue(string key, string value)
        {
            lock (values)
            {
                values[key] = value;
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
                File.WriteAllText(FilePath, JsonConvert.SerializeObject(values, Formatting.Indented));
            }
        }

        public void AddOrUpdateValue(string key, int value)
        {
            AddOrUpdateValue(key, value.ToString(CultureInfo.InvariantCulture));
        }
    }
}
