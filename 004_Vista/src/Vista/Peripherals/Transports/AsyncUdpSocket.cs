/*
 * UDP transport that binds a local endpoint, sends datagrams to one remote endpoint and receives
 * asynchronously. Startup closes any earlier socket, binds a new one and posts a receive. Its
 * callback, OnReceive, hands each datagram first to the overridable RxCallback and then to
 * DataReceived subscribers, and only then posts the next receive. Shutdown sets a disposing flag
 * so that late callbacks are ignored, then closes and drops the socket and buffer.
 */
namespace Vista.Peripherals.Transports
{
    // System.
    using System;
    using System.Collections;
    using System.Net;
    using System.Net.Sockets;

    using Vista.Diagnostics;
    // System.

	#region Class

    /// <summary>
    /// 
    /// </summary>
    public class AsyncUdpSocket : ITransport
    {
        //  Delegate definitions...
        public delegate void DataReceivedHandler(Object sender, AsyncUdpEventArgs e);
        //  events...
        public event DataReceivedHandler DataReceived;

        private bool disposing = false;
        private Socket socket;
        private EndPoint localEP, remoteEP;
        private byte[] rxBuffer;
        private AsyncCallback asyncCallback;
        private Queue msgQueue = new Queue();


        /// <summary>
	    /// Allows threads to synchronize accesses to the object.
	    /// </summary>
        private object syncRoot = new object();

        public AsyncUdpSocket(string localAdd, int localPort, string remoteAdd, int remotePort)
        {
            // Port 0 or a null address binds to any local interface with a port chosen by the
            // system. A non-null address given with port 0 also takes this branch.
            if (localAdd == null || localPort == 0)
            {
                localEP = new IPEndPoint(IPAddress.Any, 0);
            }
            else
            {
                localEP = new IPEndPoint(IPAddress.Parse(localAdd), localPort);
            }

            // IPAddress.Parse throws on a null or malformed remote address, so construction fails
            // before any socket exists.
            remoteEP = new IPEndPoint(IPAddress.Parse(remoteAdd), remotePort);
        }

        public bool Startup()
        {
            // Calling Shutdown first lets Startup be repeated, because any earlier socket is
            // closed before a new one is made. Disposing is then cleared so that receives are
            // handled again.
            this.Shutdown();
            this.disposing = false;

            // One 2048-byte buffer is reused for every receive.
            this.rxBuffer = new Byte[2048];
            this.asyncCallback = new AsyncCallback(OnReceive);

            socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);

            // ReuseAddress lets other sockets bind the same local address and port.
            socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, 1);

            // Broadcast permission is set only when the remote address is 255.255.255.255. Without
            // it, sending to that address fails.
            if (((IPEndPoint)remoteEP).Address.ToString() == IPAddress.Broadcast.ToString())
            {
                socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.Broadcast, 1);
            }

            socket.Bind(localEP);

            // Only one receive is outstanding at a time; OnReceive posts the next one after the
            // current datagram has been handled.
            this.socket.BeginReceiveFrom(this.rxBuffer, 0, this.rxBuffer.Length, SocketFlags.None, ref this.remoteEP, this.asyncCallback, null);

            return true;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="data"></param>
        /// <param name="len"></param>
        public void FireUdpUpcall(byte[] data, int len)
        {
            if (DataReceived != null)
            {
                DataReceived(this, new AsyncUdpEventArgs(data, len));
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="ar"></param>
        public void OnReceive(IAsyncResult ar)
        {
            if (socket != null && !disposing)
            {
                try
                {
                    // The sender's address that EndReceiveFrom writes into tmp is not used
                    // further.
                    EndPoint tmp = new IPEndPoint(0, 0);
                    int len = socket.EndReceiveFrom(ar, ref tmp);
                    // The subclass hook runs before the event subscribers, both on the thread that
                    // completes the receive. Both get the shared rxBuffer with len valid bytes.
                    // That buffer is refilled once the next receive is posted, so any bytes a
                    // handler keeps must be copied.
                    RxCallback(this.rxBuffer, len);
                    FireUdpUpcall(this.rxBuffer, len);

                    // Shutdown may have run while the handlers executed, so socket is checked
                    // again before the next receive is posted.
                    if (socket != null)
                    {
                        socket.BeginReceiveFrom(this.rxBuffer, 0, this.rxBuffer.Length, SocketFlags.None, ref this.remoteEP, new AsyncCallback(OnReceive), null);
                    }
                }
                catch (Exception ex)
                {
                    // Any failure, including one thrown by a handler, is traced as a warning. No
                    // new receive is posted, so receiving stops until Startup runs again.
                    TraceQueue.Trace(ex.Message, TracingLevel.Warning, this);
                }
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="data"></param>
        /// <param name="len"></param>
        public virtual void RxCallback(byte[] data, int len)
        {
        }

        /// <summary>
        /// 
        /// </summary>
        public void Shutdown()
        {
            if (socket != null)
            {
                // Disposing is set before Close so that a receive completing afterwards is ignored
                // by OnReceive.
                this.disposing = true;
                try
                {
                    socket.Shutdown(SocketShutdown.Both);
                }
                catch (SocketException)
                {
                    // A datagram socket that was never connected has nothing to shut down.
                }
                socket.Close();
            }

            socket = null;
            rxBuffer = null;
        }

        public void Send(byte[] data, int len)
        {
            // Unlike Transmit, this does not check socket first, so it throws if Startup has not
            // run.
            socket.SendTo(data, remoteEP);
        }


        #region ITransport Members

		/// <summary>
		/// 
		/// </summary>
		/// <returns></returns>
		public object SyncRoot
		{
			get
			{
				// Nothing in this class locks on this object; callers may also replace it through
				// the setter.
				return this.syncRoot;
			}
			set
			{
				this.syncRoot = value;
			}
		}

        /// <summary>
        /// 
        /// </summary>
        /// <param name="TransmitBuffer"></param>
        /// <param name="Options"></param>
        /// <returns></returns>
        public bool Transmit(Byte[] TransmitBuffer, params string[] Options)
        {
            // Before Startup or after Shutdown this returns false instead of throwing. Options are
            // not used.
            if (remoteEP == null || socket == null)
            {
                return false;
            }

            socket.SendTo(TransmitBuffer, remoteEP);

            return true;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="txData"></param>
        /// <param name="rxData"></param>
        /// <param name="terminationType"></param>
        /// <param name="terminationValue"></param>
        /// <param name="timeout"></param>
        /// <param name="Options"></param>
        /// <returns></returns>
        public bool Retrieve(byte[] txData, byte[] rxData, TerminationType terminationType, int terminationValue, int timeout, params string[] Options)
        {
            // No request/response exchange is done over this transport, so the call always reports
            // failure and leaves rxData untouched.
            return false;
        }
        #endregion
    }

	#endregion // Class
}
