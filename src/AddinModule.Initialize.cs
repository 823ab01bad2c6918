/*
 * Runs the one-time start-up of the Outlook add-in module and holds the handlers that start-up
 * wires up. AddinModule_AddinInitialize finds the install folder from the executing assembly and
 * creates the per-user data folder. It then starts logging, reads feature flags and subscribes
 * only the Outlook event groups those flags enable. After that it loads or seeds Settings.xml,
 * applies localized captions and hooks ribbon menu buttons to the dial, conference and transfer
 * handlers. Those handlers take the target from the clicked button's Description and call m_client
 * after a Can* check. Appointment save and delete events keep the client's presence schedule items
 * matched to Outlook appointments, and ExplorerActivate creates the client on demand and refreshes
 * menu connection and enabled states.
 */
using System;
using System.ComponentModel;
using AddinExpress.MSO;
using TorvoTix.UdpEvent;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace CygnusAddIn
{
	/// <summary>
	///   Represents the entry point for the CygnusAddIn add-in implementation.
	/// </summary>
	public partial class AddinModule : ADXAddinModule
	{
        #region Module Initialization
        /// <summary>
        /// Called when the add-in is initialized.
        /// </summary>
        /// <param name="sender">Typically the ADX engine.</param>
        /// <param name="e">Event arguments.</param>
        private void AddinModule_AddinInitialize(object sender, System.EventArgs e)
        {
            try
            {
                // initDone is set after the try/catch, so it becomes true even when initialization
                // throws part way. Any later call only logs and returns, and a failed run is not
                // retried.
                if (initDone)
                {
                    Log("AddinInitialize:  Already initialized...");
                    return;
                }
                string sCulture = String.Empty;
                System.Reflection.Assembly a = System.Reflection.Assembly.GetExecutingAssembly();

                // get assembly path
                string s = a.CodeBase;
                if (!String.IsNullOrEmpty(s) && s.StartsWith("file:") && s.Length > 8)
                {
                    s = new Uri(s).LocalPath;
                }

                // grab the version
                System.Version v = a.GetName().Version;
                string sver = v.ToString();
                // appPath is the folder that holds the assembly. It is used later for the master
                // Settings.xml, the culture lookup and the Strings resources.
                System.IO.FileInfo fi = new System.IO.FileInfo(s);
                appPath = fi.Directory.FullName;

                // Both roots start as the machine-wide and per-user application data folders. Only
                // workPath is created on disk below; commonData just has the same two subfolder
                // names appended.
                commonData = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData);
                workPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData);

                // Setup the data folders (Work and Common)
                try
                {
                    // C:\Users\<username>\AppData\Local\
                    workPath = System.IO.Path.Combine(workPath, ManufacturerName);
                    commonData = System.IO.Path.Combine(commonData, ManufacturerName);
                    // The manufacturer folder is created first and the product folder inside it,
                    // giving workPath the form LocalApplicationData\ManufacturerName\ProductName.
                    if (!System.IO.Directory.Exists(workPath))
                    {
                        System.IO.Directory.CreateDirectory(workPath);
                    }

                    // If creating either folder throws, the empty catch swallows it. workPath
                    // keeps whatever value it had reached, and logging is still set up with that
                    // path.
                    workPath = System.IO.Path.Combine(workPath, ProductName);
                    commonData = System.IO.Path.Combine(commonData, ProductName);
                    if (!System.IO.Directory.Exists(workPath))
                    {
                        System.IO.Directory.CreateDirectory(workPath);
                    }
                }
                catch { }

                // Init Logging to Work Folder
                LogUtil.WorkingFolder = workPath;
                // LogUtil gets its working folder and the AddInLogs subfolder, and is initialized,
                // before the LogUtil calls that follow.
                LogUtil.LogPath = System.IO.Path.Combine(workPath, "AddInLogs");
                LogUtil.Initialize();
                LogUtil.Log("Addin loaded from {0}", appPath);

                // Save flags for enabled event sources
                LoadFlags();

                // Init Main Cygnus menu events
                if (m_mainEnabled)
                {
                    // The m_*Enabled flags read by LoadFlags decide which of the following handler
                    // groups are attached here. A group whose flag is false gets no subscription
                    // in this method.
                    adxOutlookEvents.Startup += new System.EventHandler(adxOutlookEvents_Startup);
                    adxOutlookEvents.Quit += new System.EventHandler(adxOutlookEvents_Quit);
                }

                // Inspector Events
                if (m_inspEnabled)
                {
                    // Inspector activate and close are subscribed together, so the handler pair is
                    // attached as a unit or not at all.
                    adxOutlookEvents.InspectorActivate += new ADXOlInspector_EventHandler(adxOutlookEvents_InspectorActivate);
                    adxOutlookEvents.InspectorClose += new ADXOlInspector_EventHandler(adxOutlookEvents_InspectorClose);
                }

                // Explorer Events
                if (m_explorerEnabled)
                {
                    // All four explorer handlers depend on the single m_explorerEnabled flag,
                    // including ExplorerActivate further down in this file.
                    adxOutlookEvents.ExplorerClose += new ADXOlExplorer_EventHandler(adxOutlookEvents_ExplorerClose);
                    adxOutlookEvents.ExplorerBeforeFolderSwitch += new ADXOlExplorerBeforeFolderSwitch_EventHandler(adxOutlookEvents_ExplorerBeforeFolderSwitch);
                    adxOutlookEvents.ExplorerSelectionChange += new ADXOlExplorer_EventHandler(adxOutlookEvents_ExplorerSelectionChange);
                    adxOutlookEvents.ExplorerActivate += new ADXOlExplorer_EventHandler(adxOutlookEvents_ExplorerActivate);
                }

                // Item Events
                if (m_itemsEnabled)
                {
                    // Two separate ItemEventsClass instances are created, each given this module.
                    // Both route saves and deletes to the same AppointmentSaved and
                    // AppointmentDeleted handlers.
                    itemEvents = new ItemEventsClass(this);
                    itemEvents.AppointmentDeleted += new AppointmentEvent(AppointmentDeleted);
                    itemEvents.AppointmentSaved += new AppointmentEvent(AppointmentSaved);
                    expItemEvents = new ItemEventsClass(this);
                    expItemEvents.AppointmentDeleted += new AppointmentEvent(AppointmentDeleted);
                    expItemEvents.AppointmentSaved += new AppointmentEvent(AppointmentSaved);
                }

                // Context Menu Events
                if (m_menuEnabled)
                {
                    // Context menu display, close and command bar update handlers are attached
                    // only when m_menuEnabled is set.
                    adxOutlookEvents.ItemContextMenuDisplay += new ADXOlContextMenu_EventHandler(adxOutlookEvents_ItemContextMenuDisplay);
                    adxOutlookEvents.ContextMenuClose += new ADXOlContextMenuClose_EventHandler(adxOutlookEvents_ContextMenuClose);
                    adxOutlookEvents.CommandBarsUpdate += new System.EventHandler(adxOutlookEvents_CommandBarsUpdate);
                }

                // set up to find assemblies
				// ResolveAssembly is consulted only for assembly loads that normal probing fails
				// to satisfy.
				AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(ResolveAssembly);

                // Log any messages from initialization
                Log("AddinInitialize on thread " + System.Threading.Thread.CurrentThread.ManagedThreadId.ToString());
                // These messages are written after the handlers are attached, so they record the
                // resolved code path, the assembly version and the PBX type.
                LogUtil.Log("Using Code Base: {0}", s);
                LogUtil.Log("AddIn Version {0}", sver);
                Log("AddinModule.CurrentPBx = " + PbxType);			

                // Locate saved Cygnus settings
                string sSettings = System.IO.Path.Combine(workPath, "Settings.xml");
                // The per-user Settings.xml in workPath takes priority. When it is missing, the
                // copy shipped beside the assembly in appPath is copied over, so later runs find
                // the per-user file.
                if (!System.IO.File.Exists(sSettings))
                {
                    Log("AddInInitialize:  Data Settings file not found.  Look for master");

                    // Look for the master settings file in the install folder
                    string sMaster = System.IO.Path.Combine(appPath, "Settings.xml");
                    if (System.IO.File.Exists(sMaster))
                    {
                        Log("AddInInitialize:  Copy master settings to data folder");
                        try
                        {
                            // File.Copy is called without overwrite. A failure is logged, and the
                            // existence check below then finds no file and logs that as well.
                            System.IO.File.Copy(sMaster, sSettings);
                        }
                        catch (Exception ex)
                        {
                            LogUtil.Log("Unable to copy master settings from {0} to {1}", sMaster, sSettings);
                            LogUtil.Log(ex.Message);
                        }
                    }
                    else
                    {
                        Log("AddInInitialize:  Master settings file not found");
                        // With no master file, an existing m_settings object gets PhoneType A-24
                        // unless the current PBX is CCIS. Nothing is written to disk on this path.
                        if ((m_settings != null) && (m_curPbx != RPApi.PbxType.CCIS))
                        {
                            m_settings.PhoneType = "A-24"; 
                        }
                    }
                }

                // If the settings file exists, load it
                if (System.IO.File.Exists(sSettings))
                {
                    // Load returns a new settings object and replaces m_settings. The assignment
                    // below passes that new reference to the client when one exists.
                    m_settings = RPApi.CygSettings.Load(sSettings);
                    LogUtil.Log("Loaded Settings from {0} with UC Service address = {1}", sSettings, m_settings.ServiceIP);
                    // set the new setting object in the client
                    if (m_client != null)
                    {
                        m_client.CygnusSettings = m_settings;
                    }
                }
                else
                {
                    LogUtil.Log("Unable to locate settings file {0}", sSettings);
                }

                // Set the use soap flag in the client
                if (m_client != null)
                {
                    // UseSoap is applied to the client whether or not a settings file was found.
                    m_client.UseSoap = UseSoap;
                }

                // Set the screen pop command bar.  (The first time through, this menu is empty.)
                if (adxCmdBarCygnus.Controls.Count == 0)
                {
                    // An empty Cygnus command bar gets the screen pop button added. The visibility
                    // check runs separately, so each problem is logged and corrected on its own.
                    Log("AddinModule Cygnus popup missing screen pop button");
                    // Add (screen pop) child button
                    adxCmdBarCygnus.Controls.Add(adxBtnPops);
                }

                if (!adxBtnPops.Visible)
                {
                    Log("AddinModule Screen Pop menu item is not visible");
                    adxBtnPops.Visible = true;
                }

                // The control count and button visibility are logged after both corrections,
                // recording the state the menu ended up in.
                Log("AddinModule 'Contoso Desktop' controls count = " + adxCmdBarCygnus.Controls.Count.ToString());
                Log("AddinModule 'Screen Pop' button visible = " + adxBtnPops.Visible.ToString());

                // Init Localization
                sCulture = Constants.Strings.SetCulture(appPath);
                // SetCulture is given appPath and returns a culture name. An empty result is
                // logged as the neutral culture.
                if (string.IsNullOrEmpty(sCulture))
                {
                    LogUtil.Log("Using neutral culture");
                }
                else
                {
                    LogUtil.Log("Using culture {0}", sCulture);
                }
                // Strings.Initialize loads the Strings resources from appPath. It must run before
                // the GetString and HasString calls below, or those lookups have no table to read.
                Constants.Strings.Initialize("Strings", appPath);
				
				// Set the main menu item states
				adxBtnMainTransfer.Enabled = false;
                // Call actions start disabled and are enabled later by ExplorerActivate from
                // IsOnline and the client's CanTransfer and CanConference. The main transfer and
                // conference buttons are visible only when m_v2 is set.
                adxBtnMainConf.Enabled = false;
                adxBtnMainDial.Enabled = false;
                adxBtnMainTransfer.Visible = m_v2;
                adxBtnMainConf.Visible = m_v2;

                // The ribbon menu counterparts start disabled for the same reason.
                adxRMDial.Enabled = false;
                adxRMConf.Enabled = false;
                adxRMTransfer.Enabled = false;

				// Set command bar captions
                adxCMNec.Caption = adxCmdBarCygnus.Caption;
				// The context menu parent shares the command bar's caption. Dial, conference,
				// transfer, supervised and blind captions come from the string table.
				adxCMDial.Caption = Constants.Strings.GetString("OutlookCall");
				adxCMConf.Caption = Constants.Strings.GetString("OutlookConference");
				adxCMTransfer.Caption = Constants.Strings.GetString("OutlookTransfer");
                adxCMSuper.Caption = Constants.Strings.GetString("Supervised");
                adxCMBlind.Caption = Constants.Strings.GetString("Blind");
                
                // set this beta version buttons
				if (Constants.Strings.HasString("CygnusAddIn.AddinModule.adxRBSettings.Caption"))
				{
					// Each of these captions is replaced only when the string table has its key,
					// so a missing key leaves the designer caption in place.
					this.adxRBSettings.Caption = Constants.Strings.GetString("CygnusAddIn.AddinModule.adxRBSettings.Caption");
				}
				if (Constants.Strings.HasString("CygnusAddIn.AddinModule.adxRBDrop.Caption"))
				{
					this.adxRBDrop.Caption = Constants.Strings.GetString("CygnusAddIn.AddinModule.adxRBDrop.Caption");
				}
				if (Constants.Strings.HasString("CygnusAddIn.AddinModule.btnSetPresence.Caption"))
				{
					this.btnSetPresence.Caption = Constants.Strings.GetString("CygnusAddIn.AddinModule.btnSetPresence.Caption");
				}
				if (Constants.Strings.HasString("CygnusAddIn.AddinModule.RBtnSetPresence.Caption"))
				{
					RBtnSetPresence.Caption = Constants.Strings.GetString("CygnusAddIn.AddinModule.RBtnSetPresence.Caption");
					// The presence button's screen tip is set to the same localized text as its
					// caption.
					RBtnSetPresence.ScreenTip = RBtnSetPresence.Caption;
				}
				if (Constants.Strings.HasString("CygnusAddIn.AddinModule.RBtnCalPres.Caption"))
				{
					RBtnCalPres.Caption = Constants.Strings.GetString("CygnusAddIn.AddinModule.RBtnCalPres.Caption");
				}
				if (Constants.Strings.HasString("CygnusAddIn.AddinModule.RBtnApptPres.Caption"))
				{
					RBtnApptPres.Caption = Constants.Strings.GetString("CygnusAddIn.AddinModule.RBtnApptPres.Caption");
				}
				if (Constants.Strings.HasString("CygnusAddIn.AddinModule.adxRgUcPres.Caption"))
				{
					this.adxRgUcPres.Caption = Constants.Strings.GetString("CygnusAddIn.AddinModule.adxRgUcPres.Caption");
				}
				if (Constants.Strings.HasString("CygnusAddIn.AddinModule.btnUcPresSet.Caption"))
				{
					this.btnUcPresSet.Caption = Constants.Strings.GetString("CygnusAddIn.AddinModule.btnUcPresSet.Caption");
				}
				if (Constants.Strings.HasString("CygnusAddIn.AddinModule.btnUcCurPres.Caption"))
				{
					this.btnUcCurPres.Caption = Constants.Strings.GetString("CygnusAddIn.AddinModule.btnUcCurPres.Caption");
				}
				// set ribbon captions
				adxRMSuper.Caption = adxCMSuper.Caption;
				// Ribbon captions are copied from the command bar captions set above, so these
				// lines must come after those assignments to pick up the localized text.
				adxRMBlind.Caption = adxCMBlind.Caption;
                adxRMContactSuper.Caption = adxCMSuper.Caption;
                adxRMContactBlind.Caption = adxCMBlind.Caption;
                adxRMContactSuper.ShowCaption = true;
                adxRMContactBlind.ShowCaption = true;

                // adxRCMNec receives the caption adxCMNec took from adxCmdBarCygnus, so the ribbon
                // context menu shows the same name as the command bar.
                adxRCMNec.Caption = adxCMNec.Caption;
                adxRCMDial.Caption = adxCMDial.Caption;
                adxRCMTransfer.Caption = adxCMTransfer.Caption;
                adxRCMSuper.Caption = adxCMSuper.Caption;
                adxRCMBlind.Caption = adxCMBlind.Caption;
                adxRCMConf.Caption = adxCMConf.Caption;
                adxRBSpeed.Caption = adxBtnSpeed.Caption;
                // Only the contact transfer menu and the contact supervised and blind items are
                // forced to show their captions.
                adxRMContactTransfer.ShowCaption = true;

                // The PBX type is compared by its numeric value. Types at 7 or above get a
                // trial-period object, alternate images on the main and inspector call buttons,
                // hidden presence bar and tab, and m_allowSS cleared.
                if (((short)m_curPbx) >= 7)
                {
                    m_trial = new RPApi.clsTrialPeriod(RPApi.clsTrialPeriod.TrialApps.tapBetaApp, 90, 999);
                    this.adxBtnMainDial.Image = 10;
                    this.adxBtnMainConf.Image = 11;
                    this.adxBtnMainTransfer.Image = 12;
                    adxBtnInspectorDial.Image = 10;
                    adxBtnInspectorConf.Image = 11;
                    adxBtnInspectorTransfer.Image = 12;
                    adxInspBarPresence.Visible = false;
                    adxRTPresence.Visible = false;
                    m_allowSS = false;
                }

                // speed search buttons
                for (int i = 0; i < adxRCMDial.Controls.Count; i++)
                {
                    // Each child of the dial menu is converted with AsRibbonButton and hooked to
                    // RibbonDialOnClick. The same pattern follows for the conference, blind and
                    // supervised menus, whose handlers read the target from the clicked button's
                    // Description.
                    ADXRibbonButton r = adxRCMDial.Controls[i].AsRibbonButton;
                    r.OnClick += new ADXRibbonOnAction_EventHandler(RibbonDialOnClick);
                }
                for (int i = 0; i < adxRCMConf.Controls.Count; i++)
                {
                    ADXRibbonButton r = adxRCMConf.Controls[i].AsRibbonButton;
                    r.OnClick += new ADXRibbonOnAction_EventHandler(RibbonConfOnClick);
                }
                for (int i = 0; i < adxRCMBlind.Controls.Count; i++)
                {
                    ADXRibbonButton r = adxRCMBlind.Controls[i].AsRibbonButton;
                    r.OnClick += new ADXRibbonOnAction_EventHandler(RibbonBlindOnClick);
                }
                for (int i = 0; i < adxRCMSuper.Controls.Count; i++)
                {
                    ADXRibbonButton r = adxRCMSuper.Controls[i].AsRibbonButton;
                    r.OnClick += new ADXRibbonOnAction_EventHandler(RibbonSuperOnClick);
                }
                // Add speed dial button
                adxRBSpeed.OnClick += new ADXRibbonOnAction_EventHandler(adxRBSpeed_OnClick);

				// Enable context menu
				adxRCMNec.Enabled = true;
            }
            catch (Exception exc)
            {
                // An exception stops the remaining steps, such as caption setup or ribbon hooks,
                // and only its message and stack trace are logged before initDone is set.
                Log("AddInInitialize Error: " + exc.Message);
				Log(exc.StackTrace);
            }

            initDone = true;
        }

        /// <summary>
        /// Event handler for the add speed dial button.  Adds the currently displayed contact to the speed dial list.
        /// </summary>
        /// <param name="sender">Typically the ADX engine.</param>
        /// <param name="control">An IRibbonControl interface.</param>
        /// <param name="pressed">TRUE if the button has been pressed, else false.</param>
        void adxRBSpeed_OnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
        {
            // Adding to speed dial needs both IsOnline and HasRemote. Otherwise the click is only
            // logged.
            if (this.IsOnline && this.HasRemote)
            {
                Log("RBSpeed_OnClick");
                this.DoSpeedClick(sender);
            }
            else
            {
                Log("RBSpeed_OnClick: Add to speed dial unavailable");
            }
        }

        /// <summary>
        /// Handles the ribbon menu clicks for initiating a Blind transfer.
        /// </summary>
        /// <param name="sender">Typically the ADX engine.</param>
        /// <param name="control">An IRibbonControl interface.</param>
        /// <param name="pressed">TRUE if the button has been pressed, else false.</param>
        void RibbonBlindOnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
        {
            // Blind Transfer from conversation
            ADXRibbonButton b = sender as ADXRibbonButton;
            // A sender that is not a ribbon button is ignored. The button's Description is the
            // transfer target, and the true flag separates this from RibbonSuperOnClick, which
            // passes false.
            if (b != null)
            {
                string s = b.Description;
                if (this.CanTransfer)
                {
                    Log("RibbonBlindOnClick blind transfer to " + s);
                    this.m_client.InitiateTransfer(s, true);
                }
                else
                {
                    Log("RibbonSuperOnClick Cannot Transfer to " + s);
                }
            }
        }

        /// <summary>
        /// Handles the ribbon menu clicks for initiating a Conference.
        /// </summary>
        /// <param name="sender">Typically the ADX engine.</param>
        /// <param name="control">An IRibbonControl interface.</param>
        /// <param name="pressed">TRUE if the button has been pressed, else false.</param>
        void RibbonConfOnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
        {
            // A non-button sender is ignored, and CanConference decides whether the Description
            // value is sent to InitiateConference or only logged.
            ADXRibbonButton b = sender as ADXRibbonButton;
            if (b != null)
            {
                string s = b.Description; 
                if (this.CanConference)
                {
                    Log("RibbonConfOnClick conference " + s);
                    this.m_client.InitiateConference(s);
                }
                else
                {
                    Log("RibbonConfOnClick Cannot Conference " + s);
                }
            }
        }

        /// <summary>
        /// Handles the ribbon menu clicks for initiatin a Call.
        /// </summary>
        /// <param name="sender">Typically the ADX engine.</param>
        /// <param name="control">An IRibbonControl interface.</param>
        /// <param name="pressed">TRUE if the button has been pressed, else false.</param>
        void RibbonDialOnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
        {
            // CanDial decides whether the button's Description value is dialled through m_client
            // or only logged.
            ADXRibbonButton b = sender as ADXRibbonButton;
            if (b != null)
            {
                string s = b.Description; 
                if (this.CanDial)
                {
                    Log("RibbonDialOnClick dial " + s);
                    this.m_client.Dial(s);
                }
                else
                {
                    Log("RibbonDialOnClick Cannot Dial " + s);
                }
            }
        }

        /// <summary>
        /// Handles the ribbon menu clicks for initiatin a Transfer.
        /// </summary>
        /// <param name="sender">Typically the ADX engine.</param>
        /// <param name="control">An IRibbonControl interface.</param>
        /// <param name="pressed">TRUE if the button has been pressed, else false.</param>
        void RibbonSuperOnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
        {
            // This is a supervised transfer: it passes false to InitiateTransfer, where the blind
            // handler passes true.
            ADXRibbonButton b = sender as ADXRibbonButton;
            if (b != null)
            {
                string s = b.Description; 
                if (this.CanTransfer)
                {
                    Log("RibbonSuperOnClick start transfer to " + s);
                    this.m_client.InitiateTransfer(s, false);
                }
                else
                {
                    Log("RibbonSuperOnClick Cannot Transfer to " + s);
                }
            }
        }
        #endregion

        #region Event Handlers
        /// <summary>Handles the OnSave event for an Outlook appointment.</summary>
        /// <param name="item">The Outlook appointment being saved.</param>
        /// <example>This code demonstrates how to use this method/event.
        /// <code>
        ///	    itemEvents.AppointmentSaved += new CygnusAddIn.AppointmentEvent(appt);
        /// </code>
        /// </example>
        /// <see cref="AppointmentDeleted">AppointmentDeleted</see>
        /// <see cref="ADXAddinModule_OnDisconnection">ADXAddinModule_OnDisconnection</see>
        /// <see cref="CygnusAddIn.ItemEventsClass">CygnusAddIn.ItemEventsClass</see>
        private void AppointmentSaved(Outlook.AppointmentItem item)
        {
            try
            {
                // The saved item is matched to a schedule item in one of three ways. An item with
                // a null EntryID uses curScheduleItem. The appointment held in currentAppt reuses
                // curScheduleItem and stamps it with the EntryID, or looks it up when none is
                // held. Any other item is looked up by EntryID.
                Log("AppointmentSaved " + item.Subject);
                if (m_client != null)
                {
                    // Find the related schedule item
                    PresenceCommon.PresenceScheduleItem si = null;
                    if (item.EntryID == null)
                    {
                        // if ID is null, it's probably a new entry,
                        // and not yet saved to the local store
                        si = curScheduleItem;
                    }
                    else if (currentAppt != null && item.EntryID.Equals(currentAppt.EntryID))
                    {
                        // There are some cases when we don't know the ID
                        // before the item is saved, and this is causing problems.
                        // So we're going to see if we can resolve the problem by
                        // making sure the ID is properly set for the current item.
                        if (curScheduleItem == null)
                        {
                            si = m_client.FindScheduledItem(item.EntryID);
                        }
                        else
                        {
                            si = curScheduleItem;
                            // Stamping ForeignID records the Outlook EntryID on the schedule item
                            // that was held before the appointment had an ID.
                            si.ForeignID = item.EntryID;
                        }
                    }
                    else
                    {
                        // otherwise, we should find it using the ID 
                        // stored with the schedule item
                        si = m_client.FindScheduledItem(item.EntryID);
                    }

                    // Nothing is sent when no schedule item is found or its status is NotFound. An
                    // item still lacking an EntryID goes to AppointmentWait on the thread pool
                    // together with its schedule item. Otherwise start, end, title, note and
                    // location are copied across and sent at once.
                    if ((si != null) && (si.Status != PresenceCommon.PresenceStates.NotFound))
                    {
                        if (String.IsNullOrEmpty(item.EntryID))
                        {
                            Log("AppointmentSaved:  No EntryID.  Wait for save");
                            System.Threading.ThreadPool.QueueUserWorkItem(AppointmentWait, new ApptWaitArgs(item, si));
                        }
                        else
                        {
                            Log("AppointmentSaved:  Update Scheduled item " + item.Subject);
                            si.StartTime = item.Start;
                            si.ReturnTime = item.End;
                            si.Title = item.Subject;
                            // With IgnoreRemarks set, the note is cleared, so any body sent
                            // earlier is replaced with empty text. AppointmentWait instead leaves
                            // the note unchanged in that case.
                            if (mySettings.IgnoreRemarks)
                            {
                                si.Note = String.Empty;
                                Log("AppointmentSaved: Clear Note with IgnoreRemarks");
                            }
                            else
                            {
                                si.Note = item.Body;
                                Log("AppointmentSaved: Set Note to " + si.Note);
                            }
                            si.Location = item.Location;
                            // Outlook Start and End map to StartTime and ReturnTime before the
                            // whole schedule item is sent in one update.
                            m_client.UpdateScheduledItem(si);
                        }
                    }
                }
                else
                {
                    Log("AppointmentSaved:  No AddInClient");
                }
            }
            catch (Exception exc)
            {
                // Errors are logged with their stack trace rather than passed back into the
                // Outlook event.
                Log("AppointmentSaved Error: " + exc.Message);
				Log(exc.StackTrace);
            }
        }

        /// <summary>Handles the OnDelete event for an Outlook Appointment.</summary>
        /// <param name="item">The Outlook appointment being deleted.</param>
        /// <example>This code demonstrates how to use this method/event.
        ///	<code>
        ///	    itemEvents.AppointmentDeleted += new CygnusAddIn.AppointmentEvent(appt);
        ///	</code>
        /// </example>
        /// <see cref="AppointmentSaved">AppointmentSaved</see>
        /// <see cref="ADXAddinModule_OnDisconnection">ADXAddinModule_OnDisconnection</see>
        /// <see cref="CygnusAddIn.ItemEventsClass">ItemEventsClass Class</see>
        private void AppointmentDeleted(Outlook.AppointmentItem item)
        {
            try
            {
                // Deletion reaches the client only when the item has an EntryID to look it up by.
                // An item without one has nothing to match through FindScheduledItem.
                Log("AppointmentDeleted " + item.Subject);

                // find the schedule item
                if ((m_client != null) && !String.IsNullOrEmpty(item.EntryID))
                {
                    PresenceCommon.PresenceScheduleItem si = m_client.FindScheduledItem(item.EntryID);
                    if (si != null)
                    {
                        Log("AppointmentDeleted:  Delete scheduled item " + si.Title);
                        m_client.DeleteScheduledItem(si);
                    }
                }

                // Clearing currentAppt stops a later save from matching the deleted item through
                // the currentAppt branch of AppointmentSaved.
                if (currentAppt != null && currentAppt.EntryID.Equals(item.EntryID))
                {
                    currentAppt = null;
                }
            }
            catch (Exception exc)
            {
                Log("AppointmentDeleted Error: " + exc.Message);
            }
        }

        /// <summary>Wait Callback to ensure items are synchronized.</summary>
        /// <param name="state">state object.</param>
        private void AppointmentWait(object state)
        {
            try
            {
                // The half-second sleep on the pool thread comes before the EntryID check. If
                // there is still no ID, Save is called to force one, and the update is sent only
                // if an ID then exists.
                System.Threading.Thread.Sleep(500);
                ApptWaitArgs args = state as ApptWaitArgs;

                Outlook.AppointmentItem item = args.Appointment;
                if (String.IsNullOrEmpty(item.EntryID))
                {
                    // Force item to save and get an ID
                    item.Save();
                }

                if (!String.IsNullOrEmpty(item.EntryID))
                {
                    // Find the related schedule item
                    PresenceCommon.PresenceScheduleItem si = args.Schedule;
                    // Unlike the direct path in AppointmentSaved, this path sets ForeignID from
                    // the new EntryID and leaves Note alone when IgnoreRemarks is on.
                    si.ForeignID = item.EntryID;
                    si.StartTime = item.Start;
                    si.ReturnTime = item.End;
                    si.Title = item.Subject;
                    if (!mySettings.IgnoreRemarks)
                    {
                        si.Note = item.Body;
                        Log("AppointmentWait: Update Note to " + si.Note);
                    }
                    si.Location = item.Location;
                    Log("AppointmentWait:  Update Scheduled item " + si.Title);
                    // The schedule item passed in ApptWaitArgs is updated in place and sent
                    // through the same UpdateScheduledItem call as the direct path.
                    m_client.UpdateScheduledItem(si);
                }
            }
            catch (Exception exc)
            {
                Log("AppointmentWait Error: " + exc.Message);
            }
        }
        #endregion

        #region ADX generated code
        /// <summary>
        /// Cleans up any resources being used.
        /// </summary>
        /// <param name="disposing">TRUE if you want to free up all resources, else FALSE.</param>
        protected override void Dispose(bool disposing)
        {
            // The designer components container is disposed before the base module's own cleanup.
            if (components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
		
		/// <summary>Handles explorer activate events from the Outlook application object.</summary>
		/// <param name="sender">The main Outlook Addin Module (mostly ignored).</param>
		/// <param name="explorer">The Application explorer window.</param>
        private void adxOutlookEvents_ExplorerActivate(object sender, object explorer)
        {
            Log("ExplorerActivate");
            try
            {
                // A missing client is created on activation through InitHandler. Later checks
                // still test m_client, so if no client results, the call buttons stay disabled.
                if (m_client == null)
                {
                    Log("ExplorerActivate -- attempt to initialize client");
                    InitHandler();
                }

                // When a different explorer is reported, the previous one is released unless
                // m_is2007 is set. curExplorer is then taken from ActiveExplorer, not from the
                // explorer argument.
                if (curExplorer != explorer)
                {
                    if (!m_is2007 && (curExplorer != null))
                    {
                        ReleaseObject(curExplorer);
                    }
                    curExplorer = OutlookApp.ActiveExplorer();
                    Log("ExplorerActivate:  Set current Explorer");
                }
                // Ensure the main menu is attached properly
                if (!adxCmdBarTools.IsConnected)
                {
                    // A disconnected Tools command bar is reattached by finding Tools in the
                    // current explorer's CommandBars. CommandBarsObj is set only for that lookup
                    // and cleared afterwards. With no current explorer, the handler returns here
                    // and skips the enabled-state updates below.
                    Log("Tools Command Bar is not connected");
                    if (curExplorer == null)
                    {
                        return;
                    }
                    CommandBarsObj = curExplorer.CommandBars;
                    object tools = FindCommandBarObj("Tools");
                    if (tools != null)
                    {
                        adxCmdBarTools.CommandBarObj = tools;
                        if (adxCmdBarTools.IsConnected)
                        {
                            Log("Tools Command Bar now connected");
                        }
                        else
                        {
                            Log("Unable to connect Tools Command Bar");
                        }
                    }
                    else
                    {
                        Log("Unable to locate Tools Command Bar");
                    }
                    CommandBarsObj = null;
                }

                // Ensure the menu is connected
                if (first || (m_client == null))
                {
                    // DumpMenus is called while first is true or there is no client. Its result
                    // clears first only on success, so a failed check repeats on the next
                    // activation.
                    Log("Verify commands are connected...");
                    first = !DumpMenus();
                    if (first)
                    {
                        Log("AddinModule Unable to connect Configure menu to Tools Command Bar");
                    }
                }

                if (m_client == null)
                {
                    // Without a client, transfer and conference controls are disabled and
                    // adxBtnMainDial keeps its previous state. With a client, dial follows
                    // IsOnline and transfer and conference follow the client's Can* flags.
                    adxBtnMainTransfer.Enabled = false;
                    adxBtnMainConf.Enabled = false;
                    adxRMDial.Enabled = false;
                    adxRMConf.Enabled = false;
                    adxRMTransfer.Enabled = false;
                }
                else
                {
                    adxBtnMainDial.Enabled = IsOnline;
                    adxBtnMainTransfer.Enabled = m_client.CanTransfer;
                    adxBtnMainConf.Enabled = m_client.CanConference;
                    adxRMTransfer.Enabled = m_client.CanTransfer;
                    adxRMConf.Enabled = m_client.CanConference;
                    adxRMDial.Enabled = IsOnline;
                }
                if (!m_is2010)
                {
                    // When m_is2010 is not set, the command bar buttons are reset. The configure
                    // button is hidden and the Cygnus bar is shown only when m_isJapan is set.
                    adxBtnMainNec.Enabled = true;
                    adxBtnMainNec.Visible = true;
                    adxBtnMainTransfer.Visible = m_v2;
                    adxBtnMainConf.Visible = m_v2;
                    adxBtnConfig.Visible = !m_isJapan;
                    adxCmdBarCygnus.Visible = m_isJapan;
                }
            }
            catch (Exception exc)
            {
                // Errors are only logged, and the exit message is written whether or not an
                // exception occurred.
                Log("ExplorerActivate Error: " + exc.Message);
            }
            Log("ExplorerActivate Exit");
        }
    }
}
