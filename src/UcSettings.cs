namespace CygnusAddIn {
    using System;
    /// <summary>
    /// The add-in's settings, kept in UcSettings.xml by XmlSerializer. It replaces AddinSettings
    /// (migrated in LoadSettings) with the same defaults; the hotkey and default presence are kept
    /// as their enum names, and the screen-pop options sit in CrmSettings.
    /// </summary>
    [Serializable()]
    public class UcSettings {
		public bool CtiEnabled;
		public bool AutoStart;
        public string Server;
        public string UserName;
        public string Password;
        public bool EnableHighlightDial;
        public string DialHotkey;
        public string DefaultPresence;
        public string DefaultProfile;
		public bool IgnoreRemarks;
		public bool ApplyPresenceDefault;
		public bool UseProfile;
		public bool MonitorActivity;
        public string ContactFolder = string.Empty;
        public bool UseSharedServices = true;
		public int XmlPort = 80;
		public int ActivityTimeout = 15;
        public CrmSettings CrmSettings = new CrmSettings();
    }

    /// <summary>
    /// Screen-pop options: pop on ringing (the default) or on answer, for all calls or only
    /// external ones.
    /// </summary>
    [Serializable()]
    public class CrmSettings {
        public bool PopRinging = true;
        public bool PopAnswer;
        public bool PopAllCalls;
    }
}
