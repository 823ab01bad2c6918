using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace CygnusAddIn
{
	/// <summary>
	/// Global hotkey for highlight dial under X11: a background thread with its own display
	/// connection grabs the key on the root window and, on each press, reads the PRIMARY selection
	/// (the highlighted text) and raises HighlightTextReceived with it.
	/// </summary>
	public class HighlightGrabber
	{
		public event HighlightTextHandler HighlightTextReceived;
		public event HighlightTextHandler LogMessage;

		const int KeyPress = 2, SelectionNotify = 31;
		const int LockMask = 2, Mod2Mask = 16;	// Caps Lock and Num Lock, grabbed as well
		static XErrorHandler s_handler = OnXError;
		static XErrorHandler s_previous;
		static IntPtr s_display;
		static int s_errors;

		Thread m_thread;
		volatile bool m_run;
		IntPtr m_display, m_root, m_window;
		int m_keycode, m_mods;
		Keys m_hotkey = Keys.None;

		/// <summary>
		/// Grabs the hotkey and starts listening; false when X refuses the key.
		/// </summary>
		public bool Start(Keys hotkey)
		{
			return RegisterHighlightedDialHotKey(hotkey);
		}

		/// <summary>
		/// Replaces the grabbed hotkey. The old key is released first and grabbed again if the new
		/// one is refused.
		/// </summary>
		public bool RegisterHighlightedDialHotKey(Keys hotkey)
		{
			if (m_thread == null)
			{
				using (ManualResetEvent ready = new ManualResetEvent(false))
				{
					m_run = true;
					m_thread = new Thread(() => Run(ready));
					m_thread.IsBackground = true;
					m_thread.Start();
					ready.WaitOne();
				}
				if (m_display == IntPtr.Zero)
				{
					Stop();
					return false;
				}
			}
			lock (this)
			{
				Keys old = m_hotkey;
				Grab(false);
				m_hotkey = hotkey;
				if (Grab(true))
				{
					Log("HighlightGrabber: grabbed " + hotkey);
					return true;
				}
				Log("HighlightGrabber: X refused " + hotkey);
				m_hotkey = old;
				Grab(true);
				return false;
			}
		}

		public void Stop()
		{
			m_run = false;
			if (m_thread != null)
			{
				m_thread.Join();
				m_thread = null;
			}
		}

		/// <summary>
		/// Grabs or ungrabs m_hotkey with each Caps/Num Lock combination; true when X took it.
		/// </summary>
		bool Grab(bool grab)
		{
			if (m_hotkey == Keys.None || m_display == IntPtr.Zero)
			{
				return !grab;
			}
			if (grab)
			{
				Keys code = m_hotkey & Keys.KeyCode;
				// Letters, digits and space share their values with the X keysyms; F1-F24 do not.
				int sym = (code >= Keys.F1 && code <= Keys.F24) ? 0xFFBE + (code - Keys.F1) : (int)code;
				m_keycode = XKeysymToKeycode(m_display, (IntPtr)sym);
				m_mods = ((m_hotkey & Keys.Shift) != 0 ? 1 : 0) | ((m_hotkey & Keys.Control) != 0 ? 4 : 0) | ((m_hotkey & Keys.Alt) != 0 ? 8 : 0);
				if (m_keycode == 0)
				{
					return false;
				}
			}
			s_errors = 0;
			foreach (int extra in new int[] { 0, LockMask, Mod2Mask, LockMask | Mod2Mask })
			{
				if (grab)
					XGrabKey(m_display, m_keycode, m_mods | extra, m_root, false, 1, 1);
				else
					XUngrabKey(m_display, m_keycode, m_mods | extra, m_root);
			}
			XSync(m_display, false);
			if (grab && s_errors > 0)
			{
				Grab(false);
				return false;
			}
			return true;
		}

		void Run(ManualResetEvent ready)
		{
			IntPtr ev = Marshal.AllocHGlobal(24 * IntPtr.Size);
			try
			{
				m_display = XOpenDisplay(IntPtr.Zero);
				if (m_display == IntPtr.Zero)
				{
					Log("HighlightGrabber: no X display");
					ready.Set();
					return;
				}
				s_display = m_display;
				if (s_previous == null)
				{
					s_previous = XSetErrorHandler(s_handler) ?? s_handler;
				}
				m_root = XDefaultRootWindow(m_display);
				m_window = XCreateSimpleWindow(m_display, m_root, 0, 0, 1, 1, 0, IntPtr.Zero, IntPtr.Zero);
				IntPtr primary = (IntPtr)1, utf8 = XInternAtom(m_display, "UTF8_STRING", false), prop = XInternAtom(m_display, "CYGNUS_HIGHLIGHT", false);
				ready.Set();
				while (m_run)
				{
					string text = null;
					lock (this)
					{
						while (XPending(m_display) > 0)
						{
							XNextEvent(m_display, ev);
							int type = Marshal.ReadInt32(ev);
							if (type == KeyPress)
							{
								XConvertSelection(m_display, primary, utf8, prop, m_window, IntPtr.Zero);
							}
							else if (type == SelectionNotify)
							{
								// XSelectionEvent: the property is the 8th word; None when nothing is highlighted.
								text = (Marshal.ReadIntPtr(ev, 7 * IntPtr.Size) == IntPtr.Zero) ? string.Empty : ReadProperty(prop);
							}
						}
					}
					// Raised outside the lock, so a handler may register another hotkey.
					if (text != null)
					{
						Log("HighlightGrabber: highlighted text '" + text + "'");
						if (HighlightTextReceived != null)
						{
							HighlightTextReceived(text.Trim());
						}
					}
					Thread.Sleep(50);
				}
				Grab(false);
				XDestroyWindow(m_display, m_window);
				XCloseDisplay(m_display);
			}
			catch (Exception e)
			{
				Log("HighlightGrabber Error: " + e.Message);
				ready.Set();
			}
			finally
			{
				m_display = IntPtr.Zero;
				Marshal.FreeHGlobal(ev);
			}
		}

		string ReadProperty(IntPtr prop)
		{
			IntPtr type, count, after, data;
			int format;
			XGetWindowProperty(m_display, m_window, prop, IntPtr.Zero, (IntPtr)4096, true, IntPtr.Zero, out type, out format, out count, out after, out data);
			if (data == IntPtr.Zero)
			{
				return string.Empty;
			}
			byte[] bytes = new byte[(int)count];
			Marshal.Copy(data, bytes, 0, bytes.Length);
			XFree(data);
			return Encoding.UTF8.GetString(bytes);
		}

		void Log(string text)
		{
			if (LogMessage != null)
			{
				LogMessage(text);
			}
		}

		/// <summary>
		/// Counts errors on this display (a refused grab); others go to the handler it replaced.
		/// </summary>
		static int OnXError(IntPtr display, IntPtr error)
		{
			if (display == s_display)
			{
				s_errors++;
				return 0;
			}
			return s_previous != s_handler ? s_previous(display, error) : 0;
		}

		delegate int XErrorHandler(IntPtr display, IntPtr error);
		[DllImport("libX11")] static extern IntPtr XOpenDisplay(IntPtr name);
		[DllImport("libX11")] static extern int XCloseDisplay(IntPtr display);
		[DllImport("libX11")] static extern XErrorHandler XSetErrorHandler(XErrorHandler handler);
		[DllImport("libX11")] static extern IntPtr XDefaultRootWindow(IntPtr display);
		[DllImport("libX11")] static extern IntPtr XCreateSimpleWindow(IntPtr display, IntPtr parent, int x, int y, int width, int height, int border, IntPtr borderColor, IntPtr background);
		[DllImport("libX11")] static extern int XDestroyWindow(IntPtr display, IntPtr window);
		[DllImport("libX11")] static extern int XKeysymToKeycode(IntPtr display, IntPtr keysym);
		[DllImport("libX11")] static extern int XGrabKey(IntPtr display, int keycode, int modifiers, IntPtr window, bool ownerEvents, int pointerMode, int keyboardMode);
		[DllImport("libX11")] static extern int XUngrabKey(IntPtr display, int keycode, int modifiers, IntPtr window);
		[DllImport("libX11")] static extern int XSync(IntPtr display, bool discard);
		[DllImport("libX11")] static extern int XPending(IntPtr display);
		[DllImport("libX11")] static extern int XNextEvent(IntPtr display, IntPtr ev);
		[DllImport("libX11")] static extern IntPtr XInternAtom(IntPtr display, string name, bool onlyIfExists);
		[DllImport("libX11")] static extern int XConvertSelection(IntPtr display, IntPtr selection, IntPtr target, IntPtr property, IntPtr requestor, IntPtr time);
		[DllImport("libX11")] static extern int XGetWindowProperty(IntPtr display, IntPtr window, IntPtr property, IntPtr offset, IntPtr length, bool delete, IntPtr reqType, out IntPtr actualType, out int actualFormat, out IntPtr items, out IntPtr bytesAfter, out IntPtr data);
		[DllImport("libX11")] static extern int XFree(IntPtr data);
	}
}
