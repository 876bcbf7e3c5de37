/*
 * Enumerations and a delegate for the controller network link: packet type codes, a handler that
 * takes a refresh packet, per-port status codes and self-test results.
 */
using System.Net.Sockets;

/***********************
 *  Vista Controller Network Packet
 * 
 * 
 ***********************/
namespace Vista.Controller.Net
{
    public enum IPPacketType : int
    {
        Refresh = 0xc1,
        Config = 0xc2,
        Status = 0xc3
    }


    public delegate void RefreshPacketHandler(IPRefreshPacket pkt);

    /// <summary>
    /// Codes 0x01 to 0x04 name the kind of module on a port, while 0xFC to 0xFF, at the top of the
    /// byte range, mark faults and configuring.
    /// </summary>
    public enum PortStatus : int
    {
        Disabled = 0x00,
        Mod_2x8D = 0x01,
        Mod_4x4D = 0x02,
        Mod_4x4 = 0x03,
        Mod_EncAnalogD = 0x04,

        LCD_Timeouts = 0xFC,
        ChkSumErrors = 0xFD,
        NoResponse = 0xFE,
        Configuring = 0xFF
    }

    public enum TestResult_I2CProm { Pass, BusNotReady, BusReadyNoAck, BusNotReadyNoAck }

    public enum TestResult_LXT972A { Pass, Fail }

}
