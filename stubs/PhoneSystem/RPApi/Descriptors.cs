// Stands in for the data classes of RPApi, the phone system's CTI client library: call and device
// snapshots (sent by value over remoting), their lists, event arguments, the add-in's call-table rows
// and the hidden profile kept by the server.
using System;
using System.Collections.Generic;

namespace RPApi
{
    /// <summary>Snapshot of one call leg on a device; equal when the handles are.</summary>
    [Serializable]
    public class CallDescriptor
    {
        public int Handle { get; set; }
        public CallStates State { get; set; }
        public CallStates PreviousState { get; set; }
        /// <summary>Line key of the device that carries the call.</summary>
        public int Address { get; set; }
        public int Trunk { get; set; }
        public string CallerID { get; set; }
        public string CallerName { get; set; }
        public string CalledID { get; set; }
        public string CalledName { get; set; }
        /// <summary>Number of other parties in a conference.</summary>
        public int ChildCallCount { get; set; }
        public bool Inbound { get; set; }
        public bool Outbound { get { return !Inbound; } }
        public bool HasBeenConnected { get; set; }
        public bool IsConferenceCall { get; set; }
        public bool IsConsultCall { get; set; }
        public bool IsHidden { get; set; }

        public override bool Equals(object obj)
        {
            CallDescriptor c = obj as CallDescriptor;
            return c != null && c.Handle == Handle;
        }

        public override int GetHashCode()
        {
            return Handle;
        }

        public override string ToString()
        {
            return string.Format("{0:x} {1} {2}->{3}", Handle, State, CallerID, CalledID);
        }
    }

    [Serializable]
    public class CallDescriptorList : List<CallDescriptor>
    {
        public CallDescriptor Find(int callHandle)
        {
            return Find(c => c.Handle == callHandle);
        }
    }

    [Serializable]
    public class DeviceDescriptor
    {
        public int ID { get; set; }
        public string Number { get; set; }
        public DeviceStates CurrentState { get; set; }
        public UcClientStates UcState { get; set; }
        public DateTime LastUIActivity { get; set; }
    }

    [Serializable]
    public class DeviceDescriptorList : List<DeviceDescriptor>
    {
        public DeviceDescriptor Find(int deviceId)
        {
            return Find(d => d.ID == deviceId);
        }
    }

    [Serializable]
    public class CtiUser
    {
        public string DesksetExtension { get; set; }
        public string SoftphoneExtension { get; set; }
    }

    [Serializable]
    public class CtiUserList : List<CtiUser>
    {
    }

    [Serializable]
    public class CallInfoArgs
    {
        public CallInfoArgs(CallDescriptor call, CallInfoStates states)
        {
            Descriptor = call;
            States = states;
        }

        public CallDescriptor Descriptor { get; private set; }
        public CallInfoStates States { get; private set; }
    }

    /// <summary>Outcome of a request on a call; Status 0 is success.</summary>
    [Serializable]
    public class CallReplyArgs
    {
        public CallReplyArgs(int callHandle, int status)
        {
            CallHandle = callHandle;
            Status = status;
        }

        public int CallHandle { get; private set; }
        public int Status { get; private set; }
    }

    /// <summary>A device's state or UC client state changed; Description is its last UI activity time.</summary>
    [Serializable]
    public class DeviceChangeArgs
    {
        public DeviceChangeArgs(int id, DeviceStates state, UcClientStates ucState, string description)
        {
            ID = id;
            State = state;
            UcState = ucState;
            Description = description;
        }

        public int ID { get; private set; }
        public DeviceStates State { get; private set; }
        public UcClientStates UcState { get; private set; }
        public string Description { get; private set; }
    }

    public class FetchErrorArgs : EventArgs
    {
        public FetchErrorArgs(Exception error)
        {
            Error = error;
        }

        public Exception Error { get; private set; }
    }

    /// <summary>One row of the add-in's call table: the call legs that belong together.</summary>
    public class CallTableEntry
    {
        private readonly List<CallDescriptor> calls = new List<CallDescriptor>();
        public bool entryDisplayed;

        public CallTableEntry(CallDescriptor call)
        {
            calls.Add(call);
        }

        public CallDescriptor FirstCall { get { return calls.Count > 0 ? calls[0] : null; } }
        public int CallCount { get { return calls.Count; } }
        public bool IsCall { get { return calls.Count > 0; } }
        public string DisplayName { get; set; }
        public string ContactNumber { get; set; } = string.Empty;
        public string ContactName { get; set; }
        public bool LookupComplete { get; set; }

        public void addCall(CallDescriptor call)
        {
            if (!calls.Contains(call))
            {
                calls.Add(call);
            }
        }

        /// <returns>the number of calls left</returns>
        public int removeCall(CallDescriptor call)
        {
            calls.Remove(call);
            return calls.Count;
        }

        public void replaceCall(CallDescriptor call)
        {
            int ix = calls.IndexOf(call);
            if (ix >= 0)
            {
                calls[ix] = call;
            }
        }
    }

    public class CallEntryList : List<CallTableEntry>
    {
    }

    /// <summary>Per-user settings the server keeps out of sight (voice-mail access from presence).</summary>
    [Serializable]
    public class HiddenProfile
    {
        public bool EnableAccess { get; set; }
        public bool PasswordRequired { get; set; }
        public string Password { get; set; }
        public string Extension { get; set; }
    }
}
