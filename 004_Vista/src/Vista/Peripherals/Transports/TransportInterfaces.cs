/*
 * Transport abstractions. A base transport sends byte buffers, sends and then receives into a
 * reply buffer, and can be started and shut down. A serial variant adds port, baud, stop-bit and
 * parity settings. A multicast form sends or retrieves across a given set of transports.
 */
using System.Collections.Generic;

namespace Vista.Peripherals.Transports
{
    public enum Parity { None, Odd, Even }

    public enum TerminationType { Length, Value }

    public interface ITransport
    {
        /// <summary>
        /// SyncRoot is an object that callers can lock on to keep calls on one transport from
        /// overlapping.
        /// </summary>
        object SyncRoot { get; }
        bool Transmit(byte[] TransmitBuffer, params string[] Options);
        /// <summary>
        /// terminationType chooses between the Length and Value readings of terminationValue, and
        /// timeout bounds the wait for the reply.
        /// </summary>
        bool Retrieve(byte[] txData, byte[] rxData, TerminationType terminationType, int terminationValue, int timeout, params string[] Options);
        bool Startup();
        void Shutdown();
    }

    public interface ISerialTransport : ITransport
    {
        int Port { get; set; }
        int BaudRate { get; set; }
        int StopBits { get; set; }
        Parity Parity { get; set; }
    }

    public interface IMulticastTransport
    {
        bool Transmit(byte[] transmitBuffer, IEnumerable<IMulticastTransport> transports);
        bool Retrieve(byte[] txData, byte[] rxData, TerminationType terminationType, int terminationValue, int timeout, IEnumerable<IMulticastTransport> transports);
    }
}
