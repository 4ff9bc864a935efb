// Stand-in for Xam.Plugins.Settings (Plugin.Settings), which no registry serves.
// A real key/value store: values are kept in memory and written to a file of "key=value" lines
// in the user's application-data folder, so they outlive the process as on a phone.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Plugin.Settings.Abstractions;

namespace Plugin.Settings
{
    public static class CrossSettings
    {
        private static ISettings current;

        public static ISettings Current
        {
            get { return current ?? (current = new FileSettings(DefaultPath())); }
            set { current = value; }
        }

        private static string DefaultPath()
        {
            string path = Environment.GetEnvironmentVariable("PLUGIN_SETTINGS_FILE");
            if (!string.IsNullOrEmpty(path))
                return path;
            string folder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            if (string.IsNullOrEmpty(folder))
                folder = Path.GetTempPath();
            return Path.Combine(folder, "galriVio", "settings.txt");
        }
    }

    /// <summary>Key/value settings kept in a file, one "key=value" line each (values escaped).</summary>
    public class FileSettings : ISettings
    {
        private readonly string path;
        private readonly Dictionary<string, string> values = new Dictionary<string, string>();
        private readonly object sync = new object();

        public FileSettings(string path)
        {
            this.path = path;
            if (path != null && File.Exists(path))
            {
                foreach (string line in File.ReadAllLines(path))
                {
                    int at = line.IndexOf('=');
                    if (at > 0)
                        values[Uri.UnescapeDataString(line.Substring(0, at))] = Uri.UnescapeDataString(line.Substring(at + 1));
                }
            }
        }

        public string GetValueOrDefault(string key, string defaultValue)
        {
            lock (sync)
                return values.TryGetValue(key, out string value) ? value : defaultValue;
        }

        public bool AddOrUpdateValue(string key, string value)
        {
            lock (sync)
            {
                if (value == null)
                    values.Remove(key);
                else
                    values[key] = value;
                Save();
            }
            return true;
        }

        public void Clear()
        {
            lock (sync)
            {
                values.Clear();
                Save();
            }
        }

        private void Save()
        {
            if (path == null)
                return;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            File.WriteAllLines(path, values.Select(pair => Uri.EscapeDataString(pair.Key) + "=" + Uri.EscapeDataString(pair.Value)));
        }
    }
}

namespace Plugin.Settings.Abstractions
{
    /// <summary>
    /// Only string values go through this interface, and it has no Remove or Contains, unlike the
    /// plugin's ISettings, which offers typed overloads for numbers, booleans, dates and more along
    /// with those members.
    /// </summary>
    public interface ISettings
    {
        string GetValueOrDefault(string key, string defaultValue);

        bool AddOrUpdateValue(string key, string value);

        void Clear();
    }
}
