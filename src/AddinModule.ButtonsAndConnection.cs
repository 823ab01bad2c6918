/*
 * Ribbon and toolbar clicks for an Outlook add-in are routed here into the telephony client
 * (`m_client`), popup menus, an About dialog and a presence-scheduling dialog. The file also loads
 * and saves settings and reads flag and INI values from the work and application folders.
 * `ConnectMonitor` runs as a long-lived loop that keeps trying `StartClient` until the client
 * reports Online, then posts status messages so the buttons can be refreshed. `mySettings` is
 * shared by almost every method, so `LoadSettings` must have run before `ConnectMonitor`,
 * `btnSetPresence_Click`, `HasRemote` or `UpdateStatus` dereference it.
 */
#region User Namespaces
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;
using Microsoft.Win32;
using Microsoft.Office.Core;
using Outlook = Microsoft.Office.Interop.Outlook;

using AddinExpress.MSO;
using TorvoTix.UdpEvent;
using RPApi;
using PresenceCommon;
using PresenceClient;
using Localization;
using Constants;
#endregion

namespace CygnusAddIn
{
	public partial class AddinModule : ADXAddinModule
	{
        private void adxRBSettings_OnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
        {
            // Opens the same options popup as the `adxBtnPops` toolbar button, so both controls
            // behave the same.
            Log("RBSettings_OnClick");
            ShowPopupOptions(adxBtnPops);
        }

        /// <summary>
        /// Used for both Standard toolbars and Ribbon
		/// </summary>
		private void OnAboutClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
		{
			// Always passes `btnPresenceNec` as the sender rather than the ribbon control that
			// raised the event; `btnPresenceNec_Click` ignores its sender anyway.
			btnPresenceNec_Click(btnPresenceNec);
		}

        private void adxRBDrop_OnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
        {
            try
            {
                // `Drop` is only attempted when a client exists and reports that a drop is
                // currently possible, so a click with no active call does nothing.
                if (m_client != null && m_client.CanDrop)
                {
                    m_client.Drop();
                }
            }
            catch (Exception ex)
            {
                // Failures are only logged; the ribbon event never sees the exception.
                Log("RBDrop_OnClick Error: " + ex.Message);
            }
        }

        private void OnRBtnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
        {
            try
            {
                // Only ribbon buttons carry the integer `Tag` used as an index into `m_tagList`,
                // so any other sender is logged and ignored.
                if (sender is ADXRibbonButton)
                {
                    ADXRibbonButton btn = sender as ADXRibbonButton;
                    // `Tag` must be a valid position in `m_tagList`; for example, with three
                    // commands registered, tags 0 to 2 are dispatched and a tag of 3 is logged
                    // instead.
                    if (btn.Tag < m_tagList.Count)
                    {
                        string cmd = m_tagList[btn.Tag];
                        Log(string.Format("OnRBtnClick {0}: {1}", btn.Caption, cmd));
                        // The command string itself, not the button, decides the action, so
                        // several buttons can share one command.
                        ProcessClick(cmd);
                    }
                    else
                    {
                        Log(string.Format("OnRBtnClick {0} is beyond tag list count {1}", btn.Caption, m_tagList.Count));
                    }
                }
                else
                {
                    // Only the type name is logged, because the sender is not a ribbon button and
                    // has no caption to report.
                    Log("OnRBtnClick: Unexpected control " + sender.GetType().ToString());
                }
            }
            catch (Exception ex)
            {
                Log("OnRBtnClick Error: " + ex.Message);
                // The stack trace is logged as well, because the failure may come from deep inside
                // `ProcessClick`.
                Log(ex.StackTrace);
            }
        }

        private void adxBtnSpeed_Click(object sender)
        {
            Log("adxBtnSpeed_Click");
            // All of the speed-dial handling happens in `DoSpeedClick`; this handler only adds the
            // log entry.
            DoSpeedClick(sender);
        }

        /// <summary>
        /// Works like `OnRBtnClick`, but indexes `m_inspTagList`, so inspector buttons have their
        /// own command numbering separate from the main ribbon's.
        /// </summary>
        private void OnInspectorBtnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
        {
            try
            {
                if (sender is ADXRibbonButton)
                {
                    ADXRibbonButton btn = sender as ADXRibbonButton;
                    if (btn.Tag < m_inspTagList.Count)
                    {
                        string cmd = m_inspTagList[btn.Tag];
                        Log(string.Format("OnInspectorBtnClick {0}: {1}", btn.Caption, cmd));
                        ProcessClick(cmd);
                    }
                    else
                    {
                        Log(string.Format("OnInspectorBtnClick {0} is beyond inspector tag list count {1}",
                            btn.Caption, m_inspTagList.Count));
                    }
                }
                else
                {
                    Log("OnInspectorBtnClick: Unexpected control " + sender.GetType().ToString());
                }
            }
            catch (Exception ex)
            {
                Log("OnInspectorBtnClick Error: " + ex.Message);
                Log(ex.StackTrace);
            }
        }

