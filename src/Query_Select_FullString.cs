/*
 * Configures a Windows server's network adapters from command-line switches: DNS servers and
 * suffixes, NetBIOS, IPv6 and other bindings, binding order, DNS registration and NIC teaming.
 * Main reads adapter data once from a NICs object and checks that a public adapter and the binding
 * tool exist. It then walks the arguments twice: the first pass collects only /notouch:on and
 * /dom:, so the second pass knows the domain wherever it appears. Switches run in argument order
 * through WMI, runCmd or netsh, each step logged by WriteToLog, and the NoTouch registration rules
 * run last.
 */
using System;
using System.Diagnostics; 
using System.Management;
using System.Text.RegularExpressions;
using System.IO;
using System.Reflection;///- added v 1.12 04-29-2013
using System.Threading;///- required to sleep during the team build


namespace ConsoleApplication1
{
    /// <summary>
    /// All members are static and share no fields; Main is the entry point and every other method
    /// is a helper that gets its inputs as parameters and returns a string or bool for Main to log
    /// and print.
    /// </summary>
    class Query_Select_FullString
    {
        /** ICE NICS Final Code **
         * Will set DNS value on public nic
         * Will turn off NetBios on all other NICs
         * Will turn off Microsoft Client on /mc:off switch
         * 
         * ==================================
         *  2-26-2013 - added Microsoft client off switch for non-public NICs
         *  1-14-2012 - added FilePrintSharing off switch for non-public NICs
         * /s:{dc};{domain};{suffix-list}
         *    suffix-list accepts comma delimited list
         * /bo:set
         *    sets the binding order from the list in desired order e.g. "Public,LocalNet,Backup,Heartbeat"
         * Note: may have issues with names with spaces so far tested all one-word names 2/2013
         * * ** ** ** **
         * GENERIC FILE OUTPUTS TO:
         * {current-executable-name}.txt
        *******/

