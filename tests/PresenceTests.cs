// Jobs 13 (presence for an open appointment), 14 (presence follows save, close and delete), 15 (presence
// for an appointment selected in the calendar), 16 (orphaned entries removed when presence comes up),
// 17 (away/active from PC idle time), and the rules they rest on. Results are read from the stand-in
// presence server (user jsmith) through its remoting contract.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Forms = System.Windows.Forms;
using Microsoft.Office.Interop.Outlook;
using PresenceClient;
using PresenceCommon;
using RPApi;
using Xunit;

namespace CygnusAddIn.Tests
{
    public class PresenceTests
    {
        /// <summary>Started Online with presence up (its first sync done).</summary>
        static AddinFixture Start(Action<UcSettings> settings = null)
        {
            var f = AddinFixture.Start(settings: settings);
            Assert.True(AddinFixture.WaitFor(() => AddinFixture.Log().Contains("Synchronize Outlook Appointments Complete")), "presence did not come up");
            return f;
        }

        /// <summary>The server's presence data for jsmith (a copy).</summary>
        static PresenceContactItem User(AddinFixture f)
        {
            return Service(f).GetContact("jsmith");
        }

        static IPresenceService Service(AddinFixture f)
        {
            return (IPresenceService)Activator.GetObject(typeof(IPresenceService), "tcp://127.0.0.1:" + f.Server.Config.SharedServicesPort + "/PresenceService");
        }

        static PresenceScheduleItem Entry(AddinFixture f, AppointmentItem appt)
        {
            return User(f).FutureEvents.Cast<PresenceScheduleItem>().SingleOrDefault(i => i.ForeignID == appt.EntryID);
        }

        static AppointmentItem Appointment(AddinFixture f, string subject = null, bool save = true)
        {
            return f.Host.Invoke(() =>
            {
                var a = (AppointmentItem)f.Outlook.CreateItem(OlItemType.olAppointmentItem);
                a.Subject = subject;
                if (save)
                    a.Save();
                return a;
            });
        }

        /// <summary>Clicks the control, fills the presence editor it opens and presses OK (or Cancel).</summary>
        static void Edit(AddinFixture f, string control, PresenceStates status, PresenceForwardMode mode = PresenceForwardMode.None,
            string name = "", string number = "", bool ok = true)
        {
            IAsyncResult clicked = f.Host.Click(control, false);
            PresenceEditor dlg = null;
            Assert.True(AddinFixture.WaitFor(() => (dlg = f.Host.Invoke(() => Editors().FirstOrDefault(e => e.Visible && e.btnOK.IsHandleCreated))) != null, 10),
                control + " opened no presence editor");
            f.Host.Invoke(() =>
            {
                dlg.cboStatus.SelectedItem = dlg.cboStatus.Items.Cast<PresenceStateDescriptor>().First(d => d.State == status);
                dlg.cboForward.SelectedIndex = (int)mode;
                dlg.txtForwardName.Text = name;
                dlg.txtForwardNumber.Text = number;
                (ok ? dlg.btnOK : dlg.btnCancel).PerformClick();
            });
            AddinFixture.Returned(clicked);
        }

        static System.Collections.Generic.IEnumerable<PresenceEditor> Editors() => Forms.Application.OpenForms.OfType<PresenceEditor>();

        static (string Caption, int Image, string Tip) Shown(AddinFixture f, string button)
        {
            return f.Host.Invoke(() =>
            {
                var b = (AddinExpress.MSO.ADXRibbonButton)AddinFixture.Field(f.Module, button);
                return (b.Caption, b.Image, b.ScreenTip);
            });
        }