        private void RBtnNec_OnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
		{
			// Ribbon counterpart of the About toolbar button; the sender is passed through
			// unchanged.
			btnPresenceNec_Click(sender);
		}

		private void RBtnSetPresence_OnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
		{
			// Ribbon entry point for the presence-scheduling dialog; all the work happens in
			// `btnSetPresence_Click`.
			btnSetPresence_Click(sender);
		}

        /// <summary>
        /// Creates the component container lazily on first request, so later calls return the same
        /// instance.
        /// </summary>
        public override System.ComponentModel.IContainer GetContainer()
        {
            if (components == null)
                components = new System.ComponentModel.Container();
            return components;
        }

        /// <summary>
        /// Called by COM registration so Add-in Express can write the registry entries that make
        /// Outlook load this module.
        /// </summary>
        [ComRegisterFunctionAttribute]
        public static void AddinRegister(System.Type t)
        {
            ADXAddinModule.ADXRegister(t);
        }

        /// <summary>
        /// Counterpart of `AddinRegister`, called when the assembly is unregistered from COM.
        /// </summary>
        [ComUnregisterFunctionAttribute]
        public static void AddinUnregister(System.Type t)
        {
            ADXAddinModule.ADXUnregister(t);
        }
		
        /// <summary>
        /// Adds nothing to the base behaviour.
        /// </summary>
        public override void UninstallControls()
        {
            base.UninstallControls();
        }

		public Outlook._Application OutlookApp
		{
			get
			{
                // The `as` cast yields null when the host is not an Outlook application object.
                return this.HostApplication as Outlook._Application;
			}
		}

        private void adxBtnMainConf_Click(object sender)
        {
            // The conference popup needs a selected explorer item; without one the click does
            // nothing.
            if (curExpItem != null)
            {
                ShowPopup(adxBtnMainConf, curExpItem);
            }
        }

        /// <summary>
        /// Same guard as the conference button: no selected explorer item, no popup.
        /// </summary>
        private void adxBtnMainTransfer_Click(object sender)
        {
            if (curExpItem != null)
            {
                ShowPopup(adxBtnMainTransfer, curExpItem);
            }
        }

        /// <summary>
        /// Same guard again, this time for the dial popup.
        /// </summary>
        private void adxBtnMainDial_Click(object sender)
        {
            if (curExpItem != null)
            {
                ShowPopup(adxBtnMainDial, curExpItem);
            }
        }

        private void adxBtnInspectorDial_Click(object sender)
        {
            // Takes the item open in the active inspector; only contact items produce a popup.
            Outlook.Inspector insp = OutlookApp.ActiveInspector();
            object curItem = insp.CurrentItem;
            if (curItem is Outlook.ContactItem)
            {
                Outlook.ContactItem contact = (Outlook.ContactItem)curItem;
                ShowPopup(adxBtnInspectorDial, contact);
            }
            // Both COM references obtained here are handed to `ReleaseObject`, whether or not a
            // popup was shown.
            if (curItem != null)
            {
                ReleaseObject(curItem);
            }
            ReleaseObject(insp);
        }

        /// <summary>
        /// Same pattern as the inspector dial button, but shows the conference popup.
        /// </summary>
        private void adxBtnInspectorConf_Click(object sender)
        {
            Outlook.Inspector insp = OutlookApp.ActiveInspector();
            object curItem = insp.CurrentItem;
            if (curItem is Outlook.ContactItem)
            {
                Outlook.ContactItem contact = (Outlook.ContactItem)curItem;
                ShowPopup(adxBtnInspectorConf, contact);
            }
            if (curItem != null)
            {
                ReleaseObject(curItem);
            }
            ReleaseObject(insp);
        }

        /// <summary>
        /// Same pattern again, showing the transfer popup.
        /// </summary>
        private void adxBtnInspectorTransfer_Click(object sender)
        {
            Outlook.Inspector insp = OutlookApp.ActiveInspector();
            object curItem = insp.CurrentItem;
            if (curItem is Outlook.ContactItem)
            {
                Outlook.ContactItem contact = (Outlook.ContactItem)curItem;
                ShowPopup(adxBtnInspectorTransfer, contact);
            }
            if (curItem != null)
            {
                ReleaseObject(curItem);
            }
            ReleaseObject(insp);
        }

        private void adxBtnMainNec_Click(object sender)
        {
            // Shows the same options popup as the settings ribbon button, but anchored to this
            // toolbar button.
            ShowPopupOptions(adxBtnMainNec);
        }

