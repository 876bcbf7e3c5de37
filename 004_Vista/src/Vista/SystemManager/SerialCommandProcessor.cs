/*
 * Accepts external control commands from one configured serial port and from any number of TCP
 * clients. Incoming bytes go to ICommandProcessor instances, and their replies are written back on
 * the same connection. Startup tears down any earlier session, opens the serial port with a
 * processor chosen by the configured protocol, and starts a TCP listener; each accepted client
 * gets its own processor in a TcpClientEntry. All receiving runs in asynchronous callbacks that
 * check Running, and Shutdown clears Running first so those callbacks stop. tcpClientListLock
 * guards the client list, and serialLock guards the serial port.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Net.Sockets;
using System.Net;
using System.Net.NetworkInformation;
using Vista.Diagnostics;
using FenvoRix;

namespace Vista.SystemManager
{
    [Serializable()]
    public class SerialCommandProcessor
    {
        #region --- Members ---

        protected TcpListener tcpListener = null;
        /// <summary>
        /// One entry per connected client, holding its socket, receive buffer and own processor;
        /// entries are added and removed only under tcpClientListLock.
        /// </summary>
        protected List<TcpClientEntry> tcpClients = new List<TcpClientEntry>();
        protected object tcpClientListLock = new object();

        /// <summary>
        /// Processor for the serial port only; TCP clients use their own.
        /// </summary>
        protected ICommandProcessor commandProcessor = null;
        /// <summary>
        /// Read by every async callback to decide whether to continue; Startup sets it and Shutdown
        /// clears it.
        /// </summary>
        public bool Running { get; private set; }
        public ICommandProcessor CommandProcessor
        {
            get { return commandProcessor; }
            set { commandProcessor = value; }
        }

        protected System.IO.Ports.SerialPort serialPort = null;
        protected object serialLock = new object();

        protected SystemMgr sys = null;

        #endregion

        #region --- Public Methods ---
        public virtual bool Startup(SystemMgr sys)
        {
            try
            {
                // Shuts down first so a repeated Startup releases the earlier port, listener and
                // clients.
                Shutdown();
                Running = true;

                if (sys == null || sys.ConfigFile == null)
                    return false;

                lock (serialLock)
                {
                    this.sys = sys;
                    SystemConfigFile config = sys.ConfigFile;

                    if (config.SerialControlPort != ExternalControlPort.None)
                    {
                        // The port name is the enum value's text, and data bits are fixed at 8.
                        serialPort = new System.IO.Ports.SerialPort(config.SerialControlPort.ToString(),
                            config.SerialControlBaudRate,
                            config.SerialControlParity,
                            8,
                            config.SerialControlStopBits);

                        // Created before Open so the processor factory can set handshake and DTR
                        // on the still-closed port. An unsupported protocol gives null and aborts
                        // startup before any TCP listener exists.
                        commandProcessor = createAndInitCommandProcessor(sys, config);
                        if (commandProcessor == null)
                        {
                            Shutdown();
                            return false;
                        }

                        serialPort.Open();
                        serialPort.DataReceived += this.serialPort_DataReceived;
                    }
                }

                IPAddress firstLocalAddress;
                // Binds to the first qualifying local IPv4 address, or to all addresses when none
                // is found. The TCP listener starts even when no serial port is configured.
                string firstLocalAddressString = Vista.Net.Utilities.GetFirstLocalIPAddress();
                if (string.IsNullOrEmpty(firstLocalAddressString))
                {
                    firstLocalAddress = IPAddress.Any;
                }
                else
                {
                    firstLocalAddress = IPAddress.Parse(firstLocalAddressString);
                }

                tcpListener = new TcpListener(firstLocalAddress, sys.ConfigFile.TcpControlPort);
                tcpListener.Start();
                // Starts the accept chain; each onTcpClientConnect call re-arms it.
                tcpListener.BeginAcceptSocket(this.onTcpClientConnect, null);

                return true;
            }
            catch (Exception e)
            {
                TraceQueue.Trace("Exception starting Serial Command Processor: " + e.Message,
                    TracingLevel.Error, this);
                Shutdown();
                return false;
            }
        }

        /// <summary>
        /// Clearing Running and sys first makes pending callbacks return early. Stopping the
        /// listener completes its pending accept, and that callback then sees Running false.
        /// </summary>
        public void Shutdown()
        {
            try
            {
                Running = false;
                sys = null;

                if (tcpListener != null)
                {
                    tcpListener.Stop();
                    tcpListener = null;
                }

                if (tcpClients != null)
                {
                    lock (tcpClientListLock)
                    {
                        // removeTcpClientEntry takes this same lock again, which the Monitor-based
                        // lock allows on the same thread. Each call removes index 0 until the list
                        // is empty.
                        while (tcpClients.Count > 0)
                        {
                            removeTcpClientEntry(tcpClients[0]);
                        }
                    }
                }

                if (serialPort != null)
                {
                    // Detached before closing so no new receive handler starts, and taking
                    // serialLock waits for a handler already inside its locked block.
                    serialPort.DataReceived -= this.serialPort_DataReceived;

                    lock (serialLock)
                    {
                        serialPort.Close();
                        serialPort.Dispose();
                        serialPort = null;
                    }
                }

                // Shuts down only the serial processor; client processors were shut down along
                // with their entries.
                if (commandProcessor != null)
                {
                    commandProcessor.Shutdown();
                    commandProcessor = null;
                }
            }
            catch (Exception e)
            {
                TraceQueue.Trace("Exception shutting down Serial Command Processor: " + e.Message,
                    TracingLevel.Error, this);
            }
        }
        #endregion

        #region --- Command Processor Methods ---

        /// <summary>
        /// Builds the processor for the configured protocol. StringCommands gets a started
        /// StringCommandProcessor, with no handshake and DTR off. Odetics gets an
        /// OdeticsCommandProcessor, with DTR on and RTS handshake. Any other protocol returns null.
        /// This runs for the serial port and for every TCP client, and the port settings are
        /// applied whenever a serial port exists.
        /// </summary>
        protected virtual ICommandProcessor createAndInitCommandProcessor(SystemMgr sys, SystemConfigFile config)
        {
            ICommandProcessor commandProcessor = null;
            if (config.SerialControlProtocol == ExternalControlProtocol.StringCommands)
            {
                commandProcessor = new StringCommandProcessor();
                ((StringCommandProcessor)commandProcessor).Startup(sys);

                if (serialPort != null)
                {
                    serialPort.Handshake = System.IO.Ports.Handshake.None;
                    serialPort.DtrEnable = false;
                }

            }
            else if (config.SerialControlProtocol == ExternalControlProtocol.Odetics)
            {
                commandProcessor = new OdeticsCommandProcessor(sys);

                if (serialPort != null)
                {
                    serialPort.DtrEnable = true;
                    serialPort.Handshake = System.IO.Ports.Handshake.RequestToSend;
                }
            }
            return commandProcessor;
        }

        #endregion

        #region --- Event and Receive Handlers ---

        /// <summary>
        /// Completes one accept, registers the new client with its own processor and starts reading
        /// from it. The finally block re-arms accepting while Running, even after an exception,
        /// because finally runs despite the return in the catch.
        /// </summary>
        private void onTcpClientConnect(IAsyncResult ar)
        {
            if (ar == null || !Running)
                return;

            try
            {
                Socket acceptSocket = tcpListener.EndAcceptSocket(ar);
                if (acceptSocket != null)
                {
                    TcpClientEntry entry = new TcpClientEntry();
                    entry.Client = acceptSocket;
                    entry.Processor = createAndInitCommandProcessor(sys, sys.ConfigFile);

                    lock (tcpClientListLock)
                    {
                        tcpClients.Add(entry);
                    }

                    startListening(entry);
                }
            }
            catch (Exception e)
            {
                TraceQueue.Trace("Exception accepting TCP client: " + e.Message,
                    TracingLevel.Warning, this);
                return;
            }
            finally
            {
                if (Running)
                {
                    try
                    {
                        tcpListener.BeginAcceptSocket(this.onTcpClientConnect, null);
                    }
                    catch (Exception e)
                    {
                        TraceQueue.Trace("Exception starting to accept next client: " + e.Message,
                            TracingLevel.Warning, this);
                    }
                }
            }
        }

        /// <summary>
        /// Posts one asynchronous read into the entry's whole buffer; if the read cannot be posted,
        /// the client is dropped.
        /// </summary>
        private void startListening(TcpClientEntry entry)
        {
            if (entry == null || entry.Client == null || !Running)
                return;

            try
            {
                entry.Client.BeginReceive(
                    entry.ReceiveBuffer, 0, entry.ReceiveBuffer.Length,
                    SocketFlags.None, this.onTcpReceive, entry);
            }
            catch (Exception e)
            {
                TraceQueue.Trace("Exception starting to listen to client, disconnecting.\r\n\r\n" + e.Message,
                    TracingLevel.Warning, this);
                removeTcpClientEntry(entry);
            }
        }

        /// <summary>
        /// Handles one completed read. A zero count means the peer closed the connection, so the
        /// entry is removed and not re-armed. Otherwise the bytes are processed, any reply is sent
        /// synchronously, and the finally block posts the next read even after an exception.
        /// </summary>
        private void onTcpReceive(IAsyncResult ar)
        {
            if (ar == null || !Running)
                return;

            TcpClientEntry entry = null;
            try
            {
                entry = ar.AsyncState as TcpClientEntry;
                if (entry == null)
                    return;

                int bytesReceived = entry.Client.EndReceive(ar);
                if (bytesReceived <= 0)
                {
                    removeTcpClientEntry(entry);
                    // Clearing entry keeps the finally block from re-arming a closed client.
                    entry = null;
                    return;
                }

                StringCommandError commandError;
                int consumedTokens;
                // consumedTokens is not used here; each read is passed as one block starting at
                // offset 0.
                byte[] replyBuffer = entry.Processor.ProcessChars(entry.ReceiveBuffer, 0, bytesReceived,
                    sys, out commandError, out consumedTokens);

                if (replyBuffer != null && replyBuffer.Length > 0)
                    entry.Client.Send(replyBuffer);

                if (commandError != StringCommandError.Success)
                {
                    TraceQueue.Trace("Received " + commandError.ToString() + " failure code from current command processor",
                        TracingLevel.Warning, this);
                }
            }
            catch (Exception e)
            {
                TraceQueue.Trace("Exception encountered in TCP client receive: " + e.Message,
                    TracingLevel.Error, this);
            }
            finally
            {
                if (entry != null)
                {
                    startListening(entry);
                }
            }
        }

        /// <summary>
        /// Closes the socket, shuts down the client's processor and drops the entry; the Contains
        /// check makes a second removal of the same entry harmless for the list.
        /// </summary>
        private void removeTcpClientEntry(TcpClientEntry entry)
        {
            if (entry != null)
            {
                entry.Client.Close();
                entry.Processor.Shutdown();

                lock (tcpClientListLock)
                {
                    if (tcpClients.Contains(entry))
                        tcpClients.Remove(entry);
                }
            }
        }
        /// <summary>
        /// Runs on the serial port's event thread. The outer loop drains the port, re-checking
        /// BytesToRead so bytes that arrive during processing are handled in the same event.
        /// </summary>
        private void serialPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            try
            {
                if (commandProcessor != null)
                {
                    while (serialPort != null && serialPort.BytesToRead > 0)
                    {
                        lock (serialLock)
                        { 
                            // Reads everything currently buffered under serialLock, so Shutdown
                            // cannot close the port during the read.
                            int bytesAvailable = serialPort.BytesToRead;
                            byte[] bytesIn = new byte[bytesAvailable];
                            serialPort.Read(bytesIn, 0, bytesAvailable);

                            // Feeds the block to the processor repeatedly, advancing by what each
                            // call consumed; 10 bytes consumed as 4 and then 6 take two calls. If
                            // a call consumes nothing, the loop stops and the rest of this block
                            // is discarded.
                            int off = 0;
                            int consumed;
                            do
                            {
                                int cnt = bytesIn.Length - off;

                                StringCommandError commandError;
                                byte[] bytesToSend = commandProcessor.ProcessChars(bytesIn, off, cnt, sys, out commandError, out consumed);

                                if (bytesToSend != null && bytesToSend.Length > 0)
                                {
                                    serialPort.Write(bytesToSend, 0, bytesToSend.Length);
                                }

                                if (commandError != StringCommandError.Success)
                                {
                                    TraceQueue.Trace("Received " + commandError.ToString() + " failure code from current command processor",
                                        TracingLevel.Warning, this);
                                }

                                off += consumed;
                            } while (off < bytesAvailable && consumed > 0);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                TraceQueue.Trace("Exception encountered in serial receive: " + ex.Message,
                    TracingLevel.Error, this);
            }
        }
        #endregion
    }
}
