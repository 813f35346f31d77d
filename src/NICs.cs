/*
 * Gathers the local machine's network adapter data through WMI and applies DNS, NetBIOS and
 * dynamic DNS registration settings to chosen adapters through WMI and the registry. The
 * constructor does all of the discovery. It walks each Win32_NetworkAdapterConfiguration, finds
 * the Win32_NetworkAdapter with the same MAC to get its connection name, and sorts adapters into
 * public and non-public comma-separated lists, from which it builds a binding order. Each setter
 * changes a setting, reads it back through a static getter or the registry, and stores a report in
 * its own public result field instead of returning it. FindNIC, which picks a name out of a comma
 * list, is shared by the constructor and DisableNetBios.
 */
using System;
using System.Management;
using Microsoft.Win32;
using System.Net;
using System.Net.NetworkInformation;
using System.Runtime.ExceptionServices;

namespace ConsoleApplication1
{
    /// <summary>
    /// All results live in public fields as comma-separated strings. Membership tests use substring
    /// Contains, so a name or MAC that is part of a longer listed one counts as already present.
    /// </summary>
    public class NICs
    {
        /// <summary>
        /// Holds lowercase connection names containing "public" or "exnet". When teaming is
        /// detected, the team name is put first in its own mixed case.
        /// </summary>
        public string sPublicNICnames = "";
        public string sPublicNICmacs = "";
        /// <summary>
        /// Counts additions to the public name list, not distinct MACs. Putting the team name at
        /// the head does not count.
        /// </summary>
        public Int16 iPublicNICcount = 0;
        /// <summary>
        /// The primary fields stay "" when no public adapter has DHCP disabled. Otherwise they come
        /// from the last such adapter seen.
        /// </summary>
        public string sPrimaryPublicNICip = "";
        public string sPrimaryPublicNICmac = "";
        public string sNonPublicNICmacs = "";
        public string sPrimaryPublicNICname = "";
        public string sPrimaryPublicNICnetmask = "";
        public string sPrimaryPublicNICgateway = "";
        /// <summary>
        /// Never reset between adapters. With two static public adapters, both DNS lists are joined
        /// here, and a later adapter with no DNS array replaces all of it with "not provided".
        /// </summary>
        public string sPrimaryPublicNICdns = "";
        public string sNonPublicNICnames = "";
        /// <summary>
        /// Same as the non-public names, except the exact name "localnet" is left out.
        /// </summary>
        public string sNonPublicNonLocalNetNICnames = "";
        /// <summary>
        /// Written only at the end of the constructor. Entries are lowercase names in priority
        /// order.
        /// </summary>
        public string sBindingListInDesiredOrder = "";
        /// <summary>
        /// Each of the four result fields holds the report text of the last call to its setter.
        /// </summary>
        public string sResultSetDNSservers = "";
        public string sResultDisableNetBios = "";
        public string sResultSetDNSsearchOrder = "";
        public string sResultSetDNSregistration = "";
        public string sCRLF = "\r\n";
        /// <summary>
        /// MACs in this list are kept out of the non-public MAC list. The match is a substring
        /// test.
        /// </summary>
        public string sWANminiportMACs = "50:50:54:50:30:30,33:50:6F:45:30:30";
        /// <summary>
        /// When the sMAC argument of SetDNSregistration contains this MAC, no adapter is changed
        /// and no failure text is added.
        /// </summary>
        public string sRASasynchMAC = "20:41:53:59:4E:FF";



        /// <summary>
        /// Matched case-sensitively as a substring of an adapter description.
        /// </summary>
        String sVirtualAdpaterDescription = "BASP Virtual Adapter";
        /// <summary>
        /// Matched the other way round: a description counts when it appears, ignoring case,
        /// anywhere inside this text. For example, "Team : PublicNetTeam" matches, and so does an
        /// empty description.
        /// </summary>
        String sVirtualAdapterDescriptionList = "Microsoft Network Adapter Multiplexor Driver,BASP Virtual Adapter,team : publicnetteam,hp network teaming virtual miniport driver";
        /// <summary>
        /// Once set, this stays true for the rest of the scan, so every later adapter sees teaming
        /// as present.
        /// </summary>
        bool bServerHasTeamNic = false;
        /// <summary>
        /// Prepended to the public name list. FindNIC later finds it by searching for "team" and
        /// returns it lowercased as "publicnetteam".
        /// </summary>
        string sTeamedNicName = "PublicNetTeam";

