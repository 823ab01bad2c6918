// Stands in for TorvoTix.Directory of the phone system's client libraries: the directory contact
// that the add-in hands to the phone application's speed-dial list (IContactManager).
using System;
using System.Collections.Generic;

namespace TorvoTix.Directory
{
    /// <summary>
    /// Serializable contact types passed by value over remoting: a contact with name, number,
    /// address and labelled alternate numbers, and the speed-dial interface that accepts one.
    /// </summary>
    [Serializable]
    public class ContactName
    {
        public string First { get; set; }
        public string Last { get; set; }

        public override string ToString()
        {
            return ((First ?? string.Empty) + " " + (Last ?? string.Empty)).Trim();
        }
    }

    [Serializable]
    public class AlternateNumber
    {
        public AlternateNumber(string label, string number)
        {
            Label = label;
            Number = number;
        }

        public string Label { get; set; }
        public string Number { get; set; }
    }

    [Serializable]
    public class ContactItem
    {
        public ContactName Name { get; set; } = new ContactName();
        public string UniqueID { get; set; }
        public string Number { get; set; }
        public string AssistantName { get; set; }
        public string AssistantNumber { get; set; }
        public string SupervisorName { get; set; }
        public string StreetAddress { get; set; }
        public string City { get; set; }
        public string StateProvince { get; set; }
        public string PostalCode { get; set; }
        public string Country { get; set; }
        public List<AlternateNumber> AlternateNumbers { get; set; } = new List<AlternateNumber>();
    }

    /// <summary>The phone application's contact (speed-dial) list.</summary>
    public interface IContactManager
    {
        bool AddSpeedDialEntry(ContactItem item);
    }
}
