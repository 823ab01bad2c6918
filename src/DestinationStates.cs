/*
 * Declares twenty-two destination states; NoDest comes first, valued 0, so it is the default.
 */
namespace CygnusAddIn {
    public enum DestinationStates {
        NoDest,
        Transfer,
        Conference,
        Park,
        Unpark,
        Dial,
        Page,
        Answer,
        Hold,
        Unhold,
        Blind,
        Forward,
        Pickup,
        Barge,
        CustMsg,
        Redirect,
        Night,
        GroupPickup,
        Dnd,
        Redial,
        QMsg,
        PhMsg
    };
}
