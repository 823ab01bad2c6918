// Stands in for every server the add-in talks to, on 127.0.0.1 only: the Shared Services CTI manager
// (.NET Remoting "CtiManager"), the local phone application's remote manager ("RmtMgr", its port in
// HKCU\Software\TorvoTix\RemoteManager\Port), the PBX's XML interface (HTTP) and the UDP event
// notifications. Program.Main drives it from the console; tests can run it in-process.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Remoting.Lifetime;
using System.Text;
using System.Threading;
using System.Xml.Serialization;
using Microsoft.Win32;
using RPApi;
using TorvoTix.UdpEvent;

namespace PhoneServer
{
    /// <summary>The stand-in's config file (PhoneServer.xml beside ZalraTix.exe).</summary>
    [XmlRoot("PhoneServer")]
    public class ServerConfig
    {
        /// <summary>Remoting (CtiManager, presence) and UDP port of Shared Services.</summary>
        public int SharedServicesPort { get; set; }
        /// <summary>HTTP port of the PBX's XML interface.</summary>
        public int XmlPort { get; set; }
        /// <summary>Remoting (RmtMgr) and UDP port of the phone application.</summary>
        public int RmtMgrPort { get; set; }
        public int DialPlanLength { get; set; }
        public int CountryCode { get; set; }
        /// <summary>Device 0 is the phone application's own extension.</summary>
        public List<ExtensionConfig> Extensions { get; set; } = new List<ExtensionConfig>();
        public List<UserConfig> Users { get; set; } = new List<UserConfig>();

        public static ServerConfig Load(string path)
        {
            using (FileStream fs = File.OpenRead(path))
            {
                return (ServerConfig)new XmlSerializer(typeof(ServerConfig)).Deserialize(fs);
            }
        }
    }

    public class ExtensionConfig
    {
        [XmlAttribute] public int Id { get; set; }
        [XmlAttribute] public string Number { get; set; }
    }

    public class UserConfig
    {
        [XmlAttribute] public string Name { get; set; }
        [XmlAttribute] public string Password { get; set; }
        /// <summary>The user's deskset extension.</summary>
        [XmlAttribute] public string Extension { get; set; }
    }

    public class Server
    {
        internal const string RMT_KEY = @"Software\TorvoTix\RemoteManager";
        private readonly List<MarshalByRefObject> published = new List<MarshalByRefObject>();
        private readonly List<IChannel> channels = new List<IChannel>();
        private readonly List<UdpClient> udps = new List<UdpClient>();
        private HttpListener http;

        public ServerConfig Config { get; private set; }
        internal CtiManager Manager { get; private set; }
        internal PhoneApp App { get; private set; }
        internal PresenceService Presence { get; private set; }

        public void Start(string configPath)
        {
            Config = ServerConfig.Load(configPath);
            Manager = new CtiManager(this);
            App = new PhoneApp(this);
            channels.Add(Channel("SharedServices", Config.SharedServicesPort));
            channels.Add(Channel("RmtMgr", Config.RmtMgrPort));
            PublishAll();
            udps.Add(Udp(Config.SharedServicesPort));
            udps.Add(Udp(Config.RmtMgrPort));
            http = new HttpListener();
            http.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", Config.XmlPort));
            http.Start();
            Background(ServeXml, "XmlInterface");
            using (RegistryKey rk = Registry.CurrentUser.CreateSubKey(RMT_KEY))
            {
                rk.SetValue("Port", Config.RmtMgrPort.ToString());
            }
            LogUtil.Log("PhoneServer started: Shared Services {0}, RmtMgr {1}, XML {2}", Config.SharedServicesPort, Config.RmtMgrPort, Config.XmlPort);
        }

        /// <summary>
        /// The well-known remoting objects. Remoting URIs belong to the process, so each one is
        /// reachable on both server ports (Shared Services and RmtMgr).
        /// </summary>
        private void PublishAll()
        {
            Publish(Manager, "CtiManager");
            Publish(App, "RmtMgr");
            Presence = new PresenceService(Config);
            Publish(Presence, "PresenceService");
        }

        private void Publish(MarshalByRefObject obj, string uri)
        {
            RemotingServices.Marshal(obj, uri);
            published.Add(obj);
        }

        public void Stop()
        {
            using (RegistryKey rk = Registry.CurrentUser.CreateSubKey(RMT_KEY))
            {
                rk.DeleteValue("Port", false);
            }
            if (http != null)
            {
                http.Close();
                http = null;
            }
            foreach (UdpClient u in udps)
            {
                u.Close();
            }
            udps.Clear();
            foreach (MarshalByRefObject obj in published)
            {
                RemotingServices.Disconnect(obj);
            }
            published.Clear();
            foreach (IChannel ch in channels)
            {
                ((TcpChannel)ch).StopListening(null);
                ChannelServices.UnregisterChannel(ch);
            }
            channels.Clear();
            LogUtil.Log("PhoneServer stopped");
        }

        // What the console does

        /// <summary>An outside number (or an extension) calls an extension.</summary>
        public string Ring(string extension, string fromNumber, string fromName)
        {
            return Manager.Ring(extension, fromNumber, fromName);
        }

