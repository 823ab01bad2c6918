// Stands in for Outlook's object model (the host program): contact and appointment items and their events.
// Plain and in-memory; an item gets its EntryID at its first Save.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Microsoft.Office.Interop.Outlook
{
    public interface ItemEvents_10_Event
    {
        event ItemCancelEventHandler Open;
        event ItemCancelEventHandler Write;
        event ItemCancelEventHandler Close;
        event BeforeDeleteEventHandler BeforeDelete;
        event PropertyChangeEventHandler PropertyChange;
    }

    /// <summary>What contact and appointment items share.</summary>
    public abstract class OutlookItem : ItemEvents_10_Event
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        readonly MAPIFolder folder;
        ItemCancelEventHandler close;

        internal OutlookItem(MAPIFolder folder) { this.folder = folder; }

        /// <summary>Null until the first Save.</summary>
        public string EntryID { get; private set; }

        public event ItemCancelEventHandler Open;
        public event ItemCancelEventHandler Write;
        event ItemCancelEventHandler ItemEvents_10_Event.Close { add { close += value; } remove { close -= value; } }
        public event BeforeDeleteEventHandler BeforeDelete;
        public event PropertyChangeEventHandler PropertyChange;

        protected T Get<T>([CallerMemberName] string name = null)
        {
            object v;
            // An unset property gives the type's default here, so a string property that was never
            // set is null, where Outlook gives an empty string.
            return values.TryGetValue(name, out v) ? (T)v : default(T);
        }

        protected void Set(object value, [CallerMemberName] string name = null)
        {
            values[name] = value;
            PropertyChange?.Invoke(name);
        }

        Application App { get { return folder.session.Application; } }

        /// <summary>Raises Write; the first Save gives the EntryID and puts the item into its folder.</summary>
        public void Save()
        {
            bool cancel = false;
            Write?.Invoke(ref cancel);
            if (cancel || EntryID != null)
                return;
            EntryID = Guid.NewGuid().ToString("N").ToUpperInvariant();
            folder.Items.list.Add(this);
            folder.session.saved[EntryID] = this;
        }

        /// <summary>Raises BeforeDelete, closes its inspector, then removes the item (and drops it from selections).</summary>
        public void Delete()
        {
            bool cancel = false;
            BeforeDelete?.Invoke(this, ref cancel);
            if (cancel)
                return;
            Inspector ins = App.Inspectors.For(this);
            if (ins != null)
                ins.Close();
            // Here the item is only removed from its folder and the session, where Outlook moves a
            // deleted item to the Deleted Items folder.
            folder.Items.list.Remove(this);
            if (EntryID != null)
                folder.session.saved.Remove(EntryID);
            for (int i = 1; i <= App.Explorers.Count; i++)
                App.Explorers.Item(i).Unselect(this);
        }

        /// <summary>Opens (or activates) an inspector on the item: NewInspector, Open, Activate.</summary>
        public void Display(object Modal = null)
        {
            // Modal is ignored here: the inspector is never shown modally, where Outlook shows it
            // modally when Modal is true.
            Inspector ins = App.Inspectors.For(this);
            if (ins == null)
            {
                ins = App.Inspectors.Add(this);
                bool cancel = false;
                Open?.Invoke(ref cancel);
                if (cancel)
                {
                    App.Inspectors.Remove(ins);
                    return;
                }
            }
            ins.Activate();
        }

        /// <summary>Closes the item's inspector, or raises the item's Close when it has none.</summary>
        public void Close()
        {
            // This Close takes no save mode, unlike Outlook's Close(SaveMode), so nothing is saved
            // or discarded here.
            Inspector ins = App.Inspectors.For(this);
            if (ins != null)
                ins.Close();
            else
                RaiseClose();
        }

        internal bool RaiseClose()
        {
            bool cancel = false;
            close?.Invoke(ref cancel);
            return !cancel;
        }
    }

    public class ContactItem : OutlookItem
    {
        internal ContactItem(MAPIFolder folder) : base(folder) { }

        public string FirstName { get { return Get<string>(); } set { Set(value); } }
        public string LastName { get { return Get<string>(); } set { Set(value); } }
        /// <summary>First and last name unless set.</summary>
        public string FullName { get { return Get<string>() ?? (FirstName + " " + LastName).Trim(); } set { Set(value); } }
        public string FileAs { get { return Get<string>(); } set { Set(value); } }
        public string CompanyName { get { return Get<string>(); } set { Set(value); } }
        public string FullNameAndCompany { get { return string.IsNullOrEmpty(CompanyName) ? FullName : FullName + "\r\n" + CompanyName; } }
        public string AssistantName { get { return Get<string>(); } set { Set(value); } }
        public string ManagerName { get { return Get<string>(); } set { Set(value); } }
        public string AssistantTelephoneNumber { get { return Get<string>(); } set { Set(value); } }
        public string PrimaryTelephoneNumber { get { return Get<string>(); } set { Set(value); } }
        public string BusinessTelephoneNumber { get { return Get<string>(); } set { Set(value); } }
        public string Business2TelephoneNumber { get { return Get<string>(); } set { Set(value); } }
        public string HomeTelephoneNumber { get { return Get<string>(); } set { Set(value); } }
        public string Home2TelephoneNumber { get { return Get<string>(); } set { Set(value); } }
        public string MobileTelephoneNumber { get { return Get<string>(); } set { Set(value); } }
        public string CarTelephoneNumber { get { return Get<string>(); } set { Set(value); } }
        public string OtherTelephoneNumber { get { return Get<string>(); } set { Set(value); } }
        public string BusinessAddressStreet { get { return Get<string>(); } set { Set(value); } }
        public string BusinessAddressCity { get { return Get<string>(); } set { Set(value); } }
        public string BusinessAddressState { get { return Get<string>(); } set { Set(value); } }
        public string BusinessAddressPostalCode { get { return Get<string>(); } set { Set(value); } }
        public string BusinessAddressCountry { get { return Get<string>(); } set { Set(value); } }
        public string HomeAddressStreet { get { return Get<string>(); } set { Set(value); } }
        public string HomeAddressCity { get { return Get<string>(); } set { Set(value); } }
        public string HomeAddressState { get { return Get<string>(); } set { Set(value); } }
        public string HomeAddressPostalCode { get { return Get<string>(); } set { Set(value); } }
        public string HomeAddressCountry { get { return Get<string>(); } set { Set(value); } }
    }

    public class AppointmentItem : OutlookItem
    {
        /// <summary>A new appointment starts at the next half hour and lasts 30 minutes, as in Outlook.</summary>
        internal AppointmentItem(MAPIFolder folder) : base(folder)
        {
            DateTime now = DateTime.Now;
            DateTime start = now.Date.AddMinutes((Math.Floor(now.TimeOfDay.TotalMinutes / 30) + 1) * 30);
            Set(start, "Start");
            Set(start.AddMinutes(30), "End");
        }

        public string Subject { get { return Get<string>(); } set { Set(value); } }
        public string Body { get { return Get<string>(); } set { Set(value); } }
        public string Location { get { return Get<string>(); } set { Set(value); } }
        /// <summary>
        /// Start and End are stored apart, so setting Start leaves End as it is, where Outlook
        /// keeps the duration and moves End.
        /// </summary>
        public DateTime Start { get { return Get<DateTime>(); } set { Set(value); } }
        public DateTime End { get { return Get<DateTime>(); } set { Set(value); } }
    }
}