        /// <summary>
        /// Does all discovery during construction. A failed WMI connect or query throws out of the
        /// constructor, so no partly filled object is returned.
        /// </summary>
        public NICs()
        {
            string sNICname;
            string sFoundNICname = string.Empty;

            // get the NICs info from WMI
            ConnectionOptions conn = new ConnectionOptions();
            ManagementScope wmiscope = new ManagementScope(@"\\localhost\root\cimv2", conn);
            wmiscope.Connect();


            // Enumerates every adapter configuration, including ones with no IP binding, so non-IP
            // adapters also reach the name lists.
            ObjectQuery query = new ObjectQuery("Select * from Win32_NetworkAdapterConfiguration");
            ManagementObjectSearcher searcher = new ManagementObjectSearcher(wmiscope, query);
            ManagementObjectCollection queryCollection = searcher.Get();
            string[] sArray;
            string[] sArraySubnets;
            string[] sArrayGateway;
            string[] sArrayDNS;

            // Teaming is checked on every configuration before its adapter lookup, so the team
            // name can be placed ahead of the current adapter's name.
            foreach (ManagementObject mo in queryCollection)
            {

                //Check to see if they Virtual Adpater name is Virtual
                if (mo["Description"].ToString().Contains(sVirtualAdpaterDescription))
                    bServerHasTeamNic = true;

                // Unlike the check above, this compares in lowercase, and the list must contain
                // the description, not the other way round.
                if (sVirtualAdapterDescriptionList.ToLower().Contains(mo["Description"].ToString().ToLower()))
                    bServerHasTeamNic = true;


                // The connection name exists only on Win32_NetworkAdapter, so the two classes are
                // joined on the MAC text. If several adapters share a MAC, the body runs once for
                // each of them with the same configuration.
                SelectQuery Sq = new SelectQuery("Select * from Win32_NetworkAdapter Where (MacAddress='" + mo["MacAddress"] + "')");
                ManagementObjectSearcher MOS1 = new ManagementObjectSearcher(wmiscope, Sq);
                ManagementObjectCollection MOC1 = MOS1.Get();
                foreach (ManagementObject MO1 in MOC1)
                {
                    // An exception in one adapter is printed and the loop moves to the next
                    // adapter. Whatever that adapter already appended stays in the lists.
                    try
                    {
                        // Once any teamed adapter has been seen, the team name is put once at the
                        // head of the public name list, so the team name always leads the list.
                        if (bServerHasTeamNic && !sPublicNICnames.StartsWith(sTeamedNicName))
                            sPublicNICnames = (sTeamedNicName + "," + sPublicNICnames).TrimEnd(',');

                        // Convert.ToString turns a null name into "". Such an adapter falls into
                        // the non-public branch, where only its MAC can be recorded.
                        sNICname = Convert.ToString(MO1["NetConnectionID"]);
                        sNICname = sNICname.ToLower();

                        // Matching is a substring test on the lowercase name. For example,
                        // "PublicNet 2" becomes "publicnet 2", which is public, and "ExNet"
                        // becomes "exnet", which also is.
                        if (sNICname.Contains("public") || sNICname.Contains("exnet"))
                        {
                            // record/format public NIC level data
                            //NIC names
                            if (!(sPublicNICmacs.Contains(mo["MACAddress"].ToString()) && sPublicNICnames.Contains(sNICname)))
                            {
                                // Counts only adapters that passed the duplicate test above.
                                iPublicNICcount += 1;
                                if (sPublicNICnames == "")
                                    sPublicNICnames += sNICname;
                                else
                                    sPublicNICnames = sPublicNICnames + "," + sNICname;
                                //mac addresses
                                if (!sPublicNICmacs.Contains(mo["MACAddress"].ToString()))
                                {
                                    // Each MAC is appended once, even when the name was new.
                                    if (sPublicNICmacs.Length == 0)
                                        sPublicNICmacs += mo["MACAddress"];
                                    else
                                        sPublicNICmacs += "," + mo["MACAddress"];
                                }
                            }
                            // get configuration info for any nic with PUBLIC or ExNet in the name

                            // only NICs that do not use DHCP have their mac, ip, network, and gateway info recorded
                            if (mo["DHCPenabled"].ToString() == "False")
                            {
                                // Later static public adapters overwrite these fields, so the last
                                // one seen is "primary". The DNS field is the exception noted on
                                // its declaration.
                                sPrimaryPublicNICname = sNICname;
                                sPrimaryPublicNICmac = mo["MacAddress"].ToString();

                                // Only the first address of each array is kept, and each array
                                // field falls back to "not provided" on its own.
                                sArray = (string[])mo["IPAddress"];
                                if (sArray != null)
                                    sPrimaryPublicNICip = sArray[0];
                                else
                                    sPrimaryPublicNICip = "not provided";

                                sArraySubnets = (string[])mo["IPSubnet"];
                                if (sArraySubnets != null)
                                    sPrimaryPublicNICnetmask = sArraySubnets[0];
                                else
                                    sPrimaryPublicNICnetmask = "not provided";

                                sArrayGateway = (string[])mo["DefaultIPGateway"];
                                if (sArrayGateway != null)
                                    sPrimaryPublicNICgateway = sArrayGateway[0];
                                else
                                    sPrimaryPublicNICgateway = "not provided";

                                sArrayDNS = (string[])mo["DNSServerSearchOrder"];
                                if (sArrayDNS != null)
                                {
                                    // Joins all DNS servers in the configuration's search order,
                                    // separated by commas.
                                    foreach (string s in sArrayDNS)
                                    {
                                        if (sPrimaryPublicNICdns.Length == 0)
                                            sPrimaryPublicNICdns += s;
                                        else
                                            sPrimaryPublicNICdns += "," + s;
                                    }
                                }
                                else
                                    sPrimaryPublicNICdns = "not provided";
                            }
                            // end of format public NIC level data
                        } else
                        {

                            // An empty name adds nothing to the name lists, but the MAC below is
                            // still recorded.
                            if (sNICname.Length > 0)
                            {
                                if (sNonPublicNICnames.Length == 0)
                                    sNonPublicNICnames += sNICname;
                                else
                                    sNonPublicNICnames += "," + sNICname;

                                // & evaluates both sides. Only a name that is exactly "localnet"
                                // (8 characters) is left out; "localnet2" has 9 characters and is
                                // added.
                                if (sNICname.Contains("localnet") & sNICname.Length == 8)
                                {
                                }
                                else
                                {
                                    if (sNonPublicNonLocalNetNICnames.Length == 0)
                                        sNonPublicNonLocalNetNICnames += sNICname;
                                    else
                                        sNonPublicNonLocalNetNICnames += "," + sNICname;
                                }
                            }

                            //mac addresses
                            if (!(sNonPublicNICmacs.Contains(mo["MACAddress"].ToString()) || sWANminiportMACs.Contains(mo["MACAddress"].ToString())))
                            {
                                // A null MAC makes ToString above throw, and the catch below skips
                                // the adapter.
                                if (sNonPublicNICmacs.Length == 0)
                                    sNonPublicNICmacs += mo["MACAddress"];
                                else
                                    sNonPublicNICmacs += "," + mo["MACAddress"];
                            }

                        }
                    }
                    catch (Exception except)
                    {
                        // The full exception is written to the console and nothing is rethrown.
                        Console.WriteLine("{0} Exception caught.", except);
                    }
                }
            }

            //Find NICs that could be bindable and order them according to priority
            // Binding order is team adapter, else the primary static public adapter, then
            // localnet, backupnet, servicenet, privatenet and heartbeat, each added only if found.
            sFoundNICname = FindNIC(sPublicNICnames, "team");
            // The search runs on the lowercased list, and FindNIC returns the last item that
            // contains "team". For example, "PublicNetTeam,public" gives "publicnetteam".
            if (sFoundNICname.Length == 0)
            {
                sFoundNICname = sPrimaryPublicNICname;
            }



            // When neither a team nor a static public adapter was found, the list stays "" and the
            // entries added below start with a comma, e.g. ",localnet".
            if (sFoundNICname.Length > 0)
                sBindingListInDesiredOrder = sFoundNICname;

            // FindNIC returns the last matching item, so "localnet,localnet2" yields "localnet2"
            // for this slot.
            sFoundNICname = FindNIC(sNonPublicNICnames, "localnet");
            if (sFoundNICname.Length > 0)
                sBindingListInDesiredOrder += "," + sFoundNICname;

            sFoundNICname = FindNIC(sNonPublicNICnames, "backupnet");
            if (sFoundNICname.Length > 0)
                sBindingListInDesiredOrder += "," + sFoundNICname;

            sFoundNICname = FindNIC(sNonPublicNICnames, "servicenet");
            if (sFoundNICname.Length > 0)
                sBindingListInDesiredOrder += "," + sFoundNICname;

            sFoundNICname = FindNIC(sNonPublicNICnames, "privatenet");
            if (sFoundNICname.Length > 0)
                sBindingListInDesiredOrder += "," + sFoundNICname;

            sFoundNICname = FindNIC(sNonPublicNICnames, "heartbeat");
            if (sFoundNICname.Length > 0)
                sBindingListInDesiredOrder += "," + sFoundNICname;


        }//end of class constructor