        public static void Main(string[] args)
        {
            // Built once before any switch runs and never rebuilt, so adapter names and MACs read
            // later reflect the state at start-up even after teaming renames an adapter; Main logs
            // the matching sResult* field right after each Set* call.
            NICs NICsOnServer = new NICs();
            string[] sCommandLineArgs = System.Environment.GetCommandLineArgs();//note: sCommandLineArgs[0] = executable string and [1+] = parameters
            // The log is the program path with .txt added, e.g. tool.exe logs to tool.exe.txt;
            // WriteToLog opens it in append mode on every call, so runs accumulate in one file.
            string sLogFileName = sCommandLineArgs[0] + ".txt";
            // Make a cmd line arg indicating pause on quit
            bool bPauseOnQuit = true;
            // bPauseOnQuit starts true and only /debug:on clears it, which enables the NIC dump at
            // the end; bSuppressReadLine starts true, so the final ReadLine runs only when
            // /debug:on sees an attached debugger and no later /srl:on sets it back.
            bool bSuppressReadLine = true;

            // Shared scratch text: each switch block overwrites it before reading it, and the DNS
            // registration blocks reuse it to carry the teaming warning rather than tool output.
            string sCmdReturnData;//instantiate container to store cmd line based output

            char[] delimiterChars = { ',' };
            string[] aSplitNonPublicNICnames = NICsOnServer.sNonPublicNICnames.Split(delimiterChars);//to be used to disable NetBios, turn off Microsoft Client etc
            // Split on commas only; an empty name list splits into one empty entry, so the loops
            // in /mc:off and /fp:off still run once with an empty quoted name.
            string[] aSplitNonPublicNonLocalNetNICnames = NICsOnServer.sNonPublicNonLocalNetNICnames.Split(delimiterChars);//to be used to disable NetBios, turn off Microsoft Client etc, will skip LocalNet, which ICE depends on 
            // DetermineDNSsuffixList returns this exact text on bad input and /s: compares against
            // it, so it must never be a possible suffix list.
            string CONST_FAILURE_INDICATOR = "CANNOT-CONTINUE";
            // Lower-case because it is matched against the lower-cased public name list; a public
            // name containing it adds the teaming warning to the DNS registration steps.
            const string CONST_PUBLIC_TEAM_NEW_NAME = "publicnetteam";
            // When /dom: equals this value (ignoring case), /s: uses this value alone as the
            // suffix list instead of deriving one.
            const string CONST_ARG_VALUE_TO_FORCE_LOCAL_INTENSIVE_DOMAIN = "globaldomain.example";
            // The start marker is printed before any work; the failure exits and the normal end
            // print the end marker, so the text between them can be cut out as the run's data.
            const string CONST_ARG_NAME_RBA_DATA_START = "RBA START DATA:";
            const string CONST_ARG_NAME_RBA_DATA_END = "RBA END DATA:";
            // The status block is printed before any check runs, so it reads Success even when
            // later steps fail; failures show only as FAIL lines inside the data block.
            const string OUT_SUCCESS = "Success";
            

            string CONST_WARNING_TEAMING = "NOTE: There appears to be a teamed NIC.  ";
            string sOSFriendlyName="no-value";            
            string sMicrosoftToolFullPath = "c:\\rs-pkgs\\ice\\nvspbind64.exe";
            string sServerManufacturer = "no-value";/// - added v 1.12 04-29-2013
            System.Reflection.AssemblyName vAssyInfo = System.Reflection.Assembly.GetExecutingAssembly().GetName();/// - added v1.12 04-29-2013
            string sAssemblyVersion = vAssyInfo.Version.ToString();/// - added v1.12 04-29-2013
            // Without /dom:, bIntensiveDomain stays true, so /notouch:on alone takes the branch
            // that turns DNS registration off on every adapter.
            bool bNoTouch = false;
            bool bIntensiveDomain = true;
            string sDomain = "";
            //display something in log
            string sCRLF = "\r\n";


            // Status first, then the start of the data section; everything printed afterwards
            // lands inside the data markers.
            Console.WriteLine("RBA START STATUS:" + sCRLF + sCRLF + OUT_SUCCESS + sCRLF + sCRLF + "RBA END STATUS:");

            Console.WriteLine(sCRLF + sCRLF + CONST_ARG_NAME_RBA_DATA_START + sCRLF + sCRLF);

            WriteToLog(sLogFileName, "********************************************");
            WriteToLog(sLogFileName, "Executable " + sCommandLineArgs[0] + " was started");         

            // The first Caption from Win32_OperatingSystem; a caption containing 2012 selects the
            // other tool build, and any other caption keeps the default path.
            sOSFriendlyName = GetOSFriendlyName();
            if (sOSFriendlyName.Contains("2012")){
                sMicrosoftToolFullPath = "c:\\rs-pkgs\\ice\\nvspbind2012.exe";
            }
            WriteToLog(sLogFileName, "OS Caption: " + sOSFriendlyName + " found");
            WriteToLog(sLogFileName, "Microsoft utility set to " + sMicrosoftToolFullPath);

            // Read once here; only /teamhp:on tests it.
            sServerManufacturer = GetServerManufacturer();/// - added v 1.12 04-29-2013            
            WriteToLog(sLogFileName, "Server Manufacturer: " + sServerManufacturer);
            Console.WriteLine("Server Manufacturer: " + sServerManufacturer);/// - added v 1.12 04-29-2013

            // These checks run before the arguments are read, so even the usage text needs a
            // public adapter and the tool; exit code 99 means no primary public adapter was found.
            if (NICsOnServer.sPrimaryPublicNICname.Length == 0)
            {
                WriteToLog(sLogFileName, "Cannot continue, could not find any public NICs, exiting");
                Console.WriteLine("Cannot continue, could not find any public NICs, exiting");
                Console.WriteLine(CONST_ARG_NAME_RBA_DATA_END);
                Environment.Exit(99);
            }
            // Exit code 77 means the chosen binding tool is missing; the message carries the OS
            // caption because the path depends on it.
            if (!System.IO.File.Exists(sMicrosoftToolFullPath))
            {
                //need this error message so nagios can catch what really went wrong (in case there's a second partial failure I guess)
                WriteToLog(sLogFileName, "Cannot continue, could not find " + sMicrosoftToolFullPath + " exiting, OS: " + sOSFriendlyName);
                Console.WriteLine("Cannot continue, could not find " + sMicrosoftToolFullPath + " exiting OS: " + sOSFriendlyName);
                Console.WriteLine(CONST_ARG_NAME_RBA_DATA_END);
                Environment.Exit(77);
            }
            

            // No arguments: print usage and exit 0 without printing the end marker.
            if (args.Length == 0)
            {
                Console.WriteLine(" /d Used to update DNS Servers e.g. /d:203.0.113.5;203.0.113.6");
                Console.WriteLine(" /debug:on Display of NIC object values+keep CMD window open until enter is pressed");
                Console.WriteLine(" /n:off Used to turn off NetBios on non-public NICs");  
                Console.WriteLine(" /s:dc;domain;suffix-list Used to set DNS Suffix values e.g. /d:dfw1;intensive.int;replace,intensive.int,dfw.intensive.int,sat.intensive.int,iad.intensive.int,ord.intensive.int,lon.intensive.int,hkg.intensive.int ");
                Console.WriteLine(" /6:off Used to turn off IPv6 on ALL NICs"); 
                Console.WriteLine(" /mc:off Used to turn off Microsoft Client on non-public NICs");
                Console.WriteLine(" /fp:off Used to turn off FilePrintSharing on non-public NICs");
                Console.WriteLine(" /bo:set Used to set binding order public/publicnetteam,localnet,backup,heartbeat");
                Console.WriteLine(" /bo:show Used to show current binding order");  
                Console.WriteLine(" /rd:on Used to set primary public or ex-net nics to Register in DNS");
                Console.WriteLine(" /rd:off Used to set *ALL* nics to *NOT* Register in DNS");  
                Console.WriteLine(" /team:on Used to create a team with bacscli.exe, note: find-macs-and-team.vbs uses baspscfg, which Dell is moving away from.");
                Console.WriteLine(" /rd:on Used to set primary public or ex-net nics to Register in DNS");
                Console.WriteLine(" /notouch:on register DNS determined by domain!=intensive ->On");
                Console.WriteLine(" /dom:{name} used in conjunction with /notouch:on");
                Console.WriteLine(" ** " + sAssemblyVersion + " 6/2013 - added ADC NoTouch compatibility **");
                
                System.Environment.Exit(0);
            }


            // First pass reads only /notouch:on and /dom:, so the domain is known before the
            // second pass reaches /s:, whatever the argument order. Matching is Contains on the
            // lower-cased argument, so a switch is found anywhere inside it.
            int iPass = 0;
            while(iPass<args.Length)
            {
                string s = args[iPass];
                s = s.ToLower();
                if (s.Contains("/notouch:on"))
                    bNoTouch = true;
                if (s.Contains("/dom:"))
                {
                    // The value is lower-cased with its prefix removed, e.g. /DOM:Corp.Example
                    // gives corp.example; if /dom: is given twice the last one wins.
                    sDomain = s.Replace("/dom:", "");
                    WriteToLog(sLogFileName, "Domain " + sDomain + " found in parameter string");
                    // Any domain holding the substring "intensive" sets the flag true and any
                    // other domain sets it false; the flag is used by /s: only through sDomain and
                    // by the NoTouch blocks after the loop.
                    if (sDomain.Contains("intensive"))
                        bIntensiveDomain = true;
                    else
                        bIntensiveDomain = false;
                }
                ++iPass;
            }//while(iPass<args.Length)

            WriteToLog(sLogFileName,"bNoTouch = "+ bNoTouch);
            WriteToLog(sLogFileName,"bIntensiveDomain = " + bIntensiveDomain);

            int iCommandLineArg;
            // Second pass: each test is a separate Contains, so one argument can trigger several
            // blocks and they run in argument order; values inside switches are lower-cased before
            // use.
            for (iCommandLineArg = 0; iCommandLineArg < args.Length; iCommandLineArg++)
            {
                string s = args[iCommandLineArg];
                s = s.ToLower();
                // /? prints usage and exits 0 at once, so switches earlier in the list have
                // already run and later ones never do.
                if (s.Contains("/?"))
                {
                    Console.WriteLine(" /d Used to update DNS Servers e.g. /d:203.0.113.5;203.0.113.6");
                    Console.WriteLine(" /debug:on Display of NIC object values+keep CMD window open until enter is pressed");
                    Console.WriteLine(" /n:off Used to turn off NetBios on non-public NICs");
                    Console.WriteLine(" /s:dc;domain;suffix-list Used to set DNS Suffix values e.g. /d:dfw1;intensive.int;replace,intensive.int,dfw.intensive.int,sat.intensive.int,iad.intensive.int,ord.intensive.int,lon.intensive.int,hkg.intensive.int ");
                    Console.WriteLine(" /6:off Used to turn off IPv6 on ALL NICs"); 
                    Console.WriteLine(" /mc:off Used to turn off Microsoft Client on non-public NICs");
                    Console.WriteLine(" /fp:off Used to turn off FilePrintSharing on non-public NICs");
                    Console.WriteLine(" /bo:set Used to set binding order public/publicnetteam,localnet,backup,heartbeat");
                    Console.WriteLine(" /bo:show Used to show current binding order");  
                    Console.WriteLine("  Used to set primary public or ex-net nics to Register in DNS");
                    Console.WriteLine(" /rd:off Used to set *ALL* nics to *NOT* Register in DNS");
                    Console.WriteLine(" /team:on Used to create a team with bacscli.exe, note: find-macs-and-team.vbs uses baspscfg, which Dell is moving away from.");
                    Console.WriteLine(" /notouch:on register DNS determined by domain!=intensive ->On");
                    Console.WriteLine(" /dom:{name} used in conjunction with /notouch:on");
                    Console.WriteLine(" ** " + sAssemblyVersion + " 6/2013 - added ADC NoTouch compatibility **");
                    System.Environment.Exit(0);
                }
                // Clears bPauseOnQuit so the NIC dump prints at the end; ReadLine is allowed only
                // under an attached debugger.
                if (s.Contains("/debug:on"))
                {
                    bPauseOnQuit = false;
                    bSuppressReadLine = true;
                    if (System.Diagnostics.Debugger.IsAttached)
                        bSuppressReadLine = false;
                    WriteToLog(sLogFileName, " /debug:on found, object values will display, window will remain open until [enter] pressed");
                }
                // Forces the window to close without ReadLine; it wins over /debug:on only when it
                // comes later in the argument list.
                if (s.Contains("/srl:on"))
                {
                    bSuppressReadLine = true;
                    WriteToLog(sLogFileName, " /srl:on found, suppress read line set, window will auto close");
                }
                // The value may use '*' for ';', e.g. /d:a*b becomes "a;b"; the same substitution
                // is repeated for the check, the log and the call.
                if (s.Contains("/d:"))//DNS
                {
                    // DNSserversProvided rejects a value made only of ';', which also guarantees
                    // FormatDNSservers a non-';' character to stop at.
                    if (DNSserversProvided(s.Replace("/d:", "").Replace("*",";")))
                    {
                        WriteToLog(sLogFileName, " /d: found, initiating setting DNS to " + Query_Select_FullString.FormatDNSservers(s.Replace("/d:", "").Replace("*", ";")));
                        // Only the primary public adapter, found by its MAC, gets the servers;
                        // trailing ';' are trimmed first, e.g. "a;b;;" is sent as "a;b".
                        NICsOnServer.SetDNSservers(NICsOnServer.sPrimaryPublicNICmac, FormatDNSservers(s.Replace("/d:", "").Replace("*", ";")));
                        WriteToLog(sLogFileName, NICsOnServer.sResultSetDNSservers);
                        Console.WriteLine(NICsOnServer.sResultSetDNSservers);
                        WriteToLog(sLogFileName, " Completed process of attempting to set DNS to " + s.Replace("/d:", "").Replace("*", ";") + sCRLF);
                    }
                    else
                    {
                        WriteToLog(sLogFileName, " /d: found, but no DNS servers passed " + s.Replace("/d:", "").Replace("*", ";"));
                        Console.WriteLine(" /d: found, but no DNS servers passed " + s.Replace("/d:", "").Replace("*", ";"));
                    }
                }//DNS
                // Runs only when the non-public name list is non-empty, but the list passed is the
                // narrower one that leaves out LocalNet.
                if (s.Contains("/n:off") && (NICsOnServer.sNonPublicNICnames.Length > 0))
                {
                    WriteToLog(sLogFileName, " /n:off found, initiating turning off NetBios on " + NICsOnServer.sNonPublicNonLocalNetNICnames);
                    NICsOnServer.DisableNetBios(NICsOnServer.sNonPublicNonLocalNetNICnames);
                    WriteToLog(sLogFileName, NICsOnServer.sResultDisableNetBios);
                    Console.WriteLine(NICsOnServer.sResultDisableNetBios);
                    WriteToLog(sLogFileName, " Completed process of attempting to turn off NetBios on " + NICsOnServer.sNonPublicNonLocalNetNICnames + sCRLF);
                }

                // In the value '*' stands for ';' and '+' for ','; the domain from the first pass
                // decides whether the derived list or the fixed constant is used.
                if (s.Contains("/s:"))
                {
                    WriteToLog(sLogFileName, " /s: found, inititiating calculating DNS suffix list from data passed: " + s.Replace("/s:", ""));
                    string sDnsSuffixList = "";
                    // sDomain is already lower-case, so Contains plus equal length means equal to
                    // the constant; e.g. "x.globaldomain.example" fails the length test and takes
                    // the derived path.
                    if ((sDomain.ToLower().Contains(CONST_ARG_VALUE_TO_FORCE_LOCAL_INTENSIVE_DOMAIN)) && (sDomain.Length == CONST_ARG_VALUE_TO_FORCE_LOCAL_INTENSIVE_DOMAIN.Length))
                        sDnsSuffixList = CONST_ARG_VALUE_TO_FORCE_LOCAL_INTENSIVE_DOMAIN;
                    else
                    {
                        Console.WriteLine("About to execute DetermineDNSsuffixList with: " + s.Replace("/s:", "").Replace("*", ";").Replace("+", ","));
                        sDnsSuffixList = DetermineDNSsuffixList(s.Replace("/s:", "").Replace("*", ";").Replace("+", ","), CONST_FAILURE_INDICATOR);

                    }//else end
                    // Exact comparison with the failure text; on failure no suffix list is set and
                    // the run goes on with the next switch.
                    if (sDnsSuffixList == CONST_FAILURE_INDICATOR)
                    {
                        WriteToLog(sLogFileName, " /s: found, FAIL cannot continue DNS suffix list doesn't match format {dc};{domain};suffix-list");
                        Console.WriteLine("FAIL cannot continue DNS suffix list doesn't match format {dc};{domain};suffix-list");
                    }
                    else
                    {
                        WriteToLog(sLogFileName, " /s: found, inititiating setting DNS suffix list to " + sDnsSuffixList);
                        NICsOnServer.SetDNSsearchOrder(sDnsSuffixList);
                        Console.WriteLine(NICsOnServer.sResultSetDNSsearchOrder);
                        WriteToLog(sLogFileName, NICsOnServer.sResultSetDNSsearchOrder);
                        WriteToLog(sLogFileName, " Completed process of attempting to set DNS suffixes" + sCRLF);
                    };
                }//provided DNS suffix list

                // '*' targets every adapter; success needs the lower-cased output to hold both the
                // release-success text and "finished" and not the lock failure, so runCmd's "0" or
                // its missing-file FAIL text counts as failure.
                if (s.Contains("/6:off"))                
                {
                    WriteToLog(sLogFileName, " /6:off found, inititiating process to turn off IPv6 on all NICs");
                    sCmdReturnData = runCmd(sMicrosoftToolFullPath, ("/d * ms_tcpip6"));
                    WriteToLog(sLogFileName, " Output from C:\\rs-pkgs\\ice\\nvspbind64.exe /d * ms_tcpip6"+ sCRLF + sCmdReturnData);
                    if ((!sCmdReturnData.ToLower().Contains("unable to acquire write lock")) && (sCmdReturnData.ToLower().Contains("cleaning up...releasing write lock...success")) && (sCmdReturnData.ToLower().Contains("finished")))
                    {
                        Console.WriteLine("SUCCESS ipv6 was turn off on all NICs");
                        WriteToLog(sLogFileName, "SUCCESS ipv6 was turn off on all NICs");
                    }
                    else
                    {
                        Console.WriteLine("FAIL ipv6 was NOT turned off on all NICs");
                        WriteToLog(sLogFileName, "FAIL ipv6 was NOT turned off on all NICs");
                    }//else end
                    WriteToLog(sLogFileName, " Completed process of attempting to turn off IPv6 on all NICs");
                }//IPv6

                //- to try to set MicrosoftClient off of non-public NICs
                if (s.Contains("/mc:off"))
                {
                    // Each non-public, non-LocalNet name gets its own tool run for the ms_msclient
                    // component; outputs are joined for one log entry.
                    WriteToLog(sLogFileName, " /mc:off found, inititiating process to turn off MicrosoftClient on non-public NICs: " + NICsOnServer.sNonPublicNonLocalNetNICnames);
                    sCmdReturnData = "";
                    bool bAllNICsDone = true;
                    for (int i = 0; i < aSplitNonPublicNonLocalNetNICnames.Length; i++)
                    {
                        // Each NIC's output must show success on its own, so a NIC that reports
                        // success cannot hide a failure on another. Quotes around the name let
                        // names with spaces reach the tool as one argument.
                        string sNICoutput = runCmd(sMicrosoftToolFullPath, ("/d \"" + aSplitNonPublicNonLocalNetNICnames[i] + "\" ms_msclient"));
                        bAllNICsDone = bAllNICsDone && (!sNICoutput.ToLower().Contains("unable to acquire write lock")) && (sNICoutput.ToLower().Contains("cleaning up...releasing write lock...success")) && (sNICoutput.ToLower().Contains("finished"));
                        sCmdReturnData = sCmdReturnData + sCRLF + sNICoutput;
                    }//for int i...non public nic numbers
                    WriteToLog(sLogFileName, " Output from C:\\rs-pkgs\\ice\\nvspbind64.exe /d  \\" + NICsOnServer.sNonPublicNonLocalNetNICnames + "\\ ms_msclient :" + sCRLF + sCmdReturnData);
                    // bAllNICsDone is true only when every per-NIC output passed its own check; a
                    // single failing NIC turns the whole step into FAIL.
                    if (bAllNICsDone && (!sCmdReturnData.ToLower().Contains("unable to acquire write lock")) && (sCmdReturnData.ToLower().Contains("cleaning up...releasing write lock...success")) && (sCmdReturnData.ToLower().Contains("finished")))
                    {
                        Console.WriteLine( sCRLF + "SUCCESS MicrosoftClient was turned off on non-public NICs:" + NICsOnServer.sNonPublicNonLocalNetNICnames);
                        WriteToLog(sLogFileName, "SUCCESS MicrosoftClient was turned off on non-public NICs:" + NICsOnServer.sNonPublicNonLocalNetNICnames);
                    }
                    else
                    {
                        Console.WriteLine(sCRLF + "FAIL MicrosoftClient was NOT turned off on non-public NICs:");
                        WriteToLog(sLogFileName, "FAIL MicrosoftClient was NOT turned off on non-public NICs:");                       
                    }//else end
                    WriteToLog(sLogFileName, " Completed process of attempting to turn off MicrosoftClient on all non-public NICs.");
                }

                /// - added block v 1.16 08-01-2013
                //-to try to set FilePrintSharing off of non-public NICs
                if (s.Contains("/fp:off"))
                {
                    // Same per-NIC pattern as /mc:off but for the ms_server component; a single
                    // failing NIC makes the step report FAIL.
                    WriteToLog(sLogFileName, " /fp:off found, inititiating process to turn off FilePrintShareon non-public NICs: " + NICsOnServer.sNonPublicNonLocalNetNICnames);
                    sCmdReturnData = "";
                    bool bAllNICsDone = true;
                    for (int i = 0; i < aSplitNonPublicNonLocalNetNICnames.Length; i++)
                    {
                        string sNICoutput = runCmd(sMicrosoftToolFullPath, ("/d \"" + aSplitNonPublicNonLocalNetNICnames[i] + "\" ms_server"));
                        // Each NIC must pass alone, so success text from one NIC cannot mask a
                        // failure on another.
                        bAllNICsDone = bAllNICsDone && (!sNICoutput.ToLower().Contains("unable to acquire write lock")) && (sNICoutput.ToLower().Contains("cleaning up...releasing write lock...success")) && (sNICoutput.ToLower().Contains("finished"));
                        sCmdReturnData = sCmdReturnData + sCRLF + sNICoutput;
                    }//for int i...non public nic numbers
                    WriteToLog(sLogFileName, " Output from C:\\rs-pkgs\\ice\\nvspbind64.exe /d  \\" + NICsOnServer.sNonPublicNonLocalNetNICnames + "\\ ms_server :" + sCRLF + sCmdReturnData);
                    if (bAllNICsDone && (!sCmdReturnData.ToLower().Contains("unable to acquire write lock")) && (sCmdReturnData.ToLower().Contains("cleaning up...releasing write lock...success")) && (sCmdReturnData.ToLower().Contains("finished")))
                    {
                        Console.WriteLine(sCRLF + "SUCCESS FilePrintShare was turned off on non-public NICs:" + NICsOnServer.sNonPublicNonLocalNetNICnames);
                        WriteToLog(sLogFileName, "SUCCESS FilePrintShare was turned off on non-public NICs:" + NICsOnServer.sNonPublicNonLocalNetNICnames);
                    }
                    else
                    {
                        Console.WriteLine(sCRLF + "FAIL FilePrintShare was NOT turned off on non-public NICs:");
                        WriteToLog(sLogFileName, "FAIL FilePrintShare was NOT turned off on non-public NICs:");
                    }//else end
                    WriteToLog(sLogFileName, " Completed process of attempting to turn off FilePrintShare on all non-public NICs.");
                }

                if (s.Contains("/bo:set"))//
                {
                    // The list comes from NICsOnServer, not from the argument; anything after
                    // /bo:set in the argument is ignored.
                    WriteToLog(sLogFileName, " /bo:set found, inititiating process to set binding order to : " + NICsOnServer.sBindingListInDesiredOrder);
                    //Requirement Bullet item #5 /bo:set=param-list param-list in order desired e.g. "Public,LocalNet,Backup,Heartbeat" ;  We will execute this: cmd /c c:\rs-pkgs\ice\nvspbind64.exe /+ "XXX" *
                    sCmdReturnData = "";
                    bool bOverallSuccess = true;
                    string[] aBindingList = NICsOnServer.sBindingListInDesiredOrder.Split(delimiterChars);
                    // Walks the list last to first and pushes each name up n+2 times, so each
                    // later-processed name ends above the earlier ones and the first name finishes
                    // on top. E.g. Public,LocalNet,Backup,Heartbeat makes 4×6=24 tool runs and
                    // leaves that order.
                    for (int y = (aBindingList.Length-1); y > -1; y--)
                    {
                        for (int i = 0; i < (aBindingList.Length + 2); i++)///do this enough times it's going to the absolute top, which is not default
                        {
                            WriteToLog(sLogFileName, "About to run cmd:C:\\rs-pkgs\\ice\\nvspbind64.exe /+ \\ " + aBindingList[y] + "\" *");
                            sCmdReturnData = runCmd(sMicrosoftToolFullPath, (" /+ \"" + aBindingList[y] + "\" *"));                            
                            // This check looks for the acquiring-lock success text, unlike the
                            // release-lock text used elsewhere; one failed run marks the whole
                            // order failed but the loop keeps going.
                            if ((!sCmdReturnData.ToLower().Contains("unable to acquire write lock")) && (sCmdReturnData.ToLower().Contains("acquiring write lock...success")) && (sCmdReturnData.ToLower().Contains("finished")))
                            {                                
                                WriteToLog(sLogFileName, "SUCCESS " + aBindingList[y] + " was moved successfully");
                            }
                            else
                            {                                
                                Console.WriteLine("FAIL " + aBindingList[y] + " was NOT moved successfully");
                                WriteToLog(sLogFileName, "FAIL " + aBindingList[y] + " was NOT moved successfully");
                                bOverallSuccess = false;
                            }//else end
                        }//for
                    }//for
                    if (bOverallSuccess)
                    {
                        Console.WriteLine("SUCCESS Binding Order was set as requested");
                        WriteToLog(sLogFileName, "SUCCESS Binding Order was set as requested");
                    }
                    else
                    {
                        Console.WriteLine("FAIL Binding Order was NOT set as requested");
                        WriteToLog(sLogFileName, "FAIL Binding Order was NOT set as requested");
                    }
                }

                if (s.Contains("/bo:show"))                
                { 
                    sCmdReturnData = "";
                    // The /o view lists the adapters bound to ms_tcpip in their current order.
                    String sMicrosoftUtilityParameters = " /o ms_tcpip "; 
                    String sSearchString = "ed:";///this ensures we skip the "Enable/Disable:" line
                    String sNicBinding = "";
                    String sBindOut = "";
                    sBindOut = runCmd(sMicrosoftToolFullPath, sMicrosoftUtilityParameters);
                    // Split on '\r' only, so every line after the first keeps a leading '\n';
                    // matching lines contain ':', so data[1] always exists and holds the text
                    // between the first and second colon.
                    string[] lines = sBindOut.Split(new Char[] { '\r' });///use /o switch for view of all valid NICs
                    for (int i = 0; i < lines.Length; i++)
                    {
                        if (lines[i].ToLower().Contains(sSearchString))
                        {
                            string[] data = lines[i].Split(new Char[] {':'});
                            // Only values longer than three characters are kept, which drops empty
                            // or near-empty fields after the colon.
                            if (data[1].Length > sSearchString.Length)
                            {
                                sNicBinding = sNicBinding + sCRLF + data[1];
                            }//if
                        }//if
                    }//for

                    WriteToLog(sLogFileName, "Current NIC Binding Order is: " + sCRLF + sNicBinding);
                    // WriteToScreen prefixes the timestamp, so the console shows the same list as
                    // the log.
                    WriteToScreen("Current NIC Binding Order is: " + sCRLF + sNicBinding);
                }//

                // Turns registration on for the primary public MAC, then off for all non-public
                // MACs, in that order; each call's report is logged before the next call replaces
                // it.
                if (s.Contains("/rd:on"))//
                {
                    sCmdReturnData = "";
                    WriteToLog(sLogFileName, " /rd:on found, initiating setting public nics to register DNS");
                    // The warning text is passed into both calls so their reports can carry it
                    // when a public name holds the team name.
                    if (NICsOnServer.sPublicNICnames.ToLower().Contains(CONST_PUBLIC_TEAM_NEW_NAME))
                        sCmdReturnData = CONST_WARNING_TEAMING + " This may result in one false failure.";
                    NICsOnServer.SetDNSregistration(NICsOnServer.sPrimaryPublicNICmac, true, sCmdReturnData);
                    WriteToLog(sLogFileName, NICsOnServer.sResultSetDNSregistration);
                    Console.WriteLine(sCRLF+NICsOnServer.sResultSetDNSregistration);
                    WriteToLog(sLogFileName, " Completed process of attempting to set public nics to register DNS" + sCRLF);
                    NICsOnServer.SetDNSregistration(NICsOnServer.sNonPublicNICmacs, false, sCmdReturnData);
                    WriteToLog(sLogFileName, NICsOnServer.sResultSetDNSregistration);
                    Console.WriteLine(sCRLF + NICsOnServer.sResultSetDNSregistration);
                    WriteToLog(sLogFileName, " Completed process of attempting to set non-public nics to *NOT* register DNS" + sCRLF);
                }
                // Same two calls as /rd:on but both with false, so no adapter registers in DNS.
                if (s.Contains("/rd:off"))//
                {
                    sCmdReturnData = "";
                    WriteToLog(sLogFileName, " /rd:off found, initiating setting public nics to *NOT* register DNS");
                    if (NICsOnServer.sPublicNICnames.ToLower().Contains(CONST_PUBLIC_TEAM_NEW_NAME))
                        sCmdReturnData = CONST_WARNING_TEAMING + " This may result in one false failure.";
                    NICsOnServer.SetDNSregistration(NICsOnServer.sPrimaryPublicNICmac, false, sCmdReturnData);
                    WriteToLog(sLogFileName, NICsOnServer.sResultSetDNSregistration);
                    Console.WriteLine(sCRLF + NICsOnServer.sResultSetDNSregistration);
                    WriteToLog(sLogFileName, " Completed process of attempting to set public nics to *NOT* register DNS" + sCRLF);
                    NICsOnServer.SetDNSregistration(NICsOnServer.sNonPublicNICmacs, false, sCmdReturnData);
                    WriteToLog(sLogFileName, NICsOnServer.sResultSetDNSregistration);
                    Console.WriteLine(sCRLF + NICsOnServer.sResultSetDNSregistration);
                    WriteToLog(sLogFileName, " Completed process of attempting to set non-public nics to *NOT* register DNS" + sCRLF);
                }


                // Teaming path driven by a model file; every failed precondition ends the whole
                // run with exit code 0, so later arguments are not processed.
                if (s.Contains("/teamhp:on"))
                {
                    bool bServerIsHP = false;/// - added v 1.12 04-29-2013, v 1.15
                    // The manufacturer string is lower-cased and tested for a substring, so any
                    // manufacturer text containing those letters passes.
                    if (sServerManufacturer.ToLower().Contains("hp"))
                    {///note: sServerManufacturer added v 1.12 04-29-2013, v 1.15
                        bServerIsHP = true;
                        WriteToLog(sLogFileName, "bServerIsHP set to: " + bServerIsHP);
                    }

                    bool bExecuteHPteamBuild = false;/// - added v 1.12 04-29-2013, v 1.15
                    string sHPnicListCommand = "C:\\Program Files\\HP\\NCU\\cqniccmd.exe";
                    string sTeamCreationOutput = "";
                    string sNICnameAfterTeam = "";
                    string sTeamBuilt_Description = "HP-VirtualTeam-Built-By-ADC";
                    string sSubstituteNICname = "PublicNetTeam";
                    string sTeamBuiltIndicator = "following teams were created:";
                    bool bTeamBuildMODELexists = false;
                    string sTeamHPFile = "c:\\rs-pkgs\\ice\\teamHP.model";
                    // Exactly two public MACs are required; an empty list splits into one empty
                    // entry and fails that test.
                    string[] splitPublicNICmacs = NICsOnServer.sPublicNICmacs.Split(delimiterChars);//to be used to help build teamHP.config
                    string sTeamBuildVariableContents = "";

                    // The model is read only when it exists, because GetFileContents throws on a
                    // missing file.
                    if (System.IO.File.Exists(sTeamHPFile))
                    {
                        bTeamBuildMODELexists = true;
                        sTeamBuildVariableContents = GetFileContents(sTeamHPFile);
                        WriteToLog(sLogFileName, "Contents of MODEL BUILD:");
                        WriteToLog(sLogFileName, sTeamBuildVariableContents);
                    }//file exist

                    if (System.IO.File.Exists(sHPnicListCommand))
                    {
                        bExecuteHPteamBuild = true;
                        WriteToLog(sLogFileName, "Found file: " + sHPnicListCommand );
                    }

                    // All four conditions must hold; otherwise the else branch reports each one
                    // that failed, not just the first.
                    if ((bServerIsHP) && (splitPublicNICmacs.Length == 2) && (bExecuteHPteamBuild) && (bTeamBuildMODELexists))
                    {//setup for team run...

                        // MAC format conversion, e.g. "aa:bb:cc:dd:ee:ff" becomes
                        // "AA-BB-CC-DD-EE-FF".
                        string sPublicHPmac1 = splitPublicNICmacs[0].ToLower().Replace(":", "-").ToUpper();
                        string sPublicHPmac2 = splitPublicNICmacs[1].ToLower().Replace(":", "-").ToUpper();
                        Console.WriteLine("sPublicHPmac1: " + sPublicHPmac1 + sCRLF + "sPublicHPmac2: " + sPublicHPmac2);
                        // Fills the model's {mac1}, {mac2} and {team-description} placeholders;
                        // any other placeholder is written unchanged.
                        sTeamBuildVariableContents = sTeamBuildVariableContents.Replace("{mac1}", sPublicHPmac1).Replace("{mac2}", sPublicHPmac2);                        
                        sTeamBuildVariableContents = sTeamBuildVariableContents.Replace("{team-description}",sTeamBuilt_Description); 
                        WriteToLog(sLogFileName, "Contents of *modified* MODEL BUILD (MAC,TeamDescription Updated):");
                        WriteToLog(sLogFileName, sTeamBuildVariableContents);
                    }
                    else
                    {//error handling
                        if (!bServerIsHP)//if-not-found
                        {

                            Console.WriteLine("FAIL. Cannot continue, server is not HP, manufacturer:" + sServerManufacturer);
                            WriteToLog(sLogFileName, "FAIL. Cannot continue, server is not HP, manufacturer:" + sServerManufacturer);
                        }

                        if (splitPublicNICmacs.Length != 2)//if-not-found
                        {
                            Console.WriteLine(@"Fail Cannot Team.  Need two NICs (enabled) and named Public* (e.g. PublicA,PublicB). Found:" + splitPublicNICmacs.Length + " Public NIC MACs, must have 2. ");
                            WriteToLog(sLogFileName, @"Fail Cannot Team.  Need two NICs (enabled) and named Public* (e.g. PublicA,PublicB). Found:" + splitPublicNICmacs.Length + " Public NIC MACs, must have 2. ");
                        }//if-not-found

                        if (!bExecuteHPteamBuild)//if-not-found
                        {
                            Console.WriteLine("FAIL. Cannot continue, could not find file:" + sHPnicListCommand);
                            WriteToLog(sLogFileName, "FAIL. Cannot continue, could not find file:" + sHPnicListCommand);
                        }
                        if (!bTeamBuildMODELexists)//if-not-found
                        {
                            Console.WriteLine("FAIL. Cannot continue, could not find file:" + sTeamHPFile);
                            WriteToLog(sLogFileName, "FAIL. Cannot continue, could not find file:" + sTeamHPFile);
                        }
                        Console.WriteLine(CONST_ARG_NAME_RBA_DATA_END);
                        if (System.Diagnostics.Debugger.IsAttached)
                            Console.ReadLine();
                        // Exit code is 0 even on failure; only the FAIL lines report the outcome.
                        Environment.Exit(0);

                    }//error handling else end

                    //write file and attempt to create team
                    if (WriteToFile("c:\\rs-pkgs\\ice\\teamHP.config", sTeamBuildVariableContents))
                    {
                        // Waits 5000 ms after the config is written; the primary public adapter is
                        // then switched to DHCP, while its static values stay in NICsOnServer for
                        // reapplying later.
                        Thread.Sleep(5000);
                        WriteToLog(sLogFileName, "About to set NIC: " + NICsOnServer.sPrimaryPublicNICname + " to DHCP.");
                        // setNICdhcp returns its report instead of printing it, so the log holds
                        // whether a matching adapter was found.
                        WriteToLog(sLogFileName,setNICdhcp(NICsOnServer.sPrimaryPublicNICmac));
                        Console.WriteLine("Set NIC: " + NICsOnServer.sPrimaryPublicNICname + " to DHCP. About to build team.");
                        WriteToLog(sLogFileName, "Set NIC: " + NICsOnServer.sPrimaryPublicNICname + " to DHCP. About to build team.");
                        string sArgsHP = " /c c:\\rs-pkgs\\ice\\teamHP.config";
                        // Runs the team tool with /c and the config path; only its standard output
                        // is captured for the indicator check.
                        sTeamCreationOutput = runCmd(sHPnicListCommand, sArgsHP);
                        WriteToLog(sLogFileName, "Output from " + sHPnicListCommand + sArgsHP +":");
                        WriteToLog(sLogFileName, sTeamCreationOutput);

                        // The indicator is lower-case and the output is lower-cased, so the match
                        // ignores letter case.
                        if (!sTeamCreationOutput.ToLower().Contains(sTeamBuiltIndicator))
                        {
                            Console.WriteLine("FAIL teaming process ran but did not complete");
                            WriteToLog(sLogFileName, "FAIL teaming process ran but did not complete");
                            // Team not created: the saved static IP, mask and gateway are put back
                            // on the primary public adapter through netsh before exiting.
                            sNICnameAfterTeam = "Ran cmd " + setNICipNetSh(NICsOnServer.sPrimaryPublicNICname,
                                NICsOnServer.sPrimaryPublicNICip,
                                NICsOnServer.sPrimaryPublicNICnetmask,
                                NICsOnServer.sPrimaryPublicNICgateway);
                            Console.WriteLine(sNICnameAfterTeam);
                            Console.WriteLine(CONST_ARG_NAME_RBA_DATA_END);
                            if (System.Diagnostics.Debugger.IsAttached)
                                Console.ReadLine();
                            Environment.Exit(0);
                        }
                    }//If WriteToFile("c:\\rs-pkgs
                    else
                    {
                        Console.WriteLine("Fail could not write config to c:\\rs-pkgs\\ice\\teamHP.config. Team could not be created.");
                        WriteToLog(sLogFileName, "Fail could not write config to c:\\rs-pkgs\\ice\\teamHP.config. Team could not be created.");
                        Console.WriteLine(CONST_ARG_NAME_RBA_DATA_END);
                        Environment.Exit(0);
                    }

                    // Reached only when the indicator was found, since every failure path above
                    // exits.
                    WriteToLog(sLogFileName, "SUCCESS !!! Team built.");
                    Console.WriteLine("SUCCESS !!! Team built.");

                    // Connects to the local cimv2 namespace to find the new team adapter by its
                    // configuration description.
                    ConnectionOptions myConnOptions = new ConnectionOptions();
                    ManagementScope myManagementScope = new ManagementScope("\\\\localhost\\root\\cimv2", myConnOptions);
                    myManagementScope.Connect();
                    ObjectQuery myObjectQuery = new ObjectQuery("Select * from Win32_NetworkAdapterConfiguration");
                    ManagementObjectSearcher myManagementObjectSearcher = new ManagementObjectSearcher(myManagementScope, myObjectQuery);
                    ManagementObjectCollection myManagementObjectCollection = myManagementObjectSearcher.Get();
                    foreach (ManagementObject myManagementObject in myManagementObjectCollection)
                    {
                        // Only configurations whose description contains "virtual" in any letter
                        // case are looked up further.
                        if (myManagementObject["Description"].ToString().ToLower().Contains("virtual"))
                        {                                
                            // The configuration's MAC is put into the WQL text to fetch the
                            // matching adapter, which carries the connection name.
                            SelectQuery mySelectQuery = new SelectQuery("Select * from Win32_NetworkAdapter Where (MacAddress='" + myManagementObject["MacAddress"] + "')");
                            ManagementObjectSearcher myManagementObjectSearcher2 = new ManagementObjectSearcher(myManagementScope, mySelectQuery);
                            ManagementObjectCollection myManagementObjects2 = myManagementObjectSearcher2.Get();
                            WriteToLog(sLogFileName, "Iterating through all NICs to find Virtual Team NIC's Name");
                            foreach (ManagementObject myManagementObject2 in myManagementObjects2)
                            {
                                try
                                {
                                    sTeamCreationOutput = "NIC: " + myManagementObject2["NetConnectionID"] + " has *virtual* in its description. " + sCRLF + "Description: " + myManagementObject["Description"] + sCRLF + "MAC: " + myManagementObject["MacAddress"];
                                    Console.WriteLine(sTeamCreationOutput);
                                    WriteToLog(sLogFileName, sTeamCreationOutput);

                                    // Contains on the joined public name list, so an adapter whose
                                    // name is part of any public name is skipped, e.g. "Public"
                                    // matches inside "PublicA".
                                    if (NICsOnServer.sPublicNICnames.ToLower().Contains(myManagementObject2["NetConnectionID"].ToString().ToLower()))
                                    {
                                        //do nothing right now, if we need to we can set teamed nic value here, b/c it's already correct.
                                    }
                                    else
                                    {

                                        // Rename first so the netsh address call can target the
                                        // fixed new name; DNS is then set by the virtual adapter's
                                        // MAC with the primary public servers.
                                        sNICnameAfterTeam = myManagementObject2["NetConnectionID"].ToString();
                                        Console.WriteLine("Found  the virtual teamed nic. Name=\"" + sNICnameAfterTeam + "\"");
                                        WriteToLog(sLogFileName, "Found  the virtual teamed nic. Name=\"" + sNICnameAfterTeam + "\"");
                                        sNICnameAfterTeam = "Ran cmd " + setNICtoNewNameNetSh(sNICnameAfterTeam, sSubstituteNICname);
                                        Console.WriteLine(sNICnameAfterTeam);
                                        WriteToLog(sLogFileName, sNICnameAfterTeam);

                                        sNICnameAfterTeam = "Ran cmd " + setNICipNetSh(sSubstituteNICname,
                                            NICsOnServer.sPrimaryPublicNICip,
                                            NICsOnServer.sPrimaryPublicNICnetmask,
                                            NICsOnServer.sPrimaryPublicNICgateway);
                                        Console.WriteLine(sNICnameAfterTeam);
                                        WriteToLog(sLogFileName, sNICnameAfterTeam);
                                        NICsOnServer.SetDNSservers(myManagementObject["MacAddress"].ToString(), NICsOnServer.sPrimaryPublicNICdns);
                                        // break leaves only the inner foreach; the outer loop
                                        // keeps scanning the other configurations.
                                        break;
                                    }//else
                                }
                                catch (Exception e)
                                {
                                    // Errors for one adapter are printed and the scan continues
                                    // with the next.
                                    Console.WriteLine("{0} Exception caught.", e);
                                }

                            }//internal for loop
                        }//if "Virtual must be contained in Description:

                    }//for loop
                    // Waits for Enter only when a debugger is attached.
                    if (System.Diagnostics.Debugger.IsAttached)
                        Console.ReadLine();//if-debugger-attached

                }//if(s.Contains("/teamhp:on"))

                if (s.Contains("/team:on"))
                {
                    if (System.Diagnostics.Debugger.IsAttached)
                    {
                        // Reads a fixed model path only when a debugger is attached, so normal
                        // runs skip it.
                        Console.WriteLine("Contents of model= " + GetFileContents("C:\\all_ice_code\\ice\\dotNetICE\\ServerSideScripts\\ICENICS\\ICENICS\\bin\\Debug\\team.model"));
                    }
                    WriteToLog(sLogFileName, " /team:on found, initiating checking for required files / NICs to attempt team process");
                    
                    // Fails when any enabled public adapter's caption lacks the required vendor
                    // text; the result text is reused as the error message.
                    string sPreBuildCheckResult = checkPublicNICs(NICsOnServer.sPublicNICmacs);
                    bool bPreBuildCheckPassed = true;
                    bool bTeamEXEexists = false;
                    
                    string sTeamingEXE = @"c:\rs-pkgs\ice\bacscli.exe";
                    sTeamingEXE = @"c:\drv\net\bacscli\bacscli.exe";
                    // Only this last assignment takes effect, so it is the path both tested and
                    // run.
                    sTeamingEXE = @"c:\progra~1\broadcom\BACS\BACScli.exe";
                    
                    bool bTeamBuildMODELexists = false;
                    string sTeamBuildModel = "c:\\rs-pkgs\\ice\\team.model";
                    string[] splitPublicNICmacs = NICsOnServer.sPublicNICmacs.Split(delimiterChars);//to be used to help build team.model
                    string sTeamBuildVariableContents = "";
                    string sTeamCreationOutput = "";
                    

                    // Only the text "FAIL" decides; an empty result, as when no enabled adapter
                    // matched, counts as passed.
                    if (!sPreBuildCheckResult.ToUpper().Contains("FAIL"))
                        bPreBuildCheckPassed = true;
                    else
                        bPreBuildCheckPassed = false;

                    if (System.IO.File.Exists(sTeamingEXE))
                    {
                        bTeamEXEexists = true;
                    }

                    if (System.IO.File.Exists(sTeamBuildModel))
                    {
                        bTeamBuildMODELexists = true;
                    }//file exist


                    // All four conditions must hold; otherwise the else branch reports each failed
                    // one and the loop goes on with later arguments.
                    if ((bPreBuildCheckPassed) && (splitPublicNICmacs.Length == 2) && (bTeamEXEexists) && (bTeamBuildMODELexists))
                    {//setup for team run...

                        // MAC format conversion, e.g. "AA:BB:CC:DD:EE:FF" becomes "aabbccddeeff".
                        string sPublicDEmac1 = splitPublicNICmacs[0].ToLower().Replace(":", "");
                        string sPublicDEmac2 = splitPublicNICmacs[1].ToLower().Replace(":", "");
                        WriteToLog(sLogFileName, "Found two public NIC MACs " + sPublicDEmac1 + "," + sPublicDEmac2);
                        WriteToLog(sLogFileName, "Found " + sTeamingEXE);
                        WriteToLog(sLogFileName, "Ready to build team with parameters macs: " + sPublicDEmac1 + " " + sPublicDEmac2 + " \n\r ip: " + NICsOnServer.sPrimaryPublicNICip + " \n\r nm: " + NICsOnServer.sPrimaryPublicNICnetmask + " \n\r gw: " + NICsOnServer.sPrimaryPublicNICgateway + "  \n\rdns: " + NICsOnServer.sPrimaryPublicNICdns);
                        Console.WriteLine("Pre-build checks complete! (NICs,MACs,bacscli.exe) \n\r About to build team with parameters macs: " + sPublicDEmac1 + " " + sPublicDEmac2 + " \n\r ip: " + NICsOnServer.sPrimaryPublicNICip + " \n\r nm: " + NICsOnServer.sPrimaryPublicNICnetmask + " \n\r gw: " + NICsOnServer.sPrimaryPublicNICgateway + "  \n\rdns: " + NICsOnServer.sPrimaryPublicNICdns);
                        sTeamBuildVariableContents = GetFileContents(sTeamBuildModel);
                        // Everything from the first "dns:" (any case) to the end of the model
                        // becomes the key, so the DNS line must be last; line breaks are then
                        // stripped, which still matches when only a trailing break follows.
                        string sSearchKey = sTeamBuildVariableContents.Substring(sTeamBuildVariableContents.ToLower().IndexOf("dns:"), sTeamBuildVariableContents.Length - sTeamBuildVariableContents.ToLower().IndexOf("dns:"));
                        sSearchKey = sSearchKey.Replace("\n", "").Replace("\r", "");
                        WriteToLog(sLogFileName, "Contents of MODEL BUILD:");
                        WriteToLog(sLogFileName, sTeamBuildVariableContents);
                        WriteToLog(sLogFileName, "Contents of DNS Line: " + sSearchKey);
                                                
                        // The primary public DNS list is comma-separated; each entry gets its own
                        // copy of the DNS line.
                        string[] sTeamDNSservers = NICsOnServer.sPrimaryPublicNICdns.Split(delimiterChars);
                        string sTeamDNSandLines = "";
                        foreach (string sDNSvalue in sTeamDNSservers)
                        {
                            // E.g. servers "a,b" and key "dns: {dns}" give "dns: a\n\rdns: b\n\r".
                            sTeamDNSandLines = sTeamDNSandLines + sSearchKey.Replace("{dns}", sDNSvalue) + "\n\r";
                        }//foreach string value
                        // Fills the MAC and address placeholders; the key found above still
                        // contains {dns} and is replaced next.
                        sTeamBuildVariableContents = sTeamBuildVariableContents.Replace("{mac1}", sPublicDEmac1).Replace("{mac2}", sPublicDEmac2).Replace("{ip}", NICsOnServer.sPrimaryPublicNICip).Replace("{mask}", NICsOnServer.sPrimaryPublicNICnetmask).Replace("{gw}", NICsOnServer.sPrimaryPublicNICgateway);
                        sTeamBuildVariableContents = sTeamBuildVariableContents.Replace(sSearchKey, sTeamDNSandLines);//this puts in a "{dns}" line for every DNS server there is


                        //write file...
                        if (WriteToFile("c:\\rs-pkgs\\ice\\team.config", sTeamBuildVariableContents))
                        {
                            Console.WriteLine("Wrote config to c:\\rs-pkgs\\ice\\team.config");
                            WriteToLog(sLogFileName, "Build File Created contents:\n\r");
                            WriteToLog(sLogFileName, sTeamBuildVariableContents);
                            WriteToLog(sLogFileName, "About to set NIC: " + NICsOnServer.sPrimaryPublicNICname + " to DHCP prior to teaming.");
                            WriteToLog(sLogFileName, setNICdhcp(NICsOnServer.sPrimaryPublicNICmac));
                            Console.WriteLine("Set NIC: " + NICsOnServer.sPrimaryPublicNICname + " to DHCP. About to build team.");
                            // The address is switched to DHCP before the restore runs, and the
                            // config supplies the team's static address.
                            string sArgsBacsCli = " -t team \"restore c:\\rs-pkgs\\ice\\team.config\"";
                            sTeamCreationOutput = runCmd(sTeamingEXE, sArgsBacsCli);
                            WriteToLog(sLogFileName, "Output from " + sTeamingEXE + sArgsBacsCli + ":");
                            WriteToLog(sLogFileName, sTeamCreationOutput);

                            sArgsBacsCli = " \"list -b teamview\"";
                            // Success is judged from this list output, not from the restore
                            // output.
                            sTeamCreationOutput = runCmd(sTeamingEXE, sArgsBacsCli);
                            WriteToLog(sLogFileName, "Ran " + sTeamingEXE + " " + sArgsBacsCli);
                            WriteToLog(sLogFileName, "Output start: " + sTeamCreationOutput);
                            WriteToLog(sLogFileName, "Output end.");

                            // Only this exact phrase, compared in upper case, counts as failure;
                            // any other list output is reported as success.
                            if (sTeamCreationOutput.ToUpper().Contains("NO TEAM IS CONFIGURED"))
                            {
                                Console.WriteLine
                                    ("FAIL.  Team not built.  Please wait for ICE to complete and turn TOE back on and then create Team manually.");
                                // Puts the saved static IP, mask and gateway back on the primary
                                // public adapter; sSearchKey is reused to hold netsh output.
                                sSearchKey = setNICipNetSh(NICsOnServer.sPrimaryPublicNICname,//reset the static IP info on the primary public NIC
                                    NICsOnServer.sPrimaryPublicNICip,
                                    NICsOnServer.sPrimaryPublicNICnetmask,
                                    NICsOnServer.sPrimaryPublicNICgateway);
                                Console.WriteLine(sSearchKey);
                                WriteToLog(sLogFileName, "Output from resetting public NIC: \n\r" + sSearchKey);
                            }
                            else
                            {
                                Console.WriteLine("SUCCESS!!! Team was succesfully built.");
                                WriteToLog(sLogFileName, "SUCCESS! Confirmed team built via " + sTeamingEXE + " list -b teamview");
                            }

                        }
                        else
                        {

                            Console.WriteLine("Fail could not write config to " + System.Environment.CurrentDirectory + "\\team.config");
                            Console.WriteLine("Team could not be created.");
                            WriteToLog(sLogFileName, "Fail could not write config to " + System.Environment.CurrentDirectory + "\\team.config");
                            WriteToLog(sLogFileName, "Team could not be created.");
                        }//else end
                    }
                    else
                    {//error handling
                        if (!bTeamEXEexists)//if-not-found
                        {

                            Console.WriteLine("FAIL. Cannot continue, could not find file:" + sTeamingEXE);
                            WriteToLog(sLogFileName, "FAIL. Cannot continue, could not find file:" + sTeamingEXE);
                        }//bTeamEXEexists=false
                        if (!bTeamBuildMODELexists)//if-not-found
                        {
                            Console.WriteLine("FAIL. Cannot continue, could not find file:" + sTeamBuildModel);
                            WriteToLog(sLogFileName, "FAIL. Cannot continue, could not find file:" + sTeamBuildModel);
                        }//bTeamBuildMODELexists=false
                        if (splitPublicNICmacs.Length != 2)
                        {
                            Console.WriteLine(@"Fail Cannot Team.  Need two NICs (enabled) and named Public* (e.g. PublicA,PublicB). Found:" + splitPublicNICmacs.Length + " Public NIC MACs, must have 2. ");
                            WriteToLog(sLogFileName, @"Fail Cannot Team.  Need two NICs (enabled) and named Public* (e.g. PublicA,PublicB). Found:" + splitPublicNICmacs.Length + " Public NIC MACs, must have 2. ");
                        }//bPublicNICmacCount2complete = false
                        if (!bPreBuildCheckPassed)//if-not-found
                        {
                            // The message comes from checkPublicNICs, which already names the
                            // failing MAC and caption.
                            Console.WriteLine(sPreBuildCheckResult);//no need for message, message contains complete failure details and is provided by a method
                            WriteToLog(sLogFileName, sPreBuildCheckResult);

                        }//bPreBuildCheckPassed=false

                    }//error handling else end



                }

            }//for(iCommandLineArg=0;iCommandLineArg<args.Length;iCommandLineArg++)

            // Runs after every switch, so its registration settings are applied last and override
            // any /rd:on or /rd:off given earlier.
            if ((bNoTouch) && (!bIntensiveDomain))//emulate /rd:on for non-intensive datacenters
            {
                sCmdReturnData = "";
                WriteToLog(sLogFileName, " bNoTouch=True and nonIntensive domain found, initiating setting public nics to register DNS");
                if (NICsOnServer.sPublicNICnames.ToLower().Contains(CONST_PUBLIC_TEAM_NEW_NAME))
                    sCmdReturnData = CONST_WARNING_TEAMING + " This may result in one false failure.";
                NICsOnServer.SetDNSregistration(NICsOnServer.sPrimaryPublicNICmac, true, sCmdReturnData);
                WriteToLog(sLogFileName, NICsOnServer.sResultSetDNSregistration);
                Console.WriteLine(sCRLF + NICsOnServer.sResultSetDNSregistration);
                WriteToLog(sLogFileName, " Completed process of attempting to set public nics to register DNS" + sCRLF);

                NICsOnServer.SetDNSregistration(NICsOnServer.sNonPublicNICmacs, false, sCmdReturnData);
                WriteToLog(sLogFileName, NICsOnServer.sResultSetDNSregistration);
                Console.WriteLine(sCRLF + NICsOnServer.sResultSetDNSregistration);
                WriteToLog(sLogFileName, " Completed process of attempting to set non-public nics to *NOT* register DNS" + sCRLF);
            }//if(!bIntensiveDomain) - NoTouch... 

            // With no /dom: bIntensiveDomain is still true, so this branch applies; both calls
            // pass false.
            if ((bNoTouch) && (bIntensiveDomain))//emulate /rd:off for intensive datacenters
            {
                sCmdReturnData = "";
                WriteToLog(sLogFileName, " bNoTouch=True and Intensive domain, initiating setting public nics to *NOT* register DNS");
                if (NICsOnServer.sPublicNICnames.ToLower().Contains(CONST_PUBLIC_TEAM_NEW_NAME))
                    sCmdReturnData = CONST_WARNING_TEAMING + " This may result in one false failure.";
                NICsOnServer.SetDNSregistration(NICsOnServer.sPrimaryPublicNICmac, false, sCmdReturnData);
                WriteToLog(sLogFileName, NICsOnServer.sResultSetDNSregistration);
                Console.WriteLine(sCRLF + NICsOnServer.sResultSetDNSregistration);
                WriteToLog(sLogFileName, " Completed process of attempting to set public nics to *NOT* register DNS" + sCRLF);
                NICsOnServer.SetDNSregistration(NICsOnServer.sNonPublicNICmacs, false, sCmdReturnData);
                WriteToLog(sLogFileName, NICsOnServer.sResultSetDNSregistration);
                Console.WriteLine(sCRLF + NICsOnServer.sResultSetDNSregistration);
                WriteToLog(sLogFileName, " Completed process of attempting to set non-public nics to *NOT* register DNS" + sCRLF);

            }//if(boNoTouch && bIntensiveDomain) - NoTouch...


            // Prints only when /debug:on cleared bPauseOnQuit.
            if (!bPauseOnQuit)//debug output of NIC object values
            {
                Console.WriteLine("NICsOnServer.sPublicNICnames {0}", NICsOnServer.sPublicNICnames);
                Console.WriteLine("NICsOnServer.sPublicNICmacs{0}", NICsOnServer.sPublicNICmacs);
                Console.WriteLine("NICsOnServer.iPublicNICcount {0}", NICsOnServer.iPublicNICcount);
                Console.WriteLine("NICsOnServer.sNonPublicNICnames {0}", NICsOnServer.sNonPublicNICnames);
                Console.WriteLine("NICsOnServer.sNonPublicNonLocalNetNICnames {0}", NICsOnServer.sNonPublicNonLocalNetNICnames);
                Console.WriteLine("NICsOnServer.sNonPublicNICmacs {0}", NICsOnServer.sNonPublicNICmacs);
                Console.WriteLine("NICsOnServer.sPrimaryPublicNICname {0}", NICsOnServer.sPrimaryPublicNICname);
                Console.WriteLine("NICsOnServer.sPrimaryPublicNICip {0}", NICsOnServer.sPrimaryPublicNICip);
                Console.WriteLine("NICsOnServer.sPrimaryPublicNICnetmask {0}", NICsOnServer.sPrimaryPublicNICnetmask);
                Console.WriteLine("NICsOnServer.sPrimaryPublicNICgateway {0}", NICsOnServer.sPrimaryPublicNICgateway);
                Console.WriteLine("NICsOnServer.sPrimaryPublicNICdns {0}", NICsOnServer.sPrimaryPublicNICdns);
                Console.WriteLine("NICsOnServer.sBindingListInDesiredOrder  {0}", NICsOnServer.sBindingListInDesiredOrder);/*value set in constructor*/
            }//if (!bPauseOnQuit)

            // The empty branch is the suppressed case; ReadLine waits for Enter only when
            // suppression was lifted.
            if (bSuppressReadLine)
            {
            }
            else
            {
                Console.ReadLine();
            }

            // Normal end of the data section; the early exits print the same marker themselves.
            Console.WriteLine(sCRLF + sCRLF + CONST_ARG_NAME_RBA_DATA_END);
        }//function

