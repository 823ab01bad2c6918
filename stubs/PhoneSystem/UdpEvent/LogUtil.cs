// Stands in for TorvoTix.UdpEvent.LogUtil of the phone system's client libraries: the process-wide
// log file (under LogPath, else WorkingFolder) that the add-in and the phone-system stand-ins write to.
using System;
using System.IO;

namespace TorvoTix.UdpEvent
{
    public static class LogUtil
    {
        private static readonly object sync = new object();
        private static StreamWriter writer;

        public static string WorkingFolder { get; set; } = AppDomain.CurrentDomain.BaseDirectory;
        public static string LogPath { get; set; }
        public static bool Verbose { get; set; }

        /// <summary>Opens (appends to) Log_yyyyMMdd.txt in LogPath, or in WorkingFolder when LogPath is not set.</summary>
        public static void Initialize()
        {
            lock (sync)
            {
                Close();
                string dir = string.IsNullOrEmpty(LogPath) ? WorkingFolder : LogPath;
                Directory.CreateDirectory(dir);
                writer = new StreamWriter(Path.Combine(dir, "Log_" + DateTime.Now.ToString("yyyyMMdd") + ".txt"), true);
                writer.AutoFlush = true;
            }
        }

        public static void Close()
        {
            lock (sync)
            {
                if (writer != null)
                {
                    writer.Dispose();
                    writer = null;
                }
            }
        }

        public static void Log(string msg)
        {
            lock (sync)
            {
                if (writer != null)
                {
                    writer.WriteLine("{0:yyyy-MM-dd HH:mm:ss.fff} [{1}] {2}", DateTime.Now, System.Threading.Thread.CurrentThread.ManagedThreadId, msg);
                }
            }
        }

        public static void Log(string format, params object[] args)
        {
            string msg = format;
            if (args != null && args.Length > 0)
            {
                try
                {
                    msg = string.Format(format, args);
                }
                catch (FormatException)
                {
                    msg = format + " " + string.Join(" ", args);
                }
            }
            Log(msg);
        }
    }
}
