/*
 * Connects Outlook context menus, ribbon menus and inspector ribbons to the telephony client held
 * in m_client, which dials, transfers (supervised or blind), conferences or adds to speed dial.
 * Each menu slot carries a tag made of an action prefix and a phone number. ProcessClick and
 * DoClick take the number as the text after the first colon and choose the action by prefix, with
 * dial as the fallback. DoCommandBarsUpdate builds the popups into the explorer's "Context Menu"
 * command bar. LoadCM and LoadInspectorRibbon gather a contact's non-empty numbers in a fixed
 * order, write them into those slots and hide the unused ones. ReleaseObject frees the COM
 * references these methods obtain.
 */
using System;
using System.Collections.Specialized;
using System.Text;
using System.ComponentModel;
using Office = Microsoft.Office.Core;
using AddinExpress.MSO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Threading;

using Outlook = Microsoft.Office.Interop.Outlook;
using TorvoTix.Directory;
using TorvoTix.UdpEvent;
using Constants;

namespace CygnusAddIn
{
  public partial class AddinModule : ADXAddinModule
  {
    #region Ribbon support
    /// <summary>
    /// Handles a click identified only by its tag string. A null or empty tag does nothing.
    /// Prefixes are tested in the order transfer, conference, blind, and any other tag is dialled.
    /// For example, the tag "abc: 555 0100" gives pos 3 and the number "555 0100". With no colon,
    /// or a colon at index 0, the whole trimmed tag is used as the number.
    /// </summary>
    internal void ProcessClick(string tag)
    {
      if (!String.IsNullOrEmpty(tag))
      {
        Log("Click Event for " + tag);

        string number = tag.Trim();
        int pos = number.IndexOf(":");
        if (pos > 0) number = number.Substring(pos + 1).Trim();

        // The braceless nesting works because each else binds to the nearest if. Each "Cannot" log
        // therefore pairs with its capability check, and the next else continues the prefix chain.
        // Prefixes are matched against the untrimmed tag, so leading spaces in a tag send it to
        // the dial branch.
        if (tag.StartsWith(TRANSFER_PREFIX))
          if (CanTransfer)
          {
            Log("AddIn Button click transfer " + number);
            m_client.InitiateTransfer(number, false);
          }
          else
            Log("btn_Click Cannot Transfer " + number);
        else
          if (tag.StartsWith(CONF_PREFIX))
            if (CanConference)
            {
              Log("AddIn Button click conference " + number);
              m_client.InitiateConference(number);
            }
            else
              Log("btn_Click Cannot Conference " + number);
          else
            if (tag.StartsWith(BLIND_PREFIX))
              if (CanTransfer)
              {
                Log("AddIn Button click blind transfer to " + number);
                m_client.BlindTransfer(number);
              }
              else
                Log("btn_Click Cannot Blind Transfer " + number);
            else
                if (CanDial)
                {
                  Log("AddIn Button click dial " + number);
                  m_client.Dial(number);
                }
                else
                  Log("btn_Click Cannot Dial " + number);
      }
    }

    /// <summary>
    /// Office command bar click handler. It leaves CancelDefault unchanged and passes the control
    /// on as the sender, so the same logic also serves the ADX button registered in
    /// DoCommandBarsUpdate.
    /// </summary>
    private void btnSpeed_Click(Microsoft.Office.Core.CommandBarButton Ctrl, ref bool CancelDefault)
    {
      Log("btnSpeed_Click");
      DoSpeedClick(Ctrl);
    }

