using Xunit;

namespace ICENICS.Tests
{
    // One test a switch, each through stubs/run on a fresh copy of the sample server
    // (stubs/server/wmi.txt): PublicA static, PublicB DHCP, LocalNet, BackupNet, Heartbeat.
    public class JobTests
    {
        /// <summary>
        /// MACs of sample adapters. StandInServer.Wmi uses them to pick the
        /// Win32_NetworkAdapterConfiguration block whose MACAddress line matches exactly.
        /// </summary>
        const string PublicA = "00:10:18:AA:00:01", LocalNet = "00:1B:21:BB:00:03",
            BackupNet = "00:1B:21:BB:00:04", Heartbeat = "00:1B:21:BB:00:05";
        /// <summary>
        /// An interface key prefix with its last digit and closing brace left off; the tests append
        /// a digit plus "}" (for example "4}") to address one adapter's NetBT key.
        /// </summary>
        const string NetBT = @"SYSTEM\CurrentControlSet\Services\NetBT\Parameters\Interfaces\Tcpip_{3F1C7A01-5B2E-4C8D-9E10-00000000000";
        /// <summary>
        /// The key whose SearchList value holds the DNS suffix search order.
        /// </summary>
        const string Tcpip = @"SYSTEM\CurrentControlSet\Services\Tcpip\Parameters";

        [Fact]
        public void Start_UsageAndItsTwoChecks()
        {
            using (var server = new StandInServer())
            {
                // With no switches the tool prints its usage, framed by the RBA data markers, and
                // exits 0.
                string output = server.Run();
                Assert.Equal(0, server.ExitCode);
                Assert.Contains("RBA START DATA:", output);
                Assert.Contains("/bo:show Used to show current binding order", output);

                output = server.Run("/?");
                Assert.Equal(0, server.ExitCode);
                Assert.Contains("/dom:{name} used in conjunction with /notouch:on", output);

                // On Unix the backslashes are ordinary file-name characters, so this deletes a
                // single file named c:\rs-pkgs\ice\nvspbind64.exe inside the server folder;
                // without it the run stops with exit code 77.
                System.IO.File.Delete(System.IO.Path.Combine(server.Folder, @"c:\rs-pkgs\ice\nvspbind64.exe"));
                output = server.Run("/debug:on");
                Assert.Equal(77, server.ExitCode);
                Assert.Contains(@"could not find c:\rs-pkgs\ice\nvspbind64.exe", output);

                // Replace also hits the prefixes of "NetConnectionID=PublicA" and "=PublicB",
                // which become FrontA and FrontB. No connection name then begins with Public, so
                // the run exits 99 but still prints the closing data marker.
                server.EditWmi("NetConnectionID=Public", "NetConnectionID=Front");
                output = server.Run("/debug:on");
                Assert.Equal(99, server.ExitCode);
                Assert.Contains("could not find any public NICs", output);
                Assert.Contains("RBA END DATA:", output);
            }
        }

        [Fact]
        public void Debug_ShowsWhatDiscoveryFound()
        {
            using (var server = new StandInServer())
            {
                string output = server.Run("/debug:on");
                // The debug dump shows discovered names in lower case. PublicA is the primary
                // public NIC, and its address and DNS servers come from its configuration block.
                Assert.Contains("sPublicNICnames publica,publicb", output);
                Assert.Contains("sPrimaryPublicNICname publica", output);
                Assert.Contains("sPrimaryPublicNICip 203.0.113.10", output);
                Assert.Contains("sPrimaryPublicNICdns 198.51.100.1,198.51.100.2", output);
                // The two spaces are part of the expected text. PublicB is absent, so only the
                // primary public NIC heads the binding list.
                Assert.Contains("sBindingListInDesiredOrder  publica,localnet,backupnet,heartbeat", output);
            }
        }

        [Fact]
        public void DnsServers_SetOnPrimaryPublic_OrNonePassed()
        {
            using (var server = new StandInServer())
            {
                // Servers are separated by ';', including a trailing one. The stub WMI store
                // writes the resulting string array back as {a,b}.
                string output = server.Run("/d:198.51.100.7;198.51.100.8;");
                Assert.Contains("SUCCESS DNS Servers were updated as requested.", output);
                Assert.Equal("{198.51.100.7,198.51.100.8}", server.Wmi(PublicA, "DNSServerSearchOrder"));

                // An empty /d: value is reported, not applied.
                output = server.Run("/d:");
                Assert.Contains("no DNS servers passed", output);
            }
        }

