// Stands in for what Outlook and the Add-in Express framework do to an add-in module (the host side; plain):
// a main (STA) thread with a message loop that creates, initialises, clicks and shuts down the module.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace AddinExpress.MSO
{
    /// <summary>The host's hidden main window. As the loop's main form it takes the quit (ExitThread): under Mono,
    /// a loop without one gets its quit posted to the first loop the process ran, so a second host never ended.</summary>
    class HiddenForm : Form
    {
        protected override void SetVisibleCore(bool value) { base.SetVisibleCore(false); }
    }

    public class ADXHost
    {
        readonly Thread thread;
        readonly List<IAsyncResult> clicks = new List<IAsyncResult>();
        Control window;
        Outlook.Application app;

        /// <summary>Starts the host main thread and its message loop; throws when the thread can't make its window
        /// (e.g. no display).</summary>
        public ADXHost()
        {
            var ready = new ManualResetEvent(false);
            Exception failed = null;
            thread = new Thread(() =>
            {
                // Outlook survives an add-in's unhandled exception; it is written to stderr here.
                Application.ThreadException += (s, e) => Console.Error.WriteLine(e.Exception);
                try
                {
                    window = new HiddenForm();
                    IntPtr handle = window.Handle;
                }
                catch (Exception e)
                {
                    failed = e;
                }
                ready.Set();
                if (failed == null)
                    Application.Run(new ApplicationContext((Form)window));
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            ready.WaitOne();
            if (failed != null)
                throw new InvalidOperationException("Outlook's main window could not be made", failed);
        }

        public Thread MainThread => thread;
        public ADXAddinModule Module { get; private set; }

        /// <summary>Runs the action on the main thread and waits for it; its exception is rethrown here.</summary>
        public void Invoke(Action action) { Invoke<object>(() => { action(); return null; }); }

        public T Invoke<T>(Func<T> func)
        {
            try { return (T)window.Invoke(func); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
        }

        public ADXAddinModule Start(Type moduleType, Outlook.Application outlook, string hostVersion = null)
        {
            return Start(() => (ADXAddinModule)Activator.CreateInstance(moduleType), outlook, hostVersion);
        }

        /// <summary>On the main thread: creates the module, hands it Outlook and its version (default: outlook.Version),
        /// connects its ADXOutlookAppEvents, raises AddinInitialize, Outlook's Startup and the first ExplorerActivate.</summary>
        public ADXAddinModule Start(Func<ADXAddinModule> factory, Outlook.Application outlook, string hostVersion = null)
        {
            app = outlook;
            Invoke(() =>
            {
                if (hostVersion != null) app.Version = hostVersion;
                Module = factory();
                Module.HostApplication = app;
                Module.HostVersion = app.Version;
                Module.MessageWindow = window;
                foreach (var events in Module.GetContainer().Components.OfType<ADXOutlookAppEvents>())
                    events.ConnectTo(app);
                Module.RaiseAddinInitialize();
                app.Start();
                app.ActiveExplorer()?.Activate();
            });
            return Module;
        }

        /// <summary>Clicks the module's command-bar or ribbon button of that name (see Controls), on the main
        /// thread; waits for the handler unless wait is false (e.g. when it opens a modal dialog): then the
        /// result tells when the handler has returned (a dialog's modal loop still runs messages as it ends).</summary>
        public IAsyncResult Click(string controlName, bool wait = true)
        {
            Action click = Invoke(() =>
            {
                object c = Named().FirstOrDefault(n => n.Name == controlName).Control;
                if (c is ADXCommandBarButton b && b.Enabled && b.Visible) return (Action)b.PerformClick;
                if (c is ADXRibbonButton r && r.Enabled && r.Visible) return (Action)r.PerformClick;
                throw new InvalidOperationException(controlName + " is not an enabled, visible button of the module");
            });
            if (!wait)
            {
                IAsyncResult pending = window.BeginInvoke(click);
                lock (clicks) clicks.Add(pending);
                return pending;
            }
            Invoke(click);
            return null;
        }

        /// <summary>The module's command-bar and ribbon controls with their state: those held in its fields, then
        /// those it added at run time to its command bars, named by their ControlTag. A command-bar control
        /// removed from its bar is gone, as in Office.</summary>
        public List<(string Name, string Caption, bool Enabled, bool Visible)> Controls()
        {
            return Invoke(() => Named().Select(n => n.Control is ADXCommandBarControl c ? (n.Name, c.Caption, c.Enabled, c.Visible)
                : n.Control is ADXRibbonCustomControl r ? (n.Name, r.Caption, r.Enabled, r.Visible) : default).ToList());
        }

        List<(string Name, object Control)> Named()
        {
            var fields = Module.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Select(f => (f.Name, Control: f.GetValue(Module))).ToList();
            var list = fields.Where(f => f.Control is ADXCommandBarControl c ? c.Owner != null : f.Control is ADXRibbonCustomControl).ToList();
            var seen = new HashSet<object>(list.Select(f => f.Control));
            foreach (ADXCommandBar bar in fields.Select(f => f.Control).OfType<ADXCommandBar>())
                foreach (ADXCommandBarControl c in Descendants(bar.Controls))
                    if (seen.Add(c)) list.Add((c.ControlTag, c));
            return list;
        }

        static IEnumerable<ADXCommandBarControl> Descendants(ADXBaseControlCollection controls)
        {
            return controls.SelectMany(c => new[] { c }.Concat(c is ADXCommandBarPopup p ? Descendants(p.Controls) : Enumerable.Empty<ADXCommandBarControl>()));
        }

        /// <summary>Outlook quits: Quit, AddinBeginShutdown, the module is disposed, the main thread ends. Windows
        /// still open (a dialog of a click that has not returned) are closed first and their clicks let return, so
        /// that the quit ends the main loop, not a dialog's modal loop. Throws when the main thread does not end.</summary>
        public void Shutdown()
        {
            Invoke(() =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f != window).ToList())
                    f.Close();
            });
            lock (clicks)
                foreach (IAsyncResult click in clicks)
                    click.AsyncWaitHandle.WaitOne(TimeSpan.FromSeconds(30));
            Invoke(() =>
            {
                app.Quit();
                Module.RaiseAddinBeginShutdown();
                Module.Dispose();
                Application.ExitThread();
            });
            if (!thread.Join(TimeSpan.FromSeconds(30)))
                throw new TimeoutException("Outlook's main thread did not end");
        }
    }
}