        [Fact]
        public void OpenAppointmentShowsAndSetsPresence()
        {
            using (var f = Start(s => { s.ApplyPresenceDefault = true; s.UseProfile = true; s.DefaultProfile = "Lunch"; }))
            {
                // an appointment with an entry on the server shows it
                AppointmentItem trip = Appointment(f, "Trip");
                Service(f).UpdateScheduledEvent("jsmith", new PresenceScheduleItem
                {
                    ForeignID = trip.EntryID, Status = PresenceStates.Vacation, ForwardMode = PresenceForwardMode.Forward,
                    ContactMethod = new NameAndNumber { Name = "Mary Jones", Number = "102" },
                });
                f.Host.Invoke(() => trip.Display());
                Assert.Equal(("Vacation", (int)PresenceStates.Vacation, "Forward to Mary Jones (102)"), Shown(f, "RBtnPresenceState"));
                // another appointment's window comes and goes: Set Presence edits the trip's own entry, no new one
                AppointmentItem other = Appointment(f, "Other");
                f.Host.Invoke(() => { other.Display(); other.Close(); });
                Edit(f, "RBtnSetPresence", PresenceStates.Meeting);
                f.Host.Invoke(() => trip.Close());
                Assert.Single(User(f).FutureEvents.Cast<PresenceScheduleItem>(), i => i.ForeignID == trip.EntryID);

                // a new appointment gets the default profile (case-insensitive UniqueID): status and subject
                AppointmentItem appt = Appointment(f, save: false);
                f.Host.Invoke(() => appt.Display());
                Assert.Equal("Lunch", appt.Subject);
                Assert.Equal("Lunch", Shown(f, "RBtnPresenceState").Caption);
                Assert.Equal((int)PresenceStates.Lunch, Shown(f, "btnUcCurPres").Image);

                // Set Presence: the editor's choice is shown
                Edit(f, "RBtnSetPresence", PresenceStates.Meeting, PresenceForwardMode.Forward, "102", "102");
                Assert.Equal(("Meeting", (int)PresenceStates.Meeting, "Forward to 102"), Shown(f, "RBtnPresenceState"));
                Edit(f, "btnUcPresSet", PresenceStates.OutOfOffice, PresenceForwardMode.DoNotDisturb);
                Assert.Equal(("Out Of Office", (int)PresenceStates.OutOfOffice, "Do Not Disturb"), Shown(f, "btnUcCurPres"));
                Assert.Null(Entry(f, appt));   // kept until saved (job 14)
            }
        }

        [Fact]
        public void PresenceFollowsSaveCloseAndDelete()
        {
            using (var f = Start())
            {
                // a new appointment: its first save has no EntryID yet (AppointmentWait)
                AppointmentItem appt = Appointment(f, "Review", save: false);
                f.Host.Invoke(() => { appt.Location = "Room 1"; appt.Display(); });
                Edit(f, "RBtnSetPresence", PresenceStates.Meeting, PresenceForwardMode.Forward, "Mary Jones", "102");
                f.Host.Invoke(() => appt.Save());
                Assert.True(AddinFixture.WaitFor(() => Entry(f, appt) != null, 5), "the first save left no linked entry");
                PresenceScheduleItem e = Entry(f, appt);
                Assert.Equal((PresenceStates.Meeting, "Review", "Room 1", appt.Start, appt.End, "102"),
                    (e.Status, e.Title, e.Location, e.StartTime, e.ReturnTime, e.ContactMethod.Number));

                // a later save updates it, close keeps it
                f.Host.Invoke(() => { appt.Subject = "Design review"; appt.Start = appt.Start.AddHours(1); appt.Save(); appt.Close(); });
                e = Entry(f, appt);
                Assert.Equal(("Design review", appt.Start), (e.Title, e.StartTime));
                Assert.Single(User(f).FutureEvents);

                // an existing appointment: presence set in its window goes to the server on its close, not another window's
                AppointmentItem other = Appointment(f, "Dentist");
                f.Host.Invoke(() => other.Display());
                Edit(f, "RBtnSetPresence", PresenceStates.OutOfOffice);
                f.Host.Invoke(() => { f.Contacts[0].Display(); f.Contacts[0].Close(); });
                Assert.Null(Entry(f, other));
                f.Host.Invoke(() => other.Close());
                Assert.Equal(PresenceStates.OutOfOffice, Entry(f, other).Status);

                // delete: from the calendar and from its own window
                f.Select(appt);
                f.Host.Invoke(() => appt.Delete());
                f.Host.Invoke(() => other.Display());
                f.Host.Invoke(() => other.Delete());
                Assert.Empty(User(f).FutureEvents);
            }
        }

