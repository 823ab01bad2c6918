// Jobs 2-9: dial the selected or the open contact, supervised and blind transfer, conference, hang-up, speed dial
// and highlight dial, each from the entry points of the Outlook versions (14.0 ribbons, 12.0 command bars and
// toolbar popups, 11.0 the context menu built at run time); results seen in the phone-system stand-in.
using System;
using System.Diagnostics;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Microsoft.Office.Interop.Outlook;
using RPApi;
using Xunit;

namespace CygnusAddIn.Tests
{
    public class CallTests
    {
        /// <summary>
        /// Attribute arguments must be constants, so the default version is copied here for the
        /// InlineData rows.
        /// </summary>
        const string V14 = AddinFixture.DefaultVersion;
        /// <summary>
        /// The Calls form of one call: extension 101 (jsmith) connected to John's business number
        /// 5551234 over trunk 1; the outside number answers at once, so there is no Ringing step.
        /// </summary>
        const string JOHN = "101 (jsmith) Connected, 5551234 Connected trunk 1";

        /// <summary>
        /// Each row gives the version and then the control for the business number and the control
        /// for the mobile number; a "/24" suffix means the second entry of the popup that the
        /// control opens.
        /// </summary>
        [Theory]
        [InlineData(V14, "adxRBDial1", "adxRibbonButton2")]
        [InlineData("12.0", "adxBtnDial1", "adxBtnMainDial/24")]
        [InlineData("11.0", "Dial0", "Dial1")]
        public void DialSelectedContact(string version, string business, string mobile)
        {
            using (var f = AddinFixture.Start(version))
            {
                // Created on the host thread, with no telephone numbers, for the refusal at the
                // end.
                ContactItem none = NewContact(f, "Nobody", "Nonum");
                f.Select(f.Contacts[0]);
                Click(f, business);
                Expect(f, JOHN);
                // A second dial during the call must leave the call list exactly as it was.
                Click(f, business);   // the phone can't dial during a call
                Expect(f, JOHN);
                // Hung up from the far end, so the add-in has to follow a server event rather than
                // its own command; the empty string means no calls are left.
                f.Server.HangUp("5551234");
                Expect(f, "");
                Click(f, mobile);
                Expect(f, "101 (jsmith) Connected, 19195550100 Connected trunk 1");
                f.Server.HangUp("19195550100");

                f.Select(none);   // no numbers: nothing to dial
                // With no numbers the click is expected to throw InvalidOperationException, and
                // the add-in's log must name the item.
                Assert.Throws<InvalidOperationException>(() => Click(f, business));
                Assert.Contains("No numbers for item Nobody Nonum", AddinFixture.Log());
            }
        }

        [Theory]
        [InlineData(V14, "adxRBContactDial1", "adxRBContactDial2")]
        [InlineData("12.0", "adxBtnInspectorDial/8", "adxBtnInspectorDial/24")]
        public void DialOpenContact(string version, string business, string mobile)
        {
            using (var f = AddinFixture.Start(version))
            {
                // Display opens the contact in an inspector, so the inspector's dial controls are
                // the ones clicked.
                f.Host.Invoke(() => f.Contacts[0].Display());
                Click(f, business);
                Expect(f, JOHN);
                f.Server.HangUp("5551234");
                Expect(f, "");
                Click(f, mobile);
                Expect(f, "101 (jsmith) Connected, 19195550100 Connected trunk 1");

                ContactItem none = NewContact(f, "Nobody", "Nonum");
                f.Host.Invoke(() => none.Display());   // no numbers: no dial entries
                // For a contact without numbers, no visible control whose name starts with
                // adxRBContactDial may exist.
                Assert.DoesNotContain(f.Host.Controls(), c => c.Name.StartsWith("adxRBContactDial") && c.Visible);
                Assert.Contains("No numbers for item Nobody Nonum", AddinFixture.Log());
            }
        }

