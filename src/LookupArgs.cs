namespace CygnusAddIn {
    using RPApi;
    /// <summary>
    /// A contact lookup handed from OutlookMapper to the main thread: the call-table entry to
    /// complete, the caller id to search for, and whether to open the contact found.
    /// </summary>
    internal class LookupArgs {
        internal LookupArgs(CallTableEntry entry, string callerId, bool popup) {
            Entry = entry;
            CallerID = callerId;
            Popup = popup;
        }
        internal CallTableEntry Entry { get; private set; }
        internal string CallerID { get; private set; }
        internal bool Popup { get; private set; }
    }
}
