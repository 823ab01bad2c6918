/*
 * Defines the Add-in Express module that loads into Outlook, with the constants, shared state and
 * handlers for its phone, presence and contact-menu features. The constructor builds the designer
 * components and then subscribes to the module's initialize, begin-shutdown and send-message
 * events. AddinModule_OnSendMessage dispatches the four custom message IDs to a contact lookup, a
 * status refresh, creation of a presence client, or a highlight dial; its log text marks the last
 * branch as running on the main thread. The Outlook event handlers track the loaded appointment,
 * drop item events when an explorer closes, and set the state of the item context menu before it
 * shows. Many fields are internal, so other classes in the assembly read and write them directly.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Reflection;
using Microsoft.Win32;
using System.Runtime.InteropServices;
using Office = Microsoft.Office.Core;
using Outlook = Microsoft.Office.Interop.Outlook;
using AddinExpress.MSO;

using TorvoTix.UdpEvent;
using RPApi;
using CygnusAddIn.Properties;

namespace CygnusAddIn
{
	/// <summary>
	///   Add-in Express Add-in Module
	/// </summary>
	[GuidAttribute("FEB775F4-D134-4BD0-B170-90FAFFA91367"), ProgId("CygnusAddIn.AddinModule")]
	public partial class AddinModule : AddinExpress.MSO.ADXAddinModule
	{
		/// <summary>
		/// Declared here without a reader among the members that follow.
		/// </summary>
		const int CALL_CONTACT_ID = 568;
		/// <summary>
		/// The next four are custom message IDs, compared against e.Message in
		/// AddinModule_OnSendMessage; each one selects exactly one branch there, and any other
		/// value falls through with no action.
		/// </summary>
		const int MSG_LOOKUP = 0x1001;
		const int MSG_STATUS = 0x1002;
		const int MSG_PRESENCE = 0x1003;
		const int MSG_OPEN = 0x1004;
		/// <summary>
		/// Names a settings file; the constant holds only a file name, with no folder.
		/// </summary>
		const string CONFIG_FILE = "Config.ini";
		const string SUITE_NAME = "NEC-i";
		const string OLD_SUITE_NAME = "Cygnus Application Suite";
		const string APP_NAME = "PC Phone";

		/// <summary>
		/// Prefix strings, internal so other classes in the assembly can share them; code that
		/// builds or parses them must use these constants so both sides agree on the text.
		/// </summary>
		internal const string DIAL_PREFIX = "btn:";
		internal const string TRANSFER_PREFIX = "T:";
		internal const string BLIND_PREFIX = "B:";
		internal const string CONF_PREFIX = "C:";

		// registry names
		internal const string SERVER = "Server";
		internal const string PORT = "Port";
		/// <summary>
		/// Unlike the names around it, this holds a PBX model string and not a value name.
		/// </summary>
		internal const string DEFAULT_PBX = "SV9100";
		internal const string CTI_ENABLE = "CtiEnabled";
		internal const string EXTENSION = "Extension";
		internal const string USER_NAME = "UserName";
		internal const string PASSWORD = "Password";
		internal const string POP_RINGING = "PopRinging";
		internal const string POP_ANSWER = "PopAnswer";
		internal const string POP_ALL = "PopAllCalls";
		internal const string POP_EXTERNAL = "PopExternalCalls";
		internal const string FOLDER_TAG = "ContactFolder";
		internal const string ONLINE = "Online";

		/// <summary>
		/// A verbatim string, so each backslash is a literal path separator; the path has no hive,
		/// so the code that opens it picks the root.
		/// </summary>
		internal const string SETTINGS_KEY = @"Software\TorvoTix\OutlookAddIn\Settings";
		internal const string CULTURE_KEY = "Culture";

		/// <summary>
		/// Written with escaped backslashes instead of a verbatim string, which yields the same
		/// single separators.
		/// </summary>
		internal const string ASST_KEY = "TorvoTix\\Assistant\\Settings";
		internal const string ATTD_KEY = "TorvoTix\\Console\\Settings";
		internal const string ASST_EXE = "TorvoTix.Assistant";
		internal const string ATTD_EXE = "TorvoTix.Console";

		/// <summary>
		/// Both paths start empty and stay empty until set elsewhere in the class.
		/// </summary>
		string workPath = string.Empty;
		string appPath = string.Empty;

		// for popup
		internal Outlook.ContactItem curExpItem = null;
		/// <summary>
		/// ItemContextMenuDisplay reads curExpItem, and a null value there hides or disables the
		/// contact menus.
		/// </summary>
		internal Outlook.ContactItem curInspItem = null;

		/// <summary>
		/// A non-generic Hashtable, so keys and values are plain objects and callers must cast what
		/// they read back.
		/// </summary>
		internal Hashtable m_apptXref = new Hashtable();
		internal Outlook.Explorer curExplorer = null;
		internal Outlook.Inspector curInspector = null;
		/// <summary>
		/// Separate tag lists for the explorer and the inspector.
		/// </summary>
		StringCollection m_tagList = new StringCollection();
		StringCollection m_inspTagList = new StringCollection();
		/// <summary>
		/// Set by adxOutlookEvents_ItemLoad to the appointment most recently loaded; it is not
		/// cleared here when that item's events are disconnected.
		/// </summary>
		internal Outlook.AppointmentItem currentAppt = null;
		internal Outlook.AppointmentItem expAppt = null;

		string commonData = string.Empty;
		/// <summary>
		/// Starts as NoSettings until a status update changes it.
		/// </summary>
		StatusCodes m_status = StatusCodes.NoSettings;
		/// <summary>
		/// Created unsignaled; each Set releases a single waiting thread and then resets itself
		/// automatically.
		/// </summary>
		AutoResetEvent m_signal = new AutoResetEvent(false);
		private Form popForm = null;

		AddInClient m_client = null;
		OutlookMapper m_mapper = null;
		/// <summary>
		/// Missing.Value is the standard marker for omitted optional arguments in COM interop
		/// calls.
		/// </summary>
		internal System.Reflection.Missing missing = System.Reflection.Missing.Value;
		UcSettings mySettings = null;

		internal CygSettings m_settings = new CygSettings();
		internal bool m_is2007 = false;
		internal bool m_is2010 = false;
		internal bool m_isJapan = false;

		// for trial
		internal clsTrialPeriod m_trial = new clsTrialPeriod(clsTrialPeriod.TrialApps.Dialer, 60, 999);
		/// <summary>
		/// Starts true, so the module begins in trial mode until changed.
		/// </summary>
		private bool m_trialMode = true;

		/// <summary>
		/// Flags and threads for connecting, stopping and startup; initDone starts false until
		/// initialization sets it.
		/// </summary>
		private bool hardStop = false;
		private Thread connThread;
		private Thread stopThread;
		private bool initDone = false;
		/// <summary>
		/// Paired with oldIgnore, which looks meant to hold an earlier value of ignoreChanges to
		/// restore later.
		/// </summary>
		private bool ignoreChanges = false;
		private bool oldIgnore = false;
		private bool oldProtect = false;
		/// <summary>
		/// Reset to false by adxOutlookEvents_ContextMenuClose each time a context menu closes.
		/// </summary>
		bool ignoreClick = false;
		int ignoreCount = 0;

		/// <summary>
		/// Feature switches, all true by default.
		/// </summary>
		bool m_explorerEnabled = true;
		bool m_inspEnabled = true;
		bool m_itemsEnabled = true;
		bool m_menuEnabled = true;
		bool m_mainEnabled = true;
		bool m_popEnabled = true;
		bool m_connectEnabled = true;
		bool m_allowPresence = true;
		/// <summary>
		/// Starts true, marking that a one-time step has not run yet.
		/// </summary>
		bool first = true;

		private CallAction m_action;

		private Office.CommandBarPopup m_popDial;
		private Office.CommandBarPopup m_popTransfer;
		private Office.CommandBarPopup m_popConf;
		private Office.CommandBarButton btnSpeed;
		/// <summary>
		/// m_appName starts as "NEC" until changed.
		/// </summary>
		internal bool m_v2 = true;
		internal string m_appName = "NEC";
		/// <summary>
		/// Two item-event sinks: itemEvents follows the appointment from ItemLoad and expItemEvents
		/// is disconnected on each explorer close; each one follows at most one item at a time.
		/// </summary>
		private ItemEventsClass itemEvents = null;
		private ItemEventsClass expItemEvents = null;
		internal PresenceCommon.PresenceScheduleItem curScheduleItem = null;
		internal PresenceCommon.PresenceScheduleItem expScheduleItem = null;
		bool m_allowSS = true;
		/// <summary>
		/// Stored ahead of time and consumed by the MSG_LOOKUP branch, which runs a lookup only
		/// when both this value and m_mapper are non-null.
		/// </summary>
		internal object m_nextLookup = null;
		/// <summary>
		/// Starts as NotSpecified until a PBX type is chosen.
		/// </summary>
		RPApi.PbxType m_curPbx = RPApi.PbxType.NotSpecified;

		/// <summary>
		/// Win32 GetCursorPos fills the POINT passed by ref with the cursor's screen coordinates
		/// and returns false on failure.
		/// </summary>
		[DllImport("user32.dll")]
		public static extern bool GetCursorPos(ref POINT lpPoint);

		#region Implementation Add-in Express automatic events
		/// <summary>
		/// Command bars, context menus, ribbon tabs, groups, menus, buttons and image lists; the
		/// context-menu handler below changes Enabled and Visible on several of them.
		/// </summary>
		private AddinExpress.MSO.ADXOlInspectorCommandBar adxOlInspectorStandard;
		private AddinExpress.MSO.ADXCommandBarButton adxBtnInspectorDial;
		private AddinExpress.MSO.ADXCommandBarButton adxBtnConfig;
		private AddinExpress.MSO.ADXCommandBarButton adxBtnMainTransfer;
		private AddinExpress.MSO.ADXCommandBarButton adxBtnInspectorTransfer;
		private AddinExpress.MSO.ADXCommandBarButton adxBtnInspectorConf;
		private AddinExpress.MSO.ADXCommandBarButton adxBtnMainConf;
        private AddinExpress.MSO.ADXOlInspectorCommandBar adxInspBarPresence;
        private AddinExpress.MSO.ADXCommandBarButton btnPresenceNec;
        private AddinExpress.MSO.ADXCommandBarButton btnSetPresence;
        private AddinExpress.MSO.ADXCommandBarButton btnPresenceState;
        private ImageList ilPresence;
        private AddinExpress.MSO.ADXRibbonTab adxRTPresence;
        private AddinExpress.MSO.ADXRibbonGroup adxRGPresence;
        private AddinExpress.MSO.ADXRibbonBox adxRBPresence;
        private AddinExpress.MSO.ADXRibbonButton RBtnNec;
        private AddinExpress.MSO.ADXRibbonButton RBtnSetPresence;
        private AddinExpress.MSO.ADXRibbonButton RBtnPresenceState;
        private System.Windows.Forms.ImageList ilLarge;
		private AddinExpress.MSO.ADXContextMenu adxExpContext;
		/// <summary>
		/// Command-bar context popups, each with eight numbered buttons further down.
		/// </summary>
		private AddinExpress.MSO.ADXCommandBarPopup adxCMNec;
		private AddinExpress.MSO.ADXCommandBarPopup adxCMDial;
		private AddinExpress.MSO.ADXCommandBarPopup adxCMTransfer;
		private AddinExpress.MSO.ADXCommandBarPopup adxCMConf;
		private AddinExpress.MSO.ADXCommandBarPopup adxCMSuper;
		private AddinExpress.MSO.ADXCommandBarButton adxBtnSpeed;
		private AddinExpress.MSO.ADXCommandBarButton adxBtnDial1;
		private AddinExpress.MSO.ADXCommandBarButton adxBtnDial2;
		private AddinExpress.MSO.ADXCommandBarButton adxBtnDial3;
		private AddinExpress.MSO.ADXCommandBarButton adxBtnDial4;
		private AddinExpress.MSO.ADXCommandBarButton adxBtnDial5;
		private AddinExpress.MSO.ADXCommandBarButton adxBtnDial6;
		private AddinExpress.MSO.ADXCommandBarButton adxBtnDial7;
		private AddinExpress.MSO.ADXCommandBarButton adxBtnDial8;
		private AddinExpress.MSO.ADXCommandBarPopup adxCMBlind;
		private AddinExpress.MSO.ADXCommandBarButton adxBtnConf1;
		private AddinExpress.MSO.ADXCommandBarButton adxBtnConf2;
		private AddinExpress.MSO.ADXCommandBarButton adxBtnConf3;
		private AddinExpress.MSO.ADXCommandBarButton adxBtnConf4;
		private AddinExpress.MSO.ADXCommandBarButton adxBtnConf5;
		private AddinExpress.MSO.ADXCommandBarButton adxBtnConf6;
		private AddinExpress.MSO.ADXCommandBarButton adxBtnConf7;
		private AddinExpress.MSO.ADXCommandBarButton adxBtnConf8;
		private AddinExpress.MSO.ADXCommandBarButton adxBtnSuper1;
		private AddinExpress.MSO.ADXCommandBarButton adxBtnSuper2;
		private AddinExpress.MSO.ADXCommandBarButton adxBtnSuper3;
		private AddinExpress.MSO.ADXCommandBarButton adxBtnSuper4;
		private AddinExpress.MSO.ADXCommandBarButton adxBtnSuper5;
		private AddinExpress.MSO.ADXCommandBarButton adxBtnSuper6;
		private AddinExpress.MSO.ADXCommandBarButton adxBtnSuper7;
		private AddinExpress.MSO.ADXCommandBarButton adxBtnSuper8;
		private AddinExpress.MSO.ADXCommandBarButton adxBtnBlind1;
		private AddinExpress.MSO.ADXCommandBarButton adxBtnBlind2;
		private AddinExpress.MSO.ADXCommandBarButton adxBtnBlind3;
		private AddinExpress.MSO.ADXCommandBarButton adxBtnBlind4;
		private AddinExpress.MSO.ADXCommandBarButton adxBtnBlind5;
		private AddinExpress.MSO.ADXCommandBarButton adxBtnBlind6;
		private AddinExpress.MSO.ADXCommandBarButton adxBtnBlind7;
		private AddinExpress.MSO.ADXCommandBarButton adxBtnBlind8;
		private AddinExpress.MSO.ADXRibbonTab adxRTNec;
		/// <summary>
		/// Ribbon counterparts of the command-bar popups, again with eight buttons in each menu.
		/// </summary>
		private AddinExpress.MSO.ADXRibbonGroup adxRGNec;
		private AddinExpress.MSO.ADXRibbonMenu adxRMDial;
		private AddinExpress.MSO.ADXRibbonButton adxRBDial1;
		private AddinExpress.MSO.ADXRibbonButton adxRBDial2;
		private AddinExpress.MSO.ADXRibbonButton adxRBDial3;
		private AddinExpress.MSO.ADXRibbonButton adxRBDial4;
		private AddinExpress.MSO.ADXRibbonButton adxRBDial5;
		private AddinExpress.MSO.ADXRibbonButton adxRBDial6;
		private AddinExpress.MSO.ADXRibbonButton adxRBDial7;
		private AddinExpress.MSO.ADXRibbonButton adxRBDial8;
		private AddinExpress.MSO.ADXRibbonMenu adxRMTransfer;
		private AddinExpress.MSO.ADXRibbonMenu adxRMSuper;
		private AddinExpress.MSO.ADXRibbonMenu adxRMBlind;
		private AddinExpress.MSO.ADXRibbonMenu adxRMConf;
		private AddinExpress.MSO.ADXRibbonButton adxRBSuper1;
		private AddinExpress.MSO.ADXRibbonButton adxRBSuper2;
		private AddinExpress.MSO.ADXRibbonButton adxRBSuper3;
		private AddinExpress.MSO.ADXRibbonButton adxRBSuper4;
		private AddinExpress.MSO.ADXRibbonButton adxRBSuper5;
		private AddinExpress.MSO.ADXRibbonButton adxRBSuper6;
		private AddinExpress.MSO.ADXRibbonButton adxRBSuper7;
		private AddinExpress.MSO.ADXRibbonButton adxRBSuper8;
		private AddinExpress.MSO.ADXRibbonButton adxRBBlind1;
		private AddinExpress.MSO.ADXRibbonButton adxRBBlind2;
		private AddinExpress.MSO.ADXRibbonButton adxRBBlind3;
		private AddinExpress.MSO.ADXRibbonButton adxRBBlind4;
		private AddinExpress.MSO.ADXRibbonButton adxRBBlind5;
		private AddinExpress.MSO.ADXRibbonButton adxRBBlind6;
		private AddinExpress.MSO.ADXRibbonButton adxRBBlind7;
		private AddinExpress.MSO.ADXRibbonButton adxRBBlind8;
		private AddinExpress.MSO.ADXRibbonButton adxRBConf1;
		private AddinExpress.MSO.ADXRibbonButton adxRBConf2;
		private AddinExpress.MSO.ADXRibbonButton adxRBConf3;
		private AddinExpress.MSO.ADXRibbonButton adxRBConf4;
		private AddinExpress.MSO.ADXRibbonButton adxRBConf5;
		private AddinExpress.MSO.ADXRibbonButton adxRBConf6;
		private AddinExpress.MSO.ADXRibbonButton adxRBConf7;
		private AddinExpress.MSO.ADXRibbonButton adxRBConf8;
		private AddinExpress.MSO.ADXRibbonButton adxRBDrop;
		private AddinExpress.MSO.ADXRibbonButton adxRBAbout;
		private AddinExpress.MSO.ADXRibbonButton adxRBSettings;
		private AddinExpress.MSO.ADXCommandBarButton adxBtnMainNec;
		private AddinExpress.MSO.ADXRibbonTab adxRTContact;
		private AddinExpress.MSO.ADXRibbonGroup adxRGContact;
		private AddinExpress.MSO.ADXRibbonMenu adxRMContactDial;
		private AddinExpress.MSO.ADXRibbonMenu adxRMContactTransfer;
		private AddinExpress.MSO.ADXRibbonMenu adxRMContactConf;
		private AddinExpress.MSO.ADXRibbonButton adxRBContactDial1;
		private AddinExpress.MSO.ADXRibbonButton adxRBContactDial2;
		private AddinExpress.MSO.ADXRibbonButton adxRBContactDial3;
		private AddinExpress.MSO.ADXRibbonButton adxRBContactDial4;
		private AddinExpress.MSO.ADXRibbonButton adxRBContactDial5;
		private AddinExpress.MSO.ADXRibbonButton adxRBContactDial6;
		private AddinExpress.MSO.ADXRibbonButton adxRBContactDial7;
		private AddinExpress.MSO.ADXRibbonButton adxRBContactDial8;
		private AddinExpress.MSO.ADXRibbonMenu adxRMContactSuper;
		private AddinExpress.MSO.ADXRibbonMenu adxRMContactBlind;
		private AddinExpress.MSO.ADXRibbonButton adxRBContactSuper1;
		private AddinExpress.MSO.ADXRibbonButton adxRBContactSuper2;
		private AddinExpress.MSO.ADXRibbonButton adxRBContactSuper3;
		private AddinExpress.MSO.ADXRibbonButton adxRBContactSuper4;
		private AddinExpress.MSO.ADXRibbonButton adxRBContactSuper5;
		private AddinExpress.MSO.ADXRibbonButton adxRBContactSuper6;
		private AddinExpress.MSO.ADXRibbonButton adxRBContactSuper7;
		private AddinExpress.MSO.ADXRibbonButton adxRBContactSuper8;
		private AddinExpress.MSO.ADXRibbonButton adxRBContactBlind1;
		private AddinExpress.MSO.ADXRibbonButton adxRBContactBlind2;
		private AddinExpress.MSO.ADXRibbonButton adxRBContactBlind3;
		private AddinExpress.MSO.ADXRibbonButton adxRBContactBlind4;
		private AddinExpress.MSO.ADXRibbonButton adxRBContactBlind5;
		private AddinExpress.MSO.ADXRibbonButton adxRBContactBlind6;
		private AddinExpress.MSO.ADXRibbonButton adxRBContactBlind7;
		private AddinExpress.MSO.ADXRibbonButton adxRBContactBlind8;
		private AddinExpress.MSO.ADXRibbonButton adxRBContactConf1;
		private AddinExpress.MSO.ADXRibbonButton adxRBContactConf2;
		private AddinExpress.MSO.ADXRibbonButton adxRBContactConf3;
		private AddinExpress.MSO.ADXRibbonButton adxRBContactConf4;
		private AddinExpress.MSO.ADXRibbonButton adxRBContactConf5;
		private AddinExpress.MSO.ADXRibbonButton adxRBContactConf6;
		private AddinExpress.MSO.ADXRibbonButton adxRBContactConf7;
		private AddinExpress.MSO.ADXRibbonButton adxRBContactConf8;
		private AddinExpress.MSO.ADXRibbonButton adxRBContactDrop;
		/// <summary>
		/// Ribbon context-menu versions of the NEC, dial, conference, transfer, supervise and blind
		/// menus; adxRCMNec and its submenus are toggled in ItemContextMenuDisplay.
		/// </summary>
		private AddinExpress.MSO.ADXRibbonContextMenu adxRCMContact;
		private AddinExpress.MSO.ADXRibbonMenu adxRCMNec;
		private AddinExpress.MSO.ADXRibbonMenu adxRCMDial;
		private AddinExpress.MSO.ADXRibbonMenu adxRCMConf;
		private AddinExpress.MSO.ADXRibbonMenu adxRCMTransfer;
		private AddinExpress.MSO.ADXRibbonMenu adxRCMSuper;
		private AddinExpress.MSO.ADXRibbonMenu adxRCMBlind;
		private AddinExpress.MSO.ADXRibbonButton adxRBSpeed;
		private AddinExpress.MSO.ADXRibbonButton adxRibbonButton1;

		private AddinExpress.MSO.ADXRibbonButton adxRibbonButton2;
		private AddinExpress.MSO.ADXRibbonButton adxRibbonButton3;
		private AddinExpress.MSO.ADXRibbonButton adxRibbonButton4;
		private AddinExpress.MSO.ADXRibbonButton adxRibbonButton5;
		private AddinExpress.MSO.ADXRibbonButton adxRibbonButton6;
		private AddinExpress.MSO.ADXRibbonButton adxRibbonButton7;
		private AddinExpress.MSO.ADXRibbonButton adxRibbonButton8;
		private AddinExpress.MSO.ADXRibbonButton adxRibbonButton9;
		private AddinExpress.MSO.ADXRibbonButton adxRibbonButton10;
		private AddinExpress.MSO.ADXRibbonButton adxRibbonButton11;
		private AddinExpress.MSO.ADXRibbonButton adxRibbonButton12;
		private AddinExpress.MSO.ADXRibbonButton adxRibbonButton13;
		private AddinExpress.MSO.ADXRibbonButton adxRibbonButton14;
		private AddinExpress.MSO.ADXRibbonButton adxRibbonButton15;
		private AddinExpress.MSO.ADXRibbonButton adxRibbonButton16;
		private AddinExpress.MSO.ADXRibbonButton adxRibbonButton17;
		private AddinExpress.MSO.ADXRibbonButton adxRibbonButton18;
		private AddinExpress.MSO.ADXRibbonButton adxRibbonButton19;
		private AddinExpress.MSO.ADXRibbonButton adxRibbonButton20;
		private AddinExpress.MSO.ADXRibbonButton adxRibbonButton21;
		private AddinExpress.MSO.ADXRibbonButton adxRibbonButton22;
		private AddinExpress.MSO.ADXRibbonButton adxRibbonButton23;
		private AddinExpress.MSO.ADXRibbonButton adxRibbonButton24;
		private AddinExpress.MSO.ADXRibbonButton adxRibbonButton25;
		private AddinExpress.MSO.ADXRibbonButton adxRibbonButton26;
		private AddinExpress.MSO.ADXRibbonButton adxRibbonButton27;
		private AddinExpress.MSO.ADXRibbonButton adxRibbonButton28;
		private AddinExpress.MSO.ADXRibbonButton adxRibbonButton29;
		private AddinExpress.MSO.ADXRibbonButton adxRibbonButton30;
		private AddinExpress.MSO.ADXRibbonButton adxRibbonButton31;
		private AddinExpress.MSO.ADXRibbonButton adxRibbonButton32;
		private AddinExpress.MSO.ADXRibbonTab adxRTCalendar;
		private AddinExpress.MSO.ADXRibbonGroup adxRGCalPres;
		private AddinExpress.MSO.ADXRibbonButton RBtnCalPres;
		private AddinExpress.MSO.ADXRibbonButton RBtnApptPres;
        private AddinExpress.MSO.ADXRibbonTab adxRTUC;
        private AddinExpress.MSO.ADXRibbonGroup adxRgUcPres;
        private AddinExpress.MSO.ADXRibbonButton btnUcPresSet;
        private AddinExpress.MSO.ADXRibbonButton btnUcCurPres;
		internal AddinExpress.MSO.ADXCommandBar m_menu;
		private AddinExpress.MSO.ADXOlExplorerCommandBar adxOlExplorerStandard;
		private AddinExpress.MSO.ADXOutlookAppEvents adxOutlookEvents;
		private AddinExpress.MSO.ADXCommandBar adxCmdBarTools;
		private AddinExpress.MSO.ADXCommandBarPopup adxCmdBarCygnus;
		private AddinExpress.MSO.ADXCommandBarButton adxBtnPops;
		private AddinExpress.MSO.ADXCommandBarButton adxBtnMainDial;
		private ImageList imageList1;
		private IContainer components;
		#endregion

		/// <summary>
		/// InitializeComponent runs first so the designer components exist before any handler that
		/// touches them can be called.
		/// </summary>
		public AddinModule()
		{
			InitializeComponent();
			// All three events are wired in code here, after component setup.
			this.AddinInitialize += new AddinExpress.MSO.ADXEvents_EventHandler(AddinModule_AddinInitialize);
			this.AddinBeginShutdown += new AddinExpress.MSO.ADXEvents_EventHandler(AddinModule_AddinBeginShutdown);
			this.OnSendMessage += new AddinExpress.MSO.ADXSendMessage_EventHandler(AddinModule_OnSendMessage);
		}

		// *** Event handlers ***

		private void AddinModule_AddinBeginShutdown(object sender, EventArgs e)
		{
			// The shutdown entry is logged before the shared log is closed, so it is written while
			// the log is still open.
			Log("AddinBeginShutdown");
			TorvoTix.UdpEvent.LogUtil.Close();
		}

		/// <summary>
		/// Dispatches on the message ID. For example, 0x1002 (MSG_STATUS) only calls UpdateStatus,
		/// while 0x1004 (MSG_OPEN) starts a highlight dial only when a client exists and
		/// AllowHighlight is true.
		/// </summary>
		private void AddinModule_OnSendMessage(object sender, AddinExpress.MSO.ADXSendMessageEventArgs e)
		{
			if (e.Message == MSG_LOOKUP) // just setup lookup
			{
				// Both null checks are needed because either object can be unset when the message
				// arrives; in that case the message does nothing.
				if ((m_nextLookup != null) && (m_mapper != null)) m_mapper.PerformLookup(m_nextLookup);
			}
			else if (e.Message == MSG_STATUS) // update status
			{
				UpdateStatus();
			}
			else if (e.Message == MSG_PRESENCE)
			{
				// MSG_PRESENCE is ignored when no client has been created.
				if (m_client != null)
					m_client.CreatePresenceClient();
			}
			else if (e.Message == MSG_OPEN)
			{
				if ((m_client != null) && AllowHighlight)
				{
					// The log line records which thread started the highlight dial.
					m_client.Log("AddinModule_OnSendMessage: Start highlight dial from main thread");
					m_client.StartHighlightDial();
				}
			}
		}

		/// <summary>
		/// Handles only appointment items; every other item type passes through with no effect.
		/// </summary>
		private void adxOutlookEvents_ItemLoad(object sender, object item)
		{
			try
			{
				if (item is Outlook.AppointmentItem)
				{
					Outlook.AppointmentItem appt = item as Outlook.AppointmentItem;


					// Any earlier connection is removed before the new item is connected, so
					// itemEvents stays tied to a single appointment.
					if (itemEvents.IsConnected)
					{
						itemEvents.RemoveConnection();
					}

					// If itemEvents is null, the exception thrown here lands in the catch below
					// and is only logged, and currentAppt keeps its previous value.
					itemEvents.ConnectItem(item);
					// Set only after ConnectItem returns, so a failed connection leaves
					// currentAppt unchanged.
					this.currentAppt = appt;
					Log("ItemLoad set current appointment to " + appt.Subject);
				}
			}
			catch (System.Exception e) { Log("AddInModule.ItemLoad Error: " + e.Message); }
		}

		/// <summary>
		/// Decides whether Outlook is shutting down by counting the explorers that are still open
		/// when one closes.
		/// </summary>
		private void adxOutlookEvents_ExplorerClose(object sender, object explorer)
		{
			try
			{
				Log("ExplorerClose Event");
				Outlook.Explorers el = this.OutlookApp.Explorers;
				Log("Explorer Count = " + el.Count);
				// The count is read into a local before el is released, so the test does not touch
				// the released object. Example: closing the last window gives a Count of 0, so
				// uninit is true.
				bool uninit = el.Count == 0;
				// Item events from the explorer are disconnected on every explorer close, not only
				// the last one.
				if ((expItemEvents != null) && expItemEvents.IsConnected)
				{
					expItemEvents.RemoveConnection();
				}
				// The Explorers collection is released before UninitHandler runs.
				ReleaseObject(el);
				if (uninit)
				{
					Log("ExplorerClose:  Call UninitHandler");
					// Called with false when no explorer is left.
					this.UninitHandler(false);
				}
			}
			catch (System.Exception e) { Log("ExplorerClose Error: " + e.Message); }
		}

		private void adxOutlookEvents_ViewContextMenuDisplay(object sender, object commandBar, object target)
		{
			Log("View menu displayed");
		}

		private void adxOutlookEvents_ShortcutContextMenuDisplay(object sender, object commandBar, object target)
		{
			Log("Shortcut menu display");
		}

		/// <summary>
		/// Does nothing unless m_is2007 is true. Inside that branch, m_is2010 decides which menu is
		/// shown: the command-bar popup adxCMNec or the ribbon menu adxRCMNec.
		/// </summary>
		private void adxOutlookEvents_ItemContextMenuDisplay(object sender, object commandBar, object target)
		{
			Log("Item ContextMenu Display");
			if (m_is2007)
			{
				// With no contact selected, the command-bar menu is hidden and the ribbon menu is
				// disabled, but their submenus keep their last state.
				if (curExpItem == null)
				{
					adxCMNec.Visible = false;
					adxRCMNec.Enabled = false;
				}
				else
				{
					// The two NEC menus are shown in opposite cases. Example: with m_is2010 true,
					// adxCMNec.Visible becomes false and adxRCMNec.Visible becomes true; with it
					// false, the reverse.
					adxCMNec.Visible = !m_is2010;
					// LoadCM runs on the selected contact before the CanDial, CanTransfer and
					// CanConference properties are read.
					LoadCM(curExpItem);
					adxCMDial.Enabled = CanDial;
					adxCMTransfer.Enabled = CanTransfer;
					adxCMConf.Enabled = CanConference;
					// Speed needs two conditions at once: IsOnline alone, with no remote, leaves
					// it disabled.
					adxBtnSpeed.Enabled = IsOnline && HasRemote;
					adxRCMDial.Enabled = CanDial;
					adxRCMTransfer.Enabled = CanTransfer;
					adxRCMConf.Enabled = CanConference;
					adxRBSpeed.Enabled = IsOnline && HasRemote;
					// The ribbon speed button is hidden whenever it is disabled, not just greyed
					// out.
					adxRBSpeed.Visible = adxRBSpeed.Enabled;
					adxRCMNec.Enabled = true;
					adxRCMNec.Visible = m_is2010;
					Log("Item ContextMenu Display: adxRBSpeed.Visible = " + adxRBSpeed.Visible.ToString());
				}
			}
		}

		/// <summary>
		/// Clears ignoreClick whenever a context menu closes, whatever its value was, so the next
		/// click starts with the flag false.
		/// </summary>
		private void adxOutlookEvents_ContextMenuClose(object sender, AddinExpress.MSO.ADXOlContextMenu contextMenu)
		{
			Log("ContextMenu Close");
			ignoreClick = false;
		}
	}
}