        [Theory]
        [InlineData(V14, "adxRBSuper1", "adxRibbonButton17")]
        [InlineData("12.0", "adxBtnMainTransfer/8", "adxBtnSuper1")]
        [InlineData("11.0", "T:0", "adxBtnMainTransfer/8")]
        public void SupervisedTransfer(string version, string first, string second)
        {
            using (var f = AddinFixture.Start(version))
            {
                // The user's extension 101 calls John; the test waits until the add-in reports the
                // connected call before it starts a transfer.
                f.Server.Ring("5551234", "101", null);   // the user's phone calls John
                Expect(f, JOHN);
                f.Select(f.Contacts[1]);
                Start(f, "transferPanel", first);
                // The consultation: the first call is held and a second call from 101 rings 102,
                // which is mjones's extension, so it stays Offering until it is answered.
                Expect(f, "101 (jsmith) Holding, 5551234 Connected trunk 1 | 101 (jsmith) Ringing consult, 102 (mjones) Offering");
                // Complete must stay disabled while the consulted party has not answered.
                Assert.False(f.Host.Invoke(() => PanelButton(f, "transferPanel", "btnOK").Enabled), "Complete before the answer");
                f.Server.Answer("102");
                Press(f, "transferPanel", "btnOK");
                // Completing the transfer drops 101 and leaves John connected to mjones.
                Expect(f, "5551234 Connected trunk 1, 102 (mjones) Connected");
                f.Server.HangUp("102");

                f.Server.Ring("5551234", "101", null);
                Expect(f, JOHN);
                f.Select(f.Contacts[2]);
                Start(f, "transferPanel", second);
                Expect(f, "101 (jsmith) Holding, 5551234 Connected trunk 1 | 101 (jsmith) Ringing consult, 103 Offering");
                // Cancel ends the consultation to 103 and must give back the held call, which
                // shows as JOHN again.
                Press(f, "transferPanel", "btnCancel");   // back to the held call
                Expect(f, JOHN);
            }
        }

        [Theory]
        [InlineData(V14, "adxRBBlind1", "adxRibbonButton26")]
        [InlineData("12.0", "adxBtnBlind1", "adxBtnBlind2")]
        [InlineData("11.0", "B:0", "B:1")]
        public void BlindTransfer(string version, string business, string mobile)
        {
            using (var f = AddinFixture.Start(version))
            {
                f.Select(f.Contacts[1]);
                // With no call to transfer the click must change nothing.
                Click(f, business);   // no call to transfer
                Expect(f, "");
                f.Server.Ring("5551234", "101", null);
                Expect(f, JOHN);
                Click(f, business);
                // A blind transfer drops 101 at once and leaves John ringing mjones's extension.
                Expect(f, "5551234 Ringing trunk 1, 102 (mjones) Offering");
                f.Server.Answer("102");
                Expect(f, "5551234 Connected trunk 1, 102 (mjones) Connected");
                f.Server.HangUp("102");

                f.Server.Ring("5551234", "101", null);
                Expect(f, JOHN);
                Click(f, mobile);
                // The mobile number is an outside number, so it connects at once over a second
                // trunk.
                Expect(f, "5551234 Connected trunk 1, 5559876 Connected trunk 2");
            }
        }

        [Theory]
        [InlineData(V14, "adxRBConf1", "adxRibbonButton9")]
        [InlineData("12.0", "adxBtnMainConf/8", "adxBtnConf1")]
        [InlineData("11.0", "C:0", "adxBtnMainConf/8")]
        public void Conference(string version, string first, string second)
        {
            using (var f = AddinFixture.Start(version))
            {
                f.Server.Ring("5551234", "101", null);
                Expect(f, JOHN);
                // Bob (103) is called first and the conference is cancelled, so that the later
                // completion starts from a plain call.
                f.Select(f.Contacts[2]);   // cancelled: back to the call
                Start(f, "confPanel", first);
                Expect(f, "101 (jsmith) Holding, 5551234 Connected trunk 1 | 101 (jsmith) Ringing consult, 103 Offering");
                Press(f, "confPanel", "btnCancel");
                Expect(f, JOHN);
                f.Select(f.Contacts[1]);
                Start(f, "confPanel", first);
                Expect(f, "101 (jsmith) Holding, 5551234 Connected trunk 1 | 101 (jsmith) Ringing consult, 102 (mjones) Offering");
                Assert.False(f.Host.Invoke(() => PanelButton(f, "confPanel", "btnOK").Enabled), "Complete before the answer");
                f.Server.Answer("102");
                Press(f, "confPanel", "btnOK");
                // The expected three-party state, in which every party carries the conference
                // mark.
                const string conf = "101 (jsmith) Connected conference, 5551234 Connected trunk 1 conference, 102 (mjones) Connected conference";
                Expect(f, conf);

                f.Select(f.Contacts[2]);   // a third party, cancelled: back to the conference
                Start(f, "confPanel", second);
                // Adding a fourth party holds 101's leg of the conference while it consults 103;
                // the Replace touches only that leg.
                Expect(f, conf.Replace("101 (jsmith) Connected", "101 (jsmith) Holding") + " | 101 (jsmith) Ringing consult, 103 Offering");
                Press(f, "confPanel", "btnCancel");
                Expect(f, conf);
            }
        }