    /// <summary>
    /// Copies the selected contact (curExpItem) into a new ContactItem and hands it to
    /// m_client.AddToSpeedDial. If either the contact or the client is null, it only logs. Any
    /// exception is caught and only its message is logged, so a failed read of an Outlook property
    /// ends the whole operation silently.
    /// </summary>
    private void DoSpeedClick(object sender)
    {
      try
      {
        if (curExpItem != null && m_client != null)
        {
          ContactItem item = new ContactItem();

          bool bname = false;
          if (!String.IsNullOrEmpty(curExpItem.FirstName))
          {
            item.Name.First = curExpItem.FirstName;
            bname = true;
          }
          if (!String.IsNullOrEmpty(curExpItem.LastName))
          {
            item.Name.Last = curExpItem.LastName;
            bname = true;
          }
          // FileAs becomes the last name only when both the first name and the last name are
          // empty.
          if (!bname && !String.IsNullOrEmpty(curExpItem.FileAs))
            item.Name.Last = curExpItem.FileAs;

          // Outlook's EntryID identifies the contact, so the speed dial entry can be traced back
          // to the Outlook item.
          item.UniqueID = curExpItem.EntryID;

          if (!String.IsNullOrEmpty(curExpItem.PrimaryTelephoneNumber))
            item.Number = curExpItem.PrimaryTelephoneNumber;

          // Holds the localized label for whichever alternate number is being added. It is
          // overwritten before each use.
          string strStandard = string.Empty;

          // The assistant's number is copied only when an assistant name exists. A number without
          // a name is dropped.
          if (!String.IsNullOrEmpty(curExpItem.AssistantName))
          {
            item.AssistantName = curExpItem.AssistantName;
            if (!String.IsNullOrEmpty(curExpItem.AssistantTelephoneNumber))
              item.AssistantNumber = curExpItem.AssistantTelephoneNumber;
          }

          if (!String.IsNullOrEmpty(curExpItem.ManagerName))
            item.SupervisorName = curExpItem.ManagerName;

          // The business address wins when its street is filled. The home address is used only if
          // the business street is empty. City, state, postal code and country are copied as they
          // stand, even when empty.
          if (!String.IsNullOrEmpty(curExpItem.BusinessAddressStreet))
          {
            item.StreetAddress = curExpItem.BusinessAddressStreet;
            item.City = curExpItem.BusinessAddressCity;
            item.StateProvince = curExpItem.BusinessAddressState;
            item.PostalCode = curExpItem.BusinessAddressPostalCode;
            item.Country = curExpItem.BusinessAddressCountry;
          }
          else
            if (!String.IsNullOrEmpty(curExpItem.HomeAddressStreet))
            {
              item.StreetAddress = curExpItem.HomeAddressStreet;
              item.City = curExpItem.HomeAddressCity;
              item.StateProvince = curExpItem.HomeAddressState;
              item.PostalCode = curExpItem.HomeAddressPostalCode;
              item.Country = curExpItem.HomeAddressCountry;
            }
          // Business, home, mobile, car and other numbers each become the main Number if it is
          // still empty, and otherwise become labelled alternates. For example, with no primary
          // number, business "111" and home "222", Number is "111" and "222" is added as a
          // Home_Phone alternate.
          if (!String.IsNullOrEmpty(curExpItem.BusinessTelephoneNumber))
          {
            if (String.IsNullOrEmpty(item.Number))
              item.Number = curExpItem.BusinessTelephoneNumber;
            else
            {
              strStandard = Strings.GetString("Business_Phone");
              item.AlternateNumbers.Add(new AlternateNumber(strStandard, curExpItem.BusinessTelephoneNumber));
            }
          }
          // Business2 and Home2 are always added as alternates and never become the main Number,
          // even when Number is still empty.
          if (!String.IsNullOrEmpty(curExpItem.Business2TelephoneNumber))
          {
            strStandard = Strings.GetString("Business_Phone");
            item.AlternateNumbers.Add(new AlternateNumber(strStandard, curExpItem.Business2TelephoneNumber));
          }
          if (!String.IsNullOrEmpty(curExpItem.HomeTelephoneNumber))
          {
            if (String.IsNullOrEmpty(item.Number))
              item.Number = curExpItem.HomeTelephoneNumber;
            else
            {
              strStandard = Strings.GetString("Home_Phone");
              item.AlternateNumbers.Add(new AlternateNumber(strStandard, curExpItem.HomeTelephoneNumber));
            }
          }
          if (!String.IsNullOrEmpty(curExpItem.Home2TelephoneNumber))
          {
            strStandard = Strings.GetString("Home_Phone");
            item.AlternateNumbers.Add(new AlternateNumber(strStandard, curExpItem.Home2TelephoneNumber));
          }
          if (!String.IsNullOrEmpty(curExpItem.MobileTelephoneNumber))
          {
            if (String.IsNullOrEmpty(item.Number))
              item.Number = curExpItem.MobileTelephoneNumber;
            else
            {
              strStandard = Strings.GetString("Mobile_Phone");
              item.AlternateNumbers.Add(new AlternateNumber(strStandard, curExpItem.MobileTelephoneNumber));
            }
          }
          if (!String.IsNullOrEmpty(curExpItem.CarTelephoneNumber))
          {
            if (String.IsNullOrEmpty(item.Number))
              item.Number = curExpItem.CarTelephoneNumber;
            else
            {
              strStandard = Strings.GetString("Car_Phone");
              item.AlternateNumbers.Add(new AlternateNumber(strStandard, curExpItem.CarTelephoneNumber));
            }
          }
          if (!String.IsNullOrEmpty(curExpItem.OtherTelephoneNumber))
          {
            if (String.IsNullOrEmpty(item.Number))
              item.Number = curExpItem.OtherTelephoneNumber;
            else
            {
              // The other number is labelled with the "Temporary_Phone" string key.
              strStandard = Strings.GetString("Temporary_Phone");
              item.AlternateNumbers.Add(new AlternateNumber(strStandard, curExpItem.OtherTelephoneNumber));
            }
          }
          m_client.AddToSpeedDial(item);
        }
        else
          LogUtil.Log("No entry to add to speed dial");
      }
      catch (Exception xe)
      {
        LogUtil.Log("btnSpeed_Click Error: {0}", xe.Message);
      }
    }

