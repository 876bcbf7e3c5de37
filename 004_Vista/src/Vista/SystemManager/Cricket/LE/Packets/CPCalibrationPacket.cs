using System;
using Vista.HAL;
using System.Xml.Serialization;
using System.Drawing;
using Vista.SystemManager.FrontPanel;

namespace Vista.SystemManager.Cricket.LE.Packets
{
	/// <summary>
	/// Represents a control packet that is used to prepare the control processor's fastprom for use.
	/// </summary>
	/// <remarks>
	/// Not all packet fields are guaranteed to have documentation.
	/// </remarks>
	[Serializable]
	public class CPCalibrationPacket : Packet
	{

		/// <summary>
		/// Maximum number of color entries supported by the control processor.
		/// </summary>
		public const int ColorPaletteEntries = 16;

		/// <summary>
		/// The command that should be performed on the control processor's fast prom.
		/// </summary>
		public CalPromAccess PromCommand
		{
			// Each property maps one word of the packet: 0 is the command, 1 the serial, 3 the
			// hardware version, 4 to 8 the dimmer, blink and port types, and 42 and 43 the LCD
			// values.
			get { return (CalPromAccess)this[0]; }
			set { this[0] = (ushort)value; }
		}

		/// <summary>
		/// The serial number of the control processor board.
		/// </summary>
		public ushort Serial
		{
			get { return this[1]; }
			set { this[1] = value; }
		}

		/// <summary>
		/// The version of the control processor.
		/// </summary>
		/// <remarks>
		/// At the firmware level, a panel controler is a universal component that can power all
		/// Cricket-LE models from the RC track through the legacy Fantom. Since all the panel
		/// controller hardware revisions supersede the earliest AOS I bits, the hardware
		/// revision level uniquely identifies the model of light panel being powered, as below.
		/// The software may query the hardware revision at startup to configure itself for the
		/// appropriate model of light panel. The hardware version shall be an unsigned integer.
		/// Reserved Hardware Revision Levels:
		/// 	01 	Depecated Panel Controller, AOS I
		/// 	02	Missile
		/// 	03	Reserved
		/// 	04	Rock Tracker
		/// 	05	Future panel for Music Ranger or TBD
		/// 	06	Reserved for future model
		/// 	07	Future panel for Boulder, Fantom or TBD
		/// 	08-10	Reserved for future models
		/// 	11	Hardware designed for industrial applications
		/// 	12-15	Reserved for future models
		/// 	16+	Rock Tracker (and “expanded later” boards)
		/// </remarks>
		public ushort HWVersion
		{
			get { return this[3]; }
			set { this[3] = value; }
		}

		/// <summary>
		/// The global dimmer level.
		/// </summary>
		public ushort GlobalDimLevel
		{
			get { return this[4]; }
			set { this[4] = value; }
		}

		/// <summary>
		/// The number of centiseconds between blink refreshes.
		/// </summary>
		public ushort BlinkInterval
		{
			get { return this[5]; }
			set { this[5] = value; }
		}

		/// <summary>
		/// The type of RS-485 child board attached to serial port 0 on the control processor.
		/// </summary>
		public CalBoardType Port0Type
		{
			get { return (CalBoardType)this[6]; }
			set { this[6] = (ushort)value; }
		}

		/// <summary>
		/// The type of RS-485 child board attached to serial port 1 on the control processor.
		/// </summary>
		public CalBoardType Port1Type
		{
			get { return (CalBoardType)this[7]; }
			set { this[7] = (ushort)value; }
		}

		/// <summary>
		/// The type of RS-485 child board attached to serial port 2 (typically the LCD port) on the control processor.
		/// </summary>
		public CalBoardType Port2Type
		{
			get { return (CalBoardType)this[8]; }
			set { this[8] = (ushort)value; }
		}

        /// <summary>
        /// Gets or sets the LCD global backlight value.
        /// </summary>
        public ushort GlobalBackLight
        {
            get { return this[42]; }
            set { this[42] = value; }
        }
        
        /// <summary>
        /// Gets or sets the LCD global contrast value.
        /// </summary>
        public ushort GlobalContrast
        {
            get { return this[43]; }
            set { this[43] = value; }
        }

        /// <summary>
		/// Gets a color palette entry.
		/// </summary>
		/// <param name="paletteIndex">Index of color palette entry to read.</param>
        /// <returns>The color stored in the entry.</returns>
        public Color GetColorPaletteEntry(int paletteIndex)
        {
            // Each palette entry takes two words: red in the low byte of the first, then green in
            // the high byte and blue in the low byte of the second.
            int index = this.getStreamStartIndex(paletteIndex);
            ushort r = this[index];
            ushort b = this[index + 1];
            byte red = (byte)r;
            byte green = (byte)(b >> 8);
            byte blue = (byte)b;
            return Color.FromArgb(red, green, blue);
        }
        
        /// <summary>
		/// Sets a color palette entry.
		/// </summary>
		/// <param name="paletteIndex">Index of color color palette entry to update.</param>
        /// <param name="value">New color value.</param>
		public void SetColorPaletteEntry(int paletteIndex, Color value)
		{
			ushort r = value.R;
            ushort b = value.B;
            // Green is shifted into the high byte; for example, G = 0x12 and B = 0x34 give 0x1234.
            b |= (ushort)(value.G << 8);
            int index = this.getStreamStartIndex(paletteIndex);
            this[index] = r;
            this[index + 1] = b;
        }

		/// <summary>
		/// Calculates the stream index of the record containing a color palette entry.
		/// </summary>
		/// <param name="colorPaletteIndex">Control processor color color palette index to look for.</param>
		/// <returns>Stream index.</returns>
		private int getStreamStartIndex(int colorPaletteIndex)
		{
			// Palette entries start at word 10, two words each, so entry 15 occupies words 40 and
			// 41, just before GlobalBackLight at 42.
			return 10 + colorPaletteIndex * 2;
		}
		
		/// <summary>
		/// Loads a default set of packets into a calibration packet.
		/// </summary>
		/// <remarks>
		/// This method does not reset Serial or HWVersion properties.
		/// </remarks>
        private void LoadDefaults()
        {
            this.BlinkInterval = 100;
            this.GlobalBackLight = 128;
            this.GlobalContrast = 128;
            this.GlobalDimLevel = 90;
            this.Port0Type = CalBoardType.Key2x8LCD;
            this.Port1Type = CalBoardType.Key2x8LCD;
            this.Port2Type = CalBoardType.Key4x4LCD;
            // The palette is capped at 16 entries so extra hardware colours never spill into the
            // LCD words.
            int colors = Math.Min(ColorPaletteEntries, FrontPanel.CricketColorPalette.HardwareColors.Count);
            for (int index = 0; index < colors; ++index)
                this.SetColorPaletteEntry(index, FrontPanel.CricketColorPalette.HardwareColors[index]);
        }
		/// <summary>
		/// Gets a default set of values for a control processor calibration packet.
		/// </summary>
        public static CPCalibrationPacket Default
        {
            get
            {
                CPCalibrationPacket packet = new CPCalibrationPacket();
                packet.LoadDefaults();
                return packet;
            }
        }
    }
}
