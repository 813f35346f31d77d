/*
 * Calls the tool's parsing helpers in-process, with no server folder, and pins their results.
 * DetermineDNSsuffixList turns a dc;domain;list string into the comma list, or returns the
 * caller's failure string. DNSserversProvided and FormatDNSservers handle the raw /d: value, and
 * FindNIC looks up a name in a comma list.
 */
using ConsoleApplication1;
using Xunit;

namespace ICENICS.Tests
{
    // The rules that the /s: and /d: jobs and the NIC discovery rest on, called directly.
    public class RuleTests
    {
        /// <summary>
        /// The failure string is supplied by the caller, and DetermineDNSsuffixList returns exactly
        /// that string when the shape is wrong.
        /// </summary>
        const string FAIL = "CANNOT-CONTINUE";

        [Fact]
        public void SuffixList_WithoutShape_ReturnsFailureIndicator()
        {
            Assert.Equal(FAIL, Query_Select_FullString.DetermineDNSsuffixList("dfw1", FAIL));
            Assert.Equal(FAIL, Query_Select_FullString.DetermineDNSsuffixList("dfw1;example.com", FAIL));
        }

        [Fact]
        public void SuffixList_ReplaceBecomesMainZone_AfterMainZoneIsRemoved()
        {
            // The replace entry becomes example.com at the head, and intensive.int moves to just
            // after dfw.intensive.int. The four entries in gives four entries out.
            Assert.Equal("example.com,dfw.intensive.int,intensive.int,sat.intensive.int",
                Query_Select_FullString.DetermineDNSsuffixList(
                    "dfw1;example.com;replace,intensive.int,dfw.intensive.int,sat.intensive.int", FAIL));
            Assert.Equal("example.com,dfw.intensive.int,intensive.int",
                Query_Select_FullString.DetermineDNSsuffixList("dfw1;example.com;replace,intensive.int,dfw.intensive.int", FAIL));
        }

        [Fact]
        public void SuffixList_IntensiveOrWorkgroupDomain_DoesNotLead()
        {
            // A domain of intensive.int or workgroup.managed.int is not put first. lon3 becomes
            // lon.intensive.int, with intensive.int added after it only when it is in the list.
            Assert.Equal("lon.intensive.int,intensive.int",
                Query_Select_FullString.DetermineDNSsuffixList("lon3;intensive.int;replace,intensive.int", FAIL));
            Assert.Equal("lon.intensive.int",
                Query_Select_FullString.DetermineDNSsuffixList("lon3;workgroup.managed.int;replace", FAIL));
        }

        [Fact]
        public void DNSservers_OnlySemicolonsAreNotProvided_TrailingSemicolonsTrimmed()
        {
            // A value made only of semicolons counts as no servers. A single server with a
            // trailing ';' still counts.
            Assert.False(Query_Select_FullString.DNSserversProvided(";"));
            Assert.True(Query_Select_FullString.DNSserversProvided("198.51.100.7;"));
            Assert.Equal("198.51.100.7;198.51.100.8",
                Query_Select_FullString.FormatDNSservers("198.51.100.7;198.51.100.8;;"));
        }

        [Fact]
        public void FindNIC_LastContainingElementWins_CaseInsensitive_MissIsEmpty()
        {
            // The result is lower-cased. "backupnet" is checked against each element in turn, and
            // the last one that contains it wins: backupnet2 is found first, then BackupNet.
            Assert.Equal("backupnet", NICs.FindNIC("LocalNet,backupnet2,BackupNet", "BACKUPNET"));
            Assert.Equal("backupnet2", NICs.FindNIC("BackupNet,backupnet2", "backupnet"));
            Assert.Equal("", NICs.FindNIC("LocalNet,Heartbeat", "backupnet"));
            // A needle that contains a comma matches no single element, so the result is empty.
            Assert.Equal("", NICs.FindNIC("local,net", "l,n"));
        }
    }
}