    /// <summary>
    /// Finds a control by type and tag only, passing missing for Id, Visible and Recursive. It
    /// deletes the control with Temporary set to false and then releases the COM reference. If no
    /// control matches, nothing happens.
    /// </summary>
    internal void DeleteControl(Office.CommandBar bar, Office.MsoControlType type, string tag)
    {
      Office.CommandBarControl c = bar.FindControl(type, missing, tag, missing, missing);
      if (c != null)
      {
        c.Delete(false);
        ReleaseObject(c);
        c = null;
      }
    }

    /// <summary>
    /// ReleaseComObject returns the reference count that remains on the runtime callable wrapper. A
    /// null argument is ignored, and any exception is only logged. After this call the caller must
    /// not touch the object again.
    /// </summary>
    internal void ReleaseObject(object o) // released Outlook objects
    {
      try
      {
        if (o != null)
        {
          int refCount = System.Runtime.InteropServices.Marshal.ReleaseComObject(o);
          // A count above zero means other references remain. The object is then logged and forced
          // to zero, for example a count of 2 becomes 0.
          if (refCount > 0)
          {
            Log("ReleaseObject RefCount = " + refCount.ToString());
            // This can cause an error if another thread is using the object - no error cache but try it
            System.Runtime.InteropServices.Marshal.FinalReleaseComObject(o);
          }
        }
      }
      catch (Exception xe)
      {
        Log("ReleaseObject Error: " + xe.Message);
      }
    }

    /// <summary>
    /// Has the WaitCallback signature (object state), so it can run as a timer or thread-pool
    /// callback. It does nothing while popForm is null.
    /// </summary>
    internal void CheckSelected(object state)
    {
      try
      {
        if (popForm == null) return;
        // Off the UI thread, it waits 250 ms and then uses Invoke to re-enter itself on popForm's
        // thread. Invoke blocks until the call finishes, and on re-entry InvokeRequired is false,
        // so SelectionChange always runs on the UI thread.
        if (popForm.InvokeRequired)
        {
          Thread.Sleep(250);
          popForm.Invoke(new WaitCallback(CheckSelected), new object[] { state });
        }
        else
        {
          Log("CheckSelected from thread");
          SelectionChange(this, curExplorer);
        }
      }
      catch (Exception xe)
      {
        Log("CheckSelected Error: " + xe.Message);
      }
    }

    /// <summary>
    /// The state is carried in m_nextLookup, not in the message parameters, which are both zero.
    /// For that reason the field is assigned before MSG_LOOKUP is sent.
    /// </summary>
    internal void PerformLookup(object state)
    {
      m_nextLookup = state;
      SendMessage(MSG_LOOKUP, IntPtr.Zero, IntPtr.Zero);
    }

