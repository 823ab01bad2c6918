// Jobs 10 (screen pop), 11 (settings dialog) and 12 (About box), and the rules they rest on: the pop settings,
// the dialog's Cancel, and a connection restart together with an activity change.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Office.Interop.Outlook;
using RPApi;
using Xunit;

namespace CygnusAddIn.Tests
{
    public class ScreenPopTests : IClassFixture<AddinFixture>
    {
        readonly AddinFixture f;

        public ScreenPopTests(AddinFixture fixture) { f = fixture; }

        /// <summary>
        /// The contact is saved with a country code and a space, so the pop only happens if the
        /// lookup matches numbers by more than exact text; the second ring checks that an unknown
        /// number is searched for yet opens no window.
        /// </summary>
        [Fact]
        public void RingingCallOpensTheCallersContact()
        {
            // the contact's number is written in another form than the caller id
            ContactItem pat = f.Host.Invoke(() =>
            {
                var c = (ContactItem)f.Outlook.CreateItem(OlItemType.olContactItem);
                c.FirstName = "Pat";
                c.LastName = "Caller";
                c.HomeTelephoneNumber = "+1 5551234567";
                // Save puts the contact in the store before the ring, and it is built inside
                // Host.Invoke like every other Outlook call here, so the object model is always
                // reached from the host's thread.
                c.Save();
                return c;
            });
            f.Server.Ring("101", "5551234567", "Pat");
            Assert.True(AddinFixture.WaitFor(() => Shows(f, pat)), "no inspector shows the caller's contact");
            // The call entry's name is checked apart from the pop: it must read first name, a
            // space, then last name.
            Assert.Equal("Pat Caller", Entry(f, "5551234567")?.ContactName);
            f.Server.HangUp("5551234567");

            // The inspector count is taken before the unknown ring; since the log line proves the
            // search has run, an equal count afterwards means nothing popped, not that nothing has
            // popped yet.
            int open = Inspectors(f).Count;
            f.Server.Ring("101", "5550000", "Nobody");
            Assert.True(AddinFixture.WaitFor(() => AddinFixture.Log().Contains("Searching [Contacts] for number 5550000")));
            Assert.Equal(open, Inspectors(f).Count);
            f.Server.HangUp("5550000");
        }

        internal static List<object> Inspectors(AddinFixture f)
        {
            // Inspectors.Item is 1-based, hence a range starting at 1 for Count items; with no
            // inspector open the list is empty.
            return f.Host.Invoke(() => Enumerable.Range(1, f.Outlook.Inspectors.Count).Select(i => f.Outlook.Inspectors.Item(i).CurrentItem).ToList());
        }

        /// <summary>
        /// Contains compares with Equals, so this holds only if an inspector hands back an item
        /// equal to the one the test saved.
        /// </summary>
        internal static bool Shows(AddinFixture f, ContactItem c) => Inspectors(f).Contains(c);

        /// <summary>The add-in's call entry of the caller.</summary>
        internal static CallTableEntry Entry(AddinFixture f, string caller)
        {
            // The module's client is private and is read by reflection; when Find matches nothing
            // the result is null, which the callers absorb with their ?. operators.
            object client = f.Field<object>("m_client");
            // The client's own event lock is held during the search so call events cannot change
            // the list mid-search; entries without a FirstCall are skipped rather than
            // dereferenced.
            lock (AddinFixture.Field(client, "_EventLock"))
                return ((CallEntryList)AddinFixture.Field(client, "m_callEntries")).Find(e => e.FirstCall != null && e.FirstCall.CallerID == caller);
        }
    }