        private void adxBtnPops_Click(object sender)
        {
            ShowPopupOptions(adxBtnPops);
        }


        #region Connection Functions
        /// <summary>
		/// About button (for transition or Ribbon, not standard toolbar) click:
		/// </summary>
		private void btnPresenceNec_Click(object sender)
		{
			try
			{
                // For the SV8100 PBX type no license string is fetched, so the About dialog
                // receives an empty string.
                string cntxt = string.Empty;
                if (this.CurrentPbx != RPApi.PbxType.SV8100)
                {
                    cntxt = m_client.GetLicenseString();
                }
                // Picks the product name by precedence: Japan first, then type B, otherwise the US
                // name.
                string prodName = Strings.GetString("AppName_US");
                if (m_client.IsJapan)
                {
                    prodName = Strings.GetString("AppName_JP");
                }
                else if (m_client.IsTypeB)
                {
                    prodName = Strings.GetString("AppName_B");
                }
                // The version shown is the running assembly's version number.
                Assembly asm = Assembly.GetExecutingAssembly();
                string verStr = asm.GetName().Version.ToString();
                System.Drawing.Icon cygIcon = null;
                try
                {
                    // Every embedded resource name is written to the console, which shows the
                    // exact resource path when the icon lookup fails.
                    string[] names = asm.GetManifestResourceNames();
                    for (int i = 0; i < names.Length; i++)
                    {
                        System.Console.WriteLine("Resource: {0}", names[i]);
                    }
                    // If the icon resource cannot be found or read, the error is logged, `cygIcon`
                    // stays null and the dialog is still shown.
                    using (Stream s = asm.GetManifestResourceStream("CygnusAddIn.Console.ico"))
                        cygIcon = new Icon(s);
                }
                catch (Exception ex)
                {
                    Log("Load Icon Error: " + ex.Message);
                }
                frmAbout frm = new frmAbout(cygIcon, prodName, verStr, cntxt);
                // The current-extension line is added only when the client has a non-empty
                // extension.
                if (m_client.CurrentExtension.Length > 0)
                {
                    frm.ExtraString = string.Format(Strings.GetString("CurrentExtension"), m_client.CurrentExtension);
                }
                                frm.ShowDialog();
                // The modal dialog is disposed right after it closes, because `ShowDialog` does
                // not dispose it.
                frm.Dispose();
			}
			catch (Exception ex)
			{
                Log("Form1.mnuHlpAbout_Click: " + ex.Message);
			}
		}


