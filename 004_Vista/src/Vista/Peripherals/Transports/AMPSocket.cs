using System;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Vista.Diagnostics;
using Vista.Peripherals.MachineControl;

namespace Vista.Peripherals.Transports {
  /// <summary>
  /// Transport that reaches a remote tape deck through a network bridge, wrapping each deck command
  /// as ASCII hex text. Only length-terminated request/reply exchanges are supported.
  /// </summary>
  public class AMPSocket : ITransport {

    #region Constructors

    public AMPSocket(string serverIP, string portName) {
      ServerIP = serverIP;
      PortName = portName;
    }

    #endregion // Constructors

    #region Properties

    public bool Running { get; protected set; }

    public string ServerIP { get; protected set; }
    public string PortName { get; protected set; }

    public object SyncRoot { get { return syncRoot; } }

    #endregion // Properties

    #region Members

    #region Public

    /// <summary>
    /// Transmit.  Simple transmission without a reply is not supported by this transport.
    /// </summary>
    /// <param name="transmitBuffer"></param>
    /// <param name="options"></param>
    /// <returns>Always false</returns>
    public bool Transmit(byte[] transmitBuffer, params string[] options) {
      // NI CRT doesn't support simple Tx
      return false;
    }

    /// <summary>
    /// Method of last resort to transmit on the port.  Caller will retry if this fails.
    /// </summary>
    /// <param name="transmitBuffer"></param>
    /// <param name="options"></param>
    /// <returns>True == No Timeout; False == Timeout</returns>
    protected bool directTransmit(byte[] transmitBuffer, params string[] options) {
      try {
        return socket.Transmit(transmitBuffer);
      } catch (Exception e) {
        TraceQueue.Trace("Exception in transmit: " + e.Message, TracingLevel.Warning, this);
        return false;
      }
    }

    /// <summary>
    /// rxData must be one byte longer than the hex-decoded reply, because its last byte is filled
    /// with a locally computed checksum. Returns false without sending while not running.
    /// </summary>
    public bool Retrieve(byte[] txData, byte[] rxData, TerminationType terminationType, int terminationValue, int timeout, params string[] Options) {
      if (!Running)
        return false;

      if (terminationType != TerminationType.Length)
        throw new NotSupportedException("Value type response is not supported by this transport type");

      // The trailing checksum byte of txData is dropped, so a 4-byte packet becomes 6 hex
      // characters, for example "2001" plus two more digits.
      string cmdString = byteArrayToHexString(txData, true);

      // Format: CMDS{ArgLength}{CMD}\n
      string wrappedCmd = string.Format("CMDS{0:0000}{1}\n", cmdString.Length, cmdString);
      // The length field counts hex characters, not bytes: a 3-byte command after clipping gives
      // "CMDS0006" followed by six hex characters and a newline.
      byte[] socketMessage = Encoding.ASCII.GetBytes(wrappedCmd);

      // A reply is expected for every packet sent.  The checksum byte is left out and each remaining byte arrives as two hex characters.
      byte[] socketResponse = new byte[(rxData.Length - 1) * 2];

      // Return false if the packet retrieve failed
      if (!directRetrieve(socketMessage, socketResponse, TerminationType.Length, socketResponse.Length, timeout, Options)) {
        TraceQueue.Trace("Failed to retrieve data from remote host", TracingLevel.Warning, this);
        return false;
      }

      // Convert the response to a string
      string strResponse = Encoding.ASCII.GetString(socketResponse);

      // Convert the received hex string to a byte array
      byte[] responseBytes = hexStringToByteArray(strResponse);

      // Copy the received response into the caller's buffer
      responseBytes.CopyTo(rxData, 0);

      // Compute the checksum for the buffer
      byte chkSum = Bvw75.CalculateCheckSum(responseBytes);

      // Commit the checksum as the terminating byte
      rxData[responseBytes.Length] = chkSum;

      return true;
    }

    /// <summary>
    /// Method of last resort to retrive something from the port.  Caller will retry if this fails.
    /// </summary>
    /// <param name="txData"></param>
    /// <param name="rxData"></param>
    /// <param name="terminationType"></param>
    /// <param name="terminationValue"></param>
    /// <param name="timeout"></param>
    /// <param name="Options"></param>
    /// <returns>True == No Timeout; False == Timeout</returns>
    protected bool directRetrieve(byte[] txData, byte[] rxData, TerminationType terminationType, int terminationValue, int timeout, params string[] Options) {
      try {
        // The fixed socket margin is added to the caller's timeout, so a 500 ms request waits up
        // to 600 ms.
        return socket.Retrieve(txData, rxData, terminationType, terminationValue, socketRxTimeout + timeout);
      } catch (Exception e) {
        TraceQueue.Trace("Exception in retrieve: " + e.Message, TracingLevel.Warning, this);
        return false;
      }
    }

    #endregion // public

    #region Internal/Private

