// Stand-in for the phone system's localisation library (Localization): reader of Windows-style INI
// files ([Section] then key=value lines, ';' comments; names case-insensitive).
using System;
using System.Collections.Generic;
using System.IO;

namespace Localization
{
    public class IniFile
    {
        readonly Dictionary<string, string> values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>A missing file reads as empty, so every read gives the caller's default.</summary>
        public IniFile(string path)
        {
            if (!File.Exists(path))
            {
                return;
            }
            string section = "";
            foreach (string raw in File.ReadAllLines(path))
            {
                string line = raw.Trim();
                int i = line.IndexOf('=');
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    section = line.Substring(1, line.Length - 2).Trim();
                }
                else if (i > 0 && !line.StartsWith(";"))
                {
                    values[section + "]" + line.Substring(0, i).Trim()] = line.Substring(i + 1).Trim();
                }
            }
        }

        public string ReadString(string section, string key, string defaultValue)
        {
            string v;
            return values.TryGetValue(section + "]" + key, out v) ? v : defaultValue;
        }

        /// <summary>true/false or a number (non-zero = true); anything else gives the default.</summary>
        public bool ReadBoolean(string section, string key, bool defaultValue)
        {
            string v = ReadString(section, key, null);
            bool b;
            int n;
            if (bool.TryParse(v, out b))
            {
                return b;
            }
            return int.TryParse(v, out n) ? n != 0 : defaultValue;
        }
    }
}
