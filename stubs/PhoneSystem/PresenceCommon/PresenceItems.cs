// Stands in for PresenceCommon's data classes (schedule item, profile, state descriptor, name and number)
// that the presence server and its clients pass to each other.
using System;

namespace PresenceCommon
{
    [Serializable]
    public class NameAndNumber
    {
        public string Name { get; set; }
        public string Number { get; set; }
        public override string ToString() { return Name + " (" + Number + ")"; }
    }

    /// <summary>One scheduled or current presence entry; ForeignID links it to an Outlook appointment.</summary>
    [Serializable]
    public class PresenceScheduleItem
    {
        public string UniqueID { get; set; } = Guid.NewGuid().ToString();
        public string ForeignID { get; set; }
        public PresenceStates Status { get; set; } = PresenceStates.Unknown;
        public DateTime StartTime { get; set; }
        public DateTime ReturnTime { get; set; }
        public string Title { get; set; }
        public string Note { get; set; }
        public string Location { get; set; }
        public PresenceForwardMode ForwardMode { get; set; }
        public NameAndNumber ContactMethod { get; set; }

        /// <summary>The same entry, whatever copy of it: same UniqueID.</summary>
        public override bool Equals(object obj)
        {
            PresenceScheduleItem other = obj as PresenceScheduleItem;
            return other != null && other.UniqueID == UniqueID;
        }
        public override int GetHashCode() { return UniqueID.GetHashCode(); }
    }

    [Serializable]
    public class PresenceForwarding
    {
        public PresenceForwardMode ForwardMode { get; set; }
        public NameAndNumber ContactMethod { get; set; }
    }

    /// <summary>A user's named presence preset.</summary>
    [Serializable]
    public class PresenceProfile
    {
        public string UniqueID { get; set; }
        public string Name { get; set; }
        public PresenceStates State { get; set; }
        public string Subject { get; set; }
        public string Location { get; set; }
        public string Remarks { get; set; }
        public PresenceForwarding Forwarding { get; set; }
        public override string ToString() { return Name; }
    }

    [Serializable]
    public class PresenceStateDescriptor
    {
        public PresenceStates State { get; set; }
        public string Text { get; set; }
        public override string ToString() { return Text; }
    }
}
