/*
 * Provides a TCP transport that handles just enough Telnet for a device session. Every byte goes
 * through readDataByte, which removes IAC command sequences and answers option negotiation, so
 * callers see only data bytes. ensureConnection connects when needed before each Transmit or
 * Retrieve; after connecting it waits DelayAfterInitialize ms, drains the device's opening
 * negotiation and raises ConnectionEstablished. Retrieve clears pending input, sends the request
 * and polls in 10 ms steps until a length or value terminator is met or the line stays quiet for
 * the timeout.
 */
using System;
using System.Net.Sockets;
using System.Net;
using Vista.Peripherals.Transports;
using Vista.Diagnostics;
using System.Threading;

namespace Vista.Peripherals.Transports
{
	public class TelnetSocket : ITransport
	{

		private IPEndPoint remoteEP;

		protected Socket socket;

		/// <summary>
		/// Command codes that follow an IAC byte in the stream.
		/// </summary>
		enum Verbs
		{
			WILL = 251,
			WONT = 252,
			DO = 253,
			DONT = 254,
			IAC = 255
		};

		enum Options
		{
			SGA = 3
		};

		protected int delayAfterInitialize = 10;

		public event EventHandler ConnectionEstablished;
		protected void onConnectionEstablished(EventArgs e)
		{
			if (ConnectionEstablished != null)
			{
				ConnectionEstablished(this, e);
			}
		}

		public int DelayAfterInitialize
		{
			get { return delayAfterInitialize; }
			set { delayAfterInitialize = value; }
		}

		public IPEndPoint RemoteEP
		{
			get { return remoteEP; }
			set { remoteEP = value; }
		}

		public bool Connected
		{
			get
			{
				if (socket == null || socket.Connected == false)
				{
					return false;
				}
				return true;
			}
		}

		public TelnetSocket(IPEndPoint remoteEP)
		{
			this.remoteEP = remoteEP;
		}

		/// <summary>
		/// Blocks for one byte and returns it as a data value from 0 to 255. It returns -1 when the
		/// byte belonged to a command sequence or the read came up short.
		/// </summary>
		int readDataByte()
		{
			byte[] data = new byte[1];
			if (socket.Receive(data, 0, 1, SocketFlags.None) != 1)
				return -1;		// IO Error

			int b = data[0];
			if (b == 255)// IAC
			{
				if (socket.Receive(data, 0, 1, SocketFlags.None) != 1)
					return -1;		// IO Error

				int verb = data[0];
				// IAC IAC is an escaped data byte of value 255.
				if (verb == 255) return verb;		// Escaped 255
				if (verb == 253 || verb == 254 || verb == 251 || verb == 252)
				{
					if (socket.Receive(data, 0, 1, SocketFlags.None) != 1)
						return -1;		// IO Error

					int option = data[0];
					byte[] response = new byte[] { 
								(byte)Verbs.IAC, 
								0,	//Verb (below)
								(byte)option};

					// Only SGA is accepted: DO SGA gets WILL, and any other verb for SGA gets DO.
					// Every other option is refused: DO gets WONT and other verbs get DONT; for
					// example, IAC DO 1 is answered with IAC WONT 1.
					if (option == (int)Options.SGA)
						response[1] =
							(verb == (int)Verbs.DO) ? (byte)Verbs.WILL : (byte)Verbs.DO;
					else
						response[1] =
							(verb == (int)Verbs.DO) ? (byte)Verbs.WONT : (byte)Verbs.DONT;
					socket.Send(response);

					return -1;		// VERB not printable
				}
				else
				{
					// For any other verb only IAC and the verb byte are consumed.
					return -1;		// Unknown VERB
				}
			}
			else
			{
				return b;
			}
		}


		/// <summary>
		/// Reads through readDataByte so that negotiations arriving during the drain are still
		/// answered. The 10 ms pause lets trailing bytes arrive before Available is checked again.
		/// </summary>
		public void ClearReceiveBuffer()
		{
			if (socket == null)
				return;

			while (socket.Available > 0)
			{
				readDataByte();
				
				if (socket.Available == 0)
				{
					Thread.Sleep(10);
				}
			}
		}

		protected object syncRoot = new object();

		public object SyncRoot
		{
			get { return syncRoot; }
			set { syncRoot = value; }
		}

		/// <summary>
		/// The Options argument is not used.
		/// </summary>
		public bool Transmit(byte[] TransmitBuffer, params string[] Options)
		{
			if (ensureConnection() == false)
				return false;
			try
			{
				socket.Send(TransmitBuffer);
				return true;
			}
			catch (Exception x)
			{
				TraceQueue.Trace("Exception transmitting: " + x.Message, TracingLevel.Warning, this);
			}
			return false;
		}