        /** method used to extract domain components from passed domain component list string for /s:(dcValue);(sourceDomain);{ADCscope}
        **/        
        public static string DetermineDNSsuffixList(string sInputString, string sFailureIndicator)
        {
            // IsMatch looks for the pattern anywhere in the text, so passing proves at least two
            // ';' exist, which the three-element split below needs.
            Regex nameValid = new Regex("[a-zA-Z0-9-]*[;][a-zA-Z0-9-.]*[;][a-zA-Z0-9-,.]*");
            // Spaces are removed before the check, so "abc1; x.example; replace" is handled like
            // the spaced-free form.
            sInputString = sInputString.Replace(" ", "");

            // The first ';' at index 3 or later guarantees a datacenter part of at least three
            // characters for the Substring below.
            if (nameValid.IsMatch(sInputString) && sInputString.IndexOf(';') >= 3)
            {

            }
            else
            {

                return sFailureIndicator;
            }
            // Parts after the third are ignored, e.g. "a;b;c;d" uses only a, b and c.
            string[] aModeData = sInputString.Split(new char[] { ';' });

            string datacenter = aModeData[0];
            string sourceDomain = aModeData[1];
            string ADCscope = aModeData[2];

            // The check above leaves at least three characters of datacenter. For example,
            // "dfw1" gives "dfw.intensive.int".
            string mainZone = datacenter.Substring(0, 3) + ".intensive.int";

            //all intensive include  order: Main+this_domain+ADCscope (removes parent domain if it exists)
            //so first remove main dns zone for datacenter from this to achieve: this_domain+ADCscope
            ADCscope = ADCscope.Replace(mainZone, "");
            //next we need to reset "replace" / non-parent/sudomain zone supplemental parameter to full zone value

            ADCscope = ADCscope.Replace("replace", mainZone);//now it is manageable
            // Only one pass is made, so three commas in a row leave two behind. A comma left at
            // either end by a removed zone is trimmed.
            ADCscope = ADCscope.Replace(",,", ",").Trim(',');
            //now we should only have to add site and domain            
            if (sourceDomain.ToLower().Contains("intensive.int") ||
                sourceDomain.ToLower().Contains("workgroup.intensive.int") ||
                sourceDomain.ToLower().Contains("workgroup.managed.int")
                || (sourceDomain.ToLower().Contains("workgroup.managedcolo.int")))
            {
                //do nothing- Don't double up intensive.int
            }
            else
            {
                // Domains holding none of the listed texts go first, e.g.
                // "abc1;corp.example;replace" gives "corp.example,abc.intensive.int".
                ADCscope = sourceDomain + "," + ADCscope;
            }//if value has a pattern of workgroup$.managed$.int or .intensive.int

            return ADCscope;
        }//function determine intensiveScope


