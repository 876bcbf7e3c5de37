using System;
using System.Linq;

using Vista.Runtime.Serialization;
using System.Drawing;

namespace Vista.Controller.Net
{
    /* Base Ethernet packet class */
    public class IPPacket
    {
        #region IPPacket Variables
        /* Raw Data Block */
        protected byte[] data;
        #endregion

        #region IPPacket Properties
        public IPPacketType Type
        {
            get { return (IPPacketType)data[0]; }
            set { data[0] = (byte)value; }
        }
        public byte[] Data
        {
            get { return (data); }
            set { data = value; }
        }
        #endregion

        #region IPPacket Functions
        public IPPacket(int size)
        {
            // A size of 0 leaves data null. The caller must assign Data before any property is
            // touched.
            if (size == 0)
                return;

            data = new byte[size];
        }

        public IPPacket()
        {
            data = new byte[128];
        }

        /// <summary>
        /// An easy way to read or write a ushort to the byte
        /// array
        /// </summary>
        public ushort this[int index]
        {
            // The indexer is big-endian, high byte at index, whereas the USB PROM code packs
            // values little-endian. It touches both index and index+1.
            get { return ((ushort)(data[index + 1] | (data[index] << 8))); }
            set
            {
                data[index + 1] = (byte)(value & 0xFF);
                data[index] = (byte)(value >> 8);
            }
        }
        #endregion
    }

    /* This is the config packet specific class */
    [Serializable]
    public class IPConfigPacket : IPPacket
    {
        #region IPConfigPacket Constants
        /* 128 byte config packet */
        public const int SIZE = 128;
        /* Start location of the config data */
        public const int CFG_START = 12;
        #endregion

        #region IPConfigPacket Properties
        /// <summary>
        /// The ushort fields each occupy two bytes at the offset given, so neighbouring offsets
        /// must stay at least 2 apart.
        /// </summary>
        [RegularXmlSerializable(false)]
        public ushort PromAccess
        { get { return this[8]; } set { this[8] = value; } }
        // harness setup 
        [RegularXmlSerializable(false)]
        public ushort ModuleType
        { get { return this[14]; } set { this[14] = value; } }
        [RegularXmlSerializable(false)]
        public ushort HWVersion
        { get { return this[16]; } set { this[16] = value; } }
        /* Display Dim/Blink */
        [RegularXmlSerializable(false)]
        public ushort DimLevel
        { get { return this[18]; } set { this[18] = value; } }
        [RegularXmlSerializable(false)]
        public ushort BlinkRate
        { get { return this[20]; } set { this[20] = value; } }
        /* Controller stuff */
        [RegularXmlSerializable(false)]
        public byte LCDBackLight
        { get { return data[120]; } set { data[120] = value; } }
        [RegularXmlSerializable(false)]
        public byte LCDContrast
        { get { return data[121]; } set { data[121] = value; } }
        [RegularXmlSerializable(false)]
        public byte JoyXZeroWindow
        { get { return data[122]; } set { data[122] = value; } }
        [RegularXmlSerializable(false)]
        public byte JoyYZeroWindow
        { get { return data[123]; } set { data[123] = value; } }
        [RegularXmlSerializable(false)]
        public byte JoyZZeroWindow
        { get { return data[124]; } set { data[124] = value; } }
        [RegularXmlSerializable(false)]
        public byte TBarRailWindow
        { get { return data[125]; } set { data[125] = value; } }
        [RegularXmlSerializable(false)]
        public byte NoConnectTimeout
        { get { return data[126]; } set { data[126] = value; } }
        [RegularXmlSerializable(false)]
        public ushort SerialNum
        { get { return this[CFG_START]; } set { this[CFG_START] = value; } }
        #endregion

        #region ConfigPacket Functions
        /// <summary>
        /// Create a Configuration packet with default data
        /// </summary>
        public IPConfigPacket()
            : base(SIZE)
        {
            DimLevel = 60;

            LCDBackLight = 20;
            LCDContrast = 20;
            JoyXZeroWindow = 4;
            JoyYZeroWindow = 4;
            JoyZZeroWindow = 4;
            TBarRailWindow = 5;
        }

        /// <summary>
        /// Create a configuration packet using an existing data array
        /// </summary>
        /// <param name="data">The input data to construct the packet with</param>
        public IPConfigPacket(byte[] data)
            : base(0)
        {
            // The array is used as given, not copied, and its length is not checked against SIZE.
            this.data = data;
        }

        /// <summary>
        /// Get the board type for the given segment
        /// </summary>
        /// <param name="port">The port (segment) to query</param>
        /// <returns>The type from the configuration packet</returns>
        public byte GetBoardType(int port)
        {
            // Board types are one byte per port starting at byte 22. A port large enough to go
            // past the array throws.
            return (data[22 + port]);
        }

        /// <summary>
        /// Set the desired segment (port) to the specified type
        /// </summary>
        /// <param name="port">The port (segment) to configure</param>
        /// <param name="cfg">The type to configure the specified port to</param>
        public void SetBoardType(int port, PortStatus cfg)
        {
            data[22 + port] = (byte)cfg;
        }

        /// <summary>
        /// Set the desired palette color to the indicated array.
        /// </summary>
        /// <param name="index">The index of the color. Goes from 0-15</param>
        /// <param name="color">The color to store at the index</param>
        public void SetPaletteColor(int index, Color color)
        {
            // Each palette entry is 4 bytes starting at 56: one unused byte, then R, G, B. For
            // example, index 15 uses bytes 116-119, just below LCDBackLight at 120.
            int pos = 56 + (index * 4);

            data[pos++] = 0;
            data[pos++] = color.R;
            data[pos++] = color.G;
            data[pos] = color.B;
        }

        /// <summary>
        /// Get the palette color stored at the given index
        /// </summary>
        public Color GetPaletteColor(int index)
        {
            int pos = 56 + (index * 4);

            pos++;  // skip the unused alpha byte
            byte r = data[pos++];
            byte g = data[pos++];
            byte b = data[pos];

            // The alpha byte is skipped, so colours always come back fully opaque.
            return (Color.FromArgb(r, g, b));
        }
        #endregion
    }
}
