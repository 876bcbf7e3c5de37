using System;

namespace Vista.HAL.Spider
{
    /// <summary>
    /// Program packet (PacketType.PgmPacket) of the control module: word 0 sets the frame ID the
    /// module answers to, word 1 the port flags, one bit per module port, where a set bit
    /// disables that port's receiver.
    /// </summary>
    [Serializable]
    public class ProgramPacket : Packet
    {
        public ProgramPacket()
        {
            Size = 16;
        }

        public int FrameIDWrite
        {
            get { return this[0]; }
            set { this[0] = (ushort)value; }
        }

        public ushort PortFlags
        {
            get { return this[1]; }
            set { this[1] = value; }
        }
    }
}
