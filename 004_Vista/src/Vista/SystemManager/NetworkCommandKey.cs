/*
 * A function key that sends a configured command string to an IP address over UDP or TCP. Before
 * sending, the string's escape sequences are turned into raw bytes. Copying and equality cover the
 * port, address, command text and protocol, and then defer to the base key.
 */
using System;
using Vista.SystemManager;
using Vista.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Collections.Generic;
using System.Globalization;
using FenvoRix;
namespace Vista.SystemManager
{
    [Serializable]
    public class NetworkCommandKey : FunctionKey {
        public int Port = 80;
        public string Command = String.Empty;
        public string ServerAddress = string.Empty;
        public NetworkCommandType CommandType = NetworkCommandType.UDP;

        public NetworkCommandKey()
            : base("Network Command", false) { }
        /// <summary>
        /// The network fields are copied only when the source is also a NetworkCommandKey. The base
        /// fields are copied in every case.
        /// </summary>
        public override void CopyFrom(FunctionKey copyFrom) {
            NetworkCommandKey nck = copyFrom as NetworkCommandKey;
            if (nck != null) {
                Port = nck.Port;
                ServerAddress = nck.ServerAddress;
                Command = nck.Command;
                CommandType = nck.CommandType;
            }
            base.CopyFrom(copyFrom);
        }
        /// <summary>
        /// Two keys are equal only when the protocol, command, address and port all match and the
        /// base comparison also holds.
        /// </summary>
        public override bool Equals(object obj) {
            NetworkCommandKey nck = obj as NetworkCommandKey;
            if (nck == null)
                return false;
            if (nck.CommandType != CommandType)
                return false;
            if (nck.Command != this.Command)
                return false;
            if (nck.ServerAddress != this.ServerAddress)
                return false;
            if (nck.Port != Port)
                return false;
            return base.Equals(obj);
        }
        public override void Execute(SystemMgr sys, FunctionKeyArgs args) {
            IPAddress address;
            // ServerAddress must be a literal IP address. A host name fails TryParse, and the key
            // only traces a message and sends nothing.
            if (Command == null || Command.Length == 0 || ServerAddress == null || !IPAddress.TryParse(ServerAddress, out address)) {
                TraceQueue.Trace("NetworkCommand key will not be processed because one or more parameters are null or invalid.");
                return;
            }
            Socket s = null;
            try {
                // The typed two-character sequences backslash-r and backslash-n become real CR and
                // LF characters. For example, "PING\r\n" typed literally is sent as "PING"
                // followed by CR and LF.
                string works = Command.Replace("\\r", "\r");
                works = works.Replace("\\n", "\n");
                int i = 0;
                SortedList<int, byte> charsToInsert = new SortedList<int, byte>();
                // Each \xHH is replaced by one space, and its byte is recorded at that index.
                // Because the string shrinks as it goes, each index is a position in the final
                // string. For example, "A\x41B" becomes "A B" with {1: 0x41}. A truncated or
                // non-hex escape throws, which is caught below, and then nothing is sent.
                while (0 <= (i = works.IndexOf("\\x", i))) {
                    string formatted_hex = works.Substring(i, 4);
                    byte value_to_insert = byte.Parse(formatted_hex.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
                    works = works.Remove(i, 4);
                    works = works.Insert(i, " ");
                    charsToInsert.Add(i, value_to_insert);
                }
                // ASCII encoding gives one byte per character, so string indices match byte
                // indices. The recorded bytes then overwrite the space placeholders, which lets
                // values above 0x7F be sent.
                System.Text.ASCIIEncoding encode = new System.Text.ASCIIEncoding();
                byte[] msg = encode.GetBytes(works);
                foreach (int ind in charsToInsert.Keys) {
                    msg[ind] = charsToInsert[ind];
                }
                // For UDP, Connect only sets the default destination for Send. For TCP, it opens
                // the connection.
                s = new Socket(AddressFamily.InterNetwork, (CommandType == NetworkCommandType.UDP) ? SocketType.Dgram : SocketType.Stream, (CommandType == NetworkCommandType.UDP) ? ProtocolType.Udp : ProtocolType.Tcp);
                s.Connect(address, Port);
                s.Send(msg);
            } catch (Exception e) {
                TraceQueue.Trace("Exception sending NetworkCommandKey data: " + e.Message, TracingLevel.Error, this);
            }
            finally {
                // The socket is closed whether the send succeeded or threw.
                if (s != null)
                    s.Close();
            }
        }
        /// <summary>
        /// The hash comes from the base key alone and ignores the four network fields.
        /// </summary>
        public override int GetHashCode() {
            return base.GetHashCode();
        }
    }
}
