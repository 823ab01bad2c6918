// Stands in for TorvoTix.UdpEvent.UdpEventReceiver and UdpEventSource of the phone system's client
// libraries: the client's UDP socket that asks the CTI server which address it sees (PING/PONG) and
// receives its "NOTIFY <source id>" datagrams (events are waiting for that source).
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace TorvoTix.UdpEvent
{
    public class UdpEventSource
    {
        public UdpEventSource(Guid id, IPEndPoint local)
        {
            ID = id;
            LocalEndpoint = local;
        }

        public Guid ID { get; private set; }
        public IPEndPoint LocalEndpoint { get; private set; }
        /// <summary>When the last notification for this source arrived.</summary>
        public DateTime LastFetchTime { get; private set; } = DateTime.Now;
        /// <summary>Raised (on the receiver's thread) when a notification for this source arrives.</summary>
        public event EventHandler Notified;

        internal void Notify()
        {
            LastFetchTime = DateTime.Now;
            Notified?.Invoke(this, EventArgs.Empty);
        }
    }

    public class UdpEventReceiver
    {
        private readonly string server;
        private readonly int serverPort;
        private readonly int localPort;
        private readonly Dictionary<Guid, UdpEventSource> sources = new Dictionary<Guid, UdpEventSource>();
        private readonly AutoResetEvent pong = new AutoResetEvent(false);
        private string pongText = string.Empty;
        private UdpClient udp;

        /// <param name="server">the CTI server (empty: this machine)</param>
        public UdpEventReceiver(string server, int serverPort, int localPort)
        {
            this.server = server;
            this.serverPort = serverPort;
            this.localPort = localPort;
        }

        public IPEndPoint LocalEndpoint { get; set; }
        public IPEndPoint RemoteEndpoint { get; private set; }

        /// <summary>Binds the local port and starts receiving; false when the port is taken or the server unknown.</summary>
        public bool Initialize()
        {
            try
            {
                IPAddress addr = IPAddress.Loopback;
                if (!string.IsNullOrEmpty(server) && !IPAddress.TryParse(server, out addr))
                {
                    addr = Array.Find(Dns.GetHostAddresses(server), a => a.AddressFamily == AddressFamily.InterNetwork);
                }
                RemoteEndpoint = new IPEndPoint(addr, serverPort);
                udp = new UdpClient(new IPEndPoint(IPAddress.Any, localPort));
                LocalEndpoint = new IPEndPoint(IPAddress.Parse("127.0.0.1"), ((IPEndPoint)udp.Client.LocalEndPoint).Port);
                Thread t = new Thread(Receive);
                t.IsBackground = true;
                t.Name = "UdpEventReceiver";
                t.Start();
                return true;
            }
            catch (Exception e)
            {
                LogUtil.Log("UdpEventReceiver.Initialize on port {0}: {1}", localPort, e.Message);
                Shutdown();
                return false;
            }
        }

        public void Shutdown()
        {
            if (udp != null)
            {
                udp.Close();
                udp = null;
            }
        }

        /// <summary>Asks the server which address:port it sees for this socket; empty when it does not answer.</summary>
        public string Ping()
        {
            pong.Reset();
            byte[] msg = Encoding.ASCII.GetBytes("PING");
            udp.Send(msg, msg.Length, RemoteEndpoint);
            return pong.WaitOne(2000) ? pongText : string.Empty;
        }

        public void AddSource(UdpEventSource src)
        {
            lock (sources)
            {
                sources[src.ID] = src;
            }
        }

        public void RemoveSource(UdpEventSource src)
        {
            lock (sources)
            {
                sources.Remove(src.ID);
            }
        }

        private void Receive()
        {
            UdpClient u = udp;
            while (true)
            {
                string text;
                try
                {
                    IPEndPoint from = null;
                    text = Encoding.ASCII.GetString(u.Receive(ref from));
                }
                catch (SocketException)
                {
                    if (udp == u)
                    {
                        continue;   // e.g. ICMP port unreachable from an earlier send
                    }
                    return;
                }
                catch (ObjectDisposedException)
                {
                    return;
                }
                if (text.StartsWith("PONG "))
                {
                    pongText = text.Substring(5);
                    pong.Set();
                }
                else if (text.StartsWith("NOTIFY "))
                {
                    Guid id;
                    UdpEventSource src = null;
                    if (Guid.TryParse(text.Substring(7), out id))
                    {
                        lock (sources)
                        {
                            sources.TryGetValue(id, out src);
                        }
                    }
                    if (src != null)
                    {
                        try
                        {
                            src.Notify();
                        }
                        catch (Exception e)
                        {
                            LogUtil.Log("UdpEventReceiver notify error: " + e.Message);
                        }
                    }
                }
            }
        }
    }
}