        /// <summary>
        /// Case-insensitive substring search over a comma list. It returns the last item that
        /// contains the target, in lowercase, or "" when no item does. An empty target matches
        /// every item, so the last item is returned. DisableNetBios calls this with an adapter name
        /// as the target.
        /// </summary>
        public static string FindNIC(string sNIClist, string sNICtarget)
        {
            sNIClist = sNIClist.ToLower();
            sNICtarget = sNICtarget.ToLower();

            string sMatchedNIC;
            if (sNIClist.Contains(sNICtarget))
            {
                sMatchedNIC = "";
                // Split keeps spaces and empty items. An item " localnet" is returned with its
                // leading space.
                foreach (string c in sNIClist.Split(','))
                {
                    if (c.Contains(sNICtarget))
                    {
                        sMatchedNIC = c;
                    }
                }
            }
            else
                sMatchedNIC = "";

            return sMatchedNIC;
        }

        /// <summary>
        /// Targets configurations whose MAC text equals sMAC exactly. Success requires the
        /// read-back list to equal the request character for character, so the request should use
        /// the getter's form: addresses joined by commas with no spaces.
        /// </summary>
        public void SetDNSservers(string sMAC, string sDNSservers)
        {
            ManagementClass objNetworkAdapterConfig = new ManagementClass("Win32_NetworkAdapterConfiguration");
            ManagementObjectCollection objNetworkAdapterConfigInstances = objNetworkAdapterConfig.GetInstances();
            // Stays this bare FAIL text, with no before and after lines, when no configuration has
            // the given MAC.
            string sResult = "FAIL DNS Servers were NOT updated as requested.";

            foreach (ManagementObject objNetworkAdapterConfigInstance in objNetworkAdapterConfigInstances)
            {
                if (objNetworkAdapterConfigInstance["MacAddress"] != null && objNetworkAdapterConfigInstance["MacAddress"].ToString() == sMAC)
                {
                    // Returns the input-parameter object of the WMI method, which is filled in and
                    // passed to InvokeMethod below.
                    ManagementBaseObject objDC = objNetworkAdapterConfigInstance.GetMethodParameters("SetDNSServerSearchOrder");
                    if (objDC != null)
                    {
                        string sDNSserversWere = "";
                        string sDNSserversNow = "";

                        // Each GetDNSservers call enumerates all configurations again.
                        sDNSserversWere = GetDNSservers(sMAC);
                        sDNSservers = sDNSservers.Replace(";", ",");
                        string[] stringSeparators = new string[] { "," };
                        // StringSplitOptions.None keeps empty entries, so "a,,b" sends three
                        // entries.
                        string[] sDNSserversRequested = sDNSservers.Split(stringSeparators, StringSplitOptions.None);

                        objDC["DNSServerSearchOrder"] = sDNSserversRequested;
                        // The method's return value is not read. The outcome is judged only by
                        // reading the setting back.
                        objNetworkAdapterConfigInstance.InvokeMethod("SetDNSServerSearchOrder", objDC, null);
                        sDNSserversNow = GetDNSservers(sMAC);
                        if (sDNSservers == sDNSserversNow)
                        {
                            sResult = "SUCCESS DNS Servers were updated as requested.";
                        }
                        else
                        {
                            sResult = "FAIL DNS Servers were NOT updated as requested.";
                        }

                        // If several configurations share the MAC, each overwrites this report, so
                        // the last one is kept.
                        sResult = "DNS servers WERE " + sDNSserversWere + sCRLF
                            + "DNS servers requested to CHANGE to " + sDNSservers + sCRLF
                            + "DNS servers NOW " + sDNSserversNow + sCRLF
                            + sResult;
                    }
                }
            }
            sResultSetDNSservers = sResult;

        }