    private readonly object syncRoot = new object();
    /// <summary>
    /// Fixed bridge port; only the address comes from configuration.
    /// </summary>
    private const int connectionPort = 3811;
    private const int socketRxTimeout = 100;
    private TelnetSocket socket;

    public bool Startup() {
      // Any previous socket is torn down first so a restart never leaves two connections or two
      // event subscriptions.
      Shutdown();

      try {
        // Test the IP address
        IPAddress serverAddress;
        if (!IPAddress.TryParse(ServerIP, out serverAddress)) {
          TraceQueue.Trace("Unable to startup becuase supplied address is invalid");
          return false;
        }

        // Test the port name
        if (string.IsNullOrEmpty(PortName)) {
          TraceQueue.Trace("Unable to startup because supplied deck port name is not specified");
          return false;
        }

        // Fire up a new socket connection
        socket = new TelnetSocket(new IPEndPoint(serverAddress, connectionPort));
        // Subscribed before the socket starts so the session handshake also runs on the first
        // connection, not only on reconnects.
        socket.ConnectionEstablished += new EventHandler(socket_ConnectionEstablished);

        if (!socket.Startup()) {
          TraceQueue.Trace("Socket connection to remote server failed.", TracingLevel.Warning, this);
          return false;
        }

        Running = true;
        return true;
      } catch (Exception e) {
        Shutdown();
        TraceQueue.Trace("Exception starting AMPSocket: " + e.Message, TracingLevel.Warning, this);
        return false;
      } finally {
        // Running is set only on success, so every early return and exception path ends with the
        // socket released.
        if (!Running)
          Shutdown();
      }
    }

    public void Shutdown() {
      Running = false;

      if (socket != null) {
        // A new delegate for the same instance method compares equal to the one added, so this
        // removes the earlier subscription.
        socket.ConnectionEstablished -= new EventHandler(socket_ConnectionEstablished);
        socket.Shutdown();
        socket = null;
      }
    }

    /// <summary>
    /// Called by the TelnetSocket class whenever it establishes a connection with its configured remote host
    /// </summary>
    private void socket_ConnectionEstablished(object sender, EventArgs e) {
      // Establish a session with the device and be prepared to send commands.
      initateConnection();
    }

    /// <summary>
    /// Establishes a connection with the AMP emulation device located at the specified server IP address and port
    /// </summary>
    private bool initateConnection() {
      try {
        // Format: CRAT{MessageLength}2{PortNameLength}{PortName}\n      
        string wrappedCmd = string.Format("CRAT{0:0000}2{1:00}{2}\n", PortName.Length + 3, PortName.Length, PortName);
        byte[] socketMessage = Encoding.ASCII.GetBytes(wrappedCmd);

        // A reply is expected for every packet sent, with "Connection Type" + "Dest Port Num" + "Source Port Number" + "Time Out"
        byte[] socketResponse = new byte[4];

        // Return false if the packet retrieve failed
        if (!directRetrieve(socketMessage, socketResponse, TerminationType.Length, socketResponse.Length, 5000)) {
          TraceQueue.Trace("Failed to initiate a session with the target device", TracingLevel.Warning, this);
          return false;
        }

        // Convert the response to a string
        string strResponse = Encoding.ASCII.GetString(socketResponse);

        // Any other four-character reply is treated as refusal by the bridge or deck.
        if (strResponse != "1001") {
          TraceQueue.Trace("Received failure message when trying to connect to specified deck: " + strResponse, TracingLevel.Warning, this);
          return false;
        }

        return true;
      } catch (Exception e) {
        TraceQueue.Trace("Exception starting connection with remote deck: " + e.Message, TracingLevel.Warning, this);
        return false;
      }
    }


    private string byteArrayToHexString(byte[] byteArray, bool clipChecksumByte = false) {
      if (byteArray == null || byteArray.Length == 0)
        return string.Empty;

      // Capacity is only a starting size; the builder grows to two characters per byte as needed.
      StringBuilder sb = new StringBuilder(byteArray.Length);

      for (int i = 0; i < byteArray.Length; i++) {
        // Early exit if specified
        if (clipChecksumByte && i == (byteArray.Length - 1))
          break;

        byte curByte = byteArray[i];
        sb.AppendFormat("{0:X2}", curByte);
      }

      return sb.ToString();
    }

    private byte[] hexStringToByteArray(string hexString) {
      // Remove the trailing null characters which Telnet inserts in the socket response
      hexString = hexString.Replace("\0", string.Empty);

      // An empty or odd-length reply yields an empty array, and the caller then writes the
      // checksum into rxData[0].
      if (string.IsNullOrWhiteSpace(hexString) || hexString.Length % 2 != 0)
        return new byte[0];

      byte[] byteArray = new byte[hexString.Length / 2];

      for (int i = 0; i < hexString.Length / 2; i++)
        byteArray[i] = Convert.ToByte(hexString.Substring(i * 2, 2), 16);

      return byteArray;
    }
    #endregion // Internal/Private

    #endregion // Members
  }
}
