// Stands in for an opened device of the phone system (RPCtiDevice): call control on one extension,
// done on the stand-in's call legs (CtiManager), with a CallReply to the device's monitors per request.
using System;
using System.Collections.Generic;
using System.Linq;
using RPApi;

namespace PhoneServer
{
    internal class Device : RPCtiDevice
    {
        private readonly CtiManager m;
        internal readonly int Id;
        internal readonly string Number;
        internal readonly HashSet<string> Owners = new HashSet<string>();
        internal UcClientStates UcState = UcClientStates.Disconnected;
        internal DeviceStates State = DeviceStates.Idle;
        internal DateTime LastUI { get; set; } = DateTime.Now;

        public Device(CtiManager manager, int id, string number)
        {
            m = manager;
            Id = id;
            Number = number;
        }

        public override object InitializeLifetimeService()
        {
            return Server.LongLease(base.InitializeLifetimeService());
        }

        private List<Leg> MyLegs { get { return m.Legs.Where(l => l.Dev == this).ToList(); } }
        private Leg Consult { get { return m.Legs.Find(l => l.Dev == this && l.Consult); } }
        private Leg Held { get { return m.Legs.Find(l => l.Dev == this && !l.Consult && l.State == CallStates.Holding); } }
        private Leg Active { get { return m.Legs.Find(l => l.Dev == this && l.State == CallStates.Connected); } }
        private Leg Current
        {
            get
            {
                return Consult ?? Active ?? m.Legs.Find(l => l.Dev == this && l.State != CallStates.Holding) ?? m.Legs.Find(l => l.Dev == this);
            }
        }

        internal DeviceDescriptor Snap()
        {
            return new DeviceDescriptor { ID = Id, Number = Number, CurrentState = State, UcState = UcState, LastUIActivity = LastUI };
        }

        /// <summary>Busy while the device has a call; tells every monitor when that changes.</summary>
        internal void CheckState()
        {
            DeviceStates s = m.Legs.Exists(l => l.Dev == this) ? DeviceStates.Busy : DeviceStates.Idle;
            if (s != State)
            {
                State = s;
                m.DeviceChanged(this);
            }
        }

        private CallDescriptor Snap(Leg l)
        {
            return l == null ? null : m.Snap(l);
        }

        /// <summary>Runs a request under the manager's lock and replies to the device's monitors.</summary>
        private void Request(Func<Leg> action)
        {
            lock (m.sync)
            {
                Leg l = action();
                m.Raise(this, new CallReplyArgs(l == null ? 0 : l.Handle, l == null ? 1 : 0));
            }
        }

        private T Read<T>(Func<T> get)
        {
            lock (m.sync)
            {
                return get();
            }
        }

        public override DeviceDescriptor Descriptor { get { return Read(Snap); } }

        public override TelephonyFeatures FeatureMask
        {
            get
            {
                return Read(() =>
                {
                    Leg c = Consult;
                    if (!m.Legs.Exists(l => l.Dev == this))
                    {
                        return TelephonyFeatures.Dial;
                    }
                    if (c != null)
                    {
                        return TelephonyFeatures.Drop | (c.State != CallStates.Connected ? TelephonyFeatures.None
                            : c.ForConf ? TelephonyFeatures.CompleteConference : TelephonyFeatures.CompleteTransfer);
                    }
                    if (Active != null)
                    {
                        return TelephonyFeatures.Drop | TelephonyFeatures.EnableTransfer | TelephonyFeatures.BeginConference;
                    }
                    return TelephonyFeatures.Drop;
                });
            }
        }

        /// <summary>The stand-in's PBX grants no licence.</summary>
        public override LicenseMode AcquiredLicense { get { return LicenseMode.None; } }
        public override int CallCount { get { return Read(() => MyLegs.Count); } }
        public override CallDescriptor GetCallAt(int index)
        {
            return Read(() => index >= 0 && index < MyLegs.Count ? m.Snap(MyLegs[index]) : null);
        }
        public override CallDescriptor ActiveCall { get { return Read(() => Snap(Active)); } }
        public override CallDescriptor CurrentCall { get { return Read(() => Snap(Current)); } }
        public override CallDescriptor ConsultCall { get { return Read(() => Snap(Consult)); } }
        public override CallDescriptor ConferenceCall { get { return Read(() => Snap(m.Legs.Find(l => l.Dev == this && l.Conf))); } }

        /// <summary>The device has one line key, address 1, named after its extension.</summary>
        public override string GetNameForAddress(int address)
        {
            return address == 1 ? "EXT" + Number : address.ToString();
        }

        public override string getDisplayableNumber(string number)
        {
            return CtiManager.Digits(number);
        }

        public override bool hasVoiceMail()
        {
            return false;
        }

        public override void dial(string number)
        {
            Request(() =>
            {
                if (MyLegs.Exists(l => l.State != CallStates.Holding))
                {
                    return null;
                }
                return Call(number, false, false);
            });
        }

