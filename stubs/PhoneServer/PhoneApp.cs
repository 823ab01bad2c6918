// Stands in for the local phone application (ZalraTix) as its remote clients see it: the remote
// manager published as "RmtMgr" and the application's speed-dial list (IContactManager).
using System;
using System.Collections.Generic;
using System.Linq;
using RPApi;
using TorvoTix.Directory;
using TorvoTix.UdpEvent;

namespace PhoneServer
{
    /// <summary>
    /// Answers remote clients for the phone application. Register and KeepAlive stamp a client's
    /// last-seen time under a lock, Release removes that entry, and the getters hand out the
    /// server's CTI manager, its device 0 and the speed-dial list.
    /// </summary>
    internal class PhoneApp : RmtMgr
    {
        private readonly Server server;
        private readonly Dictionary<string, DateTime> clients = new Dictionary<string, DateTime>();
        internal readonly SpeedDialList SpeedDials = new SpeedDialList();

        public PhoneApp(Server server)
        {
            this.server = server;
        }

        public override object InitializeLifetimeService()
        {
            return Server.LongLease(base.InitializeLifetimeService());
        }

        public override void Register(string clientGuid, int processId)
        {
            LogUtil.Log("RmtMgr.Register {0} (process {1})", clientGuid, processId);
            KeepAlive(clientGuid);
        }

        public override void KeepAlive(string clientGuid)
        {
            lock (clients)
            {
                clients[clientGuid] = DateTime.Now;
            }
        }

        public override void Release(string clientGuid)
        {
            LogUtil.Log("RmtMgr.Release {0}", clientGuid);
            lock (clients)
            {
                clients.Remove(clientGuid);
            }
        }

        public override ICtiManager GetManager()
        {
            return server.Manager;
        }

        /// <summary>The application's own extension: device 0.</summary>
        public override RPCtiDevice GetDevice()
        {
            return server.Manager.Devices.Find(d => d.Id == 0);
        }

        public override MarshalByRefObject GetClient()
        {
            return SpeedDials;
        }
    }

    internal class SpeedDialList : MarshalByRefObject, IContactManager
    {
        private readonly List<ContactItem> entries = new List<ContactItem>();

        public override object InitializeLifetimeService()
        {
            return Server.LongLease(base.InitializeLifetimeService());
        }

        /// <summary>Adds the contact; false when it has no number.</summary>
        public bool AddSpeedDialEntry(ContactItem item)
        {
            if (item == null || string.IsNullOrEmpty(item.Number))
            {
                return false;
            }
            lock (entries)
            {
                entries.Add(item);
            }
            LogUtil.Log("Speed dial added: {0} {1}", item.Name, item.Number);
            return true;
        }

        internal string[] ListEntries()
        {
            lock (entries)
            {
                return entries.Select((e, i) => string.Format("{0}: {1} {2}{3}", i + 1, e.Name, e.Number,
                    string.Concat(e.AlternateNumbers.Select(a => "; " + a.Label + " " + a.Number)))).ToArray();
            }
        }
    }
}
