using System;
using Vista.HAL;
using System.Drawing;
using Vista.Diagnostics;
using Common = FenvoRix;

namespace Vista.SystemManager.Cricket.LE.Packets
{
    /// <summary>
    /// Port configuration packet for a Spyder or Output module.  
    /// </summary>
    public class XPConfigPacket : Packet
	{
        #region Constants
        /// <summary>
        /// Accepted Source Monitor Dest X positions must be multiple of this value
        /// </summary>
        public const int SourceMonXPositionIncrements = 9;

        /// <summary>
        /// Still Server fill constant
        /// </summary>
        public const int StillServerInput = 0x20;

        /// <summary>
        /// Black fill constant
        /// </summary>
        public const int BlackDataInput = 0x21;
        #endregion

        /// <summary>
        /// The fill source is stored in the low byte and the cut source in the high byte of the
        /// same word, so each setter keeps the other half. Inputs above 255 are truncated to their
        /// low byte.
        /// </summary>
        public void SetVideoFillOutput(int output, int input)
        {
            this[output] = (UInt16)(this[output] & 0xFF00);
            this[output] = (UInt16)(this[output] | (byte)input);
        }

        public int GetVideoFillOutput(int output)
        {
            UInt16 val = this[output];

            return val & 0xFF;
        }

        public void SetVideoCutOutput(int output, int input)
        {
            this[output] = (UInt16)(this[output] & 0x00FF);
            this[output] = (UInt16)(this[output] | (UInt16)((input & 0xFF) << 8));
        }

        public int GetVideoCutOutput(int output)
        {
            return (this[output] >> 8) & 0xFF;
        }   

        /// <summary>
        /// Return cutout position on a Spyder XP input beyond 8 (logo inserters, etc.)
        /// </summary>
        /// <param name="inputIndex">The index within the packet of the input you want to get destination for.  This is 0-7.</param>
        /// <returns>The position to crop to on the Spyder XP for this input, or <see cref="Rectangle.Empty"/> if input is invalid.</returns>
        public Rectangle GetSourceMonDestPosition(int inputIndex)
        {
            // Returns Rectangle.Empty for an index outside 0-7.
            int index = this.getPacketIndexForSourceMonDest(inputIndex);

            if (index == -1)
                return Rectangle.Empty;

            return new Rectangle
            {
                Y = this[index],		//Top
                X = this[index + 1],		//Left
                Height = this[index + 2],	//Height
                Width = this[index + 3]
            };
        }

        /// <summary>
        /// Configure cutout position on a Spyder XP output beyond 8 (Still Server, logo inserters, etc.)
        /// </summary>
        /// <param name="inputIndex">Input index [0-7] You want to configure</param>
        /// <param name="destRect">Position of the image on the output</param>
        /// <remarks>Due to limitations in the firmware, any <see cref="Rectangle.X"/> value passed here should be a multiple of <see cref="SourceMonXPositionIncrements"/>.  If it is not, a 
        /// warning will be logged that cutout is misconfigured.</remarks>
        public void SetSourceMonDestPosition(int inputIndex, Rectangle destRect)
        {
            // A misaligned X is only logged, and the value is still written.
            if ((destRect.X % SourceMonXPositionIncrements) != 0)
            {
                string message = String.Format("SourceMon position for index {0} is invalid.  Image will be shifted.", inputIndex);
                TraceQueue.Trace(message, TracingLevel.Warning, this);
            }

            int index = this.getPacketIndexForSourceMonDest(inputIndex);
            if (index != -1)
            {
				// Stored order is Top, Left, Height, Width, not X first. The UInt16 casts wrap
				// negative values.
				this[index]		=	(UInt16)destRect.Y;
				this[index + 1]	=	(UInt16)destRect.X;
				this[index + 2]	=	(UInt16)destRect.Height;
				this[index + 3]	=	(UInt16)destRect.Width;
            }
        }
        /// <summary>
        /// Words 144-175: four words per input, so input 7 starts at 172.
        /// </summary>
        private int getPacketIndexForSourceMonDest(int inputIndex)
        {
            if (inputIndex < 0 || inputIndex > 7)
                return -1;

            return 144 + 4 * inputIndex;
        }
        
        /// <summary>
        /// Input 0 starts at word 16, with 16 words per input. SetFromInput writes 9 of them, and
        /// the index is not range checked.
        /// </summary>
        private int getPacketStartIndex(int inputIndexInPacket)
        {
            return (inputIndexInPacket * 16) + 16;
        }
		
		/// <summary>
		/// Populate the keyer settings of an input within the packet.
		/// </summary>
		/// <remarks>This method sets 9 consecutive values starting at the input's index.</remarks>
		public void SetFromInput(int indexInPacket, Common.InputConfig config)
		{
            if(config == null)
                return;

			int index		=	getPacketStartIndex(indexInPacket);
			// The colour components and mode are narrowed to a byte but stored in a full word.
			this[index]		=	(byte)config.KeyerMode;
			this[index+1]	= config.KeyColor.R;
			this[index+2]	= config.KeyColor.G;
			this[index+3]	= config.KeyColor.B;
			this[index+4]	=	config.KeyerMode == Common.KeyerMode.Color ? config.KeyColorGain : config.KeyGain;
			this[index+5]	=	config.KeyClip;
			this[index+6]	=	config.KeyRedWindow;
			this[index+7]	=	config.KeyGreenWindow;
			this[index+8]	=	config.KeyBlueWindow;
		}
	}
}
