// Jobs 1 (start, trial), 18 (call buttons follow the phone state), 19 (shut down), 20 (register), and the
// connection monitor's rules they rest on.
using System;
using System.IO;
using System.Threading;
using Microsoft.Win32;
using RPApi;
using Xunit;

namespace CygnusAddIn.Tests
{
    /// <summary>
    /// Each test starts its own add-in, because they change the settings or the trial record before
    /// start.
    /// </summary>
    public class StartTests
    {
        /// <summary>
        /// Key under the current user whose Dialer value holds the trial record.
        /// </summary>
        const string TRIAL_KEY = @"Software\TorvoTix\Trial";

        [Fact]
        public void StartReadsConfigConnectsAndOpensTheExtension()
        {
            using (var f = AddinFixture.Start())
            {
                string log = AddinFixture.Log();
                // Bin's trailing slash is trimmed and a newline follows, so the log line must end
                // right at the folder path.
                Assert.Contains("Addin loaded from " + AddinFixture.Bin.TrimEnd('/') + Environment.NewLine, log);
                Assert.DoesNotContain("Unable to locate Config file", log);
                Assert.Contains("Copy master settings to data folder", log);
                Assert.Contains("AddInClient.OpenDevice Succeeded for 101", log);
                Assert.Equal(UcClientStates.Active, f.DeviceState("101"));
            }
        }

        [Fact]
        public void SecondPassWhileOnlineDoesNotReopenTheDevice()
        {
            using (var f = AddinFixture.Start())
            {
                f.Field<AutoResetEvent>("m_signal").Set();   // the monitor's next pass, now
                // The fixed pause gives the woken pass time to run; a reopen would add a second
                // success line.
                Thread.Sleep(3000);
                // Split yields occurrences plus one, so 2 means exactly one success, the one from
                // start.
                Assert.Equal(2, AddinFixture.Log().Split(new[] { "OpenDevice Succeeded" }, StringSplitOptions.None).Length);
                Assert.Equal(StatusCodes.Online, f.Status);
            }
        }

        [Fact]
        public void WrongPasswordKeepsTheDeviceClosed()
        {
            // waitOnline is false because this start must never reach Online.
            using (var f = AddinFixture.Start(settings: s => s.Password = "9999", waitOnline: false))
            {
                // Waiting for the status result line ensures the login attempt finished before the
                // log is searched for the password message.
                Assert.True(AddinFixture.WaitFor(() => AddinFixture.Log().Contains("StartClient:  Status result")));
                Assert.Contains("Incorrect Password for user jsmith", AddinFixture.Log());
                Assert.NotEqual(StatusCodes.Online, f.Status);
                Assert.Equal(UcClientStates.Disconnected, f.DeviceState("101"));
            }
        }

        [Fact]
        public void FirstRunStartsTheTrial()
        {
            // With null the Dialer value is deleted before start, so the add-in sees a first run;
            // the user's old value is restored afterwards.
            WithTrialRecord(null, () =>
            {
                using (AddinFixture.Start())
                    Assert.NotNull(TrialRecord());
            });
        }

        [Fact]
        public void ExpiredTrialKeepsTheDeviceClosed()
        {
            // A round-trip timestamp 61 days back is one day past the 60-day trial.
            WithTrialRecord(DateTime.Now.AddDays(-61).ToString("o"), () =>
            {
                using (var f = AddinFixture.Start(waitOnline: false))
                {
                    Assert.True(AddinFixture.WaitFor(() => AddinFixture.Log().Contains("StartClient:  Trial period expired")));
                    Assert.NotEqual(StatusCodes.Online, f.Status);
                    Assert.DoesNotContain("OpenDevice Succeeded", AddinFixture.Log());
                    Assert.Equal(UcClientStates.Disconnected, f.DeviceState("101"));
                }
            });
        }

        [Fact]
        public void TrialExpiringWhileOnlineGivesNoLicense()
        {
            using (var f = AddinFixture.Start())
            {
                WithTrialRecord(DateTime.Now.AddDays(-61).ToString("o"), () =>
                {
                    // the module's trial as read once the 60 days have passed
                    AddinFixture.SetField(f.Module, "m_trial", new clsTrialPeriod(clsTrialPeriod.TrialApps.Dialer, 60, 999));
                    // Waking the monitor makes it run a pass with the replaced trial object; the
                    // status must turn to NoLicense.
                    f.Field<AutoResetEvent>("m_signal").Set();
                    Assert.True(AddinFixture.WaitFor(() => f.Status == StatusCodes.NoLicense), "status " + f.Status);
                });
            }
        }

