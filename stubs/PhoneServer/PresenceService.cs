// Stands in for the presence server: keeps each user's current presence, scheduled entries and profiles
// and answers PresenceClient (well-known remoting object "PresenceService" on the Shared Services channel).
using System;
using System.Collections.Generic;
using System.Linq;
using PresenceCommon;

namespace PhoneServer
{
    /// <summary>
    /// Holds one presence contact per configured user, keyed by user name and seeded with lunch and
    /// meeting profiles. It serves the presence interface by passing each call to that contact
    /// under one lock on the user table, and an unknown or null user id throws ArgumentException.
    /// The null lease from InitializeLifetimeService keeps the object alive for the whole process.
    /// </summary>
    public class PresenceService : MarshalByRefObject, IPresenceService
    {
        private readonly Dictionary<string, PresenceContactItem> users = new Dictionary<string, PresenceContactItem>();

        /// <summary>One presence user per configured user (UniqueID = user name, Number = its extension).</summary>
        public PresenceService(ServerConfig config)
        {
            foreach (UserConfig u in config.Users)
            {
                PresenceContactItem c = new PresenceContactItem { UniqueID = u.Name, Name = u.Name, Number = u.Extension };
                c.Profiles.Add(new PresenceProfile
                {
                    UniqueID = "lunch", Name = "Lunch", State = PresenceStates.Lunch, Subject = "Lunch",
                    Forwarding = new PresenceForwarding { ForwardMode = PresenceForwardMode.DoNotDisturb }
                });
                c.Profiles.Add(new PresenceProfile
                {
                    UniqueID = "meeting", Name = "Meeting", State = PresenceStates.Meeting, Subject = "Meeting",
                    Location = "Meeting room", Remarks = "In a meeting",
                    Forwarding = new PresenceForwarding { ForwardMode = PresenceForwardMode.None }
                });
                users[u.Name] = c;
            }
        }

        public override object InitializeLifetimeService() { return null; }

        private PresenceContactItem User(string userId)
        {
            PresenceContactItem c;
            if (userId == null || !users.TryGetValue(userId, out c)) throw new ArgumentException("No presence user " + userId);
            return c;
        }

        /// <summary>One line per entry: "current" or "scheduled", status, times, title, call handling, ForeignID.</summary>
        internal string[] Describe(string userId)
        {
            lock (users)
            {
                PresenceContactItem c = User(userId);
                List<string> res = new List<string>();
                foreach (PresenceScheduleItem i in new[] { c.CurrentDetails }.Concat(c.FutureEvents.Cast<PresenceScheduleItem>()))
                {
                    if (i != null)
                    {
                        res.Add(string.Format("{0} {1} {2:yyyy-MM-dd HH:mm}-{3:HH:mm} \"{4}\" {5} {6} id {7}", i == c.CurrentDetails ? "current" : "scheduled",
                            i.Status, i.StartTime, i.ReturnTime, i.Title, new[] { "", "forward to", "do not disturb" }[(int)i.ForwardMode], i.ContactMethod, i.ForeignID));
                    }
                }
                return res.ToArray();
            }
        }

        public PresenceContactItem[] GetContacts()
        {
            lock (users) return new List<PresenceContactItem>(users.Values).ToArray();
        }

        public PresenceContactItem GetContact(string userId)
        {
            lock (users) return User(userId);
        }

        public void SetPresence(string userId, PresenceScheduleItem item)
        {
            lock (users) User(userId).SetPresence(item);
        }

        public void SetEndPresence(string userId)
        {
            lock (users) User(userId).SetEndPresence();
        }

        public bool UpdateScheduledEvent(string userId, PresenceScheduleItem item)
        {
            lock (users) return User(userId).UpdateScheduledEvent(item);
        }

        public bool RemoveScheduledEvent(string userId, PresenceScheduleItem item)
        {
            lock (users) return User(userId).RemoveScheduledEvent(item);
        }
    }
}