        /// <summary>
        /// Returns the DNS servers of the configuration with this exact MAC, joined by commas. When
        /// no configuration matches, or its list is null, the default text is returned. If several
        /// configurations match, the last one with a list wins.
        /// </summary>
        public static string GetDNSservers(string sMAC)
        {
            ManagementClass objNetworkAdapterConfig = new ManagementClass("Win32_NetworkAdapterConfiguration");
            ManagementObjectCollection objNetworkAdapterConfigInstances = objNetworkAdapterConfig.GetInstances();
            string sDNSservers = "Could not get DNS Server Value";

            foreach (ManagementObject objNetworkAdapterConfigInstance in objNetworkAdapterConfigInstances)
            {
                if (objNetworkAdapterConfigInstance["MacAddress"] != null && objNetworkAdapterConfigInstance["MacAddress"].ToString() == sMAC)
                {
                    // The parameter lookup only gates the read. Its result is not used.
                    ManagementBaseObject objDC = objNetworkAdapterConfigInstance.GetMethodParameters("SetDNSServerSearchOrder");
                    if (objDC != null)
                    {
                        string[] s;
                        string scomma = "";
                        if (objNetworkAdapterConfigInstance["DNSServerSearchOrder"] != null)
                        {
                            s = (string[])objNetworkAdapterConfigInstance["DNSServerSearchOrder"];
                            for (int i = 0; i < s.Length; i++)
                            { scomma = scomma + s[i] + ","; }
                            sDNSservers = scomma.Substring(0, scomma.Length - 1);
                        }
                    }
                }
            }
            objNetworkAdapterConfig = null;
            objNetworkAdapterConfigInstances = null;

            return sDNSservers;
        }

