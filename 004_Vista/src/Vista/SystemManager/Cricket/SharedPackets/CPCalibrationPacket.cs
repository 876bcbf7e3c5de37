using System;
using System.Drawing;

using Vista.HAL;
using FenvoRix;
using Vista.SystemManager.FrontPanel;

namespace Vista.SystemManager.Cricket.SharedPackets
{
	/// <summary>
	/// Serializable data structure, used by both Cricket and PC applications 
	/// to transmit the state of all NVRAM stored calibration constants.  This
	/// structure assumes an RGB based hardware and a 16 entry palette directly
	/// matching VMS's PaletteData without an index.
	/// </summary>
    [Serializable]
	public class CPCalibrationPacket : Vista.HAL.Packet
	{
		#region Public properties

		/// <summary>
		/// Single action to prom any part of calibration data.
        /// (RAW)
		/// </summary>
		public CalPromAccess PromCommand
		{
            // Word 0 of the packet holds the prom command; every property here reads or writes one
            // fixed 16-bit word.
            get { return (CalPromAccess)this[0]; }
            set { this[0] = (ushort)value; }
		}

		/// <summary>
		/// Unique hardware identifier
        /// (RAW)
		/// </summary>
		public UInt16 Serial
		{
            get { return this[1]; }
            set { this[1] = value; }
		}

		/// <summary>
		/// Version number of current hardware product
        /// (RAW)
		/// </summary>
		public UInt16 HWVersion
		{
            // Word 2 is skipped; the hardware version sits at word 3.
            get { return this[3]; }
            set { this[3] = value; }
		}

		/// <summary>
		/// Dim level (%)
        /// (RAW)
		/// </summary>
		public UInt16 GlobalDimLevel
		{
            get { return this[4]; }
            set { this[4] = value; }
		}

		/// <summary>
		/// Blink interval (Hz)
        /// (RAW)
		/// </summary>
		public UInt16 BlinkInterval
		{
            get { return this[5]; }
            set { this[5] = value; }
        }

        /// <summary>
        /// Board type installed on KeyStrip0
        /// (RAW)
        /// </summary>
        public CalBoardType Port0Type
        {
            get { return (CalBoardType)this[6]; }
            set { this[6] = (UInt16)value; }
        }

        /// <summary>
        /// Board type installed on KeyStrip1
        /// (RAW)
        /// </summary>
        public CalBoardType Port1Type
        {
            get { return (CalBoardType)this[7]; }
            set { this[7] = (UInt16)value; }
        }

        /// <summary>
        /// Board type installed on KeyStrip2
        /// (RAW)
        /// </summary>
        public CalBoardType Port2Type
        {
            get { return (CalBoardType)this[8]; }
            set { this[8] = (UInt16)value; }
        }

		/// <summary>
		/// Intensity of backlight as it would appear through softkey or PC preview panel
        /// (RAW)
		/// </summary>
		public UInt16 GlobalBackLight
		{
            // Backlight and contrast sit at words 42 and 43, just past the palette, which fills
            // words 10 to 41.
            get { return this[42]; }
            set { this[42] = value; }
		}

		/// <summary>
		/// Graphic display contrast as it would appear on a PC or Vista hardware
        /// (RAW)
		/// </summary>
		public UInt16 GlobalContrast
		{
            get { return this[43]; }
            set { this[43] = value; }
		}

		#endregion

		#region CPCalibrationPacket constants

		/// <summary>
		/// 16 normal colors on normal hardware.  10 changeable and 6 static on Cardium
		/// </summary>
		public const int ColorPaletteEntries = 16;	

		#endregion

		#region Color Pallete

		public Color GetColorPaletteEntry(int paletteIndex)
		{
            int streamStartIndex = getStreamStartIndex(paletteIndex);
			// The first word holds red in its low byte; its high byte is ignored on read.
			UInt16 redAndOffset = this[streamStartIndex];
			UInt16 blueAndGreenOffset = this[streamStartIndex + 1];

            byte redValue   = (byte)(redAndOffset);                        //low 8 bits
            // The second word packs green in the high byte and blue in the low byte, e.g. 0x80FF
            // gives green 128, blue 255.
            byte greenValue = (byte)(blueAndGreenOffset >> 8);             //high 8 bits
            byte blueValue  = (byte)(blueAndGreenOffset);                  //low 8 bits
		
			return Color.FromArgb(redValue, greenValue, blueValue );
		}

		public void SetColorPaletteEntry(int paletteIndex, Color value)
		{
            // The write clears the high byte of the red word and drops the alpha channel; the read
            // back returns a fully opaque colour.
            UInt16 redAndOffset = (UInt16)value.R;
            UInt16 blueAndGreenOffset = (UInt16)value.B;
            blueAndGreenOffset |= (UInt16)(value.G << 8);

            int streamStartIndex = getStreamStartIndex(paletteIndex);
			this[streamStartIndex] = redAndOffset;
            this[streamStartIndex + 1] = blueAndGreenOffset;
		}

        private int getStreamStartIndex(int colorPaletteIndex)
        {
            // Each palette entry takes two words starting at word 10; entry 3 starts at 10 + 3*2 =
            // 16, and entry 15 ends at word 41. No range check is made on the index.
            return 10 + (colorPaletteIndex * 2);
        }

		#endregion


		#region Packet Methods

		/// <summary>
		/// Load calibration data with reasonable default values.
		/// </summary>
		private void LoadDefaults()
		{
			BlinkInterval = 100;
			GlobalBackLight = 128;
			GlobalContrast = 128;
			GlobalDimLevel = 90;

            Port0Type = CalBoardType.Key2x8LCD;
            Port1Type = CalBoardType.Key2x8LCD;
            Port2Type = CalBoardType.Key4x4LCD;

            // Copies only as many hardware colours as both the palette and the list allow, so a
            // shorter list leaves later entries unset.
            for (int i = 0; i < Math.Min(ColorPaletteEntries, CricketColorPalette.HardwareColors.Count); i++)
            {
                SetColorPaletteEntry(i, CricketColorPalette.HardwareColors[i]);
            }
		}
		/// <summary>
		/// Each read builds a new packet, so callers may change the result without affecting other
		/// defaults.
		/// </summary>
		public static CPCalibrationPacket Default
		{
			get
			{
				CPCalibrationPacket val = new CPCalibrationPacket();
				val.LoadDefaults();
				return val;
			}
		}

		#endregion

	}
}