		/// <summary>
		/// Display the scheduling dialog when button is clicked
		/// </summary>
		private void btnSetPresence_Click(object sender)
		{
			try
			{
                // The inspector is cached in `curInspector`; it is looked up only when nothing has
                // been cached yet.
                if (curInspector == null)
                {
                    curInspector = OutlookApp.ActiveInspector();
                }
                // The `as` cast leaves `currentAppt` null for any non-appointment item, and then
                // the handler does nothing.
                Outlook.AppointmentItem appointment = curInspector.CurrentItem as Outlook.AppointmentItem;
                currentAppt = appointment;     //  Save for later
                if (currentAppt != null)
				{
					// A schedule item is kept per inspector in `m_apptXref`, so reopening the
					// dialog from the same window edits the same item instead of starting a new
					// one.
					if (this.curScheduleItem == null)			// Added 4/2/09
					{
						curScheduleItem = new PresenceScheduleItem();
						if (m_apptXref.ContainsKey(curInspector))
						{
							curScheduleItem = m_apptXref[curInspector] as PresenceScheduleItem;
						}
						else
						{
							Log("btnSetPresence_Click:  Add schedule item XRef for Inspector hashcode " +
								Convert.ToString(curInspector.GetHashCode(), 16));
							m_apptXref.Add(curInspector, curScheduleItem);
							Log("  Inspector item count = " + m_apptXref.Count.ToString());
						}
					}
					if (this.curScheduleItem != null)
					{
						PresenceScheduleItem item = curScheduleItem;
						// Start and return times are always refreshed from the appointment, so
						// edits to the appointment's times carry through.
						item.StartTime = currentAppt.Start;
						item.ReturnTime = currentAppt.End;
						// Title, note and location are copied only while `ForeignID` is empty;
						// once it is set, those fields keep their existing values.
						if (String.IsNullOrEmpty(item.ForeignID))
						{
							item.Title = currentAppt.Subject;
							// When `IgnoreRemarks` is set, the appointment body is never copied
							// into the schedule note.
							if (!mySettings.IgnoreRemarks)
							{
								item.Note = currentAppt.Body;
							}
							item.Location = currentAppt.Location;
						}
                        string profile = null;
                        // A profile is passed only when profiles are enabled and a default profile
                        // is set; otherwise null goes to `EditScheduledItem`.
                        if (mySettings.UseProfile && !String.IsNullOrEmpty(mySettings.DefaultProfile))
						{
							profile = mySettings.DefaultProfile;
						}
						// The buttons are updated only when `EditScheduledItem` returns true; a
						// false result leaves them as they were.
						if (m_client.EditScheduledItem(item, profile))
						{
							if (this.curScheduleItem == null)
							{
								curScheduleItem = item;
							}
							// The status enum's numeric value doubles as the button image index,
							// so image order must follow the enum order.
							btnPresenceState.Image = (int)curScheduleItem.Status;
							btnPresenceState.Caption = m_client.GetPresenceStateString(curScheduleItem.Status);
							// The tooltip is cleared first, so a state with no forwarding or
							// do-not-disturb detail shows no stale text.
							btnPresenceState.TooltipText = String.Empty;
							if (item.ForwardMode == PresenceForwardMode.Forward)
							{
								if (item.ContactMethod != null && !String.IsNullOrEmpty(item.ContactMethod.Number))
								{
									// When the contact has a name that differs from the number,
									// the full contact text is shown; otherwise just the number,
									// so the same digits are not shown twice.
									if (!String.IsNullOrEmpty(item.ContactMethod.Name) && 
										!item.ContactMethod.Name.Equals(item.ContactMethod.Number))
									{
										btnPresenceState.TooltipText = Strings.Format(Strings.GetString("PresenceFwdTo"),
											item.ContactMethod.ToString());
									}
									else
									{
										btnPresenceState.TooltipText = Strings.Format(Strings.GetString("PresenceFwdTo"),
											item.ContactMethod.Number);
									}
								}
							}
							else if (item.ForwardMode == PresenceForwardMode.DoNotDisturb)
							{
								btnPresenceState.TooltipText = Strings.GetString("DoNotDisturb");
							}
							// The ribbon button and the UC button copy the toolbar button's
							// values, so all three controls show the same presence state.
							RBtnPresenceState.Image = btnPresenceState.Image;
							RBtnPresenceState.Caption = btnPresenceState.Caption;
							RBtnPresenceState.ScreenTip = btnPresenceState.TooltipText;

							btnUcCurPres.Image = RBtnPresenceState.Image;
							btnUcCurPres.Caption = RBtnPresenceState.Caption;
							btnUcCurPres.ScreenTip = RBtnPresenceState.ScreenTip;
						}
					}
				}
			}
			catch (Exception ex)
			{
				Log("btnSetPresence_Click Error: " + ex.Message);
			}
		}
		#endregion

        #region Helper Functions
        /// <summary>
        /// Static, so code with no module instance can log too; every message goes through
        /// `LogUtil`.
        /// </summary>
        public static void Log(string msg)
        {
            TorvoTix.UdpEvent.LogUtil.Log(msg);
        }

		internal bool CanDial
		{
			get
			{
				// Each capability check here returns false when there is no client, so callers
				// need not test `m_client` for null.
				return m_client != null && m_client.CanDial;
			}
		}

		internal bool CanTransfer
		{
			get { return m_client != null && m_client.CanTransfer; }
		}

		internal bool CanConference
		{
			get { return m_client != null && m_client.CanConference; }
		}

		internal bool IsTrialMode
		{
			// Reads `m_settings`, which is a separate field from the `mySettings` that
			// `LoadSettings` fills.
			get { return m_settings.TrialMode; }
		}

		internal bool IsOnline
		{
			// Only the Online code counts; NoLicense, NoDevice and the other codes all count as
			// offline.
			get { return m_status == StatusCodes.Online; }
		}

		internal bool HasRemote
		{
			get
			{
				bool retval = false;
				// With shared services in use, this always returns false, whatever `m_remote`
				// holds.
				if (m_client != null && !mySettings.UseSharedServices)
				{
					retval = m_client.m_remote != null;
				}
				return retval;
			}
		}

		internal void LoadFlags()
		{
			try
			{
				// The flags file sits in the work folder; if it is absent, every flag keeps its
				// current value.
				string cfgFile = Path.Combine(workPath, "AddinFlags.ini");
				if (File.Exists(cfgFile))
				{
					Localization.IniFile file = new Localization.IniFile(cfgFile);
					// Each flag defaults to true when its key is missing, so a partial file only
					// turns off the features it names.
					this.m_explorerEnabled = file.ReadBoolean("Flags", "ExplorerEvents", true);
					this.m_inspEnabled = file.ReadBoolean("Flags", "InspectorEvents", true);
					this.m_menuEnabled = file.ReadBoolean("Flags", "ContextMenu", true);
					this.m_itemsEnabled = file.ReadBoolean("Flags", "ItemEvents", true);
					this.m_mainEnabled = file.ReadBoolean("Flags", "MainEvents", true);
					this.m_popEnabled = file.ReadBoolean("Flags", "PopEnabled", true);
					this.m_connectEnabled = file.ReadBoolean("Flags", "ConnectEnabled", true);
					this.m_allowPresence = file.ReadBoolean("Flags", "AllowPresence", true);
				}
			}
			catch (Exception ex)
			{
				Log("LoadFlags Error: " + ex.Message);
			}
		}