        /// <summary>
        /// E.g. ";;" gives false and "a;" gives true; only ';' is removed, so spaces count as
        /// content.
        /// </summary>
        public static bool DNSserversProvided(string sDNSservers)
        {
            bool bDNSserversSet = false;

            if (sDNSservers.Replace(";", "").Length == 0)
            {
                bDNSserversSet = false;
            }
            else
            {
                bDNSserversSet = true;
            }//if-DNS


            return bDNSserversSet;
        }//DNSservers

        public static string FormatDNSservers(string sDNSservers)
        {
            //remove trailing semi-colons
            string sTemp = sDNSservers;


            // Drops trailing ';' one at a time, e.g. "a;b;;" becomes "a;b"; it needs at least one
            // non-';' character, which DNSserversProvided ensures.
            while (sTemp.Substring(sTemp.Length - 1, 1) == ";")
            {
                sTemp = sTemp.Substring(0, sTemp.Length - 1);
            }

            return sTemp;
        }//formatDNSservers

        /// <summary>
        /// Runs an existing executable and returns its standard output; a missing file gives a FAIL
        /// text instead of a run.
        /// </summary>
        public static string runCmd(string sCmd1, string sArguments)
        {

            // Stays "0" when starting or reading throws, so callers testing for success text treat
            // that case as failure.
            string sRunCmdReturn1 = "0";//
            string sFailure1 = "FAIL COULD-NOT-FIND-EXE ";
            
            if (File.Exists(sCmd1))
            {
                Process p = new Process();
                p.StartInfo.UseShellExecute = false;
                p.StartInfo.RedirectStandardOutput = true;
                p.StartInfo.FileName = sCmd1;
                p.StartInfo.Arguments = sArguments;

                try
                {
                    p.Start();
                    // ReadToEnd blocks until the process closes its output; standard error is not
                    // redirected and goes to the console.
                    sRunCmdReturn1 = p.StandardOutput.ReadToEnd();
                }
                catch (Exception e)
                {
                    Console.WriteLine("{0} Exception caught.", e);
                }
            }
            else
            {
                // Callers check for success text, so this message makes their checks fail and the
                // run goes on.
                sRunCmdReturn1 = sFailure1 + sCmd1 + " will execute next cmd (if any).";
            }
            return sRunCmdReturn1;
        }//sCMD this is the first version that allows the application to execute any command

