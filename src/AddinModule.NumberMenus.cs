/*
 * Fills the contact call menus of the Outlook add-in and handles presence clicks for appointments.
 * LoadMainRibbon and LoadNumbers read a contact's eight phone fields in one fixed order into
 * parallel label and number lists. They show one menu entry per number and hide the rest. Ribbon
 * buttons carry an integer Tag indexing the shared m_tagList, while command-bar controls carry the
 * prefixed number itself. LoadCM runs LoadNumbers over the Dial, Transfer and Conference popups of
 * m_menu. The presence handler finds or creates the schedule item for the current appointment,
 * saves it through m_client and refreshes the appointment button.
 */
namespace CygnusAddIn {
	using Microsoft.Win32;
	using System;
	using System.Collections.Specialized;
    using System.Drawing;
    using System.Runtime;
    using System.Runtime.InteropServices;
    using System.Runtime.Remoting;
	using System.Security.Permissions;
	using System.Text;
	using System.Windows.Forms;
    using System.Xml.Serialization;
    using AddinExpress.MSO;
    using global::Constants;
    using RPApi;
    using Outlook = Microsoft.Office.Interop.Outlook;
	public partial class AddinModule : ADXAddinModule {
		#region Private methods
		/// <summary>
		/// Returns the count of non-empty phone numbers, or 0 after a COM failure. Tags are handed
		/// out as the running size of m_tagList across the four menus in order. For example, with
		/// only Business and Mobile set and enough buttons, the dial buttons get Tags 0 and 1,
		/// supervised 2 and 3, blind 4 and 5, and conference 6 and 7.
		/// </summary>
		internal int LoadMainRibbon(Outlook.ContactItem item) {
			ADXRibbonButton aRBtn;
			StringCollection labels = new StringCollection();
			StringCollection numbers = new StringCollection();
			// Cleared on every load so the list holds only this contact's entries and Tags restart
			// at 0.
			m_tagList.Clear();
			try {
				// Each label and its number are appended in the same branch, so index i in both
				// lists names the same phone field even where the two Add calls run in a different
				// order.
				if (!string.IsNullOrEmpty(item.PrimaryTelephoneNumber)) {
					labels.Add(Strings.Format(Strings.GetString("Primary_Number"), item.PrimaryTelephoneNumber));
					numbers.Add(item.PrimaryTelephoneNumber);
				}
				if (!string.IsNullOrEmpty(item.BusinessTelephoneNumber)) {
					labels.Add(Strings.Format(Strings.GetString("OutlookBusiness"), item.BusinessTelephoneNumber));
					numbers.Add(item.BusinessTelephoneNumber);
				}
				if (!string.IsNullOrEmpty(item.HomeTelephoneNumber)) {
					numbers.Add(item.HomeTelephoneNumber);
					labels.Add(Strings.Format(Strings.GetString("OutlookHome"), item.HomeTelephoneNumber));
				}
				if (!string.IsNullOrEmpty(item.MobileTelephoneNumber)) {
					numbers.Add(item.MobileTelephoneNumber);
					labels.Add(Strings.Format(Strings.GetString("OutlookMobile"), item.MobileTelephoneNumber));
				}
				if (!string.IsNullOrEmpty(item.Business2TelephoneNumber)) {
					numbers.Add(item.Business2TelephoneNumber);
					labels.Add(Strings.Format(Strings.GetString("OutlookBusiness2"), item.Business2TelephoneNumber));
				}
				if (!string.IsNullOrEmpty(item.Home2TelephoneNumber)) {
					numbers.Add(item.Home2TelephoneNumber);
					labels.Add(Strings.Format(Strings.GetString("OutlookHome2"), item.Home2TelephoneNumber));
				}
				if (!string.IsNullOrEmpty(item.CarTelephoneNumber)) {
					numbers.Add(item.CarTelephoneNumber);
					labels.Add(Strings.Format(Strings.GetString("OutlookCar"), item.CarTelephoneNumber));
				}
				if (!string.IsNullOrEmpty(item.OtherTelephoneNumber)) {
					numbers.Add(item.OtherTelephoneNumber);
					labels.Add(Strings.Format(Strings.GetString("OutlookOther"), item.OtherTelephoneNumber));
				}
				// Both menus are enabled or disabled before any button is filled, so this state
				// stays set even if a later COM call fails.
				if (numbers.Count == 0) {
					Log("No numbers for item " + item.FullNameAndCompany);
					adxRMDial.Enabled = false;
					adxRMTransfer.Enabled = false;
				} else {
					adxRMDial.Enabled = true;
					adxRMTransfer.Enabled = true;
				}
				// The bound is Count - 1, so the final control of the dial menu is not changed by
				// this loop.
				for (int i = 0; i < (adxRMDial.Controls.Count - 1); i++) {
					aRBtn = adxRMDial.Controls[i].AsRibbonButton;
					if (i < numbers.Count) {
						aRBtn.Tag = m_tagList.Count;
						m_tagList.Add(DIAL_PREFIX + numbers[i]);
						aRBtn.Caption = labels[i];
						aRBtn.Visible = true;
						Log("LoadCM:  Add number " + labels[i]);
					} else {
						aRBtn.Visible = false;
					}
				}
				for (int i = 0; i < adxRMSuper.Controls.Count; i++) {
					aRBtn = adxRMSuper.Controls[i].AsRibbonButton;
					if (i < numbers.Count) {
						aRBtn.Tag = m_tagList.Count;
						m_tagList.Add(TRANSFER_PREFIX + numbers[i]);
						aRBtn.Caption = labels[i];
						aRBtn.Visible = true;
					} else {
						aRBtn.Visible = false;
					}
				}
				for (int i = 0; i < adxRMBlind.Controls.Count; i++) {
					aRBtn = adxRMBlind.Controls[i].AsRibbonButton;
					if (i < numbers.Count) {
						aRBtn.Tag = m_tagList.Count;
						m_tagList.Add(BLIND_PREFIX + numbers[i]);
						aRBtn.Caption = labels[i];
						aRBtn.Visible = true;
					} else {
						aRBtn.Visible = false;
					}
				}
				for (int i = 0; i < adxRMConf.Controls.Count; i++) {
					aRBtn = adxRMConf.Controls[i].AsRibbonButton;
					if (i < numbers.Count) {
						aRBtn.Tag = m_tagList.Count;
						m_tagList.Add(CONF_PREFIX + numbers[i]);
						aRBtn.Caption = labels[i];
						aRBtn.Visible = true;
					} else {
						aRBtn.Visible = false;
					}
				}
			}
			catch (COMException exc) {
				// The returned count is forced to 0, but any buttons and m_tagList entries set
				// before the failure stay as they were.
				Log("LoadMainRibbonCOMException: " + exc.Message);
				numbers.Clear();
			}
			return (numbers.Count);
		}
		/// <summary>
		/// Fills a command-bar popup with the contact's numbers and returns how many were found, or
		/// 0 after a COM failure.
		/// </summary>
		internal int LoadNumbers(ADXCommandBarPopup bar, string prefix, Outlook.ContactItem item) {
			// An empty prefix becomes DIAL_PREFIX, and any other prefix gets a trailing colon if
			// it lacks one, so "xfer" becomes "xfer:". The Equals checks below compare this
			// normalised value.
			if (string.IsNullOrEmpty(prefix)) {
				prefix = DIAL_PREFIX;
			} else if (!prefix.EndsWith(":")) {
				prefix += ":";
			}
			ADXCommandBarButton aBtn;
			ADXCommandBarControl aControl;
			ADXCommandBarPopup popup;
			StringCollection labels = new StringCollection();
			StringCollection numbers = new StringCollection();
			try {
				if (!string.IsNullOrEmpty(item.PrimaryTelephoneNumber)) {
					labels.Add(Strings.Format(Strings.GetString("Primary_Number"), item.PrimaryTelephoneNumber));
					numbers.Add(item.PrimaryTelephoneNumber);
				}
				if (!string.IsNullOrEmpty(item.BusinessTelephoneNumber)) {
					labels.Add(Strings.Format(Strings.GetString("OutlookBusiness"), item.BusinessTelephoneNumber));
					numbers.Add(item.BusinessTelephoneNumber);
				}
				if (!string.IsNullOrEmpty(item.HomeTelephoneNumber)) {
					numbers.Add(item.HomeTelephoneNumber);
					labels.Add(Strings.Format(Strings.GetString("OutlookHome"), item.HomeTelephoneNumber));
				}
				if (!string.IsNullOrEmpty(item.MobileTelephoneNumber)) {
					numbers.Add(item.MobileTelephoneNumber);
					labels.Add(Strings.Format(Strings.GetString("OutlookMobile"), item.MobileTelephoneNumber));
				}
				if (!string.IsNullOrEmpty(item.Business2TelephoneNumber)) {
					numbers.Add(item.Business2TelephoneNumber);
					labels.Add(Strings.Format(Strings.GetString("OutlookBusiness2"), item.Business2TelephoneNumber));
				}
				if (!string.IsNullOrEmpty(item.Home2TelephoneNumber)) {
					numbers.Add(item.Home2TelephoneNumber);
					labels.Add(Strings.Format(Strings.GetString("OutlookHome2"), item.Home2TelephoneNumber));
				}
				if (!string.IsNullOrEmpty(item.CarTelephoneNumber)) {
					numbers.Add(item.CarTelephoneNumber);
					labels.Add(Strings.Format(Strings.GetString("OutlookCar"), item.CarTelephoneNumber));
				}
				if (!string.IsNullOrEmpty(item.OtherTelephoneNumber)) {
					numbers.Add(item.OtherTelephoneNumber);
					labels.Add(Strings.Format(Strings.GetString("OutlookOther"), item.OtherTelephoneNumber));
				}
				// Only the dial load logs a missing number, so one LoadCM pass writes this line at
				// most once per contact.
				if (numbers.Count == 0 && prefix.Equals(DIAL_PREFIX)) {
					Log("No numbers for item " + item.FullNameAndCompany);
				}
				// The transfer popup has two layouts. Exactly one number shows the direct
				// BlindButton and SupervisedButton and hides the popups. Zero or several numbers
				// fill the BlindPopup and SupervisedPopup sub-items and hide the direct buttons,
				// and with zero every sub-item is hidden.
				if (prefix.Equals(TRANSFER_PREFIX)) {
					if (numbers.Count == 1) {
						// Set buttons
						aBtn = bar.Controls.GetControlByControlTag("BlindButton", true) as ADXCommandBarButton;
						if (aBtn != null) {
							aBtn.Visible = true;
							// The blind entry always uses BLIND_PREFIX, while the supervised entry
							// uses the normalised transfer prefix.
							aBtn.Tag = BLIND_PREFIX + numbers[0];
						}
						aBtn = bar.Controls.GetControlByControlTag("SupervisedButton", true) as ADXCommandBarButton;
						if (aBtn != null) {
							aBtn.Visible = true;
							aBtn.Tag = prefix + numbers[0];
						}
						// Hide Popups
						aControl = bar.Controls.GetControlByControlTag("BlindPopup", true);
						if (aControl != null) {
							aControl.Visible = false;
						}
						aControl = bar.Controls.GetControlByControlTag("SupervisedPopup", true);
						if (aControl != null) {
							aControl.Visible = false;
						}
					} else {
						// Set sub-items
						popup = bar.Controls.GetControlByControlTag("SupervisedPopup", true) as ADXCommandBarPopup;
						if (popup != null) {
							for (int i = 0; i < popup.Controls.Count; i++) {
								// Each sub-item is guarded on its own, so a failing control is
								// logged and the remaining ones are still filled.
								try {
									if (i >= numbers.Count) {
										popup.Controls[i].Visible = false;
									} else {
										popup.Controls[i].Caption = labels[i];
										popup.Controls[i].Tag = prefix + numbers[i];
										popup.Controls[i].Visible = true;
									}
								}
								catch (Exception e) {
									Log("Error clearing submenu: " + e.Message);
								}
							}
						}
						popup = bar.Controls.GetControlByControlTag("BlindPopup", true) as ADXCommandBarPopup;
						if (popup != null) {
							for (int i = 0; i < popup.Controls.Count; i++) {
								try {
									if (i >= numbers.Count) {
										popup.Controls[i].Visible = false;
									} else {
										popup.Controls[i].Caption = labels[i];
										popup.Controls[i].Tag = BLIND_PREFIX + numbers[i];
										popup.Controls[i].Visible = true;
									}
								}
								catch (Exception e) {
									Log("Error clearing submenu: " + e.Message);
								}
							}
						}
						// Hide buttons
						aControl = bar.Controls.GetControlByControlTag("BlindButton", true);
						if (aControl != null) {
							aControl.Visible = false;
						}
						aControl = bar.Controls.GetControlByControlTag("SupervisedButton", true);
						if (aControl != null) {
							aControl.Visible = false;
						}
					}
				} else {
					// Dial and conference loads write straight into the popup's own controls, one
					// number per position, and hide positions past the last number.
					for (int i = 0; i < bar.Controls.Count; i++) {
						try {
							if (i >= numbers.Count) {
								bar.Controls[i].Visible = false;
							} else {
								bar.Controls[i].Caption = labels[i];
								bar.Controls[i].Tag = prefix + numbers[i];
								bar.Controls[i].Visible = true;
							}
						}
						catch (Exception e) {
							Log("Error clearing submenu: " + e.Message);
						}
					}
				}
			}
			catch (COMException exc) {
				// Every top-level control of the popup is hidden and 0 is returned, which LoadCM
				// turns into a disabled popup.
				Log("LoadNumbers COMException: " + exc.Message);
				for (int i = 0; i < bar.Controls.Count; i++) {
					bar.Controls[i].Visible = false;
				}
				numbers.Clear();
			}
			return numbers.Count;
		}
		/// <summary>
		/// Refreshes the Dial, Transfer and Conference popups for curExpItem and does nothing when
		/// it is null. If m_menu does not exist yet, DoCommandBarsUpdate is called once and the
		/// menu is checked again.
		/// </summary>
		internal void LoadCM() {
			try {
				if (curExpItem != null) {
					if (m_menu == null) {
						DoCommandBarsUpdate();
					}
					if (m_menu != null) {
						ADXCommandBarPopup aPopup;
						int ncount = 0;
						aPopup = m_menu.Controls.GetControlByControlTag("Dial", true) as ADXCommandBarPopup;
						if (aPopup != null) {
							ncount = LoadNumbers(aPopup, DIAL_PREFIX, curExpItem);
							// A popup is enabled only when its capability flag is set and at least
							// one number loaded. For example, CanDial true with 0 numbers leaves
							// Dial disabled.
							aPopup.Enabled = CanDial && (ncount > 0);
						} else {
							Log("LoadCM:  No Dial button");
						}
						aPopup = m_menu.Controls.GetControlByControlTag("Transfer", true) as ADXCommandBarPopup;
						if (aPopup != null) {
							ncount = LoadNumbers(aPopup, TRANSFER_PREFIX, curExpItem);
							aPopup.Enabled = CanTransfer && (ncount > 0);
						} else {
							Log("LoadCM:  No Transfer button");
						}
						aPopup = m_menu.Controls.GetControlByControlTag("Conference", true) as ADXCommandBarPopup;
						if (aPopup != null) {
							ncount = LoadNumbers(aPopup, CONF_PREFIX, curExpItem);
							aPopup.Enabled = CanConference && (ncount > 0);
						} else {
							Log("LoadCM:  No Conference button");
						}
					}
				}
			}
			catch (Exception e) {
				// Any failure is logged and swallowed so it does not propagate out of the menu
				// refresh.
				Log("LoadCM Error: " + e.Message);
			}
		}
		#endregion

