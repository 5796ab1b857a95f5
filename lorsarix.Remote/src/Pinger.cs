using System;
using System.Net.NetworkInformation;
using System.Net;
using System.Net.Sockets;

namespace lorsarix.Remote
{
    /// <summary>
    /// Timeout is in milliseconds, with a default of 1000.
    /// </summary>
    public class Pinger
    {

        private int _timeout;

        #region Constructor
        public Pinger()
            : this(1000)
        {
        }

        public Pinger(int maxTimeout)
        {
            _timeout = maxTimeout;
        }
        #endregion

        public int Timeout
        {
            get { return _timeout; }
            set { _timeout = value; }
        }

        /// <summary>
        /// Ping host by IPv4
        /// </summary>
        /// <param name="ipV4Address">IPv4 address</param>
        /// <returns>-1 if socket error or not response - time in miliseconds</returns>
        public int Ping(string ipV4Address)
        {
            // Only an IPv4 address of the host is pinged.
            return Ping(ipV4Address, System.Net.Sockets.AddressFamily.InterNetwork);
        }

        /// <summary>
        /// Ping host by AdressFamily
        /// </summary>
        /// <param name="targetAddress">Host Name or IP</param>
        /// <param name="family">Address Family</param>
        /// <returns>-1 if socket error or not response - time in miliseconds</returns>
        public int Ping(string targetAddress, AddressFamily family)
        {
            try
            {
                // Only the first address of the requested family is pinged. No match or a DNS
                // failure yields -1.
                foreach (IPAddress address in Dns.GetHostAddresses(targetAddress))
                {
                    if (address.AddressFamily == family)
                        return Ping(address);
                }
            }
            catch (SocketException) { }
            return -1;
        }

        /// <summary>
        /// Ping host by IP
        /// </summary>
        /// <param name="targetAddress">Target IP</param>
        /// <returns>-1 if socket error or not response - time in miliseconds</returns>
        public int Ping(IPAddress targetAddress)
        {
            Ping objPing = new Ping();

            PingOptions objPingOptions = new PingOptions();
            objPingOptions.DontFragment = true;

            byte[] bytesPing = System.Text.Encoding.ASCII.GetBytes("");

            try
            {
                // Blocks for up to Timeout milliseconds.
                PingReply objPingResponse = objPing.Send(targetAddress, _timeout, bytesPing, objPingOptions);

                if (objPingResponse.Status == IPStatus.Success)
                    return (int)objPingResponse.RoundtripTime;
            }
            catch (PingException) { }
            catch (SocketException) { }
            catch (System.NotSupportedException) { }
            finally { objPing.Dispose(); }
            return -1;
        }
    }
}
