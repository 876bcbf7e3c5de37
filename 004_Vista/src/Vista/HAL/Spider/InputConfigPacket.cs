/*
 * Builds the word-indexed input configuration packet sent for a layer. The typed properties read
 * or set single words, or pairs of words, after the packet is built. Freeze flags use a pair: 1/0
 * when enabled and 0/4 when not. Boolean getters treat any word other than 1 as false.
 * SetFromLayer fills most of words 0 to 64 from the layer's InputConfig, the layer's pixel space,
 * and, for Spider layers only, the layer's last status packet. Properties set after SetFromLayer
 * override the values it wrote.
 */
using System;

namespace Vista.HAL.Spider
{
    [Serializable]
    public class InputConfigPacket : Packet
    {
        /// <summary>
        /// Reused on every SetFromLayer call. Calc must run before the Hardware coefficients are
        /// read.
        /// </summary>
        private FenvoRix.InputConfigColorMatrix matrix = new FenvoRix.InputConfigColorMatrix();

        public InputConfigPacket()
            : base()
        {
        }

        public bool InProcFBFreeze
        {
            // Only word 25 is read; the partner word 26 is written only by the setter.
            get { return this[25] == 1; }
            set
            {
                if (value)
                {
                    this[25] = 1;
                    this[26] = 0;
                }
                else
                {
                    this[25] = 0;
                    this[26] = 4;
                }
            }
        }

        public bool ScalerFBFreeze
        {
            get { return this[27] == 1; }
            set
            {
                if (value)
                {
                    this[27] = 1;
                    this[28] = 0;
                }
                else
                {
                    this[27] = 0;
                    this[28] = 4;
                }
            }
        }

        public bool AlphaMode
        {
            get { return this[31] == 1; }
            set
            {
                if (value)
                {
                    this[31] = 1;
                }
                else
                {
                    this[31] = 0;
                }
            }
        }

        /// <summary>
        /// Cut and Fill are stored as a code in word 42 (1 or 2). Every other mode is stored as its
        /// enum value in word 43, with word 42 set to 0. The getter checks word 42 first, so a
        /// nonzero code there wins over word 43.
        /// </summary>
        public FenvoRix.KeyerMode KeyerMode
        {
            get
            {
                if (this[42] == 1)
                {
                    return FenvoRix.KeyerMode.Cut;
                }
                else if (this[42] == 2)
                {
                    return FenvoRix.KeyerMode.Fill;
                }
                return (FenvoRix.KeyerMode)this[43];
            }
            set
            {
                if (value == FenvoRix.KeyerMode.Cut || value == FenvoRix.KeyerMode.Fill)
                {
                    this[42] = (value == FenvoRix.KeyerMode.Cut) ? (ushort)1 : (ushort)2;
                    this[43] = 0;
                }
                else
                {
                    this[42] = 0;
                    this[43] = (ushort)value;
                }
            }
        }

        public bool MonitorDisable
        {
            get { return this[36] == 1; }
            set
            {
                if (value)
                {
                    this[36] = 1;
                }
                else
                {
                    this[36] = 0;
                }
            }
        }

        public bool ClearInputTimingChangeFlag
        {
            get { return this[58] == 1; }
            set { this[58] = value ? (ushort)1 : (ushort)0; }
        }

        public bool ForceTimingChangeEvent
        {
            get
            {
                return this[62] == 1;
            }
            set
            {
                this[62] = value ? (ushort)1 : (ushort)0;
            }
        }

        public bool ForceHRasterMeasurement
        {
            get { return this[63] == 1; }
            set { this[63] = value ? (ushort)1 : (ushort)0; }
        }

        public bool ForceVRasterMeasurement
        {
            get { return this[64] == 1; }
            set { this[64] = value ? (ushort)1 : (ushort)0; }
        }
        
