using System;
using Vista.HAL;

namespace Vista.SystemManager.Cricket.LE.Packets
{
    /// <summary>
    /// Each item holds paired values for two ports: the lower index serves even port IDs, the next
    /// one odd port IDs.
    /// </summary>
    [Serializable]
    public class OutputStatusPacket : Packet
    {
        private bool isEvenPort
        {
            // Port parity selects which of the paired items each property reads.
            get { return ((PortID % 2) == 0); }
        }
        //Actual VTotal - 1 - Even     2 - Odd
        public ushort ActualVTotal
        {
            get { return (isEvenPort ? this[19] : this[20]); }
        }
        //Frame Locked  1 - Even      2 - Odd
        public bool FrameLocked
        {
            get { return (isEvenPort ? this[21] : this[22]) > 0 ? true : false; }
        }
        // Frame Lockable 1 - Even    2 - Odd
        public bool FrameLockable
        {
            get { return (isEvenPort ? this[23] : this[24]) > 0 ? true : false;}
        }
        //Local Temp 
        public ushort LocalTemp
        {
            get { return this[25]; }
        }
        //Remote Temp
        public ushort RemoteTemp
        {
            get { return this[26]; }
        }
        //Vphase Delay         1  - Even       2 - Odd
        public ushort VPhaseDelay
        {
            get { return isEvenPort ? this[29] : this[30]; }
        }
        //Lost Lock            1 - Even      2 - Odd
        public bool LostLockHasOccurred
        {
            // Only a value of exactly 1 counts as true here, while FrameLocked and FrameLockable
            // accept any non-zero value.
            get { return (isEvenPort ? this[31] : this[32]) == 1 ? true : false; }
        }
        //Lost reference    1 - Even       2 - Odd
        public bool LostReferenceHasOccurred
        {
            get { return (isEvenPort ? this[33] : this[34]) == 1 ? true : false; }
        }
        //HDCP Authenticated 1 - Even     2 - Odd
        public bool HdcpAuthenticated
        {
            get { return (isEvenPort ? this[40] : this[41]) == 1 ? true : false; }
        }
        //Hdcp Connection - A call into 2 calls
        //Item 42 Even and Item 43 Odd
        //Item 44 Even and Item 45 Odd
        //If item 42 is true, then an input is connected to the output.
        //  If item 44 is true, then it is connected to a repeater
        //  If it is false, but item 42 is true, then it is a reciever and not a repeater.
        public HdcpOutputConnectionStatus HdcpConnection
        {
            get {
                // Repeater status is read only once the connected flag is set; a disconnected port
                // never reports a repeater.
                bool connected = isEvenPort ? this[42] == 1 : this[43] == 1;
                if (!connected)
                    return HdcpOutputConnectionStatus.NotConnected;
                bool repeater = isEvenPort ? this[44] == 1 : this[45] == 1;
                if (repeater)
                    return HdcpOutputConnectionStatus.ConnectedToRepeater;
                return HdcpOutputConnectionStatus.ConnectedToReceiver;
            }
        }
        //B11 of Item 46 (for even), Item 47 for odd, is exceeded cascade.
        public bool HdcpMaxRepeaterCascadeExceeded
        {
            get
            {
                ushort bits = isEvenPort ? this[46] : this[47];
                // Bit 11 of the per-port HDCP status item.
                return (bits & (1 << 11)) > 0;
            }
        }
        //Bit 8,9,10 of Item 46 for even and Item 47 for odd, is repeater depth
        public int HdcpRepeaterDepth
        {
            get
            {
                ushort bits = isEvenPort ? this[46] : this[47];
                // Bits 8..10 give a depth from 0 to 7; for example 0x0300 gives 3.
                int ret = (bits >> 8) & 0x7;
                return ret;
            }
        }
        //B7 of Item 46 (for even), Item 47 (for odd) indicates count exceeded
        public bool HdcpMaxDeviceCountExceeded
        {
            get
            {
                ushort bits = isEvenPort ? this[46] : this[47];
                return (bits & (1 << 7)) > 0;
            }
        }
        // B0..B6 of Item 46 (for even) and Item 47 (for odd) is the device count
        public int HdcpDeviceCount
        {
            get
            {
                ushort bits = isEvenPort ? this[46] : this[47];
                // The low seven bits give a device count from 0 to 127; bit 7 is the separate
                // overflow flag.
                int d = bits & 0x7F;
                return d;
            }
        }
        //B0 of Item 48 is for B0 of item 49 and 50
        //B1 of Item 48 is for B1 of items 49 and 50
        public bool HdcpInterruptTriggered
        {
            get {
                // Both ports share item 48: bit 0 belongs to the even port and bit 1 to the odd
                // port.
                return isEvenPort ? (this[48] & 0x1) > 0 : (this[48] & 0x2) > 0;
            }
        }
        //Item 49 is for even, Item 50 is for odd
        public HdcpOutputConnectionState HdcpConnectionState
        {
            get { return isEvenPort ? (HdcpOutputConnectionState)this[49]: (HdcpOutputConnectionState)this[50]; }
        }
        //Items 51 and 52 are for even, Items 53 and 54 are for odd - Auth failures.
        public int HdcpConnectionRetries
        {
            get
            {
                ushort low = isEvenPort ? this[51] : this[53];
                ushort high = isEvenPort ? this[52] : this[54];
                // Two 16-bit halves are joined into one count; for example low 5 and high 1 give
                // 65541. A high half of 0x8000 or more makes the result negative.
                int d = low | (high << 16);
                return d;
            }
        }
    }
}
