// Stands in for the Add-in Express framework (AddinExpress.MSO, the host framework; plain):
// Outlook application and item event classes, fed by the Outlook stand-in's own events.
using System;
using System.ComponentModel;
using Microsoft.Office.Interop.Outlook;

namespace AddinExpress.MSO
{
    public class ADXOutlookAppEvents : Component
    {
        public ADXOutlookAppEvents(IContainer container) { container.Add(this); }

        public event EventHandler Startup;
        public event EventHandler Quit;
        /// <summary>Raised after each explorer selection change (Office updates its command bars then).</summary>
        public event EventHandler CommandBarsUpdate;
        public event ADXOlExplorer_EventHandler ExplorerActivate;
        public event ADXOlExplorer_EventHandler ExplorerClose;
        public event ADXOlExplorer_EventHandler ExplorerSelectionChange;
        public event ADXOlExplorerBeforeFolderSwitch_EventHandler ExplorerBeforeFolderSwitch;
        public event ADXOlInspector_EventHandler InspectorActivate;
        public event ADXOlInspector_EventHandler InspectorClose;
        public event ADXOlContextMenu_EventHandler ItemContextMenuDisplay;
        public event ADXOlContextMenuClose_EventHandler ContextMenuClose;

        /// <summary>Subscribes to the application's events and those of its explorers and inspectors, present and new.</summary>
        internal void ConnectTo(Application app)
        {
            ApplicationEvents_11_Event ev = app;
            ev.Startup += () => Startup?.Invoke(this, EventArgs.Empty);
            ev.Quit += () => Quit?.Invoke(this, EventArgs.Empty);
            ev.ItemContextMenuDisplay += (bar, selection) => ItemContextMenuDisplay?.Invoke(this, bar, selection);
            ev.ContextMenuClose += menu => ContextMenuClose?.Invoke(this, (ADXOlContextMenu)(int)menu);
            for (int i = 1; i <= app.Explorers.Count; i++) Hook(app.Explorers.Item(i));
            app.Explorers.NewExplorer += Hook;
            for (int i = 1; i <= app.Inspectors.Count; i++) Hook(app.Inspectors.Item(i));
            app.Inspectors.NewInspector += Hook;
        }

        void Hook(Explorer explorer)
        {
            ExplorerEvents_10_Event ev = explorer;
            ev.Activate += () => ExplorerActivate?.Invoke(this, explorer);
            ev.Close += () => ExplorerClose?.Invoke(this, explorer);
            ev.BeforeFolderSwitch += (object newFolder, ref bool cancel) =>
            {
                var e = new ADXOlExplorerBeforeFolderSwitchEventArgs(newFolder);
                ExplorerBeforeFolderSwitch?.Invoke(this, e);
                cancel = e.Cancel;
            };
            ev.SelectionChange += () =>
            {
                ExplorerSelectionChange?.Invoke(this, explorer);
                CommandBarsUpdate?.Invoke(this, EventArgs.Empty);
            };
        }

        void Hook(Inspector inspector)
        {
            InspectorEvents_10_Event ev = inspector;
            ev.Activate += () => InspectorActivate?.Invoke(this, inspector, string.Empty);
            ev.Close += () => InspectorClose?.Invoke(this, inspector, string.Empty);
        }
    }

    /// <summary>Forwards the events of one connected item to the Process* callbacks.</summary>
    public abstract class ADXOutlookItemEvents : IDisposable
    {
        ItemEvents_10_Event events;

        protected ADXOutlookItemEvents(ADXAddinModule module) { }

        public object ItemObj { get; private set; }
        public bool IsConnected => ItemObj != null;

        /// <summary>Connects to the item's events, dropping any earlier connection.</summary>
        public void ConnectTo(object item, bool eventClassReleasesComObject)
        {
            RemoveConnection();
            events = (ItemEvents_10_Event)item;
            // Only Open, Write, Close, BeforeDelete and PropertyChange are hooked in this stub, so
            // the other Process* overrides (Send, Reply, Read, attachment events and the rest) are
            // never called here, though the library forwards those item events too.
            events.Open += Open;
            events.Write += Write;
            events.Close += Close;
            events.BeforeDelete += BeforeDelete;
            events.PropertyChange += ProcessPropertyChange;
            ItemObj = item;
        }

        public void RemoveConnection()
        {
            if (events == null) return;
            events.Open -= Open;
            events.Write -= Write;
            events.Close -= Close;
            events.BeforeDelete -= BeforeDelete;
            events.PropertyChange -= ProcessPropertyChange;
            events = null;
            ItemObj = null;
        }

        public void Dispose() { RemoveConnection(); }

        static void Call(Action<ADXCancelEventArgs> process, ref bool cancel)
        {
            var e = new ADXCancelEventArgs();
            process(e);
            cancel = e.Cancel;
        }

        void Open(ref bool cancel) { Call(ProcessOpen, ref cancel); }
        void Write(ref bool cancel) { Call(ProcessWrite, ref cancel); }
        void Close(ref bool cancel) { Call(ProcessClose, ref cancel); }
        void BeforeDelete(object item, ref bool cancel) { Call(e => ProcessBeforeDelete(item, e), ref cancel); }

        public abstract void ProcessAttachmentAdd(object attachment);
        public abstract void ProcessAttachmentRead(object attachment);
        public abstract void ProcessAttachmentRemove(object attachment);
        public abstract void ProcessBeforeAttachmentAdd(object attachment, ADXCancelEventArgs e);
        public abstract void ProcessBeforeAttachmentPreview(object attachment, ADXCancelEventArgs e);
        public abstract void ProcessBeforeAttachmentRead(object attachment, ADXCancelEventArgs e);
        public abstract void ProcessBeforeAttachmentSave(object attachment, ADXCancelEventArgs e);
        public abstract void ProcessBeforeAttachmentWriteToTempFile(object attachment, ADXCancelEventArgs e);
        public abstract void ProcessBeforeAutoSave(ADXCancelEventArgs e);
        public abstract void ProcessBeforeCheckNames(ADXCancelEventArgs e);
        public abstract void ProcessBeforeDelete(object item, ADXCancelEventArgs e);
        public abstract void ProcessClose(ADXCancelEventArgs e);
        public abstract void ProcessCustomAction(object action, object response, ADXCancelEventArgs e);
        public abstract void ProcessCustomPropertyChange(string name);
        public abstract void ProcessForward(object forward, ADXCancelEventArgs e);
        public abstract void ProcessOpen(ADXCancelEventArgs e);
        public abstract void ProcessPropertyChange(string name);
        public abstract void ProcessRead();
        public abstract void ProcessReply(object response, ADXCancelEventArgs e);
        public abstract void ProcessReplyAll(object response, ADXCancelEventArgs e);
        public abstract void ProcessSend(ADXCancelEventArgs e);
        public abstract void ProcessUnload();
        public abstract void ProcessWrite(ADXCancelEventArgs e);
    }
}
