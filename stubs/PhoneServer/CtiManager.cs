// Stands in for the Shared Services CTI manager and the PBX's call handling: devices (the config's
// extensions), calls as legs per party, the event queues of the clients' event monitors, and the
// hidden-profile store.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using RPApi;
using TorvoTix.UdpEvent;

namespace PhoneServer
{
    /// <summary>One party of a call: a device's leg, or an outside party (Dev null) on a trunk.</summary>
    internal class Leg
    {
        public int Handle, Call, Trunk;
        public Device Dev;
        public string Number, Name;
        public CallStates State = CallStates.Idle, Prev = CallStates.Idle;
        public bool Inbound, Consult, ForConf, Conf, WasConnected;
        public string CallerID, CallerName, CalledID, CalledName;
    }

    internal class CtiManager : MarshalByRefObject, ICtiManager, IProfilesManager
    {
        internal readonly object sync = new object();
        internal readonly List<Device> Devices;
        internal readonly List<Leg> Legs = new List<Leg>();
        private readonly Server server;
        private readonly Dictionary<Guid, Monitor> monitors = new Dictionary<Guid, Monitor>();
        private readonly Dictionary<string, HiddenProfile> hidden = new Dictionary<string, HiddenProfile>();
        private int nextHandle = 0x100, nextCall;

        private class Monitor
        {
            public IPEndPoint To;
            public HashSet<int> Devices = new HashSet<int>();
            public List<object> Queue = new List<object>();
        }

        public CtiManager(Server server)
        {
            this.server = server;
            Devices = server.Config.Extensions.Select(e => new Device(this, e.Id, e.Number)).ToList();
        }

        public override object InitializeLifetimeService()
        {
            return Server.LongLease(base.InitializeLifetimeService());
        }

        internal ServerConfig Config { get { return server.Config; } }

        // ICtiManager

        public DeviceDescriptorList ListDevices()
        {
            lock (sync)
            {
                DeviceDescriptorList res = new DeviceDescriptorList();
                res.AddRange(Devices.Select(d => d.Snap()));
                return res;
            }
        }

        public RPCtiDevice OpenDevice(int deviceId, string owner)
        {
            lock (sync)
            {
                Device d = Devices.Find(x => x.Id == deviceId);
                if (d != null && d.Owners.Add(owner))
                {
                    LogUtil.Log("OpenDevice {0} ({1}) for {2}", deviceId, d.Number, owner);
                    if (d.UcState == UcClientStates.Disconnected)
                    {
                        d.UcState = UcClientStates.Active;
                        DeviceChanged(d);
                    }
                }
                return d;
            }
        }

        public void CloseDevice(int deviceId, string owner)
        {
            lock (sync)
            {
                Device d = Devices.Find(x => x.Id == deviceId);
                if (d != null && d.Owners.Remove(owner) && d.Owners.Count == 0)
                {
                    LogUtil.Log("CloseDevice {0} ({1}) by {2}", deviceId, d.Number, owner);
                    d.UcState = UcClientStates.Disconnected;
                    DeviceChanged(d);
                }
            }
        }

        public CtiUserList Users
        {
            get
            {
                CtiUserList res = new CtiUserList();
                res.AddRange(Config.Users.Select(u => new CtiUser { DesksetExtension = u.Extension, SoftphoneExtension = string.Empty }));
                return res;
            }
        }

        public int CountryCode { get { return Config.CountryCode; } }
        public int DialPlanLength { get { return Config.DialPlanLength; } }
        public DateTime ServerTime { get { return DateTime.Now; } }
        public bool TraceLogging { get { return LogUtil.Verbose; } }

        public CygSettings CygnusSettings
        {
            get
            {
                return new CygSettings
                {
                    PhoneType = "A-24",
                    ServiceIP = "127.0.0.1",
                    ServicePort = Config.SharedServicesPort,
                    CtiExtension = Devices[0].Number,
                    EnableSvc = true,
                };
            }
        }

        public string GetVersion()
        {
            return "ZalraTix stand-in " + typeof(CtiManager).Assembly.GetName().Version;
        }

        /// <summary>The stand-in has no voice mail.</summary>
        public IVoiceMail GetIVM(string extension)
        {
            return null;
        }

        public void SendNotify(Guid id, IPEndPoint endpoint)
        {
            server.Notify(id, endpoint);
        }

        public bool MonitorDevice(Guid monitor, int deviceId, IPEndPoint notifyTo)
        {
            lock (sync)
            {
                Monitor m;
                if (!monitors.TryGetValue(monitor, out m))
                {
                    monitors[monitor] = m = new Monitor();
                }
                m.To = notifyTo;
                m.Devices.Add(deviceId);
                return Devices.Exists(d => d.Id == deviceId);
            }
        }