        static string TrialRecord()
        {
            // CreateSubKey opens the key and creates it when absent, so reading never fails on a
            // missing key; a missing or non-string value gives null.
            using (RegistryKey rk = Registry.CurrentUser.CreateSubKey(TRIAL_KEY))
                return rk.GetValue("Dialer") as string;
        }

        /// <summary>Runs the body with the trial record set (null: none), then puts the user's record back.</summary>
        static void WithTrialRecord(string value, Action body)
        {
            // The old value is taken before any change so finally can restore it; when it was
            // null, DeleteValue with false removes the value and does not throw if it is already
            // gone.
            string old = TrialRecord();
            Action<string> set = v =>
            {
                using (RegistryKey rk = Registry.CurrentUser.CreateSubKey(TRIAL_KEY))
                    if (v == null) rk.DeleteValue("Dialer", false); else rk.SetValue("Dialer", v);
            };
            set(value);
            try { body(); }
            finally { set(old); }
        }
    }

    /// <summary>
    /// This test leaves the shared add-in offline with CTI switched off.
    /// </summary>
    public class CallButtonTests : IClassFixture<AddinFixture>
    {
        readonly AddinFixture f;

        public CallButtonTests(AddinFixture fixture) { f = fixture; }

        [Fact]
        public void IdleConnectedAndOffline()
        {
            // The buttons follow the selected contact and the phone state: while idle only Dial is
            // enabled.
            f.Select(f.Contacts[0]);
            Assert.True(f.Enabled("adxRMDial"));
            Assert.False(f.Enabled("adxRBDrop"));
            Assert.False(f.Enabled("adxRMTransfer"));

            f.Host.Click("adxRBDial1");   // John Doe's business number, an outside line: connects at once
            Assert.True(AddinFixture.WaitFor(() => f.Enabled("adxRBDrop")), "Drop stays disabled with a connected call");
            Assert.True(f.Enabled("adxRMTransfer"));
            Assert.True(f.Enabled("adxRMConf"));
            f.Server.HangUp("5551234");
            Assert.True(AddinFixture.WaitFor(() => !f.Enabled("adxRBDrop")));

            // CTI switched off (as the settings dialog does): the monitor disconnects on its next pass
            f.Field<UcSettings>("mySettings").CtiEnabled = false;
            f.Field<AutoResetEvent>("m_signal").Set();
            Assert.True(AddinFixture.WaitFor(() => f.Status == StatusCodes.Offline));
            Assert.Equal(UcClientStates.Disconnected, f.DeviceState("101"));
            // Selecting another contact after going offline gives the buttons a new selection to
            // be judged under the offline state.
            f.Select(f.Contacts[1]);
            Assert.False(f.Enabled("adxRMDial"));
            Assert.False(f.Enabled("adxRMTransfer"));
            Assert.False(f.Enabled("adxRMConf"));
        }
    }

    public class ShutdownTests
    {
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void ShutdownReleasesTheConnectionAndSavesSettings(bool quit)
        {
            using (var f = AddinFixture.Start())
            {
                string settings = Path.Combine(AddinFixture.WorkPath, "UcSettings.xml");
                File.Delete(settings);
                // Both ways out, quitting the host or closing its last explorer, must disconnect
                // the device and write the settings with the user name kept.
                if (quit)
                    f.Host.Shutdown();
                else
                    f.Host.Invoke(() => f.Outlook.ActiveExplorer().Close());   // the last explorer
                Assert.Equal(UcClientStates.Disconnected, f.DeviceState("101"));
                Assert.Equal("jsmith", AddinFixture.ReadSettings(settings).UserName);
            }
        }
    }

    public class RegisterTests
    {
        [Fact]
        public void RegisterAndUnregister()
        {
            const string key = @"Software\Microsoft\Office\Outlook\Addins\CygnusAddIn.AddinModule";
            AddinModule.AddinRegister(typeof(AddinModule));
            using (RegistryKey rk = Registry.LocalMachine.OpenSubKey(key))
                Assert.Equal(3, rk.GetValue("LoadBehavior"));
            AddinModule.AddinUnregister(typeof(AddinModule));
            // Unregistering removes the whole key, so OpenSubKey returns null.
            Assert.Null(Registry.LocalMachine.OpenSubKey(key));
        }
    }
}
