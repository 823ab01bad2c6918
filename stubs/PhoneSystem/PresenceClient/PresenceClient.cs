// Stands in for the phone system's PresenceClient library: the client of the presence server, reached by
// .NET Remoting at tcp://ServiceIP:ServicePort/PresenceService.
using System;
using System.Collections;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using PresenceCommon;
using RPApi;

namespace PresenceClient
{
    public class PresenceClient
    {
        private const string ServiceName = "PresenceService";

        /// <summary>Raised once connected; a handler added after that is called at once.</summary>
        public event PresenceVoidEvent ReadyEvent
        {
            add { lock (this) { ready += value; if (!IsConnected) return; } value(); }
            remove { lock (this) ready -= value; }
        }
        public event PresenceVoidEvent ShutdownEvent;
        public event PresenceTextEvent LogEvent;
        public event PresenceContactEvent ContactUpdatedEvent;

        private readonly string url;
        private IPresenceService service;
        private PresenceVoidEvent ready;
        private ImageList images;

        public int IconSize { get; set; }
        public bool EnableGreetings { get; set; }
        public string[] GreetingNames { get; set; }
        public string VoiceMail { get; set; }
        public bool IsConnected { get; private set; }
        public string CurrentUserID { get; set; }
        /// <summary>The users, keyed by UniqueID; each one's Number is its extension.</summary>
        public Hashtable PresenceContactItems { get; private set; } = new Hashtable();

        public PresenceContactItem CurrentUser
        {
            get { return string.IsNullOrEmpty(CurrentUserID) ? null : PresenceContactItems[CurrentUserID] as PresenceContactItem; }
        }

        /// <summary>
        /// Connects in the background and raises ReadyEvent once the contact list is loaded. Uses the
        /// process's tcp channel (the add-in's, or the client channel the runtime loads on first use).
        /// </summary>
        public PresenceClient(string serviceIp, string servicePort, string appName, string workingFolder)
        {
            url = "tcp://" + serviceIp + ":" + servicePort + "/" + ServiceName;
            new Thread(Connect) { IsBackground = true, Name = "PresenceClient" }.Start();
        }

        private void Connect()
        {
            try
            {
                Log("PresenceClient: connecting to " + url);
                service = (IPresenceService)Activator.GetObject(typeof(IPresenceService), url);
                Hashtable list = new Hashtable();
                foreach (PresenceContactItem c in service.GetContacts())
                {
                    c.Server = service;
                    list[c.UniqueID] = c;
                }
                PresenceContactItems = list;
                Log("PresenceClient: " + list.Count + " contacts");
                PresenceVoidEvent handlers;
                lock (this)
                {
                    IsConnected = true;
                    handlers = ready;
                }
                handlers?.Invoke();
            }
            catch (Exception e)
            {
                Log("PresenceClient: cannot connect to " + url + ": " + e.Message);
            }
        }

        public void Shutdown()
        {
            IsConnected = false;
            service = null;
            ShutdownEvent?.Invoke();
        }

        /// <summary>Reloads the current user from the server.</summary>
        public void RefreshCurrentUser()
        {
            PresenceContactItem user = CurrentUser;
            if (user != null && service != null)
            {
                try
                {
                    user = service.GetContact(user.UniqueID);
                    user.Server = service;
                    PresenceContactItems[user.UniqueID] = user;
                }
                catch (Exception e)
                {
                    IsConnected = false;
                    Log("PresenceClient.RefreshCurrentUser: " + e.Message);
                }
            }
        }

        /// <summary>Reloads a contact whose entries were changed and tells the listeners.</summary>
        public void UpdateContact(PresenceContactItem item)
        {
            if (item == null || service == null) return;
            try
            {
                PresenceContactItem fresh = service.GetContact(item.UniqueID);
                fresh.Server = service;
                PresenceContactItems[fresh.UniqueID] = fresh;
                ContactUpdatedEvent?.Invoke(fresh);
            }
            catch (Exception e)
            {
                IsConnected = false;
                Log("PresenceClient.UpdateContact: " + e.Message);
            }
        }

        /// <summary>Blank placeholder icons, one per state, in PresenceStates order.</summary>
        public ImageList StateImagesSmall
        {
            get
            {
                if (images == null)
                {
                    ImageList list = new ImageList { ImageSize = new Size(16, 16) };
                    foreach (PresenceStates s in Enum.GetValues(typeof(PresenceStates)))
                        list.Images.Add(s.ToString(), new Bitmap(16, 16));
                    images = list;
                }
                return images;
            }
        }

        /// <summary>The states a user can choose.</summary>
        public PresenceStateDescriptor[] GetStateDescriptors()
        {
            ArrayList res = new ArrayList();
            foreach (PresenceStates s in Enum.GetValues(typeof(PresenceStates)))
                if (s <= PresenceStates.UserDefined4 || s == PresenceStates.Neutral)
                    res.Add(new PresenceStateDescriptor { State = s, Text = GetStateText(s) });
            return (PresenceStateDescriptor[])res.ToArray(typeof(PresenceStateDescriptor));
        }

        /// <summary>The state's name with spaces between its words ("Business Travel").</summary>
        public string GetStateText(PresenceStates state)
        {
            return Regex.Replace(state.ToString(), "(\\B[A-Z]|(?<=[a-z])[0-9])", " $1");
        }

        /// <summary>
        /// Shows the presence editor for an item of user userId; a new item starts from the user's profile
        /// of that UniqueID. The item is changed only when the editor is accepted (OK).
        /// </summary>
        public DialogResult EditForeignItem(string userId, PresenceScheduleItem item, IVoiceMail ivm, string profile)
        {
            PresenceProfile start = null;
            PresenceContactItem user = PresenceContactItems[userId ?? ""] as PresenceContactItem;
            if (item.Status == PresenceStates.Unknown && user != null && !string.IsNullOrEmpty(profile))
            {
                foreach (PresenceProfile p in user.Profiles)
                    if (string.Compare(p.UniqueID, profile, true) == 0) start = p;
            }
            using (PresenceEditor dlg = new PresenceEditor(this, item, start))
            {
                DialogResult res = dlg.ShowDialog();
                if (res == DialogResult.OK) dlg.Store(item);
                return res;
            }
        }

        private void Log(string text)
        {
            LogEvent?.Invoke(text);
        }
    }
}
