// Stands in for Outlook's object model (the host program): Application, its events, enums and delegates.
// Plain and in-memory; the host builds it with new Application() and drives it.
using System;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Outlook
{
    public enum OlItemType { olMailItem = 0, olAppointmentItem = 1, olContactItem = 2 }
    public enum OlDefaultFolders { olFolderCalendar = 9, olFolderContacts = 10 }
    public enum OlWindowState { olMaximized = 0, olMinimized = 1, olNormalWindow = 2 }
    public enum OlContextMenu { olItemContextMenu = 0 }

    public delegate void OutlookEventHandler();
    public delegate void ItemCancelEventHandler(ref bool Cancel);
    public delegate void BeforeDeleteEventHandler(object Item, ref bool Cancel);
    public delegate void PropertyChangeEventHandler(string Name);
    public delegate void BeforeFolderSwitchEventHandler(object NewFolder, ref bool Cancel);
    public delegate void NewExplorerEventHandler(Explorer Explorer);
    public delegate void NewInspectorEventHandler(Inspector Inspector);
    public delegate void ItemContextMenuDisplayEventHandler(CommandBar CommandBar, Selection Selection);
    public delegate void ContextMenuCloseEventHandler(OlContextMenu ContextMenu);

    /// <summary>What the add-in reads through HostApplication.</summary>
    public interface _Application
    {
        Explorer ActiveExplorer();
        Inspector ActiveInspector();
        Explorers Explorers { get; }
        NameSpace GetNamespace(string Type);
    }

    public interface ApplicationEvents_11_Event
    {
        event OutlookEventHandler Startup;
        event OutlookEventHandler Quit;
        event ItemContextMenuDisplayEventHandler ItemContextMenuDisplay;
        event ContextMenuCloseEventHandler ContextMenuClose;
    }

    public class Application : _Application, ApplicationEvents_11_Event
    {
        internal Explorer activeExplorer;
        internal Inspector activeInspector;
        OutlookEventHandler quit;

        /// <summary>One explorer on the Contacts folder; a Calendar folder beside it.</summary>
        public Application()
        {
            Session = new NameSpace(this);
            Explorers = new Explorers(this);
            Inspectors = new Inspectors(this);
            activeExplorer = Explorers.Add(Session.GetDefaultFolder(OlDefaultFolders.olFolderContacts));
        }

        public NameSpace Session { get; }
        public Explorers Explorers { get; }
        public Inspectors Inspectors { get; }
        /// <summary>The Outlook version the host reports, e.g. "14.0.0.4760".</summary>
        public string Version { get; set; } = "14.0.0.4760";

        public event OutlookEventHandler Startup;
        event OutlookEventHandler ApplicationEvents_11_Event.Quit { add { quit += value; } remove { quit -= value; } }
        public event ItemContextMenuDisplayEventHandler ItemContextMenuDisplay;
        public event ContextMenuCloseEventHandler ContextMenuClose;

        public NameSpace GetNamespace(string Type)
        {
            if (!string.Equals(Type, "MAPI", StringComparison.OrdinalIgnoreCase))
                throw new ArgumentException("Unknown namespace " + Type);
            return Session;
        }

        public Explorer ActiveExplorer() { return activeExplorer; }
        public Inspector ActiveInspector() { return activeInspector; }

        /// <summary>A new, unsaved item; Save puts it into the default folder of its type.</summary>
        public object CreateItem(OlItemType ItemType)
        {
            if (ItemType == OlItemType.olContactItem)
                return new ContactItem(Session.GetDefaultFolder(OlDefaultFolders.olFolderContacts));
            if (ItemType == OlItemType.olAppointmentItem)
                return new AppointmentItem(Session.GetDefaultFolder(OlDefaultFolders.olFolderCalendar));
            throw new ArgumentException("Unsupported item type " + ItemType);
        }

        /// <summary>Host: Outlook has started (raises Startup).</summary>
        public void Start() { Startup?.Invoke(); }

        /// <summary>Host: Outlook quits (raises Quit).</summary>
        public void Quit() { quit?.Invoke(); }

        /// <summary>Host: right-click on the active explorer's selection (raises ItemContextMenuDisplay).</summary>
        public void ShowItemContextMenu()
        {
            Explorer e = ActiveExplorer();
            ItemContextMenuDisplay?.Invoke(e.CommandBars["Context Menu"], e.Selection);
        }

        /// <summary>Host: the context menu goes away (raises ContextMenuClose).</summary>
        public void CloseContextMenu() { ContextMenuClose?.Invoke(OlContextMenu.olItemContextMenu); }
    }
}
