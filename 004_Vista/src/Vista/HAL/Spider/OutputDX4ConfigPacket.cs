/*
 * Packs one output configuration into the numbered words of a packet and exposes a few of those
 * words as typed properties. FromConfig reads the output's timing, pair modes, rotation, start
 * positions and four channels of translated blend data, and writes each value into a fixed word
 * index. Positions are stored relative to the frame's AOR rectangle. The properties use the same
 * words as FromConfig for 15, 19, 25–28, 36 and 37, so a value set through them before FromConfig
 * is overwritten. Words FromConfig never writes, such as 6–8, 13, 16, 20–22 and 29, keep whatever
 * they held.
 */
using System;
using System.Drawing;
using FenvoRix;

namespace Vista.HAL.Spider
{
    [Serializable]
    public class OutputDX4ConfigPacket : Packet
    {
        public OutputDX4ConfigPacket() { }
        /// <summary>
        /// Any nonzero value in word 19 reads as enabled. The freeze flags and MonitorDisable below
        /// count only an exact 1, and every setter here stores 1 or 0.
        /// </summary>
        public bool FrameLockEnabled {
            get {
                if(this[19] == 0) return false;
                return true;
            }
            set {
                if(value) this[19] = 1;
                else this[19] = 0;
            }
        }

        /// <summary>
        /// Words 25–28 hold the four freeze flags in order A to D. A stored value of 2 or more
        /// reads back as false.
        /// </summary>
        public bool FBAFreeze {
            get {
                return (this[25] == 1);
            }
            set {
                this[25] = (ushort)(value ? 1 : 0);
            }
        }
        public bool FBBFreeze {
            get {
                return (this[26] == 1);
            }
            set {
                this[26] = (ushort)(value ? 1 : 0);
            }
        }
        public bool FBCFreeze {
            get {
                return (this[27] == 1);
            }
            set {
                this[27] = (ushort)(value ? 1 : 0);
            }
        }
        public bool FBDFreeze {
            get {
                return (this[28] == 1);
            }
            set {
                this[28] = (ushort)(value ? 1 : 0);
            }
        }

        /// <summary>
        /// FromConfig does not touch word 29, so it keeps the value last set here.
        /// </summary>
        public bool MonitorDisable {
            get {
                if(this[29] == 1) return true;
                return false;
            }
            set {
                if(value) this[29] = 1;
                else this[29] = 0;
            }
        }

        /// <summary>
        /// Words 36 and 37 pass through unchanged, and FromConfig resets both to 0.
        /// </summary>
        public ushort VIHeight {
            get {
                return this[36];
            }
            set {
                this[36] = value;
            }
        }

        public ushort VIRate {
            get {
                return this[37];
            }
            set {
                this[37] = value;
            }
        }

        /// <summary>
        /// Word 15 is cast directly to RotationMode, so a number with no matching member gives an
        /// undeclared enum value rather than an error.
        /// </summary>
        public RotationMode RotationMode {
            get {
                return (RotationMode)this[15];
            }
            set {
                this[15] = (ushort)value;
            }
        }

