/*
 * Connects a server frame to its clients over UDP, with two independent paths: outgoing events and
 * incoming commands. Startup opens a send-only event socket and a control socket bound to the
 * control port, and starts a background thread that pings every two seconds; Shutdown stops all
 * three. Each Send method builds its data bytes, writeHeader adds the 12-byte header, and send
 * writes the packet to the event endpoint under sendLock. Each received command is answered on the
 * thread pool through the supplied processor, then the next receive is started. The running flag
 * is shared by every thread and stops the ping loop, the receive chain and error traces.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using FenvoRix;
using Vista.Diagnostics;
using Vista.Extensions;
using Vista.QFT;
using Vista.SystemManager.FrontPanel;

namespace Vista.SystemManager
{
    /// <summary>
    /// The UDP side of a server frame. It tells its clients what happens through event packets
    /// sent to the event port (to the multicast group 239.192.25.25 when allowed, else as a
    /// broadcast), and it answers string commands that arrive on the control port.
    /// An event packet starts with a 12-byte header: the environment tag ("spyder" and a zero
    /// byte, or "cricket"), the frame ID, the major and minor version, and the event code
    /// (ServerEventTypes, low byte first); what follows depends on the event (see the Send
    /// methods and ClientRemotingInterface, which reads them).
    /// A command packet is the ASCII text of a string command; the answer, sent back to the
    /// sender, is the ASCII text of the response ("0" or "0 data" on success, the error
    /// number otherwise).
    /// </summary>
    public class ServerUDPInterface
    {
        /// <summary>
        /// Header layout from writeHeader: bytes 0-6 the tag, 7 the frame ID, 8 the major version,
        /// 9 the minor version, 10-11 the event code.
        /// </summary>
        public const int HeaderSize = 12;
        public static readonly IPAddress MulticastAddress = IPAddress.Parse("239.192.25.25");
        /// <summary>
        /// Milliseconds between pings; Shutdown can cut a wait short through pingWait.
        /// </summary>
        private const int pingInterval = 2000;

        /// <summary>
        /// Null is allowed; answer then replies with the Header error number.
        /// </summary>
        private readonly Func<string, string> commandProcessor;
        /// <summary>
        /// Serialises every write to the event socket. In SendDrawingData it also guards
        /// drawingSequence and drawingPackets and keeps one drawing's packets together. Monitor
        /// locks are re-entrant, so send can lock again inside it.
        /// </summary>
        private readonly object sendLock = new object();
        private Socket eventSocket;
        private Socket controlSocket;
        private IPEndPoint eventEndPoint;
        private Thread pingThread;
        private AutoResetEvent pingWait;
        /// <summary>
        /// Volatile because the ping thread, receive callbacks and thread-pool answers read it
        /// while Startup and Shutdown change it.
        /// </summary>
        private volatile bool running;
        /// <summary>
        /// A byte, so it wraps from 255 to 0; each drawing gets the next value.
        /// </summary>
        private byte drawingSequence;
        /// <summary>
        /// Reused across drawings; after a call it may hold more buffers than that drawing's count,
        /// and only the first count are sent.
        /// </summary>
        private readonly List<byte[]> drawingPackets = new List<byte[]>();

        /// <param name="commandProcessor">Answers a command string with the response string.</param>
        public ServerUDPInterface(Func<string, string> commandProcessor)
        {
            this.commandProcessor = commandProcessor;
            // Defaults: alerts below Warning are dropped, and pings carry security code 254 until
            // it is set.
            AlertFilter = TracingLevel.Warning;
            SecurityCode = 254;
            int major, minor, build;
            VersionPathUtility.GetLocalVersion(out major, out minor, out build);
            VersionMajor = major;
            VersionMinor = minor;
            VersionBuild = build;
        }

        /// <summary>Alerts below this level are not sent to the clients.</summary>
        public TracingLevel AlertFilter { get; set; }

        public int FrameID { get; private set; }
        public HardwareType HardwareType { get; private set; }
        public int VersionMajor { get; private set; }
        public int VersionMinor { get; private set; }
        public int VersionBuild { get; private set; }
        public ushort SecurityCode { get; set; }

        public bool Running
        {
            get { return running; }
        }

        /// <summary>
        /// Calls Shutdown first, so a restart closes the earlier sockets and stops the earlier ping
        /// thread.
        /// </summary>
        public void Startup(int frameID, HardwareType hardware, int eventPort, int controlPort, bool allowMulticast)
        {
            Shutdown();
            FrameID = frameID;
            HardwareType = hardware;
            // Set before any socket opens, because send and onReceive do nothing while it is
            // false.
            running = true;

            // A failure in either socket block is traced and leaves that socket null; the other
            // socket and the ping thread still start.
            try
            {
                eventSocket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
                if (allowMulticast)
                {
                    // A multicast time-to-live of 1 keeps event packets on the local subnet.
                    eventSocket.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.MulticastTimeToLive, 1);
                    eventEndPoint = new IPEndPoint(MulticastAddress, eventPort);
                }
                else
                {
                    eventSocket.EnableBroadcast = true;
                    eventEndPoint = new IPEndPoint(IPAddress.Broadcast, eventPort);
                }
            }
            catch (Exception ex)
            {
                TraceQueue.Trace("Unable to open the UDP event socket: " + ex.Message, TracingLevel.Error, this);
                eventSocket = null;
            }

            try
            {
                controlSocket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
                // ReuseAddress is set before Bind so the port can be bound even when another
                // socket holds it.
                controlSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
                controlSocket.Bind(new IPEndPoint(IPAddress.Any, controlPort));
                beginReceive(controlSocket);
            }
            catch (Exception ex)
            {
                TraceQueue.Trace("Unable to open the UDP control port " + controlPort + ": " + ex.Message, TracingLevel.Error, this);
                controlSocket = null;
            }

            // Created before the thread starts, since pingWorker waits on it and Shutdown sets it.
            pingWait = new AutoResetEvent(false);
            pingThread = new Thread(pingWorker);
            pingThread.Name = "Server UDP Ping";
            pingThread.IsBackground = true;
            pingThread.Start();
        }

        /// <summary>
        /// Startup calls this too, so every step skips what was never opened.
        /// </summary>
        public void Shutdown()
        {
            // Cleared first so the ping loop ends and errors raised while the sockets close are
            // not traced.
            running = false;
            if (pingThread != null)
            {
                // Wakes the ping thread out of its two-second wait; Join then waits at most five
                // seconds for it to end.
                pingWait.Set();
                pingThread.Join(5000);
                pingThread = null;
            }
            if (controlSocket != null)
            {
                // Closing the control socket ends the pending receive, which onReceive treats as
                // ObjectDisposedException and returns from.
                controlSocket.Close();
                controlSocket = null;
            }
            if (eventSocket != null)
            {
                eventSocket.Close();
                eventSocket = null;
            }
        }

        #region Events to the clients

        /// <summary>Sends an event whose data is one 16-bit value.</summary>
        public void SendEvent(ServerEventTypes type, ushort data)
        {
            // Low byte first: 0x1234 is sent as 0x34, 0x12.
            SendEvent(type, new byte[] { (byte)data, (byte)(data >> 8) });
        }

        public void SendEvent(ServerEventTypes type, byte[] data)
        {
            // A null or empty data array gives a packet of the 12 header bytes alone.
            int length = data == null ? 0 : data.Length;
            byte[] packet = new byte[HeaderSize + length];
            writeHeader(packet, type);
            if (length > 0)
            {
                Array.Copy(data, 0, packet, HeaderSize, length);
            }
            send(packet, packet.Length);
        }

        /// <summary>
        /// Sends a trace at or above AlertFilter as an alert: the event code is the level, the
        /// data the message and the source, each ended by a zero byte.
        /// </summary>
        public void SendAlert(TracingEvent trace)
        {
            if (trace == null || trace.Level < AlertFilter)
            {
                return;
            }
            string source = trace.Source ?? string.Empty;
            byte[] message = Encoding.ASCII.GetBytes(trace.Message ?? string.Empty);
            byte[] sourceBytes = Encoding.ASCII.GetBytes(source);
            // The message is cut to 1500 bytes and the source to 255. The terminating zeros come
            // from the new array being all zeros: message "abc" and source "Srv" give 8 bytes,
            // "abc", 0, "Srv", 0.
            int length = Math.Min(message.Length, 1500);
            byte[] data = new byte[length + 1 + Math.Min(sourceBytes.Length, 255) + 1];
            Array.Copy(message, data, length);
            Array.Copy(sourceBytes, 0, data, length + 1, Math.Min(sourceBytes.Length, 255));
            // The event code is derived from the trace level, so an alert has no separate alert
            // code.
            SendEvent(trace.Level.GetServerEventType(), data);
        }

        /// <summary>Sends the kinds of data that changed (32 bits) and the index of the changed item.</summary>
        public void SendDataObjectChanged(DataTypes types, int index)
        {
            // The types and the index each take four bytes, low byte first; index -1 is sent as
            // four 0xFF bytes.
            int t = (int)types;
            SendEvent(ServerEventTypes.DataObjectChanged, new byte[]
            {
                (byte)t, (byte)(t >> 8), (byte)(t >> 16), (byte)(t >> 24),
                (byte)index, (byte)(index >> 8), (byte)(index >> 16), (byte)(index >> 24)
            });
        }

        /// <summary>Sends the script, the cue and whether the cue completed.</summary>
        public void SendScriptEvent(int scriptID, int cue, bool complete)
        {
            // Only the low 16 bits of the script ID and the cue are sent; the last byte is 1 when
            // complete, else 0.
            SendEvent(ServerEventTypes.ScriptRun, new byte[]
            {
                (byte)scriptID, (byte)(scriptID >> 8), (byte)cue, (byte)(cue >> 8), (byte)(complete ? 1 : 0)
            });
        }

        /// <summary>Sends the kind of change, then the file name and the folder, each after its length byte.</summary>
        public void SendFileChanged(FileChangedArgs args)
        {
            if (args == null)
            {
                return;
            }
            byte[] file = Encoding.ASCII.GetBytes(args.FileName ?? string.Empty);
            // The folder is read from OrigonalName. Each name is cut to 255 bytes so its length
            // fits one byte: file "a.txt" and folder "x" give 3 + 5 + 1 = 9 bytes.
            byte[] folder = Encoding.ASCII.GetBytes(args.OrigonalName ?? string.Empty);
            int fileLength = Math.Min(file.Length, 255);
            int folderLength = Math.Min(folder.Length, 255);
            byte[] data = new byte[3 + fileLength + folderLength];
            data[0] = (byte)args.Type;
            data[1] = (byte)fileLength;
            data[2] = (byte)folderLength;
            Array.Copy(file, 0, data, 3, fileLength);
            Array.Copy(folder, 0, data, 3 + fileLength, folderLength);
            SendEvent(ServerEventTypes.FileChange, data);
        }

        public void SendFrontPanel(FrontPanelPresentation presentation)
        {
            if (presentation != null)
            {
                SendEvent(ServerEventTypes.FrontPanelChange, presentation.Serialize());
            }
        }

        /// <summary>Sends the drawing data, split into as many packets as it needs.</summary>
        public void SendDrawingData(DrawingData data, bool compress)
        {
            // Checked here as well as in send, so the packets are not built when there is no event
            // socket.
            if (data == null || eventSocket == null)
            {
                return;
            }
            lock (sendLock)
            {
                byte[] header = new byte[HeaderSize];
                writeHeader(header, ServerEventTypes.DrawingDataChanged);
                int count, lastSize;
                // The current sequence number is passed and the field is then raised by one.
                // ToPacketArray fills drawingPackets after the given header; on false nothing is
                // sent.
                if (!data.ToPacketArray(unchecked(drawingSequence++), compress, header, drawingPackets, out count, out lastSize))
                {
                    return;
                }
                for (int i = 0; i < count; i++)
                {
                    byte[] packet = drawingPackets[i];
                    // Only the last packet may be partly filled, so it is sent at lastSize bytes.
                    send(packet, i == count - 1 ? lastSize : packet.Length);
                }
            }
        }

        /// <summary>Sends one event of the type with test data, to check the link to the clients.</summary>
        public void PerformUDPEventTest(ServerEventTypes type)
        {
            switch (type)
            {
                case ServerEventTypes.Information:
                case ServerEventTypes.Success:
                case ServerEventTypes.Warning:
                case ServerEventTypes.Error:
                case ServerEventTypes.Failure:
                    // Maps the event code to its tracing level; Information is both its own case
                    // and the fallback.
                    TracingLevel level = type == ServerEventTypes.Success ? TracingLevel.Success :
                        type == ServerEventTypes.Warning ? TracingLevel.Warning :
                        type == ServerEventTypes.Error ? TracingLevel.Error :
                        type == ServerEventTypes.Failure ? TracingLevel.Failure : TracingLevel.Information;
                    TracingEvent trace = new TracingEvent("UDP event test", level);
                    trace.Source = GetType().Name;
                    // AlertFilter is set to the test level for the send so the filter cannot drop
                    // the test alert, then restored.
                    TracingLevel filter = AlertFilter;
                    AlertFilter = level;
                    SendAlert(trace);
                    AlertFilter = filter;
                    break;
                case ServerEventTypes.Ping:
                    sendPing();
                    break;
                case ServerEventTypes.DataObjectChanged:
                    SendDataObjectChanged(DataTypes.None, -1);
                    break;
                case ServerEventTypes.ScriptRun:
                    SendScriptEvent(0, 0, false);
                    break;
                default:
                    // Any other type is sent with a zero 16-bit value as its data.
                    SendEvent(type, 0);
                    break;
            }
        }

        /// <summary>Sends one test event of every type.</summary>
        public void PerformUDPEventTest()
        {
            foreach (ServerEventTypes type in Enum.GetValues(typeof(ServerEventTypes)))
            {
                // These three are skipped because their data has to come from a drawing, a file
                // change or a front panel.
                if (type == ServerEventTypes.DrawingDataChanged || type == ServerEventTypes.FileChange ||
                    type == ServerEventTypes.FrontPanelChange)
                {
                    continue;
                }
                PerformUDPEventTest(type);
            }
        }

        private void writeHeader(byte[] packet, ServerEventTypes type)
        {
            // Both tags are seven bytes, so the copy below fills bytes 0-6 exactly.
            byte[] tag = Encoding.ASCII.GetBytes(HardwareType == HardwareType.Cricket ? "cricket" : "spyder\0");
            Array.Copy(tag, packet, 7);
            // Only the low byte of the frame ID and of each version number is sent; frame 300
            // would be sent as 44.
            packet[7] = (byte)FrameID;
            packet[8] = (byte)VersionMajor;
            packet[9] = (byte)VersionMinor;
            packet[10] = (byte)(ushort)type;
            packet[11] = (byte)((ushort)type >> 8);
        }

        /// <summary>
        /// A ping carries the security code, the build, a byte saying that the sender serves
        /// clients, and the hardware type.
        /// </summary>
        private void sendPing()
        {
            // Build number as one byte, then the fixed 1, then the hardware type as one byte,
            // after the two-byte security code.
            SendEvent(ServerEventTypes.Ping, new byte[]
            {
                (byte)SecurityCode, (byte)(SecurityCode >> 8), (byte)VersionBuild, 1, (byte)HardwareType
            });
        }

        private void send(byte[] packet, int length)
        {
            // Read into a local so Shutdown nulling the field cannot turn the check into a null
            // dereference. A socket closed after the check throws, and the catch stays quiet once
            // running is false.
            Socket socket = eventSocket;
            if (socket == null || !running)
            {
                return;
            }
            try
            {
                lock (sendLock)
                {
                    socket.SendTo(packet, 0, length, SocketFlags.None, eventEndPoint);
                }
            }
            catch (Exception ex)
            {
                if (running)
                {
                    TraceQueue.Trace("Unable to send a UDP event: " + ex.Message, TracingLevel.Information, this);
                }
            }
        }

        private void pingWorker()
        {
            // Each pass sends a ping and waits; Shutdown's Set makes the wait return early and the
            // loop sees running false.
            while (running)
            {
                sendPing();
                pingWait.WaitOne(pingInterval);
            }
        }

        #endregion

        #region Commands from the clients

        private void beginReceive(Socket socket)
        {
            // A new state object per receive gives every datagram its own buffer.
            UDPStateObject state = new UDPStateObject(socket);
            EndPoint remote = new IPEndPoint(IPAddress.Any, 0);
            socket.BeginReceiveFrom(state.buffer, 0, UDPStateObject.BufferSize, SocketFlags.None, ref remote, onReceive, state);
        }

        private void onReceive(IAsyncResult ar)
        {
            UDPStateObject state = (UDPStateObject)ar.AsyncState;
            Socket socket = state.socket;
            EndPoint remote = new IPEndPoint(IPAddress.Any, 0);
            int count = 0;
            try
            {
                count = socket.EndReceiveFrom(ar, ref remote);
            }
            catch (ObjectDisposedException)
            {
                // The socket was closed by Shutdown, so the receive chain ends without starting
                // another receive.
                return;
            }
            catch (SocketException ex)
            {
                // On other socket errors count stays 0, so nothing is answered, but listening goes
                // on below while running.
                if (running)
                {
                    TraceQueue.Trace("UDP control receive failed: " + ex.Message, TracingLevel.Information, this);
                }
            }

            if (count > 0)
            {
                // Trailing carriage returns, line feeds, zero bytes and spaces are trimmed, so
                // "RUN 1\r\n" arrives as "RUN 1".
                string command = Encoding.ASCII.GetString(state.buffer, 0, count).TrimEnd('\r', '\n', '\0', ' ');
                IPEndPoint client = (IPEndPoint)remote;
                // Answered on the thread pool so a slow processor does not delay the next receive.
                ThreadPool.QueueUserWorkItem(delegate { answer(socket, client, command); });
            }

            if (running)
            {
                try
                {
                    // Each completed receive starts the next one; if starting fails, the control
                    // port stops answering until Startup runs again.
                    beginReceive(socket);
                }
                catch (Exception ex)
                {
                    TraceQueue.Trace("UDP control listening stopped: " + ex.Message, TracingLevel.Warning, this);
                }
            }
        }

        private void answer(Socket socket, IPEndPoint client, string command)
        {
            try
            {
                // A null response from the processor is sent as an empty datagram.
                string response = commandProcessor == null ? ((int)StringCommandError.Header).ToString() : commandProcessor(command);
                byte[] reply = Encoding.ASCII.GetBytes(response ?? string.Empty);
                // The reply goes from the control socket back to the address and port the command
                // came from.
                socket.SendTo(reply, client);
            }
            catch (Exception ex)
            {
                if (running)
                {
                    TraceQueue.Trace("Unable to answer UDP command '" + command + "': " + ex.Message, TracingLevel.Warning, this);
                }
            }
        }

        #endregion
    }

    /// <summary>
    /// The UDP side of a slave frame: it pings its clients and answers the commands a slave
    /// understands (SlaveStringCommandProcessor).
    /// </summary>
    public class SlaveUDPInterface : ServerUDPInterface
    {
        public SlaveUDPInterface(SystemMgrSlave slave)
            : base(createProcessor(slave))
        {
        }

        /// <summary>
        /// Static because it runs before the base constructor, which takes the resulting delegate.
        /// The processor is started with the slave once, and each call returns the response from
        /// ProcessCommand, ignoring its return value.
        /// </summary>
        private static Func<string, string> createProcessor(SystemMgrSlave slave)
        {
            SlaveStringCommandProcessor processor = new SlaveStringCommandProcessor();
            processor.Startup(slave);
            return delegate(string command)
            {
                string response;
                processor.ProcessCommand(command, out response);
                return response;
            };
        }
    }
}