        /// <summary>
        /// No file check, so a command found by name such as netsh can run; any start error is
        /// thrown to the caller.
        /// </summary>
        public static string runCmdNoFileCheck(string sCmd1, string sArguments)
        {


            Process p = new Process();
            p.StartInfo.UseShellExecute = false;
            p.StartInfo.RedirectStandardOutput = true;
            p.StartInfo.FileName = sCmd1;
            p.StartInfo.Arguments = sArguments;


            p.Start();
            // The result starts with the command line itself, so the log shows what ran together
            // with its output.
            return "\n" + sCmd1 + " " + sArguments + "\n " + p.StandardOutput.ReadToEnd();

        }//sCMD so we can run netsh and keep most output
        
        /// <summary>
        /// Prints a timestamped line; errors are printed, not thrown.
        /// </summary>
        public static void WriteToScreen(string sInputText)
        {
            try
            {
                Console.WriteLine(DateTime.Now.ToString() + " - " + sInputText);
            }
            catch (Exception e)
            {
                Console.WriteLine("{0} Exception caught.", e);
            }
            return;
        }


        /// <summary>
        /// Opens, appends and closes the file on every call, so earlier lines are kept even if the
        /// run exits early; returns false when writing fails.
        /// </summary>
        public static bool WriteToLog(string sFileName, string sInputText)
        {
            try
            {
                StreamWriter oStreamWriter1 = new StreamWriter(sFileName, true);
                oStreamWriter1.WriteLine(DateTime.Now.ToString() + " - " + sInputText);
                oStreamWriter1.Close();
            }
            catch (Exception e)
            {
                Console.WriteLine("{0} Exception caught.", e);
                return false;
            }//trying to catch file name exceptions with periods in them- i.e. extra extension .txt.txt.txt.txt.txt etc...
            return true;
        }//WriteToLog