        public object[] FetchEvents(Guid monitor)
        {
            lock (sync)
            {
                Monitor m;
                if (!monitors.TryGetValue(monitor, out m))
                {
                    return new object[0];
                }
                object[] res = m.Queue.ToArray();
                m.Queue.Clear();
                return res;
            }
        }

        public void ReleaseMonitor(Guid monitor)
        {
            lock (sync)
            {
                monitors.Remove(monitor);
            }
        }

        // IProfilesManager

        public object RetrieveHiddenProfile(string key, Type profileType)
        {
            lock (sync)
            {
                HiddenProfile p;
                return key != null && hidden.TryGetValue(key, out p) && profileType.IsInstanceOfType(p) ? p : null;
            }
        }

        public string SaveHiddenProfile(HiddenProfile profile, string key)
        {
            if (string.IsNullOrEmpty(key) || profile == null)
            {
                return "No profile or key";
            }
            lock (sync)
            {
                hidden[key] = profile;
            }
            return string.Empty;
        }

        // Events

        /// <summary>Queues an event for the monitors of the device (every monitor when dev is null).</summary>
        internal void Raise(Device dev, object ev)
        {
            foreach (KeyValuePair<Guid, Monitor> m in monitors)
            {
                if (dev == null || m.Value.Devices.Contains(dev.Id))
                {
                    m.Value.Queue.Add(ev);
                    if (m.Value.Queue.Count == 1 && m.Value.To != null)
                    {
                        server.Notify(m.Key, m.Value.To);
                    }
                }
            }
        }

        internal void DeviceChanged(Device d)
        {
            Raise(null, new DeviceChangeArgs(d.Id, d.State, d.UcState, d.LastUI.ToString("s")));
        }

        internal string SetClientState(string extension, UcClientStates state, DateTime lastInput)
        {
            lock (sync)
            {
                Device d = Devices.Find(x => x.Number == extension);
                if (d == null)
                {
                    return "unknown extension " + extension;
                }
                d.UcState = state;
                d.LastUI = lastInput;
                DeviceChanged(d);
                return string.Format("{0} is {1}", extension, state);
            }
        }

        // Calls (callers hold sync)

        internal Leg NewLeg(Device dev, string number, int call, bool inbound)
        {
            Leg l = new Leg { Handle = nextHandle++, Dev = dev, Number = number, Call = call, Inbound = inbound };
            l.Name = dev == null ? string.Empty : UserName(number);
            Legs.Add(l);
            return l;
        }

        internal int NewCall()
        {
            return ++nextCall;
        }

        internal IEnumerable<Leg> Peers(Leg l)
        {
            return Legs.Where(o => o.Call == l.Call && o != l);
        }

        /// <summary>Brings a leg to a state and to its peers' numbers, and tells its device's monitors.</summary>
        internal void Update(Leg l, CallStates state)
        {
            bool info = false;
            List<Leg> peers = Peers(l).ToList();
            if (peers.Count == 1)
            {
                Leg p = peers[0];
                if (l.Dev != null)
                {
                    l.Trunk = p.Dev == null ? p.Trunk : 0;
                }
                string id = l.Inbound ? l.CallerID : l.CalledID;
                info = id != null && id != p.Number;
                if (l.Inbound)
                {
                    l.CallerID = p.Number;
                    l.CallerName = p.Name;
                    l.CalledID = l.Number;
                }
                else
                {
                    l.CallerID = l.Number;
                    l.CalledID = p.Number;
                    l.CalledName = p.Name;
                }
            }
            bool changed = l.State != state;
            if (changed)
            {
                l.Prev = l.State;
                l.State = state;
                l.WasConnected |= state == CallStates.Connected;
            }
            if (l.Dev == null)
            {
                return;
            }
            if (changed || l.Conf)
            {
                Raise(l.Dev, Snap(l));
            }
            if (info && !changed)
            {
                Raise(l.Dev, new CallInfoArgs(Snap(l), CallInfoStates.CallerID | CallInfoStates.CallerName));
            }
            l.Dev.CheckState();
        }

        /// <summary>Takes one leg out of its call.</summary>
        internal void Remove(Leg l)
        {
            Update(l, CallStates.Disconnected);
            Legs.Remove(l);
            if (l.Dev != null)
            {
                Raise(l.Dev, l.Handle);
                l.Dev.CheckState();
            }
        }

