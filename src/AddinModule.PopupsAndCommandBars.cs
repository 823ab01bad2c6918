/*
 * Provides the add-in's user-facing call features: a preferences dialog, a popup of a contact's
 * phone numbers, and helpers that rebuild command-bar controls. The preferences dialog is filled
 * from mySettings and the CTI client, and its changes are written back. ShowPopup stores the
 * requested CallAction in m_action and tags each menu item with a number, and the later click
 * handler sends that number to Dial, Transfer or Conference. Each of those three checks m_client
 * before acting. SetSelectedItem tracks the explorer's single selected contact in curExpItem or
 * appointment in expAppt, and clears the ignoreClick/ignoreCount pair that btn_Click uses to drop
 * repeated clicks. ManageAppointment shows the selected appointment's presence schedule on the
 * RBtnApptPres and RBtnCalPres controls, and ResolveAssembly maps dependency names to loaded
 * assemblies or culture-subfolder resource files.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

using AddinExpress.MSO;
using Microsoft.Office.Core;
using Constants;
using TorvoTix.UdpEvent;
using RPApi;
using PresenceClient;
using PresenceCommon;
using TorvoTix.Directory;
using Localization;

using Outlook = Microsoft.Office.Interop.Outlook;
using Office = Microsoft.Office.Core;


namespace CygnusAddIn
{
	///////////////////////////////////////////////////////////////////////////
	/// Add-in Express Add-in Module
	///////////////////////////////////////////////////////////////////////////
	public partial class AddinModule : AddinExpress.MSO.ADXAddinModule
	{
        /// <summary>
        /// Show dialog with various options
        /// </summary>
        /// <param name="Ctrl"></param>
        internal void ShowPopupOptions(ADXCommandBarButton Ctrl)
        {
            // Any exception from building, showing or reading the dialog is caught below and only
            // logged, so mySettings keeps whatever updates were made before the failing step and
            // nothing reaches Outlook.
            try
            {
                frmSettings dlg = new frmSettings();

                // CtiEnabled and AutoStart are copied even without a client; the connection, pop,
                // hotkey and presence fields are only filled in when m_client exists.
                dlg.CtiEnabled = mySettings.CtiEnabled;
                dlg.AutoStartApplication = mySettings.AutoStart;

                HiddenProfile hide = null;
                if (m_client != null)
                {
                    dlg.PopRinging = mySettings.CrmSettings.PopRinging;
                    dlg.PopAnswer = mySettings.CrmSettings.PopAnswer;
                    // PopDisabled is derived rather than stored: it is true only when both
                    // PopRinging and PopAnswer are false, e.g. ringing false and answer true gives
                    // PopDisabled false.
                    dlg.PopDisabled = !mySettings.CrmSettings.PopRinging && !mySettings.CrmSettings.PopAnswer;
                    dlg.PopAllCalls = mySettings.CrmSettings.PopAllCalls;
                    // PopExternal is the complement of PopAllCalls, so the dialog presents the two
                    // as a pair; only PopAllCalls is written back on OK.
                    dlg.PopExternal = !dlg.PopAllCalls;

                    dlg.Password = mySettings.Password;
                    dlg.ServerName = mySettings.Server;
                    dlg.XmlPort = mySettings.XmlPort;
                    dlg.UserName = mySettings.UserName;
                    dlg.UseSharedServices = mySettings.UseSharedServices;

                    /// Get current highlight dial options
                    Keys hotk = Keys.None;

                    // An empty DialHotkey skips parsing and leaves Keys.None; if the stored text
                    // is not a Keys name, TryParse sets hotk to the enum's zero value, which is
                    // Keys.None.
                    if (!string.IsNullOrEmpty(mySettings.DialHotkey))
                    {
                        System.Enum.TryParse<Keys>(mySettings.DialHotkey, out hotk);
                    }
                    dlg.CurrentHotkey = hotk;
                    dlg.EnableHighlightDial = mySettings.EnableHighlightDial;

                    dlg.CtiClient = m_client;

                    /// Update Registration
                    if (m_status == StatusCodes.NoLicense)
                    {
                        // NoLicense also marks the trial as expired in the dialog; every status
                        // other than NoLicense and Online is reported with the offline text.
                        dlg.SetTrialExpired(true);
                        dlg.SetStatus(Strings.GetString("OutlookTrialExpired"));
                    }
                    else if (m_status == StatusCodes.Online)
                    {
                        dlg.SetStatus(Strings.GetString("OutlookOnLine"));
                    }
                    else
                    {
                        dlg.SetStatus(Strings.GetString("OutlookOffline"));
                    }
                    dlg.UseProfile = mySettings.UseProfile;
                    dlg.IgnoreRemarks = mySettings.IgnoreRemarks;
                    dlg.ApplyDefaultPresence = mySettings.ApplyPresenceDefault;
                    dlg.DefaultProfile = mySettings.DefaultProfile;
                    PresenceStates def = PresenceStates.Neutral;
                    if (!string.IsNullOrEmpty(mySettings.DefaultPresence))
                    {
                        // An empty setting keeps Neutral, but on a parse failure TryParse
                        // overwrites def with the zero value of PresenceStates.
                        System.Enum.TryParse<PresenceStates>(mySettings.DefaultPresence, out def);
                    }
                    dlg.DefaultState = def;
                    dlg.MonitorActivity = mySettings.MonitorActivity;
                    dlg.ActivityTimeout = mySettings.ActivityTimeout;
                    // The hidden profile is kept in hide so the OK branch can update and save the
                    // same object; a null result is only logged here, and a new profile is created
                    // when saving.
                    hide = m_client.LoadHiddenProfile();
                    if (hide == null)
                    {
                        m_client.Log("ShowPopupOptions: No hidden profile for user");
                    }
                    else
                    {
                        dlg.EnableVM = hide.EnableAccess;
                        dlg.VmPassword = hide.Password;
                        dlg.VmPasswordRequired = hide.PasswordRequired;
                    }

                    dlg.InitializePresence(m_client.GetPresenceDescriptors(), m_client.GetPresenceProfiles());
                }
                else
                {
                    // Without a client the dialog still initialises presence, with null lists, and
                    // every client-dependent field keeps the dialog's own defaults.
                    dlg.InitializePresence(null, null);
                }
                dlg.Text = Strings.Format(Strings.GetString("PopPrefsTitle"), m_appName);
                dlg.ScreenPop = m_mapper;
                // Hiding shared services only affects the dialog; its value was still loaded from
                // mySettings above when a client exists.
                if (!m_allowSS)
                {
                    dlg.HideSharedServices();
                }
                if (curExplorer != null)
                {
                    // Only the primary screen is tested. If Outlook's window starts right of or
                    // below it, e.g. Left 2000 with a 1920-pixel-wide primary screen, the dialog
                    // is placed manually at Outlook's top-left corner so it opens on the same
                    // monitor. Otherwise the form's own start position is used.
                    System.Drawing.Rectangle scrbounds = Screen.PrimaryScreen.Bounds;
                    if (curExplorer.Left > scrbounds.Right ||
                        curExplorer.Top > scrbounds.Bottom)
                    {
                        dlg.StartPosition = FormStartPosition.Manual;
                        dlg.Top = curExplorer.Top;
                        dlg.Left = curExplorer.Left;
                        Log("ShowPopup: Set position of frmSettings to same position as Outlook: " + dlg.Location.ToString());
                    }
                }

                // Show dialog and, if done (OK), then read out options
                DialogResult res = dlg.ShowDialog(null);
                // Any result other than OK writes nothing back.
                if (res == DialogResult.OK)
                {
                    // restart collects every change that needs the client shut down; reHighlight
                    // collects hotkey changes so highlight dial is restarted once.
                    bool restart = false;
                    bool reHighlight = false;

                    /// Check for restart change
                    if (mySettings.CtiEnabled != dlg.CtiEnabled)
                    {
                        // A CtiEnabled change marks restart, but restart is only acted on inside
                        // the m_client check below, so without a client the new value is just
                        // saved.
                        Log(string.Format("Show Popup Options:  Changed CtiEnabled from {0} to {1}", mySettings.CtiEnabled, dlg.CtiEnabled));
                        restart = true;
                    }
                    mySettings.AutoStart = dlg.AutoStartApplication;
                    mySettings.CtiEnabled = dlg.CtiEnabled;
                    // FirstSpawn is only raised here, never cleared. If it is already true it
                    // stays true; otherwise it becomes true only when the dialog asked to
                    // reinitialize and AutoStart is now on. A restart below sets it true in any
                    // case.
                    if (m_client != null && !m_client.FirstSpawn)
                    {
                        m_client.FirstSpawn = (dlg.Reinitialize && mySettings.AutoStart);
                    }

                    mySettings.CrmSettings.PopRinging = dlg.PopRinging;
                    mySettings.CrmSettings.PopAnswer = dlg.PopAnswer;
                    mySettings.CrmSettings.PopAllCalls = dlg.PopAllCalls;

                    // The hotkey is stored as its Keys name. An empty stored DialHotkey and a
                    // dialog left at Keys.None therefore differ ('' versus 'None'), which counts
                    // as a change and stores 'None'.
                    string hotString = dlg.CurrentHotkey.ToString();
                    if ((mySettings.EnableHighlightDial != dlg.EnableHighlightDial) ||
                        (mySettings.DialHotkey != hotString))
                    {
                        mySettings.EnableHighlightDial = dlg.EnableHighlightDial;
                        mySettings.DialHotkey = hotString;
                        reHighlight = true;
                    }

                    /// Sync options
                    if (m_client != null)
                    {
                        // Each connection field that differs replaces the saved value and requests
                        // a restart; every field is checked, so all changes are saved, not just
                        // the first.
                        if (dlg.UseSharedServices != mySettings.UseSharedServices)
                        {
                            mySettings.UseSharedServices = dlg.UseSharedServices;
                            restart = true;
                        }
                        // UserName and Server compare case-insensitively, so changing only letter
                        // case, e.g. 'pbx1' to 'PBX1', neither restarts nor saves the new
                        // spelling. Password compares case-sensitively, so any change to it
                        // counts.
                        if (string.Compare(mySettings.UserName, dlg.UserName, true) != 0)
                        {
                            mySettings.UserName = dlg.UserName;
                            restart = true;
                        }
                        if (string.Compare(mySettings.Server, dlg.ServerName, true) != 0)
                        {
                            restart = true;
                            mySettings.Server = dlg.ServerName;
                        }
                        if (mySettings.XmlPort != dlg.XmlPort)
                        {
                            restart = true;
                            mySettings.XmlPort = dlg.XmlPort;
                        }
                        if (string.Compare(mySettings.Password, dlg.Password, false) != 0)
                        {
                            restart = true;
                            mySettings.Password = dlg.Password;
                        }
                        if (restart)
                        {
                            // By this point every changed connection value is already in
                            // mySettings; SaveSettings runs only later, after the remaining
                            // options are copied.
                            m_client.FirstSpawn = true;
                            m_client.Shutdown();
                        }

                        // Highlight dial is stopped and started again only when the hotkey or its
                        // enable flag changed and AllowHighlight permits it.
                        if (reHighlight && AllowHighlight)
                        {
                            m_client.StopHighlightDial();
                            m_client.StartHighlightDial();
                        }

                        // Get client presence options
                        mySettings.ApplyPresenceDefault = dlg.ApplyDefaultPresence;
                        mySettings.IgnoreRemarks = dlg.IgnoreRemarks;
                        mySettings.UseProfile = dlg.UseProfile;
                        // The default presence is stored as the enum's name, the same form that
                        // TryParse reads back when the dialog opens.
                        mySettings.DefaultPresence = dlg.DefaultState.ToString();
                        mySettings.DefaultProfile = dlg.DefaultProfile;
                        if ((mySettings.MonitorActivity != dlg.MonitorActivity) ||
                            (mySettings.ActivityTimeout != dlg.ActivityTimeout))
                        {
                            // SettingsChanged is called only when activity monitoring or its
                            // timeout changed, and only after both new values are stored, so the
                            // client sees the updated pair.
                            mySettings.ActivityTimeout = dlg.ActivityTimeout;
                            mySettings.MonitorActivity = dlg.MonitorActivity;

                            m_client.SettingsChanged();
                        }

                        /// Update hidden profile
                        if (hide == null)
                        {
                            // With no loaded profile, a new HiddenProfile is filled from the
                            // dialog and saved, so the dialog's VM access options persist even
                            // when none existed before.
                            hide = new HiddenProfile();
                        }
                        hide.EnableAccess = dlg.EnableVM;
                        hide.PasswordRequired = dlg.VmPasswordRequired;
                        hide.Password = dlg.VmPassword;
                        m_client.SaveHiddenProfile(hide);
                    }

                    // Update screen pop options
                    if (dlg.ContactFolder != null && dlg.ContactFolder.Length > 0)
                    {
                        // An empty or null folder from the dialog keeps the previous contact
                        // folder; a non-empty one is stored and handed to m_mapper.
                        mySettings.ContactFolder = dlg.ContactFolder;
                        m_mapper.SetFolder(mySettings.ContactFolder);
                    }

                    // Save settings
                    SaveSettings();

                    // Fire signal
                    m_signal.Set();
                }
                // Settings are saved before m_signal is set, so anything waiting on the signal
                // sees the saved values; the dialog is disposed on both the OK and the cancel
                // path.
                dlg.Dispose();
            }
            catch (Exception e)
            {
                Log("Pop Preference Error: " + e.Message);
            }
        }

        /// <summary>
        /// Given a phone number create a popup menu 
        /// to dial the number
        /// </summary>
        /// <param name="item"></param>
        internal void ShowPopup(ADXCommandBarButton Ctrl, Outlook.ContactItem item)
        {
            try
            {
                // A null control or contact returns before any menu or state change, so m_action
                // keeps its previous value.
                if (Ctrl == null)
                {
                    Log("ShowPopup:  Control is null");
                    return;
                }
                if (item == null)
                {
                    Log("ShowPopup:  Contact Item is null");
                    return;
                }

                if (curExplorer != null)
                {
                    LogUtil.Log("ShowPopup:  Current Window Pos = ({0}, {1})",
                        curExplorer.Left, curExplorer.Top);
                }

                // Get current mouse cursor position
                System.Drawing.Point ptPoint = new System.Drawing.Point(Ctrl.Left, Ctrl.Top);
                POINT p;
                try
                {
                    p = new POINT();
                    // The popup opens at the mouse cursor. If GetCursorPos yields (0,0) or throws,
                    // the control's Left and Top already in ptPoint are used instead.
                    GetCursorPos(ref p);
                    if (p.X != 0 || p.Y != 0)
                    {
                        ptPoint.X = p.X;
                        ptPoint.Y = p.Y;
                    }
                }
                catch (Exception ge)
                {
                    LogUtil.Log("ShowPopup GetCursorPos Error: {0}", ge.Message);
                }

                LogUtil.Log("Show Popup At ({0}, {1}) for {2})",
                    ptPoint.X, ptPoint.Y, item.FullNameAndCompany);

                // Create menu items for each number, offered for the button's action (Tag "1" transfer, "2" conference)
                bool canAct = Ctrl.Tag == "1" ? m_client.CanTransfer : Ctrl.Tag == "2" ? m_client.CanConference : m_client.CanDial;
                System.Windows.Forms.ContextMenu contextMenu = new System.Windows.Forms.ContextMenu();
                System.Windows.Forms.MenuItem menuItem;
                // Numbers are listed in a fixed order (primary, business, home, mobile, business
                // 2, home 2, car, other), each only if non-empty. Each item's Tag is DIAL_PREFIX
                // followed by the raw number, which mnuItem_Click strips back off. Items stay
                // visible but are disabled when the action is not currently possible.
                if (item.PrimaryTelephoneNumber != null && item.PrimaryTelephoneNumber.Length > 0)
                {
                    menuItem = contextMenu.MenuItems.Add(Strings.Format(
                        Strings.GetString("Primary_Number"), item.PrimaryTelephoneNumber));
                    menuItem.Click += new EventHandler(this.mnuItem_Click);
                    menuItem.Tag = DIAL_PREFIX + item.PrimaryTelephoneNumber;
                    menuItem.Enabled = canAct;
                }
                if (item.BusinessTelephoneNumber != null && item.BusinessTelephoneNumber.Length > 0)
                {
                    menuItem = contextMenu.MenuItems.Add(Strings.Format(
                        Strings.GetString("OutlookBusiness"), item.BusinessTelephoneNumber));
                    menuItem.Click += new EventHandler(this.mnuItem_Click);
                    menuItem.Tag = DIAL_PREFIX + item.BusinessTelephoneNumber;
                    menuItem.Enabled = canAct;
                }
                if (item.HomeTelephoneNumber != null && item.HomeTelephoneNumber.Length > 0)
                {
                    menuItem = contextMenu.MenuItems.Add(Strings.Format(
                        Strings.GetString("OutlookHome"), item.HomeTelephoneNumber));
                    menuItem.Click += new EventHandler(this.mnuItem_Click);
                    menuItem.Tag = DIAL_PREFIX + item.HomeTelephoneNumber;
                    menuItem.Enabled = canAct;
                }
                if (item.MobileTelephoneNumber != null && item.MobileTelephoneNumber.Length > 0)
                {
                    menuItem = contextMenu.MenuItems.Add(Strings.Format(
                        Strings.GetString("OutlookMobile"), item.MobileTelephoneNumber));
                    menuItem.Click += new EventHandler(this.mnuItem_Click);
                    menuItem.Tag = DIAL_PREFIX + item.MobileTelephoneNumber;
                    menuItem.Enabled = canAct;
                }
                if (item.Business2TelephoneNumber != null && item.Business2TelephoneNumber.Length > 0)
                {
                    menuItem = contextMenu.MenuItems.Add(Strings.Format(
                        Strings.GetString("OutlookBusiness2"), item.Business2TelephoneNumber));
                    menuItem.Click += new EventHandler(this.mnuItem_Click);
                    menuItem.Tag = DIAL_PREFIX + item.Business2TelephoneNumber;
                    menuItem.Enabled = canAct;
                }
                if (item.Home2TelephoneNumber != null && item.Home2TelephoneNumber.Length > 0)
                {
                    menuItem = contextMenu.MenuItems.Add(Strings.Format(
                        Strings.GetString("OutlookHome2"), item.Home2TelephoneNumber));
                    menuItem.Click += new EventHandler(this.mnuItem_Click);
                    menuItem.Tag = DIAL_PREFIX + item.Home2TelephoneNumber;
                    menuItem.Enabled = canAct;
                }
                if (item.CarTelephoneNumber != null && item.CarTelephoneNumber.Length > 0)
                {
                    menuItem = contextMenu.MenuItems.Add(Strings.Format(
                        Strings.GetString("OutlookCar"), item.CarTelephoneNumber));
                    menuItem.Click += new EventHandler(this.mnuItem_Click);
                    menuItem.Tag = DIAL_PREFIX + item.CarTelephoneNumber;
                    menuItem.Enabled = canAct;
                }
                if (item.OtherTelephoneNumber != null && item.OtherTelephoneNumber.Length > 0)
                {
                    menuItem = contextMenu.MenuItems.Add(Strings.Format(
                        Strings.GetString("OutlookOther"), item.OtherTelephoneNumber));
                    menuItem.Click += new EventHandler(this.mnuItem_Click);
                    menuItem.Tag = DIAL_PREFIX + item.OtherTelephoneNumber;
                    menuItem.Enabled = canAct;
                }

                /// Separator
                menuItem = contextMenu.MenuItems.Add("-");

                /// End Call
                menuItem = contextMenu.MenuItems.Add(Strings.GetString("EndCall"));
                // End Call is added for every contact and is enabled only by CanDrop, whatever the
                // button's action.
                menuItem.Click += new EventHandler(this.EndCall_Click);
                menuItem.Enabled = m_client.CanDrop;

                /// Register the call action for the menu
                if (string.IsNullOrEmpty(Ctrl.Tag))
                {
                    // m_action is module state that mnuItem_Click reads later, so it has to be set
                    // here before the menu is shown; an empty Tag means dial.
                    m_action = CallAction.Dial;
                }
                else
                {
                    // A Tag that is not a number makes Convert.ToInt32 throw, so the outer catch
                    // logs it and no menu appears; numeric values other than 1 and 2, e.g. '3',
                    // fall back to Dial.
                    int action = System.Convert.ToInt32(Ctrl.Tag);
                    if (action == 2)
                    {
                        m_action = CallAction.Conference;
                    }
                    else if (action == 1)
                    {
                        m_action = CallAction.Transfer;
                    }
                    else
                    {
                        m_action = CallAction.Dial;
                    }
                }
                // popForm is shown and moved to the cursor point first, and the menu then opens at
                // the form's origin, so it appears at (ptPoint.X, ptPoint.Y) on screen.
                if (contextMenu.MenuItems.Count > 0)
                {
                    popForm.Show();
                    popForm.Left = ptPoint.X;
                    popForm.Top = ptPoint.Y;
                    contextMenu.Show(popForm, new System.Drawing.Point(0, 0));
                }
            }
            catch (Exception e)
            {
                Log("Error Creating Popup: " + e.Message);
            }
        }

        /// <summary>
        /// Some menu item was selected, dial it
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mnuItem_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                // The host form is hidden before acting on the choice; popForm_LostFocus hides it
                // in the other cases.
                popForm.Hide();

                MenuItem mnu = (MenuItem)sender;
                if (mnu.Tag != null)
                {
                    string num = System.Convert.ToString(mnu.Tag);
                    Log("Menu Click on " + num);

                    // Strip off the dial prefix that begins this
                    int i = num.IndexOf(":");
                    // Text up to and including the first colon is dropped only when the colon
                    // comes after the first character. For example, a tag 'p: 555-0100' has i = 1
                    // and leaves '555-0100' after Trim. A tag with no colon is passed on whole.
                    if (i > 0)
                    {
                        num = num.Substring(i + 1).Trim();
                    }

                    // The action comes from m_action as set by the last ShowPopup call, not from
                    // the menu item itself.
                    if (m_action == CallAction.Conference)
                    {
                        Log("Menu Conference " + num);
                        Conference(num);
                    }
                    else if (m_action == CallAction.Transfer)
                    {
                        Log("Menu Transfer " + num);
                        Transfer(num);
                    }
                    else
                    {
                        Log("Menu Dial " + num);
                        Dial(num);
                    }
                }
                else
                {
                    Log("Menu Dial Click, but no number for " + mnu.Text);
                }
            }
            catch (Exception ex)
            {
                Log("Phone Number Click/Dial Error: " + ex.Message);
            }
        }

        /// <summary>
        /// Dial a number- this is where dial gets started
        /// </summary>
        /// <param name="phone"></param>
        internal void Dial(string phone)
        {
            // Dial, Transfer and Conference share one guard. A missing client, or one without call
            // control, is logged as unable. A client in the wrong call state is logged as an
            // invalid state. Neither case raises an exception.
            if ((m_client != null) && m_client.HasCallControl)
            {
                if (m_client.CanDial)
                {
                    m_client.Dial(phone);
                }
                else
                {
                    Log("AddIn Invalid state for dial " + phone);
                }
            }
            else
            {
                Log("AddIn Unable to dial " + phone);
            }
        }

        /// <summary>
        /// Transfer call, and then dial number
        /// </summary>
        /// <param name="phone"></param>
        internal void Transfer(string phone)
        {
            if ((m_client != null) && m_client.HasCallControl)
            {
                if (m_client.CanTransfer)
                {
                    // Transfer does not dial directly; it passes the number to EnableDestination
                    // with DestinationStates.Transfer.
                    m_client.EnableDestination(DestinationStates.Transfer, phone);
                }
                else
                {
                    Log("AddIn Invalid state for transfer " + phone);
                }
            }
            else
            {
                Log("AddIn Unable to transfer " + phone);
            }
        }

        /// <summary>
        /// Put call on hold and dial out to another number
        /// </summary>
        /// <param name="phone"></param>
        internal void Conference(string phone)
        {
            if ((m_client != null) && m_client.HasCallControl)
            {
                if (m_client.CanConference)
                {
                    // The Can* checks repeat the ones ShowPopup used to enable the menu items,
                    // because the call state can change while the menu is open.
                    m_client.InitiateConference(phone);
                }
                else
                {
                    Log("AddIn Invalid state for conference " + phone);
                }
            }
            else
            {
                Log("AddIn Unable to conference " + phone);
            }
        }

        /// <summary>
        /// Drop current call
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void EndCall_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                Log("End Call Click");
                popForm.Hide();

                // Without call control nothing happens and nothing is logged beyond the click
                // itself.
                if ((m_client != null) && m_client.HasCallControl)
                {
                    m_client.Drop();
                }
            }
            catch (Exception ce)
            {
                Log("EndCall Error: " + ce.Message);
            }

        }

        /// <summary>
        /// Hide popform if any other focus actions
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void popForm_LostFocus(System.Object sender, System.EventArgs e)
        {
            // The Visible check skips the log line and the hide when the form is already hidden.
            if (popForm.Visible)
            {
                Log("Hiding Popup Form");
                popForm.Hide();
            }
        }

        /// <summary>
        /// Try to resolve an assembly the add-in depends on
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        private Assembly ResolveAssembly(System.Object sender, ResolveEventArgs args)
        {
            // Any unrecognised or unloadable name returns null, which tells the runtime this
            // handler could not supply the assembly.
            Assembly assy = null;
            try
            {
                Log("ResolveAssembly " + args.Name);
                // Matching is done on the lower-cased full display name, so the version, culture
                // and key parts also take part in the substring tests.
                string name = args.Name.ToLower();

                // Little of a hack- this is needed to resolve cultured subfolder for
                // localization (which only has the Language.resources.dll needed)
                if (name.IndexOf(".resources") > 0)
                {
                    string[] parts = args.Name.Split(',');
                    string rscName = parts[0];
                    for (int i = 1; i < parts.Length; i++)
                    {
                        // Only the first Culture= part is used. A missing folder or file breaks
                        // out with assy still null; so does Culture=neutral, unless a folder with
                        // that name exists under appPath.
                        if (parts[i].IndexOf("Culture=") >= 0)
                        {
                            int m = parts[i].IndexOf('=');
                            m++;
                            string culture = parts[i].Substring(m).Trim();
                            //
                            // Build the path and see if it's there
                            string dirpath = System.IO.Path.Combine(appPath, culture);
                            if (!System.IO.Directory.Exists(dirpath))
                            {
                                break;
                            }
                            // Now construct Language.resources.dll path and see if it's there
                            string dllpath = System.IO.Path.Combine(dirpath, rscName + ".dll");
                            if (!System.IO.File.Exists(dllpath))
                            {
                                break;
                            }
                            assy = Assembly.LoadFile(dllpath);
                            Log("Loaded Assembly " + dllpath);
                            break;
                        }
                    }
                }
                else if (name.IndexOf("rpapi") >= 0)
                {
                    // Each other known dependency is answered with the loaded assembly of a type
                    // it contains, chosen by substring. The first matching test wins, so the order
                    // of these tests decides the result.
                    assy = typeof(RPApi.DeviceDescriptor).Assembly;
                }
                else if (name.IndexOf("cygnusaddin") >= 0)
                {
                    assy = this.GetType().Assembly;
                }
                else if (name.IndexOf("udpevent") > 0)
                {
                    assy = typeof(LogUtil).Assembly;
                }
                else if (name.IndexOf("constants") >= 0)
                {
                    assy = typeof(Strings).Assembly;
                }
                else if (name.IndexOf("localization") >= 0)
                {
                    assy = typeof(Localizer).Assembly;
                }
                else if (name.IndexOf("presenceclient") >= 0)
                {
                    assy = typeof(PresenceClient.PresenceClient).Assembly;
                }
                else if (name.IndexOf("presencecommon") >= 0)
                {
                    assy = typeof(PresenceCommon.PresenceScheduleItem).Assembly;
                }
                else if (name.IndexOf("torvotix.directory") >= 0)
                {
                    assy = typeof(TorvoTix.Directory.ContactItem).Assembly;
                }
                if (assy == null)
                {
                    Log("ResolveAssembly:  Ignore assembly " + args.Name);
                }
                else
                {
                    Log("Using assembly: " + assy.CodeBase);
                }
            }
            catch (Exception e)
            {
                // If loading throws, the error is logged and whatever assy holds is returned,
                // which is null unless the failure came after the assignment.
                Log(string.Format("ResolveAssembly:  {0}\r\n    Unable to load assembly {1}", e.Message, args.Name));
            }
            return assy;
        }

        /// <summary>
        /// Get the selected contact item
        /// </summary>
        internal bool SetSelectedItem()
        {
            Outlook.Selection selection = null;
            Outlook.ContactItem selectedContact = null;
            // Every call clears the click guard that btn_Click sets, so each selection check
            // re-arms shortcut-button clicks.
            ignoreClick = false;
            ignoreCount = 0;
            // retval ends true only when a single contact is selected that differs by EntryID from
            // curExpItem. releaseItem stays true unless a contact is selected, and in that case
            // curExpItem is cleared at the end.
            bool retval = false;
            bool releaseItem = true;

            /// Get the currently selected item.
            if (curExplorer == null)
            {
                // Without an explorer, curExpItem is dropped and false is returned.
                if (curExpItem != null)
                {
                    curExpItem = null;
                }
                return retval;
            }
            Outlook.MAPIFolder curFolder = curExplorer.CurrentFolder;

            /// Check the current folder, only
            /// interested in contact and appointment folders
            if (curFolder != null)
            {
                // In contact folders, a single selected ContactItem becomes curExpItem when it is
                // new. The same contact again (same EntryID) returns false and keeps curExpItem.
                // Zero or several selected items fall through and clear it.
                if (curFolder.DefaultItemType == Outlook.OlItemType.olContactItem)
                {
                    selection = curExplorer.Selection;
                    if (selection.Count == 1)
                    {
                        object item = selection.Item(1);
                        if (item is Outlook.ContactItem)
                        {
                            releaseItem = false;
                            retval = true;
                            selectedContact = item as Outlook.ContactItem;
                            if (curExpItem != null)
                            {
                                if (curExpItem.EntryID.Equals(selectedContact.EntryID))
                                {
                                    retval = false;
                                }
                                else
                                {
                                    Log(string.Format("SetSelectedItem Changed from {0}/{1} to {2}/{3}",
                                        curExpItem.FullName, curExpItem.EntryID,
                                        selectedContact.FullName, selectedContact.EntryID));
                                }
                            }
                            else
                            {
                                Log("SetSelectedItem:  Current Item is null");
                            }
                            if (retval)
                            {
                                curExpItem = selectedContact;
                                Log("SetSelectedItem to " + curExpItem.FullName);
                            }
                        }
                    }
                    ReleaseObject(selection);
                }
                else if (curFolder.DefaultItemType == Outlook.OlItemType.olAppointmentItem)
                {
                    selection = curExplorer.Selection;
                    if (selection.Count == 1)
                    {
                        object appt = selection.Item(1);
                        // Appointments are tracked in expAppt, not curExpItem. When a different
                        // appointment is selected, expItemEvents is disconnected from the old one
                        // if connected and connected to the new one. Because releaseItem stays
                        // true here, curExpItem is cleared and false is returned.
                        if ((appt is Outlook.AppointmentItem) && (!appt.Equals(expAppt)))
                        {
                            expAppt = appt as Outlook.AppointmentItem;
                            if (expItemEvents != null)
                            {
                                if (expItemEvents.IsConnected)
                                {
                                    expItemEvents.RemoveConnection();
                                }
                                expItemEvents.ConnectItem(appt);
                            }
                        }
                    }
                    ReleaseObject(selection);
                }
                ReleaseObject(curFolder);
            }
            if (releaseItem)
            {
                if (curExpItem != null)
                {
                    Log("SetSelectedItem:  Release current explorer contact item");
                    curExpItem = null;
                }
            }
            return retval;
        }

        /// <summary>
        /// Updates RBtnApptPres and RBtnCalPres from the presence schedule item that matches the
        /// appointment in expAppt, as last set by SetSelectedItem; errors are logged with their
        /// stack trace.
        /// </summary>
        private void ManageAppointment()
        {
            try
            {
                // Both controls are disabled and reset to Neutral with no screen tip when presence
                // is unavailable or no appointment is selected; the two else branches do the same
                // reset.
                if (m_client.PresenceAvailable)
                {
                    if (expAppt != null)
                    {
                        RBtnApptPres.Enabled = true;
                        RBtnCalPres.Enabled = true;

                        /// Copy all images to presence imagelist
                        ImageList imgs = m_client.PresenceIcons;
                        // ilPresence is refilled on each call from the client's icons, in their
                        // order, because RBtnApptPres.Image is an index into it taken from a
                        // PresenceStates value, e.g. (int)PresenceStates.Neutral.
                        ilPresence.Images.Clear();
                        for (int i = 0; i < imgs.Images.Count; i++)
                        {
                            ilPresence.Images.Add(imgs.Images[i]);
                        }

                        /// Find any applicable schedule item for this appointment

                        string id = expAppt.EntryID;
                        if (!string.IsNullOrEmpty(id))
                        {
                            // The lookup is cached: FindScheduledItem runs only when there is no
                            // cached item or the cached item's ForeignID belongs to another
                            // appointment.
                            if (expScheduleItem == null || expScheduleItem.ForeignID != id)
                            {
                                Log(string.Format("ManageAppointment: Find scheduled item for {0}/{1}",
                                    expAppt.Subject, id));
                                expScheduleItem = m_client.FindScheduledItem(id);
                            }
                        }
                        else
                        {
                            Log("ManageAppointment:  Current appointment has no ID");
                            expScheduleItem = null;
                        }
                        RBtnApptPres.ScreenTip = string.Empty;
                        if (expScheduleItem == null)
                        {
                            Log("ManageAppointment:  No schedule item for appointment " + expAppt.Subject);
                            /// By default, nothing to manage, so remove all appointment-oriented
                            /// presence information
                            RBtnApptPres.Image = (int)PresenceStates.Neutral;
                            RBtnApptPres.Caption = m_client.GetPresenceStateString(PresenceStates.Neutral);

                            // When nothing is found, a placeholder item carrying this ForeignID is
                            // cached. On the next call for the same appointment the ID matches, so
                            // no lookup runs and the found branch shows the placeholder's own
                            // Status.
                            expScheduleItem = new PresenceCommon.PresenceScheduleItem();
                            if (!string.IsNullOrEmpty(id))
                            {
                                expScheduleItem.ForeignID = id;
                            }
                            Log("ManageAppointment:  Add empty schedule item for appointment");
                        }
                        else
                        {
                            Log("ManageAppointment:  Found presence item for appointment: " + expScheduleItem.Title);
                            RBtnApptPres.Image = (int)expScheduleItem.Status;
                            RBtnApptPres.Caption = m_client.GetPresenceStateString(expScheduleItem.Status);
                            // Only Forward mode with a number and DoNotDisturb set a screen tip;
                            // other modes keep the empty tip set above.
                            if (expScheduleItem.ForwardMode == PresenceForwardMode.Forward)
                            {
                                if (expScheduleItem.ContactMethod != null &&
                                    !string.IsNullOrEmpty(expScheduleItem.ContactMethod.Number))
                                {
                                    // The contact method's full text is used when its Name is set
                                    // and differs from its Number, e.g. Name 'Desk' with Number
                                    // '100'. An empty Name, or one equal to the Number, shows just
                                    // the number.
                                    if (!string.IsNullOrEmpty(expScheduleItem.ContactMethod.Name) &&
                                        !expScheduleItem.ContactMethod.Name.Equals(expScheduleItem.ContactMethod.Number))
                                    {
                                        RBtnApptPres.ScreenTip = Strings.Format(Strings.GetString("PresenceFwdTo"),
                                            expScheduleItem.ContactMethod.ToString());
                                    }
                                    else
                                    {
                                        RBtnApptPres.ScreenTip = Strings.Format(Strings.GetString("PresenceFwdTo"),
                                            expScheduleItem.ContactMethod.Number);
                                    }
                                }
                            }
                            else if (expScheduleItem.ForwardMode == PresenceForwardMode.DoNotDisturb)
                            {
                                RBtnApptPres.ScreenTip = Strings.GetString("DoNotDisturb");
                            }
                        }
                        RBtnCalPres.Enabled = true;
                        Log("ManageAppointment:  Enable Set Presence");
                    }
                    else
                    {
                        Log("ManageAppointment:  Disable Set Presence");
                        RBtnApptPres.Enabled = false;  //Remove the set Presence Status after booking.
                        RBtnCalPres.Enabled = false;
                        RBtnApptPres.Image = (int)PresenceStates.Neutral;
                        RBtnApptPres.Caption = m_client.GetPresenceStateString(PresenceStates.Neutral);
                        RBtnApptPres.ScreenTip = string.Empty;
                    }
                }
                else
                {
                    Log("ManageAppointment:  Disable Set Presence");
                    RBtnApptPres.Enabled = false;  //Remove the set Presence Status after booking.
                    RBtnCalPres.Enabled = false;
                    RBtnApptPres.Image = (int)PresenceStates.Neutral;
                    RBtnApptPres.Caption = m_client.GetPresenceStateString(PresenceStates.Neutral);
                    RBtnApptPres.ScreenTip = string.Empty;
                }
            }
            catch (Exception ae)
            {
                Log("ManageAppointment Error: " + ae.Message);
                Log(ae.StackTrace);
            }
        }

        /// <summary>
        /// Update the command bars with contact item updates
        /// </summary>
        internal void OnCommandBarsUpdate()
        {
            if (LogUtil.Verbose)
            {
                Log("OnCommandBarsUpdate");
            }
            Office.CommandBar bar = null;

            // Nothing is rebuilt without a selected contact, so SetSelectedItem has to have set
            // curExpItem first.
            if (curExpItem == null)
            {
                return ;
            }
            try
            {
                // Errors while looking up the explorer's 'Context Menu' bar are swallowed and
                // leave bar null, which is then logged as not found.
                try
                {
                    Outlook.Explorer exp = curExplorer;
                    if (exp != null)
                    {
                        Office.CommandBars bars = exp.CommandBars;
                        bar = bars["Context Menu"];
                        // The CommandBars collection goes to ReleaseObject as soon as the bar is
                        // read; the bar itself goes there only after AddContextMenu returns.
                        ReleaseObject(bars);
                    }
                }
                catch
                {
                }
                
                if (bar != null)
                {
                    AddContextMenu(bar);
                    ReleaseObject(bar);
                }
                else
                {
                    Log("No ContextMenu found");
                }
            }
            catch (Exception e)
            {
                Log("CommandBars Update Error: " + e.Message);
            }
        }

        /// <summary>
        /// Adds the Dial, Transfer and Conference entries of the selected contact to the context
        /// bar: DoCommandBarsUpdate builds them on the explorer's "Context Menu" bar (the one
        /// passed here) and LoadCM fills in the contact's numbers.
        /// </summary>
        internal void AddContextMenu(Office.CommandBar bar)
        {
            DoCommandBarsUpdate();
            LoadCM();
        }

        /// <summary>
        /// Find or add a control on given command bar
        /// Eventhandler can be null
        /// </summary>
        /// <param name="ctrl"></param>
        internal ADXCommandBarControl AddControl(object container, Type ctrlType, 
            string caption, string controlTag, int before, bool beginGroup, object eventHandler)
        {
            ADXCommandBarControl ctrl = null;
            ADXBaseControlCollection controls = null;
            string cName = null;
            // Three container kinds are accepted. For any other object, controls stays null and
            // the method returns null after logging. cName is only used in the log line.
            if (container is ADXCommandBar)
            {
                controls= (container as ADXCommandBar).Controls;
                cName = (container as ADXCommandBar).CommandBarName;
            }
            else if (container is ADXCommandBarPopup)
            {
                controls = (container as ADXCommandBarPopup).Controls;
                cName = (container as ADXCommandBarPopup).Caption;
            }
            else if (container is ADXCommandBarControlCollection)
            {
                controls = (container as ADXCommandBarControlCollection);
                cName = "Collection";
            }
            Log("AddControl " + caption +
                " with ControlTag = " + controlTag + " to " + cName);

            /// Check validity of container and controlTag
            if (controls == null)
            {
                return null;
            }
            if (controlTag == null)
            {
                return null;
            }
            try
            {
                // An existing control with this tag is never reused; it is removed and a fresh one
                // is added. Repeated calls therefore don't duplicate controls, and the new
                // caption, group and handler always apply.
                ctrl = controls.GetControlByControlTag(controlTag, false);
                if (ctrl != null)
                {
                    /// If we are recreating it, delete existing event handlers and command control
                    if (eventHandler != null)
                    {
                        // When a handler is given, the same delegate is first unsubscribed from
                        // the old control, chosen by ctrlType.Name. A popup or unlisted type
                        // removes nothing.
                        try
                        {
                            switch (ctrlType.Name)
                            {
                                case "ADXCommandBarButton":
                                    ctrl.AsButton.Click -= eventHandler as ADXClick_EventHandler;
                                    break;
                                case "ADXCommandBarComboBox":
                                    ctrl.AsComboBox.Change -= eventHandler as ADXChange_EventHandler;
                                    break;
                                case "ADXCommandBarDropDownList":
                                    ctrl.AsDropDownList.Change -= eventHandler as ADXChange_EventHandler;
                                    break;
                                case "ADXCommandBarEdit":
                                    ctrl.AsEdit.Change -= eventHandler as ADXChange_EventHandler;
                                    break;
                            }
                        }
                        catch (Exception re)
                        {
                            Log("AddControl:  Unable to remove existing event handler: " + re.Message);
                        }
                    }
                    controls.Remove(ctrl);
                    ctrl = null;
                }
                if (ctrl == null)
                {
                    ctrl = controls.Add(ctrlType, controlTag, 1, before, true);
                    if (ctrl == null)
                    {
                        Log("AddControl:  Unable to add control to collection");
                        return ctrl;
                    }
                } 
                
                ctrl.BeginGroup = beginGroup;
                ctrl.Caption = caption;

                // Buttons get a caption-only style and a Click handler; combo, drop-down and edit
                // controls get Change; a popup needs only its caption. Handlers are cast with as,
                // so a delegate of another type becomes null, and subscribing null has no effect.
                switch (ctrlType.Name)
                {
                    case "ADXCommandBarPopup":
                        break;
                    case "ADXCommandBarButton":
                        ctrl.AsButton.Style = ADXMsoButtonStyle.msoButtonCaption;
                        if (eventHandler != null)
                        {
                            ctrl.AsButton.Click += eventHandler as ADXClick_EventHandler;
                        }
                        break;
                    case "ADXCommandBarComboBox":
                        if (eventHandler != null)
                        {
                            ctrl.AsComboBox.Change += eventHandler as ADXChange_EventHandler;
                        }
                        break;
                    case "ADXCommandBarDropDownList":
                        if (eventHandler != null)
                        {
                            ctrl.AsDropDownList.Change += eventHandler as ADXChange_EventHandler;
                        }
                        break;
                    case "ADXCommandBarEdit":
                        if (eventHandler != null)
                        {
                            ctrl.AsEdit.Change += eventHandler as ADXChange_EventHandler;
                        }
                        break;
                }
            }
            catch (Exception e)
            {
                // A failure after the add still returns the control, which may be only partly
                // configured.
                Log("AddControl Error: " + e.Message);
                Log(e.StackTrace);
            }
            return ctrl;
        }

        /// <summary>
        /// Remove all items on given command bar
        /// </summary>
        /// <param name="bar"></param>
        internal void DeleteControls(Office.CommandBar bar)
        {            
            // Always takes item 1 (the collection is 1-based) and deletes it until Count reaches
            // zero. On any error the loop stops; otherwise the count would not shrink and the loop
            // would never end.
            while (bar.Controls.Count > 0)
            {
                try
                {
                    Office.CommandBarControl t = bar.Controls[1];
                    if (t != null)
                    {
                        /// Invisible will help insure it doesn't get a click after deletion
                        t.Visible = false;
                        if (t is Office.CommandBarPopup)
                        {
                            Office.CommandBarPopup p = t as Office.CommandBarPopup;
                            // Popups are emptied recursively before the popup itself is deleted.
                            DeleteControls(p.CommandBar);
                        }
                        t.Delete(false);
                        ReleaseObject(t);
                        t = null;
                    }
                }
                catch (Exception e)
                {
                    Log("DeleteControls Error: " + e.Message);
                    break;
                }
            }
        }

        /// <summary>
        /// Restore toolbars after changing
        /// </summary>
        /// <param name="bar"></param>
        /// <param name="restore"></param>
        private void ChangingBar(Office.CommandBar bar, bool restore)
        {            
            // Called in pairs: with false before changing a bar and with true after. The saved
            // state lives in oldIgnore and oldProtect, so a second false call before the matching
            // true overwrites it.
            if (restore)
            {
                // ignoreChanges goes back to its value from before the change rather than to
                // false, so an outer caller's setting survives.
                ignoreChanges = oldIgnore;
                if (oldProtect)
                {
                    bar.Protection = bar.Protection | Office.MsoBarProtection.msoBarNoCustomize;
                }
            }
            else
            {
                oldIgnore = ignoreChanges;
                ignoreChanges = true;
                oldProtect = ((bar.Protection & Office.MsoBarProtection.msoBarNoCustomize) != 0);
                if (oldProtect)
                {
                    // XOR clears msoBarNoCustomize because the bit is known to be set here. For
                    // example, NoCustomize|NoMove becomes NoMove, and the restore call ORs
                    // NoCustomize back in.
                    bar.Protection = bar.Protection ^ Office.MsoBarProtection.msoBarNoCustomize;
                }
            }
        }

        /// <summary>
        /// When a Shortcut Button is hit
        /// </summary>
        /// <param name="Ctrl"></param>
        /// <param name="CancelDefault"></param>
        private void btn_Click(Office.CommandBarButton Ctrl, ref bool CancelDefault)
        {
            // CancelDefault is set before the guard, so Office's built-in action is cancelled even
            // for clicks that are ignored.
            CancelDefault = true;
            // Only the first click after SetSelectedItem cleared ignoreClick is processed; later
            // clicks are counted and logged until the next SetSelectedItem call re-arms the guard.
            if (ignoreClick)
            {
                ignoreCount++;
                Log("Ignore Click " + ignoreCount.ToString() + " on " + Ctrl.Caption);
                return;
            }
            ignoreClick = true;
            // The button's Tag text is what ProcessClick acts on.
            string ct = Ctrl.Tag;

            ProcessClick(ct);
        }
	}	
}
