/*
 * Sends and receives UDP datagrams on one socket bound to a local port on all local addresses,
 * with broadcast enabled. Startup must run first; until then Transmit and Retrieve return false.
 * Both take SyncRoot and drain queued datagrams before sending, so replies left from earlier
 * requests are not read as the answer to the current one. Retrieve then waits for a datagram from
 * the requested address. Once the socket exists, both sleep DelayAfterCommand milliseconds after
 * each call when that value is nonzero.
 */
using System;
using System.Net.Sockets;
using System.Net;
using Vista.Peripherals.Transports;
using Vista.Diagnostics;
using System.Threading;

namespace Vista.Peripherals.Transports
{
	public class SyncUdpSocket
	{
		/// <summary>
		/// Set by Startup to the bound endpoint and cleared by Shutdown.
		/// </summary>
		public IPEndPoint localEP;

		private Socket socket;
		private int localPort;

		private int delayAfterCommand = 0;
	
		public SyncUdpSocket(int localPort)
		{
			this.localPort = localPort;
		}

		public object SyncRoot
		{
			get { return syncRoot; }
		}

		public int DelayAfterCommand
		{
			get { return delayAfterCommand; }
			set { delayAfterCommand = value; }
		}

		private object syncRoot = new object();

		public bool Startup()
		{
			try
			{
				// Any earlier socket is closed first, so calling Startup again rebinds the port.
				Shutdown();
				IPAddress localAddress = IPAddress.Any;

				socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
				// Starts with a 1 ms receive timeout; Retrieve replaces it with its own timeout on
				// each call.
				socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveTimeout, 1);
				socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.SendTimeout, 0);
				socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.Broadcast, 1);

				localEP = new IPEndPoint(localAddress, localPort);
				socket.Bind(localEP);
				

				return true;
			}
			catch (Exception x)
			{
				TraceQueue.Trace("Exception startuing syncronous socket: " + x.Message, TracingLevel.Warning, this);
			}
			return false;
		}

		public void Shutdown()
		{
			if (socket != null)
				socket.Close();
			socket = null;
			localEP = null;
		}

		public bool Transmit(byte[] TransmitBuffer, IPEndPoint RemoteDevice)
		{
			if (socket == null)
				return false;

			bool ret = false;
			try
			{
				if (RemoteDevice != null)
				{
					try
					{
						// Uses the same lock as Retrieve, so a transmit cannot drain or interleave
						// with a request that is waiting for its reply.
						lock (syncRoot)
						{
							// Drain Sockets receive before transmit to keep things synchroonous
							//  -- this takes care of the unneccessary ASock info message, and any accumulation of results 
							//       of multiple requests.
							while (socket.Available > 0)
							{
								socket.Receive(new byte[socket.Available]);
							}

							EndPoint remoteEP = RemoteDevice;
							socket.SendTo(TransmitBuffer, remoteEP);
							ret = true;
						}
					}
					catch
					{
						// Errors from draining or sending give false with no trace.
						ret = false;
					}
				}
			}
			catch (Exception x)
			{
				TraceQueue.Trace("Exception in transmit: " + x.Message, TracingLevel.Warning, this);
				ret = false;
			}
			finally
			{
				// This runs in finally, so the delay follows both success and failure, but not the
				// early return when the socket is null.
				if (this.delayAfterCommand != 0)
				{
					Thread.Sleep(delayAfterCommand);
				}
			}
			return ret;

		}

		public bool Retrieve(byte[] txData, byte[] rxData, int timeout, IPAddress RemoteIP, int RemotePort, bool Broadcast)
		{
			if (socket == null)
				return false;
			try
			{
				lock (syncRoot)
				{
					EndPoint remoteDevice = new IPEndPoint(RemoteIP, RemotePort);

					// The timeout applies to each ReceiveFrom, and every datagram from another
					// address starts a new wait, so the total time can exceed it.
					socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveTimeout, timeout);

					while (socket.Available > 0)
					{
						socket.Receive(new byte[socket.Available]);
					}

					// A broadcast goes to the broadcast address on RemotePort, but replies are
					// still accepted only from RemoteIP.
					if (Broadcast == true)
					{
						socket.SendTo(txData, new IPEndPoint(IPAddress.Broadcast, RemotePort));
					}
					else
					{
						socket.SendTo(txData, remoteDevice);
					}

					byte[] buffer = new byte[2048];

					int count;
					// ReceiveFrom overwrites remoteDevice with each sender; datagrams from other
					// addresses are dropped and the loop keeps waiting.
					while ((count = socket.ReceiveFrom(buffer, ref remoteDevice)) > 0)
					{
						IPEndPoint ipep = (IPEndPoint)remoteDevice;
						if (ipep.Address.Equals(RemoteIP))
						{
							// A reply longer than rxData is cut to fit; for example, a 100-byte
							// datagram copied into a 64-byte rxData keeps the first 64 bytes.
							int copyLength = Math.Min(rxData.Length, count);
							Buffer.BlockCopy(buffer, 0, rxData, 0, copyLength);
							break;
						}
					}
					return true;
				}
			}
			catch (SocketException sx)
			{
				// A timeout arrives as a SocketException with TimedOut; it is not traced and the
				// method returns false.
				if (sx.SocketErrorCode != SocketError.TimedOut)
				{
					TraceQueue.Trace("Socket exception: " + sx.SocketErrorCode, TracingLevel.Warning, this);
				}
			}
			catch (Exception x)
			{
				TraceQueue.Trace(x.Message, TracingLevel.Warning, this);

			}
			finally
			{
				if (this.delayAfterCommand != 0)
				{
					Thread.Sleep(delayAfterCommand);
				}
			}
			rxData = null;
			return false;
		}

	}
}