        /// <summary>A party hangs up; a call left with one party is cleared.</summary>
        internal void Drop(Leg l)
        {
            Remove(l);
            Tidy(l.Call);
        }

        internal void Tidy(int call)
        {
            List<Leg> rest = Legs.Where(o => o.Call == call).ToList();
            if (rest.Count == 1)
            {
                Remove(rest[0]);
            }
            foreach (Leg o in rest.Where(o => o.Conf && rest.Count > 1))
            {
                Update(o, o.State);
            }
        }

        /// <summary>
        /// The call of 'from' reaches 'number': an extension rings (from hears ringback), an outside
        /// number (longer than the dial plan) answers at once. False when the number is unknown.
        /// </summary>
        internal bool Reach(Leg from, string number)
        {
            number = Digits(number);
            Device d = Devices.Find(x => x.Number == number);
            if (d != null && d != from.Dev)
            {
                Leg t = NewLeg(d, number, from.Call, true);
                Update(t, CallStates.Offering);
                Update(from, CallStates.Ringing);
                return true;
            }
            if (d == null && number.Length > Config.DialPlanLength)
            {
                Leg t = NewLeg(null, number, from.Call, true);
                t.Trunk = Enumerable.Range(1, 99).First(n => !Legs.Exists(o => o.Dev == null && o.Trunk == n));
                Update(t, CallStates.Connected);
                Update(from, CallStates.Connected);
                return true;
            }
            return false;
        }

        /// <summary>What a phone would dial of a number as written (digits, * and #).</summary>
        internal static string Digits(string number)
        {
            return new string((number ?? string.Empty).Where(c => char.IsDigit(c) || c == '*' || c == '#').ToArray());
        }

        internal CallDescriptor Snap(Leg l)
        {
            return new CallDescriptor
            {
                Handle = l.Handle,
                State = l.State,
                PreviousState = l.Prev,
                Address = 1,
                Trunk = l.Trunk,
                CallerID = l.CallerID,
                CallerName = l.CallerName,
                CalledID = l.CalledID,
                CalledName = l.CalledName,
                Inbound = l.Inbound,
                HasBeenConnected = l.WasConnected,
                IsConsultCall = l.Consult,
                IsConferenceCall = l.Conf,
                ChildCallCount = l.Conf ? Peers(l).Count() : 0,
            };
        }

        internal string UserName(string extension)
        {
            UserConfig u = Config.Users.Find(x => x.Extension == extension);
            return u == null ? string.Empty : u.Name;
        }

        // The console's far end

        internal string Ring(string extension, string from, string name)
        {
            lock (sync)
            {
                Device caller = Devices.Find(x => x.Number == from);
                if (caller != null)
                {
                    caller.dial(extension);
                    return string.Format("{0} dials {1}", from, extension);
                }
                if (!Devices.Exists(x => x.Number == extension))
                {
                    return "unknown extension " + extension;
                }
                Leg o = NewLeg(null, from, NewCall(), false);
                o.Name = name ?? string.Empty;
                o.Trunk = Enumerable.Range(1, 99).First(n => !Legs.Exists(x => x.Dev == null && x.Trunk == n));
                Reach(o, extension);
                return string.Format("{0} rings {1}", from, extension);
            }
        }

        internal string Answer(string party)
        {
            lock (sync)
            {
                Leg t = Legs.Find(l => l.Number == party && l.State == CallStates.Offering);
                if (t == null)
                {
                    return "nothing rings at " + party;
                }
                Update(t, CallStates.Connected);
                foreach (Leg p in Peers(t).Where(p => p.State == CallStates.Ringing).ToList())
                {
                    Update(p, CallStates.Connected);
                }
                return party + " answered";
            }
        }

        internal string HangUp(string party)
        {
            lock (sync)
            {
                Leg l = Legs.Find(x => x.Number == party && x.State != CallStates.Holding) ?? Legs.Find(x => x.Number == party);
                if (l == null)
                {
                    return "no call at " + party;
                }
                Drop(l);
                return party + " hung up";
            }
        }

        internal string[] ListCalls()
        {
            lock (sync)
            {
                return Legs.GroupBy(l => l.Call).Select(g => "call " + g.Key + ": " + string.Join(", ", g.Select(l =>
                    string.Format("{0}{1} {2}{3}{4}{5}", l.Number, l.Name.Length > 0 ? " (" + l.Name + ")" : string.Empty, l.State,
                        l.Dev == null ? " trunk " + l.Trunk : " #" + l.Handle.ToString("x"),
                        l.Consult ? " consult" : string.Empty, l.Conf ? " conference" : string.Empty)))).ToArray();
            }
        }
    }
}
