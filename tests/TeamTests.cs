/*
 * Runs the two teaming switches against fresh sample HP servers. The checks cover the config file
 * the tool writes, the netsh lines it prints, and the WMI state it leaves. Edits between runs then
 * force each failure branch: a non-HP manufacturer, a config path that cannot be written, a
 * non-Broadcom public NIC, and a broken team model or missing team CLI result.
 */
using System.IO;
using Xunit;

namespace ICENICS.Tests
{
    // The teaming jobs through stubs/run on a fresh copy of the sample HP server, whose public
    // adapters PublicA (static) and PublicB are Broadcom.
    public class TeamTests
    {
        /// <summary>
        /// TeamNic is the virtual team adapter's configuration; its MAC differs from PublicA only
        /// in the first byte.
        /// </summary>
        const string PublicA = "00:10:18:AA:00:01", TeamNic = "02:10:18:AA:00:01";

        [Fact]
        public void TeamHP_BuildsTeam_RenamesAndReaddressesTheVirtualNic()
        {
            using (var server = new StandInServer())
            {
                string output = server.Run("/teamhp:on");
                // On Unix this backslashed path is a single file name inside the server folder.
                string config = server.File(@"c:\rs-pkgs\ice\teamHP.config");
                // The HP config names both public NICs by dash-separated upper-case MAC.
                Assert.Contains("00-10-18-AA-00-01", config);
                Assert.Contains("00-10-18-AA-00-02", config);
                Assert.Contains("HP-VirtualTeam-Built-By-ADC", config);
                // After teaming, PublicA itself is left on DHCP, while the team adapter takes over
                // its static address and DNS servers.
                Assert.Equal("True", server.Wmi(PublicA, "DHCPEnabled"));
                Assert.Contains("SUCCESS !!! Team built.", output);
                Assert.Contains("Found  the virtual teamed nic. Name=\"Local Area Connection 9\"", output);
                Assert.Contains("netsh interface set interface name=\"Local Area Connection 9\" newname=\"PublicNetTeam\"\n Ok.", output);
                Assert.Contains("netsh interface ip set address name=\"PublicNetTeam\" source=static addr=203.0.113.10 mask= 255.255.255.0 gateway= 203.0.113.1\n Ok.", output);
                Assert.Equal("{198.51.100.1,198.51.100.2}", server.Wmi(TeamNic, "DNSServerSearchOrder"));
            }
            using (var server = new StandInServer())
            {
                // This run lays the folder out so the manufacturer can be edited.
                server.Run();
                server.EditWmi("Manufacturer=HP", "Manufacturer=Dell Inc.");
                string output = server.Run("/teamhp:on", "/debug:on");
                // The exit code is still 0. No discovery line is printed, so the manufacturer
                // check runs before NIC discovery.
                Assert.Equal(0, server.ExitCode);
                Assert.Contains("FAIL. Cannot continue, server is not HP, manufacturer:Dell Inc.", output);
                Assert.DoesNotContain("sPublicNICnames", output);

                server.EditWmi("Manufacturer=Dell Inc.", "Manufacturer=HP");
                // A directory at the config path makes the write fail, and the team is not built.
                Directory.CreateDirectory(Path.Combine(server.Folder, @"c:\rs-pkgs\ice\teamHP.config"));
                output = server.Run("/teamhp:on");
                Assert.Contains("Fail could not write config to c:\\rs-pkgs\\ice\\teamHP.config", output);
                Assert.DoesNotContain("Team built", output);
            }
        }

        [Fact]
        public void Team_Broadcom_BuildsTeam_OrFailsItsChecks()
        {
            using (var server = new StandInServer())
            {
                string output = server.Run("/team:on");
                string config = server.File(@"c:\rs-pkgs\ice\team.config");
                // The Broadcom config writes MACs as lower-case hex with no separators, one ip,
                // mask and gateway, and one dns line per server.
                Assert.Contains("001018aa0001", config);
                Assert.Contains("001018aa0002", config);
                Assert.Contains("ip: 203.0.113.10", config);
                Assert.Contains("mask: 255.255.255.0", config);
                Assert.Contains("gateway: 203.0.113.1", config);
                Assert.Contains("dns: 198.51.100.1", config);
                Assert.Contains("dns: 198.51.100.2", config);
                Assert.Contains("SUCCESS!!! Team was succesfully built.", output);

                // PublicA back to static, as before the team
                server.EditWmi("DHCPEnabled=True\nIPAddress={203.0.113.10}", "DHCPEnabled=False\nIPAddress={203.0.113.10}");
                // Only the [00000008] caption changes, and the failure names PublicB's MAC.
                server.EditWmi("Caption=[00000008] Broadcom", "Caption=[00000008] Intel");
                output = server.Run("/team:on");
                Assert.Contains("FAIL. Cannot Team. At least one public NIC is not BROADCOM error (511) MAC: 00:10:18:AA:00:02", output);
                Assert.DoesNotContain("Team was succesfully built", output);

                server.EditWmi("Caption=[00000008] Intel", "Caption=[00000008] Broadcom");
                // A model with only the ip and dns placeholders, plus a missing bacscli.team,
                // leaves the team unbuilt. The tool then prints a netsh line that sets publica
                // back to its static address.
                File.WriteAllText(Path.Combine(server.Folder, @"c:\rs-pkgs\ice\team.model"), "ip: {ip}\ndns: {dns}\n");
                File.Delete(Path.Combine(server.Folder, "bacscli.team"));
                output = server.Run("/team:on");
                Assert.Contains("FAIL.  Team not built", output);
                Assert.Contains("netsh interface ip set address name=\"publica\" source=static addr=203.0.113.10", output);
            }
        }
    }
}
