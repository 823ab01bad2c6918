// The host example: does Outlook's and Add-in Express's part and no more. It creates the Outlook
// stand-in, starts the add-in (AddinModule) through ADXHost with the Outlook version given on the
// command line, and takes typed commands that play the Outlook user. Run under Mono:
//   mono HostExample.exe [version]     (default "14.0.0.4760"; "12.0" command bars; "11.0" the oldest)
using System;
using System.Linq;
using AddinExpress.MSO;
using CygnusAddIn;
using Microsoft.Office.Interop.Outlook;

namespace HostExample
{
    /// <summary>
    /// Program holds the item the commands act on in the field current, and each command runs
    /// through host.Invoke, which hands back the string that gets printed.
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// HELP is returned for unknown commands and for commands given too few words, so a
        /// malformed line prints the usage instead of raising an error.
        /// </summary>
        const string HELP =
@"contact <first> <last> [<field>=<number> ...]   add a contact; fields: Business Business2 Home Home2
                                                  Mobile Car Other Primary Assistant, e.g. Mobile=5551234
appt <subject> [<minutes from now>]               new appointment, opened in an inspector (save to keep it)
select <full name or subject>                     select the item in the explorer (switches folder)
open                                              open the selected item in an inspector
save | close                                      save or close the item in front (the open window's)
delete                                            delete the current item
menu                                              right-click: show the item context menu
controls [<text>]                                 list the controls (name, caption, enabled, visible)
click <control name>                              click a control
quit";

        static Application outlook;
        static ADXHost host;
        /// <summary>
        /// current is the item that save, close, delete and open fall back to. The contact, appt
        /// and select commands set it, and so do Selected and Front; delete clears it. While it is
        /// null, Current() throws.
        /// </summary>
        static OutlookItem current;

        static void Main(string[] args)
        {
            outlook = new Application();
            host = new ADXHost();
            // Only the first argument is passed on as the version, and null is passed when none is
            // given; any further arguments are ignored.
            host.Start(typeof(AddinModule), outlook, args.Length > 0 ? args[0] : null);
            Console.WriteLine("Outlook {0} with the add-in started. Type help for the commands.", outlook.Version);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                // RemoveEmptyEntries collapses runs of spaces, so "select  Jane   Doe" becomes
                // ["select","Jane","Doe"]. A blank line gives an empty array and is skipped.
                string[] w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (w.Length == 0)
                    continue;
                // Both quit and end of input (ReadLine returning null) leave the loop, so Shutdown
                // always runs on a normal exit.
                if (w[0] == "quit")
                    break;
                // Any exception from a command, including Current()'s "no item", is printed and
                // the loop carries on.
                try
                {
                    Console.WriteLine(Run(w[0], w.Skip(1).ToArray()));
                }
                catch (System.Exception e)
                {
                    Console.WriteLine("error: " + e.Message);
                }
            }
            host.Shutdown();
            Console.WriteLine("Outlook has quit.");
        }

        static string Run(string cmd, string[] a)
        {
            // rest rejoins the arguments with single spaces; select, controls and click match
            // against this form.
            string rest = string.Join(" ", a);
            switch (cmd)
            {
                case "contact":
                    if (a.Length < 2)
                        return HELP;
                    // The first and last names are required. For "contact Jane Doe
                    // Mobile=5551234", a is ["Jane","Doe","Mobile=5551234"].
                    return host.Invoke(() => AddContact(a));
                case "appt":
                    if (a.Length < 1)
                        return HELP;
                    return host.Invoke(() => AddAppointment(a));
                case "select":
                    return host.Invoke(() => Select(rest));
                case "open":
                    // open takes the first selected item when the explorer has one; otherwise it
                    // uses current.
                    return host.Invoke(() => { Selected().Display(); return "opened " + Name(current); });
                case "save":
                    return host.Invoke(() => { Front().Save(); return "saved " + Name(current); });
                case "close":
                    return host.Invoke(() => { Front().Close(); return "closed " + Name(current); });
                case "delete":
                    // The name is read before Delete, and current is then cleared, so later item
                    // commands fail until another item is selected or added.
                    return host.Invoke(() => { string n = Name(Current()); current.Delete(); current = null; return "deleted " + n; });
                case "menu":
                    // The result of ShowItemContextMenu is discarded and a fixed message is
                    // returned.
                    host.Invoke(() => outlook.ShowItemContextMenu());
                    return "context menu shown";
                case "controls":
                    // With no text, rest is "" and IndexOf("") returns 0, so every control is
                    // listed.
                    return string.Join(Environment.NewLine, host.Controls()
                        .Where(c => (c.Name + " " + c.Caption).IndexOf(rest, StringComparison.OrdinalIgnoreCase) >= 0)
                        .Select(c => string.Format("{0,-24} {1,-28} {2,-8} {3}", c.Name, c.Caption, c.Enabled ? "enabled" : "disabled", c.Visible ? "visible" : "hidden")));
                case "click":
                    // a modal dialog opened by the click must not block the console
                    host.Click(rest, false);
                    return "clicked " + rest;
                default:
                    return HELP;
            }
        }