    /// <summary>
    /// Each case starts its own add-in, because the pop options are set at start through the
    /// settings callback and cannot come from a shared fixture.
    /// </summary>
    public class ScreenPopRuleTests
    {
        /// <summary>
        /// Second row traced: ringing is false, so nothing shows while ringing; answer pops the
        /// outside caller after Answer; all is true, so the inside call from 102 pops too. With the
        /// first row the outside caller pops on ringing but the inside call does not.
        /// </summary>
        [Theory]
        [InlineData(true, false, false)]   // on ringing, outside calls only (the default)
        [InlineData(false, true, true)]    // on answer, all calls
        [InlineData(false, false, false)]  // no pop: the caller's name only
        public void PopFollowsTheSettings(bool ringing, bool answer, bool all)
        {
            using (var f = AddinFixture.Start(settings: s =>
            {
                s.CrmSettings.PopRinging = ringing;
                s.CrmSettings.PopAnswer = answer;
                s.CrmSettings.PopAllCalls = all;
            }))
            {
                ContactItem john = f.Contacts[0], mary = f.Contacts[1];
                f.Server.Ring("101", "5551234", "John");
                // Waiting for the name first means the lookup is finished, so the immediate Shows
                // check that follows fairly tests whether a pop happened on ringing.
                Assert.True(AddinFixture.WaitFor(() => ScreenPopTests.Entry(f, "5551234")?.ContactName == "John Doe"), "the call entry has no name");
                Assert.Equal(ringing, ScreenPopTests.Shows(f, john));
                f.Server.Answer("101");
                // A 3-second WaitFor that returns false is how the test asserts no pop; when
                // ringing is true the contact is already open and this passes at once.
                Assert.Equal(ringing || answer, AddinFixture.WaitFor(() => ScreenPopTests.Shows(f, john), 3));
                f.Server.HangUp("5551234");

                // Caller id 102 is the extension of the second seeded contact, so it can only
                // match as an inside call, which pops only when PopAllCalls is set.
                f.Server.Ring("101", "102", null);   // an inside call from Mary Jones's extension
                f.Server.Answer("101");
                Assert.Equal((ringing || answer) && all, AddinFixture.WaitFor(() => ScreenPopTests.Shows(f, mary), 3));
            }
        }
    }

    public class SettingsDialogTests
    {
        /// <summary>
        /// Every test deletes this file first, so finding it after a click shows the dialog wrote
        /// it, not an earlier run.
        /// </summary>
        static string SettingsFile => Path.Combine(AddinFixture.WorkPath, "UcSettings.xml");

        /// <summary>
        /// Sets the pop options, highlighted dial with Ctrl+F8, voicemail access and a contact
        /// folder picked in a nested dialog, then checks the file, the log, exactly one new
        /// highlight-dial start, the hidden profile on the server and the status.
        /// </summary>
        [Fact]
        public void OkSavesTheSettingsAndAppliesThem()
        {
            using (var f = AddinFixture.Start())
            {
                File.Delete(SettingsFile);
                // Passing false makes Click return an IAsyncResult instead of waiting, because the
                // dialog is modal and the click finishes only once it closes; Returned later
                // checks that it did.
                IAsyncResult clicked = f.Host.Click("adxRBSettings", false);
                Form dlg = OpenForm(f, "frmSettings");
                f.Host.Invoke(() =>
                {
                    Page(dlg, "btnPop");
                    Ctl<RadioButton>(dlg, "rbAnswer").Checked = true;
                    Ctl<RadioButton>(dlg, "rbAll").Checked = true;
                    Page(dlg, "btnDial");
                    Ctl<CheckBox>(dlg, "chkEnableHighlightedDial").Checked = true;
                    Ctl<UcHighlightDial>(dlg, "UcHighlightDial").CurrentHotkey = Keys.Control | Keys.F8;
                    Page(dlg, "btnPresence");
                    Ctl<CheckBox>(dlg, "chkEnableVM").Checked = true;
                    Ctl<TextBox>(dlg, "txtVmPassword").Text = "4321";
                    Page(dlg, "btnPop");
                    Button pick = Ctl<Button>(dlg, "btnPick");
                    // BeginInvoke queues the click, so this Invoke returns before the picker's
                    // modal loop starts; a direct PerformClick would block here until the picker
                    // closed.
                    dlg.BeginInvoke(new Action(pick.PerformClick));   // the folder picker is modal too
                });
                Form picker = OpenForm(f, "PickFolder");
                f.Host.Invoke(() =>
                {
                    ListBox list = Ctl<ListBox>(picker, "lstFolders");
                    // Selection is by object, so the default Contacts folder has to be one of the
                    // list's items for the pick to take.
                    list.SelectedItem = f.Outlook.Session.GetDefaultFolder(OlDefaultFolders.olFolderContacts);
                    Ctl<Button>(picker, "btnOK").PerformClick();
                });
                // The hidden picker and the filled label show the pick has reached the settings
                // dialog before OK is pressed.
                Assert.True(AddinFixture.WaitFor(() => f.Host.Invoke(() => !picker.Visible && Ctl<Label>(dlg, "lblFolder").Text.Length > 0)));
                // The count is taken before OK, so the check afterwards sees exactly one start
                // caused by applying the settings.
                int highlightStarts = Count("AddInClient.StartHighlightDial");
                f.Host.Invoke(() => Ctl<Button>(dlg, "btnOK").PerformClick());
                Assert.True(AddinFixture.WaitFor(() => File.Exists(SettingsFile), 5), "UcSettings.xml not saved");
                AddinFixture.Returned(clicked);
                UcSettings s = AddinFixture.ReadSettings(SettingsFile);
                Assert.True(s.CrmSettings.PopAnswer && s.CrmSettings.PopAllCalls && !s.CrmSettings.PopRinging);
                Assert.True(s.EnableHighlightDial);
                // Keys.ToString on Control | F8 lists the flags as "F8, Control", and that is the
                // form written to the file.
                Assert.Equal("F8, Control", s.DialHotkey);
                Assert.Equal(@"\\Personal Folders\Contacts", s.ContactFolder);
                // The same folder path in the log as the search folder shows the saved setting was
                // also applied to the lookup.
                Assert.Contains(@"Outlook Search Folder = \\Personal Folders\Contacts", AddinFixture.Log());
                Assert.Equal(highlightStarts + 1, Count("AddInClient.StartHighlightDial"));
                // the hidden voicemail profile in the server's store
                HiddenProfile vm = ((Dictionary<string, HiddenProfile>)AddinFixture.Field(Manager(f), "hidden")).Values.Single();
                // Single fails when the server's store holds no hidden profile or more than one,
                // so saving must leave exactly one voicemail profile.
                Assert.True(vm.EnableAccess);
                Assert.Equal("4321", vm.Password);
                // Online at the end shows that applying these settings did not leave the
                // connection down.
                Assert.Equal(StatusCodes.Online, f.Status);
            }
        }

