using System;
using System.Collections.Generic;
using System.Net;

namespace Vista.Peripherals.Transports
{
    /// <summary>
    /// The SourceMaster serial switchers that carry machine control: a master and a slave unit on
    /// the network, four serial ports each, addressed as ports 0 to 3 (master) and 4 to 7
    /// (slave). Single instance (Create); its packets go through SR208's transfers, sent to the
    /// unit's address with the lowest addressed port and the unit's port mask.
    /// </summary>
    public class SourceMaster
    {
        public const string DefaultMasterIP = "172.16.3.1";
        public const string DefaultSlaveIP = "172.16.3.2";

        public const int PortCount = 8;
        private const int PortsPerUnit = 4;

        private static readonly object syncRoot = new object();
        private static SourceMaster instance;

        private SR208 transport;
        private IPAddress masterIP;
        private IPAddress slaveIP;

        private SourceMaster()
        {
        }

        /// <summary>
        /// The one instance, started if it is not running.
        /// </summary>
        public static SourceMaster Create()
        {
            lock (syncRoot)
            {
                if (instance == null)
                    instance = new SourceMaster();
                instance.transport = SR208.Create();
                return instance;
            }
        }

        /// <summary>
        /// Lets go of the transport; a later Create starts the same instance again.
        /// </summary>
        public static void Destroy()
        {
            lock (syncRoot)
            {
                if (instance != null)
                    instance.transport = null;
            }
        }

        public object SyncRoot
        {
            get { return syncRoot; }
        }

        public IPAddress MasterIP
        {
            get { return masterIP ?? IPAddress.Parse(DefaultMasterIP); }
            set { masterIP = value; }
        }

        public IPAddress SlaveIP
        {
            get { return slaveIP ?? IPAddress.Parse(DefaultSlaveIP); }
            set { slaveIP = value; }
        }

        /// <summary>
        /// Why the last Transmit or Retrieve failed; empty after one that succeeded.
        /// </summary>
        public string LastErrorMessage { get; private set; }

        /// <summary>
        /// Sends the data to every given port (port numbers as text). The ports of one unit get
        /// the data together.
        /// </summary>
        public bool Transmit(byte[] txData, params string[] ports)
        {
            LastErrorMessage = string.Empty;
            if (txData == null)
            {
                LastErrorMessage = "No data to send to the SourceMaster.";
                return false;
            }

            SortedList<int, byte> masks;
            if (!getUnitMasks(ports, out masks))
                return false;

            lock (syncRoot)
            {
                if (transport == null || !transport.Initialized)
                {
                    LastErrorMessage = "SourceMaster transport is not open.";
                    return false;
                }

                foreach (KeyValuePair<int, byte> unit in masks)
                {
                    IPAddress address = unit.Key == 0 ? MasterIP : SlaveIP;
                    if (!transport.Transmit(txData, firstPort(unit.Value), unit.Value, address))
                    {
                        LastErrorMessage = string.Format("SourceMaster transmit to {0} failed.", address);
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Sends txData to the first given port and reads its answer into rxData, up to the
        /// terminating byte value or the timeout (in ms, at most 255).
        /// </summary>
        public bool Retrieve(byte[] txData, byte[] rxData, int terminationValue, int timeout, params string[] ports)
        {
            LastErrorMessage = string.Empty;
            if (txData == null || rxData == null)
            {
                LastErrorMessage = "SourceMaster retrieve needs send data and a receive buffer.";
                return false;
            }

            SortedList<int, byte> masks;
            if (ports == null || ports.Length == 0 || !getUnitMasks(new string[] { ports[0] }, out masks))
            {
                if (string.IsNullOrEmpty(LastErrorMessage))
                    LastErrorMessage = "No SourceMaster port given for retrieve.";
                return false;
            }

            IPAddress address = masks.Keys[0] == 0 ? MasterIP : SlaveIP;

            lock (syncRoot)
            {
                if (transport == null || !transport.Initialized)
                {
                    LastErrorMessage = "SourceMaster transport is not open.";
                    return false;
                }

                if (transport.Retrieve(txData, rxData, TerminationType.Value, terminationValue, timeout,
                    firstPort(masks.Values[0]), masks.Values[0], address))
                    return true;
            }

            LastErrorMessage = string.Format("SourceMaster retrieve from {0} port {1} failed.", address, ports[0]);
            return false;
        }

        /// <summary>
        /// Port mask of each unit (0 master, 1 slave) for the given ports.
        /// </summary>
        private bool getUnitMasks(string[] ports, out SortedList<int, byte> masks)
        {
            masks = new SortedList<int, byte>();
            if (ports == null || ports.Length == 0)
            {
                LastErrorMessage = "No SourceMaster port given.";
                return false;
            }

            foreach (string text in ports)
            {
                int port;
                if (!int.TryParse(text, out port) || port < 0 || port >= PortCount)
                {
                    LastErrorMessage = "Invalid SourceMaster port: " + text;
                    return false;
                }

                int unit = port / PortsPerUnit;
                byte bit = (byte)(1 << (port % PortsPerUnit));
                byte mask;
                masks.TryGetValue(unit, out mask);
                masks[unit] = (byte)(mask | bit);
            }
            return true;
        }

        private static byte firstPort(byte portMask)
        {
            for (byte i = 0; i < PortsPerUnit; i++)
            {
                if ((portMask & (1 << i)) != 0)
                    return i;
            }
            return 0;
        }
    }
}
