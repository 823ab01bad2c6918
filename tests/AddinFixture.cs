// The tests' shared host: the phone-system stand-in in-process, the Outlook stand-in with a few contacts, and
// the add-in (AddinModule) started through ADXHost as the example starts it. No tests of its own.
// One server on fixed ports: tests never run in parallel, and every `dotnet test` run in this tree goes through
//   flock /tmp/cygnus-tests.lock xvfb-run -a dotnet test ...
// so that runs of several developers in the same tree wait for each other.
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Xml.Serialization;
using AddinExpress.MSO;
using CygnusAddIn;
using Microsoft.Office.Interop.Outlook;
using PhoneServer;
using RPApi;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CygnusAddIn.Tests
{
    /// <summary>
    /// As a class fixture (IClassFixture&lt;AddinFixture&gt;): started for Outlook 14.0.0.4760 with the sample
    /// settings and Online. A test class that wants another version or settings derives from it
    /// (base(version, settings)); a test that needs its own run uses AddinFixture.Start(...) in a using.
    /// Each start begins with an empty work folder (its own, under the test output: XDG_DATA_HOME).
    /// </summary>
    public class AddinFixture : IDisposable
    {
        public const string DefaultVersion = "14.0.0.4760";
        public static readonly string Bin = AppDomain.CurrentDomain.BaseDirectory;
        public static readonly string WorkPath, CommonPath;
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        public Server Server { get; }
        public Application Outlook { get; }
        public ContactItem[] Contacts { get; }
        public ADXHost Host { get; }
        public AddinModule Module { get; }
        bool stopped;

        static AddinFixture()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Bin, "data"));
            WorkPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "NEC-i", "PC Phone");
            // on Windows the installer makes the common folder
            CommonPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "NEC-i", "PC Phone");
            Directory.CreateDirectory(CommonPath);
        }

        public AddinFixture() : this(DefaultVersion) { }

        /// <param name="settings">changes to the sample UcSettings.xml before the start</param>
        /// <param name="waitOnline">wait (20 s at most) until the add-in is Online</param>
        protected AddinFixture(string version, Action<UcSettings> settings = null, bool waitOnline = true)
        {
            Server = new Server();
            Server.Start(Path.Combine(Bin, "PhoneServer.xml"));
            try
            {
                if (Directory.Exists(WorkPath))
                    Directory.Delete(WorkPath, true);
                Directory.CreateDirectory(WorkPath);
                UcSettings s = ReadSettings(Path.Combine(Bin, "SampleUcSettings.xml"));
                settings?.Invoke(s);
                using (StreamWriter w = File.CreateText(Path.Combine(WorkPath, "UcSettings.xml")))
                    new XmlSerializer(typeof(UcSettings)).Serialize(w, s);
                Outlook = new Application();
                Contacts = new[]
                {
                    AddContact("John", "Doe", "5551234", "19195550100"),   // outside numbers: answer at once
                    AddContact("Mary", "Jones", "102", "5559876"),         // 102 is mjones's extension: rings
                    AddContact("Bob", "Brown", "103", "5550001"),
                };
                Host = new ADXHost();
                Module = (AddinModule)Host.Start(typeof(AddinModule), Outlook, version);
                if (waitOnline)
                    Assert.True(WaitFor(() => Status == StatusCodes.Online), "the add-in did not come Online; status " + Status);
            }
            catch
            {
                Dispose();
                throw;
            }
        }

        public static AddinFixture Start(string version = DefaultVersion, Action<UcSettings> settings = null, bool waitOnline = true)
        {
            return new AddinFixture(version, settings, waitOnline);
        }

        ContactItem AddContact(string first, string last, string business, string mobile)
        {
            ContactItem c = (ContactItem)Outlook.CreateItem(OlItemType.olContactItem);
            c.FirstName = first;
            c.LastName = last;
            c.BusinessTelephoneNumber = business;
            c.MobileTelephoneNumber = mobile;
            c.Save();
            return c;
        }

        public static UcSettings ReadSettings(string path)
        {
            using (StreamReader r = File.OpenText(path))
                return (UcSettings)new XmlSerializer(typeof(UcSettings)).Deserialize(r);
        }

        /// <summary>The add-in's connection status (its private m_status).</summary>
        public StatusCodes Status => Field<StatusCodes>("m_status");

        /// <summary>A private field of the module, e.g. Field&lt;object&gt;("m_client").</summary>
        public T Field<T>(string name) => (T)Field(Module, name);

        public static object Field(object obj, string name) => obj.GetType().GetField(name, Any).GetValue(obj);

        public static void SetField(object obj, string name, object value) => obj.GetType().GetField(name, Any).SetValue(obj, value);

        /// <summary>Polls every 100 ms until the condition holds; false after the timeout.</summary>
        public static bool WaitFor(Func<bool> condition, int seconds = 20)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!condition())
            {
                if (DateTime.Now > end)
                    return false;
                Thread.Sleep(100);
            }
            return true;
        }

        /// <summary>The add-in's log so far (AddInLogs in the work folder; the in-process server writes to it too).</summary>
        public static string Log()
        {
            string text = string.Empty;
            foreach (string f in Directory.GetFiles(Path.Combine(WorkPath, "AddInLogs")))
                using (var r = new StreamReader(new FileStream(f, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                    text += r.ReadToEnd();
            return text;
        }

        /// <summary>The UC state the server holds for the extension: Disconnected while no client has it open.</summary>
        public UcClientStates DeviceState(string extension)
        {
            var manager = (ICtiManager)Server.GetType().GetProperty("Manager", Any).GetValue(Server);
            return manager.ListDevices().Find(d => d.Number == extension).UcState;
        }

        /// <summary>On the host's main thread: the explorer shows the item's folder with the item selected.</summary>
        public void Select(object item)
        {
            Host.Invoke(() =>
            {
                Explorer e = Outlook.ActiveExplorer();
                MAPIFolder folder = Outlook.Session.GetDefaultFolder(item is ContactItem ? OlDefaultFolders.olFolderContacts : OlDefaultFolders.olFolderCalendar);
                if (e.CurrentFolder != folder)
                    e.CurrentFolder = folder;
                e.ClearSelection();
                e.AddToSelection(item);
            });
        }

        /// <summary>The control's state, read on the main thread.</summary>
        public bool Enabled(string control) => Host.Controls().Find(c => c.Name == control).Enabled;

        /// <summary>Outlook quits (host Shutdown) unless it has; then the server stops. Safe to call twice.</summary>
        public void Dispose()
        {
            if (stopped)
                return;
            stopped = true;
            try
            {
                if (Host != null && Host.MainThread.IsAlive)
                    Host.Shutdown();
            }
            finally
            {
                Server.Stop();
            }
        }
    }
}