        [Fact]
        public void CancelKeepsAndOkRestartsTheConnection()
        {
            using (var f = AddinFixture.Start())
            {
                File.Delete(SettingsFile);
                // Cancel must run first so its checks see the start state; after OK the user name
                // and device owner would already have changed.
                foreach (string button in new[] { "btnCancel", "btnOK" })
                {
                    IAsyncResult clicked = f.Host.Click("adxRBSettings", false);
                    Form dlg = OpenForm(f, "frmSettings");
                    f.Host.Invoke(() =>
                    {
                        Ctl<TextBox>(dlg, "txtUser").Text = "mjones";
                        Ctl<TextBox>(dlg, "txtPassword").Text = "5678";
                        Page(dlg, "btnPresence");
                        Ctl<CheckBox>(dlg, "chkMonitorActivity").Checked = true;   // an activity change with the restart (Shutdown drops the monitor)
                        Ctl<Button>(dlg, button).PerformClick();
                    });
                    // saved at once, not by the connection monitor's next pass (15 s)
                    Assert.Equal(button == "btnOK", AddinFixture.WaitFor(() => File.Exists(SettingsFile), 5));
                    AddinFixture.Returned(clicked);
                    if (button == "btnCancel")
                    {
                        // After Cancel the settings object still holds the original user, the
                        // status is Online and the extension has only the original owner, so
                        // nothing was restarted.
                        Assert.Equal("jsmith", f.Field<UcSettings>("mySettings").UserName);
                        Assert.Equal(StatusCodes.Online, f.Status);
                        Assert.Equal(new[] { "vm/Outlook/jsmith" }, Owners(f, "101"));
                    }
                }
                // The file read here is the one written in the OK round.
                UcSettings s = AddinFixture.ReadSettings(SettingsFile);
                Assert.Equal("mjones", s.UserName);
                Assert.True(s.MonitorActivity);
                // the connection restarts as mjones (the PBX grants no UC licence, so the extension stays 101)
                Assert.True(AddinFixture.WaitFor(() => Owners(f, "101").SequenceEqual(new[] { "vm/Outlook/mjones" })), "owners " + string.Join(", ", Owners(f, "101")));
                // Online again after the owner change shows the restarted connection accepted the
                // new credentials.
                Assert.True(AddinFixture.WaitFor(() => f.Status == StatusCodes.Online));
            }
        }

