// The tests' shared host: the phone-system stand-in in-process (or as its own process), the Outlook stand-in with
// a few contacts, and the add-in (AddinModule) started through ADXHost as the example starts it. No tests of its own.
// One server on fixed ports: tests never run in parallel, and no two test runs (nor a run and the README's start)
// may share a machine's loopback at once.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.Remoting;
using System.Threading;
using System.Xml.Serialization;
using AddinExpress.MSO;
using Microsoft.Win32;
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
        const string PHONE_KEY = @"Software\TorvoTix\CtiPhone";

        /// <summary>The in-process server; null in phone-application mode.</summary>
        public Server Server { get; }
        /// <summary>Phone-application mode: ZalraTix.exe as its own process (the add-in looks for it by name).</summary>
        public Process App { get; }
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
        /// <param name="phoneApp">phone-application mode (UseSharedServices false): the server runs as the process App</param>
        protected AddinFixture(string version, Action<UcSettings> settings = null, bool waitOnline = true, bool phoneApp = false)
        {
            if (phoneApp)
            {
                // registered as the phone application's installer does: the add-in runs from a shadow copy here
                using (RegistryKey rk = Registry.CurrentUser.CreateSubKey(PHONE_KEY))
                    rk.SetValue("Exe", Path.Combine(Bin, "ZalraTix.exe"));
                // as a shell's child: Mono reports a child of its own under another name than "ZalraTix"
                App = Process.Start(new ProcessStartInfo("bash", "-c 'mono ZalraTix.exe; exit'")
                    { WorkingDirectory = Bin, UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true });
                while (!App.StandardOutput.ReadLine().StartsWith("ZalraTix stand-in")) { }
                App.StandardOutput.ReadLine();   // its commands
            }
            else
            {
                Server = new Server();
                Server.Start(Path.Combine(Bin, "PhoneServer.xml"));
            }
            try
            {
                if (Directory.Exists(WorkPath))
                    Directory.Delete(WorkPath, true);
                Directory.CreateDirectory(WorkPath);
                UcSettings s = ReadSettings(Path.Combine(Bin, "SampleUcSettings.xml"));
                s.UseSharedServices = !phoneApp;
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

        public static AddinFixture Start(string version = DefaultVersion, Action<UcSettings> settings = null, bool waitOnline = true, bool phoneApp = false)
        {
            return new AddinFixture(version, settings, waitOnline, phoneApp);
        }

        /// <summary>A console command to App (e.g. "speed"); its answer up to the "(end of ...)" line.</summary>
        public List<string> AppCommand(string command)
        {
            App.StandardInput.WriteLine(command);
            var lines = new List<string>();
            for (string l = App.StandardOutput.ReadLine(); l != null && !l.StartsWith("(end of"); l = App.StandardOutput.ReadLine())
                lines.Add(l);
            return lines;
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

        /// <summary>Runs a method of the add-in's as its own caller does (an event handler, a timer's callback).</summary>
        public static object Call(object obj, string name, params object[] args) => obj.GetType().GetMethod(name, Any).Invoke(obj, args);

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

        /// <summary>Waits (10 s at most) until the handler of a click made with Click(name, false) has returned.</summary>
        public static void Returned(IAsyncResult click)
        {
            Assert.True(click.AsyncWaitHandle.WaitOne(TimeSpan.FromSeconds(10)), "the click's handler did not return");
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
                if (App != null)
                {
                    App.StandardInput.WriteLine("quit");
                    App.WaitForExit();
                    using (RegistryKey rk = Registry.CurrentUser.CreateSubKey(PHONE_KEY))
                        rk.DeleteValue("Exe", false);
                    // Mono keeps the add-in's proxy of the server's CtiManager under the URI an in-process server
                    // publishes next (and it stays reachable): forget it, as the end of Outlook's process would
                    var uris = (Hashtable)typeof(RemotingServices).GetField("uri_hash", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
                    lock (uris)
                        foreach (string uri in new[] { "CtiManager", "RmtMgr", "PresenceService" })
                            uris.Remove(uri);
                }
                else
                    Server.Stop();
            }
        }
    }
}