        /// <summary>
        /// Replaces the file: it is deleted first and then written in append mode, which leaves
        /// only the new text.
        /// </summary>
        public static bool WriteToFile(string sFileName, string sInputText)
        {
            try
            {
                try
                {
                    if (File.Exists(sFileName))
                        File.Delete(sFileName);
                }
                catch (Exception y)
                {
                    // A failed delete is logged and writing still goes ahead, appending to the old
                    // contents.
                    WriteToLog(Environment.GetCommandLineArgs()[0] + ".txt", y.ToString());
                }

                StreamWriter oStreamWriter1 = new StreamWriter(sFileName, true);
                oStreamWriter1.Write(sInputText);
                oStreamWriter1.Close();
            }
            catch (Exception e)
            {
                Console.WriteLine("{0} Exception caught.", e);
                return false;
            }
            return true;
        }//WriteFile

        /// <summary>
        /// Reads the whole file; a missing or locked file throws, so callers check File.Exists
        /// first.
        /// </summary>
        public static string GetFileContents(string FileNameAndPath)
        {
            string sFileContents;
            StreamReader sr1 = new StreamReader(FileNameAndPath);
            sFileContents = sr1.ReadToEnd();
            sr1.Close();
            return sFileContents;
        }//static string GetFileContents

        public static string setNICipNetSh(string sNICname, string sIP, string sMask, string sGW)
        {
            string sNetShParameters;
            // Builds e.g. interface ip set address name="PublicNetTeam" source=static addr=a mask=
            // m gateway= g for netsh.
            sNetShParameters = "interface ip set address name=\""
                                    + sNICname
                                    + "\" source=static addr=" + sIP
                                    + " mask= " + sMask
                                    + " gateway= " + sGW;
            Console.WriteLine("About to run: netsh " + sNetShParameters);
            return runCmdNoFileCheck("netsh", sNetShParameters);
        }//setNIC