        /// <summary>
        /// Returns the flag as the bool's text, "True" or "False". SetDNSregistration compares this
        /// with bool.ToString(). Configurations with a null flag are passed over.
        /// </summary>
        public static string GetValueFullDNSRegistrationEnabled(string sMAC)
        {
            ManagementClass objNetworkAdapterConfig = new ManagementClass("Win32_NetworkAdapterConfiguration");
            ManagementObjectCollection objNetworkAdapterConfigInstances = objNetworkAdapterConfig.GetInstances();
            string sValueDNSRegistrationEnabled = "Could not get FullDNSRegistrationEnabled Value";

            foreach (ManagementObject objNetworkAdapterConfigInstance in objNetworkAdapterConfigInstances)
            {
                if (objNetworkAdapterConfigInstance["MacAddress"] != null &&
                    objNetworkAdapterConfigInstance["FullDNSRegistrationEnabled"] != null &&
                    objNetworkAdapterConfigInstance["MacAddress"].ToString() == sMAC)
                {
                    sValueDNSRegistrationEnabled = objNetworkAdapterConfigInstance["FullDNSRegistrationEnabled"].ToString();
                }
            }
            objNetworkAdapterConfig = null;
            objNetworkAdapterConfigInstances = null;

            return sValueDNSRegistrationEnabled;
        }