        static string AddContact(string[] a)
        {
            ContactItem c = (ContactItem)outlook.CreateItem(OlItemType.olContactItem);
            c.FirstName = a[0];
            c.LastName = a[1];
            foreach (string f in a.Skip(2))
            {
                string[] kv = f.Split('=');
                // The property name is built by appending "TelephoneNumber", so "Mobile=5551234"
                // sets MobileTelephoneNumber. "Mobile" alone or "Mobile=1=2" fail the kv.Length
                // check.
                var p = typeof(ContactItem).GetProperty(kv[0] + "TelephoneNumber");
                if (kv.Length != 2 || p == null)
                    throw new ArgumentException("not a number field: " + f);
                // A bad field throws before Save, so the contact is neither saved nor made
                // current.
                p.SetValue(c, kv[1]);
            }
            c.Save();
            current = c;
            return "added contact " + c.FullName;
        }

        static string AddAppointment(string[] a)
        {
            AppointmentItem ap = (AppointmentItem)outlook.CreateItem(OlItemType.olAppointmentItem);
            int minutes = 0;
            // The last word counts as minutes only if there is more than one word and it parses as
            // an int. "appt Lunch 30" gives subject "Lunch", starting in 30 minutes and lasting 30
            // minutes. "appt 30" gives subject "30" with no times set.
            bool timed = a.Length > 1 && int.TryParse(a[a.Length - 1], out minutes);
            ap.Subject = string.Join(" ", a.Take(timed ? a.Length - 1 : a.Length));
            if (timed)
            {
                ap.Start = DateTime.Now.AddMinutes(minutes);
                ap.End = ap.Start.AddMinutes(30);
            }
            // The appointment is displayed, not saved; it becomes current so that a later save
            // command can store it.
            ap.Display();
            current = ap;
            return string.Format("opened new appointment {0} {1:t}-{2:t}", ap.Subject, ap.Start, ap.End);
        }

        static string Select(string name)
        {
            // Contacts are searched before the Calendar, so a contact's full name wins over an
            // appointment with the same subject. Within a folder the first case-insensitive match
            // is taken.
            foreach (OlDefaultFolders id in new[] { OlDefaultFolders.olFolderContacts, OlDefaultFolders.olFolderCalendar })
            {
                MAPIFolder folder = outlook.Session.GetDefaultFolder(id);
                OutlookItem item = folder.Items.Cast<OutlookItem>().FirstOrDefault(i => string.Equals(Name(i), name, StringComparison.OrdinalIgnoreCase));
                if (item == null)
                    continue;
                Explorer e = outlook.ActiveExplorer();
                // The folder is only changed when the explorer is not already on this folder
                // object. The selection is then replaced by the single found item.
                if (e.CurrentFolder != folder)
                    e.CurrentFolder = folder;
                e.ClearSelection();
                e.AddToSelection(item);
                current = item;
                return "selected " + Name(item) + " in " + folder.Name;
            }
            return "no contact or appointment named " + name;
        }

        static OutlookItem Selected()
        {
            Selection s = outlook.ActiveExplorer().Selection;
            // Selection.Item is 1-based, so index 1 is the first selected item.
            if (s.Count > 0)
                current = (OutlookItem)s.Item(1);
            return Current();
        }

        /// <summary>The item of the window in front: the active inspector's when one is open, else the current item.</summary>
        static OutlookItem Front()
        {
            Inspector i = outlook.ActiveInspector();
            // Having an inspector open overrides the explorer choice: current becomes the
            // inspector's item.
            if (i != null)
                current = (OutlookItem)i.CurrentItem;
            return Current();
        }

        static OutlookItem Current()
        {
            if (current == null)
                throw new InvalidOperationException("no item: select or add one first");
            return current;
        }

        static string Name(OutlookItem item)
        {
            // Contacts are named by FullName and every other item by the appointment Subject; this
            // is the key that Select matches against.
            return item is ContactItem c ? c.FullName : ((AppointmentItem)item).Subject;
        }
    }
}
