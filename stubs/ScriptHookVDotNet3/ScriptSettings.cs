// Stand-in for ScriptHookVDotNet 3's ScriptSettings: an ini file of [sections] and key = value
// lines. A relative path is taken from the game's folder, here the host's base directory.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;

namespace GTA
{
    public class ScriptSettings
    {
        Dictionary<string, string> values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public static ScriptSettings Load(string filename)
        {
            var settings = new ScriptSettings();
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, filename.Replace('\\', Path.DirectorySeparatorChar));
            if (!File.Exists(path))
            {
                return settings;
            }
            string section = "";
            foreach (string raw in File.ReadAllLines(path))
            {
                string line = raw.Trim();
                int equals = line.IndexOf('=');
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    section = line.Substring(1, line.Length - 2).Trim();
                }
                else if (equals > 0 && !line.StartsWith(";"))
                {
                    settings.values[section + "]" + line.Substring(0, equals).Trim()] = line.Substring(equals + 1).Trim();
                }
            }
            return settings;
        }

        /// <summary>
        /// A missing section or key, or a value that does not parse, gives the default.
        /// </summary>
        public T GetValue<T>(string section, string name, T defaultValue)
        {
            string value;
            if (!values.TryGetValue(section + "]" + name, out value))
            {
                return defaultValue;
            }
            try
            {
                return (T)TypeDescriptor.GetConverter(typeof(T)).ConvertFromInvariantString(value);
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }
    }
}