		internal string ManufacturerName
		{
			get
			{
				// The INI file is opened again on every read of this property, so changes to it
				// are picked up without a restart.
				string cfgFile = Path.Combine(appPath, CONFIG_FILE);
				string retval = SUITE_NAME;
				if (File.Exists(cfgFile))
				{
					Localization.IniFile file = new Localization.IniFile(cfgFile);
					retval = file.ReadString("Settings", "Manufacturer", SUITE_NAME);
				}
				return retval;
			}
		}

		internal string ProductName
		{
			get
			{
				string cfgFile = Path.Combine(appPath, CONFIG_FILE);
				string retval = APP_NAME;
				if (File.Exists(cfgFile))
				{
					Localization.IniFile file = new Localization.IniFile(cfgFile);
					retval = file.ReadString("Settings", "Product", APP_NAME);
				}
				return retval;
			}
		}

        internal string PbxType
        {
            get
            {
				string cfgFile = Path.Combine(appPath, CONFIG_FILE);
                // `DEFAULT_PBX` is returned when the file or the key is missing.
                string retval = DEFAULT_PBX;
				if (File.Exists(cfgFile))
				{
					Localization.IniFile file = new Localization.IniFile(cfgFile);
					retval = file.ReadString("Connection", "PbxType", DEFAULT_PBX);
                }
                else
                {
					Log("AddinModule Unable to locate Config file " + cfgFile);
                }
                try
                {
                    // This getter also updates `m_curPbx`; a value that is not a valid `PbxType`
                    // name fails the parse silently and leaves `m_curPbx` unchanged.
                    m_curPbx = (RPApi.PbxType)Enum.Parse(typeof(RPApi.PbxType), retval);
                }
                catch
                {
                }
                // The raw string is returned even when it could not be parsed into the enum.
                return retval;
            }
        }

		internal bool UseSoap
		{
			get
			{
				// This and the next three flags default to false both when the file is missing and
				// when the key is absent.
				bool retval = false;
				string cfgFile = Path.Combine(appPath, CONFIG_FILE);
				if (File.Exists(cfgFile))
				{
					Localization.IniFile file = new Localization.IniFile(cfgFile);
					retval = file.ReadBoolean("Connection", "UseSoap", false);
				}
				return retval;
			}
        }

		internal bool AllowHighlight
		{
			get
			{
				bool retval = false;
				string cfgFile = Path.Combine(appPath, CONFIG_FILE);
				if (File.Exists(cfgFile))
				{
					Localization.IniFile file = new Localization.IniFile(cfgFile);
					retval = file.ReadBoolean("Addin", "HighlightDial", false);
				}
				return retval;
			}
		}

		internal bool AllowActivity
		{
			get
			{
				bool retval = false;
				string cfgFile = Path.Combine(appPath, CONFIG_FILE);
				if (File.Exists(cfgFile))
				{
					Localization.IniFile file = new Localization.IniFile(cfgFile);
					retval = file.ReadBoolean("Addin", "ActivityMonitor", false);
				}
				return retval;
			}
		}

		internal bool AddinOnly
		{
			get
			{
				bool retval = false;
				string cfgFile = Path.Combine(appPath, CONFIG_FILE);
				if (File.Exists(cfgFile))
				{
					Localization.IniFile file = new Localization.IniFile(cfgFile);
					retval = file.ReadBoolean("Addin", "AddinOnly", false);
				}
				return retval;
			}
		}

        internal RPApi.PbxType CurrentPbx
        {
            // Returns the cached value; in this file `m_curPbx` is assigned only when `PbxType` is
            // read.
            get { return this.m_curPbx; }
        }