    /// <summary>
    /// Rebuilds the add-in's popups in the explorer's "Context Menu" command bar. It only acts when
    /// SetSelectedItem leaves a current item. Every failure is swallowed, apart from errors while
    /// adding controls, which are shown in a message box.
    /// </summary>
    internal void DoCommandBarsUpdate()
    {
      Outlook.Explorer exp = null;
      ADXCommandBarPopup cmDial = null;       // dial popup
      ADXCommandBarPopup cmTransfer = null;   // transfer deck
      ADXCommandBarPopup cmConf = null;       // conference deck
      ADXCommandBarPopup pupSupervised = null;
      ADXCommandBarPopup pupBlind = null;

      try
      {
        // IndexOf("9.") == 0 means the version string starts with "9.". So "9.0" returns here,
        // while "10.0" and "12.0" continue.
        if (HostVersion.IndexOf("9.") == 0) // Outlook 2000 is not a windows forms host - can't use ADXCommandBar
          return;

        SetSelectedItem();

        if (curExpItem != null)
        {
          Office.CommandBar bar = null;
          exp = curExplorer;

          // CommandBarsObj is set only for the duration of this update and is set back to null
          // once the bar has been released.
          CommandBarsObj = exp.CommandBars;
          Log("DoCommandBarsUpdate");

          try
          {
            bar = FindCommandBarObj("Context Menu") as Office.CommandBar;
            // An empty context menu is skipped, so there must be at least one existing control to
            // insert after.
            if (bar != null && bar.Controls.Count > 0)
            {
              ADXCommandBarButton btn;
              try
              {
                // Inserted after any control with id=568 (which is the Call Contact control Id in Outlook).
                int idx = 0;
                Office.CommandBarControl c;
                try
                {
                  // Looks up the Call Contact control by Id, not recursively. If it sits at Index
                  // 3 of 10 controls, idx becomes 4. If it is the last control, or is absent, idx
                  // stays 0.
                  c = bar.FindControl(missing, CALL_CONTACT_ID, missing, missing, false);
                  if (c != null)
                  {
                    if (c.Index < bar.Controls.Count)
                      idx = c.Index + 1;
                    ReleaseObject(c);
                  }
                }
                catch { }

                // The ADXCommandBar wrapper is created once and reused. Its CommandBarObj is
                // reassigned on every update because the bar is a fresh COM reference each time
                // and is released at the end.
                if (m_menu == null)
                {
                  m_menu = new ADXCommandBar();
                  m_menu.CommandBarName = "Context Menu";
                  m_menu.Protection = ADXMsoBarProtection.msoBarNoProtection;
                }
                m_menu.CommandBarObj = bar;
                m_menu.UpdateCommandBarObj(this);

                m_menu.Controls.Add(adxCMNec);

                // idx == 0 is passed as the boolean argument, so it is true only when no position
                // after the Call Contact control was found.
                cmDial = AddControl(m_menu, typeof(ADXCommandBarPopup), Strings.GetString("OutlookCall"), "Dial", idx, idx == 0, null) as ADXCommandBarPopup;
                // Adds ten placeholder button slots, numbered 0 to 9, each inserted at position 0
                // and routed to DoClick with the Call Contact icon.
                for (int i = 0; i < 10; i++)
                {
                  btn = AddControl(cmDial, typeof(ADXCommandBarButton), "Dial " + i.ToString(), "Dial" + i.ToString(), 0, false, new ADXClick_EventHandler(DoClick)) as ADXCommandBarButton;
                  btn.FaceID = CALL_CONTACT_ID;
                  btn.Style = ADXMsoButtonStyle.msoButtonIconAndCaption;
                }

                // Each later top-level popup goes directly after the previous one, by reading its
                // Index once it has been added.
                idx = cmDial.Index + 1;
                cmTransfer = AddControl(m_menu, typeof(ADXCommandBarPopup), Strings.GetString("OutlookTransfer"), "Transfer", idx, false, null) as ADXCommandBarPopup;
                // Transfer contains two ten-slot popups, Blind and Supervised, whose tags start
                // with BLIND_PREFIX and TRANSFER_PREFIX. DoClick routes them by that prefix.
                pupBlind = AddControl(cmTransfer, typeof(ADXCommandBarPopup), Strings.GetString("Blind"), "BlindPopup", 0, false, null) as ADXCommandBarPopup;
                for (int i = 0; i < 10; i++)
                {
                  btn = AddControl(pupBlind, typeof(ADXCommandBarButton), BLIND_PREFIX + i.ToString(), BLIND_PREFIX + i.ToString(), 0, false, new ADXClick_EventHandler(DoClick)) as ADXCommandBarButton;
                  btn.FaceID = CALL_CONTACT_ID;
                  btn.Style = ADXMsoButtonStyle.msoButtonIconAndCaption;
                }
                pupSupervised = AddControl(cmTransfer, typeof(ADXCommandBarPopup), Strings.GetString("Supervised"), "SupervisedPopup", 0, false, null) as ADXCommandBarPopup;
                for (int i = 0; i < 10; i++)
                {
                  btn = AddControl(pupSupervised, typeof(ADXCommandBarButton), TRANSFER_PREFIX + i.ToString(), TRANSFER_PREFIX + i.ToString(), 0, false, new ADXClick_EventHandler(DoClick)) as ADXCommandBarButton;
                  btn.FaceID = CALL_CONTACT_ID;
                  btn.Style = ADXMsoButtonStyle.msoButtonIconAndCaption;
                }
                // Besides the popups, Transfer also gets standalone Blind and Supervised buttons.
                // Their tags match none of the action prefixes, so a click on them falls through
                // to the dial branch in DoClick.
                btn = AddControl(cmTransfer, typeof(ADXCommandBarButton), Strings.GetString("Blind"), "BlindButton", 0, false, new ADXClick_EventHandler(DoClick)) as ADXCommandBarButton;
                btn.Style = ADXMsoButtonStyle.msoButtonIconAndCaption;
                btn.FaceID = CALL_CONTACT_ID;
                btn = AddControl(cmTransfer, typeof(ADXCommandBarButton), Strings.GetString("Supervised"), "SupervisedButton", 0, false, new ADXClick_EventHandler(DoClick)) as ADXCommandBarButton;
                btn.FaceID = CALL_CONTACT_ID;
                btn.Style = ADXMsoButtonStyle.msoButtonIconAndCaption;


                idx = cmTransfer.Index + 1;
                cmConf = AddControl(m_menu, typeof(ADXCommandBarPopup), Strings.GetString("OutlookConference"), "Conference", idx, false, null) as ADXCommandBarPopup;
                for (int i = 0; i < 10; i++)
                {
                  btn = AddControl(cmConf, typeof(ADXCommandBarButton), CONF_PREFIX + i.ToString(), CONF_PREFIX + i.ToString(), 0, false, new ADXClick_EventHandler(DoClick)) as ADXCommandBarButton;
                  btn.FaceID = CALL_CONTACT_ID;
                  btn.Style = ADXMsoButtonStyle.msoButtonIconAndCaption;
                }

                idx = cmConf.Index + 1;
                // The speed dial button is added only when HasRemote is true. DoSpeedClick takes a
                // plain object sender, so it fits the ADX click delegate directly.
                if (HasRemote)
                {
                  Log("DoCommandBarsUpdate: Add btnSpeedDial");
                  AddControl(m_menu, typeof(ADXCommandBarButton), Strings.GetString("OutlookSpeedDial"), "SpeedDial", idx, false, new ADXClick_EventHandler(DoSpeedClick));
                }
              }
              catch (Exception x)
              {
                MessageBox.Show(x.Message, x.Source);
              }
            }
          }
          catch { }

          // The bar's COM reference is released even if building the menu failed, because the
          // inner catches keep control flowing to this point.
          if (bar != null) ReleaseObject(bar);
          CommandBarsObj = null;
        }
      }
      catch { }
    }