        public static string setNICtoNewNameNetSh(string sNICnameOld, string sNICnameNew)
        {
            string sNetShParameters;
            // Renames a connection by its old name; both names are quoted, so names with spaces
            // stay one value.
            sNetShParameters = "interface set interface name=\"" + sNICnameOld + "\" newname=\"" + sNICnameNew + "\"";
            Console.WriteLine("About to run: netsh " + sNetShParameters);
            return runCmdNoFileCheck("netsh", sNetShParameters);
        }//setNIC

        /// <summary>
        /// Switches matching adapters to DHCP and returns a report line; sPublicMACs is searched as
        /// text, so any adapter whose MAC appears in it matches.
        /// </summary>
        public static string setNICdhcp(string sPublicMACs)
        {
            ManagementClass objMC =
                new ManagementClass("Win32_NetworkAdapterConfiguration");
            ManagementObjectCollection objMOC = objMC.GetInstances();
            string Result = "Cannot Continue could not find MAC";
            foreach (ManagementObject objMO in objMOC)
            {
                // Needs IP enabled, DHCP currently off, a MAC found in the list and a caption
                // without VIRTUAL; comparisons are upper-case.
                if ((((bool)objMO["IPEnabled"])
                && (objMO["DHCPEnabled"].ToString() == "False")
                && (sPublicMACs.ToUpper().Contains(objMO["MACAddress"].ToString().ToUpper())))
                && (!objMO["Caption"].ToString().ToUpper().Contains("VIRTUAL")))
                {
                    Result = "Found NIC w/MAC(" + objMO["MACAddress"].ToString() + ") ";
                    objMO.InvokeMethod("EnableDHCP", null, null);
                    //invoked twice: the first run can throw a hardware error on some servers
                    objMO.InvokeMethod("EnableDHCP", null, null);                    
                    Result = Result + "and set successfully to DHCP.";
                }//if

            }//for


            // Holds the last matched adapter's report, or the not-found text when none matched.
            return Result;
        }

