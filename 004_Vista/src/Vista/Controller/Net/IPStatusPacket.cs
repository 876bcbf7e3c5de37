namespace Vista.Controller.Net
{
    /// <summary>
    /// Status packet a network console sends: the packet type, the console's revision count and
    /// the number of queued control commands in the header, the port statuses (IPPortStatus)
    /// after it and the queued commands (UICueCmd, four bytes each) from byte UICueCmd.START on.
    /// </summary>
    public class IPStatusPacket : IPPacket
    {
        public const int SIZE = 512;

        /// <summary>
        /// The most commands the packet has room for.
        /// </summary>
        public const int MAX_UI_CMDS = (SIZE - UICueCmd.START) / UICueCmd.LENGTH;

        public IPStatusPacket()
            : base(SIZE)
        {
        }

        /// <summary>
        /// Uses the received bytes as they are, without copying.
        /// </summary>
        public IPStatusPacket(byte[] data)
            : base(0)
        {
            this.data = data;
        }

        public byte PktType
        {
            get { return data[0]; }
            set { data[0] = value; }
        }

        /// <summary>
        /// Counts up each time the console's state changes; 0 or 1 after a console restart.
        /// </summary>
        public byte Revision
        {
            get { return data[1]; }
            set { data[1] = value; }
        }

        public int UICmdCount
        {
            get { return data[2]; }
            set { data[2] = (byte)value; }
        }

        public UICueCmd GetUICmd(int index)
        {
            return new UICueCmd(data, index);
        }

        /// <summary>
        /// Stores one queued command in the layout UICueCmd reads: port, control, then the value
        /// high byte first.
        /// </summary>
        public void SetUICmd(int index, byte portID, byte controlID, ushort controlValue)
        {
            int i = UICueCmd.START + (UICueCmd.LENGTH * index);
            data[i++] = portID;
            data[i++] = controlID;
            data[i++] = (byte)(controlValue >> 8);
            data[i] = (byte)(controlValue & 0xFF);
        }
    }
}