    /// <summary>
    /// Click handler shared by every menu button built above. A sender that is not an ADX control
    /// is logged and ignored. The caption is read only to be logged when the tag is null.
    /// </summary>
    private void DoClick(object sender)
    {
      if (!(sender is ADXCommandBarControl))
      {
        Log("DoClick:  Sender is not AddinExpress Control: " + sender.GetType().Name);
        return;
      }
      string btnCaption = string.Empty;
      ADXCommandBarControl ctrl = sender as ADXCommandBarControl;
      if (ctrl is ADXCommandBarButton) btnCaption = ctrl.AsButton.Caption;

      string tag = ctrl.Tag;
      // Only a null tag is rejected here, whereas ProcessClick also rejects an empty one. The
      // number is taken from the tag in the same way, with the text after the first colon trimmed.
      if (tag != null)
      {
        Log("DoClick Tag = " + tag);
        string number = tag.Trim();
        int pos = number.IndexOf(":");
        if (pos > 0)
          number = number.Substring(pos + 1).Trim();

        // The prefix routing is the same as in ProcessClick, but a missing capability here skips
        // the action without logging.
        if (tag.StartsWith(TRANSFER_PREFIX))
        {
          if (CanTransfer)
          {
            Log("AddIn Button click transfer " + number);
            m_client.InitiateTransfer(number, false);
          }
        }
        else if (tag.StartsWith(CONF_PREFIX))
        {
          if (CanConference)
          {
            Log("AddIn Button click conference " + number);
            m_client.InitiateConference(number);
          }
        }
        else if (tag.StartsWith(BLIND_PREFIX))
        {
          if (CanTransfer)
          {
            Log("AddIn Button click blind transfer to " + number);
            m_client.BlindTransfer(number);
          }
        }
        else if (CanDial)
        {
          Log("AddIn Button click dial " + number);
          m_client.Dial(number);
        }
      }
      else
        Log("DoClick:  No tag for button " + btnCaption);

    }

