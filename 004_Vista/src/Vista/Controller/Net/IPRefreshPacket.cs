using System.Net.Sockets;

/***********************
 *  Vista Controller Network Packet
 * 
 * 
 ***********************/
namespace Vista.Controller.Net
{
    /// <summary>
    /// Refresh packet sent to a network console: after the type and revision bytes, up to eight
    /// port blocks, each the port number, sixteen button words and the display text. A button
    /// word is laid out as in the panel config packet: blink colour in bits 0-3, colour in bits
    /// 4-7, bit 8 Blink2x and bit 9 Dim.
    /// </summary>
    public class IPRefreshPacket : IPPacket
    {
        public const int PORT_COUNT = 8;
        public const int HEADER_SIZE = 4;
        public const int TEXT_SIZE = 80;
        public const int PORT_SIZE = 2 + (Modules.Segment.ButtonCount * 2) + TEXT_SIZE;
        public const int SIZE = HEADER_SIZE + (PORT_COUNT * PORT_SIZE);

        public IPRefreshPacket()
            : base(SIZE)
        {
        }

        public byte Revision
        {
            get { return data[1]; }
            set { data[1] = value; }
        }

        /// <summary>
        /// Fills port block slot (0 to 7) from the segment; a null segment or a slot out of range
        /// leaves the packet as it is.
        /// </summary>
        public void AddPortRefresh(Modules.Segment seg, int slot)
        {
            if (seg == null || slot < 0 || slot >= PORT_COUNT)
                return;

            int pos = HEADER_SIZE + (slot * PORT_SIZE);
            this[pos] = (ushort)seg.PortID;
            pos += 2;

            for (int i = 0; i < Modules.Segment.ButtonCount; i++)
            {
                Modules.ColorButton button = seg.GetButton(i);
                ushort value = 0;
                value |= (ushort)(button.BlinkColor & 0x0F);
                value |= (ushort)((button.Color & 0x0F) << 4);
                if (button.Blink2x)
                    value |= 0x100;
                if (button.Dim)
                    value |= 0x200;
                this[pos] = value;
                pos += 2;
            }

            string text = seg.GetDisplayText();
            for (int i = 0; i < TEXT_SIZE; i++)
                data[pos + i] = (byte)(i < text.Length ? text[i] : ' ');
        }
    }
}
