// Stand-in for the phone system's string-table library (Constants): the add-in's texts by key,
// English from the embedded Strings.txt, overridden by <install folder>\<culture>\Strings.txt when present.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;

namespace Constants
{
    public static class Strings
    {
        static Dictionary<string, string> table = new Dictionary<string, string>();

        static Strings()
        {
            Initialize("Strings", "");
        }

        /// <summary>Culture the texts are for; the invariant culture when the install folder has no folder for the UI culture.</summary>
        public static CultureInfo DefaultCulture { get; private set; } = CultureInfo.InvariantCulture;

        /// <summary>Picks the UI culture if appPath has a subfolder for it; returns its name ("" = neutral).</summary>
        public static string SetCulture(string appPath)
        {
            CultureInfo ci = Thread.CurrentThread.CurrentUICulture;
            DefaultCulture = ci.Name.Length > 0 && Directory.Exists(Path.Combine(appPath, ci.Name)) ? ci : CultureInfo.InvariantCulture;
            return DefaultCulture.Name;
        }

        /// <summary>Loads the table baseName: the embedded English texts, then the culture folder's file over them.</summary>
        public static void Initialize(string baseName, string appPath)
        {
            var t = new Dictionary<string, string>();
            using (var s = typeof(Strings).Assembly.GetManifestResourceStream(baseName + ".txt"))
            {
                Load(t, new StreamReader(s));
            }
            string local = Path.Combine(Path.Combine(appPath, DefaultCulture.Name), baseName + ".txt");
            if (DefaultCulture.Name.Length > 0 && File.Exists(local))
            {
                Load(t, File.OpenText(local));
            }
            table = t;
        }

        // Lines "key=text"; '#' starts a comment line.
        static void Load(Dictionary<string, string> t, TextReader reader)
        {
            using (reader)
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    int i = line.IndexOf('=');
                    if (i > 0 && !line.StartsWith("#"))
                    {
                        t[line.Substring(0, i)] = line.Substring(i + 1);
                    }
                }
            }
        }

        /// <summary>The text for key; an unknown key comes back as itself.</summary>
        public static string GetString(string key)
        {
            string s;
            return table.TryGetValue(key, out s) ? s : key;
        }

        public static bool HasString(string key)
        {
            return table.ContainsKey(key);
        }

        public static string Format(string format, object arg)
        {
            return string.Format(DefaultCulture, format, arg);
        }
    }
}