        internal void LoadSettings()
        {
            try
            {
                // `UcSettings.xml` is tried first; the older `AddinSettings.xml` is used only when
                // the newer file does not exist.
                string cfgFile = Path.Combine(workPath, "UcSettings.xml");
                // Reset to null so that a failed load falls through to the defaults block below.
                mySettings = null;
                if (File.Exists(cfgFile))
                {
                    try
                    {
                        XmlSerializer ser = new XmlSerializer(typeof(UcSettings));
                        using (StreamReader reader = File.OpenText(cfgFile))
                            mySettings = ser.Deserialize(reader) as UcSettings;
                        LogUtil.Log("AddinModule.LoadSettings from {0} with UC Services = {1}", cfgFile, mySettings.Server);
                    }
                    catch (Exception ex)
                    {
                        Log("AddInModule.LoadSettings XML Error: " + ex.Message);
                        Log(ex.StackTrace);
                    }
                }
                else
                {
                    LogUtil.Log("AddinModule.LoadSettings: File {0} does not exist", cfgFile);
                    cfgFile = Path.Combine(workPath, "AddinSettings.xml");
                    if (File.Exists(cfgFile))
                    {
                        try
                        {
                            XmlSerializer ser = new XmlSerializer(typeof(AddinSettings));
                            AddinSettings oldSettings;
                            using (StreamReader reader = File.OpenText(cfgFile))
                                oldSettings = ser.Deserialize(reader) as AddinSettings;

                            // Older settings are migrated field by field into a new `UcSettings`;
                            // `DefaultPresence` and `DialHotkey` are stored as strings in the new
                            // format.
                            mySettings = new UcSettings();
                            mySettings.ActivityTimeout = oldSettings.ActivityTimeout;
                            mySettings.ApplyPresenceDefault = oldSettings.ApplyPresenceDefault;
                            mySettings.AutoStart = oldSettings.AutoStart;
                            mySettings.ContactFolder = oldSettings.ContactFolder;
                            mySettings.CtiEnabled = oldSettings.CtiEnabled;
                            mySettings.DefaultPresence = oldSettings.DefaultPresence.ToString();
                            mySettings.DefaultProfile = oldSettings.DefaultProfile;
                            mySettings.DialHotkey = oldSettings.DialHotkey.ToString();
                            mySettings.EnableHighlightDial = oldSettings.EnableHighlightDial;
                            mySettings.IgnoreRemarks = oldSettings.IgnoreRemarks;
                            mySettings.MonitorActivity = oldSettings.MonitorActivity;
                            mySettings.Password = oldSettings.Password;
                            // The pop options move from top-level fields into the nested
                            // `CrmSettings` object.
                            mySettings.CrmSettings.PopAllCalls = oldSettings.PopAllCalls;
                            mySettings.CrmSettings.PopAnswer = oldSettings.PopAnswer;
                            mySettings.CrmSettings.PopRinging = oldSettings.PopRinging;
                            mySettings.Server = oldSettings.Server;
                            mySettings.UseProfile = oldSettings.UseProfile;
                            mySettings.UserName = oldSettings.UserName;
                            mySettings.UseSharedServices = oldSettings.UseSharedServices;
                            mySettings.XmlPort = oldSettings.XmlPort;
                        }
                        catch (Exception ex)
                        {
                            Log("AddInModule.LoadSettings XML Error: " + ex.Message);
                            Log(ex.StackTrace);
                        }
                    }
                }

                // Reached when neither file loaded; defaults take the server address from
                // `AddInClient.GetPbxAddress` and the shared-services choice from `m_allowSS`.
                if (mySettings == null)
                {
                    mySettings = new UcSettings();
                    mySettings.Server = AddInClient.GetPbxAddress();
                    mySettings.UseSharedServices = m_allowSS;

                    // If the standard service is installed, this must always be false
                    string file = Path.Combine(appPath, "NecPhone.exe");
                    // When `NecPhone.exe` is in the application folder, shared services are
                    // switched off.
                    if (File.Exists(file))
                    {
                        mySettings.UseSharedServices = false;
                    }
                    Log("AddinModile.LoadSettings: Create default UcSettings.xml");
                }
                else
                {
                    // `m_allowSS` can only turn shared services off; a loaded true value is
                    // cleared here, but a false one is never set to true.
                    if (!m_allowSS)
                    {
                        mySettings.UseSharedServices = false;
                    }
                }
                // The client receives the same settings object, so later changes through
                // `mySettings` are visible to it too.
                if (m_client != null)
                {
                    // `AutoStart` sets `FirstSpawn`, which `ConnectMonitor` and `StartClient` use
                    // to try a connection even when the application is not active.
                    m_client.FirstSpawn = mySettings.AutoStart;
                    m_client.Settings = mySettings;
                }
            }
            catch (Exception ex)
            {
                Log("AddInModule.LoadSettings Error: " + ex.Message);
            }
        }

        internal void SaveSettings()
        {
            try
            {
                XmlSerializer ser = new XmlSerializer(typeof(UcSettings));
                // Always writes `UcSettings.xml`, so migrated or default settings are kept in the
                // new format once saved.
                string cfgFile = Path.Combine(workPath, "UcSettings.xml");
                LogUtil.Log("Save {0} with UC Services = {1}", cfgFile, mySettings.Server);
                // `CreateText` overwrites any existing file.
                StreamWriter writer = File.CreateText(cfgFile);
                ser.Serialize(writer, mySettings);
                writer.Close();
                writer.Dispose();
            }
            catch (Exception ex)
            {
                Log("SaveSettings Error: " + ex.Message);
            }
        }