        [Fact]
        public void NetBiosOff_OnNonPublicNonLocalNetOnly()
        {
            using (var server = new StandInServer())
            {
                // Only the two keys ending in 4} and 5} get netbiosoptions 2. The keys ending in
                // 1} and 3} are not written at all, so they read null rather than another value.
                string output = server.Run("/n:off");
                Assert.Contains("SUCCESS NetBios was disabled on requested NIC: backupnet", output);
                Assert.Equal("2", server.Registry(NetBT + "4}", "netbiosoptions"));
                Assert.Equal("2", server.Registry(NetBT + "5}", "netbiosoptions"));
                Assert.Null(server.Registry(NetBT + "3}", "netbiosoptions"));
                Assert.Null(server.Registry(NetBT + "1}", "netbiosoptions"));
            }
        }

        [Fact]
        public void SuffixList_LandsInSearchList_BadShapeFails_GlobalDomainForced()
        {
            using (var server = new StandInServer())
            {
                // Only the resulting SearchList is checked: the second field, example.com, comes
                // first, followed by the two intensive.int suffixes.
                string output = server.Run("/s:dfw1*example.com*replace+dfw.intensive.int+intensive.int");
                Assert.Contains("SUCCESS DNS Search Order was updated as requested.", output);
                Assert.Equal("example.com,dfw.intensive.int,intensive.int", server.Registry(Tcpip, "SearchList"));

                // A lone data-centre field lacks the {dc};{domain};suffix-list shape, so the job
                // fails.
                output = server.Run("/s:dfw1");
                Assert.Contains("FAIL cannot continue DNS suffix list doesn't match format {dc};{domain};suffix-list", output);

                // With /dom:globaldomain.example the search list becomes just that domain, and the
                // given suffix list is dropped.
                output = server.Run("/s:dfw1;example.com;replace", "/dom:globaldomain.example");
                Assert.Contains("SUCCESS", output);
                Assert.Equal("globaldomain.example", server.Registry(Tcpip, "SearchList"));
            }
        }

        [Fact]
        public void RegisterDns_OnForPrimaryPublicOnly_OffForNone()
        {
            using (var server = new StandInServer())
            {
                // Off then on, so the checked values come from the tool and not from the sample
                // file. After /rd:on only the primary public NIC registers.
                server.Run("/rd:off");
                server.Run("/rd:on");
                Assert.Equal("True", server.Wmi(PublicA, "FullDNSRegistrationEnabled"));
                Assert.Equal("False", server.Wmi(LocalNet, "FullDNSRegistrationEnabled"));
                Assert.Equal("False", server.Wmi(Heartbeat, "FullDNSRegistrationEnabled"));

                // A second /rd:off names the primary public NIC's MAC in its success line, prints
                // no failure, and leaves every checked adapter at False.
                string output = server.Run("/rd:off");
                Assert.Contains("Success set RegDNS to False on NIC " + PublicA, output);
                Assert.DoesNotContain("Fail", output);
                Assert.Equal("False", server.Wmi(PublicA, "FullDNSRegistrationEnabled"));
                Assert.Equal("False", server.Wmi(BackupNet, "FullDNSRegistrationEnabled"));
            }
        }

        [Fact]
        public void NoTouch_DomainDecidesRegistration()
        {
            using (var server = new StandInServer())
            {
                // Under /notouch:on, a domain other than Intensive.int leaves registration on only
                // for the primary public NIC.
                server.Run("/notouch:on", "/dom:other.example");
                Assert.Equal("True", server.Wmi(PublicA, "FullDNSRegistrationEnabled"));
                Assert.Equal("False", server.Wmi(LocalNet, "FullDNSRegistrationEnabled"));

                // The switches come in the other order and the domain is in mixed case, yet the
                // domain still turns registration off on the primary public NIC.
                server.Run("/dom:Intensive.int", "/notouch:on");
                Assert.Equal("False", server.Wmi(PublicA, "FullDNSRegistrationEnabled"));
            }
        }

