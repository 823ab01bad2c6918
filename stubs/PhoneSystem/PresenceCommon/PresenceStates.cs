// Stands in for PresenceCommon's presence states and forward modes (the phone system's presence model).
namespace PresenceCommon
{
    /// <summary>Presence state; the value is also the index into the state image lists.</summary>
    public enum PresenceStates
    {
        InOffice, Vacation, BusinessTravel, Meeting, Lunch, Sick, GoneForTheDay, OutOfOffice, Unavailable,
        UserDefined1, UserDefined2, UserDefined3, UserDefined4, Unknown, Neutral, NotFound, Cleared
    }

    /// <summary>Call handling of a presence entry.</summary>
    public enum PresenceForwardMode
    {
        None,
        Forward,
        DoNotDisturb
    }

    public delegate void PresenceVoidEvent();
    public delegate void PresenceTextEvent(string text);
    public delegate void PresenceContactEvent(PresenceContactItem item);
}