        /// <summary>
        /// Checks that every enabled public adapter has the required vendor text in its caption; it
        /// returns at the first adapter that lacks it.
        /// </summary>
        public static string checkPublicNICs(string sPublicMACs)
        {
            try
            {
                ManagementClass objMC =
                    new ManagementClass("Win32_NetworkAdapterConfiguration");
                ManagementObjectCollection objMOC = objMC.GetInstances();
                string Result = "";
                foreach (ManagementObject objMO in objMOC)
                {
                    
                    if (((bool)objMO["IPEnabled"])
                        && (sPublicMACs.ToUpper().Contains(objMO["MACAddress"].ToString().ToUpper())))
                    {
                        // Passing adapters are appended to the result, so a full pass yields one
                        // entry per matched adapter.
                        if (objMO["Caption"].ToString().ToUpper().Contains("BROADCOM"))
                        {
                            Result = Result + " Found Broadcom NIC: " + objMO["MACAddress"].ToString().ToUpper()+" "+objMO["Caption"].ToString();
                        }
                        else
                        {
                            Result = "FAIL. Cannot Team. At least one public NIC is not BROADCOM error (511) MAC: " + objMO["MACAddress"].ToString().ToUpper() + " CAPTION: " + objMO["Caption"].ToString().ToUpper();
                            return Result;
                        }//else
                    }//if
                    
                }//for
                // Empty when no enabled adapter matched; the caller treats that as passed because
                // it holds no FAIL.
                return Result;
            }
            catch (Exception e)
            {
                Console.WriteLine("Exception occurred " + e);

                // Any WMI error becomes a FAIL text, so the caller's pre-build check fails.
                return "FAIL checkPublicNICs ABENDed";

            }//try-catch
        }//checkPublicNICs

        /// <summary>
        /// Returns the first operating system Caption, or an empty string when the query returns
        /// nothing.
        /// </summary>
        public static string GetOSFriendlyName()
        {
            string result = "";
            ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT Caption FROM Win32_OperatingSystem");

            foreach (ManagementObject os in searcher.Get())
            {
                result = os["Caption"].ToString();
                break;
            }
            return result;
        }//GetOSFriendlyName

        /// <summary>
        /// Returns the first Manufacturer from Win32_ComputerSystem, or an empty string when the
        /// query returns nothing.
        /// </summary>
        public static string GetServerManufacturer()/// - added v 1.12 04-29-2013
        {
            string result = "";
            ManagementObjectSearcher searcher = new ManagementObjectSearcher("Select * from Win32_ComputerSystem");

            foreach (ManagementObject os in searcher.Get())
            {
                result = os["Manufacturer"].ToString();
                break;
            }
            return result;
        }//GetServerManufacturer


    }
}
