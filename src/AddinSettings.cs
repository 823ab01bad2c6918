/*
 * Holds the add-in settings as public fields on a serializable class. Fields without an
 * initializer start at false, null or zero, and PopRinging, PopExternal and UseSharedServices
 * start true.
 */
namespace CygnusAddIn {
    using System;
    using System.Windows.Forms;
    using PresenceCommon;
    [Serializable()]
    public class AddinSettings {
		public bool CtiEnabled;
		public bool AutoStart;
        public bool PopAnswer;
        public bool PopAllCalls;
        public string Server;
        public string UserName;
        public string Password;
        public bool EnableHighlightDial;
        /// <summary>
        /// Keys is a flags enumeration, so the hotkey can combine a key with modifiers.
        /// </summary>
        public Keys DialHotkey;
        public PresenceStates DefaultPresence;
        public string DefaultProfile;
		public bool IgnoreRemarks;
		public bool ApplyPresenceDefault;
		public bool UseProfile;
		public bool MonitorActivity;
		public bool PopRinging = true;
		public bool PopExternal = true;
        public string ContactFolder = string.Empty;
        public bool UseSharedServices = true;
		public int XmlPort = 80;
		public int ActivityTimeout = 15;
    }
}
