/*
 * Handles the Outlook add-in's shutdown, its button state and its Outlook event handling.
 * UninitHandler tears down, under a lock, the connection thread, client, mapper, popup form, held
 * Outlook items, item event sinks and menu objects. EnableButtons and the explorer handlers decide
 * which dial, conference, transfer and drop controls are shown or enabled, from the selected items
 * and the client's capabilities. PresenceReady queues SyncAppointments on the thread pool.
 * SyncAppointments removes presence schedule items whose Outlook item can no longer be found.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;
using System.Reflection;
using System.Timers;

using Outlook = Microsoft.Office.Interop.Outlook;
using Office = Microsoft.Office.Core;

using AddinExpress.MSO;

using PresenceCommon;
using RPApi;
using Constants;

namespace CygnusAddIn {
public partial class AddinModule : AddinExpress.MSO.ADXAddinModule {

	#region Outlook & Collab bar event handlers

	/// <summary>
	/// Each resource is released and its field set to null, so a second call skips what was already
	/// torn down. The lock stops two calls from running the sequence at once.
	/// </summary>
	internal void UninitHandler(bool quitting) {
		lock (this) {
			try {
				Log ("AddInModule.UnInitHandler Called");
				if (connThread != null) {
					Log("UninitHandler:  Stop connection thread");
					connThread.Abort();
					connThread = null;
				}
				// Closing the signal has its own empty catch, so a failure there does not skip the
				// rest of the teardown.
				try { m_signal.Close(); } catch {}
				m_status = StatusCodes.UnknownError;
				if (m_client != null) {
					m_client.Shutdown();
					m_client = null;
				}
				// Settings are written only after initialization has finished, so a
				// half-initialized add-in never overwrites them.
				if (initDone) SaveSettings();
				else Log("UninitHandler: Skip SaveSettings without initialize complete");
				if (m_mapper != null) {
					Log("UninitHandler:  Stop Outlook Mapper");
					m_mapper.Shutdown();
					m_mapper = null;
				}
				if (popForm != null) {
					popForm.Dispose();
					popForm = null;
				}
				if (curExpItem != null) {
					Log ("UninitHandler:  Release Explorer Item");
					ReleaseObject (curExpItem);
					curExpItem = null;
				}
				if (curInspItem != null) {
					Log ("UninitHandler:  Release Inspector Item");
					ReleaseObject (curInspItem);
					curInspItem = null;
				}
				if (currentAppt != null) {
					Log ("UninitHandler:  Release Appointment");
					ReleaseObject (currentAppt);
					currentAppt = null;
				}
				if (expAppt != null) {
					ReleaseObject (expAppt);
					expAppt = null;
				}
				if (curInspector != null) {
					Log ("UninitHandler:  Release current inspector");
					ReleaseObject (curInspector);
					curInspector = null;
				}
				if (curExplorer != null) {
					Log ("UninitHandler:  Release current explorer");
					ReleaseObject (curExplorer);
					curExplorer = null;
				}
				if (itemEvents != null) {
					Log ("UninitHandler:  Remove Inspector Item Events");
					itemEvents.RemoveConnection();
					itemEvents.Dispose();
				}
				if (expItemEvents != null) {
					Log ("UninitHandler:  Remove Explorer Item Events");
					expItemEvents.RemoveConnection();
					expItemEvents.Dispose();
				}
				if (m_menu != null) m_menu = null;
				if (m_popDial != null) {
					Log ("UninitHandler:  Release menu dial");
					ReleaseObject (m_popDial);
					m_popDial = null;
				}
				if (m_popConf != null) {
					Log ("UninitHandler:  Release menu conference");
					ReleaseObject (m_popConf);
					m_popConf = null;
				}
				if (m_popTransfer != null) {
					Log ("UninitHandler:  Release menu transfer");
					ReleaseObject (m_popTransfer);
					m_popTransfer = null;
				}
				if (btnSpeed != null) {
					Log ("UninitHandler:  Release menu speed dial");
					ReleaseObject (btnSpeed);
					btnSpeed = null;
				}
				// The Outlook application object is released only when quitting and only when the
				// host version string starts with "11".
				if (quitting && this.HostVersion.StartsWith("11") && OutlookApp != null) {
					Log ("UninitHandler:  Release Outlook App object");
					ReleaseObject (OutlookApp);
				}
			}
			catch (System.Exception ex) {
				// Any exception stops the remaining releases at that point, but the garbage
				// collection and final log below still run.
				Log ("Shutdown Error: "+ex.Message);
			}
			GC.Collect();
			Log ("UnInitHandler Complete");
		}
	}

	/// <summary>
	/// Blocks the calling thread for about ten seconds, then asks the application to exit and kills
	/// the current process. Every exception is swallowed.
	/// </summary>
	void StopProcess() {
		try {
			Thread.Sleep(10000);
			Log ("Forcing hard shutdown");
			Thread.Sleep(100);
			Application.Exit();
			Process proc = System.Diagnostics.Process.GetCurrentProcess();
			proc.Kill();
		}
		catch {}
	}

	/// <summary>
	/// The inspector and contact-menu controls follow curInspItem, and the main explorer controls
	/// follow curExpItem. Dial depends on IsOnline, while conference, transfer and drop come from
	/// m_client, so m_client must be non-null whenever an item is selected. With no inspector item,
	/// all four inspector controls are disabled whatever the client reports.
	/// </summary>
	internal void EnableButtons (RPApi.TelephonyFeatures mask) {
		if (curInspItem != null) {
			adxBtnInspectorDial.Enabled = IsOnline;
			adxBtnInspectorConf.Enabled = m_client.CanConference;
			adxBtnInspectorTransfer.Enabled = m_client.CanTransfer;
			adxRBContactDrop.Enabled = m_client.CanDrop;
		}
		else {
			adxBtnInspectorDial.Enabled = false;
			adxBtnInspectorConf.Enabled = false;
			adxBtnInspectorTransfer.Enabled = false;
			adxRBContactDrop.Enabled = false;
		}
		// These contact ribbon items copy the inspector button states just set, so they must come
		// after the if/else.
		adxRMContactDial.Enabled = adxBtnInspectorDial.Enabled;
		adxRMContactConf.Enabled = adxBtnInspectorConf.Enabled;
		adxRMContactTransfer.Enabled = adxBtnInspectorTransfer.Enabled;
		if (curExpItem != null) {
			adxBtnMainDial.Enabled = IsOnline;
			adxBtnMainConf.Enabled = m_client.CanConference;
			adxBtnMainTransfer.Enabled = m_client.CanTransfer;
			adxRMDial.Enabled = IsOnline;
			adxRMConf.Enabled = m_client.CanConference;
			adxRMTransfer.Enabled = m_client.CanTransfer;
			adxRBDrop.Enabled = m_client.CanDrop;
		}
		else {
			adxBtnMainDial.Enabled = false;
			adxBtnMainConf.Enabled = false;
			adxBtnMainTransfer.Enabled = false;
			adxRMDial.Enabled = false;
			adxRMConf.Enabled = false;
			adxRMTransfer.Enabled = false;
			adxRBDrop.Enabled = false;
		}
	}

	/// <summary>
	/// Returns at once. The schedule sync runs later on a pool thread.
	/// </summary>
	internal void PresenceReady () {
		// Stick this in the thread pool
		ThreadPool.QueueUserWorkItem(new WaitCallback(SyncAppointments), null);
	}

	/// <summary>
	/// Only schedule items with a non-empty ForeignID are checked. For example, with IDs "A", ""
	/// and "B", where "A" resolves and "B" throws, only "B" is deleted. The "" item is kept.
	/// </summary>
	internal void SyncAppointments (object state) {
		Outlook.NameSpace ns = null;
		Outlook.MAPIFolder calFolder = null;
		Outlook.Items calItems = null;
		Object obj = null;
		System.Collections.Specialized.StringCollection entryIDList = new System.Collections.Specialized.StringCollection();
		// Stale items are collected during the scan and deleted in a second pass after it.
		List <PresenceScheduleItem> todelete = new List <PresenceScheduleItem>();
		try {
			Log ("Synchronize Outlook Appointments with Presence Schedule");
			if (m_client.PresenceAvailable) {
				ns = OutlookApp.GetNamespace ("mapi");
				if (ns != null) {
					PresenceScheduleItem[] items = m_client.GetScheduledItems ();
					if (items != null) {
						for (int ix = 0; ix < items.Length; ix++) {
							if (!String.IsNullOrEmpty (items[ix].ForeignID)) {
								// A lookup that throws counts the same as one that returns null:
								// the item is treated as gone.
								try { obj = ns.GetItemFromID (items[ix].ForeignID, Type.Missing); }
								catch (System.Exception) { obj = null; }
								if (obj == null) {
									todelete.Add (items[ix]);
								}
								else {
									Log (String.Format ("AddInModule.SyncAppointments: Retaining scheduled appointment {0}/{1}", items[ix].Title, items[ix].ForeignID));
								}
							}
						}
						foreach (PresenceScheduleItem psi in todelete) {
							Log (String.Format ("AddInModule.SyncAppointments: Delete scheduled appointment {0}/{1}", psi.Title, psi.ForeignID));
							m_client.DeleteScheduledItem (psi);
						}
					}
				}
			}
		}
		catch (System.Exception ex) {
			Log ("AddInModule.PresenceReady Error: "+ex.Message);
		}
		// Releases run after the try/catch, so the namespace is released even when the sync fails
		// partway.
		if (ns != null) {
			ReleaseObject (ns);
		}
		if (calFolder != null) {
			ReleaseObject (calFolder);
		}
		if (calItems != null) {
			ReleaseObject (calItems);
		}
		Log ("Synchronize Outlook Appointments Complete");
	}

	#endregion

	#region Events handlers

	/// <summary>
	/// Wraps SelectionChange so that no exception from it leaves this event handler.
	/// </summary>
	void adxOutlookEvents_ExplorerSelectionChange (object sender, object explorer)
	{
		try {
			SelectionChange (sender, explorer);
		}
		catch (System.Exception ex) {
			Log ("ExplorerSelectionChange Error: " + ex.Message);
		}
	}

	/// <summary>
	/// expAppt is captured before SetSelectedItem, so that any change to it can be detected at the
	/// end.
	/// </summary>
	void SelectionChange (object sender, object explorer) {
		try {
			Outlook.AppointmentItem prevAppt = expAppt;
			bool isContact = SetSelectedItem();
			if (curExpItem != null) {
				if (isContact) {
					LoadCM (curExpItem);
					Log ("Explorer Selected item = " + curExpItem.FullNameAndCompany);
					// m_is2010 chooses between the ribbon controls (adxRM*) and the main
					// command-bar buttons. In both cases conference and transfer are enabled only
					// while online.
					if (m_is2010) {
						LoadMainRibbon(curExpItem);
						adxRMDial.Enabled = CanDial && IsOnline;
						if (IsOnline) {
							adxRMConf.Enabled = CanConference;
							adxRMTransfer.Enabled = CanTransfer;
						} else {
							adxRMConf.Enabled = false;
							adxRMTransfer.Enabled = false;
						}
					}
					else {
						adxBtnMainDial.Visible = true;
						adxBtnMainTransfer.Visible = true;
						adxBtnMainConf.Visible = true;
						adxBtnMainDial.Enabled = CanDial && IsOnline;
						if (IsOnline) {
							adxBtnMainConf.Enabled = CanConference;
							adxBtnMainTransfer.Enabled = CanTransfer;
						} else {
							adxBtnMainConf.Enabled = false;
							adxBtnMainTransfer.Enabled = false;
						}
					}
				}
			}
			else if (adxBtnMainDial.Visible || adxBtnMainDial.Enabled) {
				adxBtnMainDial.Enabled = false;
				adxBtnMainConf.Enabled = false;
				adxBtnMainTransfer.Enabled = false;
				adxBtnMainDial.Visible = false;
				adxBtnMainTransfer.Visible = false;
				adxBtnMainConf.Visible = false;
				adxRMDial.Enabled = false;
				adxRMConf.Enabled = false;
				adxRMTransfer.Enabled = false;
			}
			// ManageAppointment runs when the appointment changed, including to null, or when one
			// is selected. It is skipped only when there was none before and none now.
			if (!Object.ReferenceEquals (expAppt, prevAppt) || expAppt != null) {
				ManageAppointment();
			}
		}
		catch (System.Exception ex) {
			Log ("ExplorerSelectionChange Error: " + ex.Message);
		}
	}

	/// <summary>
	/// Recreates the client if it is missing and disables the main buttons. If the target folder
	/// holds contacts by default, it queues CheckSelected with an empty string as state. The new
	/// folder object is released whatever its type.
	/// </summary>
	void adxOutlookEvents_ExplorerBeforeFolderSwitch (object sender, AddinExpress.MSO.ADXOlExplorerBeforeFolderSwitchEventArgs e)
	{
		try {
			Log ("Explorer Before Folder Switch");
			if (m_client == null) {
				Log ("Before Folder Switch -- attempt to reinitialize client");
				InitHandler();
			}
			adxBtnMainConf.Enabled = false;
			adxBtnMainDial.Enabled = false;
			adxBtnMainTransfer.Enabled = false;
			Object newFolder = e.NewFolder;
			if (newFolder is Outlook.MAPIFolder) {
				Outlook.MAPIFolder mapiFolder = (Outlook.MAPIFolder)newFolder;
				if (mapiFolder.DefaultItemType == Microsoft.Office.Interop.Outlook.OlItemType.olContactItem) {
					Log ("Default Item Type for Folder " + mapiFolder.Name + " is ContactItem");
					ThreadPool.QueueUserWorkItem (new WaitCallback (CheckSelected), String.Empty);
				}
			}
			ReleaseObject (newFolder);
		}
		catch (System.Exception ex) {
			Log ("BeforeFolderSwitch Error: " + ex.Message);
		}
	}

	#endregion
}
}
