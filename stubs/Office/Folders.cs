// Stands in for Outlook's object model (the host program): the MAPI namespace, folders and item collections.
// Plain and in-memory: one store "Personal Folders" holding Contacts and Calendar.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Microsoft.Office.Interop.Outlook
{
    public class NameSpace
    {
        internal readonly Dictionary<string, OutlookItem> saved = new Dictionary<string, OutlookItem>();
        readonly MAPIFolder contacts, calendar;

        internal NameSpace(Application app)
        {
            Application = app;
            Folders = new Folders();
            MAPIFolder store = Folders.Add(new MAPIFolder(this, this, "Personal Folders", OlItemType.olMailItem));
            contacts = store.Folders.Add(new MAPIFolder(this, store, "Contacts", OlItemType.olContactItem));
            calendar = store.Folders.Add(new MAPIFolder(this, store, "Calendar", OlItemType.olAppointmentItem));
        }

        public Application Application { get; }
        public Folders Folders { get; }

        public MAPIFolder GetDefaultFolder(OlDefaultFolders FolderType)
        {
            // Only Contacts and Calendar are known in this stub; any other default folder, such as
            // the inbox, throws ArgumentException, while Outlook returns that folder.
            if (FolderType == OlDefaultFolders.olFolderContacts) return contacts;
            if (FolderType == OlDefaultFolders.olFolderCalendar) return calendar;
            throw new ArgumentException("Unsupported folder " + FolderType);
        }

        /// <summary>The saved item with this EntryID; throws for an unknown id, as Outlook does.</summary>
        public object GetItemFromID(string EntryIDItem, object EntryIDStore = null)
        {
            OutlookItem item;
            // EntryIDStore is ignored in this stub; the lookup uses only the EntryID, in this
            // session's saved dictionary.
            if (EntryIDItem != null && saved.TryGetValue(EntryIDItem, out item))
                return item;
            throw new COMException("The operation failed. An object could not be found.");
        }

        /// <summary>Outlook's folder dialog: a modal form "PickFolder" with ListBox "lstFolders" and
        /// buttons "btnOK"/"btnCancel". Returns the chosen folder, or null on Cancel.</summary>
        public MAPIFolder PickFolder()
        {
            using (Form form = new Form { Name = "PickFolder", Text = "Select Folder", Width = 320, Height = 300 })
            {
                ListBox list = new ListBox { Name = "lstFolders", Dock = DockStyle.Fill, DisplayMember = "FolderPath" };
                AddAll(Folders, list);
                Button ok = new Button { Name = "btnOK", Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Right };
                Button cancel = new Button { Name = "btnCancel", Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
                Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 30 };
                buttons.Controls.Add(ok);
                buttons.Controls.Add(cancel);
                form.Controls.Add(list);
                form.Controls.Add(buttons);
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                return form.ShowDialog() == DialogResult.OK ? list.SelectedItem as MAPIFolder : null;
            }
        }

        static void AddAll(Folders folders, ListBox list)
        {
            for (int i = 1; i <= folders.Count; i++)
            {
                list.Items.Add(folders.Item(i));
                AddAll(folders.Item(i).Folders, list);
            }
        }
    }

    public class MAPIFolder
    {
        internal readonly NameSpace session;

        internal MAPIFolder(NameSpace session, object parent, string name, OlItemType type)
        {
            this.session = session;
            Parent = parent;
            Name = name;
            DefaultItemType = type;
            Folders = new Folders();
            Items = new Items();
        }

        public string Name { get; }
        public OlItemType DefaultItemType { get; }
        /// <summary>The parent folder, or the NameSpace for a store's top folder.</summary>
        public object Parent { get; }
        public Folders Folders { get; }
        public Items Items { get; }
        public string FolderPath { get { return Parent is MAPIFolder p ? p.FolderPath + "\\" + Name : "\\\\" + Name; } }
    }

    public class Folders
    {
        readonly List<MAPIFolder> list = new List<MAPIFolder>();

        internal MAPIFolder Add(MAPIFolder folder) { list.Add(folder); return folder; }
        public int Count { get { return list.Count; } }
        /// <summary>1-based.</summary>
        public MAPIFolder Item(object Index) { return list[Convert.ToInt32(Index) - 1]; }
    }

    public class Items : IEnumerable
    {
        internal readonly List<OutlookItem> list = new List<OutlookItem>();
        static readonly Regex filter = new Regex("^\\[(\\w+)\\] = \"(.*)\"$");

        public int Count { get { return list.Count; } }
        /// <summary>1-based.</summary>
        public object Item(object Index) { return list[Convert.ToInt32(Index) - 1]; }
        public IEnumerator GetEnumerator() { return list.ToArray().GetEnumerator(); }

        /// <summary>The first item whose field holds the text, case-insensitive, or null. Takes the one
        /// filter form the add-in builds: [Field] = "value".</summary>
        public object Find(string Filter)
        {
            // Only this one form, one field compared for equality with a double-quoted value, is
            // accepted here; Outlook's Find also takes single-quoted values, other comparison
            // operators and AND/OR, all of which throw COMException in this stub.
            Match m = filter.Match(Filter);
            if (!m.Success)
                throw new COMException("Cannot parse condition: " + Filter);
            foreach (OutlookItem item in list)
            {
                var property = item.GetType().GetProperty(m.Groups[1].Value);
                if (property == null)
                    throw new COMException("The property \"" + m.Groups[1].Value + "\" is unknown.");
                if (string.Equals(Convert.ToString(property.GetValue(item)), m.Groups[2].Value, StringComparison.OrdinalIgnoreCase))
                    return item;
            }
            return null;
        }
    }
}
