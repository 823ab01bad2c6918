// Stands in for RPApi's CygSettings (the phone system's Settings.xml, read with XmlSerializer) and
// clsTrialPeriod (the evaluation period: its start is recorded in the registry on the first run).
using System;
using System.IO;
using System.Xml.Serialization;
using Microsoft.Win32;

namespace RPApi
{
    [Serializable]
    public class CygSettings
    {
        /// <summary>"AJ…" Japan, "B…" UK, else US (e.g. "A-24").</summary>
        public string PhoneType { get; set; } = string.Empty;
        /// <summary>Shared Services (presence) server and its remoting port.</summary>
        public string ServiceIP { get; set; } = string.Empty;
        public int ServicePort { get; set; }
        /// <summary>This machine's address towards the PBX; empty: not bound.</summary>
        public string LocalIP { get; set; } = string.Empty;
        public string CtiExtension { get; set; } = string.Empty;
        public bool EnableSvc { get; set; }
        public bool UseRemoteCallControl { get; set; }
        public bool TrialMode { get; set; } = true;
        public LicenseMode License { get; set; }

        public static CygSettings Load(string path)
        {
            using (FileStream fs = File.OpenRead(path))
            {
                return (CygSettings)new XmlSerializer(typeof(CygSettings)).Deserialize(fs);
            }
        }
    }

    public class clsTrialPeriod
    {
        public enum TrialApps
        {
            Dialer,
            tapBetaApp,
        }

        private const string TRIAL_KEY = @"Software\TorvoTix\Trial";
        private readonly DateTime start;
        private readonly int days;

        /// <param name="days">length of the trial</param>
        /// <param name="reserved">not used by this stand-in (999 at every caller)</param>
        public clsTrialPeriod(TrialApps app, int days, int reserved)
        {
            this.days = days;
            using (RegistryKey rk = Registry.CurrentUser.CreateSubKey(TRIAL_KEY))
            {
                string value = rk.GetValue(app.ToString()) as string;
                if (value == null)
                {
                    start = DateTime.Now;
                    rk.SetValue(app.ToString(), start.ToString("o"));
                }
                else if (!DateTime.TryParse(value, null, System.Globalization.DateTimeStyles.RoundtripKind, out start))
                {
                    start = DateTime.MinValue;   // an unreadable start counts as long past
                }
            }
        }

        public bool TrialPeriodExpired
        {
            get { return DateTime.Now > start.AddDays(days); }
        }
    }
}
