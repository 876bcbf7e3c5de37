using System;
using System.Collections.Generic;
using System.Net;

using Vista.Diagnostics;

namespace Vista.Peripherals.Transports
{
    /// <summary>
    /// The SourceMaster serial switchers that carry machine control: a master and a slave unit on
    /// the network, four serial ports each, addressed as ports 0 to 3 (master) and 4 to 7
    /// (slave). Single instance (Create); it talks over the shared device socket with the packet
    /// layout of the SR208 units: a nine-byte header (destination, source, command, port, port
    /// mask, data length, terminator type, terminator value, timeout) followed by the data, and a
    /// reply whose third byte is the result and fifth the data length, the data starting at
    /// byte six.
    /// </summary>
    public class SourceMaster
    {
        public const string DefaultMasterIP = "172.16.3.1";
        public const string DefaultSlaveIP = "172.16.3.2";

        public const int Client_Port = SR208.Client_Port;
        public const int Device_Port = SR208.SR208_Port;

        public const int PortCount = 8;
        private const int PortsPerUnit = 4;

        private const int HeaderLength = 9;
        private const int ResponseHeaderLength = 6;
        private const int MaxChunk = 255;
        private const int RxBufferLength = 2048;
        private const int AckTimeout = 30;

        private const byte DestinationController = (byte)SR208.Destination.Controller;
        private const byte DestinationDevice = (byte)SR208.Destination.SR208;
        private const int RESULT_BYTE = 2;
        private const int LENGTH_BYTE = 4;

        private static readonly object syncRoot = new object();
        private static SourceMaster instance;

        private SyncUdpSocket socket;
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
                if (instance.socket == null)
                    instance.startup();
                return instance;
            }
        }

        /// <summary>
        /// Lets go of the socket; a later Create starts the same instance again.
        /// </summary>
        public static void Destroy()
        {
            lock (syncRoot)
            {
                if (instance != null)
                    instance.socket = null;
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
        /// the data together, in packets of at most 255 bytes.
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
                if (socket == null)
                {
                    LastErrorMessage = "SourceMaster socket is not open.";
                    return false;
                }

                foreach (KeyValuePair<int, byte> unit in masks)
                {
                    IPAddress address = unit.Key == 0 ? MasterIP : SlaveIP;
                    for (int start = 0; start < txData.Length; start += MaxChunk)
                    {
                        int length = Math.Min(MaxChunk, txData.Length - start);
                        byte[] packet = buildPacket(SR208.SR208CommandType.Transmit, unit.Value, txData, start, length, 0, 0, 0);
                        byte[] reply = new byte[RxBufferLength];
                        if (!socket.Retrieve(packet, reply, AckTimeout, address, Device_Port, false) ||
                            reply[0] != DestinationController || reply[RESULT_BYTE] != (byte)SR208.SR208Result.Success)
                        {
                            LastErrorMessage = string.Format("SourceMaster transmit to {0} failed.", address);
                            return false;
                        }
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
            if (txData == null || rxData == null || txData.Length > MaxChunk)
            {
                LastErrorMessage = "SourceMaster retrieve needs send data of at most 255 bytes and a receive buffer.";
                return false;
            }

            SortedList<int, byte> masks;
            if (ports == null || ports.Length == 0 || !getUnitMasks(new string[] { ports[0] }, out masks))
            {
                if (string.IsNullOrEmpty(LastErrorMessage))
                    LastErrorMessage = "No SourceMaster port given for retrieve.";
                return false;
            }

            if (timeout > MaxChunk) timeout = MaxChunk;
            IPAddress address = masks.Keys[0] == 0 ? MasterIP : SlaveIP;
            byte[] packet = buildPacket(SR208.SR208CommandType.Receive, masks.Values[0], txData, 0, txData.Length,
                (byte)TerminationType.Value, (byte)terminationValue, (byte)timeout);
            byte[] reply = new byte[ResponseHeaderLength + rxData.Length];

            lock (syncRoot)
            {
                if (socket == null)
                {
                    LastErrorMessage = "SourceMaster socket is not open.";
                    return false;
                }

                if (socket.Retrieve(packet, reply, timeout + AckTimeout, address, Device_Port, false) &&
                    reply[0] == DestinationController && reply[RESULT_BYTE] == (byte)SR208.SR208Result.Success)
                {
                    int count = Math.Min(rxData.Length, reply[LENGTH_BYTE]);
                    Array.Copy(reply, ResponseHeaderLength, rxData, 0, count);
                    return true;
                }
            }

            LastErrorMessage = string.Format("SourceMaster retrieve from {0} port {1} failed.", address, ports[0]);
            return false;
        }

        private void startup()
        {
            try
            {
                socket = SharedDeviceSocket.GetInstance(Client_Port);
            }
            catch (Exception ex)
            {
                TraceQueue.Trace("Exception starting up SourceMaster: " + ex.Message, TracingLevel.Error, this);
                socket = null;
            }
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

        private static byte[] buildPacket(SR208.SR208CommandType command, byte portMask, byte[] data, int start, int length,
            byte terminatorType, byte terminatorValue, byte timeout)
        {
            byte firstPort = 0;
            for (byte i = 0; i < PortsPerUnit; i++)
            {
                if ((portMask & (1 << i)) != 0)
                {
                    firstPort = i;
                    break;
                }
            }

            byte[] packet = new byte[HeaderLength + length];
            packet[0] = DestinationDevice;
            packet[1] = DestinationController;
            packet[2] = (byte)command;
            packet[3] = firstPort;
            packet[4] = portMask;
            packet[5] = (byte)length;
            packet[6] = terminatorType;
            packet[7] = terminatorValue;
            packet[8] = timeout;
            Array.Copy(data, start, packet, HeaderLength, length);
            return packet;
        }
    }
}