        /// <summary>
        /// sNICs is a comma list of connection names. For each configuration that has a MAC and a
        /// NetBIOS option, its adapters are looked up by MAC, and the NetBT setting is written for
        /// any adapter matched by name.
        /// </summary>
        public void DisableNetBios(string sNICs)
        {
            string sResult = "FAIL NetBios was NOT disabled on requested on " + sNICs;
            string sResultSummary = "";
            ManagementClass objNetworkAdapterConfig = new ManagementClass("Win32_NetworkAdapterConfiguration");
            ManagementObjectCollection objNetworkAdapterConfigInstances = objNetworkAdapterConfig.GetInstances();
            // get the NICs info from WMI
            ConnectionOptions conn = new ConnectionOptions();
            ManagementScope wmiscope = new ManagementScope(@"\\localhost\root\cimv2", conn);

            wmiscope.Connect();

            foreach (ManagementObject objNetworkAdapterConfigInstance in objNetworkAdapterConfigInstances)
            {
                if (objNetworkAdapterConfigInstance["MacAddress"] != null)
                {
                    // Builds the same MAC join as the constructor, to get each configuration's
                    // connection name.
                    SelectQuery Sq = new SelectQuery("Select * from Win32_NetworkAdapter Where MacAddress='" + objNetworkAdapterConfigInstance["MacAddress"] + "'");
                    ManagementObjectSearcher MOS1 = new ManagementObjectSearcher(wmiscope, Sq);
                    ManagementObjectCollection MOC1 = MOS1.Get();
                    foreach (ManagementObject MO1 in MOC1)
                    {
                        string sNICname = Convert.ToString(MO1["NetConnectionID"]);
                        sNICname = sNICname.ToLower();

                        if (sNICname.Length > 0 && objNetworkAdapterConfigInstance["TcpipNetbiosOptions"] != null)
                        {

                            // The match runs the opposite way to the constructor's: a requested
                            // item must contain the adapter's name. For example, requesting
                            // "PublicNet2" also matches an adapter named "publicnet".
                            if (FindNIC(sNICs, sNICname).Length > 0)
                            {
                                // The per-interface NetBT key is named "Tcpip_" followed by the
                                // configuration's SettingID.
                                string sRegKey = "SYSTEM\\CurrentControlSet\\Services\\NetBT\\Parameters\\Interfaces\\Tcpip_" + objNetworkAdapterConfigInstance["SettingID"].ToString();
                                // Opens the key writable, which needs rights to change
                                // HKEY_LOCAL_MACHINE.
                                RegistryKey rKey = Registry.LocalMachine.OpenSubKey(sRegKey, true);
                                // Writes 2, the NetbiosOptions value that disables NetBIOS over
                                // TCP/IP. Registry value names ignore case.
                                rKey.SetValue("netbiosoptions", 0x2, RegistryValueKind.DWord);

                                // A DWord reads back as an int, so success is tested against the
                                // text "2".
                                string sSetting = rKey.GetValue("netbiosoptions").ToString();
                                if (sSetting == "2")
                                {
                                    sResultSummary = sResultSummary + "SUCCESS NetBios was disabled on requested NIC: " + sNICname + sCRLF;
                                }
                                else
                                {
                                    sResultSummary = sResultSummary + "FAIL NetBios was NOT disabled on requested NIC: " + sNICname + sCRLF;
                                }
                                rKey.Close();

                            }
                        }
                    }
                }
            }
            // The summary replaces the initial FAIL text, unless no adapter matched.
            if (sResultSummary.Length > 0)
                sResult = sResultSummary;
            // One report line is stored per matched adapter, or the starting FAIL line if none
            // matched.
            sResultDisableNetBios = sResult;
        }