		internal void ConnectMonitor()
		{
			bool doConn;
			int loopCount = 0;
			// The retry delay starts at 15 seconds and doubles after each failed attempt until it
			// reaches 8 minutes: 15, 30, 60, 120, 240, then 480 seconds.
			TimeSpan ts = TimeSpan.FromSeconds(15);
			Log(string.Format("ConnectMonitor Starting with CTI Enabled = {0}", mySettings.CtiEnabled));
			// Starting Offline makes the first pass attempt a connection straight away.
			m_status = StatusCodes.Offline;
			// The loop ends only on a thread abort; every other exception is logged and the loop
			// waits and continues.
			while (true)
			{
				try
				{
					doConn = true;
					if (m_status != StatusCodes.Online)
					{
						doConn = false;
					}
					else if (m_client == null || !m_client.HasCallControl ||
						(!m_client.ApplicationActive() && !mySettings.UseSharedServices))
					{
						doConn = false;
						m_status = StatusCodes.Offline;
					}
					// doConn is true only when the status is Online and the client exists, has
					// call control, and is either active or on shared services. Because of that,
					// m_client is never null when Shutdown is called below.
					if (!doConn && mySettings.CtiEnabled)
					{
						// `loopCount` throttles logging: it is set to 100 after a failure and
						// counts down, so these messages appear about once every hundred failed
						// passes.
						if (loopCount == 0)
						{
                            Log("Attempting Server Connection");
						}
						if (m_client != null)
						{
							// A connection is attempted only when the application is active,
							// shared services are used, or this is the first start.
							if (m_client.ApplicationActive() || mySettings.UseSharedServices || m_client.FirstSpawn)
							{
								if (StartClient())
								{
									// On success the delay goes back to 15 seconds, the counter is
									// cleared and the settings are saved.
									ts = TimeSpan.FromSeconds(15);
                                    Log("StartClient succeeded for Extension " + m_client.CurrentDevice.Number);
                                    doConn = true;
									loopCount = 0;
									SaveSettings();
								}
								else
								{
									// With the delay at 240 seconds (4 minutes), it doubles to 480
									// seconds; at 480 seconds it is no longer below 8 minutes, so
									// it stops growing.
									if (ts.TotalMinutes < 8.0)
									{
										ts = TimeSpan.FromSeconds(ts.TotalSeconds * 2.0);
										Log("StartClient: Set sleep time to " + ts.ToString(@"mm\:ss"));
									}
									if (loopCount == 0)
									{
										Log("StartClient Failed with status = " + m_status.ToString());
										loopCount = 100;	// Display message once
									}
									loopCount--;
								}
							}
							else
							{
								// When no attempt is allowed, the same backoff and counter rules
								// apply, but nothing is logged.
								if (ts.TotalMinutes < 8.0)
								{
									ts = TimeSpan.FromSeconds(ts.TotalSeconds * 2.0);
									Log("StartClient: Set sleep time to " + ts.ToString(@"mm\:ss"));
								}
								if (loopCount == 0)
								{
									loopCount = 100;	// Display message once
								}
								loopCount--;
							}
						}
					}
					else if (doConn && !mySettings.CtiEnabled)
					{
						Log("ConnectMonitor disconnect due to CTI disable");
						// Disabling CTI while Online sets Offline and shuts the client down on the
						// next pass.
						m_status = StatusCodes.Offline;
						m_client.Shutdown();
						doConn = false;
					}
					// An expired trial downgrades a working connection to NoLicense; the
					// connection itself is not closed here.
					if (doConn && m_settings.TrialMode && m_trial.TrialPeriodExpired)	// Added 4/29/09
					{
						m_status = StatusCodes.NoLicense;
					}
					// A status message is posted every pass so the UI can refresh from `m_status`.
					SendMessage(MSG_STATUS, IntPtr.Zero, IntPtr.Zero);
					// The wait can end early when `m_signal` is set, which lets other code force
					// an immediate retry.
					m_signal.WaitOne(ts, false);
					Application.DoEvents();
				}
				catch (ThreadAbortException ex)
				{
                    Log("ConnectMonitor Thread Aborted " + ex.Message);
					break;
				}
				catch (Exception ex)
				{
                    Log("ConnectMonitor Error: " + ex.Message);
					Log(ex.StackTrace);
					// After an error the loop still waits, so repeated failures cannot spin
					// without delay.
					m_signal.WaitOne(ts, false);
				}
			}
			Log("ConnectMonitor Exiting");
			
		}