		public bool Retrieve(byte[] txData, byte[] rxData, TerminationType terminationType, int terminationValue, int timeout, params string[] Options)
		{
			return retrieve(true, txData, rxData, terminationType, terminationValue, timeout, Options);
		}

		protected bool retrieve(bool retyOnSocketException, byte[] txData, byte[] rxData, TerminationType terminationType, int terminationValue, int timeout, params string[] Options)
		{
			try
			{
				if (ensureConnection() == false)
					return false;
				ClearReceiveBuffer();
				socket.Send(txData);

				// Poll budget in 10 ms steps; a timeout of 500 gives 50 polls.
				int retryCount = timeout / 10;
				int rxIndex = 0;

				// The staging buffer is the same size as rxData; a longer reply throws
				// IndexOutOfRangeException, which the general catch turns into false.
				byte[] receiveData = new byte[rxData.Length];

				for (int i = 0; i < retryCount; ++i)
				{
					Thread.Sleep(10);
					if (socket.Available > 0)
					{
						int value = readDataByte();
						if (value != -1)
						{
							receiveData[rxIndex++] = (byte)value;
							if (terminationType == TerminationType.Length)
								if (rxIndex >= terminationValue)
								{
									// With length termination exactly terminationValue bytes are
									// copied to rxData.
									Array.Copy(receiveData, rxData, terminationValue);
									return true;
								}
							if (terminationType == TerminationType.Value)
								if (value == terminationValue)
								{
									// With value termination the terminator byte is included in
									// the copied count.
									Array.Copy(receiveData, rxData, rxIndex);
									return true;
								}
							// Each data byte restarts the poll count, so the timeout measures
							// silence since the last byte, not the total time of the exchange.
							i = 0;
						}
					}
				}
				// On timeout the partial data is still copied, but the method returns false.
				Array.Copy(receiveData, rxData, rxIndex);
				TraceQueue.Trace("Timed out waiting for response.", TracingLevel.Warning, this);
			}
			catch (SocketException)
			{
				// Retries once with the flag cleared, so a second SocketException returns false;
				// the retry's ensureConnection reconnects if the socket now reports itself
				// disconnected.
				if (retyOnSocketException == true)
					return retrieve(false, txData, rxData, terminationType, terminationValue, timeout, Options);
			}
			catch (Exception x)
			{
				TraceQueue.Trace("Exception in retrieve: " + x.Message, TracingLevel.Warning, this);
			}
			return false;
		}

		/// <summary>
		/// Unlike ensureConnection, which returns false, Startup throws when RemoteEP is null; it
		/// always drops any existing socket first.
		/// </summary>
		public bool Startup()
		{
			Shutdown();
			if (remoteEP == null)
				throw new InvalidOperationException("RemoteEP must be defined before the transport can be started.");
			return ensureConnection();
		}

		public void Shutdown()
		{
			if (socket != null)
			{
				socket.Close();
				socket = null;
			}
		}

		protected bool ensureConnection()
		{
			try
			{
				bool reconnectRequired = false;
				try
				{
					if (socket == null || socket.Connected == false)
					{
						reconnectRequired = true;
					}
					else
					{
						// Reading Available on a closed socket throws, and the catch below treats
						// that as a need to reconnect.
						int available = socket.Available;
						reconnectRequired = false;
					}
				}
				catch
				{
					// if an exception happens checking to ensure connection, then the connection is not good.
					reconnectRequired = true;
				}

				if (reconnectRequired)
				{
					if (socket != null)
					{
						socket.Close();
						socket = null;
					}
					if (remoteEP == null)
					{
						return false;
					}
					socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
					// Connect blocks; a failure throws and is traced below, and the method returns
					// false.
					socket.Connect(remoteEP);
					if (socket.Connected)
					{
						// The pause and drain keep the device's opening negotiation or banner from
						// appearing at the start of the first reply.
						Thread.Sleep(delayAfterInitialize);
						ClearReceiveBuffer();
						onConnectionEstablished(EventArgs.Empty);
						TraceQueue.Trace("Establishing Telnet Connection: Success", TracingLevel.Information, this);
					}
					else
					{

						TraceQueue.Trace("Establishing Telnet Connection: Failed", TracingLevel.Warning, this);
					}
				}

				return socket.Connected;
			}
			catch (Exception x)
			{
				TraceQueue.Trace("Exception connecting socket: " + x.Message, TracingLevel.Warning, this);
			}
			return false;
		}

	}
}
