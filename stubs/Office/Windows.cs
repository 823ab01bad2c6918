// Stands in for Outlook's object model (the host program): explorer and inspector windows, selection.
// Plain and in-memory; each window is one object for its whole life.
using System.Collections.Generic;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Outlook
{
    public interface ExplorerEvents_10_Event
    {
        event OutlookEventHandler Activate;
        event OutlookEventHandler Close;
        event BeforeFolderSwitchEventHandler BeforeFolderSwitch;
        event OutlookEventHandler SelectionChange;
    }

    public interface InspectorEvents_10_Event
    {
        event OutlookEventHandler Activate;
        event OutlookEventHandler Close;
    }

    public class Explorers
    {
        readonly Application app;
        internal readonly List<Explorer> list = new List<Explorer>();

        internal Explorers(Application app) { this.app = app; }

        public event NewExplorerEventHandler NewExplorer;
        public int Count { get { return list.Count; } }
        /// <summary>1-based.</summary>
        public Explorer Item(int Index) { return list[Index - 1]; }

        /// <summary>Opens another explorer on the folder (raises NewExplorer).</summary>
        public Explorer Add(MAPIFolder Folder)
        {
            Explorer e = new Explorer(app, Folder);
            list.Add(e);
            NewExplorer?.Invoke(e);
            return e;
        }
    }

    public class Explorer : ExplorerEvents_10_Event
    {
        readonly Application app;
        readonly List<object> selected = new List<object>();
        MAPIFolder folder;
        OutlookEventHandler activate, close;

        internal Explorer(Application app, MAPIFolder folder)
        {
            this.app = app;
            this.folder = folder;
            CommandBars = new CommandBars("Standard", "Tools", "Context Menu");
            // Outlook's own entries of the item context menu, "Call Contact" (control id 568) among them
            CommandBarControls menu = CommandBars["Context Menu"].Controls;
            menu.Add(MsoControlType.msoControlButton).Caption = "Open";
            CommandBarControl call = menu.Add(MsoControlType.msoControlPopup);
            call.Caption = "Call Contact";
            call.Id = 568;
            menu.Add(MsoControlType.msoControlButton).Caption = "Delete";
        }

        event OutlookEventHandler ExplorerEvents_10_Event.Activate { add { activate += value; } remove { activate -= value; } }
        event OutlookEventHandler ExplorerEvents_10_Event.Close { add { close += value; } remove { close -= value; } }
        public event BeforeFolderSwitchEventHandler BeforeFolderSwitch;
        public event OutlookEventHandler SelectionChange;

        public CommandBars CommandBars { get; }
        public int Left { get; set; }
        public int Top { get; set; }
        public OlWindowState WindowState { get; set; } = OlWindowState.olNormalWindow;

        /// <summary>Setting it switches folder: BeforeFolderSwitch (may cancel), then an empty selection.</summary>
        public MAPIFolder CurrentFolder
        {
            get { return folder; }
            set
            {
                bool cancel = false;
                BeforeFolderSwitch?.Invoke(value, ref cancel);
                if (cancel)
                    return;
                // No FolderSwitch event follows the switch here, unlike Outlook, which raises
                // FolderSwitch after BeforeFolderSwitch.
                folder = value;
                ClearSelection();
            }
        }

        /// <summary>A snapshot of the selected items.</summary>
        public Selection Selection { get { return new Selection(selected.ToArray()); } }

        public void AddToSelection(object Item)
        {
            // Any object is added here, even one that is already selected or not in the current
            // folder, where Outlook raises an error for an item it cannot select in the view.
            selected.Add(Item);
            SelectionChange?.Invoke();
        }

        public void ClearSelection()
        {
            selected.Clear();
            SelectionChange?.Invoke();
        }

        internal void Unselect(object item)
        {
            if (selected.Remove(item))
                SelectionChange?.Invoke();
        }

        /// <summary>Brings the window up (restores it if minimized) and raises Activate.</summary>
        public void Activate()
        {
            if (WindowState == OlWindowState.olMinimized)
                WindowState = OlWindowState.olNormalWindow;
            app.activeExplorer = this;
            activate?.Invoke();
        }

        /// <summary>Removes the explorer from Explorers, then raises Close.</summary>
        public void Close()
        {
            app.Explorers.list.Remove(this);
            if (app.activeExplorer == this)
                app.activeExplorer = app.Explorers.Count > 0 ? app.Explorers.Item(1) : null;
            close?.Invoke();
        }
    }

    public class Inspectors
    {
        readonly Application app;
        readonly List<Inspector> list = new List<Inspector>();

        internal Inspectors(Application app) { this.app = app; }

        public event NewInspectorEventHandler NewInspector;
        public int Count { get { return list.Count; } }
        /// <summary>1-based.</summary>
        public Inspector Item(int Index) { return list[Index - 1]; }

        internal Inspector For(object item) { return list.Find(i => i.CurrentItem == item); }

        internal Inspector Add(OutlookItem item)
        {
            Inspector ins = new Inspector(app, item);
            list.Add(ins);
            NewInspector?.Invoke(ins);
            return ins;
        }

        internal void Remove(Inspector ins)
        {
            list.Remove(ins);
            if (app.activeInspector == ins)
                app.activeInspector = list.Count > 0 ? list[list.Count - 1] : null;
        }
    }

    public class Inspector : InspectorEvents_10_Event
    {
        readonly Application app;
        OutlookEventHandler activate, close;

        internal Inspector(Application app, OutlookItem item)
        {
            this.app = app;
            CurrentItem = item;
            CommandBars = new CommandBars("Standard");
        }

        event OutlookEventHandler InspectorEvents_10_Event.Activate { add { activate += value; } remove { activate -= value; } }
        event OutlookEventHandler InspectorEvents_10_Event.Close { add { close += value; } remove { close -= value; } }

        public object CurrentItem { get; }
        public CommandBars CommandBars { get; }

        public string Caption
        {
            get
            {
                ContactItem c = CurrentItem as ContactItem;
                return c != null ? c.FullName + " - Contact" : ((AppointmentItem)CurrentItem).Subject + " - Appointment";
            }
        }

        public void Activate()
        {
            app.activeInspector = this;
            activate?.Invoke();
        }

        /// <summary>Raises the item's Close (may cancel), removes the inspector, then raises Close.</summary>
        public void Close()
        {
            // Unlike Outlook's Inspector.Close(SaveMode), this takes no save mode and never saves
            // or discards changes.
            if (!((OutlookItem)CurrentItem).RaiseClose())
                return;
            app.Inspectors.Remove(this);
            close?.Invoke();
        }
    }

    public class Selection
    {
        readonly object[] items;

        internal Selection(object[] items) { this.items = items; }

        public int Count { get { return items.Length; } }
        /// <summary>1-based.</summary>
        public object Item(object Index) { return items[System.Convert.ToInt32(Index) - 1]; }
    }
}
