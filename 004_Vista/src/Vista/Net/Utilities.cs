/*
 * Resolves remote MAC addresses through the Windows ARP call, tests reachability with an ICMP
 * ping, and lists this machine's active IPv4 addresses. The MAC path runs from GetMacAddress
 * through GetMacAddressBytes into sendArp, which calls the native SendARP. Each of these layers
 * catches exceptions, traces a warning and returns null. GetFirstLocalIPAddress fills a static
 * cache from GetLocalIPAddressList, and NetworkConnectionAvailable succeeds only when that cache
 * can be filled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;

namespace Vista.Net
{
    public static class Utilities
    {
        #region MacAddress

        /// <summary>
        /// Native ARP lookup. A return of 0 means success, and the MAC bytes are written through
        /// pMacAddr. PhyAddrLen goes in as the buffer size and holds the length written on return.
        /// </summary>
        [DllImport("Iphlpapi.dll", EntryPoint = "SendARP", SetLastError = true)]
        extern static uint SendARP(uint DestIP, uint SrcIP, ref uint pMacAddr, ref uint PhyAddrLen);
        /// <summary>
        /// Length of an Ethernet MAC address; GetMacAddress formats only results of exactly this
        /// length.
        /// </summary>
        public const int MacAddressBytes = 6;


        /// <summary>
        /// Returns the six MAC bytes for remoteIP, or null for a null address, a failed ARP lookup
        /// or any exception.
        /// </summary>
        public static byte[] GetMacAddressBytes(IPAddress remoteIP)
        {
            if (remoteIP == null)
                return null;

            try
            {
                return sendArp(remoteIP.ToString());
            }
            catch (Exception e)
            {
                Vista.Diagnostics.TraceQueue.Trace("Exception getting remote MAC Address: " + e.Message,
                    Diagnostics.TracingLevel.Warning);
                return null;
            }
        }

        /// <summary>
        /// Text form of the MAC. BitConverter.ToString writes each byte as two uppercase hex digits
        /// joined by hyphens, giving 17 characters for six bytes. Returns null on any failure.
        /// </summary>
        public static string GetMacAddress(IPAddress remoteIP)
        {
            if (remoteIP == null)
                return null;

            try
            {
                byte[] macBytes = GetMacAddressBytes(remoteIP);
                if (macBytes != null && macBytes.Length == MacAddressBytes)
                {
                    return BitConverter.ToString(macBytes);
                }
            }
            catch (Exception e)
            {
                Vista.Diagnostics.TraceQueue.Trace("Exception getting remote MAC Address: " + e.Message,
                    Diagnostics.TracingLevel.Warning);
            }
            return null;
        }

        #endregion

        #region --- Local Addresses ---

        /// <summary>
        /// Cache for GetFirstLocalIPAddress, shared by all callers. It is only ever assigned a
        /// non-empty address, so once set it is not refreshed when interfaces change.
        /// </summary>
        private static string localIPAddress = null;
        /// <summary>
        /// True only when the OS reports a usable network and at least one qualifying IPv4 address
        /// exists. As a side effect, a successful check fills the address cache.
        /// </summary>
        public static bool NetworkConnectionAvailable()
        {
            if (System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable() &&
                GetFirstLocalIPAddress() != null)
                return true;

            return false;
        }

        /// <summary>
        /// Sends one ICMP echo with the default Ping timeout. A null destination, any status other
        /// than Success, or an exception all give false.
        /// </summary>
        public static bool Ping(IPAddress Destination)
        {
            try
            {
                if (Destination == null)
                    return false;

                System.Net.NetworkInformation.Ping pinger = new System.Net.NetworkInformation.Ping();
                System.Net.NetworkInformation.PingReply reply = pinger.Send(Destination);
                if (reply != null && reply.Status == System.Net.NetworkInformation.IPStatus.Success)
                    return true;

                return false;
            }
            catch (Exception e)
            {
                Vista.Diagnostics.TraceQueue.Trace("Exception in ping: " + e.Message, Diagnostics.TracingLevel.Warning);
                return false;
            }
        }

        /// <summary>
        /// This static method returns a list of all the local IP Addresses that are active the also
        /// have a network interface of a recognized type.  It does not return local host on the list.
        /// </summary>
        /// <returns>String array of IP Addresses in string form.</returns>
        public static string[] GetLocalIPAddressList()
        {
            // Only these wired and Wi-Fi interface types count. Loopback and tunnel adapters have
            // types absent from this list, which is how local host stays off the result.
            var allowedInterfaces = new List<System.Net.NetworkInformation.NetworkInterfaceType>
            {
                System.Net.NetworkInformation.NetworkInterfaceType.Ethernet,
                System.Net.NetworkInformation.NetworkInterfaceType.FastEthernetFx,
                System.Net.NetworkInformation.NetworkInterfaceType.FastEthernetT,
                System.Net.NetworkInformation.NetworkInterfaceType.GigabitEthernet,
                System.Net.NetworkInformation.NetworkInterfaceType.Wireless80211
            };
            try
            {
                List<string> localAddresses = new List<string>();
                // Addresses are kept in the order GetAllNetworkInterfaces returns interfaces, and
                // that order decides what GetFirstLocalIPAddress picks.
                foreach (System.Net.NetworkInformation.NetworkInterface inter in
                    System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces())
                {
                    // Check if the interface is operational
                    if (inter.OperationalStatus == System.Net.NetworkInformation.OperationalStatus.Up &&
                        allowedInterfaces.Contains(inter.NetworkInterfaceType) &&
                        !inter.Description.Contains("Microsoft Windows Mobile Remote Adapter"))
                    {
                        System.Net.NetworkInformation.IPInterfaceProperties properties = inter.GetIPProperties();

                        if (properties != null)
                        {
                            // Check to see if the interface has an IP Address
                            System.Net.NetworkInformation.UnicastIPAddressInformation ipAddress =
                                properties.UnicastAddresses.FirstOrDefault((ip => ip.Address.AddressFamily ==
                                    System.Net.Sockets.AddressFamily.InterNetwork));

                            // At most one address is taken per interface, the first IPv4 unicast
                            // entry, so IPv6-only interfaces add nothing.
                            if (ipAddress != null)
                            {
                                localAddresses.Add(ipAddress.Address.ToString());
                            }
                        }
                    }
                }
                return localAddresses.ToArray();
            }
            catch (Exception e)
            {
                Vista.Diagnostics.TraceQueue.Trace("Exception getting local addresses: " + e.Message);
                // Any failure while enumerating gives an empty array rather than a partial list,
                // so callers see no network.
                return new string[0];
            }
        }

        /// <summary>
        /// This method returns the first local IP address found. (Not Local Host).  This method
        /// caches the result after the first.
        /// </summary>
        /// <returns>Local IP Address in string form or null if an error occurs or there is no network</returns>
        public static string GetFirstLocalIPAddress()
        {
            // An empty result leaves the cache unset, so later calls enumerate again until an
            // address is found.
            if (string.IsNullOrEmpty(localIPAddress))
            {
                string[] addresses = GetLocalIPAddressList();
                if (addresses == null || addresses.Length == 0)
                    return null;
                localIPAddress = addresses[0];
            }
            return localIPAddress;
        }

        #endregion

        #region --- Private Methods ---

        /// <summary>
        /// Performs the ARP request for a dotted address string. Returns null on a nonzero result
        /// code or on any exception, tracing exceptions as warnings with their type name.
        /// </summary>
        private static byte[] sendArp(string ip)
        {
            {
                try
                {
                    uint errorCode;
                    // Two 32-bit words make an 8-byte buffer, enough for the 6 MAC bytes. Passing
                    // a ref to element 0 lets SendARP write across both words.
                    uint[] dwRemoteMACAddr = new uint[2];

                    // BitConverter reinterprets the four network-order address bytes in memory
                    // order, so the bytes reach SendARP unchanged. Parse throws for text that is
                    // not an IP address, and the catch below handles that.
                    uint ipAddr = BitConverter.ToUInt32(System.Net.IPAddress.Parse(ip).GetAddressBytes(), 0);
                    // A source address of 0 lets the system choose which local interface sends the
                    // request.
                    uint srcMac = 0;

                    dwRemoteMACAddr[0] = 0xFF;
                    dwRemoteMACAddr[1] = 0xFF;
                    uint dwMacAddrLen = 6;

                    errorCode = SendARP(ipAddr, srcMac, ref dwRemoteMACAddr[0], ref dwMacAddrLen);

                    if (errorCode != 0)
                        return null;

                    // Unpacks the low byte of each word first. With word 0 = 0x04030201 and word 1
                    // = 0x0605, the result is 01, 02, 03, 04, 05, 06.
                    return new byte[] { 
                    (Byte)dwRemoteMACAddr[0], (Byte)(dwRemoteMACAddr[0]>>8),
                    (Byte)(dwRemoteMACAddr[0]>>16), (Byte)(dwRemoteMACAddr[0]>>24),
                    (Byte)dwRemoteMACAddr[1], (Byte)(dwRemoteMACAddr[1]>>8)
            };
                }
                catch (Exception e)
                {
                    string errorMessage = string.Format(
                        "{0} getting MAC Address: {1}",
                        e.GetType().Name, e.Message);
                    Vista.Diagnostics.TraceQueue.Trace(errorMessage, Diagnostics.TracingLevel.Warning);
                    return null;
                }
            }
        }
        #endregion
    }
}
