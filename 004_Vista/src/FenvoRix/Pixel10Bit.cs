namespace FenvoRix
{
    /// <summary>
    /// Represents a 10 bit
    /// </summary>
    public class Pixel10Bit
    {
        /// <summary>
        /// Each channel is held to 10 bits, range 0 to 1023; setters mask with 0x3ff and silently
        /// drop higher bits.
        /// </summary>
        private ushort red;
        private ushort green;
        private ushort blue;

        /// <summary>
        /// Gets or sets the red component of this instance.
        /// </summary>
        /// <value>The red component of this instance.</value>
        public ushort Red
        {
            get { return this.red; }
            set { this.red = (ushort)(value & 0x3ff); }
        }
        /// <summary>
        /// Gets or sets the green component of this instance.
        /// </summary>
        /// <value>The green component of this instance.</value>
        public ushort Green
        {
            get { return this.green; }
            set { this.green = (ushort)(value & 0x3ff); }
        }
        /// <summary>
        /// Gets or sets the blue component of this instance.
        /// </summary>
        /// <value>The blue component of this instance.</value>
        public ushort Blue
        {
            get { return this.blue; }
            set { this.blue = (ushort)(value & 0x3ff); }
        }

        /// <summary>
        /// Gets or sets the red byte of this instance.
        /// </summary>
        /// <value>The red byte.</value>
        public byte RedByte
        {
            // Keeps the top 8 of the 10 bits, so 1023 gives 255 and the low two bits are lost.
            get { return (byte)(this.Red >> 2); }
            // Setting a byte leaves the low two bits zero, so 255 becomes 1020, not 1023.
            set { Red = (ushort)(value << 2); }
        }
        /// <summary>
        /// Gets or sets the green byte of this instance.
        /// </summary>
        /// <value>The green byte.</value>
        public byte GreenByte
        {
            get { return (byte)(this.Green >> 2); }
            set { Green = (ushort)(value << 2); }
        }
        /// <summary>
        /// Gets or sets the blue byte of this instance.
        /// </summary>
        /// <value>The blue byte.</value>
        public byte BlueByte
        {
            get { return (byte)(this.Blue >> 2); }
            set { Blue = (ushort)(value << 2); }
        }

        /// <summary>
        /// Gets or sets the 32 bit representation of this color value.
        /// </summary>
        /// <value>A 32 bit representation of this instance.</value>
        public uint Word32
        {
            // Packs blue in bits 0 to 9, green in 10 to 19 and red in 20 to 29; bits 30 and 31 are
            // always zero.
            get { return this.Blue | (uint)this.Green << 10 | (uint)this.Red << 20; }
            set
            {
                // Bits 30 and 31 of the input are ignored by the masks, so reading Word32 back may
                // differ from the value set.
                this.Red = (ushort)(value >> 20 & 0x3ff);
                this.Green = (ushort)(value >> 10 & 0x3ff);
                this.Blue = (ushort)(value & 0x3ff);
            }
        }

        /// <summary>
        /// Gets the low word of this instance.
        /// </summary>
        /// <value>The least-significant word of this instance.</value>
        public ushort LSW
        {
            // Splits the packed word in two; for example Word32 0x3FFFFFFF gives LSW 0xFFFF and
            // MSW 0x3FFF.
            get { return (ushort)(Word32 & 0xffff); }
        }
        /// <summary>
        /// Gets the high word of this instance.
        /// </summary>
        /// <value>The most-significant word of this instance.</value>
        public ushort MSW
        {
            get { return (ushort)(Word32 >> 16 & 0xffff); }
        }

        /// <summary>
        /// Instantiates a new instance of the 10-bit pixel class.
        /// </summary>
        public Pixel10Bit(ushort red, ushort green, ushort blue)
        {
            this.Red = red;
            this.Green = green;
            this.Blue = blue;
        }

        /// <summary>
        /// Instantiates a new instance of the 10-bit pixel class.
        /// </summary>
        public Pixel10Bit(byte red, byte green, byte blue)
        {
            // Scales 8-bit input to 10 bits the same way as the byte properties, so 255 becomes
            // 1020.
            this.Red = (ushort)(red << 2);
            this.Green = (ushort)(green << 2);
            this.Blue = (ushort)(blue << 2);
        }

        /// <summary>
        /// Instantiates a new instance of the 10-bit pixel class.
        /// </summary>
        public Pixel10Bit(uint word)
        {
            this.Word32 = word;
        }

        /// <summary>
        /// Instantiates a new instance of the 10-bit pixel class.
        /// </summary>
        public Pixel10Bit(ushort low, ushort high)
        {
            // The inverse of LSW and MSW: the high word supplies the upper 16 bits of the packed
            // value.
            this.Word32 = low | (uint)high << 16;
        }
    }
}