        /// <summary>The party (extension or outside number) answers its ringing call.</summary>
        public string Answer(string party)
        {
            return Manager.Answer(party);
        }

        /// <summary>The party (extension or outside number) hangs up.</summary>
        public string HangUp(string party)
        {
            return Manager.HangUp(party);
        }

        /// <summary>One line per call: each party with its state.</summary>
        public string[] ListCalls()
        {
            return Manager.ListCalls();
        }

        public string[] ListSpeedDials()
        {
            return App.SpeedDials.ListEntries();
        }

        /// <summary>Sets the UC client state (Active/Away/Disconnected) of a user's deskset extension.</summary>
        public string SetUserStatus(string user, UcClientStates state)
        {
            UserConfig u = Config.Users.Find(x => string.Equals(x.Name, user, StringComparison.OrdinalIgnoreCase));
            return u == null ? "unknown user " + user : Manager.SetClientState(u.Extension, state, DateTime.Now);
        }

        /// <summary>The user's UC state, then its current and scheduled presence entries.</summary>
        public string[] ListPresence(string user)
        {
            UserConfig u = Config.Users.Find(x => string.Equals(x.Name, user, StringComparison.OrdinalIgnoreCase));
            if (u == null)
            {
                return new[] { "unknown user " + user };
            }
            return new[] { u.Name + " " + u.Extension + " " + Manager.Devices.Find(d => d.Number == u.Extension).UcState }
                .Concat(Presence.Describe(u.Name)).ToArray();
        }

        internal static object LongLease(object lease)
        {
            ILease l = (ILease)lease;
            if (l != null && l.CurrentState == LeaseState.Initial)
            {
                l.InitialLeaseTime = TimeSpan.FromDays(365);
            }
            return l;
        }

        /// <summary>Tells a client's UDP socket that events wait for the source (event monitor) id.</summary>
        internal void Notify(Guid id, IPEndPoint to)
        {
            byte[] msg = Encoding.ASCII.GetBytes("NOTIFY " + id);
            try
            {
                udps[0].Send(msg, msg.Length, to);
            }
            catch (Exception e)
            {
                LogUtil.Log("Notify {0}: {1}", to, e.Message);
            }
        }

        private static IChannel Channel(string name, int port)
        {
            Hashtable props = new Hashtable();
            props["name"] = name;
            props["port"] = port;
            props["bindTo"] = "127.0.0.1";
            props["machineName"] = "127.0.0.1";
            TcpChannel ch = new TcpChannel(props, null, null);
            ChannelServices.RegisterChannel(ch, false);
            return ch;
        }

        /// <summary>UDP socket answering "PING" with "PONG address:port" (the sender as seen here).</summary>
        private UdpClient Udp(int port)
        {
            UdpClient u = new UdpClient(new IPEndPoint(IPAddress.Loopback, port));
            Background(() =>
            {
                while (true)
                {
                    IPEndPoint from = null;
                    byte[] data;
                    try
                    {
                        data = u.Receive(ref from);
                    }
                    catch (SocketException)
                    {
                        if (udps.Contains(u)) continue;
                        return;
                    }
                    catch (Exception)   // closed by Stop: ObjectDisposedException, or under Mono NullReferenceException
                    {
                        return;
                    }
                    if (Encoding.ASCII.GetString(data) == "PING")
                    {
                        byte[] pong = Encoding.ASCII.GetBytes("PONG " + from.Address + ":" + from.Port);
                        u.Send(pong, pong.Length, from);
                    }
                }
            }, "Udp" + port);
            return u;
        }

        /// <summary>The PBX's XML interface: GET /user?name=… and GET /server.</summary>
        private void ServeXml()
        {
            HttpListener h = http;
            while (h.IsListening)
            {
                HttpListenerContext ctx;
                try
                {
                    ctx = h.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                object answer = null;
                if (ctx.Request.Url.AbsolutePath == "/user")
                {
                    UserConfig u = Config.Users.Find(x => string.Equals(x.Name, ctx.Request.QueryString["name"], StringComparison.OrdinalIgnoreCase));
                    if (u != null)
                    {
                        // The PBX grants no UC licence here.
                        answer = new UcUserSetting { UserID = u.Name, Password = u.Password, LicenseLevel = UcLicenseLevel.None, DesksetExt = u.Extension };
                    }
                }
                else if (ctx.Request.Url.AbsolutePath == "/server")
                {
                    answer = new UcGeneralSettings { ServerIP = "127.0.0.1", ServerName = "localhost", ServerPort = Config.SharedServicesPort };
                }
                try
                {
                    if (answer == null)
                    {
                        ctx.Response.StatusCode = 404;
                    }
                    else
                    {
                        ctx.Response.ContentType = "text/xml";
                        new XmlSerializer(answer.GetType()).Serialize(ctx.Response.OutputStream, answer);
                    }
                    ctx.Response.Close();
                }
                catch (Exception e)
                {
                    LogUtil.Log("XML interface: " + e.Message);
                }
            }
        }

        private static void Background(ThreadStart body, string name)
        {
            Thread t = new Thread(body);
            t.IsBackground = true;
            t.Name = name;
            t.Start();
        }
    }
}
