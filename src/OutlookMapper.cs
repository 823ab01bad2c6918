/*
 * Finds the Outlook contact that owns a caller's phone number and can open it. Initialize gets the
 * MAPI namespace and a contacts folder. That folder is either the default one or the path in
 * ContactFolder, which SetFolder resolves with the help of BuildFolderPath and PathMatch.
 * oContacts and oItems hold the result and are shared by every search until Shutdown releases
 * them. FindByPhone turns one number into several text spellings and asks Items.Find about each
 * phone field in turn, stopping at the first hit. ShowContact and FindContact hand a LookupArgs to
 * the owner, and PerformLookup runs the search and fills in the call entry.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using Outlook = Microsoft.Office.Interop.Outlook;
using Microsoft.Office.Core;
using RPApi;
using Constants;
using System.Windows.Forms;
using TorvoTix.UdpEvent;

namespace CygnusAddIn
{
	/// <summary>
	/// OutlookMapper loads the user profile via MAPI to access Outlook.
	/// 
	/// </summary>
	internal class OutlookMapper : ContactMapper
	{
        /// <summary>
        /// Each prefix opens an Items.Find filter on one contact phone field; FindByPhone appends a
        /// candidate number and END_FILTER, giving for example [MobileTelephoneNumber] =
        /// "5552121234".
        /// </summary>
        private const string BUS_PHONE = "[BusinessTelephoneNumber] = \"";
        private const string PRIMARY_PHONE = "[PrimaryTelephoneNumber] = \"";
        private const string MOBILE_PHONE = "[MobileTelephoneNumber] = \"";
        private const string HOME_PHONE = "[HomeTelephoneNumber] = \"";
        private const string BUS2_PHONE = "[Business2TelephoneNumber] = \"";
        private const string HOME2_PHONE = "[Home2TelephoneNumber] = \"";
        private const string CAR_PHONE = "[CarTelephoneNumber] = \"";
        private const string OTHER_PHONE = "[OtherTelephoneNumber] = \"";
        private const string END_FILTER = "\"";

		private Outlook._Application oApp;	///< Outlook objects
        private Outlook.NameSpace oNS;
        private AddinModule m_owner;
		private Outlook.MAPIFolder oContacts;
		private Outlook.Items oItems;
        /// <summary>
        /// Full path in the \\Store\Folder form built by BuildFolderPath; null means the default
        /// contacts folder is searched.
        /// </summary>
        private string m_contactPath = null;
        private CallEntryList m_entryList = null;
        /// <summary>
        /// Filter prefixes in search order; FindByPhone's outer loop walks them, so a match in an
        /// earlier field wins over any later one.
        /// </summary>
        private string[] filters;
        private int	m_country = 1;		// Default to USA, can be set by outlook settings
        internal System.Diagnostics.Process ProcOutlook = null;


        /// <summary>
        /// Only stores references; nothing is read from Outlook until Initialize. The filters are
        /// ordered business, primary, mobile, home, second business, second home, car, other.
        /// </summary>
        internal OutlookMapper(Outlook._Application app, AddinModule owner)
		{
            m_owner = owner;
			oApp = app;
            filters = new string[8];
            filters[0] = BUS_PHONE;
            filters[1] = PRIMARY_PHONE;
            filters[2] = MOBILE_PHONE;
            filters[3] = HOME_PHONE;
            filters[4] = BUS2_PHONE;
            filters[5] = HOME2_PHONE;
            filters[6] = CAR_PHONE;
            filters[7] = OTHER_PHONE;
		}


        public string Name
        {
            get { return "Outlook"; }
        }

        /// <summary>
        /// Checks only that an application object was supplied, not that Initialize found a folder.
        /// </summary>
        public bool Available
        {
            get { return oApp != null; }
        }

        /// <summary>
        /// Initialize the Contact Mapper 
        /// </summary>
        /// <returns></returns>
        public bool Initialize()
        {
            // The default contacts folder is fetched first, and SetFolder replaces oContacts and
            // oItems only when the saved path resolves, so a path that no longer resolves falls
            // back to the default folder. The method returns true when an item collection is in
            // hand. Exceptions here go to the console, not to the log.
            try
            {
                if (oApp != null)
                {
                    LogUtil.Log("Screen Pop Initialize Version " + Application.ProductVersion);

                    LogUtil.Log("Get MAPI Namespace");
                    oNS = oApp.GetNamespace("mapi");


                    LogUtil.Log("Get Default Contacts Folder");
                    oContacts = oNS.GetDefaultFolder(Outlook.OlDefaultFolders.olFolderContacts);
                    if (m_contactPath != null)
                    {
                        LogUtil.Log("Searching for Folder " + m_contactPath);
                        SetFolder(m_contactPath);
                    }

                    if (oContacts != null)
                    {
                        oItems = oContacts.Items;
                    }
                    else
                    {
                        LogUtil.Log("Unable to get contacts folder");
                    }
                }
            }
            catch (Exception e)
            {
                System.Console.WriteLine("Error Connecting to Outlook " + e.Message);
            }

            return (oItems != null);
        }

		// Shutdown Outlook
		public void Shutdown()
		{
            // Releases in reverse order of acquisition: items, then folder, then namespace. Each
            // field is nulled, so Contacts returns null and a later Initialize starts fresh. The
            // application object belongs to the owner and is not released. The forced collection
            // then reclaims wrappers that are no longer referenced.
            try
            {
                // We created the collection of contacts from the folder.Items
                // so we need to release it when done
                //
                if (oItems != null)
                {
                    LogUtil.Log("OutlookMapper.Shutdown Release item list");
                    ReleaseObject(oItems);
                    oItems = null;
                }
                if (oContacts != null)
                {
                    LogUtil.Log("OutlookMapper.Shutdown Release contacts folder");
                    ReleaseObject(oContacts);
                    oContacts = null;
                }

                if (oNS != null)
                {
                    LogUtil.Log("OutlookMapper.Shutdown Release Namespace");
                    ReleaseObject(oNS);
                    oNS = null;
                }
                System.GC.Collect();
            }
            catch (Exception e)
            {
                LogUtil.Log("OutlookMapper Shutdown Error: " + e.Message);
            }
		}

		// Get the contact folder 
		public Outlook.Items Contacts
		{
			get { return oItems; }
		}

        // Country code
        public int CountryCode
        {
            get { return m_country; }
            set { m_country = value; }
        }
        /// <summary>
        /// Setting the path only stores it; it takes effect on the next Initialize or SetFolder
        /// call.
        /// </summary>
        public string ContactFolder
        {
            get { return m_contactPath; }
            set { m_contactPath = value; }
        }
        /// <summary>
        /// PickFolder
        /// 
        /// Use the standard Outlook multi-OS folder picker dialog
        /// to select a folder containing contacts to search
        /// </summary>
        /// <returns></returns>
        public string PickFolder()
        {
            // Returns null when the dialog is cancelled or the chosen folder does not hold
            // contacts (a warning is shown in that case). It also returns null, after logging the
            // error, when Initialize has not set up the namespace. Picking a folder does not
            // change the search folder; a path returned here has the form SetFolder expects.
            string fullPath = null;
            try
            {
                // Invoke the Outlook native dialog
                Outlook.MAPIFolder selection = oNS.PickFolder();
                if (selection != null)
                {
                    if (selection.DefaultItemType == Outlook.OlItemType.olContactItem)
                    {
                        fullPath = BuildFolderPath(selection);
                    } else
                    {
                        MessageBox.Show(Strings.GetString("OutlookWrongType"), Strings.GetString("OutlookInvalidFolder"),
                            MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
            } catch (Exception e)
            {
                LogUtil.Log("OutlookMapper.PickFolder error: " + e.Message);
            }
            return fullPath;
        }

        public void SetFolder(string fullPath)
        {
            if (fullPath != null && fullPath.Length > 0)
            {
                try
                {
                    //
                    // Start at the first path element after \\ with a leaf node being
                    // the folder containing contacts.
                    //
                    LogUtil.Log("Searching for Folder " + fullPath);
                    // Drops the leading two backslashes that BuildFolderPath adds; a one-character
                    // path throws here and ends up in the catch below.
                    string toMatch = fullPath.Substring(2);

                    // Split path elements into an array
                    string[] elements = toMatch.Split(new char[] { '\\' });

                    // Start searching for matching folders at the topmost level.
                    // We'll traverse down until we find the element leaf node, or until
                    // a match fails
                    bool folderSet = false;
                    // Descends one level per path element. For \\Mailbox\Contacts\Clients the
                    // elements are Mailbox, Contacts and Clients. At level 0 the store Mailbox is
                    // found, but PathMatch fails because the full path is longer, so the walk
                    // moves into its Folders. The same happens for Contacts. At level 2 Clients
                    // matches and, if it holds contacts, becomes the search folder.
                    int level = 0;
                    Outlook.Folders current = oNS.Folders;

                    while (!folderSet)
                    {
                        Outlook.MAPIFolder found = null;
                        LogUtil.Log("Match folder name " + elements[level]);
                        // Interop collections are 1-based, hence i + 1. The first folder whose
                        // name equals the element, ignoring case, is taken, and any later sibling
                        // with the same name is never tried.
                        for (int i = 0; i < current.Count; i++)
                        {
                            Outlook.MAPIFolder folder = current.Item(i + 1);
                            toMatch = folder.Name;
                            if (toMatch != null && string.Compare(toMatch, elements[level], true) == 0)
                            {
                                found = folder;
                                break;
                            }
                        }
                        if (found == null)
                            break;

                        // Does this folder match the namespace of the passed path
                        //
                        LogUtil.Log("Checking Folder Match for " + BuildFolderPath(found));
                        // A matching name is not enough: the folder's whole path must equal
                        // fullPath, and the folder must hold contacts, before oContacts, oItems
                        // and m_contactPath are replaced.
                        if (PathMatch(found, fullPath))
                        {
                            // Is this a contact folder?,
                            // if so, it's a match
                            //
                            if (found.DefaultItemType == Outlook.OlItemType.olContactItem)
                            {
                                oContacts = found;

                                m_contactPath = fullPath;
                                LogUtil.Log("Outlook Search Folder = " + fullPath);
                                oItems = oContacts.Items;
                                folderSet = true;
                                break;
                            }
                        }

                        // Bump to check subfolders
                        current = found.Folders;
                        level++;
                        if (level >= elements.Length)
                        {
                            break;
                        }
                        LogUtil.Log("Checking Child Folders...");
                    }

                    if (!folderSet)
                    {
                        LogUtil.Log("Unable to set contact folder");
                    }
                }
                catch (Exception e)
                {
                    LogUtil.Log("Outlook SetFolder Error: " + e.Message);
                }
            }
        }

        /// <summary>
        /// Depth-first search of root and all its subfolders for the contact folder whose full path
        /// equals fullPath. Each folder is tested before its children, and the first hit ends the
        /// walk at every level. A hit sets the same fields as SetFolder and returns that folder.
        /// Any exception ends the search silently.
        /// </summary>
        internal Outlook.MAPIFolder MatchFolder(Outlook.Folders root, string fullPath)
        {
            Outlook.MAPIFolder rc = null;
            try
            {
                for (int i = 0; i < root.Count; i++)
                {
                    Outlook.MAPIFolder folder = root.Item(i + 1);
                    if (PathMatch(folder, fullPath))
                    {
                        if (folder.DefaultItemType == Outlook.OlItemType.olContactItem)
                        {
                            oContacts = folder;
                            rc = folder;
                            m_contactPath = fullPath;
                            LogUtil.Log("Outlook Search Folder = " + fullPath);
                            oItems = oContacts.Items;
                            break;
                        }
                    }

                    Outlook.Folders sub = folder.Folders;
                    if (sub != null && sub.Count > 0)
                    {
                        rc = MatchFolder(sub, fullPath);
                        if (rc != null)
                            break;
                    }
                }
            } catch
            {
            }
            return rc;
        }

        internal bool PathMatch(Outlook.MAPIFolder folder, string fullPath)
        {
            // The EndsWith test is a quick, case-sensitive check on the leaf name; only then is
            // the full path rebuilt and compared ignoring case. For the folder Clients and the
            // path \\Mailbox\Contacts\Clients, both steps succeed.
            bool match = false;
            string toMatch;
            bool bDebug = true;

            // To match, folder name must cosist of root portion, path and end folder
            string folderPath = BuildFolderPath(folder);
            if (bDebug)
                LogUtil.Log("Compare Folder " + folderPath + " to " + fullPath);

            if (fullPath.EndsWith(folder.Name))
            {
                toMatch = BuildFolderPath(folder);
                match = string.Compare(toMatch, fullPath, true) == 0;
            }
            return match;
        }

        //
        // Walk up and build full path name
        //
        internal string BuildFolderPath(Outlook.MAPIFolder folder)
        {
            // Climbs Parent until the first ancestor that is not a MAPIFolder, prefixing each
            // name. A folder Clients under Contacts in the store Mailbox gives
            // \\Mailbox\Contacts\Clients.
            string fullPath = folder.Name;

            Outlook.MAPIFolder f = folder;
            fullPath = folder.Name;
            while (f.Parent is Outlook.MAPIFolder)
            {
                Outlook.MAPIFolder p = (Outlook.MAPIFolder)f.Parent;
                fullPath = p.Name + @"\" + fullPath;
                f = p;
            }
            fullPath = @"\\" + fullPath;
            return fullPath;
        }

        internal bool IsMatch(Outlook.ContactItem contact, string cc, string digits)
        {
            // Reduces each of the eight phone fields to its digits and compares the result with
            // digits and with cc + digits; the first equal field ends the loop. +1 (555) 212-1234
            // reduces to 15552121234, which matches cc 1 with digits 5552121234. A blank field
            // reduces to an empty string, so an empty digits value matches any contact that has a
            // blank field.
            bool matched = false;
            string toMatch;
            string plusDigits = cc + digits;
            string phone = string.Empty;
            StringBuilder sb;

            for (int i = 0; i < 8; i++)
            {
                switch (i)
                {
                    case 0:
                        phone = contact.BusinessTelephoneNumber;
                        break;
                    case 1:
                        phone = contact.PrimaryTelephoneNumber;
                        break;
                    case 2:
                        phone = contact.HomeTelephoneNumber;
                        break;
                    case 3:
                        phone = contact.MobileTelephoneNumber;
                        break;
                    case 4:
                        phone = contact.Business2TelephoneNumber;
                        break;
                    case 5:
                        phone = contact.Home2TelephoneNumber;
                        break;
                    case 6:
                        phone = contact.CarTelephoneNumber;
                        break;
                    case 7:
                        phone = contact.OtherTelephoneNumber;
                        break;
                }
                sb = new StringBuilder();
                if (phone != null && phone.Length > 0)
                {
                    // Strip char.IsDigits
                    for (int j = 0; j < phone.Length; j++)
                    {
                        if (Char.IsDigit(phone[j]))
                        {
                            sb.Append(phone[j]);
                        }
                    }
                }
                toMatch = sb.ToString();

                if (toMatch.Equals(digits))
                {
                    matched = true;
                    break;
                }
                if (toMatch.Equals(plusDigits))
                {
                    matched = true;
                    break;
                }
            }
            return matched;
        }

        internal void ReleaseObject(object o)
        {
            // Marshal.ReleaseComObject lowers the runtime wrapper's reference count. An object
            // that is not a COM wrapper throws, and that error is logged rather than passed on.
            try
            {
                if (o != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(o);
                }
            }
            catch (Exception e)
            {
                LogUtil.Log("ReleaseObject Error: " + e.Message);
            }
        }            

		// Here we need to account for formatting all the variations of number
		// formatting in a Outlook contact list something like this:
		//    +1 (555) 212-1234 ext 4567
        public Outlook.ContactItem FindByPhone(string number)
		{
            Outlook.ContactItem found = null;
            string str;
            string digits = string.Empty;
            // cc starts as the configured country and is replaced only when the number carries its
            // own + prefix.
            string cc = m_country.ToString();
            string searchNumber = string.Empty;
            string foreignNumber = string.Empty;
            string strippedNumber = string.Empty;
            string foreignFormat = string.Empty;
            string formattedNumber = string.Empty;
            string foreignFormatted = string.Empty;
            string nationalCode = string.Empty;
            string localNumber = string.Empty;
            // Set when the first digit after any split-off country code is 0; it enables the extra
            // spellings that leave that zero out.
            bool haveZero = false;
            int plusPos;
            int parPos;

            try
            {                
                // Available checks only the application object; if no folder was found, oContacts
                // is null and the resulting exception is logged below.
                if (!this.Available)
                {
                    return null;
                }
                oItems = oContacts.Items;

                LogUtil.Log("Searching [{0}] for number {1} with total contacts = {2}",
                    oContacts.Name, number, oItems.Count);

                if (oItems != null)
                {
                    digits = number;

                    // Check country code leading +
                    if (number.IndexOf('+') > -1)
                    {
                        // Get the index of + char
                        plusPos = number.IndexOf('+');
                        // Get index of first ( after the +
                        parPos = number.IndexOf('(', 0);

                        // If +, the countrycode will be next 1-3 digits.
                        // We will assume countrycode delimiter is white space or
                        // local opening parentheses
                        //
                        plusPos++;
                        // Without a parenthesis, the country code ends at the first space after
                        // the +. For +44 1234 567890, plusPos is 1 and the space at 3 gives parPos
                        // 4, so digits becomes 1234 567890 and cc becomes 44. With no space,
                        // IndexOf gives -1, parPos becomes 0, digits keeps the whole number and cc
                        // is unchanged.
                        if (parPos < 0)
                        {
                            parPos = number.IndexOf(' ', plusPos);
                            parPos++;
                        } 
                        // For +44 (01234) 567890, parPos is 4, so digits becomes (01234) 567890
                        // and cc is the trimmed 44 between the + and the parenthesis.
                        digits = number.Substring(parPos);
                        if (parPos > 0 && parPos > plusPos)
                        {
                            cc = number.Substring(plusPos, parPos - plusPos).Trim();
                        }
                    }

                    // Strip any non-digits (like ext numbers)
                    for (int i = 0; i < digits.Length; i++)
                    {
                        // searchNumber keeps only the digits of digits, so it excludes a split-off
                        // country code. The example above gives 01234567890, and haveZero is set.
                        if (Char.IsDigit(digits[i]))
                        {
                            if (searchNumber.Length == 0)
                            {
                                if (digits[i] == '0')
                                {
                                    haveZero = true;
                                }
                            }
                            searchNumber += digits.Substring(i, 1);
                        }
                    }

                    // If not the base country (USA)
                    // create a formatted number to compare in the formats
                    // we tend to see in contact lists (+44 (0)1234 5678)
                    //
                    if (searchNumber.Length > 8 && m_country != 1)
                    {
                        // Strip area/city from the number
                        if (searchNumber.Length > 7)
                        {
                            // Don't include white space after parentheses
                            if (digits[0] == '(')
                            {
                                // With a leading parenthesis, the text inside becomes the national
                                // code and the rest becomes the local number: (01234) 567890
                                // yields 01234 and 567890.
                                parPos = digits.IndexOf(')');
                                if (parPos > 1)
                                {
                                    nationalCode = digits.Substring(1, parPos - 1);
                                    parPos++;
                                    if (parPos < digits.Length)
                                    {
                                        localNumber = digits.Substring(parPos).Trim();
                                    }
                                }
                            }
                            else
                            {
                                // Otherwise the text before the first space is the national code;
                                // with no space, both parts stay empty and are derived from
                                // searchNumber further down.
                                parPos = digits.IndexOf(' ');
                                if (parPos > 0)
                                {
                                    nationalCode = digits.Substring(0, parPos);
                                    parPos++;
                                    if (parPos < digits.Length)
                                    {
                                        localNumber = digits.Substring(parPos).Trim();
                                    }
                                }
                            }

                            // Removes the first '0' after any country code. "(01234) 567890" gives
                            // "(1234) 567890", and "+30 (01234) 567890" gives "+30 (1234) 567890".
                            if (haveZero)
                            {
                                // The search starts where digits begins inside number, so a zero
                                // inside the country code is skipped. For +44 (01234) 567890 the
                                // search starts at 4 and finds the zero at 5, so strippedNumber
                                // becomes +44 (1234) 567890.
                                int zPos = number.IndexOf('0', number.Length - digits.Length);
                                if (zPos >= 0 && zPos < number.Length - 1)
                                {
                                    if (zPos == 0)
                                    {
                                        strippedNumber = number.Substring(1);
                                    } else
                                    {
                                        strippedNumber = number.Substring(0, zPos) + number.Substring(zPos + 1);
                                    }
                                }
                            }
                        }


                        // Special formats for US and Australia, but otherwise assume
                        // we know enough of other countries to put them into near format
                        //
                        if (cc.Equals("1") && searchNumber.Length == 10)
                        {
                            // Ten digits under country code 1 become (555) 2121234: the area code
                            // in parentheses, followed by the remaining seven digits unspaced.
                            digits = "(" + searchNumber.Substring(0, 3) + ") " + searchNumber.Substring(3);
                        }
                        else if (m_country == 61 && cc.Equals("61"))
                        {
                            // 0212345678 becomes (02) 1234-5678, and without the leading zero it
                            // becomes (2) 1234-5678.
                            digits = "(" + searchNumber.Substring(0, 2) + ") " + searchNumber.Substring(2, 4) + "-" + searchNumber.Substring(6);
                            if (haveZero)
                            {
                                foreignFormat = "(" + searchNumber.Substring(1, 1) + ") " + searchNumber.Substring(2, 4) + "-" + searchNumber.Substring(6);
                            }
                        }
                        else
                        {
                            if (string.IsNullOrEmpty(nationalCode))
                            {
                                nationalCode = searchNumber.Substring(0,2);
                            }

                            if (searchNumber.Length < 9)
                            {
                                if (string.IsNullOrEmpty(localNumber))
                                {
                                    localNumber = searchNumber.Substring(nationalCode.Length);
                                }
                                digits = "(" + nationalCode + ") " + localNumber;
                                if (haveZero && nationalCode.Length > 1)
                                {
                                    foreignFormat = "(" + nationalCode.Substring(1) + ") " + localNumber;
                                }
                            } else if (!string.IsNullOrEmpty(localNumber))
                            {
                                // The split found in the text is kept; (01234) 567890 with
                                // haveZero gives the foreignFormat (1234) 567890.
                                digits = "(" + nationalCode + ") " + localNumber;
                                if (haveZero)
                                {
                                    foreignFormat = "(" + nationalCode.Substring(1) + ") " + localNumber;
                                }
                            } else
                            {
                                // With no local part in the text, 01234567890 becomes (01) 234
                                // 567890, and with haveZero the foreignFormat becomes (1) 234
                                // 567890.
                                digits = "(" + nationalCode + ") " + searchNumber.Substring(nationalCode.Length, 3) + " " + searchNumber.Substring(nationalCode.Length + 3);
                                if (haveZero)
                                {
                                    foreignFormat = "(" + nationalCode.Substring(1) + ") " + searchNumber.Substring(nationalCode.Length, 3) + " " + searchNumber.Substring(nationalCode.Length + 3);
                                }
                            }
                        }
                    }


                    // Now undo, and search more paterns
                    formattedNumber = "+"+cc+" " + digits;

                    // arrayLimit is the highest candidate index tried below: 4 by default, 5 when
                    // asTyped exists, and 9 when haveZero adds the zero-less spellings. Empty
                    // candidates are skipped in any case.
                    int arrayLimit = 4;
                    string asTyped = string.Empty;
                    // A number with spaces but no parentheses, such as 555 212 1234 with country
                    // 1, also gets asTyped (555) 212 1234; formattedNumber is then +1 555 212 1234
                    // and searchNumber is 5552121234.
                    if (digits.IndexOf('(') < 0 && digits.IndexOf(' ') > 0)
                    {
                        arrayLimit = 5;
                        int sPos = digits.IndexOf(' ');
                        asTyped = "(" + digits.Substring(0, sPos) + ") " + digits.Substring(sPos).Trim();
						LogUtil.Log("Search Number Formats {0}; {1}; {2}; {3}; {4}",
							number, digits, formattedNumber, searchNumber, asTyped);
                    }
                    else
                    {
						LogUtil.Log("Search Number Formats {0}; {1}; {2}; {3}",
							number, digits, formattedNumber, searchNumber);
					}

                    if (haveZero)
                    {
                        // foreignNumber is searchNumber without its leading zero, for example
                        // 1234567890, and foreignFormatted puts +cc in front of foreignFormat.
                        foreignNumber = searchNumber.Substring(1);
                        foreignFormatted = "+" + cc + " " + foreignFormat;
                        arrayLimit = 5;
                        arrayLimit += 4;
						LogUtil.Log("Additional Number Formats {0}; {1}; {2}; {3}",
							strippedNumber, foreignFormat, foreignFormatted, foreignNumber);
                    }

                    //
                    // Now search for match.  Search locations for combinations of the number
                    // and the prefix for known formats
                    //
                    for (int j = 0; j < filters.Length; j++)
                    {
                        // Field order outranks spelling: every candidate is tried in the business
                        // field before any is tried in the primary field. The candidates, in
                        // order, are the number as given, digits if it differs, formattedNumber,
                        // the bare digits, +cc with the bare digits, asTyped, strippedNumber,
                        // foreignFormatted, foreignFormat and foreignNumber.
                        for (int idx = 0; idx < arrayLimit + 1; idx++)
                        {
                            str = string.Empty;
							string maskedNumber = string.Empty;
                            switch (idx)
                            {
                                case 0:
                                    maskedNumber = number;
                                    break;
                                case 1:
                                    if (!number.Equals(digits))
                                    {
										maskedNumber = digits;
                                    }
                                    break;
                                case 2:
                                    maskedNumber = formattedNumber;
                                    break;
                                case 3:
                                    maskedNumber = searchNumber;
                                    break;
                                case 4:
                                    maskedNumber = "+" + cc + " " + searchNumber;
                                    break;
                                case 5:
                                    if (!string.IsNullOrEmpty(asTyped))
                                    {
                                        maskedNumber = asTyped;
                                    }
                                    break;
                                case 6:
                                    if (!string.IsNullOrEmpty(strippedNumber))
                                    {
										maskedNumber = strippedNumber;
                                    }
                                    break;
                                case 7:
                                    if (!string.IsNullOrEmpty(foreignFormatted))
                                    {
										maskedNumber = foreignFormatted;
                                    }
                                    break;
                                case 8:
                                    if (!string.IsNullOrEmpty(foreignFormat))
                                    {
										maskedNumber = foreignFormat;
                                    }
                                    break;
                                case 9:
                                    if (!string.IsNullOrEmpty(foreignNumber))
                                    {
										maskedNumber = foreignNumber;
                                    }
                                    break;
                            }
							if (!string.IsNullOrEmpty(maskedNumber))
							{
                            	// Builds a filter such as [BusinessTelephoneNumber] = "+44 (01234)
                            	// 567890". The candidate goes in unchanged, so the field's stored
                            	// text must equal that spelling.
                            	str = filters[j] + maskedNumber + END_FILTER;

								LogUtil.Log("Search contact filter: {0}", str);
								// Find returns the first matching item or null; the cast expects
								// the folder to hold contacts.
								found = (Outlook.ContactItem)oItems.Find(str);
								if (found != null)
								{
									LogUtil.Log("Found Contact for {0}", str);
									break;
								}
							}
                        }
                        if (found != null)
                        {
                            break;
                        }
                    }
                }
            }
			catch ( Exception e )
			{
				// Any error, such as a missing folder, is logged, and the method returns null.
				LogUtil.Log("OutlookMapper.FindByPhone Error for " + number + " : " + e.Message);
			}
            return found;
		}

		// Synchronize Lookup
		public bool ShowContact( string number, CallTableEntry entry)
		{
            // The true flag asks PerformLookup to open the contact, whereas FindContact passes
            // false to fill in the name only. Both return true at once, whether or not a contact
            // is later found.
            LookupArgs args = new LookupArgs(entry, number, true);
            LogUtil.Log("ShowContact:  Queue lookup via SendMessage");
            m_owner.PerformLookup(args);
            return true;
		}

        public bool FindContact(string number, CallTableEntry entry)
        {
            LookupArgs args = new LookupArgs(entry, number, false);
            LogUtil.Log("FindContact:  Queue lookup via SendMessage");
            m_owner.PerformLookup(args);
            return true;
        }


        public void CallStateChanged(CallDescriptor call)
        {
        }


        public CallEntryList CallEntries
        {
            get { return m_entryList; }
            set { m_entryList = value; }
        }

		internal void PerformLookup(object state)
		{
            // The cast sits outside the try, so a state object that is not a LookupArgs throws to
            // the caller.
            LookupArgs args = (LookupArgs)state;

            try
            {
                Outlook.ContactItem item = FindByPhone(args.CallerID);
                // LookupComplete is set whether or not a contact is found, so a miss also counts
                // as finished; ContactName is set only on a hit.
                args.Entry.LookupComplete = true;
                if (item != null)
                {
                    args.Entry.ContactName = item.FullName;
                    if (args.Popup)
                    {
                        // A minimised main window is restored first; the contact is then shown
                        // without blocking, and entryDisplayed records that it was shown.
                        if (oApp.ActiveExplorer().WindowState == Outlook.OlWindowState.olMinimized)
                        {
                            oApp.ActiveExplorer().Activate();
                        }
                        args.Entry.entryDisplayed = true;
                        item.Display(false);
                    }
                }
            } catch (Exception e)
            {
                LogUtil.Log("Outlook Lookup Error: " + e.Message);
            }
		}
    }
}
