/*
 * Read-only view of an identification packet that exposes slots 1 to 6 as the serial number, three
 * version numbers and host and module packet counters.
 */
using System;

namespace Vista.HAL.Spider
{
    [Serializable()]
    public class SpyderIdentPacket : IdentPacket
    {
        public UInt16 SerialNumber { get { return base[1]; } }
        public UInt16 HardwareVersion { get { return base[2]; } }
        public UInt16 VirtualHardwareVersion { get { return base[3]; } }
        public UInt16 FirmwareVersion { get { return base[4]; } }
        public UInt16 HostPacketsRX { get { return base[5]; } }
        public UInt16 ModulePacketsTX { get { return base[6]; } }
    }
}
