/*
 * Formats IP addresses as dotted byte lists and checks whether a name or address resolves to this
 * machine. Both lookups resolve the machine name through DNS.
 */
using System;
using System.Text;
using System.Net;
using System.Net.Sockets;

namespace lorsarix.Remote
{
    public sealed class IPService
    {
        private IPService()
        {
        }
        /// <summary>
        /// Text that does not parse yields an empty string.
        /// </summary>
        public static string FormatIP(string ip)
        {
            IPAddress address;
            if (IPAddress.TryParse(ip, out address))
                return FormatIP(address);
            return string.Empty;
        }
        /// <summary>
        /// Writes each byte in decimal followed by a dot, then removes the last dot. An IPv6
        /// address gives all 16 bytes in this form, and null gives an empty string.
        /// </summary>
        public static string FormatIP(IPAddress ip)
        {
            StringBuilder sb = new StringBuilder();
            if (ip != null)
            {
                byte[] addressBytes = ip.GetAddressBytes();

                for (int i = 0; i < addressBytes.Length; i++)
                {
                    sb.AppendFormat("{0}.", addressBytes[i]);
                }

                if (sb.Length > 1)
                {
                    sb.Remove(sb.Length - 1, 1);
                    return sb.ToString();
                }
            }
            return string.Empty;
        }
        /// <summary>
        /// Get local IP in string format
        /// </summary>
        public static string GetLocalIP
        {
            get
            {
                // Uses the first address that DNS lists for this machine, which may belong to
                // either address family.
                var entry = Dns.GetHostEntry(Environment.MachineName);
                if (entry.AddressList.Length != 0)
                    return FormatIP(entry.AddressList[0].ToString());
                return String.Empty;
            }
        }
        /// <summary>
        /// Returns true if any resolved target address is a loopback address or equals a local one.
        /// A DNS SocketException gives false.
        /// </summary>
        public static bool IsLocalhost(string addressToCheck)
        {
            try
            {
                IPAddress[] localAddresses = Dns.GetHostEntry(Environment.MachineName).AddressList;

                foreach (IPAddress address in localAddresses)
                {
                    foreach (IPAddress checkAddress in Dns.GetHostAddresses(addressToCheck))
                    {
                        if (IPAddress.IsLoopback(checkAddress) || address.Equals(checkAddress))
                            return true;
                    }
                }
            }
            catch (SocketException)
            {
            }
            return false;
        }
    }
}