        [Fact]
        public void CallsJoinTheConferenceEntry()
        {
            using (var f = AddinFixture.Start())
            {
                // m_client is the add-in's private telephony client; m_callXref maps call handles
                // to its call table entries.
                object client = f.Field<object>("m_client");
                var xref = (System.Collections.Generic.Dictionary<int, CallTableEntry>)AddinFixture.Field(client, "m_callXref");
                f.Server.Ring("5551234", "101", null);
                Expect(f, JOHN);
                f.Select(f.Contacts[1]);
                Start(f, "confPanel", "adxRBConf1");
                f.Server.Answer("102");
                Press(f, "confPanel", "btnOK");
                const string conf3 = "101 (jsmith) Connected conference, 5551234 Connected trunk 1 conference, 102 (mjones) Connected conference";
                Expect(f, conf3);
                // confCall is set by the add-in's own event handling, so the test polls for it for
                // 5 s at most before using its handle.
                Assert.True(AddinFixture.WaitFor(() => AddinFixture.Field(client, "confCall") != null, 5), "the add-in missed the conference");
                // The conference's entry, compared by reference below.
                CallTableEntry conf = xref[((CallDescriptor)AddinFixture.Field(client, "confCall")).Handle];

                // events the stand-in never sends, handed to the handler as the event monitor does
                // a held call on the conference's line joins its entry
                AddinFixture.Call(client, "CallStateChange", new CallDescriptor { Handle = 0x7001, State = CallStates.Holding, Address = 1 });
                // Assert.Same checks that the held call's handle maps to the same entry object,
                // not to a copy.
                Assert.Same(conf, xref[0x7001]);
                // while a third party is called: a new conference call, already connected, gets the entry
                f.Select(f.Contacts[2]);
                // The V14 row's second conference control, used while the conference is already
                // up.
                Start(f, "confPanel", "adxRibbonButton9");
                Expect(f, conf3.Replace("101 (jsmith) Connected", "101 (jsmith) Holding") + " | 101 (jsmith) Ringing consult, 103 Offering");
                AddinFixture.Call(client, "CallStateChange", new CallDescriptor { Handle = 0x7003, State = CallStates.Connected, Address = 1, IsConferenceCall = true });
                Assert.Same(conf, xref[0x7003]);
                // a call of its own extended into the conference moves to that entry and stays a live call
                AddinFixture.Call(client, "CallStateChange", new CallDescriptor { Handle = 0x7002, State = CallStates.Connected, Address = 2 });
                // The same handle is first connected on address 2 and then moved into the
                // conference, so the test covers a call that already has an entry of its own.
                AddinFixture.Call(client, "CallStateChange", new CallDescriptor { Handle = 0x7002, State = CallStates.ExtendConference, Address = 2 });
                Assert.Same(conf, xref[0x7002]);
                // The call must still be in m_calls with the ExtendConference state, not be
                // removed as ended.
                Assert.Equal(CallStates.ExtendConference, ((CallDescriptorList)AddinFixture.Field(client, "m_calls")).Find(0x7002)?.State);
            }
        }