        /// <summary>A new (consult) call from this device; null when the number is not reached.</summary>
        private Leg Call(string number, bool consult, bool forConf)
        {
            Leg o = m.NewLeg(this, Number, m.NewCall(), false);
            o.Consult = consult;
            o.ForConf = forConf;
            o.CallerID = Number;
            o.CalledID = CtiManager.Digits(number);
            m.Update(o, CallStates.Dialing);
            if (m.Reach(o, number))
            {
                return o;
            }
            m.Remove(o);
            return null;
        }

        public override void drop()
        {
            Request(() => Hang(Current));
        }

        public override void drop(int callHandle)
        {
            Request(() => Hang(MyLegs.Find(l => l.Handle == callHandle)));
        }

        /// <summary>A consultation that ends is reported to the held call (a held conference re-reports its legs).</summary>
        private Leg Hang(Leg l)
        {
            if (l != null)
            {
                m.Drop(l);
                Leg a = Held;
                if (l.Consult && a != null)
                {
                    m.Update(a, a.State);
                }
            }
            return l;
        }

        public override void hold(int callHandle)
        {
            Request(() => Move(callHandle, CallStates.Connected, CallStates.Holding));
        }

        /// <summary>Taking back a held call ends the consultation the device has going (reconnect).</summary>
        public override void unhold(int callHandle)
        {
            Request(() =>
            {
                Leg c = Consult;
                if (c != null && c.State != CallStates.Holding && MyLegs.Exists(l => l.Handle == callHandle && l.State == CallStates.Holding))
                {
                    Hang(c);
                }
                return Move(callHandle, CallStates.Holding, CallStates.Connected);
            });
        }

        private Leg Move(int callHandle, CallStates from, CallStates to)
        {
            Leg l = MyLegs.Find(x => x.Handle == callHandle && x.State == from);
            if (l != null)
            {
                m.Update(l, to);
            }
            return l;
        }

        public override void blindTransfer(string dest)
        {
            Request(() =>
            {
                Leg a = Active ?? Held;
                List<Leg> peers = a == null ? null : m.Peers(a).ToList();
                if (peers == null || peers.Count != 1)
                {
                    return null;
                }
                m.Remove(a);
                if (!m.Reach(peers[0], dest))
                {
                    m.Tidy(a.Call);
                }
                return a;
            });
        }

        public override void setupTransfer(string dest)
        {
            Request(() => Consultation(dest, false));
        }

        public override void setupConference(string dest)
        {
            Request(() => Consultation(dest, true));
        }

        public override void extendConference(string dest)
        {
            Request(() => Consultation(dest, true));
        }

        /// <summary>Holds the connected call and calls dest as its consultation.</summary>
        private Leg Consultation(string dest, bool forConf)
        {
            Leg a = Active;
            if (a == null || Consult != null)
            {
                return null;
            }
            m.Update(a, CallStates.Holding);
            Leg c = Call(dest, true, forConf);
            if (c == null)
            {
                m.Update(a, CallStates.Connected);
            }
            return c;
        }

        /// <summary>Joins the held call's parties with the consultation's, without this device.</summary>
        public override void completeTransfer()
        {
            Request(() =>
            {
                Leg c = Consult, a = Held;
                if (c == null || a == null)
                {
                    return null;
                }
                m.Remove(a);
                m.Remove(c);
                Join(c.Call, a.Call);
                return c;
            });
        }

        public override void stopTransfer()
        {
            Request(() =>
            {
                Leg c = Consult, a = Held;
                Hang(c);
                if (a != null)
                {
                    m.Update(a, CallStates.Connected);
                }
                return c ?? a;
            });
        }

        /// <summary>Brings the consultation's party into the held call, which becomes a conference.</summary>
        public override void addToConference()
        {
            Request(() =>
            {
                Leg c = Consult, a = Held;
                if (c == null || a == null)
                {
                    return null;
                }
                m.Remove(c);
                Join(c.Call, a.Call);
                foreach (Leg l in m.Legs.Where(l => l.Call == a.Call).ToList())
                {
                    l.Conf = true;
                    m.Update(l, l == a ? CallStates.Connected : l.State);
                }
                return a;
            });
        }

        /// <summary>Moves the parties of call 'from' into call 'to'; they ring while one of them is still offered.</summary>
        private void Join(int from, int to)
        {
            List<Leg> all = m.Legs.Where(l => l.Call == from || l.Call == to).ToList();
            all.ForEach(l => l.Call = to);
            bool ringing = all.Exists(l => l.State == CallStates.Offering);
            foreach (Leg l in all)
            {
                m.Update(l, l.State == CallStates.Offering || l.State == CallStates.Holding ? l.State : ringing ? CallStates.Ringing : CallStates.Connected);
            }
            m.Tidy(to);
        }

        /// <summary>The stand-in has no voice mail: refused.</summary>
        public override void transferVoiceMail()
        {
            Request(() => null);
        }

        public override void voiceMailTransfer(string mailbox)
        {
            Request(() => null);
        }

        public override void SetClientState(UcClientStates state, DateTime lastInput)
        {
            m.SetClientState(Number, state, lastInput);
        }
    }
}