    /// <summary>
    /// Fills the explorer menus for one contact and returns how many numbers it found. A
    /// COMException makes it return 0, while other exceptions propagate. Numbers are collected in
    /// the order Primary, Business, Home, Mobile, Business2, Home2, Car, Other, and repeats are
    /// kept, so a primary number equal to the business number is listed twice.
    /// </summary>
    internal int LoadCM(Outlook.ContactItem item)
    {
      StringCollection scText = new StringCollection();
      StringCollection scValue = new StringCollection();

      try
      {
        if (!String.IsNullOrEmpty(item.PrimaryTelephoneNumber))
        {
          // scText and scValue each receive exactly one entry per non-empty field, so index i in
          // both always describes the same number, even though some blocks add to them in the
          // opposite order.
          scText.Add(Strings.Format(Strings.GetString("Primary_Number"), item.PrimaryTelephoneNumber));
          scValue.Add(item.PrimaryTelephoneNumber);
        }
        if (!String.IsNullOrEmpty(item.BusinessTelephoneNumber))
        {
          scText.Add(Strings.Format(Strings.GetString("OutlookBusiness"), item.BusinessTelephoneNumber));
          scValue.Add(item.BusinessTelephoneNumber);
        }
        if (!String.IsNullOrEmpty(item.HomeTelephoneNumber))
        {
          scValue.Add(item.HomeTelephoneNumber);
          scText.Add(Strings.Format(Strings.GetString("OutlookHome"), item.HomeTelephoneNumber));
        }
        if (!String.IsNullOrEmpty(item.MobileTelephoneNumber))
        {
          scValue.Add(item.MobileTelephoneNumber);
          scText.Add(Strings.Format(Strings.GetString("OutlookMobile"), item.MobileTelephoneNumber));
        }
        if (!String.IsNullOrEmpty(item.Business2TelephoneNumber))
        {
          scValue.Add(item.Business2TelephoneNumber);
          scText.Add(Strings.Format(Strings.GetString("OutlookBusiness2"), item.Business2TelephoneNumber));
        }
        if (!String.IsNullOrEmpty(item.Home2TelephoneNumber))
        {
          scValue.Add(item.Home2TelephoneNumber);
          scText.Add(Strings.Format(Strings.GetString("OutlookHome2"), item.Home2TelephoneNumber));
        }
        if (!String.IsNullOrEmpty(item.CarTelephoneNumber))
        {
          scValue.Add(item.CarTelephoneNumber);
          scText.Add(Strings.Format(Strings.GetString("OutlookCar"), item.CarTelephoneNumber));
        }
        if (!String.IsNullOrEmpty(item.OtherTelephoneNumber))
        {
          scValue.Add(item.OtherTelephoneNumber);
          scText.Add(Strings.Format(Strings.GetString("OutlookOther"), item.OtherTelephoneNumber));
        }

        // With no numbers, the Dial, Transfer and Conference menus are disabled. Otherwise each is
        // enabled according to CanDial, CanTransfer or CanConference.
        if (scValue.Count == 0) // Disable all
        {
          Log("No numbers for item " + item.FullNameAndCompany);
          adxCMDial.Enabled = false;
          adxCMTransfer.Enabled = false;
          adxCMConf.Enabled = false;
        }
        else
        {
          adxCMDial.Enabled = CanDial;
          adxCMTransfer.Enabled = CanTransfer;
          adxCMConf.Enabled = CanConference;
        }

        if (adxBtnSpeed != null)
        {
          // Visible mirrors Enabled, so speed dial is hidden entirely unless HasRemote and
          // IsOnline are both true.
          adxBtnSpeed.Enabled = HasRemote && IsOnline;
          adxBtnSpeed.Visible = adxBtnSpeed.Enabled;
          Log("LoadCM: adxBtnSpeed.Visible = " + adxBtnSpeed.Visible.ToString());
        }

        if (adxRBSpeed != null)
        {
          adxRBSpeed.Enabled = HasRemote && IsOnline;
          adxRBSpeed.Visible = adxRBSpeed.Enabled;
          Log("LoadCM: adxRBSpeed.Visible = " + adxBtnSpeed.Visible.ToString());
        }

        if (btnSpeed != null)
          btnSpeed.Visible = HasRemote && IsOnline;


        int i;
        // Each command bar popup has a matching ribbon popup (adxRCM...), indexed in parallel. The
        // loop count comes from the command bar popup, so the ribbon popup needs at least as many
        // controls.
        for (i = 0; i < adxCMConf.Controls.Count; i++)
        {
          ADXRibbonButton btn = adxRCMConf.Controls[i].AsRibbonButton;

          // Slot i shows number i. The command bar tag is the prefix plus the number, and the
          // ribbon button's Description holds the bare number. For example, with two numbers,
          // slots 0 and 1 are shown and every later slot is hidden.
          if (i < scValue.Count)
          {
            ADXCommandBarControl ctrl = adxCMConf.Controls[i];
            ctrl.Tag = CONF_PREFIX + scValue[i];
            ctrl.Caption = scText[i];
            ctrl.Visible = true;
            btn.Description = scValue[i];
            btn.Caption = ctrl.Caption;
            btn.Visible = true;
          }
          else
          {
            adxCMConf.Controls[i].Visible = false;
            btn.Visible = false;
          }
        }

        for (i = 0; i < adxCMDial.Controls.Count; i++)
        {
          ADXRibbonButton btn = adxRCMDial.Controls[i].AsRibbonButton;

          if (i < scValue.Count)
          {
            ADXCommandBarControl ctrl = adxCMDial.Controls[i];
            ctrl.Tag = AddinModule.DIAL_PREFIX + scValue[i];
            ctrl.Caption = scText[i];
            ctrl.Visible = true;
            btn.Description = scValue[i];
            btn.Caption = ctrl.Caption;
            btn.Visible = true;
            Log("LoadCM:  Add number " + scText[i]);
          }
          else
          {
            adxCMDial.Controls[i].Visible = false;
            btn.Visible = false;
          }
        }

        for (i = 0; i < adxCMSuper.Controls.Count; i++)
        {
          ADXRibbonButton btn = adxRCMSuper.Controls[i].AsRibbonButton;

          if (i < scValue.Count)
          {
            ADXCommandBarControl ctrl = adxCMSuper.Controls[i];
            ctrl.Tag = AddinModule.TRANSFER_PREFIX + scValue[i];
            ctrl.Caption = scText[i];
            ctrl.Visible = true;
            btn.Description = scValue[i];
            btn.Caption = ctrl.Caption;
            btn.Visible = true;
          }
          else
          {
            adxCMSuper.Controls[i].Visible = false;
            btn.Visible = false;
          }
        }

        for (i = 0; i < adxCMBlind.Controls.Count; i++)
        {
          ADXRibbonButton btn = adxRCMBlind.Controls[i].AsRibbonButton;

          if (i < scValue.Count)
          {
            ADXCommandBarControl ctrl = adxCMBlind.Controls[i];
            ctrl.Tag = AddinModule.BLIND_PREFIX + scValue[i];
            ctrl.Caption = scText[i];
            ctrl.Visible = true;
            btn.Description = scValue[i];
            btn.Caption = ctrl.Caption;
            btn.Visible = true;
          }
          else
          {
            adxCMBlind.Controls[i].Visible = false;
            btn.Visible = false;
          }
        }

      }
      catch (COMException xc)
      {
        Log("LoadNumbers COMException: " + xc.Message);
        scValue.Clear();
      }
      // Returns the number count. After a COMException it returns 0 because scValue was cleared,
      // even if some slots had already been updated.
      return scValue.Count;
    }