        /// <summary>
        /// Writes the system-wide SearchList under Tcpip Parameters, not a per-adapter setting. The
        /// adapter loop only sets how many attempts are made: it stops after the first read-back
        /// that matches.
        /// </summary>
        public void SetDNSsearchOrder(string sDNSsuffix)
        {

            string sResult = "FAIL DNS Search Order was not set to " + sDNSsuffix;

            // Because this is true, the condition below holds for every configuration, whatever
            // its suffix list.
            bool bRequireDNSsearchYes = true;

            ManagementClass objNetworkAdapterConfig = new ManagementClass("Win32_NetworkAdapterConfiguration");
            ManagementObjectCollection objNetworkAdapterConfigInstances = objNetworkAdapterConfig.GetInstances();
            // get the NICs info from WMI
            ConnectionOptions conn = new ConnectionOptions();
            ManagementScope wmiscope = new ManagementScope(@"\\localhost\root\cimv2", conn);
            wmiscope.Connect();

            foreach (ManagementObject objNetworkAdapterConfigInstance in objNetworkAdapterConfigInstances)
            {
                if (bRequireDNSsearchYes || objNetworkAdapterConfigInstance["DNSDomainSuffixSearchOrder"] != null)
                {

                    string sRegKey = "SYSTEM\\CurrentControlSet\\Services\\Tcpip\\Parameters";
                    RegistryKey rKey = Registry.LocalMachine.OpenSubKey(sRegKey, true);



                    string sValue = "";
                    try
                    {
                        // Reads the current SearchList value as the "WAS" text shown in the report.
                        sValue = rKey.GetValue("SearchList").ToString();

                    }
                    catch (Exception e)
                    {
                        // The catch decides by the exception's message text, not its type, whether
                        // to create the SearchList value.
                        if (e.ToString().Contains("Object reference not set to an instance of an object"))
                        {
                            // A missing SearchList makes GetValue return null, and ToString then
                            // throws. The empty value created here is overwritten at once below,
                            // and the "WAS" text stays "".
                            rKey.SetValue("SearchList", "", RegistryValueKind.String);
                        }
                        else
                        {
                            Console.WriteLine("Error: " + e.ToString());
                        }
                    }
                    // Runs on every path, including after an unexpected exception, which was only
                    // printed.
                    rKey.SetValue("SearchList", sDNSsuffix, RegistryValueKind.String);



                    string sCurrValue = rKey.GetValue("SearchList").ToString();



                    // On a match, the loop ends. On a mismatch, the next configuration repeats the
                    // same write, so the stored report describes the last attempt.
                    if (sCurrValue == sDNSsuffix)
                    {

                        sResult = "DNS Search Order WAS: " + sValue + sCRLF
                                        + "DNS Search Order NOW SET TO: " + sCurrValue + sCRLF
                                        + "SUCCESS DNS Search Order was updated as requested.";
                        rKey.Close();
                        break;
                    }

                    else
                    {
                        sResult = "FAIL DNS Search Order was attempted to be set to " + sDNSsuffix + sCRLF
                                        + "current DNS Search Order is " + sCurrValue;
                        rKey.Close();


                    }
                }

            }

            // Stays the initial FAIL text only when there are no configurations to loop over.
            sResultSetDNSsearchOrder = sResult;
        }

        /// <summary>
        /// sMAC may hold several MACs, and each configuration whose MAC appears in it is changed.
        /// If sMAC contains the RAS MAC anywhere, nothing is changed. sWarningBlurb is always
        /// appended to the stored report.
        /// </summary>
        public void SetDNSregistration(string sMAC, bool booDNSregistrationValues, string sWarningBlurb)
        {
            ManagementClass objNetworkAdapterConfig = new ManagementClass("Win32_NetworkAdapterConfiguration");
            ManagementObjectCollection objNetworkAdapterConfigInstances = objNetworkAdapterConfig.GetInstances();
            string sResult = "";

            foreach (ManagementObject objNetworkAdapterConfigInstance in objNetworkAdapterConfigInstances)
            {
                if (objNetworkAdapterConfigInstance["MacAddress"] != null && sMAC.Contains(objNetworkAdapterConfigInstance["MacAddress"].ToString()) && !sMAC.Contains(sRASasynchMAC))
                {
                    ManagementBaseObject objDNSRegParams = objNetworkAdapterConfigInstance.GetMethodParameters("SetDynamicDNSRegistration");
                    objDNSRegParams["FullDNSRegistrationEnabled"] = booDNSregistrationValues;
                    // The WMI return value is not read. The read-back below decides success.
                    objNetworkAdapterConfigInstance.InvokeMethod("SetDynamicDNSRegistration", objDNSRegParams, null);

                    // Both sides are bool text, e.g. "True" == "True". The getter's default
                    // message never equals this text, so a failed read counts as failure.
                    if (GetValueFullDNSRegistrationEnabled(objNetworkAdapterConfigInstance["MacAddress"].ToString()) == booDNSregistrationValues.ToString())
                    {
                        sResult = sResult + "Success set RegDNS to " + booDNSregistrationValues.ToString() + " on NIC " + objNetworkAdapterConfigInstance["MacAddress"] + sCRLF;
                    }
                    else
                    {
                        // Failure lines start with an extra line break, which separates them from
                        // earlier lines in the report.
                        sResult = sResult + sCRLF + "Fail was not able to  set RegDNS to " + booDNSregistrationValues.ToString() + " on NIC " + objNetworkAdapterConfigInstance["MacAddress"] + sCRLF;
                    }
                }
            }

            // When the RAS MAC is present, the report is only the warning blurb.
            if (sResult.Length == 0 && !sMAC.Contains(sRASasynchMAC))
            {
                sResult = "Fail could not set Reg DNS to " + booDNSregistrationValues.ToString();
            }

            sResultSetDNSregistration = sResult + sWarningBlurb;

        }
    }


}
