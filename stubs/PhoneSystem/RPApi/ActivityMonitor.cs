// Stands in for RPApi's ActivityMonitor: idle detection from the desktop's input. Under X it asks the
// MIT-SCREEN-SAVER extension for the idle time (libXss); without it, it polls the pointer and keyboard
// state (libX11 XQueryPointer/XQueryKeymap) and takes a change as input. Without a display no input
// is ever seen.
using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace RPApi
{
    /// <summary>
    /// A one-second timer compares the time since the last input with IdleTimeout and raises
    /// OnIdleDetected or OnActivityDetected only when the idle flag flips; setting a timeout clears
    /// that flag, and zero stops the timer. QueryLastInput shares one display connection, opened
    /// once, across all instances under a lock. It uses the screen-saver idle time until that
    /// library is missing or its query returns zero, then counts any change of pointer position,
    /// button mask or key map since the previous poll as new input.
    /// </summary>
    public class ActivityMonitor
    {
        private static readonly object xlock = new object();
        private static IntPtr display;
        private static bool opened, noXss;
        private static string lastState;
        private static DateTime lastSeen = DateTime.Now;
        private readonly Timer timer;
        private TimeSpan idleTimeout;
        private bool idle;

        public ActivityMonitor()
        {
            timer = new Timer(Check);
        }

        /// <summary>Raised with the last input time when input follows an idle period.</summary>
        public event ActivityChangeEvent OnActivityDetected;
        /// <summary>Raised with the last input time when there was none for IdleTimeout.</summary>
        public event ActivityChangeEvent OnIdleDetected;

        public DateTime LastUserInput
        {
            get { return QueryLastInput(); }
        }

        /// <summary>Zero stops watching.</summary>
        public TimeSpan IdleTimeout
        {
            set
            {
                idleTimeout = value;
                idle = false;
                timer.Change(value > TimeSpan.Zero ? 1000 : Timeout.Infinite, 1000);
            }
        }

        public void SetTimeout(int seconds)
        {
            IdleTimeout = TimeSpan.FromSeconds(seconds);
        }

        private void Check(object state)
        {
            DateTime last = QueryLastInput();
            bool nowIdle = DateTime.Now - last >= idleTimeout;
            if (nowIdle != idle)
            {
                idle = nowIdle;
                ActivityChangeEvent ev = nowIdle ? OnIdleDetected : OnActivityDetected;
                ev?.Invoke(last);
            }
        }

        private static DateTime QueryLastInput()
        {
            lock (xlock)
            {
                try
                {
                    if (!opened)
                    {
                        opened = true;
                        display = XOpenDisplay(IntPtr.Zero);
                    }
                    if (display == IntPtr.Zero)
                    {
                        return lastSeen;
                    }
                    IntPtr root = XDefaultRootWindow(display);
                    if (!noXss)
                    {
                        XScreenSaverInfo info = new XScreenSaverInfo();
                        try
                        {
                            if (XScreenSaverQueryInfo(display, root, ref info) != 0)
                            {
                                return DateTime.Now.AddMilliseconds(-(double)info.idle.ToUInt64());
                            }
                        }
                        catch (Exception e) when (e is DllNotFoundException || e is EntryPointNotFoundException)
                        {
                        }
                        noXss = true;
                    }
                    IntPtr r, c;
                    int rx, ry, wx, wy;
                    uint mask;
                    byte[] keys = new byte[32];
                    XQueryPointer(display, root, out r, out c, out rx, out ry, out wx, out wy, out mask);
                    XQueryKeymap(display, keys);
                    string now = rx + "," + ry + "," + mask + "," + Convert.ToBase64String(keys);
                    if (lastState != null && now != lastState)
                    {
                        lastSeen = DateTime.Now;
                    }
                    lastState = now;
                }
                catch (DllNotFoundException)
                {
                    display = IntPtr.Zero;
                }
                return lastSeen;
            }
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct XScreenSaverInfo
        {
            public IntPtr window;
            public int state;
            public int kind;
            public UIntPtr til_or_since;
            public UIntPtr idle;
            public UIntPtr eventMask;
        }

        [DllImport("libX11.so.6")]
        private static extern IntPtr XOpenDisplay(IntPtr name);
        [DllImport("libX11.so.6")]
        private static extern IntPtr XDefaultRootWindow(IntPtr display);
        [DllImport("libX11.so.6")]
        private static extern bool XQueryPointer(IntPtr display, IntPtr w, out IntPtr root, out IntPtr child,
            out int rootX, out int rootY, out int winX, out int winY, out uint mask);
        [DllImport("libX11.so.6")]
        private static extern int XQueryKeymap(IntPtr display, byte[] keys);
        [DllImport("libXss.so.1")]
        private static extern int XScreenSaverQueryInfo(IntPtr display, IntPtr drawable, ref XScreenSaverInfo info);
    }
}