    /// <summary>
    /// Does the same as LoadCM for the inspector's contact ribbon, with two differences. Ribbon
    /// button tags are integers that index m_inspTagList, and the list entry holds the prefix plus
    /// the number. The menus are also enabled whenever a number exists, without checking CanDial,
    /// CanTransfer or CanConference.
    /// </summary>
    internal int LoadInspectorRibbon(Outlook.ContactItem item)
    {
      StringCollection scText = new StringCollection();
      StringCollection scValue = new StringCollection();
      // The list is cleared before the try block, so after a COMException it keeps only the
      // entries added before the failure.
      m_inspTagList.Clear();

      try
      {
        if (!String.IsNullOrEmpty(item.PrimaryTelephoneNumber))
        {
          scText.Add(Strings.Format(Strings.GetString("Primary_Number"), item.PrimaryTelephoneNumber));
          scValue.Add(item.PrimaryTelephoneNumber);
        }
        if (!String.IsNullOrEmpty(item.BusinessTelephoneNumber))
        {
          scText.Add(Strings.Format(Strings.GetString("OutlookBusiness"), item.BusinessTelephoneNumber));
          scValue.Add(item.BusinessTelephoneNumber);
        }
        if (!String.IsNullOrEmpty(item.HomeTelephoneNumber))
        {
          scValue.Add(item.HomeTelephoneNumber);
          scText.Add(Strings.Format(Strings.GetString("OutlookHome"), item.HomeTelephoneNumber));
        }
        if (!String.IsNullOrEmpty(item.MobileTelephoneNumber))
        {
          scValue.Add(item.MobileTelephoneNumber);
          scText.Add(Strings.Format(Strings.GetString("OutlookMobile"), item.MobileTelephoneNumber));
        }
        if (!String.IsNullOrEmpty(item.Business2TelephoneNumber))
        {
          scValue.Add(item.Business2TelephoneNumber);
          scText.Add(Strings.Format(Strings.GetString("OutlookBusiness2"), item.Business2TelephoneNumber));
        }
        if (!String.IsNullOrEmpty(item.Home2TelephoneNumber))
        {
          scValue.Add(item.Home2TelephoneNumber);
          scText.Add(Strings.Format(Strings.GetString("OutlookHome2"), item.Home2TelephoneNumber));
        }
        if (!String.IsNullOrEmpty(item.CarTelephoneNumber))
        {
          scValue.Add(item.CarTelephoneNumber);
          scText.Add(Strings.Format(Strings.GetString("OutlookCar"), item.CarTelephoneNumber));
        }
        if (!String.IsNullOrEmpty(item.OtherTelephoneNumber))
        {
          scValue.Add(item.OtherTelephoneNumber);
          scText.Add(Strings.Format(Strings.GetString("OutlookOther"), item.OtherTelephoneNumber));
        }

        if (scValue.Count == 0) // Disable all
        {
          Log("No numbers for item " + item.FullNameAndCompany);
          adxRMContactDial.Enabled = false;
          adxRMContactTransfer.Enabled = false;
          adxRMContactConf.Enabled = false;
        }
        else
        {
          adxRMContactDial.Enabled = true;
          adxRMContactTransfer.Enabled = true;
          adxRMContactConf.Enabled = true;
        }

        // Hide controls that we're not going to use
        for (int i = 0; i < adxRMContactDial.Controls.Count - 1; i++)
        {
          // The bound is Count - 1, so the dial menu's last control is neither filled nor hidden
          // here and keeps its previous state.
          ADXRibbonButton btn = adxRMContactDial.Controls[i].AsRibbonButton;
          if (i < scValue.Count)
          {
            // Each Tag is the list's current count, which is the index of the entry added next.
            // With two numbers and enough slots, the dial buttons get 0 and 1, supervised 2 and 3,
            // blind 4 and 5, and conference 6 and 7.
            btn.Tag = m_inspTagList.Count;
            m_inspTagList.Add(AddinModule.DIAL_PREFIX + scValue[i]);
            btn.Caption = scText[i];
            btn.Visible = true;
            Log("LoadCM:  Add number " + scText[i]);
          }
          else
            btn.Visible = false;
        }

        for (int i = 0; i < adxRMContactSuper.Controls.Count; i++)
        {
          ADXRibbonButton btn = adxRMContactSuper.Controls[i].AsRibbonButton;
          if (i < scValue.Count)
          {
            btn.Tag = m_inspTagList.Count;
            m_inspTagList.Add(AddinModule.TRANSFER_PREFIX + scValue[i]);
            btn.Caption = scText[i];
            btn.Visible = true;
          }
          else
            btn.Visible = false;
        }

        for (int i = 0; i < adxRMContactBlind.Controls.Count; i++)
        {
          ADXRibbonButton btn = adxRMContactBlind.Controls[i].AsRibbonButton;
          if (i < scValue.Count)
          {
            btn.Tag = m_inspTagList.Count;
            m_inspTagList.Add(AddinModule.BLIND_PREFIX + scValue[i]);
            btn.Caption = scText[i];
            btn.Visible = true;
          }
          else
            btn.Visible = false;
        }

        for (int i = 0; i < adxRMContactConf.Controls.Count; i++)
        {
          ADXRibbonButton btn = adxRMContactConf.Controls[i].AsRibbonButton;
          if (i < scValue.Count)
          {
            btn.Tag = m_inspTagList.Count;
            m_inspTagList.Add(AddinModule.CONF_PREFIX + scValue[i]);
            btn.Caption = scText[i];
            btn.Visible = true;
          }
          else
            btn.Visible = false;
        }
      }
      catch (COMException xc)
      {
        Log("LoadInspectorRibbonCOMException: " + xc.Message);
        scValue.Clear();
      }
      return scValue.Count;
    }
    #endregion Ribbon support
  }
}