        [Fact]
        public void OkWithoutAClientSavesTheSettings()
        {
            using (var f = AddinFixture.Start())
            {
                // The client is kept and put back in finally, so the fixture is torn down with the
                // client it started.
                object client = f.Field<object>("m_client");
                AddinFixture.SetField(f.Module, "m_client", null);   // as before the add-in makes it
                try
                {
                    File.Delete(SettingsFile);
                    IAsyncResult clicked = f.Host.Click("adxRBSettings", false);
                    Form dlg = OpenForm(f, "frmSettings");
                    f.Host.Invoke(() =>
                    {
                        Page(dlg, "btnPop");
                        Ctl<RadioButton>(dlg, "rbAnswer").Checked = true;
                        Ctl<Button>(dlg, "btnOK").PerformClick();
                    });
                    AddinFixture.Returned(clicked);
                    // The saved file proves OK writes the settings even with no client to apply
                    // them to.
                    Assert.True(AddinFixture.ReadSettings(SettingsFile).CrmSettings.PopAnswer);
                }
                finally
                {
                    AddinFixture.SetField(f.Module, "m_client", client);
                }
            }
        }

        [Fact]
        public void ToolsMenuEntryOpensTheSettingsBeforeOutlook2010()
        {
            using (var f = AddinFixture.Start("12.0"))
            {
                // the add-in's own Tools entry, put in place of the designer's under the same tag
                IAsyncResult clicked = f.Host.Click("cdbf1fb8-95fa-435e-84d9-19e6f71cbda4", false);
                Form dlg = OpenForm(f, "frmSettings");
                f.Host.Invoke(() => Ctl<Button>(dlg, "btnCancel").PerformClick());
                AddinFixture.Returned(clicked);
            }
        }

        /// <summary>Who has the extension open on the server.</summary>
        static string[] Owners(AddinFixture f, string extension)
        {
            // Walks the server manager's private Devices by reflection and matches on Number; the
            // result is null when no device has that number.
            foreach (object d in (System.Collections.IEnumerable)AddinFixture.Field(Manager(f), "Devices"))
                if ((string)AddinFixture.Field(d, "Number") == extension)
                    return ((IEnumerable<string>)AddinFixture.Field(d, "Owners")).ToArray();
            return null;
        }

        /// <summary>
        /// Manager is a non-public instance property of the server object, so it is read by
        /// reflection.
        /// </summary>
        static object Manager(AddinFixture f) => f.Server.GetType().GetProperty("Manager", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(f.Server);

        /// <summary>
        /// Splitting on the text gives one more piece than there are occurrences: two occurrences
        /// give three pieces, minus one is 2.
        /// </summary>
        static int Count(string text) => AddinFixture.Log().Split(new[] { text }, StringSplitOptions.None).Length - 1;

        internal static Form OpenForm(AddinFixture f, string name)
        {
            Form form = null;
            // Polls on the host thread for a visible form with that Name; the assignment inside
            // the lambda keeps the form found on the last poll, which is returned, and the assert
            // fails with the name if none appears.
            Assert.True(AddinFixture.WaitFor(() => (form = f.Host.Invoke(() => System.Windows.Forms.Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.Name == name && x.Visible))) != null), name + " did not open");
            return form;
        }

        /// <summary>
        /// Searching all children finds controls in nested containers; Single throws when no
        /// control or several controls have the name, and the cast throws when the type differs.
        /// </summary>
        internal static T Ctl<T>(Control parent, string name) where T : Control => (T)parent.Controls.Find(name, true).Single();

        /// <summary>Shows a page of the settings dialog (its button on the left tool strip).</summary>
        static void Page(Form dlg, string button) => Ctl<ToolStrip>(dlg, "tsLeft").Items[button].PerformClick();
    }

    /// <summary>
    /// Each loop turn reads the label and closes the box with OK before asserting, so a wrong text
    /// still leaves no modal dialog open on the shared add-in.
    /// </summary>
    public class AboutTests : IClassFixture<AddinFixture>
    {
        readonly AddinFixture f;

        public AboutTests(AddinFixture fixture) { f = fixture; }

        [Fact]
        public void AboutAndNecButtonsShowTheExtension()
        {
            foreach (string button in new[] { "adxRBAbout", "RBtnNec" })
            {
                IAsyncResult clicked = f.Host.Click(button, false);
                Form about = SettingsDialogTests.OpenForm(f, "frmAbout");
                string text = f.Host.Invoke(() => SettingsDialogTests.Ctl<Label>(about, "lblAbout").Text);
                f.Host.Invoke(() => SettingsDialogTests.Ctl<Button>(about, "btnOK").PerformClick());
                Assert.Contains("Extension: 101", text);
                // The label must carry the add-in assembly's four-part version exactly as
                // Version.ToString writes it.
                Assert.Contains(typeof(AddinModule).Assembly.GetName().Version.ToString(), text);
                AddinFixture.Returned(clicked);
            }
        }
    }
}
