/*
 * Checks the address helpers. Range lists are expanded and exclusions removed, addresses are
 * formatted, names are resolved, pings are timed, and a directory's computers are listed. The name
 * lookup, ping and LDAP tests reach the network or an LDAP server named by an environment
 * variable.
 */
using System;
using lorsarix.Remote;
using Xunit;

namespace Tests
{
    public class IPTests
    {
        [Fact]
        public void RangeToArrayListsRangesAndAddressesLessExclusions()
        {
            Assert.Equal(new string[] { "10.0.0.254", "10.0.1.0", "10.0.1.1", "10.0.9.9" },
                         IPConverter.RangeToArray("10.0.0.254 - 10.0.1.1\r\n10.0.9.9", "10.0.0.255"));
        }

        [Fact]
        public void FormatIPGivesTheDottedAddress()
        {
            Assert.Equal("10.1.2.3", IPService.FormatIP("10.1.2.3"));
            // Text that does not parse gives an empty string, not an exception.
            Assert.Equal("", IPService.FormatIP("not an address"));
        }

        [Fact]
        public void IsLocalhostResolvesTheName()
        {
            Assert.True(IPService.IsLocalhost("localhost"));
            // The .invalid top-level domain is reserved and never resolves.
            Assert.False(IPService.IsLocalhost("nosuchhost.invalid"));
        }

        [Fact]
        public void PingerTimesAReplyOrGivesMinusOne()
        {
            Assert.True(new Pinger().Ping("127.0.0.1") >= 0);
            Assert.Equal(-1, new Pinger().Ping("nosuchhost.invalid"));
        }

        /// <summary>
        /// LDAP_DOMAIN is the slapd stand-in that .ci/test starts: host:port/base DN.
        /// </summary>
        [Fact]
        public void DomainRangeToArrayListsTheDomainsComputers()
        {
            string domain = Environment.GetEnvironmentVariable("LDAP_DOMAIN");
            // With an empty filter, every computer comes back. The filter "srv01,ws01" keeps the
            // listing's order, not the filter's, and its lower case matches upper-case names.
            Assert.Equal(new string[] { "WS01", "WS02", "SRV01" }, IPConverter.DomainRangeToArray(domain, ""));
            Assert.Equal(new string[] { "WS01", "SRV01" }, IPConverter.DomainRangeToArray(domain, "srv01,ws01"));

            // Nothing listens on a fresh port, so the bind fails. The exception is matched by type
            // name only.
            string nobody = "localhost:" + ConnectionTests.FreePort() + "/dc=example,dc=test";
            Exception refused = Assert.ThrowsAny<Exception>(() => IPConverter.DomainRangeToArray(nobody, ""));
            Assert.Equal("LdapException", refused.GetType().Name);
        }
    }
}