        [Fact]
        public void CalendarSelectionShowsAndSavesPresence()
        {
            using (var f = Start())
            {
                AppointmentItem lunch = Appointment(f, "Lunch"), other = Appointment(f, "Other");
                f.Select(lunch);
                Assert.Equal(("Neutral", (int)PresenceStates.Neutral), (Shown(f, "RBtnApptPres").Caption, Shown(f, "RBtnApptPres").Image));
                Edit(f, "RBtnCalPres", PresenceStates.Lunch, PresenceForwardMode.DoNotDisturb);
                PresenceScheduleItem e = Entry(f, lunch);   // saved at once
                Assert.Equal((PresenceStates.Lunch, PresenceForwardMode.DoNotDisturb, lunch.Start, lunch.End), (e.Status, e.ForwardMode, e.StartTime, e.ReturnTime));
                Assert.Equal(("Lunch", (int)PresenceStates.Lunch, "Do Not Disturb"), Shown(f, "RBtnApptPres"));

                // shown again from the server after another selection; the button edits the same entry
                f.Select(other);
                Assert.Equal("Neutral", Shown(f, "RBtnApptPres").Caption);
                f.Select(lunch);
                Assert.Equal("Lunch", Shown(f, "RBtnApptPres").Caption);
                Edit(f, "RBtnApptPres", PresenceStates.Sick, PresenceForwardMode.Forward, "Voice mail", "800");
                Assert.Equal(("Sick", "Forward to Voice mail (800)"), (Shown(f, "RBtnApptPres").Caption, Shown(f, "RBtnApptPres").Tip));
                Assert.Equal((PresenceStates.Sick, "800"), (Entry(f, lunch).Status, Entry(f, lunch).ContactMethod.Number));
                Assert.Single(User(f).FutureEvents);
            }
        }

        [Fact]
        public void OrphanedEntriesAreDeletedWhenPresenceComesUp()
        {
            using (var f = Start())
            {
                AppointmentItem[] appts = { Appointment(f, "Kept"), Appointment(f, "Gone 1"), Appointment(f, "Gone 2") };
                foreach (AppointmentItem a in appts)
                    Service(f).UpdateScheduledEvent("jsmith", new PresenceScheduleItem { ForeignID = a.EntryID, Title = a.Subject, Status = PresenceStates.Meeting });
                Service(f).UpdateScheduledEvent("jsmith", new PresenceScheduleItem { Title = "not from Outlook", Status = PresenceStates.Sick });

                // the appointments go while the add-in is offline
                f.Field<UcSettings>("mySettings").CtiEnabled = false;
                f.Field<AutoResetEvent>("m_signal").Set();
                Assert.True(AddinFixture.WaitFor(() => f.Status == StatusCodes.Offline));
                f.Host.Invoke(() => { appts[1].Delete(); appts[2].Delete(); });
                Assert.Equal(4, User(f).FutureEvents.Count);

                f.Field<UcSettings>("mySettings").CtiEnabled = true;
                f.Field<AutoResetEvent>("m_signal").Set();
                Assert.True(AddinFixture.WaitFor(() => AddinFixture.Log().Split(new[] { "Synchronize Outlook Appointments Complete" }, StringSplitOptions.None).Length == 3));
                Assert.Equal(new[] { "Kept", "not from Outlook" }, User(f).FutureEvents.Cast<PresenceScheduleItem>().Select(e => e.Title).OrderBy(t => t));
            }
        }