		internal bool StartClient()
		{
			// The status starts as UnknownError, so a null client or an early return leaves that
			// value in place.
			m_status = StatusCodes.UnknownError;
			try
			{
				if (m_client != null)
				{
					// `Initialize` runs only when the client is disconnected or on its first
					// start; an already connected client goes straight to the device check.
					if (!m_client.IsConnected || m_client.FirstSpawn)
					{
                        if (m_client.Initialize())
                        {
							Log("StartClient:  Initialize OK");
							// After a successful initialize, the mapper takes its country code
							// from the client.
							m_mapper.CountryCode = m_client.CountryCode;
							Log("StartClient:  Country Code = " + m_mapper.CountryCode);
						}
						else
						{
							Log("StartClient:  Initialize Failed");
						}
					}
					if (m_client.IsConnected && !m_client.IsSuspended)
					{
						Log("StartClient:  IsConnected.  Checking license mode");
						m_trialMode = m_settings.TrialMode;
						// An expired trial returns false before the status changes, so it stays
						// UnknownError and the final status line is not logged.
						if (m_trialMode && m_trial.TrialPeriodExpired)		//Series Mode Added 4/29/09
						{
							Log("StartClient:  Trial period expired");
							return false;
						}
						// The status becomes Online only when the device opens; a connected server
						// with no openable device gives NoDevice.
						if (m_client.OpenDevice())
						{
							Log("StartClient: Open Succeeded");
							m_status = StatusCodes.Online;
							if (m_client.PresenceAllowed)
							{
								// The presence message is posted only when the client allows
								// presence, and before the open message.
								SendMessage(MSG_PRESENCE, IntPtr.Zero, IntPtr.Zero);
							}
							SendMessage(MSG_OPEN, IntPtr.Zero, IntPtr.Zero);					
						}
						else
						{
							m_status = StatusCodes.NoDevice;
							Log("StartClient: Device Open Failed");
						}
					}
					else
					{
						m_status = StatusCodes.ServerUnavailable;
						Log("StartClient:  Not Connected");
					}
				}
			}
			catch (Exception ex)
			{
				Log("Error starting CTI Client connection: " + ex.Message);
			}
			Log("StartClient:  Status result = " + m_status.ToString());
			// True only for Online, which is the test `ConnectMonitor` uses to reset its backoff.
			return m_status == StatusCodes.Online;
		}

		internal void StopClient()
		{
			// Does nothing when there is no client.
			if (m_client != null)
				m_client.Shutdown();
		}

		internal void UpdateStatus()
		{
			try
			{
				// With CTI disabled, the buttons are left as they are.
				if (mySettings.CtiEnabled)
				{
					SelectionChange(this, null);
					// With no client the mask stays 0, so `EnableButtons` receives no telephony
					// features.
					TelephonyFeatures mask = 0;
					if (m_client!=null)
						mask = m_client.CurrentMask;
					EnableButtons(mask);
				}
			}
			catch (Exception ex)
			{
				Log("Exception updating status: " + ex.Message);
			}
		}
        #endregion

        #region External Methods
        internal string GetCtiExtension(bool checkAsst)
        {
            string retval = string.Empty;
            try
            {
                string chkApp = null;
                string regKey = string.Empty;
                RegistryKey appKey = null;
                bool foundApp = false;
                // Chooses which application to look for: the assistant executable and key when
                // `checkAsst` is true, otherwise the attendant ones.
                if (checkAsst)
                {
                    regKey = ASST_KEY;
                    chkApp = ASST_EXE;
                }
                else
                {
                    chkApp = ATTD_EXE;
                    regKey = ATTD_KEY;
                }
                // Search the process list for installed applications
                try
                {
                    foreach (System.Diagnostics.Process proc in System.Diagnostics.Process.GetProcesses())
                    {
                        // Process names are compared case-insensitively, and the loop stops at the
                        // first match.
                        if (string.Compare(proc.ProcessName, chkApp, true) == 0)
                        {
                            foundApp = true;
                            break;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log("GetProcesses Exception.  May be security issue. " + ex.Message);
                    // If the process list cannot be read, the code assumes the application may be
                    // running and goes on to check the registry.
                    foundApp = true;    // try registry search
                }

                // If found, check for registry entries
                if (foundApp)
                {
                    // First search within current user's key
                    appKey = Registry.CurrentUser.OpenSubKey(@"Software\" + regKey);
                    if (appKey == null)
                    {
                        // Try pre-vista key
                        appKey = Registry.CurrentUser.OpenSubKey(regKey);
                    }
                    if (appKey != null)
                    {
                        // The extension value defaults to an empty string; the result is also
                        // empty when the application is not running or neither key exists.
                        retval = Convert.ToString(appKey.GetValue(EXTENSION, string.Empty));
                        appKey.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                Log("GetCtiExtension Error: " + ex.Message);
            }
            return retval;
        }
        #endregion

	}
}