        [Fact]
        public void IPv6MicrosoftClientFilePrint_ComponentsOffOnTheNamedAdapters()
        {
            using (var server = new StandInServer())
            {
                // All three switches in one run. nvspbind.disabled gets one "component adapter"
                // line per component switched off.
                string output = server.Run("/6:off", "/mc:off", "/fp:off");
                Assert.Contains("SUCCESS ipv6 was turn off on all NICs", output);
                Assert.Contains("SUCCESS MicrosoftClient was turned off on non-public NICs:backupnet,heartbeat", output);
                Assert.Contains("SUCCESS FilePrintShare was turned off on non-public NICs:backupnet,heartbeat", output);
                string disabled = server.File("nvspbind.disabled");
                Assert.Contains("ms_tcpip6 PublicA", disabled);
                Assert.Contains("ms_tcpip6 Heartbeat", disabled);
                Assert.Contains("ms_msclient BackupNet", disabled);
                Assert.Contains("ms_server Heartbeat", disabled);
                // LocalNet keeps its client and PublicA keeps file sharing: the client and
                // file-sharing jobs reach only backupnet and heartbeat, but IPv6 goes off
                // everywhere.
                Assert.DoesNotContain("ms_msclient LocalNet", disabled);
                Assert.DoesNotContain("ms_server PublicA", disabled);

                // After these renames every NIC but LocalNet counts as public, so the client job
                // has no NIC to act on and reports FAIL with an empty list.
                server.EditWmi("NetConnectionID=BackupNet", "NetConnectionID=PublicC");
                server.EditWmi("NetConnectionID=Heartbeat", "NetConnectionID=PublicD");
                output = server.Run("/mc:off");
                Assert.Contains("FAIL MicrosoftClient was NOT turned off on non-public NICs:", output);
            }
        }

        [Fact]
        public void BindingOrder_SetThenShown()
        {
            using (var server = new StandInServer())
            {
                Assert.Contains("SUCCESS Binding Order was set as requested", server.Run("/bo:set"));
                string output = server.Run("/bo:show").ToLower();
                // The output is lower-cased, and the pattern accepts either line ending between
                // the four names.
                Assert.Matches(@"binding order is: \r?\n\s*publica\r?\n\s*localnet\r?\n\s*backupnet\r?\n\s*heartbeat", output);
            }
        }

        // A team adapter, a "LocalNet2" and the RAS async adapter added to the sample server.
        [Fact]
        public void Discovery_TeamLeadsPublicList_LocalNet2NotLocal_RasSkippedWithoutFailure()
        {
            using (var server = new StandInServer())
            {
                // This first run lays out the folder that the edit and the append below work on.
                server.Run();
                server.EditWmi("NetConnectionID=Heartbeat", "NetConnectionID=LocalNet2");
                // It appends a team configuration with DHCPEnabled=True and its adapter
                // "PublicNetTeam", plus a RAS adapter whose Win32_NetworkAdapter block has no
                // NetConnectionID.
                System.IO.File.AppendAllText(System.IO.Path.Combine(server.Folder, "wmi.txt"),
                    "\n[Win32_NetworkAdapterConfiguration]\nMACAddress=00:10:18:AA:00:09\nDescription=BASP Virtual Adapter\nDHCPEnabled=True\n"
                    + "\n[Win32_NetworkAdapter]\nMACAddress=00:10:18:AA:00:09\nNetConnectionID=PublicNetTeam\n"
                    + "\n[Win32_NetworkAdapterConfiguration]\nMACAddress=20:41:53:59:4E:FF\nDescription=RAS Async Adapter\n"
                    + "\n[Win32_NetworkAdapter]\nMACAddress=20:41:53:59:4E:FF\n");

                string output = server.Run("/debug:on");
                // The team becomes the only public name and leads the binding list.
                Assert.Contains("sPublicNICnames PublicNetTeam", output);
                Assert.Contains("sBindingListInDesiredOrder  publicnetteam,", output);
                // The trailing "\n" pins the end of the list, so LocalNet2, renamed from
                // Heartbeat, is the last non-public non-LocalNet NIC and LocalNet itself is not
                // listed.
                Assert.Contains("sNonPublicNonLocalNetNICnames backupnet,localnet2\n", output);

                // With the team present, /rd:on prints a note and turns registration on for
                // LocalNet. The NIC without a connection name gives no failure line.
                output = server.Run("/rd:on");
                Assert.Contains("NOTE: There appears to be a teamed NIC.", output);
                Assert.DoesNotContain("Fail could not set Reg DNS", output);
                Assert.Equal("True", server.Wmi(LocalNet, "FullDNSRegistrationEnabled"));
            }
        }
    }
}
