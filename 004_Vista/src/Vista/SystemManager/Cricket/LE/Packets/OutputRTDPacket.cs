/*
 * Fills the packet's 16-bit slots from one Cricket LE output's configuration, choosing a layout
 * first by whether a still is loaded and then by output mode. Slots are interleaved across four
 * channels. For channel c from 0 to 3, slot c takes a mux selection. Slots 4+c, 8+c, …, 32+c take
 * source X, Y, width and height, then destination X, Y, width and height, and slot 36+c takes a
 * value of 0, 255 or 256. Each branch writes its slots and returns, so at most one layout is
 * applied per call, and slots a branch does not write are left as they were.
 */
using Vista.HAL;
using FenvoRix;
using System.Drawing;
using Vista.Diagnostics;

namespace Vista.SystemManager.Cricket.LE.Packets
{
    public class OutputRTDPacket : Packet
    {
        /// <summary>
        /// Returns without touching any slot when the output, the system manager, its config file
        /// or the output's config is null. It also writes nothing when the mode matches none of the
        /// branches below.
        /// </summary>
        public void FromOutput(SystemMgr sys, OutputCricket output)
        {
            if (output == null)
                return;

            if (sys == null)
            {
                return;
            }
            if (sys.ConfigFile == null)
            {
                return;
            }

            OutputConfigCricketLE config = output.Config;
            if (config == null)
                return;

            // Without a frame config both areas stay empty at (0,0), so the subtractions below
            // leave the configured coordinates unchanged.
            Rectangle programAOR = Rectangle.Empty;
            Rectangle previewAOR = Rectangle.Empty;
            if (output.FrameConfig != null)
            {
                programAOR = output.FrameConfig.ProgramAOR;
                previewAOR = output.FrameConfig.PreviewAOR;
            }

            // Program-relative active region: HStart 100 and VStart 50 with a program AOR at (64,
            // 32) give X 36 and Y 18. The (ushort) casts further down keep only the low 16 bits,
            // so a start left of the AOR, such as -4, would be written as 65532.
            Rectangle programActiveRgn = new Rectangle(config.HStart - programAOR.X, config.VStart - programAOR.Y, config.HActive, config.VActive);
            // For quarter-turn rotations the region's size is swapped, so HActive 1920 and VActive
            // 1080 give width 1080 and height 1920, while X and Y stay as computed.
            if (config.Rotation == RotationMode.Rotate90 ||
                config.Rotation == RotationMode.Rotate270)
            {
                programActiveRgn.Width = config.VActive;
                programActiveRgn.Height = config.HActive;
            }

            // A loaded still takes priority over every mode. Channels 2 and 3 both take the still
            // mux selection and full HActive × VActive rects at origin, and only slots 38 and 39
            // get 256. Channels 0 and 1 get 0 in slots 36 and 37, and their mux and rect slots are
            // left as they were.
            if (output.StillLoaded)
            {
                this[2] = (ushort)LEMuxSelect1.StillServerViaXP;
                this[3] = (ushort)LEMuxSelect1.StillServerViaXP;

                this[6] = 0;
                this[10] = 0;
                this[14] = (ushort)config.HActive;
                this[18] = (ushort)config.VActive;
                this[22] = 0;
                this[26] = 0;
                this[30] = (ushort)config.HActive;
                this[34] = (ushort)config.VActive;

                this[7] = 0;
                this[11] = 0;
                this[15] = (ushort)config.HActive;
                this[19] = (ushort)config.VActive;
                this[23] = 0;
                this[27] = 0;
                this[31] = (ushort)config.HActive;
                this[35] = (ushort)config.VActive;

                this[36] = 0;
                this[37] = 0;
                this[38] = 256;
                this[39] = 256;
                return;
            }

            // Normal and both passive modes feed channel 0 from one input, with PassiveRight
            // picking the secondary one, and map the rotated program region onto a full HActive ×
            // VActive destination at origin.
            if (config.Mode == OutputMode.Normal || config.Mode == OutputMode.PassiveLeft || config.Mode == OutputMode.PassiveRight)
            {
                if (config.Mode == OutputMode.PassiveRight)
                    this[0] = (ushort)LEMuxSelect0.SecondaryVI;
                else
                    this[0] = (ushort)LEMuxSelect0.PrimaryVI;
                this[3] = (ushort)LEMuxSelect1.StillServerViaXP;

                this[4] = (ushort)programActiveRgn.X;
                this[8] = (ushort)programActiveRgn.Y;
                this[12] = (ushort)programActiveRgn.Width;
                this[16] = (ushort)programActiveRgn.Height;
                this[20] = 0;
                this[24] = 0;
                this[28] = (ushort)config.HActive;
                this[32] = (ushort)config.VActive;

                // With rotation on, channel 2 gets a full-frame rect at origin and slot 38 gets
                // 256 instead of 0. With rotation off, channel 2's rect slots are left as they
                // were.
                if (config.Rotation != RotationMode.Off)
                {
                    this[6] = 0;
                    this[10] = 0;
                    this[14] = (ushort)config.HActive;
                    this[18] = (ushort)config.VActive;
                    this[22] = 0;
                    this[26] = 0;
                    this[30] = (ushort)config.HActive;
                    this[34] = (ushort)config.VActive;
                }

                this[7] = 0;
                this[11] = 0;
                this[15] = (ushort)config.HActive;
                this[19] = (ushort)config.VActive;
                this[23] = 0;
                this[27] = 0;
                this[31] = (ushort)config.HActive;
                this[35] = (ushort)config.VActive;

                this[36] = 256;
                this[37] = 0;
                this[38] = (ushort)(config.Rotation == RotationMode.Off ? 0 : 256);
                this[39] = 256;
                return;
            }

            // Active stereo mode
            if (config.Mode == OutputMode.ActiveStereo)
            {
                // Active stereo drives channels 0 and 1 with the same rect. StereoInvertEyes swaps
                // which of them reads the primary input and which reads the secondary.
                if (config.StereoInvertEyes)
                {
                    this[0] = (ushort)LEMuxSelect0.SecondaryVI;
                    this[1] = (ushort)LEMuxSelect0.PrimaryVI;
                }
                else
                {
                    this[0] = (ushort)LEMuxSelect0.PrimaryVI;
                    this[1] = (ushort)LEMuxSelect0.SecondaryVI;
                }
                this[3] = (ushort)LEMuxSelect1.StillServerViaXP;
                this[4] = this[5] = (ushort)programActiveRgn.X;
                this[8] = this[9] = (ushort)programActiveRgn.Y;
                this[12] = this[13] = (ushort)programActiveRgn.Width;
                this[16] = this[17] = (ushort)programActiveRgn.Height;
                this[20] = this[21] = this[24] = this[25] = 0;
                // Destination size equals the source region's size, so both stereo channels are
                // placed at origin without scaling.
                this[28] = this[29] = (ushort)programActiveRgn.Width;
                this[32] = this[33] = (ushort)programActiveRgn.Height;

                this[7] = 0;
                this[11] = 0;
                this[15] = (ushort)config.HActive;
                this[19] = (ushort)config.VActive;
                this[23] = 0;
                this[27] = 0;
                this[31] = (ushort)programActiveRgn.Width;
                this[35] = (ushort)programActiveRgn.Height;

                if (config.Rotation != RotationMode.Off)
                {
                    this[6] = 0;
                    this[10] = 0;
                    this[14] = (ushort)config.HActive;
                    this[18] = (ushort)config.VActive;
                    this[22] = 0;
                    this[26] = 0;
                    this[30] = (ushort)config.HActive;
                    this[34] = (ushort)config.VActive;
                }
                // Rotation moves the 256 from channels 0 and 1 to channel 2: rotation off gives
                // 256, 256, 0 and rotation on gives 0, 0, 256, while slot 39 is 256 either way.
                this[36] = (ushort)(config.Rotation == RotationMode.Off ? 256 : 0);
                this[37] = (ushort)(config.Rotation == RotationMode.Off ? 256 : 0);
                this[38] = (ushort)(config.Rotation == RotationMode.Off ? 0 : 256);
                this[39] = 256;
                return;
            }

            // Scaled mode offsets only the source by the program AOR, and the destination is
            // written exactly as configured. Channel 3 gets its mux selection but no rect, and
            // only slot 36 is nonzero.
            if (config.Mode == OutputMode.Scaled)
            {
                this[0] = (ushort)LEMuxSelect0.PrimaryVI;
                this[3] = (ushort)LEMuxSelect1.StillServerViaXP;

                Rectangle src = new Rectangle(config.ScaledSource.Left - programAOR.Left, config.ScaledSource.Top - programAOR.Top,
                    config.ScaledSource.Width, config.ScaledSource.Height);
                this[4] = (ushort)src.X;
                this[8] = (ushort)src.Y;
                this[12] = (ushort)src.Width;
                this[16] = (ushort)src.Height;
                Rectangle dest = config.ScaledDest;
                this[20] = (ushort)dest.X;
                this[24] = (ushort)dest.Y;
                this[28] = (ushort)dest.Width;
                this[32] = (ushort)dest.Height;
                this[36] = 256;
                this[37] = 0;
                this[38] = 0;
                this[39] = 0;
                return;
            }

            // Operator monitor puts program on channel 0 and preview on channel 2, each with its
            // own source and destination. The preview source is offset by the preview AOR rather
            // than the program one.
            if (config.Mode == OutputMode.OpMon)
            {
                this[0] = (ushort)LEMuxSelect0.PrimaryVI;
                this[2] = (ushort)LEMuxSelect1.PreviewVI;

                Rectangle programSrc = new Rectangle(config.OpMonProgramSource.Left - programAOR.Left, config.OpMonProgramSource.Top - programAOR.Top,
                    config.OpMonProgramSource.Width, config.OpMonProgramSource.Height);
                Rectangle programDest = config.OpMonProgramDest;
                Rectangle previewSrc = new Rectangle(config.OpMonPreviewSource.X - previewAOR.Left, config.OpMonPreviewSource.Y - previewAOR.Top,
                    config.OpMonPreviewSource.Width, config.OpMonPreviewSource.Height);
                Rectangle previewDest = config.OpMonPreviewDest;

                this[4] = (ushort)programSrc.X;
                this[8] = (ushort)programSrc.Y;
                this[12] = (ushort)programSrc.Width;
                this[16] = (ushort)programSrc.Height;
                this[20] = (ushort)programDest.X;
                this[24] = (ushort)programDest.Y;
                this[28] = (ushort)programDest.Width;
                this[32] = (ushort)programDest.Height;

                this[6] = (ushort)previewSrc.X;
                this[10] = (ushort)previewSrc.Y;
                this[14] = (ushort)previewSrc.Width;
                this[18] = (ushort)previewSrc.Height;
                this[22] = (ushort)previewDest.X;
                this[26] = (ushort)previewDest.Y;
                this[30] = (ushort)previewDest.Width;
                this[34] = (ushort)previewDest.Height;

                this[7] = 0;
                this[11] = 0;
                this[15] = (ushort)config.HActive;
                this[19] = (ushort)config.VActive;
                this[23] = 0;
                this[27] = 0;
                this[31] = (ushort)config.HActive;
                this[35] = (ushort)config.VActive;

                this[36] = 256;
                this[37] = 0;
                this[38] = 256;
                this[39] = 0;
                return;
            }

            // Source monitor uses channel 2 with source and destination rects as configured, with
            // no AOR offset, and puts channel 3 at full frame.
            if (config.Mode == OutputMode.SourceMon)
            {
                this[2] = (ushort)LEMuxSelect1.SourceMon;
                this[3] = (ushort)LEMuxSelect1.StillServerViaXP;

                Rectangle source = config.SourceMonSourceRect;
                Rectangle dest = config.SourceMonDestRect;

                this[6] = (ushort)source.X;
                this[10] = (ushort)source.Y;
                this[14] = (ushort)source.Width;
                this[18] = (ushort)source.Height;
                this[22] = (ushort)dest.X;
                this[26] = (ushort)dest.Y;
                this[30] = (ushort)dest.Width;
                this[34] = (ushort)dest.Height;

                this[7] = 0;
                this[11] = 0;
                this[15] = (ushort)config.HActive;
                this[19] = (ushort)config.VActive;
                this[23] = 0;
                this[27] = 0;
                this[31] = (ushort)config.HActive;
                this[35] = (ushort)config.VActive;

                this[36] = 0;
                this[37] = 0;
                this[38] = 256;
                // Slot 39 is 255 when the config file asks for source-monitor overlays and 0
                // otherwise.
                this[39] = (ushort)(sys.ConfigFile.GenerateSourceMonOverlays ? 255 : 0);
                return;
            }
        }

        /// <summary>
        /// Mux choices for slots 0 and 1. Each is written as its position in this list, 0 to 2, so
        /// reordering the members changes the values sent.
        /// </summary>
        protected enum LEMuxSelect0
        {
            PrimaryVI,
            SecondaryVI,
            InternalTPG
        };

        /// <summary>
        /// Mux choices for slots 2 and 3, also cast by position from 0 to 7. For example,
        /// StillServerViaXP is 3 and PreviewVI is 4.
        /// </summary>
        protected enum LEMuxSelect1
        {
            StillServerViaIPs,
            Aux1,
            SourceMon,
            StillServerViaXP,
            PreviewVI,
            Utility1,
            InternalTPG,
            Black
        };
    }
}
