// Stands in for RPApi's CtiEventMonitor, the client of the CTI server's device events: it fetches the
// waiting events over remoting when a UDP notification says so (or every second when Polled) and
// raises them.
using System;
using System.Threading;
using TorvoTix.UdpEvent;

namespace RPApi
{
    /// <summary>
    /// Fetches the events queued for this monitor's id from the manager, one fetch at a time. A
    /// fetch runs when its UDP source is notified, or every second when Polled is set or there is
    /// no receiver. Each event goes by type to the matching event; other types are skipped, and a
    /// failed fetch raises FetchError and leaves IsEventPending true. MonitorDevice registers the
    /// UDP source once before asking the manager to watch the device, and Release stops the timer,
    /// removes the source and releases the monitor, logging any failure.
    /// </summary>
    public class CtiEventMonitor
    {
        private readonly ICtiManager manager;
        private readonly UdpEventReceiver receiver;
        private readonly Guid id = Guid.NewGuid();
        private readonly object fetchLock = new object();
        private UdpEventSource source;
        private Timer pollTimer;

        public CtiEventMonitor(ICtiManager manager, UdpEventReceiver receiver)
        {
            this.manager = manager;
            this.receiver = receiver;
            pollTimer = new Timer(Poll, null, 1000, 1000);
        }

        public event CallStateEvent CallStateChange;
        public event CallInfoEvent CallInfoChange;
        public event CallReplyEvent CallReply;
        public event CallRemoveEvent RemoveCall;
        /// <summary>Never raised: the stand-in's phones have no display.</summary>
        public event DisplayChangeEvent DisplayChange;
        public event DeviceStateChangeEvent DeviceChange;
        public event EventHandler FetchError;

        /// <summary>Fetch every second instead of waiting for UDP notifications.</summary>
        public bool Polled { get; set; }
        /// <summary>Events were announced (or a poll is due) and not fetched yet.</summary>
        public bool IsEventPending { get; private set; }
        public DateTime LastFetchTime { get; private set; } = DateTime.Now;

        /// <param name="flag">not used by this stand-in</param>
        public bool MonitorDevice(int deviceId, bool flag)
        {
            if (source == null && receiver != null && receiver.LocalEndpoint != null)
            {
                source = new UdpEventSource(id, receiver.LocalEndpoint);
                source.Notified += (s, e) => ThreadPool.QueueUserWorkItem(o => Fetch());
                receiver.AddSource(source);
            }
            return manager.MonitorDevice(id, deviceId, receiver == null ? null : receiver.LocalEndpoint);
        }

        public void Release()
        {
            if (pollTimer != null)
            {
                pollTimer.Dispose();
                pollTimer = null;
            }
            if (source != null)
            {
                receiver.RemoveSource(source);
                source = null;
            }
            try
            {
                manager.ReleaseMonitor(id);
            }
            catch (Exception e)
            {
                LogUtil.Log("CtiEventMonitor.Release: " + e.Message);
            }
        }

        private void Poll(object state)
        {
            if (Polled || receiver == null)
            {
                Fetch();
            }
        }

        private void Fetch()
        {
            lock (fetchLock)
            {
                object[] events;
                IsEventPending = true;
                try
                {
                    events = manager.FetchEvents(id);
                }
                catch (Exception e)
                {
                    FetchError?.Invoke(this, new FetchErrorArgs(e));
                    return;
                }
                LastFetchTime = DateTime.Now;
                IsEventPending = false;
                foreach (object ev in events)
                {
                    if (ev is CallDescriptor)
                    {
                        CallStateChange?.Invoke((CallDescriptor)ev);
                    }
                    else if (ev is CallInfoArgs)
                    {
                        CallInfoChange?.Invoke((CallInfoArgs)ev);
                    }
                    else if (ev is CallReplyArgs)
                    {
                        CallReply?.Invoke((CallReplyArgs)ev);
                    }
                    else if (ev is DeviceChangeArgs)
                    {
                        DeviceChange?.Invoke((DeviceChangeArgs)ev);
                    }
                    else if (ev is int)
                    {
                        RemoveCall?.Invoke((int)ev);
                    }
                }
            }
        }
    }
}
