/*
 * Declares the contract that a USB link object offers. It covers connection and device properties,
 * endpoint timeout and raw transfer calls, and packet reads and writes addressed by frame, port,
 * packet type and three value arguments. It also covers vendor requests in both directions.
 * Several members come as overloads that differ only in byte versus int argument types, or in an
 * added size or mismatch argument.
 */
using Vista.HAL;
using Vista.Diagnostics;
using System.Threading;

namespace Vista.IO.USB
{
    public interface IUSBInterface
    {
        #region Properties
        /// <summary>
        /// Lock is exposed as an object, so callers can pass it to a C# lock statement to serialize
        /// their use of the interface.
        /// </summary>
        object Lock { get; }
        int DeviceCount { get; }
        byte MaxPower { get; }
        byte PortC { get; set; }
        byte FWVersion { get; }
        bool IsConnected { get; }
        bool IsHighSpeed { get; set; }
        bool IsOpen { get; }

        ushort VendorID { get; }
        bool Verbose { get; set; }
        #endregion

        #region Methods
        /// <summary>
        /// Specifics to USB driver
        /// </summary>
        void ClearInPackets();		// FD07

        /// <summary>
        /// Spider specific calls
        /// </summary>
        ulong EndPointGetTimeOut(byte ep);      // 08 / 64
        bool EndPointSetTimeOut(byte ep, ulong ms); // 08FF / 64
        /// <summary>
        /// buf and len are passed by ref, so an implementation can hand back a replaced buffer or a
        /// changed length through them.
        /// </summary>
        bool EndPointXferData(byte ep, ref byte[] buf, ref long len);   // 07F3

        IdentPacket GetIdent(int frameID, int portID);   // Spider Specific
        bool GetPacket(Packet pkt, byte frameID, byte port, PacketType type, byte val1, byte val2, byte val3);
        bool GetPacket(Packet pkt, int frameID, int port, PacketType type, int val1, int val2, int val3);
        /// <summary>
        /// This overload adds a size byte and a flag named suppressMisMatchError to the
        /// seven-argument byte form.
        /// </summary>
        bool GetPacket(Packet pkt, byte frameID, byte port, PacketType type, byte val1, byte val2, byte val3, byte size, bool suppressMisMatchError);
        bool GetPacket(Packet pkt, byte frameID, byte port, PacketType type, byte val1, byte val2, byte val3, byte size);
        bool GetPacket(Packet pkt, int frameID, int port, PacketType type, int val1, int val2, int val3, int size);
        bool GetPacket(Packet pkt, int frameID, int port, PacketType type);
        int Renumerate();
        int ResetIFDCM();
        /// <summary>
        /// The receive and transmit vendor requests share one signature, which passes the buffer by
        /// ref along with its length, a value word and an index word.
        /// </summary>
        int RxVendorRequest(int code, ref byte[] data, byte dataLen, ushort val, ushort index);
        void Shutdown();
        bool Startup();
        int TxVendorRequest(int code, ref byte[] data, byte dataLen, ushort val, ushort index);
        bool WritePacket(Packet pkt, byte frameID, byte port, PacketType type, byte val1, byte val2, byte val3);
        bool WritePacket(Packet pkt, int frameID, int port, PacketType type, int val1, int val2, int val3);
        bool WritePacket(Packet pkt, int frameID, int port, PacketType type);
        #endregion
    }
}
