/*
 * Handles Outlook window and lifecycle events for a telephony and presence add-in. Each method
 * keeps the command bar buttons, ribbon controls and context menus in step with the item being
 * shown. When an inspector is activated, a contact item enables dialing controls according to what
 * m_client allows. An appointment item gets a PresenceScheduleItem, found in the per-inspector
 * m_apptXref cache, found on the server by EntryID, or created from the configured defaults. When
 * an inspector is closed, that item is linked to the saved appointment and sent to the server, and
 * the cache entry is dropped. Startup sets the host version flags that DumpMenus,
 * CommandBarsUpdate and InitHandler use to choose between legacy command bars and the ribbon, and
 * InitHandler builds m_client and its connection monitor thread.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;

using System.Windows.Forms;
using System.Threading;

using Outlook = Microsoft.Office.Interop.Outlook;

using AddinExpress.MSO;
using PresenceCommon;

namespace CygnusAddIn
{
    /// <summary>
    ///   Add-in Express Outlook Addin Module
    /// </summary>
    public partial class AddinModule : ADXAddinModule
    {
        /// <summary>
        /// Runs on each inspector activation. It updates curInspector, curInspItem, currentAppt and
        /// curScheduleItem, the m_apptXref cache and the enabled, visible and caption state of the
        /// dial and presence controls. Any exception is logged and swallowed, so a failure leaves
        /// the controls as they were set up to that point.
        /// </summary>
        private void adxOutlookEvents_InspectorActivate(object sender, object inspector, string folderName)
        {
            // Set to true only for contact and appointment items. It later decides whether the
            // inspector's Standard command bar is checked, or whether the item object is released.
            bool handledItem = false;
            try
            {
                Outlook.Inspector ins = inspector as Outlook.Inspector;
                // A non-inspector argument or a disabled CTI setting returns before any control is
                // touched.
                if ((ins == null) || !mySettings.CtiEnabled)
                    return; 

                // curInspector is replaced only when one is already held and differs from the
                // activated window. When it is null or the same window, the activation is just
                // logged.
                if (curInspector != null && !curInspector.Equals(ins))
                {
                    Log("Switching curInspector from " + curInspector.Caption + " to " + ins.Caption);
                    curInspector = ins;
                }
                else
                {
                    Log("InspectorActivate " + ins.Caption);
                }

                object curItem = ins.CurrentItem;
                // Cleared on every activation so that a non-contact item does not keep the
                // previous window's contact.
                curInspItem = null;

                if (curItem is Outlook.ContactItem)
                {
                    handledItem = true;

                    curInspItem = (Outlook.ContactItem)curItem;

                    Log("Inspector Selected item = " + curInspItem.FullNameAndCompany);

                    // The dial button is always shown for contacts, but it can only be clicked
                    // while IsOnline is true.
                    adxBtnInspectorDial.Visible = true;

                    adxBtnInspectorDial.Enabled = this.IsOnline;

                    LoadInspectorRibbon(curInspItem);

                    // With no client yet, transfer, conference and drop cannot be offered, so they
                    // are disabled rather than read from a missing object.
                    if (m_client == null)
                    {
                        adxBtnInspectorTransfer.Enabled = false;
                        adxBtnInspectorConf.Enabled = false;
                        adxRBContactDrop.Enabled = false;
                    }
                    else
                    {
                        adxBtnInspectorTransfer.Enabled = m_client.CanTransfer;
                        adxBtnInspectorConf.Enabled = m_client.CanConference;
                        adxRBContactDrop.Enabled = m_client.CanDrop;
                    }

                    // Transfer and conference are shown only when m_v2 is set, whatever their
                    // enabled state.
                    adxBtnInspectorTransfer.Visible = m_v2;

                    adxBtnInspectorConf.Visible = m_v2;
                    // Copies the command bar buttons' visible and enabled state onto the ribbon
                    // contact menu controls, so that both surfaces offer the same actions.
                    adxRMContactDial.Visible = adxBtnInspectorDial.Visible;
                    adxRMContactConf.Visible = adxBtnInspectorConf.Visible;
                    adxRMContactTransfer.Visible = adxBtnInspectorTransfer.Visible;

                    adxRMContactDial.Enabled = adxBtnInspectorDial.Enabled;
                    adxRMContactConf.Enabled = adxBtnInspectorConf.Enabled;
                    adxRMContactTransfer.Enabled = adxBtnInspectorTransfer.Enabled;
                }
                else
                {
                    // Any non-contact item turns off the contact call buttons, so they cannot act
                    // on an item with no phone number.
                    adxBtnInspectorDial.Enabled = false;
                    adxBtnInspectorConf.Enabled = false;
                    adxBtnInspectorTransfer.Enabled = false;

                    if (curItem is Outlook.AppointmentItem)
                    {
                        handledItem = true;
                        adxRTPresence.Visible = true;
                        // Presence controls are usable only when the client reports presence as
                        // available. Otherwise the else branch below resets them to the Unknown
                        // state.
                        if (m_client.PresenceAvailable)
                        {
                            Log("InspectorActivate: " + Convert.ToString(inspector.GetHashCode(), 16));
                            Log("MyInspector Caption = " + ins.Caption);

                            btnPresenceState.Enabled = true;
                            btnSetPresence.Enabled = true;

                            // Rebuilds ilPresence from the client's icon list each time. The
                            // button Image values below are indexes into this list, cast from
                            // PresenceStates.
                            System.Windows.Forms.ImageList icos = m_client.PresenceIcons;
                            ilPresence.Images.Clear();
                            for (int i = 0; i < icos.Images.Count; i++)
                            {
                                ilPresence.Images.Add(icos.Images[i]);
                            }

                            // see if there is a schedule item
                            // Get the subject of the current item if appt
                            currentAppt = curItem as Outlook.AppointmentItem;
                            // An empty EntryID marks an appointment that has not been saved yet,
                            // which changes both the lookup below and whether profile text may be
                            // written into it.
                            string curId = currentAppt.EntryID;
                            curScheduleItem = null;
                            btnPresenceState.TooltipText = string.Empty;

                            // Lookup order: first the schedule item already cached for this
                            // inspector window, then a server lookup by EntryID. An unsaved
                            // appointment gets no lookup and falls through to creating a new item.
                            if (m_apptXref.ContainsKey(inspector))
                            {
                                curScheduleItem = m_apptXref[inspector] as PresenceScheduleItem;
                                Log("InspectorActivate:  Set current schedule item from cache");
                            }
                            else if (!string.IsNullOrEmpty(curId))    // got an item ID
                            {
                                // Always true here, since curScheduleItem was cleared just above.
                                if (curScheduleItem == null)
                                {
                                    curScheduleItem = m_client.FindScheduledItem(curId);
                                    Log(String.Format("InspectorActivate: Set current schedule from server to {0}", curScheduleItem));
                                }
                            }
                            else
                            {
                                Log("InspectorActivate:  Current appointment has no ID");
                                curScheduleItem = null;
                            }
                            // No cached or server item exists, so the button shows Unknown until
                            // the defaults below choose a state.
                            if (curScheduleItem == null)
                            {
                                Log("InspectorActivate:  No schedule item for appointment " +
                                    currentAppt.Subject);
                                btnPresenceState.Image = (int)PresenceStates.Unknown;
                                btnPresenceState.Caption = m_client.GetPresenceStateString(PresenceStates.Unknown);

                                // create new item
                                curScheduleItem = new PresenceScheduleItem();
                                Log("InspectorActivate:  Add empty schedule item for inspector");
                                // add to cache
                                m_apptXref.Add(inspector, curScheduleItem);

                                PresenceStates curPresence = PresenceStates.Unknown;
                                // The parsed default state is used only in the "default state
                                // only" branch, and only when it is not Unknown.
                                PresenceStates.TryParse(mySettings.DefaultPresence, out curPresence);

                                // When ApplyPresenceDefault is off, the new item keeps its initial
                                // status and the button stays Unknown.
                                if (mySettings.ApplyPresenceDefault)
                                {
                                    if (mySettings.UseProfile)
                                    {
                                        if (!string.IsNullOrEmpty(mySettings.DefaultProfile))
                                        {
                                            // Profiles are matched to DefaultProfile by UniqueID,
                                            // ignoring case, and the first match wins because of
                                            // the break. For example, a DefaultProfile of "away1"
                                            // matches a profile whose UniqueID is "AWAY1".
                                            List<PresenceProfile> profList = m_client.GetPresenceProfiles();

                                            foreach (PresenceProfile p in profList)
                                            {
                                                if (string.Compare(mySettings.DefaultProfile, p.UniqueID, true) == 0)
                                                {
                                                    curScheduleItem.Status = p.State;

                                                    // only set appointment info on a new appointment
                                                    if ((string.IsNullOrEmpty(curId)) && string.IsNullOrEmpty(currentAppt.Subject))
                                                    {
                                                        if (!string.IsNullOrEmpty(p.Subject))
                                                            currentAppt.Subject = p.Subject;
                                                        if (!string.IsNullOrEmpty(p.Location))
                                                            currentAppt.Location = p.Location;
                                                        if (!string.IsNullOrEmpty(p.Remarks))
                                                            currentAppt.Body = p.Remarks;
                                                    }

                                                    // Forwarding is copied into a fresh NameAndNumber.
                                                    // Only the non-empty parts of the profile's contact
                                                    // method are filled in.
                                                    if (p.Forwarding != null)
                                                    {
                                                        curScheduleItem.ForwardMode = p.Forwarding.ForwardMode;

                                                        if (p.Forwarding.ContactMethod != null)
                                                        {
                                                            curScheduleItem.ContactMethod = new NameAndNumber();
                                                            if (!string.IsNullOrEmpty(p.Forwarding.ContactMethod.Number))
                                                            {
                                                                curScheduleItem.ContactMethod.Number = p.Forwarding.ContactMethod.Number;
                                                            }

                                                            if (!string.IsNullOrEmpty(p.Forwarding.ContactMethod.Name))
                                                            {
                                                                curScheduleItem.ContactMethod.Name = p.Forwarding.ContactMethod.Name;
                                                            }

                                                        }
                                                    }
                                                    break;
                                                }
                                            }


                                        }

                                    }
                                    else  // default state only
                                    {
                                        if (curPresence != PresenceStates.Unknown)
                                        {
                                            curScheduleItem.Status = curPresence;
                                        }
                                    }

                                    // After defaults are applied, the button shows the chosen
                                    // state. If no profile matched and no default state was set,
                                    // the status stays at its initial value.
                                    if (curScheduleItem.Status != PresenceStates.Unknown)
                                    {
                                        btnPresenceState.Image = (int)curScheduleItem.Status;
                                        btnPresenceState.Caption = m_client.GetPresenceStateString(curScheduleItem.Status);
                                    }
                                }
                            }
                            else
                            {
                                // An existing item drives the button directly from its stored
                                // Status and forwarding settings.
                                Log("InspectorActivate:  Found presence item for appointment: " + curScheduleItem.Title);
                                // set presence front button accordingly
                                btnPresenceState.Image = (int)curScheduleItem.Status;
                                btnPresenceState.Caption = m_client.GetPresenceStateString(curScheduleItem.Status);
                                if (curScheduleItem.ForwardMode == PresenceForwardMode.Forward)
                                {
                                    if (curScheduleItem.ContactMethod != null)
                                    {
                                        if (!string.IsNullOrEmpty(curScheduleItem.ContactMethod.Number))
                                        {
                                            // The tooltip shows the full contact method when its
                                            // name is present and differs from the number.
                                            // Otherwise it shows just the number. For example,
                                            // Name "Desk" with Number "1234" uses
                                            // ContactMethod.ToString(), while Name "1234" with
                                            // Number "1234" shows only "1234".
                                            if (!string.IsNullOrEmpty(curScheduleItem.ContactMethod.Name) &&
                                                (!curScheduleItem.ContactMethod.Name.Equals(curScheduleItem.ContactMethod.Number)))
                                            {
                                                btnPresenceState.TooltipText = Constants.Strings.Format(
                                                    Constants.Strings.GetString("PresenceFwdTo"),
                                                    curScheduleItem.ContactMethod.ToString());
                                            }
                                            else
                                            {
                                                btnPresenceState.TooltipText = Constants.Strings.Format(
                                                    Constants.Strings.GetString("PresenceFwdTo"),
                                                    curScheduleItem.ContactMethod.Number);
                                            }
                                        }
                                    }
                                }
                                else if (curScheduleItem.ForwardMode == PresenceForwardMode.DoNotDisturb)
                                {
                                    btnPresenceState.TooltipText = Constants.Strings.GetString("DoNotDisturb");
                                }
                                // add to cache
                                if (m_apptXref.ContainsKey(inspector))
                                {
                                    m_apptXref[inspector] = curScheduleItem;
                                }
                                else
                                {
                                    m_apptXref.Add(inspector, curScheduleItem);
                                    Log("InspectorActivate:  Add inspector cross ref.  Count = " + m_apptXref.Count.ToString());
                                }
                            }
                            btnSetPresence.Enabled = true;
                            Log("InspectorActivate:  Enable Set Presence");
                        }
                        else
                        {
                            Log("InspectorActivate:  Disable Set Presence");
                            btnPresenceState.Enabled = false;
                            btnSetPresence.Enabled = false;
                            btnPresenceState.Image = (int)PresenceStates.Unknown;
                            btnPresenceState.Caption = m_client.GetPresenceStateString(PresenceStates.Unknown);
                            btnPresenceState.TooltipText = string.Empty;
                        }
                        // Item events follow only one item at a time: any earlier connection is
                        // removed before the current appointment is connected.
                        if (itemEvents != null)
                        {
                            if (itemEvents.IsConnected)
                            {
                                itemEvents.RemoveConnection();
                            }
                            itemEvents.ConnectItem(curItem);
                        }

                        // Copies the command bar presence state onto the ribbon buttons and then
                        // onto the btnUc buttons. This order matters, because each copy reads the
                        // one made just before it.
                        RBtnPresenceState.Image = btnPresenceState.Image;
                        RBtnPresenceState.Caption = btnPresenceState.Caption;
                        RBtnPresenceState.ScreenTip = btnPresenceState.TooltipText;
                        RBtnPresenceState.Enabled = btnPresenceState.Enabled;

                        RBtnSetPresence.Enabled = btnSetPresence.Enabled;

                        btnUcPresSet.Enabled = RBtnSetPresence.Enabled;
                        btnUcCurPres.Enabled = RBtnSetPresence.Enabled;

                        btnUcCurPres.Image = RBtnPresenceState.Image;
                        btnUcCurPres.Caption = RBtnPresenceState.Caption;
                        btnUcCurPres.ScreenTip = RBtnPresenceState.ScreenTip;
                    }
                    else
                    {
                        Log("InspectorActivate:  Ignore item");
                    } 
                }


                // Transfer and conference visibility is set again for every item type, because the
                // non-contact branch does not set it.
                adxBtnInspectorConf.Visible = m_v2;
                adxBtnInspectorTransfer.Visible = m_v2;

                // For handled items the inspector's Standard command bar must be attached and must
                // hold the dial buttons. Unhandled items are released instead.
                if (handledItem)
                {
                    if (!adxOlInspectorStandard.IsConnected)
                    {
                        Log("Inspector Standard Command Bar is not connected");
                        // CommandBarsObj is pointed at this inspector's bars only while
                        // FindCommandBarObj searches them, and is reset to null afterwards.
                        this.CommandBarsObj = ins.CommandBars;
                        object csbObj;
                        csbObj = this.FindCommandBarObj("Standard");
                        if (csbObj != null)
                        {
                            adxOlInspectorStandard.CommandBarObj = csbObj;
                            if (adxOlInspectorStandard.IsConnected)
                                Log("Inspector Standard Command Bar now connected");
                            else
                                Log("Unable to connect Inspector Standard Command Bar");
                        }
                        else
                        {
                            Log("Unable to locate Inspector Standard Command Bar");
                        }

                        Log("Ensure Inspector Main Dial is present");
                        // When the dial button is missing, the bar's protection is removed first
                        // so that dial, transfer and conference can be added back together.
                        if (!adxOlInspectorStandard.Controls.Contains(adxBtnInspectorDial))
                        {
                            Log("InspectorActivate:  Adding dial button back to standard command bar");
                            adxOlInspectorStandard.Protection = ADXMsoBarProtection.adxMsoBarNoProtection;
                            adxOlInspectorStandard.Controls.Add(adxBtnInspectorDial);

                            adxOlInspectorStandard.Controls.Add(adxBtnInspectorTransfer);

                            adxOlInspectorStandard.Controls.Add(adxBtnInspectorConf);
                        }
                        else
                        {
                            Log("InspectorActivate:  Dial button present on command bar");
                        }
                        this.CommandBarsObj = null;
                    }
                }
                else
                {
                    // Items that are neither contacts nor appointments are not kept, so their
                    // object is passed to ReleaseObject.
                    if (curItem != null)
                        ReleaseObject(curItem);
                }
            }
            catch (Exception ex)
            {
                Log("InspectorActivate Error: " + ex.Message);
            }
        }

        /// <summary>
        /// Finishes an inspector's lifetime. If it shows the current appointment, this saves the
        /// schedule item to the server, drops the item events and clears currentAppt and
        /// curScheduleItem. The cache entry and curInspector are removed whatever the window
        /// showed.
        /// </summary>
        private void adxOutlookEvents_InspectorClose(object sender, object inspector, string folderName)
        {
            // The appointment's presence state and item events belong to its own window alone.
            bool apptWindow = currentAppt == null || currentAppt.Equals((inspector as Outlook.Inspector)?.CurrentItem);
            try
            {
                if (itemEvents != null && apptWindow)
                    if (itemEvents.IsConnected)
                        itemEvents.RemoveConnection();

                // if matches current inspector remove
                if (curInspector != null)
                {
                    if (curInspector.Equals(inspector))
                    {
                        Log("InspectorClose:  clear current inspector");
                        curInspector = null;
                    }
                }

                Outlook.Inspector ins = inspector as Outlook.Inspector;
                Log(
                    String.Format("InspectorClose: {0}/{1}",
                    ins.Caption,
                    Convert.ToString(inspector.GetHashCode(), 16)));

                if (currentAppt != null && apptWindow)
                {
                    Log("InspectorClose:  Current Appointment = " + currentAppt.Subject);
                    // An appointment that was never saved has no EntryID to link, so nothing is
                    // sent to the server.
                    if (!string.IsNullOrEmpty(currentAppt.EntryID))
                    {
                        // Sent only when a schedule item exists, is not yet linked (empty
                        // ForeignID) and has a known status. An item already linked, or one still
                        // Unknown, is not sent again from here.
                        if ((curScheduleItem != null) &&
                            string.IsNullOrEmpty(curScheduleItem.ForeignID) &&
                            (curScheduleItem.Status != PresenceStates.Unknown))
                        {
                            // save the appointment info with the schedule
                            Log(String.Format("InspectorClose Saved Appointment {0}",
                                currentAppt.EntryID));

                            // The EntryID becomes the ForeignID, which links the server item to
                            // the appointment. Start, End, Subject and Location are copied as the
                            // item's times, title and place.
                            curScheduleItem.ForeignID = currentAppt.EntryID;
                            curScheduleItem.StartTime = currentAppt.Start;
                            curScheduleItem.ReturnTime = currentAppt.End;
                            curScheduleItem.Title = currentAppt.Subject;
                            // The appointment body is copied as the note unless IgnoreRemarks is
                            // set.
                            if (!mySettings.IgnoreRemarks)
                            {
                                curScheduleItem.Note = currentAppt.Body;
                                Log("InspectorClose: Update Note to " + curScheduleItem.Note);
                            }
                            curScheduleItem.Location = currentAppt.Location;

                            // persist to server
                            m_client.UpdateScheduledItem(curScheduleItem);
                        }
                        else
                        {
                            Log("InspectorClose:  no presence item for appointment");
                        }
                    }
                    else
                    {
                        Log("InspectorClose:  no EntryID for appointment");
                    }
                }
                else
                {
                    Log("InspectorClose:  no appointment");
                }

                // Remove cross ref for what we know
                if (m_apptXref.ContainsKey(inspector))
                {
                    Log("InspectorClose:  Remove schedule item for inspector " +
                        Convert.ToString(inspector.GetHashCode(), 16));
                    m_apptXref.Remove(inspector);
                    Log("InspectorClose:  Remaining cross ref count = " + m_apptXref.Count.ToString());
                }

            }
            catch (Exception ex)
            {
                Log("AddInModule.InspectorClose Error: " + ex.Message);
            }
            // Runs outside the try block, so the appointment state is cleared even when saving or
            // logging failed. This is limited to the appointment's own window.
            if (apptWindow)
            {
                currentAppt = null;
                curScheduleItem = null;
            }
        }

        // Events signal other changes occurred and its not a good idea to save much overall state here
        private void adxOutlookEvents_CommandBarsUpdate(object sender, EventArgs e)
        {
            try
            {
                // Only acts when m_is2007 is false, that is, on hosts whose major version is 11 or
                // lower or could not be read. Newer hosts skip both calls.
                if (!m_is2007)
                {
                    SetSelectedItem();
                    OnCommandBarsUpdate();
                }
            }
            catch (Exception ex)
            {
                Log("CommandBarUpdate Error: " + ex.Message);
                Log(ex.StackTrace);
            }
        }

        /// <summary>
        /// Calls UninitHandler(true) and then forces a garbage collection, so that objects no
        /// longer referenced, including COM wrappers, are collected before Outlook exits. Errors
        /// are logged only.
        /// </summary>
        private void adxOutlookEvents_Quit(object sender, EventArgs e)
        {
            try
            {
                Log("Outlook Quit called");
                UninitHandler(true);
                System.GC.Collect();
            }
            catch (Exception ex)
            {
                Log("Outlook Shutdown error: " + ex.Message);
            }
        }

        private void adxOutlookEvents_Startup(object sender, EventArgs e)
        {
            // Reads the major version from HostVersion. For example, "14.0.0" gives 14, so
            // m_is2007 (over 11) and m_is2010 (14 or more) are both true, while "12.0" gives only
            // m_is2007. A non-numeric major clears both flags. A string with no dot, or starting
            // with one, leaves them unchanged.
            string ver = HostVersion;
            int p = ver.IndexOf('.');
            if (p > 0)
            {
                ver = ver.Substring(0, p);
                int v = 9;
                if (int.TryParse(ver, out v))
                {
                    m_is2007 = (v > 11);
                    m_is2010 = (v >= 14);
                }
                else
                {
                    m_is2007 = false;
                    m_is2010 = false;
                }
            }

            // manage Outlook backward compatibility
            if (!m_is2007)
            {
                adxCMNec.Visible = false;
                adxCMNec.OlExplorerItemTypes = default(ADXOlExplorerItemTypes);
            }
            // On 2010 and later, every legacy command bar control is hidden, and the Tools menu
            // and Standard bar entries are removed. The ribbon is used instead.
            if (m_is2010)
            {
                Log("Outlook is >= 2010");
                adxBtnMainConf.Visible = false;
                adxBtnMainTransfer.Visible = false;
                adxBtnMainDial.Visible = false;
                adxBtnMainNec.Visible = false;
                adxCmdBarCygnus.Visible = false;
                adxCmdBarTools.Visible = false;
                adxBtnConfig.Visible = false;
                adxOlExplorerStandard.Visible = false;
                adxOlExplorerStandard.Controls.Remove(adxBtnMainNec);
                adxCmdBarTools.Controls.Remove(adxCmdBarCygnus);
                adxCmdBarTools.Controls.Remove(adxBtnConfig);
                adxBtnConfig.Enabled = false;
                return;
            }
            else
            {
                Log("Outlook is < 2010");
            }
        }

        /// <summary>
        ///   Debug code that dumps ALL Tools menus to output
        /// </summary>
        internal bool DumpMenus()
        {
            bool result = false;
            try
            {
                if (m_is2010)
                    return true;

                // Protection is removed before the Tools controls are enumerated and added to.
                adxCmdBarTools.Protection = ADXMsoBarProtection.adxMsoBarNoProtection;
                // loop thru controls on Tools
                for (int i = 0; i < adxCmdBarTools.Controls.Count; i++)
                {
                    Log("Outlook Tools " + adxCmdBarTools.Controls[i].Caption + " with Tag " + adxCmdBarTools.Controls[i].ControlTag);
                }

                // if Japanese, add CALTETIX Menu with Screen pop to Tools
                if (m_isJapan)
                {
                    Log("Ensure Menu CALTETIX Desktop Present");
                    // The popup is built from adxCmdBarCygnus's caption and tag at position 0. The
                    // button is then added inside that popup object.
                    ADXCommandBarControl popCALTETIX = this.AddControl(
                        adxCmdBarTools,
                        typeof(ADXCommandBarPopup),
                        adxCmdBarCygnus.Caption,
                        adxCmdBarCygnus.ControlTag,
                        0,            // position     
                        false,
                        null // click event
                        );

                    Log("Ensure Menu Screen Pop Present");
                    // Add Lookup Menu 
                    if (AddControl(
                        popCALTETIX,
                        typeof(ADXCommandBarButton),
                        adxBtnPops.Caption,
                        adxBtnPops.ControlTag,
                        0,            // position     
                        false,
                        new ADXClick_EventHandler(adxBtnPops_Click)
                        ) != null)
                    {
                        result = true;
                    }
                }
                else if (!m_is2010)
                {
                    Log("Ensure Menu CALTETIX Configure Present");
                    // Add Config Menu 
                    if (AddControl(
                        adxCmdBarTools,
                        typeof(ADXCommandBarButton),
                        adxBtnConfig.Caption,
                        adxBtnConfig.ControlTag,
                        0,            // position     
                        false,
                        new ADXClick_EventHandler(adxBtnPops_Click)
                        ) != null)
                    {
                        result = true;
                    }
                }

                // The Explorer Standard bar is attached and filled with the dial buttons only for
                // non-Japanese setups. The bar search needs a current explorer, but the dial
                // button check runs even when there is none.
                if (!adxOlExplorerStandard.IsConnected && !m_isJapan)
                {
                    Log("Explorer Standard Command Bar is not connected");
                    if (curExplorer != null)
                    {
                        this.CommandBarsObj = curExplorer.CommandBars;
                        object csbObj;
                        csbObj = this.FindCommandBarObj("Standard");
                        if (csbObj != null)
                        {
                            adxOlExplorerStandard.CommandBarObj = csbObj;
                            if (adxOlExplorerStandard.IsConnected)
                                Log("Explorer Standard Command Bar now connected");
                            else
                                Log("Unable to connect Explorer Standard Command Bar");
                        }
                        else
                        {
                            Log("Unable to locate Explorer Standard Command Bar");
                        }
                    }

                    Log("Ensure Explorer Main Dial is present");

                    if (!adxOlExplorerStandard.Controls.Contains(adxBtnMainDial))
                    {
                        Log("ExplorerActivate:  Add dial button to command bar");
                        adxOlExplorerStandard.Protection = ADXMsoBarProtection.adxMsoBarNoProtection;
                        adxOlExplorerStandard.Controls.Add(adxBtnMainDial);
                        adxOlExplorerStandard.Controls.Add(adxBtnMainConf);
                        adxOlExplorerStandard.Controls.Add(adxBtnMainTransfer);
                    }
                    else
                    {
                        Log("ExplorerActivate:  Dial button present on command bar");
                    }
                    // CommandBarsObj is cleared again so that later lookups do not search this
                    // explorer's bars.
                    this.CommandBarsObj = null;
                }
            }
            catch (Exception ex)
            {
                Log("Dump Tools menu error: " + ex.Message);
            }
            return result;
        }

        /// <summary>
        ///   Initialize addin added handlers and other objects.
        /// </summary>
        internal void InitHandler()
        {
            try
            {
                m_appName = Constants.Strings.GetString("AppName_US");
                m_isJapan = false;

                // PhoneType prefixes choose the caption set. "AJ" is tested before "B", and the
                // "AJ" branch alone sets m_isJapan, which later selects the Japanese menu layout
                // in DumpMenus.
                if (m_settings.PhoneType.StartsWith("AJ"))  // Japanese System
                {
                    this.adxCmdBarCygnus.Caption = Constants.Strings.GetString("ToolbarTitle_JP");
                    this.m_appName = Constants.Strings.GetString("AppName_JP");
                    m_isJapan = true;
                }
                else if (m_settings.PhoneType.StartsWith("B")) // 'B' series UK
                {
                    adxCmdBarCygnus.Caption = Constants.Strings.GetString("ToolbarTitle_B");
                    m_appName = Constants.Strings.GetString("AppName_B");
                }
                else
                {
                    adxCmdBarCygnus.Caption = Constants.Strings.GetString("ToolbarTitle_US");
                }

                // Each tooltip fills the chosen m_appName into a localized format string. The Main
                // buttons then copy the same text as the Inspector ones.
                adxBtnInspectorDial.TooltipText = Constants.Strings.Format(Constants.Strings.GetString("InspectorDial"), m_appName);
                adxBtnInspectorConf.TooltipText = Constants.Strings.Format(Constants.Strings.GetString("InspectorConf"), m_appName);
                adxBtnInspectorTransfer.TooltipText = Constants.Strings.Format(Constants.Strings.GetString("InspectorTransfer"), m_appName);

                adxBtnMainDial.TooltipText = adxBtnInspectorDial.TooltipText;
                adxBtnMainConf.TooltipText = adxBtnInspectorConf.TooltipText;
                adxBtnMainTransfer.TooltipText = adxBtnInspectorTransfer.TooltipText;

                adxBtnPops.Caption = Constants.Strings.GetString("Screen Pop");
                adxBtnConfig.Caption = Constants.Strings.Format(Constants.Strings.GetString("PopPrefsTitle"), m_appName);

                // Uses the SL1100 caption for CurrentPbx values ordered at or above SL1100 in the
                // PbxType enum.
                if (CurrentPbx >= RPApi.PbxType.SL1100)
                {
                    adxRGNec.Caption = Constants.Strings.GetString("ToolbarTitle_SL1100");
                }

                // disable custom Tools menus for newer Outlooks
                adxBtnConfig.Visible = (!m_isJapan && !m_is2010);
                adxCmdBarCygnus.Visible = m_isJapan;

                // A 20 by 20 borderless form with zero opacity, kept out of the taskbar. It is
                // invisible while open, and its LostFocus event is handled by popForm_LostFocus.
                popForm = new Form();
                popForm.Width = 20;
                popForm.Height = 20;
                popForm.FormBorderStyle = FormBorderStyle.None;
                popForm.ShowInTaskbar = false;
                popForm.Opacity = 0;
                popForm.LostFocus += new EventHandler(popForm_LostFocus);

                // handle search events
                m_client = new AddInClient();
                m_client.CommonAppData = commonData;
                m_client.ProgramFolder = appPath;
                m_client.AllowActivity = this.AllowActivity;
                m_client.AllowHighlight = this.AllowHighlight;
                m_client.AddinOnly = this.AddinOnly;
                m_client.CommandUpdate += new EnableCommandsEvent(EnableButtons);
                m_client.PresenceReady += new PresenceVoidEvent(PresenceReady);

                LoadSettings();

                // if more than 'just presence'
                if (m_popEnabled)
                {
                    // The mapper is built only when m_popEnabled is set. It uses ContactFolder
                    // when one is configured, is initialized, and becomes the client's CurrentCrm.
                    m_mapper = new OutlookMapper(this.OutlookApp, this);
                    if (!string.IsNullOrEmpty(mySettings.ContactFolder))
                        m_mapper.ContactFolder = mySettings.ContactFolder;
                    m_mapper.Initialize();
                    m_client.CurrentCrm = m_mapper;
                }

                m_client.CygnusSettings = m_settings;
                m_client.UseSoap = UseSoap;
                m_client.AllowPresence = m_allowPresence;

                // The connection monitor runs on a named background thread, so it does not keep
                // the process alive when Outlook exits.
                if (m_connectEnabled)
                {
                    connThread = new Thread(new ThreadStart(ConnectMonitor));

                    connThread.Name = "CTI Connection Monitor";
                    connThread.IsBackground = true;

                    connThread.Start();
                    Log("ConnectMonitor Thread Started");
                }

                // make transparent so add-in watermarking works
                for (int i = 0; i < imageList1.Images.Count; i++)
                {
                    Bitmap curBmp = new Bitmap(imageList1.Images[i]);
                    curBmp.MakeTransparent(System.Drawing.Color.Magenta);
                    imageList1.Images[i] = curBmp;
                }
            }
            catch (Exception ex)
            {
                Log("InitHandler Error: " + ex);
            }
        }
    }
}
