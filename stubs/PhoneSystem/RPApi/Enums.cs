// Stands in for the enums and event delegates of RPApi, the phone system's CTI client library.
using System;

namespace RPApi
{
    /// <summary>What a device can do now (RPCtiDevice.FeatureMask).</summary>
    [Flags]
    public enum TelephonyFeatures
    {
        None = 0,
        Dial = 1,
        Drop = 2,
        EnableTransfer = 4,
        BeginConference = 8,
        CompleteTransfer = 16,
        CompleteConference = 32,
    }

    public enum CallStates
    {
        Invalid,
        Idle,
        IdleRequest,
        Dialtone,
        Dialing,
        Ringing,
        Offering,
        NetworkReached,
        Connected,
        Holding,
        ExtendConference,
        Disconnected,
    }

    [Flags]
    public enum CallInfoStates
    {
        CallerID = 1,
        CallerName = 2,
    }

    /// <summary>State of the UC (desktop) client of a device.</summary>
    public enum UcClientStates
    {
        Disconnected,
        Active,
        Away,
    }

    /// <summary>State of a device (DeviceDescriptor.CurrentState, DeviceChangeArgs.State).</summary>
    public enum DeviceStates
    {
        Idle,
        Busy,
    }

    [Flags]
    public enum LicenseMode
    {
        None = 0,
        Value = 1,
        Basic = 2,
        Superior = 4,
    }

    /// <summary>
    /// PBX model, compared by order: SL1100 and later take the SL1100 caption; 7 and later (CCIS) take
    /// the add-in's branch without Shared Services. The default "SV9100" is below both.
    /// </summary>
    public enum PbxType : short
    {
        NotSpecified = 0,
        SV8100 = 1,
        SV9100 = 2,
        SL1100 = 3,
        CCIS = 7,
    }

    public delegate void CallStateEvent(CallDescriptor call);
    public delegate void CallRemoveEvent(int callHandle);
    public delegate void CallInfoEvent(CallInfoArgs args);
    public delegate void CallReplyEvent(CallReplyArgs args);
    public delegate void DisplayChangeEvent(string display);
    public delegate void DeviceStateChangeEvent(DeviceChangeArgs args);
    public delegate void ActivityChangeEvent(DateTime lastTime);
}