        /// <summary>
        /// If the layer has no InputConfig, the method returns before writing anything, and the
        /// packet keeps its earlier contents. Words 54, 55 and 62 are never written here. A packet
        /// built only by SetFromLayer never forces a timing change event.
        /// </summary>
        public void SetFromLayer(FenvoRix.LayerBase layer)
        {
            // Only Spider layers supply a status packet. For other layers, every field taken from
            // the status packet falls back to the InputConfig value or to 0.
            InputStatusPacket statPacket = layer is LayerSpider ? ((LayerSpider)layer).StatPacket : null;
            FenvoRix.InputConfig ic = layer.InputConfig;
            if (ic == null) {
                return;
            }
            this.matrix.Calc(ic);

            // First twelve words are the same as the InputConfig packet:
            this[0] = unchecked((ushort)ic.ID);
            this[1] = (ushort)ic.Connector;
            this[2] = (ushort)ic.SyncType;
            // For DVI with a status packet, the measured digital horizontal active value is sent
            // in place of HTotal. Word 30 does the same for VTotal.
            this[3] = (ushort)((ic.Connector == FenvoRix.InputConnector.DVI) && statPacket != null ? statPacket.DigitalHActive : ic.HTotal);
            this[4] = (ushort)ic.HActive;
            this[5] = (ushort)ic.VActive;
            this[6] = (ushort)ic.ClockPhase;
            this[7] = (ushort)ic.ColorSpace;
            this[8] = matrix.HardwareCFzr;
            this[9] = matrix.HardwareCFzg;
            this[10] = matrix.HardwareCFzb;
            this[11] = matrix.HardwareCFyr;
            this[12] = matrix.HardwareCFyg;
            this[13] = matrix.HardwareCFyb;
            this[14] = matrix.HardwareCFxr;
            this[15] = matrix.HardwareCFxg;
            this[16] = matrix.HardwareCFxb;
            this[17] = unchecked((ushort)ic.DCResPulseWidth);
            this[18] = unchecked((ushort)ic.DCResPulseDelay);
            this[19] = (ushort)ic.DCPulsePos;
            this[20] = unchecked((ushort)ic.SOGPickOff);
            this[21] = ic.NoiseRed;
            this[22] = ic.DetailEnhance;
            if (ic.IsVMotionDetect) { this[23] = 1; }
            else { this[23] = 0; }
            if (ic.IsEdgeDetect) { this[24] = 1; }
            else { this[24] = 0; }

            // Here is where the new input config packet diverges:
            this[25] = (ushort)(layer.IsFrozen ? 1 : 0);
            this[26] = (ushort)(layer.IsFrozen ? 0 : 0x4);
            this[27] = 0;
            this[28] = 0x4;
            if (ic.Connector == FenvoRix.InputConnector.DVI)
            {
                // This clears Interlaced on the InputConfig object itself, not just in the packet,
                // so a DVI input is always sent as progressive in word 29.
                ic.Interlaced = false;
            }
            if (ic.Interlaced)
            {
                this[29] = 1;
            }
            else
            {
                this[29] = 0;
            }

            this[30] = (ushort)((ic.Connector == FenvoRix.InputConnector.DVI) && statPacket != null ? statPacket.DigitalVActive : ic.VTotal);
            this[31] = 0;
            this[32] = (ushort)ic.HHoldOff;
            this[33] = (ushort)ic.VHoldOff;
            // Set only for interlaced inputs with more than 650 total lines.
            if (ic.VTotal > 650 && ic.Interlaced)
            {
                this[34] = 1;
            }
            else
            {
                this[34] = 0;
            }
            // Shifts the master brightness so that 1 maps to 0. For example, 2 gives 256.
            this[35] = (ushort)((ic.BrightnessMaster * 256) - 256);
            this[36] = 0;
            this[37] = 0;
            this[38] = 1;

            // water/snow filter = 0. Not impl'd for x2.
			this[39] = 0;
            this[40] = 0;
            this[41] = 0;
            // Uses the same Cut/Fill/other encoding as the KeyerMode property.
            if (ic.KeyerMode == FenvoRix.KeyerMode.Cut || ic.KeyerMode == FenvoRix.KeyerMode.Fill)
            {
                this[42] = (ic.KeyerMode == FenvoRix.KeyerMode.Cut) ? (ushort)1 : (ushort)2;
                this[43] = 0;
            }
            else
            {
                this[42] = 0;
                this[43] = unchecked((ushort)ic.KeyerMode);
            }
            this[44] = ic.KeyColor.R;
            this[45] = ic.KeyColor.G;
            this[46] = ic.KeyColor.B;
			this[47] = (ic.Connector == FenvoRix.InputConnector.HD15 && statPacket != null) ? statPacket.HD15HFreq : (ushort)0;
            // Luma keying sends KeyGain. Every other keyer mode sends KeyColorGain.
            this[48] = (ic.KeyerMode == FenvoRix.KeyerMode.Luma) ? ic.KeyGain : ic.KeyColorGain;
            this[49] = ic.KeyClip;
            this[50] = ic.KeyRedWindow;
            this[51] = ic.KeyGreenWindow;
            this[52] = ic.KeyBlueWindow;
			this[53] = (ic.Connector == FenvoRix.InputConnector.SDI && statPacket != null ) ? statPacket.SDIStandard : (ushort)0;

			this[56] = (ushort)(ic.UseAlternateInputSyncronizationMethod ? 1 : 0);
            
            // Global stereo follows the layer's pixel space: 4 for MirageHD, 1 for Stereo, and 0
            // for any other mode or no pixel space. ActiveLeft and ActiveRight send 2 and 3,
            // swapped when the eyes are inverted. Interleaved sends 5, or 6 when inverted.
            if (ic.StereoMode == FenvoRix.InputStereoMode.Global)
            {
                FenvoRix.PixelSpace ps = layer.PixelSpace;
                if (ps != null)
                {
                    if (ps.StereoMode == FenvoRix.PixelSpaceStereoMode.MirageHD)
                    {
                        this[57] = 0x4;
                    }
                    else if (ps.StereoMode == FenvoRix.PixelSpaceStereoMode.Stereo)
                    {
                        this[57] = 1;
                    }
                    else
                    {
                        this[57] = 0;
                    }
                }
                else
                {
                    this[57] = 0;
                }
            }
            else if (ic.StereoMode == FenvoRix.InputStereoMode.ActiveLeft)
            {
                this[57] = (ushort)(ic.StereoInvertEyes ? 3 : 2); /* 3 is Active Right 2 is Active Left */
            }
            else if (ic.StereoMode == FenvoRix.InputStereoMode.ActiveRight)
            {
                this[57] = (ushort)(ic.StereoInvertEyes ? 2 : 3); /* WS Timing is reversed */
            }
            else if (ic.StereoMode == FenvoRix.InputStereoMode.Interleaved)
            {
                this[57] = (ushort)(ic.StereoInvertEyes ? 6 : 5); /* WS Timing is reversed */
            }
            else
            {
                this[57] = 0;
            }
            this[58] = 1; // Clear input timing change flag

			this[59] = 0;
            this[60] = (ushort)ic.HDelay;
			
			this[61] = (ushort)ic.VDelay;

            this[63] = 0; // Don't force HRaster measurement
            this[64] = 0; // Don't force VRaster measurement
        }
    }
}
