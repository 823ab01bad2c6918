// Stands in for the remoting contracts of RPApi, the phone system's CTI client library: the CTI
// manager, the hidden-profile store, voice mail, the phone application's remote manager (RmtMgr) and
// an opened device (RPCtiDevice). The phone-system stand-in (ZalraTix.exe) gives the classes their
// behaviour by overriding them; clients hold remoting proxies.
using System;
using System.Net;

namespace RPApi
{
    public interface ICtiManager
    {
        DeviceDescriptorList ListDevices();
        RPCtiDevice OpenDevice(int deviceId, string owner);
        void CloseDevice(int deviceId, string owner);
        CtiUserList Users { get; }
        int CountryCode { get; }
        /// <summary>Numbers longer than this are outside numbers.</summary>
        int DialPlanLength { get; }
        DateTime ServerTime { get; }
        bool TraceLogging { get; }
        /// <summary>The settings of the phone application that serves this manager.</summary>
        CygSettings CygnusSettings { get; }
        string GetVersion();
        /// <summary>The voice mail box of an extension, null when it has none.</summary>
        IVoiceMail GetIVM(string extension);
        /// <summary>Sends "NOTIFY id" by UDP to the endpoint (tests the client's event path).</summary>
        void SendNotify(Guid id, IPEndPoint endpoint);
        object GetLifetimeService();

        // Used by CtiEventMonitor: events of the devices a monitor watches wait on the server until
        // fetched; a "NOTIFY monitor" datagram to notifyTo says that some are waiting.
        bool MonitorDevice(Guid monitor, int deviceId, IPEndPoint notifyTo);
        /// <summary>CallDescriptor (CallStateChange), CallInfoArgs, CallReplyArgs, DeviceChangeArgs or int (RemoveCall).</summary>
        object[] FetchEvents(Guid monitor);
        void ReleaseMonitor(Guid monitor);
    }

    public interface IProfilesManager
    {
        object RetrieveHiddenProfile(string key, Type profileType);
        /// <returns>string.Empty on success, else the reason</returns>
        string SaveHiddenProfile(HiddenProfile profile, string key);
    }

    public interface IVoiceMail
    {
        string[] VmGreetingNames { get; }
    }

    /// <summary>The remote manager published by the local phone application as "RmtMgr".</summary>
    public abstract class RmtMgr : MarshalByRefObject
    {
        public abstract void Register(string clientGuid, int processId);
        public abstract void KeepAlive(string clientGuid);
        public abstract void Release(string clientGuid);
        public abstract ICtiManager GetManager();
        /// <summary>The phone application's own opened device.</summary>
        public abstract RPCtiDevice GetDevice();
        /// <summary>The phone application's client object (its speed-dial list, an IContactManager).</summary>
        public abstract MarshalByRefObject GetClient();
    }

    /// <summary>An opened device (extension): its calls, call control and UC client state.</summary>
    public abstract class RPCtiDevice : MarshalByRefObject
    {
        public abstract DeviceDescriptor Descriptor { get; }
        public abstract TelephonyFeatures FeatureMask { get; }
        public abstract LicenseMode AcquiredLicense { get; }
        public abstract int CallCount { get; }
        /// <summary>null when there is no call at that index.</summary>
        public abstract CallDescriptor GetCallAt(int index);
        public abstract CallDescriptor ActiveCall { get; }
        public abstract CallDescriptor CurrentCall { get; }
        public abstract CallDescriptor ConsultCall { get; }
        public abstract CallDescriptor ConferenceCall { get; }
        public abstract string GetNameForAddress(int address);
        public abstract string getDisplayableNumber(string number);
        public abstract bool hasVoiceMail();
        public abstract void dial(string number);
        public abstract void drop();
        public abstract void drop(int callHandle);
        public abstract void hold(int callHandle);
        public abstract void unhold(int callHandle);
        public abstract void blindTransfer(string dest);
        public abstract void setupTransfer(string dest);
        public abstract void completeTransfer();
        public abstract void stopTransfer();
        public abstract void setupConference(string dest);
        public abstract void extendConference(string dest);
        public abstract void addToConference();
        public abstract void transferVoiceMail();
        public abstract void voiceMailTransfer(string mailbox);
        public abstract void SetClientState(UcClientStates state, DateTime lastInput);
    }
}
