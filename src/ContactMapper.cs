/*
 * Declares the members a contact mapper provides: a name, availability, setup and shutdown, lookup
 * or display by number, and call-state notification.
 */
namespace CygnusAddIn {
    using RPApi;
	interface ContactMapper {
		string Name { get; }
        bool Available { get; }
        bool Initialize();
        void Shutdown();
        bool ShowContact(string number, CallTableEntry entry);
        bool FindContact(string number, CallTableEntry entry);
        void CallStateChanged(CallDescriptor call);
        CallEntryList CallEntries { get; set; }
	}
}