        [Fact]
        public void CancelClearedAndUnchosenPresenceSaveNothing()
        {
            using (var f = Start(s => { s.ApplyPresenceDefault = true; s.DefaultPresence = "Vacation"; }))
            {
                AppointmentItem appt = Appointment(f, "Plain");
                f.Select(appt);
                Edit(f, "RBtnCalPres", PresenceStates.Lunch, ok: false);
                Edit(f, "RBtnCalPres", PresenceStates.Cleared);
                Assert.Empty(User(f).FutureEvents);

                // a new appointment gets the default state (no profile: its subject is left); Cancel keeps it
                AppointmentItem fresh = Appointment(f, save: false);
                f.Host.Invoke(() => fresh.Display());
                Edit(f, "RBtnSetPresence", PresenceStates.Sick, ok: false);
                Assert.Equal(("Vacation", (string)null), (Shown(f, "RBtnPresenceState").Caption, fresh.Subject));
                f.Host.Invoke(() => fresh.Close());
                Assert.Empty(User(f).FutureEvents);
            }
        }

        [Fact]
        public void DeletingTheCurrentEntryEndsPresence()
        {
            using (var f = Start())
            {
                AppointmentItem appt = Appointment(f, "Now");
                Service(f).SetPresence("jsmith", new PresenceScheduleItem { ForeignID = appt.EntryID, Status = PresenceStates.Meeting });
                f.Select(appt);
                Assert.Equal("Meeting", Shown(f, "RBtnApptPres").Caption);
                f.Host.Invoke(() => appt.Delete());
                Assert.Null(User(f).CurrentDetails);
            }
        }

        [Fact]
        public void DisallowedPresenceStaysOffAtKeepAlive()
        {
            // the host's flags file disallows presence
            using (var f = AddinFixture.Start(settings: s => File.WriteAllText(Path.Combine(AddinFixture.WorkPath, "AddinFlags.ini"), "[Flags]\nAllowPresence=false\n")))
            {
                object client = f.Field<object>("m_client");
                AddinFixture.Call(client, "KeepAliveProc", new object[] { null });
                Assert.DoesNotContain("KeepAlive Error", AddinFixture.Log());
                Assert.Null(AddinFixture.Field(client, "myPresenceClient"));
            }
        }

        /// <summary>
        /// The shortest timeout the settings take is one minute of real idle time on the display: reached
        /// at once when nothing touched the test display for a minute, else waited for (once).
        /// </summary>
        [Fact]
        public void IdleTimeSetsAwayAndInputActive()
        {
            using (var f = AddinFixture.Start(settings: s => { s.MonitorActivity = true; s.ActivityTimeout = 1; }))
            {
                Assert.True(AddinFixture.WaitFor(() => f.DeviceState("101") == UcClientStates.Away, 90), "not Away after a minute idle");
                Process.Start("xdotool", "mousemove_relative 5 5").WaitForExit();
                Assert.True(AddinFixture.WaitFor(() => f.DeviceState("101") == UcClientStates.Active, 10), "not Active after input");
            }
        }

        [Fact]
        public void CallWhileAwayWithoutAnActivityMonitor()
        {
            // a user the PBX does not know: the extension opens without an activity monitor
            using (var f = AddinFixture.Start(settings: s => { s.UserName = "nobody"; s.MonitorActivity = true; }))
            {
                object client = f.Field<object>("m_client");
                f.Server.SetUserStatus("jsmith", UcClientStates.Away);
                Assert.True(AddinFixture.WaitFor(() => ((DeviceDescriptor)AddinFixture.Field(client, "m_devDesc")).UcState == UcClientStates.Away));
                f.Server.Ring("101", "5551234", "Bob");
                f.Server.Answer("101");
                Assert.True(AddinFixture.WaitFor(() => AddinFixture.Field(client, "actCall") != null), "the add-in missed the connected call");
                // the event once more, as the event monitor's thread delivers it: nothing may escape the handler
                AddinFixture.Call(client, "CallStateChange", AddinFixture.Field(client, "actCall"));
            }
        }
    }
}
