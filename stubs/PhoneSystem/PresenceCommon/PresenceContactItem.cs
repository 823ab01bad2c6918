// Stands in for PresenceCommon's presence contact and the presence server's remoting contract.
using System;
using System.Collections;

namespace PresenceCommon
{
    /// <summary>What the presence server publishes by remoting; userId is PresenceContactItem.UniqueID.</summary>
    public interface IPresenceService
    {
        PresenceContactItem[] GetContacts();
        PresenceContactItem GetContact(string userId);
        void SetPresence(string userId, PresenceScheduleItem item);
        void SetEndPresence(string userId);
        bool UpdateScheduledEvent(string userId, PresenceScheduleItem item);
        bool RemoveScheduledEvent(string userId, PresenceScheduleItem item);
    }

    /// <summary>
    /// A presence user with current presence, scheduled entries and profiles. A client's copy sends each
    /// change to Server and applies it to itself; the server's copy (Server null) just applies it.
    /// </summary>
    [Serializable]
    public class PresenceContactItem
    {
        [NonSerialized] private IPresenceService server;
        public IPresenceService Server { get { return server; } set { server = value; } }

        public string UniqueID { get; set; }
        public string Name { get; set; }
        public string Number { get; set; }
        public PresenceScheduleItem CurrentDetails { get; set; }
        public ArrayList FutureEvents { get; set; } = new ArrayList();
        public ArrayList Profiles { get; set; } = new ArrayList();

        public void SetPresence(PresenceScheduleItem item)
        {
            if (server != null) server.SetPresence(UniqueID, item);
            FutureEvents.Remove(item);
            CurrentDetails = item;
        }

        public void SetEndPresence()
        {
            if (server != null) server.SetEndPresence(UniqueID);
            CurrentDetails = null;
        }

        /// <summary>Replaces the entry with the same UniqueID, or adds it.</summary>
        public bool UpdateScheduledEvent(PresenceScheduleItem item)
        {
            if (server != null && !server.UpdateScheduledEvent(UniqueID, item)) return false;
            int ix = FutureEvents.IndexOf(item);
            if (ix < 0) FutureEvents.Add(item); else FutureEvents[ix] = item;
            return true;
        }

        public bool RemoveScheduledEvent(PresenceScheduleItem item)
        {
            int ix = FutureEvents.IndexOf(item);
            if (ix >= 0) FutureEvents.RemoveAt(ix);
            return server != null ? server.RemoveScheduledEvent(UniqueID, item) : ix >= 0;
        }
    }
}
