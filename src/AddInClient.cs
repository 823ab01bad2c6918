/*
 * Connects a desktop add-in to a telephony call-control server over .NET Remoting. It uses one of
 * two routes: through a phone application it starts locally and whose remoting port it reads from
 * the registry, or straight to a shared-services server whose address comes from the PBX settings.
 * Initialize and InitProc get an ICtiManager proxy, register a TCP channel, and build a UDP event
 * receiver, falling back to polling when a test notify never arrives. They then start a keep-alive
 * timer. OpenDevice opens the user's device and routes monitor events into CallStateChange,
 * CallInfoChange, RemoveCall and DeviceChange, which keep m_calls, m_callEntries and m_callXref up
 * to date. Transfer, conference, presence, highlight dialing and activity tracking all hang off
 * that device, and Suspend, Resume and Shutdown take them down or rebuild them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Http;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Remoting.Lifetime;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Constants;
using TorvoTix.CtiClient;
using TorvoTix.Directory;
using TorvoTix.UdpEvent;
using PresenceClient;
using PresenceCommon;
using RPApi;

namespace CygnusAddIn
{
    /// <summary>
    /// A single instance holds all connection, device, call-table and dialog state. Most members
    /// are internal so other classes in the assembly can read them directly, and the fields double
    /// as the shared state that links the event handlers, the timer callback and the thread-pool
    /// workers below.
    /// </summary>
    internal class AddInClient
    {
        #region Constants
        /// <summary>
        /// Process name that MonitorProcess searches for, and the default m_exeName until SetPaths
        /// finds the executable under another name.
        /// </summary>
        internal const string REMOTE_APP_NAME = "ZalraTix";
        /// <summary>
        /// Per-user registry key read by SetPaths and Initialize. It holds an install folder
        /// (REMOTE_APP_DIR), an explicit executable path (EXE_KEY) and the BindTo flag.
        /// </summary>
        internal const string BASE_KEY = @"Software\TorvoTix\CtiPhone";
        internal const string REMOTE_APP_DIR = "Path";
        internal const string EXE_KEY = "Exe";
        /// <summary>
        /// Value parsed with bool.TryParse into boundToIp. When it is true, InitRemoting binds the
        /// channel to m_settings.LocalIP, provided that address still belongs to this host.
        /// </summary>
        internal const string BIND_TO_KEY = "BindTo";
        /// <summary>
        /// Size of the m_addrNames cache. GetNameForAddress caches names only for addresses below
        /// this value and asks the device again for every larger address.
        /// </summary>
        internal const int MAX_ADDRS = 240;
        /// <summary>
        /// Owner string given to OpenDevice and CloseDevice: the machine name, a fixed middle
        /// segment, then the user. Every open and close path builds it with this same format from
        /// the same two values, so the strings they send match.
        /// </summary>
        internal const string OWNER_FMT = "{0}/Outlook/{1}";
        /// <summary>
        /// Host name that GetPbxAddress resolves through DNS. On success the constant itself is
        /// returned, not the address it resolved to.
        /// </summary>
        private const string DEFAULT_SV9100_NAME = "SV9100";
        #endregion
        #region Public Variables
        /// <summary>
        /// Raised by EnableCommands with the fresh feature mask after every refresh, including
        /// refreshes that fail and publish None. A null value means no listener is attached.
        /// </summary>
        internal EnableCommandsEvent CommandUpdate;
        /// <summary>
        /// Proxy to the phone application's RmtMgr. It is set only on the phone-application path of
        /// InitProc and stays null in shared-services mode, which is how Resume, KeepAliveProc and
        /// AddToSpeedDial tell the two modes apart.
        /// </summary>
        internal RmtMgr m_remote;
        /// <summary>
        /// Remote CTI manager proxy. A non-null value means InitProc got a manager; Shutdown and
        /// the error path of InitProc set it back to null.
        /// </summary>
        internal ICtiManager m_manager;
        /// <summary>
        /// Opened device proxy. Most call-control methods use it without a null check, so they
        /// assume OpenDevice has succeeded. CloseDevice, Suspend, Shutdown and Remote_Exited set it
        /// to null.
        /// </summary>
        internal RPCtiDevice m_device;
        /// <summary>
        /// Set once ConnectSharedServices has built the manager proxy. After that the same manager
        /// also serves presence, activity state is sent with SetClientState, and KeepAliveProc
        /// skips the separate lease renewal for presCtiManager.
        /// </summary>
        internal bool m_remoteCC;
        /// <summary>
        /// Descriptor of this client's own device. It is kept across Suspend so Resume can reopen
        /// the same device ID, and DeviceChange updates its states in place.
        /// </summary>
        internal DeviceDescriptor m_devDesc;
        internal CtiUser m_curUser;
        internal DeviceDescriptorList m_devList;
        /// <summary>
        /// Last feature mask read from the device. Dial and the Can* properties test bits in it,
        /// and it is None whenever there is no device or the device did not answer.
        /// </summary>
        internal TelephonyFeatures m_curMask;
        /// <summary>
        /// Every call currently known, found by Handle. Each event replaces the stored descriptor,
        /// so the previous one is still available to carry a caller name forward.
        /// </summary>
        internal CallDescriptorList m_calls;
        /// <summary>
        /// Display rows. One row can hold several calls, such as a consult or conference leg
        /// together with the original call. Its index is the row number passed to
        /// UpdateActiveTable.
        /// </summary>
        internal CallEntryList m_callEntries;
        /// <summary>
        /// Maps each call handle to the row that contains it. Several handles can point to one row;
        /// RemoveCall deletes the mapping when it removes the call.
        /// </summary>
        internal Dictionary<int, CallTableEntry> m_callXref;
        /// <summary>
        /// Address-name cache indexed by address number. Null means the name has not been fetched
        /// yet; an empty string means the device had no name for that address.
        /// </summary>
        internal string[] m_addrNames;
        /// <summary>
        /// First conference call seen. Later plain calls on the same address are folded into its
        /// row, and RemoveCall clears it when that call goes away.
        /// </summary>
        internal CallDescriptor confCall;
        /// <summary>
        /// Most recent call to reach Connected. It is cleared when that call reports any other
        /// state. UnholdCall holds it first, and CheckActivityStatus counts it as phone use.
        /// </summary>
        internal CallDescriptor actCall;
        /// <summary>
        /// Row of the call that was active when the destination dialog opened. Consult calls with
        /// no row of their own are attached to it.
        /// </summary>
        internal CallTableEntry activeEntry;
        /// <summary>
        /// First row whose call was neither holding nor offering. It is the fallback parent for
        /// consult and conference legs that arrive without a row.
        /// </summary>
        internal CallTableEntry currentRow;
        /// <summary>
        /// Length of internal numbers as reported by the manager. Caller IDs longer than this count
        /// as external for CRM pops.
        /// </summary>
        internal int m_dialPlanLength;
        internal string m_appPath;
        internal  bool m_suspended;
        /// <summary>
        /// Timer that runs KeepAliveProc: every 60 s when InitProc starts it, every 30 s after
        /// Resume. Other code pauses it with Change(Infinite); only Shutdown disposes it.
        /// </summary>
        internal System.Threading.Timer m_keepAlive;
        internal LicenseMode m_acquiredLicense;
        /// <summary>
        /// Set when the UDP notify test fails. OpenDevice passes it to each new CtiEventMonitor,
        /// and InitProc also switches an existing listener, so events are then fetched by polling.
        /// </summary>
        internal bool m_polled;
        /// <summary>
        /// Chooses SOAP instead of binary formatters when InitRemoting builds the channel.
        /// </summary>
        internal bool m_useSoap;
        /// <summary>
        /// UDP receiver built in InitProc. CheckEventSink adjusts its LocalEndpoint, and it is
        /// handed to each CtiEventMonitor that OpenDevice creates.
        /// </summary>
        internal UdpEventReceiver m_evtReceiver;
        #endregion
        #region Private Variables
        #region Client Application Members
        /// <summary>
        /// Event source for the open device. OpenDevice creates it and subscribes the stored
        /// handler delegates; CloseDevice unsubscribes them and releases it.
        /// </summary>
        internal CtiEventMonitor m_listener;
        /// <summary>
        /// Identifier for this instance, made once. It is used to Register with, send KeepAlive to
        /// and Release from the phone application's RmtMgr.
        /// </summary>
        internal string m_guid = Guid.NewGuid().ToString();
        /// <summary>
        /// Process name without extension, used by ApplicationActive to look for running phone
        /// processes.
        /// </summary>
        internal string m_exeName = REMOTE_APP_NAME;
        internal string m_exePath = string.Empty;
        internal string m_user = string.Empty;
        /// <summary>
        /// Owner string from the last OpenDevice. CloseDevice, Suspend and Resume rebuild it with
        /// OWNER_FMT when it is still empty.
        /// </summary>
        internal string m_owner = string.Empty;
        internal CygSettings m_settings = new CygSettings();
        /// <summary>
        /// Allows only one auto-start launch of the phone application. Initialize clears it the
        /// first time, whether it launched the process or found it already running.
        /// </summary>
        internal bool m_firstTime = true;
        internal DateTime m_lastEventTime = DateTime.Now;
        /// <summary>
        /// Last time phone use was seen. CheckActivityStatus treats it as user input, so a call in
        /// progress keeps the user Active.
        /// </summary>
        internal DateTime m_lastPhoneTime = DateTime.Now;
        /// <summary>
        /// Set by ClientShutdownEvent so that DestroyPresenceClient does not shut down a client
        /// that has already reported shutdown. CreatePresenceClient clears it for each new client.
        /// </summary>
        bool ClientShutdownComplete;
        PresenceClient.PresenceClient myPresenceClient;
        /// <summary>
        /// Manager used for presence and voice-mail access. In shared-services mode it is
        /// m_manager; otherwise it is a separate proxy fetched from ServiceIP and ServicePort.
        /// </summary>
        RPApi.ICtiManager presCtiManager;
        /// <summary>
        /// Set by ClientReadyEvent when a presence contact matches the current extension, and
        /// cleared on shutdown or before the ready logic runs again.
        /// </summary>
        bool presenceClientReady;
        /// <summary>
        /// These handler delegates are kept so that CloseDevice can unsubscribe exactly the
        /// instances that OpenDevice subscribed.
        /// </summary>
        CallStateEvent m_callStateHandler;
        CallRemoveEvent m_callRemoveHandler;
        CallInfoEvent m_callInfoHandler;
        CallReplyEvent m_callReplyHandler;
        DisplayChangeEvent m_displayChangeHandler;
        DeviceStateChangeEvent m_deviceChangeHandler;
        /// <summary>
        /// Serializes call events, so m_calls, m_callEntries, m_callXref, actCall and confCall are
        /// never updated by two handlers at once. RemoveCall does not take it.
        /// </summary>
        private object _EventLock = new object();
        /// <summary>
        /// A separate lock for device-state events, so they do not wait behind call processing.
        /// </summary>
        private object _BlfLock = new object();
        #endregion
        #region Server Settings
        internal string m_server = string.Empty;
        internal string m_svrPort = "8888";
        /// <summary>
        /// Port of the remote manager. It comes from the registry Port value in phone-application
        /// mode or from the PBX server settings in shared-services mode, and it is also the base
        /// for myPort.
        /// </summary>
        internal int m_port;
        /// <summary>
        /// Local port of the remoting channel. InitRemoting starts at m_port + 3 and steps by 2 on
        /// each bind failure; the UDP receiver then starts its own tries from this value.
        /// </summary>
        internal int myPort = 0;
        /// <summary>
        /// When set, and LocalIP belongs to this machine, the remoting channel binds to LocalIP and
        /// advertises it. It comes from the BindTo registry value.
        /// </summary>
        internal bool boundToIp = false;
        /// <summary>
        /// Last PBX host and XML port queried. InitProc asks the PBX for server settings again only
        /// when one of these two changes.
        /// </summary>
        internal string m_pbx = string.Empty;
        internal int m_xmlPort = 80;
        internal bool m_standAlone = false;
        /// <summary>
        /// Set at the end of InitProc, even after an exception. Initialize returns it only when a
        /// manager exists.
        /// </summary>
        internal bool m_initComplete = false;
        /// <summary>
        /// Tells KeepAliveProc to stop itself. Shutdown, Remote_Exited and keep-alive failures set
        /// it; a successful keep-alive round or re-arming the timer clears it.
        /// </summary>
        internal bool m_connectionDead = false;
        internal string m_providerName = string.Empty;
        /// <summary>
        /// Local time minus server time, recomputed on every read of ServerTime.
        /// CheckActivityStatus subtracts it to send timestamps in server time.
        /// </summary>
        internal TimeSpan m_svrTimeBias;
        internal DateTime m_svrTime;
        internal bool m_dialing = false;
        internal bool m_allowPresence = true;
        internal bool m_enablePresence = false;
        /// <summary>
        /// Hidden voice-mail profile. It is loaded when the presence client becomes ready and
        /// updated by SaveHiddenProfile; EditScheduledItem reads EnableAccess from it.
        /// </summary>
        internal HiddenProfile m_vmProfile = null;
        /// <summary>
        /// XML settings client for the PBX. InitProc uses it to read server settings and OpenDevice
        /// uses it to look up and check the user; it is created on first use.
        /// </summary>
        internal XmlProWrapper xp;
        #endregion
        #region Crm Support Members
        /// <summary>
        /// Contact lookup target. When it is null, every CRM pop and notification below is skipped.
        /// </summary>
        protected ContactMapper m_crm = null;
        /// <summary>
        /// Call that was active when a destination dialog opened. StopConference unholds it when no
        /// conference exists, and RemoveCall clears it when that call goes away.
        /// </summary>
        protected CallDescriptor destCall = null;
        /// <summary>
        /// Conference call that StopConference marks for unhold. CallStateChange unholds it on a
        /// thread-pool thread once the call reports Holding or Idle.
        /// </summary>
        protected CallDescriptor restoreCall = null;
        /// <summary>
        /// While this is non-null, UnholdCall returns without acting. CallStateChange clears it on
        /// the next event for that call.
        /// </summary>
        protected CallDescriptor unheldCall = null;
        /// <summary>
        /// One reusable form that hosts either the transfer panel or the conference panel. Its
        /// visibility, together with destState and pnlDest.Enabled, drives the dialog life cycle.
        /// </summary>
        protected Form fDest = null;
        protected Panel pnlDest = null;
        /// <summary>
        /// NoDest when no dialog is active. DestinationActive and every Can* property read it.
        /// </summary>
        protected DestinationStates destState = DestinationStates.NoDest;
        protected TorvoTix.CtiClient.TransferPanel transferPanel = null;
        protected TorvoTix.CtiClient.ConfPanel confPanel = null;
        protected string m_contactMgr = string.Empty;
        #endregion
        /// <summary>
        /// Captures highlighted text when the dial hot key is pressed. Its events are wired in the
        /// constructor, and StartHighlightDial and StopHighlightDial switch it on and off.
        /// </summary>
        internal HighlightGrabber m_hlGrabber = null;
        /// <summary>
        /// Created only on the shared-services path of OpenDevice, when the user is found. Shutdown
        /// turns idle detection off and drops it.
        /// </summary>
        internal ActivityMonitor m_actMon = null;
        /// <summary>
        /// Phone application process watched by MonitorProcess. ApplicationActive checks HasExited
        /// on it, and Remote_Exited clears it.
        /// </summary>
        private Process pRemote = null;
        /// <summary>
        /// Characters besides digits that highlighted text may contain and still be dialed. For
        /// example, '(555) 123-4567' passes, while 'call 555' fails on the letters.
        /// </summary>
        private const string validChars = "()-#* +.";
        #endregion
        #region Events
        /// <summary>
        /// Raised from ClientReadyEvent once the presence client has finished matching the current
        /// user, whether or not a match was found.
        /// </summary>
        internal PresenceVoidEvent PresenceReady;
        #endregion

        #region Constructor
        /// <summary>
        /// Builds the reusable destination form with its embedded icon, the transfer and conference
        /// panels, and the highlight grabber. It then subscribes to power events and works out the
        /// phone application path. No network work happens here; Initialize does that.
        /// </summary>
        internal AddInClient()
        {
            m_manager = null;
            m_device = null;
            m_devDesc = null;
            m_devList = null;
            m_suspended = false;
            m_curMask = TelephonyFeatures.None;
            m_calls = new CallDescriptorList();
            this.Settings = new UcSettings();
            m_addrNames = new string[MAX_ADDRS];
            // Every slot starts null so GetNameForAddress can tell a name not yet fetched from an
            // empty name that is already cached.
            for (int ix = 0; ix < MAX_ADDRS; ix++)
            {
                m_addrNames[ix] = null;
            }
            m_appPath = LogUtil.WorkingFolder;
            m_user = string.Empty;
            m_callEntries = new CallEntryList();
            m_callXref = new Dictionary<int, CallTableEntry>();
            // Static system event. It drives Suspend and Resume on sleep and wake, and the
            // subscription keeps this instance reachable for as long as it lasts.
            Microsoft.Win32.SystemEvents.PowerModeChanged += new PowerModeChangedEventHandler(PowerModeChanged);
            pnlDest = new Panel();
            fDest = new Form();
            fDest.Controls.Add(pnlDest);
            fDest.Top = 200;
            fDest.Left = 200;
            fDest.FormBorderStyle = FormBorderStyle.FixedSingle;
            fDest.StartPosition = FormStartPosition.CenterScreen;
            fDest.ControlBox = false;
            Assembly asy = Assembly.GetExecutingAssembly();
            // If the embedded icon cannot be loaded, the error is only logged and the form keeps
            // its default icon.
            try
            {
                System.IO.Stream ms = asy.GetManifestResourceStream("CygnusAddIn.Phone.ico");
                fDest.Icon = new Icon(ms);
            }
            catch (Exception ex)
            {
                this.Log("Load Icon Error: " + ex.Message);
            }
            pnlDest.Dock = DockStyle.Fill;
            transferPanel = new TorvoTix.CtiClient.TransferPanel();
            transferPanel.Owner = this;
            confPanel = new TorvoTix.CtiClient.ConfPanel();
            confPanel.Owner = this;
            // Highlighted text goes to OnHighlightTextReceived, which decides whether to dial it;
            // the grabber's own log lines go to this client's log.
            m_hlGrabber = new HighlightGrabber();
            this.m_hlGrabber.HighlightTextReceived += new HighlightTextHandler(OnHighlightTextReceived);
            this.m_hlGrabber.LogMessage += new HighlightTextHandler(OnHighlightLogMessage);
            SetPaths();
        }

        /// <summary>
        /// Works out m_exePath and m_exeName for the phone application. It looks first next to this
        /// assembly, then at the folder and path set under BASE_KEY, then for any *phone.exe in the
        /// chosen folder. Errors are logged, leaving the defaults or whatever values were reached
        /// before the failure.
        /// </summary>
        private void SetPaths()
        {
            try
            {
                // Removes the Port value from the RemoteManager key when that key can be opened
                // for writing.
                RegistryKey rk = Registry.CurrentConfig.OpenSubKey(@"Software\TorvoTix\RemoteManager", true);
                if (rk != null)
                {
                    rk.DeleteValue("Port");
                    rk.Close();
                }
                rk = Registry.CurrentUser.OpenSubKey(BASE_KEY);

                string rmtDir, exePath, rkValue;

                Assembly asy = Assembly.GetExecutingAssembly();
                FileInfo fi = new FileInfo(asy.Location);
                rmtDir = fi.Directory.FullName;
                exePath = Path.Combine(rmtDir, "ZalraTix.exe");

                // Registry overrides apply only when the executable is not next to the assembly,
                // so a local copy always wins.
                if ((rk != null) && !File.Exists(exePath))
                {
                    // Check for local CTI folder,
                    rkValue = (string)rk.GetValue(REMOTE_APP_DIR, string.Empty);
                    if (!string.IsNullOrEmpty(rkValue))
                    {
                        rmtDir = rkValue;
                        exePath = Path.Combine(rmtDir, "ZalraTix.exe");
                    }
                    // An EXE_KEY path replaces the folder-based guess completely, while rmtDir
                    // keeps the folder value. For example, a Path of C:\A and an Exe of D:\B\x.exe
                    // give exePath D:\B\x.exe, and any fallback search still looks in C:\A.
                    rkValue = (string)rk.GetValue(EXE_KEY, string.Empty);
                    if (!string.IsNullOrEmpty(rkValue))
                    {
                        // Not found local, replace with actual install
                        exePath = rkValue;
                    }
                    // The FalseString default means an absent value leaves boundToIp false. Text
                    // that does not parse also leaves it false, because TryParse writes false when
                    // it fails.
                    rkValue = rk.GetValue(BIND_TO_KEY, bool.FalseString) as string;
                    if (!string.IsNullOrEmpty(rkValue))
                    {
                        bool.TryParse(rkValue, out boundToIp);
                    }

                }
                if (!File.Exists(exePath))
                {
                    LogUtil.Log("AddInClient.Initialize:  Application path {0} doesn't exist", exePath);
                    // Last resort: the first *.exe in rmtDir whose name ends in phone.exe,
                    // ignoring case. GetFiles returns full paths, and Path.Combine returns the
                    // second argument unchanged when it is rooted, so exePath becomes that full
                    // path.
                    string[] appNames = Directory.GetFiles(rmtDir, "*.exe");
                    foreach (string name in appNames)
                    {
                        if (name.ToLower().EndsWith("phone.exe"))
                        {
                            exePath = Path.Combine(rmtDir, name);
                            break;
                        }
                    }
                }
                if (File.Exists(exePath))
                {
                    FileInfo pfi = new System.IO.FileInfo(exePath);
                    m_exeName = pfi.Name;
                    // Drops the extension so the name matches Process.GetProcessesByName, which
                    // expects names without .exe. For example, 'DeskPhone.exe' becomes
                    // 'DeskPhone'.
                    if (pfi.Name.ToLower().EndsWith(".exe"))
                    {
                        m_exeName = m_exeName.Substring(0, m_exeName.Length - 4);
                    }
                    this.Log("Desktop Suite Path = " + exePath);
                }
                else
                {
                    this.Log("Unable to locate Desktop Suite Path " + exePath);
                }
                // Stored even when no file was found at that path.
                m_exePath = exePath;
            }
            catch (Exception ex)
            {
                LogUtil.Log("AddInClient.SetPaths Error: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Hiding the form while a dialog state is active cancels that state through
        /// DisableDestination, which also refreshes commands.
        /// </summary>
        private void fDest_VisibleChanged(object sender, EventArgs e)
        {
            try
            {
                if (!fDest.Visible && (destState != DestinationStates.NoDest))
                {
                    this.DisableDestination();
                }
            }
            catch (Exception ex)
            {
                LogUtil.Log("Destination VisibleChanged Error: " + ex.Message);
            }
        }
        /// <summary>
        /// Runs on the finalizer thread and calls Shutdown only while some remoting channel is
        /// still registered in the process.
        /// </summary>
        ~AddInClient()
        {
            if ((ChannelServices.RegisteredChannels.Length > 0))
            {
                this.Shutdown();
            }
        }
        #endregion
        #region Public Properties
        /// <summary>
        /// Empty until a device descriptor is known. ClientReadyEvent uses it to match the presence
        /// user, and SetDisplayName and CallStateChange compare called IDs against its length.
        /// </summary>
        public string CurrentExtension
        {
            get
            {
                string res = string.Empty;
                if (m_devDesc != null)
                {
                    res = m_devDesc.Number;
                }
                return res;
            }
        }
        public CygSettings CygnusSettings
        {
            get
            {
                return m_settings;
            }
            set
            {
                this.m_settings = value;
            }
        }
        public DeviceDescriptor CurrentDevice
        {
            get
            {
                return m_devDesc;
            }
        }
        public TelephonyFeatures CurrentMask
        {
            get
            {
                return m_curMask;
            }
        }
        /// <summary>
        /// Needs voice mail on the device and a phone type that is not AJ. It reads m_device
        /// directly, so it is only meaningful after OpenDevice has succeeded.
        /// </summary>
        public bool CanVMTransfer
        {
            get
            {
                bool res = false;
                if (m_device.hasVoiceMail() && !this.IsJapan)
                {
                    res = true;
                }
                return res;
            }
        }
        /// <summary>
        /// Returns 1 when there is no manager or the remote call throws; the exception is
        /// swallowed.
        /// </summary>
        public int CountryCode
        {
            get
            {
                int res = 1;
                try
                {
                    if (m_manager != null)
                    {
                        res = m_manager.CountryCode;
                    }
                }
                catch
                {
                }
                return res;
            }
        }
        /// <summary>
        /// Falls back from the open device's number to the user's deskset extension, then to the
        /// softphone extension. For example, with no device and an empty deskset it returns the
        /// softphone number. SaveHiddenProfile stamps this value on the profile.
        /// </summary>
        internal string Extension
        {
            get
            {
                string res = string.Empty;
                if (m_devDesc != null)
                {
                    res = m_devDesc.Number;
                }
                else if (m_curUser != null)
                {
                    res = m_curUser.DesksetExtension;
                    if (string.IsNullOrEmpty(res))
                    {
                        res = m_curUser.SoftphoneExtension;
                    }
                }
                return res;
            }
        }
        /// <summary>
        /// Always false, so GetLicenseString never takes its B branch.
        /// </summary>
        public bool IsTypeB
        {
            get
            {
                return false;
            }
        }
        /// <summary>
        /// A phone-type prefix of AJ selects the JP license strings and turns voice-mail transfer
        /// off through CanVMTransfer.
        /// </summary>
        public bool IsJapan
        {
            get
            {
                return m_settings.PhoneType.StartsWith("AJ");
            }
        }
        /// <summary>
        /// Each read queries the server and updates m_svrTimeBias and m_svrTime, which is why
        /// InitProc and KeepAliveProc read it into unused locals. For example, local 10:00:05 and
        /// server 10:00:00 give a bias of +5 s. Without a manager it returns local time with zero
        /// bias.
        /// </summary>
        public DateTime ServerTime
        {
            get
            {
                DateTime retVal = DateTime.Now;
                if (m_manager != null)
                {
                    retVal = m_manager.ServerTime;
                    m_svrTimeBias = DateTime.Now.Subtract(retVal);
                }
                else
                {
                    m_svrTimeBias = new TimeSpan(0);
                }
                m_svrTime = retVal;
                return retVal;
            }
        }
        public TimeSpan ServerTimeBias
        {
            get
            {
                return m_svrTimeBias;
            }
        }
        public bool PopRinging
        {
            get
            {
                return this.Settings.CrmSettings.PopRinging;
            }
        }
        public bool PopAnswer
        {
            get
            {
                return this.Settings.CrmSettings.PopAnswer;
            }
        }
        /// <summary>
        /// Opposite of PopAllCalls. When not popping every call, only external calls pop: calls on
        /// a trunk, or calls whose number is longer than m_dialPlanLength.
        /// </summary>
        public bool PopExternal
        {
            get
            {
                return !this.Settings.CrmSettings.PopAllCalls;
            }
        }
        public bool PopAllCalls
        {
            get
            {
                return this.Settings.CrmSettings.PopAllCalls;
            }
        }
        public string Server
        {
            get
            {
                return m_server;
            }
            set
            {
                m_server = value;
            }
        }
        public string ServerPort
        {
            get
            {
                return m_svrPort;
            }
            set
            {
                m_svrPort = value;
            }
        }
        public ContactMapper CurrentCrm
        {
            get
            {
                return m_crm;
            }
            set
            {
                m_crm = value;
            }
        }
        /// <summary>
        /// True only while a device is open; it does not check whether the connection is still
        /// alive.
        /// </summary>
        public bool HasCallControl
        {
            get
            {
                return (m_device != null);
            }
        }
        /// <summary>
        /// All Can* properties are false while the destination dialog is active, whatever the
        /// device mask says. Otherwise each tests one feature bit of m_curMask.
        /// </summary>
        public bool CanDial
        {
            get
            {
                return (!this.DestinationActive) && ((m_curMask & TelephonyFeatures.Dial) != 0);
            }
        }
        public bool CanDrop
        {
            get
            {
                return (!this.DestinationActive) && ((m_curMask & TelephonyFeatures.Drop) != 0);
            }
        }
        public bool CanTransfer
        {
            get
            {
                return (!this.DestinationActive) && ((m_curMask & TelephonyFeatures.EnableTransfer) != 0);
            }
        }
        public bool CanConference
        {
            get
            {
                return (!this.DestinationActive) && ((m_curMask & TelephonyFeatures.BeginConference) != 0);
            }
        }
        /// <summary>
        /// Reads TraceLogging only to make a round trip over the proxy. A dead proxy throws to the
        /// caller instead of returning false.
        /// </summary>
        public bool IsConnected
        {
            get
            {
                bool res = false;
                if (m_manager != null)
                {
                    bool tracing = m_manager.TraceLogging;
                    res = true;
                }
                return res;
            }
        }
        internal bool IsSuspended
        {
            get
            {
                return m_suspended;
            }
        }
        internal bool FirstSpawn
        {
            get { return m_firstTime; }
            set { m_firstTime = value; }
        }
        internal bool UseSoap
        {
            get { return m_useSoap; }
            set { m_useSoap = value; }
        }
        internal bool AllowPresence
        {
            get { return m_allowPresence; }
            set { m_allowPresence = value; }
        }
        internal bool AllowHighlight { get; set; }
        internal bool AllowActivity { get; set; }
        internal bool AddinOnly { get; set; }
        internal string CommonAppData { get; set; }
        internal string ProgramFolder { get; set; }
        internal UcSettings Settings { get; set; }
        #endregion
        #region Public Methods
        /// <summary>
        /// True unless no process named m_exeName is running or the watched process has exited. In
        /// the second case it also runs Remote_Exited, so calling this can shut the client down.
        /// Errors are swallowed and leave true.
        /// </summary>
        public bool ApplicationActive()
        {
            bool retVal = true;
            try
            {
                Process[] children = Process.GetProcessesByName(m_exeName);
                if ((children == null) || (children.Length == 0))
                {
                    retVal = false;
                }
                if ((pRemote != null) && pRemote.HasExited)
                {
                    this.Remote_Exited(this, new EventArgs());
                    retVal = false;
                }
            }
            catch
            {
            }
            return retVal;
        }
        internal bool ConnectSharedServices()
        {
            bool valid = false;
            try
            { 
                string raddr = @"tcp://" + this.m_server + ":" + m_port.ToString();
                raddr += @"/CtiManager";
                Log("AddInClient.ConnectSharedServices:  Fetching remote CTI Manager from " + raddr);
                m_manager = (ICtiManager)Activator.GetObject(typeof(ICtiManager), raddr);
                m_remoteCC = true;
                // The same manager serves presence, so CreatePresenceClient uses it directly and
                // KeepAliveProc renews its lease only once.
                presCtiManager = m_manager;     // Use SharedServices for CallControl and Presence
                valid = true;
            }
            catch (Exception e)
            {
                Log("AddInClient.ConnectSharedServices Error: " + e.Message);
            }
            return valid;
        }
        
        /// <summary>
        /// Picks the local IPv4 address that shares a subnet with settings.ServiceIP and writes it
        /// to settings.LocalIP. A host name is resolved to its first non-loopback IPv4 address.
        /// Both sides are packed big-endian into a long and compared under each interface's mask.
        /// If nothing matches but exactly one distinct IPv4 address was seen, that one is used.
        /// Returns whether LocalIP was set.
        /// </summary>
        internal bool MatchSubnet(CygSettings settings)
        {
            bool res = false;
            string matchIp = string.Empty;
            int ix;
            StringCollection validIPs = new StringCollection();

            try
            {
                // Address of the PBX
                IPAddress pbx = IPAddress.Any;
                // Text that is not a literal address is resolved by DNS, taking the first IPv4
                // entry that is not loopback.
                if (!IPAddress.TryParse(settings.ServiceIP, out pbx))
                {
                    System.Net.IPHostEntry entry = System.Net.Dns.GetHostEntry(settings.ServiceIP);
                    for (ix = 0; ix < entry.AddressList.Length; ix++)
                    {
                        if (entry.AddressList[ix].AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork && !IPAddress.IsLoopback(entry.AddressList[ix]))
                        {
                            pbx = entry.AddressList[ix];
                            break;
                        }
                    }
                }

                // Convert to a UI32
                LogUtil.Log("MatchSubnet:  CPU IP {0}", pbx.ToString());
                byte[] theirBytes = pbx.GetAddressBytes();
                long theirAddr = 0;
                for (ix = 0; ix < theirBytes.Length; ix++)
                {
                    theirAddr <<= 8;
                    theirAddr += theirBytes[ix];
                }

                // Find interface on our subnet
                NetworkInterface[] nics = NetworkInterface.GetAllNetworkInterfaces();
                if ((nics == null) || (nics.Length == 0))
                {
                    return res;
                }
                NetworkInterfaceType nicType;
                UnicastIPAddressInformationCollection uipAddrs;

                // For each interface
                foreach (NetworkInterface ni in nics)
                {
                    nicType = ni.NetworkInterfaceType;
                    // Loopback adapters are skipped, and so are interfaces without IPv4 support;
                    // an IPv4 address with no mask is also passed over.
                    if (nicType != NetworkInterfaceType.Loopback)
                    {
                        // Check if IPV4
                        if (ni.Supports(NetworkInterfaceComponent.IPv4))
                        {
                            uipAddrs = ni.GetIPProperties().UnicastAddresses;
                            if (uipAddrs != null)
                            {
                                foreach (UnicastIPAddressInformation uip in uipAddrs)
                                {
                                    if (uip.Address.AddressFamily == AddressFamily.InterNetwork)
                                    {
                                        if (uip.IPv4Mask == null)
                                        {
                                            LogUtil.Log("MatchSubnet: No mask for address {0}", uip.Address);
                                            continue;
                                        }
                                        matchIp = uip.Address.ToString();
                                        // validIPs collects distinct addresses for the
                                        // single-address fallback below. The same address seen on
                                        // two interfaces counts once.
                                        if (validIPs.Contains(matchIp))
                                        {
                                            LogUtil.Log("MatchSubnet: Skip duplicate IP address of {0}", matchIp);
                                        }
                                        else
                                        {
                                            validIPs.Add(matchIp);
                                        }

                                        // Convert subnet mask to a UI32
                                        byte[] maskBytes = uip.IPv4Mask.GetAddressBytes();
                                        long mask = 0;
                                        for (ix = 0; ix < maskBytes.Length; ix++)
                                        {
                                            mask <<= 8;
                                            if (ix == (maskBytes.Length - 1) && (maskBytes[ix] == 0xff))
                                            {
                                                LogUtil.Log("MatchSubnet: Ignore final tuple of 0xff for mask {0}", uip.IPv4Mask);
                                                continue;
                                            }
                                            mask += maskBytes[ix];
                                        }

                                        // Convert our address to a UI32
                                        long myAddr = 0;
                                        byte[] myBytes = uip.Address.GetAddressBytes();
                                        for (ix = 0; ix < theirBytes.Length; ix++)
                                        {
                                            myAddr <<= 8;
                                            myAddr += myBytes[ix];
                                        }

                                        // Does our network address match the server address for this NIC
                                        if ((myAddr & mask) == (theirAddr & mask))
                                        {
                                            res = true;
                                            matchIp = uip.Address.ToString();
                                            LogUtil.Log("MatchSubnet Succeeded for local {0} with PBX {1}", matchIp, pbx);
                                            settings.LocalIP = matchIp;
                                            break;	// Break out of unicastaddress loop
                                        }
                                        LogUtil.Log("MatchSubnet: No match for local {0}/{1} with PBX {2}", matchIp, uip.IPv4Mask, pbx);
                                    }
                                }
                            }
                        }

                        // Breakout if a match was found
                        if (res)
                        {
                            // Leaves the interface loop as soon as an address on the first
                            // matching interface has been chosen.
                            break; 	// Break out of networkinterface loop
                        }
                    }
                    else
                    {
                        LogUtil.Log("MatchSubnet: Skip loopback adapter");
                    }
                }
                if (!res)
                {
                    // Probably PCS domain issue, IP addresses may report a different sunbet than that SV9100 lies at
                    if (validIPs.Count == 1)
                    {
                        settings.LocalIP = validIPs[0];
                        res = true;
                        LogUtil.Log("MatchSubnet: No match found, using only valid IP address of {0}", settings.LocalIP);
                    }
                }
            }
            catch (Exception ex)
            {
                LogUtil.Log("MatchSubnet:  Unable to compare addresses {0}", ex.Message);
            }
            return res;
        }
        /// <summary>
        /// Entry point for connecting. Shared-services mode goes straight to InitProc. Otherwise it
        /// finds the phone application and launches it at most once (on the first call, with
        /// AutoStart set). It then waits for the application to write its remoting port to the
        /// RemoteManager key and calls InitProc with that port. Returns true only when a manager
        /// was obtained and InitProc finished.
        /// </summary>
        internal bool Initialize()
        {
            m_devList = null;
            this.Log("Checking for running phone process");
            try
            {
                if (Settings.UseSharedServices)
                {
                    this.InitProc();
                }
                else
                {
                    string s, rmtDir, exePath, rkValue;

                    RegistryKey rk = Registry.CurrentConfig.OpenSubKey(@"Software\TorvoTix\RemoteManager", true);
                    if (rk != null)
                    {
                        rk.DeleteValue("Port");
                        rk.Close();
                    }
                    rk = Registry.CurrentUser.OpenSubKey(BASE_KEY);

                    Assembly asy = Assembly.GetExecutingAssembly();
                    FileInfo fi = new FileInfo(asy.Location);
                    rmtDir = fi.Directory.FullName;
                    // Unlike SetPaths, this path is built from m_exeName plus .exe, so a name
                    // found by the *phone.exe search is reused here.
                    exePath = Path.Combine(rmtDir, m_exeName + ".exe");

                    if ((rk != null) && !File.Exists(exePath))
                    {
                        // Check for local CTI folder,
                        rkValue = (string)rk.GetValue(REMOTE_APP_DIR, string.Empty);
                        if (!string.IsNullOrEmpty(rkValue))
                        {
                            rmtDir = rkValue;
                            exePath = Path.Combine(rmtDir, m_exeName + ".exe");
                        }
                        rkValue = (string)rk.GetValue(EXE_KEY, string.Empty);
                        if (!string.IsNullOrEmpty(rkValue))
                        {
                            // Not found local, replace with actual install
                            exePath = rkValue;
                        }
                        rkValue = rk.GetValue(BIND_TO_KEY, bool.FalseString) as string;
                        if (!string.IsNullOrEmpty(rkValue))
                        {
                            bool.TryParse(rkValue, out boundToIp);
                        }
                    }
                    if (!this.ApplicationActive())
                    {
                        Log("No running process");
                        // When the application is not running, only the first call with AutoStart
                        // set may launch it. Every later call returns false, so a phone
                        // application the user has closed is not started again.
                        if (m_firstTime && Settings.AutoStart)
                        {
                            m_firstTime = false;
                        }
                        else
                        {
                            return false;
                        }

                        Assembly asm = Assembly.GetExecutingAssembly();
                        this.Log("Outlook AddIn Version " + asm.GetName().Version.ToString());
                        ProcessStartInfo procInfo = new ProcessStartInfo(exePath);
                        procInfo.WorkingDirectory = rmtDir;
                        
                        if (File.Exists(exePath))
                        {
                            Log("Launching Phone Process " + exePath);
                            // Writes an empty Port first, so a value left from an earlier run is
                            // not taken for the new process's port; the loop below waits for a
                            // non-empty value.
                            rk = Registry.CurrentUser.CreateSubKey(@"Software\TorvoTix\RemoteManager");
                            rk.SetValue("Port", string.Empty);
                            rk.Close();
                            Process.Start(procInfo);
                            // Checks every 2 s, up to 300 times (about 10 minutes), until the
                            // process exists and has written Port. It then waits a further 10 s
                            // before connecting. If the time runs out, it falls through to the
                            // same registry read below.
                            for (int tries = 300; tries > 0; tries--)
                            {
                                Thread.Sleep(2000);
                                if (this.ApplicationActive())
                                {
                                    Log("Found Phone Process");
                                    rk = Registry.CurrentUser.OpenSubKey(@"Software\TorvoTix\RemoteManager");
                                    if (rk != null)
                                    {
                                        s = (string)rk.GetValue("Port", string.Empty);
                                        rk.Close();
                                        if (!string.IsNullOrEmpty(s))
                                        {
                                            Log("Found Port Key " + s);
                                            System.Threading.Thread.Sleep(10000);
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            LogUtil.Log("Unable to open Phone Application {0}", exePath);
                        }
                    }
                    else
                    {
                        this.m_firstTime = false;
                    }

                    // Reached both after a launch and when the process was already running. If
                    // Port is absent or not a number, InitProc is not called, m_manager stays null
                    // and Initialize returns false.
                    rk = Registry.CurrentUser.OpenSubKey(@"Software\TorvoTix\RemoteManager");
                    if (rk != null)
                    {
                        s = (string)rk.GetValue("Port", string.Empty);
                        if (!string.IsNullOrEmpty(s) && int.TryParse(s, out m_port))
                        {
                            s = rk.GetValue(BIND_TO_KEY, bool.FalseString) as string;
                            if (!string.IsNullOrEmpty(s))
                            {
                                bool.TryParse(s, out boundToIp);
                            }
                            InitProc();
                        }
                        rk.Close();
                    }
                }
            }
            catch (Exception ie)
            {
                this.Log("AddInClient.Initialize Error: " + ie.Message);
            }
            // MonitorProcess attaches its exit handler only when exactly one process with the
            // watched name is running.
            if (m_manager != null)
            {
                this.MonitorProcess();
            }
            if (m_manager != null)
            {
                return m_initComplete;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Releases the device on the server using the owner string it was opened with. It then
        /// unsubscribes the handler delegates stored by OpenDevice, releases the listener and stops
        /// the hot key. It always returns true and always clears m_device and m_listener, even
        /// after errors.
        /// </summary>
        public bool CloseDevice()
        {
            try
            {
                LogUtil.Log("AddInClient.CloseDevice");
                if (m_manager != null && m_device != null)
                {
                    // A failed close on the server is ignored so the local cleanup below still
                    // runs.
                    try
                    {
                        LogUtil.Log("AddInClient.CloseDevice {0} for {1}", m_devDesc.Number, m_user);
                        // Rebuilds the owner if OpenDevice never set it, using the same format and
                        // values so the server sees the same owner.
                        if (string.IsNullOrEmpty(m_owner))
                        {
                            m_owner = string.Format(OWNER_FMT, Environment.MachineName, m_user);
                        }
                        m_manager.CloseDevice(m_devDesc.ID, m_owner);
                    }
                    catch
                    {
                    }
                }

                LogUtil.Log("AddInClient.CloseDevice:  Reset event listener");
                if (m_listener != null)
                {
                    m_listener.CallInfoChange -= this.m_callInfoHandler;
                    m_listener.CallReply -= this.m_callReplyHandler;
                    m_listener.CallStateChange -= this.m_callStateHandler;
                    m_listener.RemoveCall -= this.m_callRemoveHandler;
                    m_listener.DisplayChange -= this.m_displayChangeHandler;
                    m_listener.DeviceChange -= this.m_deviceChangeHandler;
                    // A new delegate for the same target and method compares equal to the one
                    // OpenDevice added, so this removes that subscription.
                    m_listener.FetchError -= new EventHandler(DeviceEventFetchError);
                    m_listener.Release();
                    m_listener = null;
                }
                if (m_hlGrabber != null)
                {
                    StopHighlightDial();
                }
            }
            catch (Exception e)
            {
                LogUtil.Log("Error closing device: " + e.Message);
                LogUtil.Log(e.StackTrace);
            }
            m_device = null;
            m_listener = null;
            return true;
        }
        public void Log(string msg, object arg)
        {
            LogUtil.Log(msg, arg);
        }
        public void Log(string msg)
        {
            LogUtil.Log(msg);
        }
        public void Dial(string number)
        {
            try
            {
                if (m_device != null)
                {
                    // If Dial is not enabled, the mask is read again once, since the cached copy
                    // may be out of date. The number is dialed only if the fresh mask allows it.
                    if ((m_curMask & TelephonyFeatures.Dial) == 0)
                    {
                        EnableCommands();
                    }
                    if ((m_curMask & TelephonyFeatures.Dial) != 0)
                    {
                        Log("AddInClient Dialing " + number);
                        m_device.dial(number);
                    }
                    else
                    {
                        // The Log(string, object) overload formats m_curMask into this message.
                        Log("AddInClient Invalid state for Dial: {0}", m_curMask);
                    }
                }
                else
                {
                    Log("AddInClient No device for dial");
                }
            }
            catch (Exception e)
            {
                Log("Dial Error: " + e.Message);
            }
        }
        public void Drop()
        {
            try
            {
                if (m_device != null)
                {
                    this.Log("AddInClient.Drop");
                    m_device.drop();
                }
                else
                {
                    Log("AddInClient No device for drop");
                }
            }
            catch (Exception e)
            {
                Log("Drop Error: " + e.Message);
            }
        }
        /// <summary>
        /// Clears m_devList first, so a missing manager or a throwing call leaves it null.
        /// DeviceChange updates descriptors only in this cached list.
        /// </summary>
        public DeviceDescriptorList GetDevices()
        {
            m_devList = null;
            if (m_manager != null)
            {
                m_devList = m_manager.ListDevices();
            }
            return m_devList;
        }
        /// <summary>
        /// Picks a localized license label by region (JP, B, or US by default), taking the first
        /// flag set in the order Value, Basic, Superior. For example, US with Basic and Superior
        /// both set gives LicenseBasic_US. With no flag set the result is the 'None' string.
        /// </summary>
        public string GetLicenseString()
        {
            string res = Strings.GetString("None");
            if (this.IsJapan)
            {
                if ((this.m_settings.License & LicenseMode.Value) != 0)
                {
                    res = Strings.GetString("LicenseValue_JP");
                }
                else if ((this.m_settings.License & LicenseMode.Basic) != 0)
                {
                    res = Strings.GetString("LicenseBasic_JP");
                }
                else if ((this.m_settings.License & LicenseMode.Superior) != 0)
                {
                    res = Strings.GetString("LicenseSuperior_JP");
                }
            }
            else if (this.IsTypeB)
            {
                if ((this.m_settings.License & LicenseMode.Value) != 0)
                {
                    res = Strings.GetString("LicenseValue_B");
                }
                else if ((this.m_settings.License & LicenseMode.Basic) != 0)
                {
                    res = Strings.GetString("LicenseBasic_B");
                }
                else if ((this.m_settings.License & LicenseMode.Superior) != 0)
                {
                    res = Strings.GetString("LicenseSuperior_B");
                }
            }
            else
            {
                if ((this.m_settings.License & LicenseMode.Value) != 0)
                {
                    res = Strings.GetString("LicenseValue_US");
                }
                else if ((this.m_settings.License & LicenseMode.Basic) != 0)
                {
                    res = Strings.GetString("LicenseBasic_US");
                }
                else if ((this.m_settings.License & LicenseMode.Superior) != 0)
                {
                    res = Strings.GetString("LicenseSuperior_US");
                }
            }
            return res;
        }
        public CtiUserList GetUsers()
        {
            if (m_manager != null)
            {
                return m_manager.Users;
            }
            return null;
        }
        /// <summary>
        /// Opens the user's device on the manager and hooks up its events. In shared-services mode
        /// it first checks the user against the PBX user list, takes CtiExtension from the user's
        /// deskset, builds the activity monitor, and then finds the device whose number matches. It
        /// then creates or reuses the event listener, registers for monitoring, replays current
        /// calls, records the license and decides whether presence is on. Returns whether a device
        /// is open.
        /// </summary>
        public bool OpenDevice()
        {
            if (m_manager != null)
            {
                try
                {
                    m_device = null;
                    // While suspended, reopening is left to Resume, so this returns at once.
                    if (IsSuspended)
                    {
                        Log("AddInClient.OpenDevice:  Return due to suspended state");
                        return false;
                    }
                    Log("AddInClient.OpenDevice from thread " + Thread.CurrentThread.ManagedThreadId.ToString());

                    Log("AddInClient.OpenDevice:  Fetch device list");
                    DeviceDescriptorList devList = this.GetDevices();
                    int ix, devId = 0;

                    // m_user starts as the configured name and becomes the PBX UserID when the
                    // user is found; it goes into the owner string either way.
                    m_user = Settings.UserName;
                    if (Settings.UseSharedServices)
                    {
                        if (this.xp == null)
                        {
                            this.xp = new XmlProWrapper(Settings.Server, Settings.XmlPort);
                        }
                        UcUserSetting user = this.xp.FindUser(Settings.UserName);
                        if (user != null)
                        {
                            m_user = user.UserID;
                            // Plain ordinal comparison of the configured password with the one the
                            // PBX returned. A mismatch returns false before any device is opened.
                            if (String.Compare(user.Password, Settings.Password) == 0)
                            {
                                // A licensed user with a deskset extension replaces CtiExtension.
                                // Otherwise the extension already in the settings stays.
                                if ((user.LicenseLevel != UcLicenseLevel.None) && !string.IsNullOrEmpty(user.DesksetExt))
                                {
                                    this.m_settings.CtiExtension = user.DesksetExt;
                                }
                                else
                                {
                                    Log("AddInClient.OpenDevice: No valid Deskset Extension for user " + user.UserID);
                                }
                            }
                            else
                            {
                                Log("AddInClient.OpenDevice: Incorrect Password for user " + user.UserID);
                                return false;
                            }
                            m_actMon = new RPApi.ActivityMonitor();
                            m_actMon.OnActivityDetected += new ActivityChangeEvent(InputActivityDetected);
                            m_actMon.OnIdleDetected += new ActivityChangeEvent(InputIdleDetected);
                            if (Settings.MonitorActivity)
                            {
                                // The timeout setting is multiplied by 60, matching
                                // SettingsChanged, which treats the same setting as minutes. For
                                // example, 10 gives 600.
                                m_actMon.SetTimeout(Settings.ActivityTimeout * 60);
                            }
                        }
                        else
                        {
                            // An unknown user does not stop the method; the device search below
                            // still runs with the extension already in the settings.
                            Log("AddInClient.OpenDevice: Incorrect User for " + Settings.UserName);
                        }
                        // Forced on in shared-services mode, so the presence decision below does
                        // not depend on what the settings file says.
                        m_settings.EnableSvc = true;
                        m_settings.UseRemoteCallControl = true;
                    }

                    if (Settings.UseSharedServices)
                    {
                        // -1 marks "not found yet". Outside shared-services mode no search runs,
                        // devId stays 0 and device ID 0 is opened.
                        devId = -1;
                        Log("AddInClient.OpenDevice:  Looking for device descriptor for extension " + m_settings.CtiExtension);

                        // With several devices, the number must equal CtiExtension, ignoring case.
                        // With exactly one device, that device is used whatever its number.
                        if (devList.Count > 1)
                        {
                            for (ix = 0; ix < devList.Count; ix++)
                            {
                                if (String.Compare(m_settings.CtiExtension, devList[ix].Number, true) == 0)
                                {
                                    devId = devList[ix].ID;
                                    m_devDesc = devList[ix];
                                    Log(string.Format("AddInClient.OpenDevice:  Found device ID {0} for extension {1}", devId, m_settings.CtiExtension));
                                    break;
                                }
                            }
                        }
                        else if (devList.Count == 1)
                        {
                            Log("AddInClient.OpenDevice:  Only one device to open");
                            m_devDesc = devList[0];
                            devId = m_devDesc.ID;
                        }
                        else
                        {
                            Log("AddInClient.OpenDevice: No device descriptors");
                        }
                    }

                    if (devId < 0)
                    {
                        Log("AddInClient.OpenDevice: Unable to find device for extension " + m_settings.CtiExtension);
                    }
                    else
                    {
                        m_owner = string.Format(OWNER_FMT, Environment.MachineName, m_user);
                        LogUtil.Log("AddInClient.OpenDevice:  Invoke CtiManager.OpenDevice({0}, {1})", devId, m_owner);
                        m_device = m_manager.OpenDevice(devId, m_owner);
                    }
                    if (m_device != null)
                    {
                        // The search may already have set m_devDesc; otherwise the descriptor
                        // comes from the device itself.
                        if (m_devDesc == null)
                        {
                            m_devDesc = m_device.Descriptor;
                        }
                        Log("AddInClient.OpenDevice Succeeded for " + m_devDesc.Number);

                        // Register for events
                        if (m_listener == null)
                        {
                            Log("AddInClient.OpenDevice:  Create event listener with Polled = " + m_polled.ToString());
                            // The listener gets the UDP receiver built in InitProc, and m_polled
                            // selects polling when the UDP test failed.
                            m_listener = new CtiEventMonitor(m_manager, m_evtReceiver);
                            m_listener.Polled = this.m_polled;
                            m_callStateHandler = new CallStateEvent(this.CallStateChange);
                            m_listener.CallStateChange += m_callStateHandler;
                            m_callInfoHandler = new CallInfoEvent(this.CallInfoChange);
                            m_listener.CallInfoChange += m_callInfoHandler;
                            m_callReplyHandler = new CallReplyEvent(this.CallReply);
                            m_listener.CallReply += m_callReplyHandler;
                            m_callRemoveHandler = new CallRemoveEvent(this.RemoveCall);
                            m_listener.RemoveCall += m_callRemoveHandler;
                            m_displayChangeHandler = new DisplayChangeEvent(this.DisplayChange);
                            m_listener.DisplayChange += m_displayChangeHandler;
                            this.m_deviceChangeHandler = new DeviceStateChangeEvent(this.DeviceChange);
                            this.m_listener.DeviceChange += m_deviceChangeHandler;
                            this.m_listener.FetchError += new EventHandler(this.DeviceEventFetchError);
                        }
                        else
                        {
                            Log("AddInClient.OpenDevice:  Reuse existing event listener");
                        }

                        // Setup device with network to register for monitoring
                        if (m_listener.MonitorDevice(m_devDesc.ID, false))
                        {
                            Log("AddInClient.OpenDevice:  Monitoring device " + m_devDesc.Number);
                        }
                        else
                        {
                            Log("AddInClient.OpenDevice:  Unable to monitor device " + m_devDesc.Number);
                        }

                        m_curMask = m_device.FeatureMask;
                        // Replays every current call through CallStateChange so the call table
                        // includes calls that existed before the events were subscribed.
                        this.RefreshCallStates();

                        LicenseMode res;
                        Log("AddInClient Use CTI Device to get current license");
                        res = m_device.AcquiredLicense;
                        Log("AddInClient Actual License = " + res.ToString());
                        m_acquiredLicense = res;
                        // Presence needs shared services or EnableSvc from the settings file, and
                        // AllowPresence must be set as well.
                        bool svc = Settings.UseSharedServices || m_settings.EnableSvc;
                        m_enablePresence = svc && m_allowPresence;
                        if (m_enablePresence)
                        {
                            Log("AddInClient:  Presence Allowed");
                        }
                        else
                        {
                            Log("AddInClient:  Disable presence with Shared Services = " + m_settings.EnableSvc.ToString());
                        }

                    }
                    else
                    {
                        Log("AddInClient.OpenDevice:  Unable to retrieve device");
                    }
                }
                catch (Exception e)
                {
                    this.Log("Error Opening Device: " + e.Message);
                    Log(e.StackTrace);
                    // Any failure drops the device and shuts down a presence client, so the method
                    // returns false.
                    m_device = null;
                    this.DestroyPresenceClient();
                }
            }
            return (m_device != null);
        }
        /// <summary>
        /// Tears everything down in dependency order: keep-alive timer, activity monitor, device
        /// and listener, hot key, UDP receiver, manager, RmtMgr registration, presence client, and
        /// finally the remoting channel. Each step checks for null first, so a repeated call skips
        /// whatever is already gone. It ends by clearing the device state and forcing a garbage
        /// collection.
        /// </summary>
        public void Shutdown()
        {
            try
            {
                // Set first, so a KeepAliveProc that is already running stops itself instead of
                // acting on a connection being dismantled.
                this.m_connectionDead = true;
                Log("AddInClient Shutdown Entered");
                if (m_keepAlive != null)
                {
                    m_keepAlive.Change(Timeout.Infinite, Timeout.Infinite);
                    m_keepAlive.Dispose();
                    m_keepAlive = null;
                }
                if (m_actMon != null)
                {
                    // A zero timeout turns idle detection off before the monitor is dropped, the
                    // same value SettingsChanged uses to disable it.
                    m_actMon.IdleTimeout = TimeSpan.Zero;
                    m_actMon = null;
                }
                this.CloseDevice();
                this.StopHighlightDial();
                if (m_evtReceiver != null)
                {
                    Log("Event Receiver Shutdown");
                    m_evtReceiver.Shutdown();
                    m_evtReceiver = null;
                }
                m_manager = null;
                if (m_remote != null)
                {
                    Log("Remote Release");
                    // Errors from Release are ignored so the rest of the teardown continues.
                    try
                    {
                        m_remote.Release(m_guid);
                    }
                    catch
                    {
                    }
                    m_remote = null;
                }
                if (this.myPresenceClient != null)
                {
                    this.DestroyPresenceClient();
                    this.myPresenceClient = null;
                    this.presCtiManager = null;
                }

                // Unregisters the named channel that InitRemoting created. A later InitRemoting
                // then finds no channels and registers a new one.
                IChannel ch = ChannelServices.GetChannel("OutlookAddIn");
                if (ch != null)
                {
                    ChannelServices.UnregisterChannel(ch);
                }
            }
            catch (Exception e)
            {
                LogUtil.Log("Client Shutdown Error: " + e.Message);
                LogUtil.Log(e.StackTrace);
            }
            m_device = null;
            m_listener = null;
            m_curMask = TelephonyFeatures.None;
            System.GC.Collect();
            Log("AddInClient Shutdown Exiting");
        }
        /// <summary>
        /// Opens the transfer or conference dialog. If a dialog is already active and another
        /// non-empty state is requested, the existing form is only brought forward and the current
        /// state is kept. Switching from transfer to conference therefore needs DisableDestination
        /// first. When the dialog opens, the active call's row becomes activeEntry so consult calls
        /// can join it.
        /// </summary>
        public virtual void EnableDestination(DestinationStates state, string dest)
        {
            try
            {
                if ((destState != DestinationStates.NoDest) && (state != DestinationStates.NoDest))
                {
                    if (fDest != null)
                    {
                        if (fDest.Visible)
                        {
                            fDest.BringToFront();
                        }
                        else
                        {
                            fDest.Show();
                        }
                    }
                    if (destState == state)
                    {
                        Log("EnableDestination Ignore duplicate enable for state " + state.ToString());
                    }
                    else
                    {
                        Log(string.Format("EnableDestination Invalid switch from {0} to {1}", destState, state));
                    }
                    this.EnableCommands();
                    return;
                }
                // destState is committed before the panel is built. For states other than Transfer
                // and Conference, the form is hidden below.
                destState = state;

                if (state != DestinationStates.NoDest)
                {
                    // The form's controls are rebuilt each time, so the panel host is its only
                    // child and fills it.
                    fDest.Controls.Clear();
                    fDest.Controls.Add(pnlDest);
                    pnlDest.Dock = DockStyle.Fill;
                    Log("Enable Dialog State for " + state.ToString());
                }
                switch (state)
                {
                    case DestinationStates.Transfer:
                        pnlDest.Controls.Clear();
                        // The form is sized to the panel's design size before the panel is docked
                        // into it.
                        fDest.ClientSize = transferPanel.Size;
                        pnlDest.Controls.Add(transferPanel);
                        transferPanel.Dock = DockStyle.Fill;
                        pnlDest.Enabled = true;
                        transferPanel.EnablePanel = true;
                        fDest.Text = Strings.GetString("TransferCall");
                        if (!string.IsNullOrEmpty(dest))
                        {
                            transferPanel.Destination = dest;
                        }
                        break;

                    case DestinationStates.Conference:
                        pnlDest.Controls.Clear();
                        fDest.ClientSize = confPanel.Size;
                        pnlDest.Controls.Add(confPanel);
                        confPanel.Dock = DockStyle.Fill;
                        pnlDest.Enabled = true;
                        confPanel.EnablePanel = true;
                        fDest.Text = Strings.GetString("ConferenceCall");
                        if (!string.IsNullOrEmpty(dest))
                        {
                            confPanel.Destination = dest;
                        }
                        break;

                    default:
                        state = DestinationStates.NoDest;
                        break;
                }
                if (state != DestinationStates.NoDest)
                {
                    Log("CtiClient.EnableDestination Show " + state.ToString());
                    fDest.ShowInTaskbar = true;
                    fDest.Show();
                    if (actCall == null)
                    {
                        this.activeEntry = null;
                    }
                    else
                    {
                        // activeEntry becomes the connected call's row, which CallStateChange
                        // attaches consult calls to. destCall remembers the call so StopConference
                        // can unhold it.
                        activeEntry = FindEntry(actCall);
                        destCall = actCall;
                    }
                    this.EnableCommands();
                }
                else
                {
                    Log("CitClient.EnableDestination Hide Destination Window");
                    fDest.ShowInTaskbar = false;
                    if (fDest.Visible)
                    {
                        fDest.Visible = false;
                    }
                    pnlDest.Enabled = false;
                }
            }
            catch (Exception e)
            {
                Log("CtiClient.EnableDestination Error: " + e.Message);
            }
        }
        /// <summary>
        /// Hides the dialog and clears activeEntry and destCall. When called from a worker thread
        /// it uses a synchronous Invoke to run on the form's UI thread, so the caller waits.
        /// destState is reset and commands refreshed even if hiding throws.
        /// </summary>
        public void DisableDestination()
        {
            try
            {
                if (fDest.InvokeRequired)
                {
                    fDest.Invoke(new DisableDest(DisableDestination));
                    return;
                }
                Log("DisableDestination " + destState.ToString());
                if (fDest.Visible)
                {
                    fDest.Visible = false;
                }
                pnlDest.Enabled = false;
                activeEntry = null;
                destCall = null;
                if (destState != DestinationStates.NoDest)
                {
                    Log("Disable destination dialog state " + destState.ToString());
                }
            }
            catch (Exception e)
            {
                Log("DisableDestination Error: " + e.Message);
            }
            destState = DestinationStates.NoDest;
            this.EnableCommands();
        }
        public void ProcessDestination(string dest)
        {
            this.ProcessDestination(dest, true);
        }
        /// <summary>
        /// Gives the typed number to the active panel and, when start is true, runs the device
        /// operation on a thread-pool thread. An empty destination is ignored except in the Night,
        /// GroupPickup and Pickup states, which reach the default branch and just close the dialog.
        /// If the form is already hidden, the dialog state is cleared at once.
        /// </summary>
        public virtual void ProcessDestination(string dest, bool start)
        {
            Log(string.Format("AddInClient.ProcessDestination {0}  with target {1}", this.destState, dest));
            if ((!string.IsNullOrEmpty(dest) || (this.destState == DestinationStates.Night) || (this.destState == DestinationStates.GroupPickup) || (this.destState == DestinationStates.Pickup)))
            {
                switch (destState)
                {
                    case DestinationStates.Transfer:
                        transferPanel.Destination = dest;
                        if (start)
                        {
                            // Queued so the remote call does not block the UI thread.
                            // ProcessTransfer decides whether this is the setup step or the
                            // completion step.
                            System.Threading.ThreadPool.QueueUserWorkItem(new WaitCallback(ProcessTransfer), dest);
                            if (!fDest.Visible)
                            {
                                this.DisableDestination();
                                return;
                            }
                        }
                        break;

                    case DestinationStates.Conference:
                        confPanel.Destination = dest;
                        if (start)
                        {
                            System.Threading.ThreadPool.QueueUserWorkItem(new WaitCallback(ProcessConference), dest);
                            if (!fDest.Visible)
                            {
                                this.DisableDestination();
                                return;
                            }
                        }
                        break;

                    default:
                        Log("ProcessDestination:  Disable for state " + destState.ToString());
                        this.DisableDestination();
                        break;
                }
            }
            else
            {
                Log("Ignore ProcessDestination with Destination " + dest);
                // Not ready, or valid call
            }
        }
        /// <summary>
        /// Requires both the panel to be enabled and a state to be set; DisableDestination clears
        /// both.
        /// </summary>
        public bool DestinationActive
        {
            get
            {
                return pnlDest.Enabled && (destState != DestinationStates.NoDest);
            }
        }
        /// <summary>
        /// Runs on a thread-pool thread and always closes the dialog afterwards, whether or not the
        /// transfer succeeded.
        /// </summary>
        internal void ProcessBlindTransfer(object state)
        {
            try
            {
                string dest = state.ToString();
                Log("AddInClient.ProcessBlindTransfer to " + dest);
                m_device.blindTransfer(dest);
            }
            catch (Exception e)
            {
                this.Log("ProcessBlindTransfer Error: " + e.Message);
            }
            this.DisableDestination();
        }
        /// <summary>
        /// Chooses the step from the device's state. With a consult call present, it joins that
        /// call and closes the dialog. With no conference yet, it sets one up by dialing dest.
        /// Otherwise it extends the existing conference to dest. For example, the first press
        /// dials, and the next press with the consult leg up adds it.
        /// </summary>
        internal void ProcessConference(object state)
        {
            try
            {
                string dest = state.ToString();
                if (m_device.ConsultCall != null)
                {
                    this.Log("AddToConference Called");
                    m_device.addToConference();
                    this.DisableDestination();
                }
                else if (m_device.ConferenceCall == null)
                {
                    Log("SetupConference for " + dest);
                    m_device.setupConference(dest);
                }
                else
                {
                    Log("ExtendConference for " + dest);
                    m_device.extendConference(dest);
                }
            }
            catch (Exception e)
            {
                Log("ProcessConference Error: " + e.Message);
                this.DisableDestination();
            }
        }
        /// <summary>
        /// Two-step transfer. While there is no consult call, it places the consult call to dest.
        /// Once a consult call exists, the next call completes the transfer and closes the dialog.
        /// Any error also closes the dialog.
        /// </summary>
        internal void ProcessTransfer(object state)
        {
            try
            {
                string dest = state.ToString();
                if (m_device.ConsultCall == null)
                {
                    Log("AddInClient.ProcessTrasnfer: Setup Transfer to " + dest);
                    m_device.setupTransfer(dest);
                }
                else
                {
                    Log("AddInClient.ProcessTransfer:  CompleteTransfer");
                    m_device.completeTransfer();
                    this.DisableDestination();
                }
            }
            catch (Exception e)
            {
                Log("ProcessTransfer Error: " + e.Message);
                this.DisableDestination();
            }
        }
        internal void ProcessHold(object state)
        {
            try
            {
                // The state object must be a CallDescriptor; the hold goes to the device by its
                // Handle.
                CallDescriptor call = (CallDescriptor)state;
                Log("AddInClient.ProcessHold " + call);
                m_device.hold(call.Handle);
            }
            catch (Exception e)
            {
                this.Log("ProcessHold Error: " + e.Message);
            }
        }
        internal void ProcessUnhold(object state)
        {
            try
            {
                CallDescriptor call = (CallDescriptor)state;
                this.UnholdCall(call);
            }
            catch (Exception e)
            {
                this.Log("ProcessUnhold Error: " + e.Message);
            }
        }
        /// <summary>
        /// Always returns false.
        /// </summary>
        public bool SetFuturePresence(string apptId)
        {
            bool res = false;
            return res;
        }
        /// <summary>
        /// Closes any open dialog and puts the current connected call on hold before retrieving
        /// call, so only one call ends up connected. The hold runs synchronously, before unhold.
        /// The resulting state changes arrive through CallStateChange.
        /// </summary>
        public void UnholdCall(CallDescriptor call)
        {
            try
            {
                Log("AddInClient.UnholdCall " + call.ToString());
                if (unheldCall != null)
                {
                    Console.WriteLine("Already unholding call " + unheldCall);
                    Log("Already unholding call " + unheldCall);
                    return;
                }
                if (destState != DestinationStates.NoDest)
                {
                    Log("UnholdCall:  Disable Destination");
                    this.DisableDestination();
                }
                if ((actCall != null) && (actCall.State == CallStates.Connected))
                {
                    this.ProcessHold(actCall);
                }
                Log("Provider.unhold called");
                m_device.unhold(call.Handle);
            }
            catch (Exception e)
            {
                this.Log("UnholdCall Error: " + e.Message);
                this.DisableDestination();
            }
        // Call State Change event will take care of the rest
        }
        /// <summary>
        /// Joins the consult call, or failing that the active call, into the conference and closes
        /// the dialog. If neither exists it only logs.
        /// </summary>
        internal void AddToConference()
        {
            try
            {
                Log("AddInClient.AddToConference");
                if (m_device.ConsultCall != null || m_device.ActiveCall != null)
                {
                    this.Log("Adding consult Call to Conference:  disableDestination");
                    m_device.addToConference();
                    this.DisableDestination();
                }
                else
                {
                    Log("AddInClient.AddToConference: No Call to Add");
                }
            }
            catch (Exception e)
            {
                Log("AddToConference Error: " + e.Message);
                this.DisableDestination();
            }
        }
        /// <summary>
        /// Cancels a conference in progress. If a conference call exists, it drops the consult leg
        /// and stores the conference in restoreCall, which CallStateChange unholds once it reports
        /// Holding or Idle. Without a conference it unholds destCall, the call that was active when
        /// the dialog opened. The dialog always closes.
        /// </summary>
        public void StopConference()
        {
            try
            {
                Log("AddInClient.StopConference");
                restoreCall = this.m_device.ConferenceCall;
                if (restoreCall != null)
                {
                    this.Log("Conference Child Count: " + restoreCall.ChildCallCount);
                    CallDescriptor consult = this.m_device.ConsultCall;
                    if (consult != null)
                    {
                        this.m_device.drop(consult.Handle);
                        this.Log("Drop Consult Call " + consult);
                    }
                }
                else if (destCall != null)
                {
                    // Unhold the call
                    this.Log("Stop Conference Unhold of " + destCall);
                    this.m_device.unhold(destCall.Handle);
                }
            }
            catch (Exception e)
            {
                Log("StopConference Error: " + e.Message);
            }
            this.DisableDestination();
        }
        public void BlindTransfer(string dest)
        {
            this.InitiateTransfer(dest, true);
        }
        /// <summary>
        /// A blind transfer skips the dialog and runs on a thread-pool thread. Otherwise the first
        /// call opens the transfer dialog with dest filled in and lets the panel start. When the
        /// dialog is already active, the form is shown again and ProcessTransfer runs, which
        /// completes the transfer once the consult leg exists.
        /// </summary>
        public void InitiateTransfer(string dest, bool blind)
        {
            if (blind)
            {
                System.Threading.ThreadPool.QueueUserWorkItem(new WaitCallback(ProcessBlindTransfer), dest);
                return;
            }
            Log(string.Format("AddInClient.InitiateTransfer to {0} from state {1}", dest, destState));
            if (!this.DestinationActive)
            {
                transferPanel.Destination = dest;
                this.EnableDestination(DestinationStates.Transfer, dest);
                transferPanel.Initiate();
                return;
            }
            {
                // Move to front if not currently in transfer mode
                try
                {
                    if (!fDest.Visible)
                    {
                        fDest.Show();
                        fDest.BringToFront();
                    }
                }
                catch (Exception ex)
                {
                    LogUtil.Log("AddInClient.InitiateTransfer:  Show Dest Error: " + ex.Message);
                }
                System.Threading.ThreadPool.QueueUserWorkItem(new WaitCallback(ProcessTransfer), dest);
            }
        }
        /// <summary>
        /// When a dialog is already active, this is treated as the next step through
        /// ProcessDestination. Otherwise it opens the conference dialog with dest filled in.
        /// </summary>
        public void InitiateConference(string dest)
        {
            Log(string.Format("AddInClient.InitiateConference to {0} from state {1}", dest, this.destState));
            if (this.DestinationActive)
            {
                this.ProcessDestination(dest);
                return;
            }
            {
                confPanel.Destination = dest;
                EnableDestination(DestinationStates.Conference, dest);
                confPanel.Initiate();
            }
        }
        /// <summary>
        /// A destination that starts with a digit is treated as a specific mailbox; anything else,
        /// including empty or null, goes to the default voice mail. For example, '205' uses
        /// voiceMailTransfer and 'Main' uses transferVoiceMail.
        /// </summary>
        internal void TransferVMail(object state)
        {
            try
            {
                bool specific = false;

                string dest = string.Empty;
                if (state != null)
                {
                    dest = state.ToString();
                    if ((dest.Length > 0) && char.IsDigit(dest[0]))
                    {
                        specific = true;
                    }
                }
                Log("AddInClient.TransferVMail: " + dest);
                if (specific)
                {
                    m_device.voiceMailTransfer(dest);
                }
                else
                {
                    m_device.transferVoiceMail();
                }
            }
            catch (Exception e)
            {
                Log("TransferVMail Error: " + e.Message);
            }
        }
        public void TransferVoiceMail()
        {
            this.TransferVoiceMail(string.Empty);
        }
        /// <summary>
        /// Queues the transfer and closes the dialog at once, without waiting for the result.
        /// </summary>
        public void TransferVoiceMail(string dest)
        {
            System.Threading.ThreadPool.QueueUserWorkItem(new WaitCallback(this.TransferVMail), dest);

            if (destState != DestinationStates.NoDest)
            {
                Log("TransferVoiceMail:  DisableDestination");
                this.DisableDestination();
            }
        }
        /// <summary>
        /// Closes the dialog before asking the device to stop, so the UI is reset even if
        /// stopTransfer throws.
        /// </summary>
        public void StopTransfer()
        {
            try
            {
                Log("AddInClient.StopTransfer");
                this.DisableDestination();
                m_device.stopTransfer();
            }
            catch (Exception e)
            {
                Log("StopTransfer Error: " + e.Message);
            }
        }
        /// <summary>
        /// Works only through the phone application's RmtMgr, whose current client must implement
        /// IContactManager. In shared-services mode m_remote is null and this only logs.
        /// </summary>
        public void AddToSpeedDial(TorvoTix.Directory.ContactItem item)
        {
            try
            {
                if (m_remote != null)
                {
                    MarshalByRefObject mbr = m_remote.GetClient();
                    if (mbr != null && (mbr is IContactManager))
                    {
                        IContactManager crm = mbr as IContactManager;
                        if (crm.AddSpeedDialEntry(item))
                        {
                            LogUtil.Log("Added {0}/{1} to speed dial", item.Number, item.Name);
                        }
                        else
                        {
                            LogUtil.Log("Unable to add {0}/{1} to speed dial", item.Number, item.Name);
                        }
                    }
                    else
                    {
                        LogUtil.Log("AddToSpeedDial: RmtMgr does not have an active client");
                    }
                }
                else
                {
                    LogUtil.Log("AddToSpeedDial: No RmtMgr connection");
                }
            }
            catch (Exception e)
            {
                this.Log("AddToSpeedDial Error: " + e.Message);
            }
        }

        /// <summary>
        /// Returns null when the handle has no row; call itself must not be null.
        /// </summary>
        public CallTableEntry FindEntry(CallDescriptor call)
        {
            CallTableEntry entry = null;
            if (this.m_callXref.ContainsKey(call.Handle))
            {
                entry = this.m_callXref[call.Handle];
            }
            return entry;
        }
        public string GetString(string key)
        {
            return Strings.GetString(key);
        }
        /// <summary>
        /// Looks for a local address the server can reach with UDP notifies. It first pings the
        /// server and sets LocalEndpoint from the address and port the reply reports, then tests
        /// that address. If no notify arrives, it tries each local address in the server endpoint's
        /// address family. Returns true once any address receives a notify.
        /// </summary>
        internal bool CheckEventSink()
        {
            bool res = false;
            try
            {
                bool ptOk = false;
                string addr = m_evtReceiver.Ping();
                if (!string.IsNullOrEmpty(addr))
                {
                    int pos = addr.IndexOf(':');
                    if (pos > 0)
                    {
                        string sAddr = addr.Substring(0, pos);
                        string sPort = addr.Substring(pos + 1);
                        IPAddress ipAddr = IPAddress.Any;
                        int ipPort = 0;
                        if (IPAddress.TryParse(sAddr, out ipAddr) && int.TryParse(sPort, out ipPort))
                        {
                            m_evtReceiver.LocalEndpoint = new IPEndPoint(ipAddr, ipPort);
                            ptOk = true;
                        }
                    }
                }
                if (ptOk)
                {
                    LogUtil.Log("CheckEventSink:  Set local endpoint based on UDP server PING to " + m_evtReceiver.LocalEndpoint.ToString());
                }
                else
                {
                    LogUtil.Log("CheckEventSink:  Unable to set local endpoint based on UDP PING to server from " + m_evtReceiver.LocalEndpoint.ToString());
                }
            }
            catch (Exception e)
            {
                LogUtil.Log("CheckEventSink Ping Error: " + e.Message);
            }
            // Starting point
            res = CheckEventSink(m_evtReceiver.LocalEndpoint.Address);
            if (!res)
            {
                Log("Unable to use IP Address " + m_evtReceiver.LocalEndpoint.Address.ToString());
                System.Net.IPHostEntry entry = System.Net.Dns.GetHostEntry(System.Net.Dns.GetHostName());
                for (int ix = 0; ix < entry.AddressList.Length; ix++)
                {
                    if (entry.AddressList[ix].AddressFamily == m_evtReceiver.RemoteEndpoint.AddressFamily)
                    {
                        Log("CheckEventSink local address " + entry.AddressList[ix].ToString());
                        res = CheckEventSink(entry.AddressList[ix]);
                        if (res)
                        {
                            Log("Using local address " + entry.AddressList[ix].ToString());
                            break;
                        }
                    }
                }
            }
            else
            {
                LogUtil.Log("CheckEventSink:  Using local address " + m_evtReceiver.LocalEndpoint.Address.ToString());
            }
            return res;
        }
        /// <summary>
        /// Registers a temporary event source on addr, asks the manager to send it a notify, and
        /// waits up to 20 × 200 ms (4 s) for the source's LastFetchTime to change; a change means a
        /// packet arrived. The temporary source is removed in both outcomes, but
        /// LocalEndpoint.Address stays set to addr.
        /// </summary>
        internal bool CheckEventSink(IPAddress addr)
        {
            bool res = false;
            try
            {
                m_evtReceiver.LocalEndpoint.Address = addr;
                UdpEventSource src = new UdpEventSource(Guid.NewGuid(), m_evtReceiver.LocalEndpoint);
                DateTime fetchTime = src.LastFetchTime;
                m_evtReceiver.AddSource(src);
                m_manager.SendNotify(src.ID, m_evtReceiver.LocalEndpoint);
                int tries = 20;
                while (tries > 0 && src.LastFetchTime.Equals(fetchTime))
                {
                    Thread.Sleep(200);      // Give 200ms, or either plenty
                    tries--;
                }
                if (src.LastFetchTime.Equals(fetchTime))
                {
                    res = false;
                    LogUtil.Log("CheckEventSink with local endpoint {0} failed", m_evtReceiver.LocalEndpoint);
                }
                else
                {
                    TimeSpan dx = src.LastFetchTime.Subtract(fetchTime);
                    LogUtil.Log("CheckEventSink OK with local endpoint {0} and notify time of {1} seconds", m_evtReceiver.LocalEndpoint, dx.TotalSeconds);
                    res = true;
                }
                m_evtReceiver.RemoveSource(src);
            }
            catch (Exception e)
            {
                this.Log("CheckEventSink Error: " + e.Message);
            }
            return res;
        }
        /// <summary>
        /// Reads m_curMask from the device, or sets None when there is no device or the call fails.
        /// It then always raises CommandUpdate, so listeners see the new mask even after an error.
        /// </summary>
        internal void EnableCommands()
        {
            try
            {
                if (this.m_device != null)
                {
                    m_curMask = m_device.FeatureMask;
                }
                else
                {
                    m_curMask = TelephonyFeatures.None;
                }
            }
            catch (Exception e)
            {
                m_curMask = TelephonyFeatures.None;
                LogUtil.Log("Error Contacting Device: " + e.Message);
            }
            if (this.CommandUpdate != null)
            {
                this.CommandUpdate(this.m_curMask);
            }
        }
        /// <summary>
        /// Feeds each current call through CallStateChange as if an event had arrived. Null results
        /// from GetCallAt are skipped.
        /// </summary>
        internal void RefreshCallStates()
        {
            // Update the all the call data based on the info we got
            int ix, count = m_device.CallCount;
            CallDescriptor call;
            for (ix = 0; ix < count; ix++)
            {
                call = m_device.GetCallAt(ix);
                if (call != null)
                {
                    this.CallStateChange(call);
                }
            }
        }
        /// <summary>
        /// Attaches the exit handler only when exactly one process named REMOTE_APP_NAME exists;
        /// with none or several, nothing is watched. ApplicationActive also notices an exit through
        /// HasExited.
        /// </summary>
        private void MonitorProcess()
        {
            try
            {
                Process[] children = Process.GetProcessesByName(REMOTE_APP_NAME);
                if ((children != null) && (children.Length == 1))
                {
                    pRemote = children[0];
                    pRemote.Exited += new EventHandler(this.Remote_Exited);
                    LogUtil.Log("AddInClient.MonitorProcess Add Exited Handler for {0}:{1}", pRemote.Id, pRemote.ProcessName);
                }
                else
                {
                    Log("AddInClient.MonitorProcess:  Unable to find process to monitor");
                }
            }
            catch (Exception e)
            {
                Log ("AddInClient.MonitorProcess Error: " + e.Message);
            }
        }
        /// <summary>
        /// Treats the phone application's exit as a lost connection: it stops the keep-alive, drops
        /// the device, shuts down and publishes an empty mask. pRemote is cleared in finally, so
        /// ApplicationActive does not run this again for the same process.
        /// </summary>
        private void Remote_Exited(object sender, EventArgs e)
        {
            try
            {
                LogUtil.Log("Remote process {0} has exited.", pRemote.ProcessName);
                this.m_connectionDead = true;
                this.m_keepAlive.Change(Timeout.Infinite, Timeout.Infinite);
                this.m_device = null;
                this.Shutdown();
                this.EnableCommands();
            }
            finally
            {
                this.pRemote = null;
            }
        }
        /// <summary>
        /// Makes the actual connection once the port is known. It loads settings, then either asks
        /// the PBX for the shared-services address or registers with the local phone application.
        /// With a manager in hand it reads the dial plan and server time, builds a UDP receiver and
        /// tests UDP delivery, falling back to polling. It then starts the keep-alive timer. Any
        /// exception shuts everything down.
        /// </summary>
        private void InitProc()
        {
            string rmtAddr = string.Format("tcp://{0}:{1}", "localhost", m_port);
            string remSink = rmtAddr + "/RmtMgr";
            try
            {

                // CommonAppData must be set before this runs. When its Settings.xml is absent, a
                // master copy next to the application is copied in first.
                string dataPath = Path.Combine(this.CommonAppData, "Settings.xml");
                if (!File.Exists(dataPath))
                {
                    this.Log("AddInClient.InitProc:  Data Settings file not found.  Look for master");
                    string masterPath = Path.Combine(Application.StartupPath, "Settings.xml");
                    if (File.Exists(masterPath))
                    {
                        this.Log("AddInClient.InitProc:  Copy master settings to data folder");
                        File.Copy(masterPath, dataPath);
                    }
                    else
                    {
                        this.Log("AddInClient.InitProc:  Master settings file not found");
                        if (this.m_settings != null)
                        {
                            // With no settings file at all, the phone type becomes A-24; it has no
                            // AJ prefix, so IsJapan is false.
                            this.m_settings.PhoneType = "A-24";
                        }
                    }
                }
                if (File.Exists(dataPath))
                {
                    m_settings = CygSettings.Load(dataPath);
                }

                if (Settings.UseSharedServices)
                {
                    // The PBX is queried only when its host or XML port has changed since the last
                    // call. Otherwise m_server and m_port from the previous query are reused.
                    if ((string.Compare(Settings.Server, this.m_pbx, true) != 0) || (this.m_xmlPort != Settings.XmlPort))
                    {
                        // New connection
                        this.m_pbx = Settings.Server;
                        this.m_xmlPort = Settings.XmlPort;
                        this.xp = new XmlProWrapper(Settings.Server, Settings.XmlPort);
                        UcGeneralSettings gs = this.xp.GetServerSettings();
                        if (gs != null)
                        {
                            this.m_port = gs.ServerPort;
                            // An empty ServerIP falls back to the server name, which MatchSubnet
                            // resolves through DNS.
                            if (string.IsNullOrEmpty(gs.ServerIP))
                            {
                                this.m_server = gs.ServerName;
                            }
                            else
                            {
                                this.m_server = gs.ServerIP;
                            }
                            LogUtil.Log("AddInClient.InitProc: PBX Server settings = {0}:{1}", this.m_server, this.m_port);
                        }
                        else
                        {
                            this.Log("AddInClient.InitProc: Unable to retrieve Shared Services info from PBX " + Settings.Server);
                        }
                    }
                    if (!string.IsNullOrEmpty(this.m_server))
                    {
                        m_settings.ServiceIP = this.m_server;
                        // A subnet match sets m_settings.LocalIP, which InitRemoting may bind the
                        // channel to. A failed match does not stop the connection.
                        if (this.MatchSubnet(m_settings))
                        {
                            Log(string.Format("AddInClient.InitProc: Matched subnet of {0} to {1}", m_settings.ServiceIP, m_settings.LocalIP));
                        }
                        this.InitRemoting();
                        this.ConnectSharedServices();
                    }
                    else
                    {
                        Log("Shared Service Server Name/IP is empty in PBX");
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(m_settings.LocalIP))
                    {
                        m_server = m_settings.LocalIP;
                        rmtAddr = string.Format("tcp://{0}:{1}", m_server, m_port);
                        remSink = rmtAddr + "/RmtMgr";
                    }
                    this.InitRemoting();
                    Log("AddInClient.InitProc:  Get RmtMgr from " + remSink);
                    m_remote = (RmtMgr)Activator.GetObject(typeof(RmtMgr), remSink);
                    // Registers this instance with its GUID and process ID. Shutdown and the error
                    // path below Release with the same GUID.
                    m_remote.Register(m_guid, Process.GetCurrentProcess().Id);
                    m_manager = m_remote.GetManager();
                    // On this path no manager is shared for presence; CreatePresenceClient fetches
                    // its own.
                    this.presCtiManager = null;
                }
                if (m_manager != null)
                {
                    // In phone-application mode without remote call control, waits up to 10 s, one
                    // second at a time, for the manager to expose its settings, then continues
                    // either way.
                    if (!this.Settings.UseSharedServices && !m_settings.UseRemoteCallControl)
                    {
                        int ctr = 10;
                        while (m_manager.CygnusSettings == null)
                        {
                            Thread.Sleep(1000);
                            ctr--;
                            if (ctr == 0)
                            {
                                break;
                            }
                        }
                    }

                    // The dial plan length sets the CRM external-number test. ServerTime is read
                    // right after only for its side effect of setting m_svrTimeBias.
                    m_dialPlanLength = m_manager.DialPlanLength;
                    // Force Server time update with first call
                    DateTime now = ServerTime;

                    // The old receiver is shut down before a new one is built, so its socket is
                    // released.
                    if (m_evtReceiver != null)
                    {
                        m_evtReceiver.Shutdown();
                        m_evtReceiver = null;
                    }
                    // Builds the receiver at myPort and, while Initialize fails, at myPort plus 1
                    // up to myPort plus 10. For example, myPort 8891 tries 8891 through 8901,
                    // eleven ports in all.
                    m_evtReceiver = new UdpEventReceiver(m_server, m_port, myPort);
                    int retry = 0;
                    while (!m_evtReceiver.Initialize() && retry < 10)
                    {
                        retry++;
                        m_evtReceiver = new UdpEventReceiver(m_server, m_port, myPort + retry);
                    }

                    string version;
                    try
                    {
                        version = m_manager.GetVersion();
                        // A failure to read the version is only logged; the connection continues.
                        this.Log("Server Version = " + version);
                    }
                    catch
                    {
                        this.Log("Unable to retrieve server version.  Please upgrade server.");
                    }
                    // Start polling until we get an event back
                    DateTime first = DateTime.Now;
                    this.m_polled = false;
                    // The address is saved because CheckEventSink changes LocalEndpoint.Address
                    // while testing; polling mode puts it back.
                    IPAddress ipAddr = m_evtReceiver.LocalEndpoint.Address;
                    if (!this.CheckEventSink())
                    {
                        this.m_polled = true;
                        m_evtReceiver.LocalEndpoint.Address = ipAddr;
                        this.Log("InitProc:  Unable to receive event using UDP. Fallback to polled mode");
                        // An existing listener is switched to polling too; new listeners read
                        // m_polled in OpenDevice.
                        if (m_listener != null)
                        {
                            m_listener.Polled = true;
                        }
                    }
                    TimeSpan ts = DateTime.Now.Subtract(first);
                    this.Log("EventSink delay = " + ts.TotalMilliseconds.ToString());
                }
            }
            catch (Exception e)
            {
                // On failure everything is torn down and m_manager set to null, so Initialize
                // returns false and no keep-alive timer is created.
                this.Log("Initialize Exception: " + e.Message);
                this.Log(e.StackTrace);
                this.Shutdown();
                m_manager = null;
                if (m_remote != null)
                {
                    m_remote.Release(m_guid);
                }
                m_remote = null;
                m_initComplete = true;
            }
            if (m_manager != null)
            {
                // The keep-alive first fires after 60 s and then every 60 s, with an empty string
                // as its state.
                Log("AddInClient.InitProc:  Create Keep Alive Timer");
                this.m_connectionDead = false;
                m_keepAlive = new System.Threading.Timer(new System.Threading.TimerCallback(KeepAliveProc),
                string.Empty, 60000, 60000);
            }
            m_initComplete = true;
        }
        /// <summary>
        /// Registers one TCP channel for the process, and only when no channel is registered at
        /// all. It starts at m_port + 3 and moves up by 2 after each failure, for up to 20 tries.
        /// For example, m_port 8888 tries 8891, 8893 and so on up to 8929. The last failure is
        /// rethrown to InitProc. Both formatter kinds use TypeFilterLevel.Low.
        /// </summary>
        internal void InitRemoting()
        {
            // Gives the remoting application a name only if none has been set yet.
            if (RemotingConfiguration.ApplicationName == null || RemotingConfiguration.ApplicationName.Length == 0)
            {
                RemotingConfiguration.ApplicationName = "VelnoZa.AddIn";
            }

            // Create a new channel and register it
            if (ChannelServices.RegisteredChannels.Length == 0)
            {
                this.myPort = m_port + 3;
                int tried = 0;
                while (tried < 20)
                {
                    try
                    {
                        IClientFormatterSinkProvider clientProvider = null;
                        IServerFormatterSinkProvider serverProvider = null;
                        if (this.UseSoap)
                        {
                            clientProvider = new SoapClientFormatterSinkProvider();
                            serverProvider = new SoapServerFormatterSinkProvider();
                            ((SoapServerFormatterSinkProvider)serverProvider).TypeFilterLevel = TypeFilterLevel.Low;
                        }
                        else
                        {
                            clientProvider = new BinaryClientFormatterSinkProvider();
                            serverProvider = new BinaryServerFormatterSinkProvider();
                            ((BinaryServerFormatterSinkProvider)serverProvider).TypeFilterLevel = TypeFilterLevel.Low;
                        }

                        IDictionary props = new Hashtable();
                        props["port"] = myPort;
                        props["name"] = "OutlookAddIn";

                        // bindTo limits listening to that address. machineName is the host name
                        // written into object references this channel sends, so the server calls
                        // back on the same address.
                        if (boundToIp && !string.IsNullOrEmpty(m_settings.LocalIP))
                        {
                            if (IsValidIpAddress(m_settings.LocalIP))
                            {
                                props["bindTo"] = m_settings.LocalIP;
                                props["machineName"] = m_settings.LocalIP;
                                LogUtil.Log("AddInClient.InitRemoting: Bind channel to address {0}", m_settings.LocalIP);
                            }
                            else
                            {
                                LogUtil.Log("AddInClient.InitRemoting: {0} is no longer a valid IP address for this machine", m_settings.LocalIP);
                            }
                        }

                        System.Runtime.Remoting.Channels.Tcp.TcpChannel channel =
                        new TcpChannel(props, clientProvider, serverProvider);

                        ChannelServices.RegisterChannel(channel, false);

                        LogUtil.Log("AddInClient.InitRemoting: Registered channel on port {0}", myPort);
                    }
                    catch (Exception e)
                    {
                        System.Console.WriteLine("Channel Error: " + e.Message);
                        tried++;
                        myPort += 2;  // since can't dual bind with client side
                        // After 20 failed binds, the last error goes to InitProc, which shuts
                        // down.
                        if (tried >= 20)
                        {
                            throw e;
                        }
                        continue;
                    }
                    break;
                }
            }
        }
        /// <summary>
        /// Compares ip, ignoring case, with the text form of each address the host name resolves
        /// to. Only an exact text match counts, and a DNS failure throws to the caller.
        /// </summary>
        internal bool IsValidIpAddress(string ip)
        {
            bool res = false;
            string addr;
            IPHostEntry entry = System.Net.Dns.GetHostEntry(System.Net.Dns.GetHostName());
            if (entry != null && entry.AddressList != null)
            {
                for (int ix = 0; ix < entry.AddressList.Length; ix++)
                {
                    addr = entry.AddressList[ix].ToString();
                    if (string.Compare(addr, ip, true) == 0)
                    {
                        res = true;
                        break;
                    }
                }
            }
            return res;
        }
        /// <summary>
        /// Runs on system sleep. It closes the device on the server under the same owner, shuts
        /// down the presence client and pauses the keep-alive. It keeps m_manager, m_devDesc and
        /// the listener, so Resume can reopen the same device. m_suspended is set first, so
        /// OpenDevice refuses to run meanwhile.
        /// </summary>
        public void Suspend()
        {
            try
            {
                this.m_suspended = true;
                LogUtil.Log("CtiClient Suspending");
                if (m_manager != null)
                {
                    if (m_device != null)
                    {
                        if (string.IsNullOrEmpty(this.m_owner))
                        {
                            m_owner = string.Format(OWNER_FMT, Environment.MachineName, m_user);
                        }
                        m_manager.CloseDevice(m_devDesc.ID, m_owner);
                        m_device = null;
                    }
                    this.DestroyPresenceClient();
                    this.myPresenceClient = null;
                    this.presCtiManager = null;
                    if (this.m_keepAlive != null)
                    {
                        this.m_keepAlive.Change(Timeout.Infinite, Timeout.Infinite);
                    }
                }
                LogUtil.Log("CtiClient.Suspend complete");
            }
            catch (Exception e)
            {
                LogUtil.Log("Suspend Error: " + e.Message);
            }
        }
        /// <summary>
        /// Runs on a thread-pool thread after wake. It waits 20 s, then probes ServerTime up to 10
        /// times, 200 ms apart. It reopens the device through RmtMgr.GetDevice or with OpenDevice
        /// on the saved descriptor and owner, recreates presence, and restarts the keep-alive at 30
        /// s. m_suspended is cleared and commands refreshed even if reopening fails.
        /// </summary>
        internal void Resume(object state)
        {
            try
            {
                Thread.Sleep(20000);	// Give it time to come up
                LogUtil.Log("CtiClient.Resume start");
                if (this.m_manager != null)
                {
                    int retry = 10;
                    // The loop ends at the first successful probe. After 10 failures it carries on
                    // anyway, and the reopen below decides the outcome.
                    while (retry > 0)
                    {
                        try
                        {
                            DateTime now = this.m_manager.ServerTime;
                            break;
                        }
                        catch
                        { 
                        }
                        retry--;
                        Thread.Sleep(200);
                    }
                    if (this.m_remote != null)
                    {
                        this.Log("AddinClient.Resume:  RmtMgr.GetDevice");
                        m_device = m_remote.GetDevice();
                    }
                    else if (this.m_devDesc != null)
                    {
                        if (string.IsNullOrEmpty(this.m_owner))
                        {
                            m_owner = string.Format(OWNER_FMT, Environment.MachineName, m_user);
                        }
                        LogUtil.Log("{0} Resume OpenDevice({1}, {2}) ", this.m_devDesc.Number, this.m_devDesc.ID, m_owner);
                        this.m_device = this.m_manager.OpenDevice(this.m_devDesc.ID, this.m_owner);
                    }
                    // Presence is recreated only once a device is back. The event listener was
                    // never closed by Suspend, so its subscriptions are still in place.
                    if (this.m_device != null)
                    {
                        this.m_suspended = false;
                        LogUtil.Log("Resume Create Presence client");
                        this.CreatePresenceClient();
                    }
                    if (this.m_keepAlive != null)
                    {
                        this.m_connectionDead = false;
                        m_keepAlive.Change(30000, 30000);
                    }
                }
                LogUtil.Log("CtiClient.Resume complete");
            }
            catch (Exception e)
            {
                LogUtil.Log("Resume Error: " + e.Message);
                LogUtil.Log(e.StackTrace);
            }
            m_suspended = false;
            EnableCommands();
        }
        /// <summary>
        /// Pops the CRM contact for each row in the inclusive range startIdx to endIdx, at most
        /// once per row (entryDisplayed). Only inbound calls with a caller ID qualify, and when not
        /// popping every call the call must be on a trunk or have a caller ID longer than the dial
        /// plan. For example, with a dial plan of 4 and PopAllCalls off, '5551234' on trunk 0 pops
        /// because 7 &gt; 4, while '2001' does not.
        /// </summary>
        internal void UpdateActiveTable(int startIdx, int endIdx)
        {
            try
            {
                for (int ix = startIdx; ix <= endIdx; ix++)
                {
                    // An index past the end stops the scan; callers here always pass a single row.
                    if (ix >= this.m_callEntries.Count)
                    {
                        return;
                    }
                    CallTableEntry entry = this.m_callEntries[ix];

                    if (this.m_crm != null)
                    {
                        // Otherwise simply pop the window when the call bings
                        if (PopRinging || PopAnswer)
                        {
                            if (entry.IsCall)
                            {
                                CallDescriptor pCall = entry.FirstCall;
                                // Ignore internal and empty CallerIDs
                                if (pCall != null)
                                {
                                    if (!string.IsNullOrEmpty(pCall.CallerID) && !pCall.Outbound)
                                    {
                                        if (!PopExternal || (pCall.Trunk > 0) || (pCall.CallerID.Length > this.m_dialPlanLength))
                                        {
                                            if (!entry.entryDisplayed)
                                            {
                                                // The device turns the raw caller ID into its
                                                // displayable form before it is stored on the row
                                                // and shown.
                                                string callerId = this.m_device.getDisplayableNumber(pCall.CallerID);
                                                entry.ContactNumber = callerId;
                                                if (PopRinging)
                                                {
                                                    // PopRinging shows the contact while the call is
                                                    // Offering or already Connected; PopAnswer below
                                                    // waits for Connected.
                                                    if (pCall.State == CallStates.Offering || pCall.State == CallStates.Connected)
                                                    {
                                                        {
                                                            this.Log("Show Contact for call " + callerId);
                                                            m_crm.ShowContact(callerId, entry);
                                                            entry.entryDisplayed = true;
                                                            // continue skips the PopAnswer check, so a row
                                                            // already popped is not shown twice in one pass.
                                                            continue;
                                                        }
                                                    }
                                                }
                                                if (PopAnswer && (pCall.State == CallStates.Connected))
                                                {
                                                    {
                                                        this.Log("Show Contact for call " + callerId);
                                                        m_crm.ShowContact(callerId, entry);
                                                        entry.entryDisplayed = true;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogUtil.Log("UpdateActiveTable Error: " + ex.Message);
                LogUtil.Log(ex.StackTrace);
            }
        }
        /// <summary>
        /// Timer callback. It proves the connection by reading ServerTime and renewing 5-minute
        /// leases on RmtMgr, the manager and the device, then refreshes the mask and descriptor. It
        /// drops a presence client that is no longer connected, or creates one when presence is
        /// allowed, and checks activity. Any exception marks the connection dead, stops the timer
        /// and shuts down. A second check shuts down when events are pending but none were fetched
        /// for over 300 s.
        /// </summary>
        internal void KeepAliveProc(object state)
        {
            ILease life;
            
            try
            {
                // After Shutdown or an exit, the next tick stops the timer and returns.
                if (m_connectionDead)
                {
                    this.Log("AddInClient.KeepAlive:  Connection Lost");
                    if (m_keepAlive != null)
                    {
                        m_keepAlive.Change(Timeout.Infinite, Timeout.Infinite);
                    }
                    return;
                }
                
                DateTime dummy = this.ServerTime;
                if (this.m_remote != null)
                {
                    m_remote.KeepAlive(this.m_guid);
                    // Each renewal extends the remote object's lease to 5 minutes, well beyond the
                    // 60-second tick. A dead connection throws here, which leads to the shutdown
                    // below.
                    life = (ILease)m_remote.GetLifetimeService();
                    life.Renew(TimeSpan.FromMinutes(5));
                }
                if (m_manager != null)
                {
                    life = (ILease)m_manager.GetLifetimeService();
                    life.Renew(TimeSpan.FromMinutes(5));
                }
                if (this.m_device != null)
                {
                    this.EnableCommands();
                    LicenseMode lic = this.m_device.AcquiredLicense;
                    bool svcEnabled = this.m_settings.EnableSvc;
                    // The presence flag is recomputed on every tick from the current settings.
                    m_enablePresence = svcEnabled && m_allowPresence;
                    life = (ILease)this.m_device.GetLifetimeService();
                    life.Renew(TimeSpan.FromMinutes(5));
                    m_devDesc = m_device.Descriptor;
                }
                if (this.myPresenceClient != null)
                {
                    if (!myPresenceClient.IsConnected)
                    {
                        this.Log("AddInClient.KeepAlive:  PresenceClient not usable");
                        this.myPresenceClient.Shutdown();
                        this.myPresenceClient = null;
                    }
                    // presCtiManager needs its own lease renewal only when it is a separate proxy.
                    // In shared-services mode it is m_manager, which was renewed above.
                    if ((this.presCtiManager != null) && (!this.m_remoteCC))
                    {
                        life = (ILease)this.presCtiManager.GetLifetimeService();
                        life.Renew(TimeSpan.FromMinutes(5));
                    }
                }
                else if (this.PresenceAllowed)
                {
                    // Connection is physically there, but no instance, try to create
                    try
                    {
                        // Before we create, re-read settings from Phone application
                        string dataPath = Path.Combine(this.CommonAppData, "Settings.xml");
                        if (File.Exists(dataPath))
                        {
                            CygSettings ps = CygSettings.Load(dataPath);
                            // Only a non-empty ServiceIP that differs from the current one
                            // replaces the settings, so the CreatePresenceClient call below
                            // connects to the new address.
                            if (!string.IsNullOrEmpty(ps.ServiceIP) && !ps.ServiceIP.Equals(this.m_settings.ServiceIP))
                            {
                                LogUtil.Log("KeepAliveProc:  Service IP address changed from {0} to {1}", m_settings.ServiceIP, ps.ServiceIP);
                                this.m_settings = ps;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Log("KeepAliveProc:  Load Settings error " + ex.Message);
                    }
                    this.CreatePresenceClient();
                }
                if ((this.m_actMon != null) && (Settings.MonitorActivity) && (this.m_remoteCC) && (this.m_device != null))
                {
                    this.CheckActivityStatus(false);
                }
                this.m_connectionDead = false;
            }
            catch (Exception e)
            {
                this.Log("AddInClient.KeepAlive Error: " + e.Message);
                try
                {
                    if (this.m_keepAlive != null)
                    {
                        this.m_keepAlive.Change(Timeout.Infinite, Timeout.Infinite);
                    }
                    // Shutdown runs only if nothing else had already marked the connection dead.
                    if (!this.m_connectionDead)
                    {
                        Log("AddInClient.KeepAlive:  Lost Connection");
                        this.m_connectionDead = true;
                        this.Shutdown();
                    }
                }
                catch
                {
                }
                this.m_connectionDead = true;
            }
            try
            {
                if (this.m_listener != null && this.m_listener.IsEventPending)
                {
                    TimeSpan ts = DateTime.Now.Subtract(this.m_listener.LastFetchTime);
                    // For example, with an event pending and a last fetch 6 minutes ago, 360 s is
                    // over 300, so the event connection is treated as lost and the client shuts
                    // down.
                    if (!this.m_connectionDead && ts.TotalSeconds > 300)
                    {
                        Log("AddInClient.KeepAlive:  Event Connection Lost");
                        this.m_connectionDead = true;
                        if (this.m_keepAlive != null)
                        {
                            this.m_keepAlive.Change(Timeout.Infinite, Timeout.Infinite);
                        }
                        this.Shutdown();
                    }
                }
            }
            catch (Exception e)
            {
                this.Log("AddinClient.KeepAliveProc:  Listener Error: " + e.Message);
            }
        }
        /// <summary>
        /// Builds a row label once, only while DisplayName is empty. Inbound calls whose called ID
        /// is at least as long as the extension show 'calledID:calledName' or 'Line calledID'.
        /// Otherwise the address name decides: a plain number or a name starting with CO gives
        /// 'Trunk n' (CO12 gives 12) or 'Key n'. A real name gives 'Line' plus that name, with VE
        /// or EXT removed or replaced by the own extension for ANS.
        /// </summary>
        internal void SetDisplayName(CallTableEntry entry, CallDescriptor call)
        {
            if ((entry.DisplayName == null) || (entry.DisplayName.Length == 0))
            {
                StringBuilder sb = new StringBuilder();
                string addrName = GetNameForAddress(call.Address);

                if (call.Inbound && (call.CalledID != null) && call.CalledID.Length >= CurrentExtension.Length)
                {
                    addrName = call.CalledName;
                    string fullId = call.CalledID;
                    if (fullId.Length > m_dialPlanLength)
                    {
                        fullId = fullId.Substring(fullId.Length - m_dialPlanLength);
                    }
                    if ((addrName != null) && (addrName.Length > 0))
                    {
                        sb.Append(call.CalledID);
                        sb.Append(":");
                        sb.Append(addrName);
                    }
                    else
                    {
                        sb.Append(Strings.GetString("Line"));
                        sb.Append(" ");
                        sb.Append(call.CalledID);
                    }
                }
                else
                {
                    addrName = GetNameForAddress(call.Address);
                    if ((string.Compare(addrName, call.Address.ToString(), true) == 0) || addrName.StartsWith("CO"))
                    {
                        if ((call.Trunk > 0) || addrName.StartsWith("CO"))
                        {
                            sb.Append(Strings.GetString("Trunk"));
                            sb.Append(" ");
                            if (call.Trunk <= 0)
                            {
                                // The trunk number parsed from the address name is written back
                                // onto the call descriptor.
                                call.Trunk = Convert.ToInt32(addrName.Substring(2));
                            }
                            sb.Append(call.Trunk.ToString());
                        }
                        else
                        {
                            sb.Append(Strings.GetString("Key"));
                            sb.Append(" ");
                            sb.Append(addrName);
                        }
                    }
                    else
                    {
                        sb.Append(Strings.GetString("Line"));
                        sb.Append(" ");
                        // Trim vmail prefix
                        if (addrName.StartsWith("VE"))
                        {
                            addrName = addrName.Substring(2);
                        }
                        else if (addrName.StartsWith("EXT"))
                        {
                            addrName = addrName.Substring(3);
                        }
                        else if (addrName.StartsWith("ANS"))
                        {
                            // Tandem answering, call is STATE Line ANS Target
                            addrName = m_devDesc.Number;
                        }
                        sb.Append(addrName);
                    }
                }
                entry.DisplayName = sb.ToString();
            }
        }
        /// <summary>
        /// Returns the device's name for an address, caching it in m_addrNames when the address is
        /// below MAX_ADDRS. It falls back to the number as text when there is no device, the name
        /// is empty, or the lookup throws.
        /// </summary>
        public string GetNameForAddress(int addr)
        {
            string addrName = addr.ToString();
            try
            {
                if (m_device != null)
                {
                    if (addr < MAX_ADDRS)
                    {
                        // Empty names are cached too, so the device is asked about an unnamed
                        // address only once.
                        if (m_addrNames[addr] == null)
                        {
                            m_addrNames[addr] = m_device.GetNameForAddress(addr);
                        }
                        if (!string.IsNullOrEmpty(m_addrNames[addr]))
                        {
                            addrName = m_addrNames[addr];
                        }
                    }
                    else
                    {
                        addrName = m_device.GetNameForAddress(addr);
                    }
                }
            }
            catch (Exception e)
            {
                Log(string.Format("CtiClient.GetNameForAddress({0}) Error: {1}", addr, e.Message));
            }
            return addrName;
        }
        /// <summary>
        /// On sleep, suspends once. On wake, queues Resume only if suspended, using a thread-pool
        /// thread because Resume sleeps 20 s. Other power modes are ignored.
        /// </summary>
        private void PowerModeChanged(object sender, Microsoft.Win32.PowerModeChangedEventArgs e)
        {
            try
            {
                if (e.Mode == Microsoft.Win32.PowerModes.Suspend)
                {
                    if (!m_suspended)
                    {
                        m_suspended = true;
                        this.Suspend();
                    }
                }
                else if (e.Mode == Microsoft.Win32.PowerModes.Resume)
                {
                    if (m_suspended)
                    {
                        ThreadPool.QueueUserWorkItem(new WaitCallback(Resume), null);
                    }
                }
            }
            catch (Exception ex)
            {
                LogUtil.Log("CtiClient.PowerModeChanged Error: " + ex.Message);
            }
        }
        // The following method will execute in the GUI thread context.
        internal delegate void DisableDest();
        private delegate void CheckDelegate();
        /// <summary>
        /// Once the consult leg is ringing or connected, enables Complete on the active panel; in
        /// transfer mode it also turns voice mail off. When called from an event thread it posts
        /// itself to the UI thread with BeginInvoke and returns without waiting.
        /// </summary>
        internal void CheckDestination()
        {
            if (fDest.InvokeRequired)
            {
                fDest.BeginInvoke(new CheckDelegate(this.CheckDestination));
                return;
            }
            if (destState == DestinationStates.Conference)
            {
                confPanel.CompleteEnabled = true;
            }
            else if (destState == DestinationStates.Transfer)
            {
                transferPanel.VMailEnabled = false;
                transferPanel.CompleteEnabled = true;
            }
        }
        /// <summary>
        /// Returns the default host name when DNS resolves it to at least one address, and empty
        /// otherwise. A DNS failure throws to the caller.
        /// </summary>
        internal static string GetPbxAddress()
        {
            string addr = string.Empty;
            IPAddress[] hostAddr = System.Net.Dns.GetHostAddresses(DEFAULT_SV9100_NAME);
            if (hostAddr != null && hostAddr.Length > 0)
            {
                addr = DEFAULT_SV9100_NAME;
            }
            return addr;
        }
        #endregion

        #region Presence Client
        /// <summary>
        /// Presence needs the flag set in OpenDevice or KeepAliveProc and an open device, so it is
        /// always false while suspended.
        /// </summary>
        internal bool PresenceAllowed
        {
            get { return m_enablePresence && (m_device != null); }
        }
        internal bool PresenceAvailable
        {
            get { return (myPresenceClient != null) && (myPresenceClient.CurrentUser != null); }
        }
        internal ImageList PresenceIcons
        {
            get 
            { 
                ImageList res = null; 
                if (myPresenceClient != null)
                {
                    res = myPresenceClient.StateImagesSmall;
                }
                return res;
            }
        }
        /// <summary>
        /// When presence is allowed and no client exists, creates one for ServiceIP and ServicePort
        /// and wires its events; readiness arrives later through ClientReadyEvent. When a client
        /// already exists, it runs the ready logic again directly. When presence is not allowed,
        /// any client is shut down. It also sets presCtiManager: m_manager in shared-services mode,
        /// or else a new proxy whose GetVersion call checks that the server answers.
        /// </summary>
        internal void CreatePresenceClient()
        {
            try
            {
                if (PresenceAllowed)
                {
                    if (this.myPresenceClient == null)
                    {
                        Log("AddinClient.CreatePresenceClient on thread " + Thread.CurrentThread.ManagedThreadId.ToString());
                        ClientShutdownComplete = false;
                        myPresenceClient = new PresenceClient.PresenceClient(m_settings.ServiceIP, m_settings.ServicePort.ToString(), "OutlookPresence", LogUtil.WorkingFolder);
                        myPresenceClient.ReadyEvent += new PresenceCommon.PresenceVoidEvent(this.ClientReadyEvent);
                        myPresenceClient.ShutdownEvent += new PresenceCommon.PresenceVoidEvent(this.ClientShutdownEvent);
                        myPresenceClient.LogEvent += new PresenceCommon.PresenceTextEvent(this.ClientLogEvent);
                        myPresenceClient.ContactUpdatedEvent += new PresenceCommon.PresenceContactEvent(this.ClientContactUpdatedEvent);
                        myPresenceClient.IconSize = 0;
                        myPresenceClient.EnableGreetings = true;
                        this.presCtiManager = null;
                        if (m_remoteCC)
                        {
                            this.presCtiManager = m_manager;
                        }
                        else
                        {
                            try
                            {
                                string rAddr = @"tcp://" + this.m_settings.ServiceIP + ":" + this.m_settings.ServicePort.ToString();
                                rAddr += @"/CtiManager";
                                Log("AddInClient.CreatePresenceClient:  Fetching Shared Services CTI Manager from " + rAddr);
                                this.presCtiManager = (ICtiManager)Activator.GetObject(typeof(ICtiManager), rAddr);
                                string version;
                                version = this.presCtiManager.GetVersion();
                                Log("Shared Services version = " + version);
                            }
                            catch (Exception e)
                            {
                                this.Log("AddInClient.CreatePresenceClient Error fetching Shared Services CTI Manager: " + e.Message);
                                this.presCtiManager = null;
                            }
                        }
                    }
                    else
                    {
                        // Clears readiness first, so ClientReadyEvent decides it again from the
                        // current extension.
                        presenceClientReady = false;
                        this.ClientReadyEvent();
                    }
                }
                else
                {
                    this.DestroyPresenceClient();
                }
            }
            catch (Exception e)
            {
                this.Log("CreatePresenceClient: " + e.Message);
            }
        }
        /// <summary>
        /// Asks the client to shut down unless it has already reported shutdown. The client
        /// reference is cleared by ClientShutdownEvent or by the caller, not here.
        /// </summary>
        private void DestroyPresenceClient()
        {
            try
            {
                if (myPresenceClient != null && !ClientShutdownComplete)
                {
                    myPresenceClient.Shutdown();
                }
            }
            catch (Exception e)
            {
                this.Log("DestroyPresenceClient: " + e.Message);
            }
        }
        internal PresenceContactItem GetPresenceUser()
        {
            PresenceContactItem res = null;
            if (this.myPresenceClient != null)
            {
                res = this.myPresenceClient.CurrentUser;
            }
            return res;
        }
        internal PresenceStateDescriptor[] GetPresenceDescriptors()
        {
            PresenceStateDescriptor[] res = null;
            if (myPresenceClient != null)
            {
                res = myPresenceClient.GetStateDescriptors();
            }
            return res;
        }
        /// <summary>
        /// Copies the current user's non-null profiles into a typed list. The list is empty, never
        /// null, when there is no user.
        /// </summary>
        internal List<PresenceProfile> GetPresenceProfiles()
        {
            List<PresenceProfile> res = new List<PresenceProfile>();
            PresenceContactItem ci = this.GetPresenceUser();
            if (ci != null)
            {
                ArrayList profs = ci.Profiles;
                if (profs != null)
                {
                    foreach (PresenceProfile pp in profs)
                    {
                        if (pp != null)
                        {
                            res.Add(pp);
                        }
                    }
                }
            }
            return res;
        }
        /// <summary>
        /// Removes a presence schedule entry. If item is the one currently in effect (same
        /// ForeignID, ignoring case), its presence is ended instead. Otherwise it is removed
        /// directly; failing that, the first future event with the same StartTime is removed.
        /// Failing that too, the item's ForeignID is cleared and saved and removal is tried again.
        /// The user record is always sent back with UpdateContact.
        /// </summary>
        internal void DeleteScheduledItem(PresenceScheduleItem item)
        {
            try
            {
                PresenceScheduleItem ci = null;
                if (myPresenceClient != null)
                {
                    myPresenceClient.RefreshCurrentUser();
                    ci = myPresenceClient.CurrentUser.CurrentDetails;
                    if ((ci != null) && (string.Compare(item.ForeignID, ci.ForeignID, true) == 0))
                    {
                        LogUtil.Log("AddInClient.DeleteScheduledItem:  Item is already current.  Set End Presence for item {0}/{1}", item.StartTime, item.Title);
                        myPresenceClient.CurrentUser.SetEndPresence();
                    }
                    else if (myPresenceClient.CurrentUser.RemoveScheduledEvent(item))
                    {
                        LogUtil.Log("AddInClient.DeleteScheduledItem {0}/{1}", item.StartTime, item.Title);
                    }
                    else
                    {
                        LogUtil.Log("AddInClient.DeleteScheduleditem:  Unable to remove item {0}/{1}", item.StartTime, item.Title);
                        ArrayList future = myPresenceClient.CurrentUser.FutureEvents;
                        if (future != null && future.Count > 0)
                        {
                            string itemId = string.Empty;
                            bool itemDeleted = false;
                            for (int ix = 0; ix < future.Count; ix++)
                            {
                                ci = future[ix] as PresenceScheduleItem;
                                LogUtil.Log("   Check scheduled item {0}/{1}", ci.StartTime, ci.Title);
                                // The first event with the same start time ends the loop whether
                                // or not it could be removed.
                                if (ci.StartTime.Equals(item.StartTime))
                                {
                                    if (myPresenceClient.CurrentUser.RemoveScheduledEvent(ci))
                                    {
                                        if (string.IsNullOrEmpty(ci.ForeignID))
                                        {
                                            itemId = ci.UniqueID;
                                        }
                                        else
                                        {
                                            itemId = ci.ForeignID;
                                        }
                                        itemDeleted = true;
                                        LogUtil.Log("AddInClient.DeleteScheduledItem:  Removed item {0} with same start time as {1}", itemId, item.ForeignID);
                                        break;
                                    }
                                    LogUtil.Log("AddInClient.DeleteScheduledItem:  Unable to delete item {0} with same start time", ci.UniqueID);
                                    break;
                                }
                            }
                            // future.Count > 0 is already known to hold here, so this runs
                            // whenever no same-time event was removed.
                            if (!itemDeleted && (future.Count > 0))
                            {
                                LogUtil.Log("AddInClient.DeleteScheduledItem:  Failed to delete scheduled item.  Resetting ForeignID {0}", item.ForeignID);
                                item.ForeignID = string.Empty;
                                if (myPresenceClient.CurrentUser.UpdateScheduledEvent(item))
                                {
                                    LogUtil.Log("AddInClient.DeleteScheduledItem:  ForeignID reset");
                                    if (myPresenceClient.CurrentUser.RemoveScheduledEvent(item))
                                    {
                                        LogUtil.Log("AddInClient.DeleteScheduledItem:  Removed appointment");
                                    }
                                    else
                                    {
                                        LogUtil.Log("AddInClient.DeleteScheduledItem:  Still cannot remove appointment");
                                    }
                                }
                                else
                                {
                                    LogUtil.Log("AddInClient.DeleteScheduledItem:  Unable to reset ForeignID");
                                }
                            }
                        }
                        else
                        {
                            LogUtil.Log("AddInClient.DeleteScheduledItem:  No events in list to delete");
                        }
                    }
                    myPresenceClient.UpdateContact(myPresenceClient.CurrentUser);
                }
            }
            catch (Exception e)
            {
                this.Log("DeleteScheduledItem Error: " + e.Message);
            }
        }
        /// <summary>
        /// Opens the presence client's editor for item under profile. It supplies voice-mail
        /// greeting names when the hidden profile allows access and the voice-mail object can be
        /// fetched. Returns true only when the user confirms with OK.
        /// </summary>
        internal bool EditScheduledItem(PresenceScheduleItem item, string profile)
        {
            bool res = false;
            try
            {
                if ((myPresenceClient != null))
                {
                    myPresenceClient.RefreshCurrentUser();
                    IVoiceMail ivm = null;
                    if ((this.presCtiManager != null) && (this.m_vmProfile != null))
                    {
                        try
                        {
                            if (m_vmProfile.EnableAccess)
                            {
                                ivm = this.presCtiManager.GetIVM(m_devDesc.Number);
                            }
                        }
                        catch (Exception e)
                        {
                            Log("AddInClient.EditScheduledItem Error getting IVoiceMail: " + e.Message);
                        }
                    }
                    if (ivm != null)
                    {
                        myPresenceClient.GreetingNames = ivm.VmGreetingNames;
                    }
                    if (myPresenceClient.EditForeignItem(myPresenceClient.CurrentUserID, item,ivm, profile) == DialogResult.OK)
                    {
                        res = true;
                    }
                }
                else
                {
                    Log("AddInClient.EditScheduledItem: No presence client");
                }
            }
            catch (Exception e)
            {
                Log("EditScheduledItem Error: " + e.Message);
            }
            return res;
        }
        /// <summary>
        /// Looks up an item by ForeignID, ignoring case: first the item currently in effect, then
        /// the future events. Returns null when nothing matches or on error.
        /// </summary>
        internal PresenceScheduleItem FindScheduledItem(string id)
        {
            PresenceScheduleItem primeItem = null;
            PresenceContactItem user = null;

            try
            {
                if ((this.myPresenceClient != null) && (this.myPresenceClient.CurrentUser != null))
                {
                    this.myPresenceClient.RefreshCurrentUser();
                    user = this.myPresenceClient.CurrentUser;
                    if ((user.CurrentDetails != null) && (user.CurrentDetails.ForeignID != null) 
                        && (String.Compare(id, user.CurrentDetails.ForeignID, true) == 0))
                    {
                        primeItem = user.CurrentDetails;
                    }
                    if (primeItem == null)
                    {
                        foreach (PresenceScheduleItem pi in user.FutureEvents)
                        {
                            if (!string.IsNullOrEmpty(pi.ForeignID) 
                                && (String.Compare(id, pi.ForeignID, true) == 0))
                            {
                                primeItem = pi;
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log("FindScheduledItem Error: " + e.Message);
            }
            return primeItem;
        }
        internal string GetPresenceStateString(PresenceStates state)
        {
            string res = state.ToString();
            if (myPresenceClient != null)
            {
                res = myPresenceClient.GetStateText(state);
            }
            return res;
        }
        /// <summary>
        /// Returns an empty array when there is no client; otherwise returns the refreshed user's
        /// future events.
        /// </summary>
        internal PresenceScheduleItem[] GetScheduledItems()
        {
            PresenceScheduleItem[] res = new PresenceScheduleItem[0];
            if (myPresenceClient != null)
            {
                myPresenceClient.RefreshCurrentUser();
                ArrayList items = myPresenceClient.CurrentUser.FutureEvents;
                res = (PresenceScheduleItem[])items.ToArray(typeof(PresenceScheduleItem));
            }
            return res;
        }
        /// <summary>
        /// Works only when the manager also implements IProfilesManager. The key is the presence
        /// user's UniqueID, and the HiddenProfile type is passed with it. Returns null when any
        /// part is absent or the server returns nothing.
        /// </summary>
        internal HiddenProfile LoadHiddenProfile()
        {
            HiddenProfile res = null;
            if ((myPresenceClient != null) && (myPresenceClient.CurrentUser != null) && (m_manager != null))
            {
                IProfilesManager pm = m_manager as IProfilesManager;
                if (pm != null)
                {
                    string key = myPresenceClient.CurrentUser.UniqueID;
                    HiddenProfile value = new HiddenProfile();
                    res = pm.RetrieveHiddenProfile(key, value.GetType()) as HiddenProfile;
                    if (res == null)
                    {
                        LogUtil.Log("LoadHiddenProfile failed for {0}", key);
                    }
                    else
                    {
                        LogUtil.Log("LoadHiddenProfile OK for {0}", key);
                    }
                }
            }
            return res;
        }
        /// <summary>
        /// Stamps the current extension on the profile, saves it under the presence user's UniqueID
        /// and treats an empty error string as success. m_vmProfile is set to prof whenever a
        /// presence user and manager exist, whatever the save result.
        /// </summary>
        internal bool SaveHiddenProfile(HiddenProfile prof)
        {
            bool res = false;
            if ((myPresenceClient != null) && (myPresenceClient.CurrentUser != null) && (m_manager != null))
            {
                IProfilesManager pm = m_manager as IProfilesManager;
                if (pm != null)
                {
                    prof.Extension = this.Extension;
                    string key = this.myPresenceClient.CurrentUser.UniqueID;
                    string error = pm.SaveHiddenProfile(prof, key);
                    if (error != string.Empty)
                    {
                        LogUtil.Log("SaveHiddenProfile failed for {0}: {1}", key, error);
                    }
                    else
                    {
                        Log("SaveHiddenProfile fo {0}", key);
                        res = true;
                    }
                }
                m_vmProfile = prof;
            }
            return res;
        }
        /// <summary>
        /// The item currently in effect is applied with SetPresence; any other item is updated as a
        /// future event. The choice uses item.Equals, and the user record is then sent back.
        /// </summary>
        internal void UpdateScheduledItem(PresenceScheduleItem item)
        {
            try
            {
                if ((myPresenceClient != null) && (myPresenceClient.CurrentUser != null))
                {
                    myPresenceClient.RefreshCurrentUser();
                    Log("UpdateScheduledItem " + item.Title);
                    if (item.Equals(myPresenceClient.CurrentUser.CurrentDetails))
                    {
                        myPresenceClient.CurrentUser.SetPresence(item);
                    }
                    else
                    {
                        myPresenceClient.CurrentUser.UpdateScheduledEvent(item);
                    }
                    myPresenceClient.UpdateContact(myPresenceClient.CurrentUser);
                }
                else
                {
                    this.Log("UpdateScheduledItem:  Unable to update schedule item");
                }
            }
            catch (Exception e)
            {
                this.Log("UpdateScheduledItem Error: " + e.Message);
            }
        }
        private void ClientContactUpdatedEvent(PresenceContactItem item)
        {
            try 
	        {	        
		        Log("PresenceContactUpdate of " + item.Name.ToString());
	        }
	        catch (Exception e)
	        {
		        Log("ClientContactUpdatedEvent: " + e.Message);
	        }
        }
        private void ClientLogEvent(string s)
        {
            try
            {
                this.Log(s);
            }
            catch (Exception e)
            {
                System.Console.WriteLine("CtiClient.ClientLogEvent: " + e.Message);
            }
        }
        /// <summary>
        /// Finds the presence contact whose Number equals the current extension and makes it the
        /// current user; the first match wins. With a match, voice mail is cleared and the hidden
        /// profile is loaded into m_vmProfile; without one, the current user is cleared.
        /// PresenceReady is raised in both cases.
        /// </summary>
        private void ClientReadyEvent()
        {
            try
            {
                Log("AddinClient.ClientReadyEvent:  Presence Client Ready");
                foreach (DictionaryEntry de in myPresenceClient.PresenceContactItems)
                {
                    if (((PresenceContactItem)de.Value).Number == this.CurrentExtension)
                    {
                        presenceClientReady = true;
                        myPresenceClient.CurrentUserID = ((PresenceContactItem)de.Value).UniqueID;
                        break;
                    }
                }
                if (presenceClientReady)
                {
                    myPresenceClient.VoiceMail = string.Empty;
                    m_vmProfile = this.LoadHiddenProfile();
                }
                else
                {
                    myPresenceClient.CurrentUserID = string.Empty;
                }
                if (PresenceReady != null)
                {
                    this.PresenceReady();
                }
            }
            catch (Exception e)
            {
                this.Log("ClientReadyEvent Error: " + e.Message);
            }
        }
        /// <summary>
        /// Marks shutdown as done, unsubscribes the four handlers (new delegates compare equal to
        /// the ones that were added) and drops the client. KeepAliveProc then creates a new client
        /// when presence is allowed.
        /// </summary>
        private void ClientShutdownEvent()
        {
            try
            {
                ClientShutdownComplete = true;
                presenceClientReady = false;
                if (myPresenceClient != null)
                {
                    Log("AddInClient.ClientShutdownEvent");
                    myPresenceClient.ReadyEvent -= new PresenceCommon.PresenceVoidEvent(this.ClientReadyEvent);
                    myPresenceClient.ShutdownEvent -= new PresenceCommon.PresenceVoidEvent(this.ClientShutdownEvent);
                    myPresenceClient.LogEvent -= new PresenceCommon.PresenceTextEvent(this.ClientLogEvent);
                    myPresenceClient.ContactUpdatedEvent -= new PresenceCommon.PresenceContactEvent(this.ClientContactUpdatedEvent);
                    myPresenceClient = null;
                }
            }
            catch (Exception e)
            {
                this.Log("ClientShutdownEvent: " + e.Message);
            }
        }
        #endregion
        #region Event Handlers
        /// <summary>
        /// Main call-event handler, serialized by _EventLock. It updates actCall and confCall and
        /// stores the descriptor. It then places the call in a row: its own row, the dialog's row
        /// for consult calls, the active or conference row for conference legs, or a new row.
        /// Afterwards it refreshes commands, tells the CRM, and updates the dialog, for example
        /// enabling Complete once the consult leg rings or connects.
        /// </summary>
        private void CallStateChange(CallDescriptor call)
        {
            m_dialing = false;
            bool checkActStatus = false;
            // Hidden calls skip the lock and go straight to RemoveCall.
            if (call.IsHidden)
            {
                this.Log("CallStateChange removing call " + call.ToString() + " in state " + call.State.ToString());
                this.RemoveCall(call.Handle);
                return;
            }
            lock (_EventLock)
            {
                try
                {
                    this.m_lastEventTime = DateTime.Now;
                    var state = call.State;
                    // The activity check is armed for outbound or connected calls while the user
                    // shows Away, so phone use can move them back to Active; it runs at the end of
                    // this handler.
                    if (call.Outbound || (state == CallStates.Connected))
                    {
                        checkActStatus = (this.Settings.MonitorActivity) && (this.m_devDesc.UcState == UcClientStates.Away);
                    }
                    if (state == CallStates.Connected)
                    {
                        actCall = call;
                    }
                    else if ((actCall != null) && (call.Equals(actCall)))
                    {
                        actCall = null;
                    }
                    if (call.IsConferenceCall && (confCall == null))
                    {
                        confCall = call;
                    }
                    // Stays -1 until the call has been placed in a row, and then holds that row's
                    // index for the UpdateActiveTable call below.
                    int updt = -1;
                    Log("CallStateChange " + state.ToString() + " for call " + Convert.ToString(call.Handle, 16));

                    CallDescriptor old = m_calls.Find(call.Handle);
                    if (old != null)
                    {
                        int ix = m_calls.IndexOf(old);
                        m_calls[ix] = call;
                        // Keeps a known caller name when a later event for the same call arrives
                        // without one.
                        if (call.Inbound && call.CallerID != null && call.CallerID.Length > 0
                            && (call.CallerName == null || call.CallerName.Length == 0)
                            && (old.CallerName != null && old.CallerName.Length > 0))
                        {
                            call.CallerName = old.CallerName;
                        }
                    }
                    else
                    {
                        switch (state)
                        {
                            // Calls first seen in IdleRequest or Disconnected are dropped without
                            // touching the table.
                            case CallStates.IdleRequest:
                            case CallStates.Disconnected:
                                return;

                            default:
                                this.m_calls.Add(call);
                                break;
                        }
                    }

                    // Call Entry Add + Update
                    CallTableEntry entry = this.FindEntry(call);
                    if (entry != null)
                    {
                        entry.replaceCall(call);
                        updt = this.m_callEntries.IndexOf(entry);
                        // The first row seen outside Holding and Offering becomes currentRow, the
                        // fallback parent for later consult and conference legs.
                        if ((this.currentRow == null) && (state != CallStates.Holding) && (state != CallStates.Offering))
                        {
                            currentRow = entry;
                        }
                        if (state == CallStates.ExtendConference)
                        {
                            if (this.confCall == null)
                            {
                                this.confCall = this.m_device.ConferenceCall;
                            }
                            // A single-call row that moves into ExtendConference is merged into
                            // the conference row. The row is dropped from the list, and the call's
                            // handle is re-pointed to confEntry.
                            if (entry.CallCount == 1 && this.confCall != null)
                            {
                                CallTableEntry confEntry = FindEntry(confCall);
                                if (confEntry != null)
                                {
                                    // Must have been added with consult: its own entry goes, the call stays
                                    this.m_callEntries.Remove(entry);
                                    confEntry.addCall(call);
                                    this.m_callXref[call.Handle] = confEntry;
                                    entry = confEntry;
                                    updt = this.m_callEntries.IndexOf(confEntry);
                                }
                            }
                        }
                    }
                    else
                    {
                        // A call that reaches NetworkReached without a row is not given one.
                        if (state == CallStates.NetworkReached)
                        {
                            // NetworkReached shouldn't really happen with null calldescriptors
                            return;
                        }

                        // A consult call without a row of its own joins the dialog's activeEntry.
                        if ((activeEntry != null) && (call.IsConsultCall))
                        {
                            this.Log("Adding consult call to active entry");
                            activeEntry.addCall(call);
                            this.m_callXref[call.Handle] = activeEntry;
                            updt = this.m_callEntries.IndexOf(activeEntry);
                            entry = activeEntry;
                        }
                        else if (call.IsConferenceCall)
                        {
                            // Multiple party notifications
                            if (actCall != null)
                            {
                                // Active call, add to conf
                                m_callXref.TryGetValue(actCall.Handle, out entry);
                            }
                            else if (activeEntry != null)
                            {
                                entry = activeEntry;
                            }
                            if (entry != null)
                            {
                                entry.addCall(call);
                                this.m_callXref[call.Handle] = entry;
                                updt = this.m_callEntries.IndexOf(entry);
                            }
                        }
                        else if ((confCall != null) && (call.Address == confCall.Address) && (!call.IsConferenceCall) 
                                    && (call.State != CallStates.IdleRequest))
                        {
                            // Could happen with simultaneous alert
                            if (call.State == CallStates.Offering)
                            {
                                this.Log("Incoming call with Conference active");
                            }
                            else
                            {
                                this.Log("Added call " + call + " to conference entry ");
                                entry = this.FindEntry(confCall);
                                if (entry != null)
                                {
                                    entry.addCall(call);
                                    this.m_callXref[call.Handle] = entry;
                                    updt = this.m_callEntries.IndexOf(entry);
                                }
                            }
                        }

                    }

                    // updt < 0 means the call still has no row after the steps above.
                    if (updt < 0)
                    {
                        // Ignore IDLE calls that failed to add above.  Can't use call.ID as calculation.
                        switch (state)
                        {
                            case CallStates.IdleRequest:
                            case CallStates.Invalid:
                            case CallStates.Dialtone:
                            case CallStates.Disconnected:
                                break;

                            default:
                                if (!call.IsConsultCall && !call.IsConferenceCall)
                                {
                                    if (this.confCall == null || (call.Handle != this.confCall.Handle))
                                    {
                                        entry = new CallTableEntry(call);
                                        StringBuilder sb = new StringBuilder();
                                        if (call.Inbound && call.CalledID != null && call.CalledID.Length >= CurrentExtension.Length)
                                        {
                                            sb.Append("Line ");
                                            sb.Append(call.CalledID);
                                        }
                                        else if (call.Trunk > 0)
                                        {
                                            sb.Append("Trunk ");
                                            sb.Append(call.Trunk.ToString());
                                        }
                                        else
                                        {
                                            sb.Append("Key ");
                                            sb.Append(call.Address.ToString());
                                        }
                                        entry.DisplayName = sb.ToString();
                                        this.m_callXref[call.Handle] = entry;
                                        this.m_callEntries.Add(entry);
                                        updt = this.m_callEntries.IndexOf(entry);
                                        Log("CallStateChange: Added call " + call.ToString() + " at " + updt + " with state = " + state.ToString());
                                        UpdateActiveTable(updt, updt);
                                        break;
                                    }
                                }
                                // Consult legs fall back to currentRow. If there is neither a row
                                // nor currentRow, the leg is left without a row.
                                if (call.IsConsultCall)
                                {
                                    if (this.currentRow != null)
                                    {
                                        entry = this.currentRow;
                                    }
                                    if (entry != null)
                                    {
                                        Log("Adding call " + call.ToString() + " to existing entry");
                                        entry.addCall(call);
                                        this.m_callXref[call.Handle] = entry;
                                        updt = this.m_callEntries.IndexOf(entry);
                                    }
                                }
                                else if (call.IsConferenceCall)
                                {
                                    if (this.currentRow != null)
                                    {
                                        entry = this.currentRow;
                                    }
                                    if (entry != null)
                                    {
                                        Log("Adding call " + call.ToString() + " to existing entry");
                                        entry.addCall(call);
                                        this.m_callXref[call.Handle] = entry;
                                        updt = this.m_callEntries.IndexOf(entry);
                                    }
                                    else
                                    {
                                        // A conference leg with no row to join gets a row of its
                                        // own.
                                        entry = new CallTableEntry(call);
                                        this.m_callXref[call.Handle] = entry;
                                        this.m_callEntries.Add(entry);
                                        updt = this.m_callEntries.IndexOf(entry);
                                        Log("CallStateChange: Added call " + call.ToString() + " at " + updt + " with state = " + state.ToString());
                                        UpdateActiveTable(updt, updt);
                                    }
                                }
                                else
                                {
                                    this.Log("Ignoring call " + call.ToString() + " isConsult=" + call.IsConsultCall.ToString());
                                }
                                break;
                        }
                    }
                    else
                    {
                        UpdateActiveTable(updt, updt);
                    }

                    this.EnableCommands();
                    try
                    {
                        // The CRM hears about inbound state changes except Offering, which goes
                        // through the caller-ID lookup instead. This covers every call, or only
                        // calls whose number is longer than the dial plan.
                        if (call.Inbound && (m_crm != null) && (state != CallStates.Offering) && (entry != null))
                        {
                            if (PopAllCalls || (PopExternal && entry.ContactNumber.Length > m_dialPlanLength))
                            {
                                m_crm.CallStateChanged(call);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        LogUtil.Log("Crm.CallStateChanged Error: " + e.Message);
                        LogUtil.Log(e.StackTrace);
                    }

                    // New State Actions
                    if (state == CallStates.Connected)
                    {
                        if (currentRow == null)
                        {
                            currentRow = entry;
                        }
                        // A connected consult leg lets the open dialog offer Complete.
                        if (call.IsConsultCall && (destState != DestinationStates.NoDest))
                        {
                            this.CheckDestination();
                        }
                    }
                    // Any event for the call being unheld clears the guard; the two branches
                    // differ only in logging.
                    if ((unheldCall != null) && (call.Equals(unheldCall)))
                    {
                        if ((state == CallStates.Holding) || (state == CallStates.Idle))
                        {
                            Log("unheldCall with state: " + unheldCall.State.ToString());
                            unheldCall = null;
                        }
                        else
                        {
                            unheldCall = null;
                        }
                    }
                    // restoreCall is unheld on a thread-pool thread once it reports Holding or
                    // Idle, and is then forgotten.
                    if ((restoreCall != null) && (call.Equals(restoreCall)))
                    {
                        // Only restore connected calls
                        if ((state == CallStates.Holding) || (state == CallStates.Idle))
                        {
                            restoreCall = null;
                            Log("Unhold of call " + call);
                            ThreadPool.QueueUserWorkItem(new WaitCallback(ProcessUnhold), call);
                        }
                        else
                        {
                            Log("Restore Call State = " + state.ToString());
                        }
                    }

                    // CallOrigination done in CallInfo
                    if (state == CallStates.Offering)
                    {
                        // A new ringing call with a caller ID reuses CallInfoChange to start the
                        // CRM lookup. The nested lock succeeds because Monitor locks are
                        // re-entrant on the same thread.
                        if (call.CallerID != null && call.CallerID.Length > 0)
                        {
                            this.CallInfoChange(new CallInfoArgs(call, CallInfoStates.CallerID));
                        }
                    }
                    else if (state == CallStates.Ringing || state == CallStates.Dialing)
                    {
                        if (call.IsConsultCall && (destState != DestinationStates.NoDest))
                        {
                            if (destState == DestinationStates.Transfer)
                            {
                                // Complete is enabled only when the device mask already allows
                                // completing that operation.
                                if ((m_curMask & TelephonyFeatures.CompleteTransfer) != 0)
                                {
                                    this.CheckDestination();
                                }
                            }
                            else if (destState == DestinationStates.Conference)
                            {
                                if ((m_curMask & TelephonyFeatures.CompleteConference) != 0)
                                {
                                    this.CheckDestination();
                                }
                            }
                        }
                    }
                    else if (state == CallStates.Dialtone)
                    {
                        // During a transfer, Complete is enabled as soon as the consult leg has
                        // dial tone.
                        if (call.IsConsultCall && (destState == DestinationStates.Transfer))
                        {
                            transferPanel.CompleteEnabled = true;
                        }
                    }
                    else if ((state == CallStates.Disconnected) && call.IsConsultCall)
                    {
                        // Check for remaining destCall or consultCall, and reset dialog.
                        CallDescriptor consult = m_device.ConsultCall;
                        // When the device still reports this call as its consult call, Complete is
                        // turned off again on the active panel.
                        if (consult != null && call.Equals(consult))
                        {
                            this.Log("Disconnect with Consult = " + consult + " and destState = " + destState);
                            if (destState == DestinationStates.Transfer)
                            {
                                transferPanel.CompleteEnabled = false;
                            }
                            else if (destState == DestinationStates.Conference)
                            {
                                confPanel.CompleteEnabled = false;
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    LogUtil.Log("CallStateChange error: " + e.Message);
                    LogUtil.Log(e.StackTrace);
                }
                // The activity check runs inside the lock, after the table work, and also after an
                // error.
                if (checkActStatus && (this.m_actMon != null))
                {
                    this.CheckActivityStatus(false);
                }
            }
        }
        /// <summary>
        /// Handles caller ID and caller name updates under _EventLock. It replaces the stored
        /// descriptor, keeping an earlier caller name when the new one is empty, and refreshes the
        /// row. For inbound calls not yet connected it starts a CRM lookup, once per row. For
        /// example, with a dial plan of 4 and PopAllCalls off, '0123456789' has 10 &gt; 4 digits so
        /// FindContact runs, while '2005' does not.
        /// </summary>
        private void CallInfoChange(CallInfoArgs args)
        {
            lock (_EventLock)
            {
                try
                {
                    CallDescriptor call = args.Descriptor;
                    var states = args.States;
                    int updt = -1;
                    CallDescriptor old = m_calls.Find(call.Handle);
                    if (old != null)
                    {
                        int ix = m_calls.IndexOf(old);
                        m_calls[ix] = call;
                        if (call.Inbound && call.CallerID != null && call.CallerID.Length > 0)
                        {
                            if (call.CallerName == null || call.CallerName.Length == 0)
                            {
                                if (old.CallerName != null && old.CallerName.Length > 0)
                                {
                                    call.CallerName = old.CallerName;
                                }
                            }
                            else
                            {
                                Log("For call " + call.CallerID + " old Name = " + old.CallerName + " new = " + call.CallerName);
                            }
                        }
                    }
                    CallTableEntry entry = this.FindEntry(call);
                    if (entry != null)
                    {
                        updt = this.m_callEntries.IndexOf(entry);
                        entry.replaceCall(call);
                    }
                    bool changed = false;
                    if (((states & CallInfoStates.CallerID) != 0) || ((states & CallInfoStates.CallerName) != 0))
                    {
                        changed = true;
                    }
                    // HasBeenConnected stops lookups for calls that have already been answered.
                    if (changed && call.Inbound && !call.HasBeenConnected)
                    {
                        Log("CallerID for call " + call + " = " + call.CallerID);

                        if ((entry != null) && (call.CallerID.Trim().Length > 0))
                        {
                            // LookupComplete and entryDisplayed keep the lookup from repeating for
                            // the same row.
                            if (this.m_crm != null && !entry.LookupComplete && !entry.entryDisplayed)
                            {
                                string id = call.CallerID;
                                entry.ContactNumber = id;
                                if (PopAllCalls || (PopExternal && entry.ContactNumber.Length > this.m_dialPlanLength))
                                {
                                    Log("FindContact " + entry.ContactNumber);
                                    this.m_crm.FindContact(id, entry);
                                }
                            }
                        }
                        else
                        {
                            Log("No entry for Call");
                        }
                    }
                    if(updt >= 0)
                    {
                        UpdateActiveTable(updt, updt);
                    }
                }
                catch (Exception ex)
                {
                    LogUtil.Log("CallInfoChange Exception: " + ex.Message);
                    LogUtil.Log(ex.StackTrace);
                }
            }
        }
        /// <summary>
        /// Logs a non-zero status in hex together with the call's state when the call is known; for
        /// example, status 26 is logged as 0x1a. A zero status is silent. m_dialing is always
        /// cleared.
        /// </summary>
        private void CallReply(CallReplyArgs args)
        {
            lock (_EventLock)
            {
                int handle = args.CallHandle;
                int status = args.Status;

                CallDescriptor c = m_calls.Find(handle);
                if (status != 0)
                {
                    if (c != null)
                    {
                        string s = "Reply for call " + c + " status = 0x" + Convert.ToString(status, 16) + " with callState = " + c.State.ToString();
                        this.Log(s);
                    }
                    else
                    {
                        this.Log("CallReply: 0x" + Convert.ToString(status, 16) + " with no valid call");
                    }
                }
                m_dialing = false;
            }
        }
        /// <summary>
        /// Removes a call by handle. It drops the call from m_calls, clears any confCall or
        /// destCall reference, removes it from its row, and deletes the row when that was its last
        /// call. It then removes the handle mapping, refreshes commands and tells the CRM the call
        /// went idle. An unknown handle only refreshes commands.
        /// </summary>
        private void RemoveCall(int callHandle)
        {
            try
            {
                int removed = -1;
                CallDescriptor call = m_calls.Find(callHandle);
                if (call == null)
                {
                    LogUtil.Log("RemoveCall: No call found for handle: {0}", Convert.ToString(callHandle, 16));
                    EnableCommands();
                    return;
                }
                m_calls.Remove(call);
                if (confCall != null && call.Equals(confCall))
                {
                    confCall = null;
                }
                if (destCall != null && (destCall.Handle == callHandle))
                {
                    destCall = null;
                }

                // Search call Entries
                CallTableEntry entry = null;
                if (m_callXref.ContainsKey(callHandle))
                {
                    entry = m_callXref[callHandle];
                }

                if (entry != null)
                {
                    // The row is locked while its call list changes and while it is removed from
                    // the list.
                    lock (entry)
                    {
                        removed = this.m_callEntries.IndexOf(entry);
                        int rc = entry.removeCall(call);
                        Log("removeCall: Remaining call count = " + rc);
                        if (rc == 0)
                        {
                            // The bounds check covers a row that is no longer in m_callEntries,
                            // where IndexOf gave -1.
                            if ((removed < this.m_callEntries.Count) && (removed >= 0))
                            {
                                CallTableEntry entryx = this.m_callEntries[removed];
                                this.m_callEntries.Remove(entryx);
                            }
                        }
                        else
                        {
                            Log("Remaining call: " + entry.FirstCall);
                        }
                    }
                }
                else if (destCall != null && (callHandle == destCall.Handle))
                {
                    if (destState == DestinationStates.Page || destState == DestinationStates.Park)
                    {
                        // These are blind destinations that simply get deleted
                        this.DisableDestination();
                    }
                    destCall = null;
                    // No call to hangup.
                }
                // The handle mapping is removed only when the row was found in m_callEntries.
                if (removed >= 0)
                {
                    if (call != null)
                    {
                        m_callXref.Remove(callHandle);
                    }
                    if ((m_device != null))
                    {
                        if (m_device.CurrentCall == null)
                        {
                            m_device.GetCallAt(0);
                            this.EnableCommands();
                        }
                        else
                        {
                            this.EnableCommands();
                        }
                    }
                }
                else
                {
                    this.EnableCommands();
                }

                try
                {
                    // The CRM sees the removal as IdleRequest unless the call had already
                    // disconnected; the descriptor's State is overwritten to report it.
                    if (m_crm != null && call.PreviousState != CallStates.Disconnected && entry != null)
                    {
                        if (this.PopAllCalls || (PopExternal && entry.ContactNumber.Length > m_dialPlanLength))
                        {
                            call.State = CallStates.IdleRequest;
                            m_crm.CallStateChanged(call);
                        }
                    }
                    // The end of an outbound call counts as recent phone use for
                    // CheckActivityStatus.
                    if (call.Outbound)
                    {
                        this.m_lastPhoneTime = DateTime.Now;
                    }
                }
                catch (Exception e)
                {
                    LogUtil.Log("Crm.CallStateChanged Error: " + e.Message);
                    LogUtil.Log(e.StackTrace);
                }
            }
            catch (Exception e)
            {
                LogUtil.Log("RemoveCall Error: " + e.Message);
                LogUtil.Log(e.StackTrace);
            }
        }
        private void DisplayChange(string display)
        {
        }
        /// <summary>
        /// Applies device state and UC state changes to the cached m_devList under _BlfLock, and
        /// copies them onto m_devDesc when the ID is this client's own device. Description carries
        /// the last UI activity time; empty or unparsable text is treated as 15 minutes ago. Events
        /// for devices not in the cached list are ignored.
        /// </summary>
        private void DeviceChange(DeviceChangeArgs args)
        {
            lock (_BlfLock)
            {
                try
                {
                    this.m_lastEventTime = DateTime.Now;
                    if ((m_devList != null))
                    {
                        DeviceDescriptor dd = m_devList.Find(args.ID);
                        if (dd != null)
                        {
                            if (dd.CurrentState != args.State)
                            {
                                LogUtil.Log("Device change event for " + dd.Number + " state = " + args.State.ToString());
                                if (dd.ID == m_devDesc.ID)
                                {
                                    m_devDesc.CurrentState = args.State;
                                }
                                dd.CurrentState = args.State;
                            }
                            if (dd.UcState != args.UcState)
                            {
                                dd.UcState = args.UcState;
                                DateTime last;
                                // For example, an empty Description received at 12:30 sets
                                // LastUIActivity to 12:15.
                                if (string.IsNullOrEmpty(args.Description))
                                {
                                    Log(string.Format("DeviceChange: No last UI activity for {0}", dd.Number));
                                    dd.LastUIActivity = DateTime.Now.Subtract(TimeSpan.FromMinutes(15));
                                }
                                else if (DateTime.TryParse(args.Description, out last))
                                {
                                    dd.LastUIActivity = last;
                                    Log(string.Format("DeviceChange: Set last UI for {0} to {1}", dd.Number, args.Description));
                                }
                                else
                                {
                                    Log(string.Format("DeviceChange: Unable to parse last UI activity for {0} of {1}", dd.Number, args.Description));
                                    dd.LastUIActivity = DateTime.Now.Subtract(TimeSpan.FromMinutes(15));
                                }
                                if (dd.ID == m_devDesc.ID)
                                {
                                    Log(string.Format("DeviceChange: Update UcState for self to {0}", dd.UcState));
                                    m_devDesc.UcState = dd.UcState;
                                    m_devDesc.LastUIActivity = dd.LastUIActivity;
                                }
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    LogUtil.Log("DeviceChange Error: " + e.Message);
                    LogUtil.Log(e.StackTrace);
                }
            }
        }
        private void DeviceEventFetchError(object sender, System.EventArgs e)
        {
            Exception error = null;
            // Logs the wrapped error's message when the event carries one, and otherwise logs a
            // bare marker line.
            if (e is FetchErrorArgs)
            {
                error = ((FetchErrorArgs)e).Error;
                if (error != null)
                {
                    LogUtil.Log("CtiClient.DeviceEventFetchError: " + error.Message);
                    return;
                }
            }
            LogUtil.Log("CtiClient.DeviceEventFetchError");
        }
        #endregion
        #region Highlighted Dial Events
        /// <summary>
        /// Registers the hot key with the grabber, logging the result in the Ctl-/Alt-/Shift- form
        /// that ToKeyString produces.
        /// </summary>
        public bool RegisterHotKey(Keys hotkey)
        {
            bool res = false;
            res = m_hlGrabber.RegisterHighlightedDialHotKey(hotkey);
            if (!res)
            {
                Log("AddInClient.RegisterHotKey Unable to register hot key " + this.ToKeyString(hotkey));
            }
            else
            {
                Log("AddInClient.RegisterHotKey: Registered hot key " + this.ToKeyString(hotkey));
            }
            return res;
        }
        /// <summary>
        /// Starts the grabber only when highlight dialing is on, shared services are in use, and
        /// the setting parses as a Keys name such as 'F12' or 'Control, F9'; otherwise it skips.
        /// Exceptions are swallowed and give false.
        /// </summary>
        public bool StartHighlightDial()
        {
            bool res = false;
            try
            {
                Keys hotkey = Keys.None;
                if (!string.IsNullOrEmpty(this.Settings.DialHotkey))
                {
                    Enum.TryParse<Keys>(this.Settings.DialHotkey, out hotkey);
                }
                if (Settings.EnableHighlightDial && Settings.UseSharedServices && (hotkey != Keys.None))
                {
                    res = m_hlGrabber.Start(hotkey);
                    if (!res)
                    {
                        Log("AddInClient.StartHighlightDial Unable to register hot key " + this.ToKeyString(hotkey));
                    }
                    else
                    {
                        Log("AddInClient.StartHighlightDial: Registered hot key " + this.ToKeyString(hotkey));
                    }
                }
                else
                {
                    Log("AddInClient.StartHighlightDial: Skip");
                }
            }
            catch { }
            return res;
        }
        /// <summary>
        /// Stops the grabber; errors are ignored so that CloseDevice and Shutdown can call this
        /// unconditionally.
        /// </summary>
        public void StopHighlightDial()
        {
            try
            {
                Log("AddInClient.StopHighlightDial");
                this.m_hlGrabber.Stop();
            }
            catch { }
        }
        private void OnHighlightLogMessage(string data)
        {
            this.Log(data);
        }
        /// <summary>
        /// Dials highlighted text only if it is non-empty and made entirely of digits and
        /// validChars. The text goes to Dial unchanged, spaces and punctuation included.
        /// </summary>
        private void OnHighlightTextReceived(string clipText)
        {
            try
            {
                if (this.Settings.EnableHighlightDial)
                {
                    bool valid = clipText.Length > 0;
                    for (int ix = 0; ix < clipText.Length; ix++)
                    {
                        char test = clipText[ix];
                        if (!char.IsDigit(test) && (validChars.IndexOf(test) < 0))
                        {
                            valid = false;
                            break;
                        }
                    }

                    if (valid)
                    {
                        Log("OnHighlightTextReceived: Dial '{0}'", clipText);
                        this.Dial(clipText);
                    }
                    else
                    {
                        Log("OnHighlightTextReceived: Invalid text '{0}'", clipText);
                    }
                }
            }
            catch (Exception e)
            {
                Log("OnHighlightTextReceived Error: " + e.Message);
            }
        }
        /// <summary>
        /// Puts modifiers before the key. For example, Control, Alt and K give 'Ctl-Alt-K'. Without
        /// modifiers it uses Keys.ToString.
        /// </summary>
        public string ToKeyString(Keys key)
        {
            string keystr = "";
            if ((key & Keys.Modifiers) != 0)
            {
                Keys keyCode = key & Keys.KeyCode;
                if ((key & Keys.Control) != 0) keystr += "Ctl-";
                if ((key & Keys.Alt) != 0) keystr += "Alt-";
                if ((key & Keys.Shift) != 0) keystr += "Shift-";
                keystr += keyCode.ToString();
            }
            else
            {
                keystr = key.ToString();
            }
            return keystr;
        }
        #endregion
        #region Activity monitoring
        internal void SettingsChanged()
        {
            // No monitor outside Shared Services, or after Shutdown: OpenDevice makes one with the settings.
            if (m_actMon == null) return;
            // The timeout setting is taken as minutes; TimeSpan.Zero turns idle detection off.
            if (this.Settings.MonitorActivity)
            {
                m_actMon.IdleTimeout = TimeSpan.FromMinutes(this.Settings.ActivityTimeout);
            }
            else
            {
                m_actMon.IdleTimeout = TimeSpan.Zero;
            }
        }
        /// <summary>
        /// Picks Active or Away from the later of the last keyboard or mouse input and the last
        /// phone use, then sends that state and time to the device. A connected call or any
        /// outbound call counts as phone use now. Away returns to Active within ActivityTimeout
        /// minutes, and Active turns Away after it, but only while monitoring is on. Disconnected
        /// users are left alone. For example, a timeout of 10 and input 12 minutes ago with no
        /// calls turns Active into Away.
        /// </summary>
        private void CheckActivityStatus(bool fromMonitor)
        {
            TimeSpan delta;
            var act = m_actMon.LastUserInput;
            if (m_devDesc != null && m_remoteCC)
            {
                DeviceDescriptor dd = this.m_devDesc;
                var state = dd.UcState;
                if (actCall != null)
                {
                    this.m_lastPhoneTime = DateTime.Now;
                }
                else
                {
                    foreach (CallDescriptor ct in m_calls)
                    {
                        if (ct.Outbound)
                        {
                            this.m_lastPhoneTime = DateTime.Now;
                        }
                    }
                }
                // Phone use counts as input, so whichever of the two is later wins.
                if (act < m_lastPhoneTime)
                {
                    act = m_lastPhoneTime;
                }
                if (dd.UcState != UcClientStates.Disconnected)
                {
                    if (dd.UcState == UcClientStates.Away)
                    {
                        DateTime now = DateTime.Now;
                        delta = now.Subtract(act);
                        if (delta.TotalMinutes < this.Settings.ActivityTimeout)
                        {
                            state = UcClientStates.Active;
                        }
                    }
                    else if (dd.UcState == UcClientStates.Active && (this.Settings.MonitorActivity))
                    {
                        delta = DateTime.Now.Subtract(act);
                        if (delta.TotalMinutes > this.Settings.ActivityTimeout)
                        {
                            state = UcClientStates.Away;
                        }
                    }
                    if (state != dd.UcState)
                    {
                        this.Log(string.Format("CheckActivityStatus: Update UI state to {0}", state));
                        dd.UcState = state;
                    }
                    // Moves the time into server time. For example, a bias of +5 s turns local
                    // 10:00:05 into server 10:00:00.
                    act = act.Subtract(this.ServerTimeBias);
                    if (this.m_device != null && m_remoteCC)
                    {
                        this.m_device.SetClientState(state, act);
                    }
                }
            }
        }
        /// <summary>
        /// Monitor callback for idle input, such as a locked screen. It re-evaluates the UC state,
        /// or only logs when no device is known.
        /// </summary>
        private void InputIdleDetected(DateTime lastTime)
        {
            if (this.m_devDesc == null)
            {
                Log("InputIdleDetected({0}) with no device: ", lastTime.ToLongTimeString());
                return;
            }
            LogUtil.Log("InputIdleDetected({0}) for {1} in UC state {2}", lastTime.ToLongTimeString(), this.m_devDesc.Number, this.m_devDesc.UcState);
            // Could be lock screen or other lost input
            this.CheckActivityStatus(true);
        }
        /// <summary>
        /// Monitor callback for renewed input. It re-evaluates the UC state so an Away user can
        /// return to Active, or only logs when no device is known.
        /// </summary>
        private void InputActivityDetected(DateTime lastTime)
        {
            if (this.m_devDesc == null)
            {
                Log("InputActivityDetected({0}) with no device: ", lastTime.ToLongTimeString());
                return;
            }
            LogUtil.Log("InputActivityDetected({0}) for {1} in UC state {2}", lastTime.ToLongTimeString(), this.m_devDesc.Number, this.m_devDesc.UcState);
            this.CheckActivityStatus(true);
        }
        #endregion
    }
}