		#region AD.Net event handlers and methods
        /// <summary>
        /// Only logs the click.
        /// </summary>
        private void btnExpConf_Click(object sender, EventArgs e) {
            Log("btnExpConf_Click");
		}
		/// <summary>
		/// Saves presence for the current appointment expAppt. A cached expScheduleItem is reused;
		/// otherwise it is looked up by the appointment's EntryID. If none is found, a new item is
		/// created and tagged with that EntryID when one exists.
		/// </summary>
		private void RBtnCalPres_OnClick(object sender, IRibbonControl control, bool pressed) {
			try {
				if (expAppt != null) {
					if (expScheduleItem == null) {
						if (expAppt.EntryID != null) {
							expScheduleItem = m_client.FindScheduledItem(expAppt.EntryID);
						}
						if (expScheduleItem == null) {
							expScheduleItem = new PresenceCommon.PresenceScheduleItem();
							if (expAppt.EntryID != null) {
								expScheduleItem.ForeignID = expAppt.EntryID;
							}
						}
					}
					if (expScheduleItem != null) {
						PresenceCommon.PresenceScheduleItem psi = expScheduleItem;
						psi.StartTime = expAppt.Start;
						psi.ReturnTime = expAppt.End;
						// Start and return times are always refreshed. Title, location and, unless
						// IgnoreRemarks is set, the body are copied only when the item has no
						// ForeignID.
						if (string.IsNullOrEmpty(psi.ForeignID)) {
							psi.Title = expAppt.Subject;
							if (!mySettings.IgnoreRemarks) {
								psi.Note = expAppt.Body;
							}
							psi.Location = expAppt.Location;
						}
						string profName = null;
						// A profile name is passed only when UseProfile is on and a default
						// profile is configured; otherwise it stays null.
						if (mySettings.UseProfile && !string.IsNullOrEmpty(mySettings.DefaultProfile)) {
							profName = mySettings.DefaultProfile;
						}
						// Nothing below runs unless the edit returns true, so a false result
						// leaves the cache and button unchanged.
						if (m_client.EditScheduledItem(psi, profName)) {
							expScheduleItem = psi;
							if (expAppt.EntryID != null) {
								// An item whose status is Cleared is not linked to the appointment
								// or written back.
								if (expScheduleItem != null && expScheduleItem.Status != PresenceCommon.PresenceStates.Cleared) {
									Log(String.Format("Explorer Set Presence For Appointment {0}", expAppt.EntryID));
									expScheduleItem.ForeignID = expAppt.EntryID;
									m_client.UpdateScheduledItem(expScheduleItem);
								} else {
									Log("Explorer Set Presence:  no presence item for appointment");
								}
							}
							// The status value is cast directly to the button's image index.
							RBtnApptPres.Image = (int)expScheduleItem.Status;
							RBtnApptPres.Caption = m_client.GetPresenceStateString(expScheduleItem.Status);
							RBtnApptPres.ScreenTip = string.Empty;
							// For forwarding with a number, the tooltip shows
							// ContactMethod.ToString() when the name differs from the number, else
							// the bare number. DoNotDisturb gets its own text, and other modes
							// leave the tooltip empty.
							if (psi.ForwardMode == PresenceCommon.PresenceForwardMode.Forward) {
								if (psi.ContactMethod != null && !string.IsNullOrEmpty(psi.ContactMethod.Number)) {
									if (!string.IsNullOrEmpty(psi.ContactMethod.Name)
										&& !psi.ContactMethod.Name.Equals(psi.ContactMethod.Number)) {
										RBtnApptPres.ScreenTip = Strings.Format(Strings.GetString("PresenceFwdTo"), psi.ContactMethod.ToString());
									} else {
										RBtnApptPres.ScreenTip = Strings.Format(Strings.GetString("PresenceFwdTo"), psi.ContactMethod.Number);
									}
								}
							} else if (psi.ForwardMode == PresenceCommon.PresenceForwardMode.DoNotDisturb) {
								RBtnApptPres.ScreenTip = Strings.GetString("DoNotDisturb");
							}
						}
					}
				}
			}
			catch (Exception ex) {
				Log("RBtnCalPres_OnClick Error: " + ex.Message);
			}
		}
		/// <summary>
		/// Shares the calendar handler, so both presence buttons on appointments behave alike.
		/// </summary>
		private void RBtnApptPres_OnClick(object sender, IRibbonControl control, bool pressed) {
			RBtnCalPres_OnClick(sender, control, pressed);
		}
		/// <summary>
		/// Both this and the next handler pass only the sender on to btnSetPresence_Click.
		/// </summary>
		private void btnUcCurPres_OnClick(object sender, IRibbonControl control, bool pressed) {
			btnSetPresence_Click(sender);
		}
		private void btnUcPresSet_OnClick(object sender, IRibbonControl control, bool pressed) {
			btnSetPresence_Click(sender);
		}
		#endregion
		/// <summary>
		/// Bundles an appointment with its presence schedule item in one object.
		/// </summary>
		internal class ApptWaitArgs {
			internal Outlook.AppointmentItem Appointment;
			internal PresenceCommon.PresenceScheduleItem Schedule;

			internal ApptWaitArgs(Outlook.AppointmentItem appt, PresenceCommon.PresenceScheduleItem sched) {
				Appointment = appt;
				Schedule = sched;
			}
		}
		/// <summary>
		/// Dial is the first member, value 0, and so the default.
		/// </summary>
		internal enum CallAction {
			Dial,
			Transfer,
			Conference
		}
		/// <summary>
		/// Sequential layout keeps X then Y as two consecutive 32-bit integers, the shape of the
		/// Win32 POINT, for marshalling.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		public struct POINT {
			public int X;
			public int Y;
		}
    }
}