        [Theory]
        [InlineData(V14, "adxRBDrop", "adxRBContactDrop")]
        [InlineData("12.0", "adxBtnMainDial/60", "adxBtnInspectorDial/60")]
        public void HangUp(string version, string explorer, string inspector)
        {
            using (var f = AddinFixture.Start(version))
            {
                f.Select(f.Contacts[0]);
                // With no call the click either throws or does nothing, depending on the control,
                // so the exception is swallowed.
                try { Click(f, explorer); }   // no call: Hang Up disabled (the button refuses the click, the entry does nothing)
                catch (InvalidOperationException) { }
                f.Server.Ring("5551234", "101", null);
                Expect(f, JOHN);
                Click(f, explorer);
                Expect(f, "");
                f.Host.Invoke(() => f.Contacts[0].Display());
                // This time 101 calls mjones's extension and the test answers for her, so the
                // inspector's Hang Up has a call between two extensions to end.
                f.Server.Ring("102", "101", null);
                f.Server.Answer("102");
                Expect(f, "101 (jsmith) Connected, 102 (mjones) Connected");
                Click(f, inspector);
                Expect(f, "");
            }
        }

        [Theory]
        [InlineData(V14, "adxRBSpeed")]
        [InlineData("12.0", "adxBtnSpeed")]
        [InlineData("11.0", "SpeedDial")]
        public void AddToSpeedDial(string version, string control)
        {
            // Phone-application mode: the server runs as its own process, so f.Server is null here
            // and results are read through AppCommand.
            using (var f = AddinFixture.Start(version, phoneApp: true))
            {
                ContactItem none = NewContact(f, "Nobody", "Nonum");
                foreach (ContactItem c in new[] { f.Contacts[0], f.Contacts[1], none })   // the last has no number: refused
                {
                    f.Select(c);
                    Click(f, control);
                }
                // Only the two contacts with numbers get speed-dial slots, numbered in the order
                // they were added.
                Assert.Equal(new[] { "1: John Doe 5551234; Mobile 19195550100", "2: Mary Jones 102; Mobile 5559876" }, f.AppCommand("speed"));
                Assert.Contains("Unable to add /Nobody Nonum to speed dial", AddinFixture.Log());
            }
        }

        [Fact]
        public void DialHighlightedText()
        {
            // The settings hook turns highlight dial on and sets F9 as the hotkey before the
            // add-in starts.
            using (var f = AddinFixture.Start(settings: s => { s.EnableHighlightDial = true; s.DialHotkey = "F9"; }))
            {
                // The hotkey has to be registered before it is pressed, so the test waits for the
                // log line.
                Assert.True(AddinFixture.WaitFor(() => AddinFixture.Log().Contains("Registered hot key F9")));
                Highlight("(555) 123-4567");
                // The highlighted "(555) 123-4567" is dialed as the digits 5551234567.
                Expect(f, "101 (jsmith) Connected, 5551234567 Connected trunk 1");
                Highlight("(555) 123-4567");   // the phone can't dial during a call
                Assert.True(AddinFixture.WaitFor(() => AddinFixture.Log().Contains("Invalid state for Dial")));
                f.Server.HangUp("5551234567");
                // Text containing words is refused, and the log quotes the text.
                Highlight("call 555-1234");
                Assert.True(AddinFixture.WaitFor(() => AddinFixture.Log().Contains("Invalid text 'call 555-1234'")));
                Highlight("102");
                // 102 is an extension, so this call rings instead of connecting.
                Expect(f, "101 (jsmith) Ringing, 102 (mjones) Offering");
            }
        }

        // The stand-in's calls (call | call), each party with its state, without call numbers and handles.
        static string Calls(AddinFixture f) => Regex.Replace(string.Join(" | ", f.Server.ListCalls()), @"call \d+: | #[0-9a-f]+", "");

        /// <summary>Waits for the calls, then for the add-in to have their features (its mask as the device's).</summary>
        static void Expect(AddinFixture f, string calls)
        {
            // The result of WaitFor is ignored; the Assert.Equal that follows reports the expected
            // and actual lists when the wait times out.
            AddinFixture.WaitFor(() => Calls(f) == calls);
            Assert.Equal(calls, Calls(f));
            // The calls alone are not enough: the add-in must also have taken in their events,
            // which shows when its m_curMask equals the device's FeatureMask.
            object client = f.Field<object>("m_client");
            Assert.True(AddinFixture.WaitFor(() => (TelephonyFeatures)AddinFixture.Field(client, "m_curMask")
                == ((RPCtiDevice)AddinFixture.Field(client, "m_device")).FeatureMask), "the add-in missed the call events");
        }