        /// <summary>
        /// Does nothing when output is null. The AOR stays at (0,0) when output.FrameConfig is
        /// null, so start positions are then written unchanged.
        /// </summary>
        public void FromConfig(OutputDX4Spider output)
        {
            if (output == null) return;
            // This is the integer half of VIWidth, so 1921 gives 960. It becomes the B or D offset
            // in stereo pair modes and is added to word 47.
            int overlapPixels = output.VIWidth / 2;
            OutputConfigDX4 config = output.Config;

            Rectangle frameAOR = Rectangle.Empty;
            if (output.FrameConfig != null)
                frameAOR = output.FrameConfig.FrameAOR;

            this[0] = (ushort)config.ID;
            this[1] = (ushort)config.RefreshRate;
            this[2] = (ushort)config.VTotal;
            this[3] = (ushort)config.VActive;
            // Front porch and sync width are doubled as floats and then truncated by the cast. For
            // example, 2.5 becomes 5 and 1.3 becomes 2.
            this[4] = (ushort)(config.VFrontPorch * 2.0f);
            this[5] = (ushort)(config.VSyncWidth * 2.0f);

            this[9] = (ushort)config.HTotal;
            this[10] = (ushort)config.HActive;
            this[11] = (ushort)config.HFrontPorch;
            this[12] = (ushort)config.HSyncWidth;

            // Undefined and CSYNC are replaced by negHV and written back to config, so word 14
            // never carries either value.
            if (config.SyncType == OutputSyncType.Undefined || 
                config.SyncType == OutputSyncType.CSYNC)
                config.SyncType = OutputSyncType.negHV;
            this[14] = (ushort)config.SyncType;
            this[15] = (ushort)config.RotationMode;
            // PassiveStereo is sent as Separate, and the other four listed modes pass through
            // unchanged. Any other value leaves word 17 as it was.
            if (config.PairModeAB == DX4OutputPairMode.Unconnected)
                this[17] = (ushort)DX4OutputPairMode.Unconnected;
            else if (config.PairModeAB == DX4OutputPairMode.Mirror)
                this[17] = (ushort)DX4OutputPairMode.Mirror;
            else if (config.PairModeAB == DX4OutputPairMode.Separate ||
                config.PairModeAB == DX4OutputPairMode.PassiveStereo)
                this[17] = (ushort)DX4OutputPairMode.Separate;
            else if (config.PairModeAB == DX4OutputPairMode.Twin)
                this[17] = (ushort) DX4OutputPairMode.Twin;
            else if (config.PairModeAB == DX4OutputPairMode.ActiveStereo)
                this[17] = (ushort)DX4OutputPairMode.ActiveStereo;

            // Any rotation other than Off forces the C/D pair to Unconnected, whatever PairModeCD
            // holds. Otherwise word 18 uses the same mapping as word 17.
            if (config.RotationMode != RotationMode.Off)
                this[18] = (ushort) DX4OutputPairMode.Unconnected;
            else if (config.PairModeCD == DX4OutputPairMode.Unconnected)
                this[18] = (ushort)DX4OutputPairMode.Unconnected;
            else if (config.PairModeCD == DX4OutputPairMode.Mirror)
                this[18] = (ushort)DX4OutputPairMode.Mirror;
            else if (config.PairModeCD == DX4OutputPairMode.Separate ||
                config.PairModeCD == DX4OutputPairMode.PassiveStereo)
                this[18] = (ushort)DX4OutputPairMode.Separate;
            else if (config.PairModeCD == DX4OutputPairMode.Twin)
                this[18] = (ushort)DX4OutputPairMode.Twin;
            else if (config.PairModeCD == DX4OutputPairMode.ActiveStereo)
                this[18] = (ushort) DX4OutputPairMode.ActiveStereo;

            // Every call with a non-null output turns frame lock on, whatever FrameLockEnabled
            // held before.
            this[19] = 1;

            this[23] = (ushort)(config.UseAlternateOutputSyncronization ? 1 : 0);

            // Loading a configuration clears the update status word, all four freeze flags and
            // words 36–37, so no buffer is left frozen.
            this[24] = 0; // update status
            this[25] = 0; // FBA Freeze
            this[26] = 0; // FBB Freeze
            this[27] = 0; // FBC Freeze
            this[28] = 0; // FBD Freeze
            this[36] = 0;
            this[37] = 0;
            // The ushort cast wraps a negative difference: a start 5 pixels before the AOR origin
            // is stored as 65531.
            this[38] = (ushort)(config.OutputAStart.X - frameAOR.X);
            this[39] = (ushort)(config.OutputAStart.Y - frameAOR.Y);
            // In either stereo mode the B offset is overlapPixels instead of OutputBHOffset. Both
            // values are clamped so that a negative one becomes 0.
            if (config.PairModeAB == DX4OutputPairMode.ActiveStereo ||
                config.PairModeAB == DX4OutputPairMode.PassiveStereo)
                this[40] = (ushort)Math.Max(overlapPixels, 0);
            else
                this[40] = (ushort)Math.Max(config.OutputBHOffset, 0);
            this[41] = (ushort)(config.OutputCStart.X - frameAOR.X);
            this[42] = (ushort)(config.OutputCStart.Y - frameAOR.Y);
            if (config.PairModeCD == DX4OutputPairMode.ActiveStereo ||
                config.PairModeCD == DX4OutputPairMode.PassiveStereo)
                this[43] = (ushort)Math.Max(overlapPixels, 0);
            else
                this[43] = (ushort)Math.Max(config.OutputDHOffset, 0);
            // Words 44–47 describe the area spanned by outputs A and C, relative to the AOR. Word
            // 46 is the later vertical start plus VActive: A at Y 0, C at Y 1080, VActive 1080 and
            // AOR Y 0 give 2160. Word 47 adds HActive to the larger of A.X+BH and C.X+DH.
            // Math.Min(0, …) gives 0 unless a start lies before the AOR origin.
            if (config.RotationMode == RotationMode.Off || config.RotationMode == RotationMode.Rotate180)
            {
                this[44] = (ushort)Math.Min(0, Math.Min(config.OutputAStart.Y, config.OutputCStart.Y) - frameAOR.Y);
                this[45] = (ushort)Math.Min(0, Math.Min(config.OutputAStart.X, config.OutputCStart.X) - frameAOR.X);
                this[46] = (ushort)(Math.Max(config.OutputAStart.Y, config.OutputCStart.Y) + config.VActive - frameAOR.Y);
                this[47] = (ushort)(Math.Max(config.OutputAStart.X + config.OutputBHOffset, config.OutputCStart.X + config.OutputDHOffset) + config.HActive - frameAOR.X);
            }
            else // physical orientation is swapped 
            {
                // For the other rotation modes, HActive and VActive trade places in words 46 and
                // 47. Words 44 and 45 use only output A's start, with no Min against 0.
                this[44] = (ushort)(config.OutputAStart.Y - frameAOR.Y);
                this[45] = (ushort)(config.OutputAStart.X - frameAOR.X);
                this[46] = (ushort)(Math.Max(config.OutputAStart.Y, config.OutputCStart.Y) + config.HActive - frameAOR.Y);
                this[47] = (ushort)(Math.Max(config.OutputAStart.X + config.OutputBHOffset, config.OutputCStart.X + config.OutputDHOffset) + config.VActive - frameAOR.X);
            }

            // Stereo on either pair widens word 47 by overlapPixels. This happens once, even when
            // both pairs are stereo.
            if (config.PairModeAB == DX4OutputPairMode.ActiveStereo ||
                config.PairModeAB == DX4OutputPairMode.PassiveStereo ||
                config.PairModeCD == DX4OutputPairMode.ActiveStereo ||
                config.PairModeCD == DX4OutputPairMode.PassiveStereo)
                this[47] += (ushort)overlapPixels;

            // blending data
            BlendData blendA = output.GetTranslatedBlendData(config.GetBlendByChannelID(0), config.RotationMode);

            // Each blend channel 0–3 is first translated for the rotation mode. It then fills five
            // words: left, right, top and bottom enables, plus a flag set when its black level is
            // above 0. Channel 0 uses words 48–52, channel 1 uses 53–57, channel 2 uses 58–62 and
            // channel 3 uses 63–67.
            this[48] = blendA.Left.BlendEnabled ? (ushort)1 : (ushort)0;
            this[49] = blendA.Right.BlendEnabled ? (ushort)1 : (ushort)0;
            this[50] = blendA.Top.BlendEnabled ? (ushort)1 : (ushort)0;
            this[51] = blendA.Bottom.BlendEnabled ? (ushort)1 : (ushort)0;
            this[52] = blendA.BlackLevel > 0 ? (ushort)1 : (ushort)0;

            BlendData blendB = output.GetTranslatedBlendData(config.GetBlendByChannelID(1), config.RotationMode);

            this[53] = blendB.Left.BlendEnabled ? (ushort)1 : (ushort)0;
            this[54] = blendB.Right.BlendEnabled ? (ushort)1 : (ushort)0;
            this[55] = blendB.Top.BlendEnabled ? (ushort)1 : (ushort)0;
            this[56] = blendB.Bottom.BlendEnabled ? (ushort)1 : (ushort)0;
            this[57] = blendB.BlackLevel > 0 ? (ushort)1 : (ushort)0;

            BlendData blendC = output.GetTranslatedBlendData(config.GetBlendByChannelID(2), config.RotationMode);

            this[58] = blendC.Left.BlendEnabled ? (ushort)1 : (ushort)0;
            this[59] = blendC.Right.BlendEnabled ? (ushort)1 : (ushort)0;
            this[60] = blendC.Top.BlendEnabled ? (ushort)1 : (ushort)0;
            this[61] = blendC.Bottom.BlendEnabled ? (ushort)1 : (ushort)0;
            this[62] = blendC.BlackLevel > 0 ? (ushort)1 : (ushort)0;

            BlendData blendD = output.GetTranslatedBlendData(config.GetBlendByChannelID(3), config.RotationMode);

            this[63] = blendD.Left.BlendEnabled ? (ushort)1 : (ushort)0;
            this[64] = blendD.Right.BlendEnabled ? (ushort)1 : (ushort)0;
            this[65] = blendD.Top.BlendEnabled ? (ushort)1 : (ushort)0;
            this[66] = blendD.Bottom.BlendEnabled ? (ushort)1 : (ushort)0;
            this[67] = blendD.BlackLevel > 0 ? (ushort)1 : (ushort)0;

            // Each channel's black level is cast to ushort and written to two adjacent words, from
            // A at 68–69 through D at 74–75.
            this[68] = (ushort)blendA.BlackLevel;
            this[69] = (ushort)blendA.BlackLevel;
            this[70] = (ushort)blendB.BlackLevel;
            this[71] = (ushort)blendB.BlackLevel;
            this[72] = (ushort)blendC.BlackLevel;
            this[73] = (ushort)blendC.BlackLevel;
            this[74] = (ushort)blendD.BlackLevel;
            this[75] = (ushort)blendD.BlackLevel;
        }
    }
}
