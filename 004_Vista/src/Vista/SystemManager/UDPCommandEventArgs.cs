/*
 * Holds a command string together with the client IP endpoint it is paired with, both set by the
 * constructor.
 */
using System.Net;
using Vista.SystemManager.Net;

namespace Vista.SystemManager {
    public class UDPCommandEventArgs {

        public IPEndPoint Client;

        public string Command = string.Empty;

        public UDPCommandEventArgs(IPEndPoint client, string command) {
            Client = client;
            Command = command;
        }
    }
}