        /// <summary>
        /// Built on the host thread; Invoke returns the saved item to the test thread.
        /// </summary>
        static ContactItem NewContact(AddinFixture f, string first, string last)
        {
            return f.Host.Invoke(() =>
            {
                var c = (ContactItem)f.Outlook.CreateItem(OlItemType.olContactItem);
                c.FirstName = first;
                c.LastName = last;
                c.Save();
                return c;
            });
        }

        /// <summary>Right-click, then a click on the control; "control/y": the entry at height y (8 and 24 the
        /// first two numbers, 60 End Call after them) of the popup menu the control opens, chosen with the mouse.</summary>
        static void Click(AddinFixture f, string control)
        {
            // The item context menu is shown first, because some versions' entries (11.0's) exist
            // only once it is open.
            f.Host.Invoke(() => f.Outlook.ShowItemContextMenu());
            // For example "adxBtnMainDial/24" splits into the control "adxBtnMainDial" and the
            // height 24.
            string[] c = control.Split('/');
            if (c.Length == 1)
            {
                // A plain click returns only after its handler has run.
                f.Host.Click(control);
                return;
            }
            // The false form returns at once with an IAsyncResult, since the popup is modal and
            // would otherwise block the test thread.
            IAsyncResult clicked = f.Host.Click(c[0], false);   // the menu is modal
            // a click beside the menu then closes it if the entry was disabled
            Run("xdotool", "mousemove 5 1000 sleep 0.3 search --sync --onlyvisible --name \"Menu PopUp\" mousemove --window %1 20 " + c[1]
                + " click 1 sleep 0.3 mousemove 5 1000 click 1");
            // The handler must have returned within 10 s, whether or not the entry was enabled.
            AddinFixture.Returned(clicked);
        }

        /// <summary>Clicks the control and, where it only opens the transfer or conference window, presses Start.</summary>
        static void Start(AddinFixture f, string panel, string control)
        {
            // A control either starts the consultation at once or only opens the panel; Pending,
            // read on the host thread, tells which case applies.
            Click(f, control);
            if (!f.Host.Invoke(() => ((TorvoTix.CtiClient.ConfPanel)AddinFixture.Field(f.Field<object>("m_client"), panel)).Pending))
                Press(f, panel, "btnOK");
        }

        /// <summary>Presses the button of the transfer or conference window once it is enabled.</summary>
        static void Press(AddinFixture f, string panel, string button)
        {
            // Polls for up to 20 s, reading Enabled on the host thread each time.
            Assert.True(AddinFixture.WaitFor(() => f.Host.Invoke(() => PanelButton(f, panel, button).Enabled)), button + " stays disabled");
            // PerformClick runs on the host thread, like a real press.
            f.Host.Invoke(() => PanelButton(f, panel, button).PerformClick());
        }

        static Button PanelButton(AddinFixture f, string panel, string button)
        {
            // Controls.Find searches the panel's child controls recursively; the first match is
            // taken, and with no match the indexing throws.
            return (Button)((Control)AddinFixture.Field(f.Field<object>("m_client"), panel)).Controls.Find(button, true)[0];
        }

        /// <summary>Highlights the text (owns the X PRIMARY selection) and presses the hotkey F9.</summary>
        static void Highlight(string text)
        {
            // xclip takes ownership of the PRIMARY selection and, with -loops 1, exits after the
            // selection has been read once.
            using (Process p = Process.Start(new ProcessStartInfo("xclip", "-quiet -loops 1 -selection primary") { UseShellExecute = false, RedirectStandardInput = true }))
            {
                p.StandardInput.Write(text);
                // Closing its input hands xclip the complete text.
                p.StandardInput.Close();
                // This gives xclip 300 ms to own the selection before the hotkey makes the add-in
                // read it.
                System.Threading.Thread.Sleep(300);
                Run("xdotool", "key F9");
                // If the add-in never reads the selection, xclip would wait forever, so it is
                // killed after 5 s.
                if (!p.WaitForExit(5000))
                    p.Kill();
            }
        }

        /// <summary>
        /// Waits for the tool to exit; its exit code is ignored.
        /// </summary>
        static void Run(string exe, string args)
        {
            using (Process p = Process.Start(new ProcessStartInfo(exe, args) { UseShellExecute = false }))
                p.WaitForExit();
        }
    }
}
