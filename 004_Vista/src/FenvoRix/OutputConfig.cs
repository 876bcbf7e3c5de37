/*
 * Holds the full settings of one video output: the timing and colour fields of OutputConfigBase
 * plus encoder adjustments, start offsets, scaling and operator-monitor rectangles, blends and
 * neighbouring output IDs. CopyFrom, Equals and Clone each handle the fields declared here and
 * then defer to the base, so a field added here has to be added to all three. The SetAs methods
 * turn a list of pixel spaces into source and destination rectangles through one shared fitting
 * routine and switch Mode to match. ApplyClip derives Clip from an absolute rectangle and the
 * start offsets.
 */
using System;
using System.Drawing;
using System.Collections;
using Vista.Drawing;

namespace FenvoRix
{
    [Serializable]
    public class OutputConfig : OutputConfigBase, ICloneable, IOutputConfigOpMon, IOutputConfigScaled
    {
        /// <summary>
        /// VStart and HStart are this output's offsets; ApplyClip subtracts them from absolute
        /// coordinates, and the op-mon setup overwrites HStart.
        /// </summary>
        public int VStart = 0;
        public int HStart = 0;
        public bool EncoderEnabled;
        public float EncoderHue;
        public float EncoderSaturation = 1f;
        public float EncoderContrast = 1f;
        public float EncoderBrightness = 1f;
        public float EncoderHPhase;
        public bool SDIEnabled = false;
        public bool DVIEnabled = false;
        public Rectangle ScaledSource = Rectangle.Empty;
        public Rectangle ScaledDest = Rectangle.Empty;

        public Rectangle OpMonPreviewSource = Rectangle.Empty;
        public Rectangle OpMonPreviewDest = Rectangle.Empty;
        public Rectangle OpMonProgramSource = Rectangle.Empty;
        public Rectangle OpMonProgramDest = Rectangle.Empty;

        public int FlickerFilter;
        public OutputMode Mode;
        public float Pedastel;

        /// <summary>In Auxiliary mode: the kind of source the output shows unscaled, and its ID.</summary>
        public UnscaledAuxSourceType UnscaledAuxSourceType;
        public int UnscaledAuxSourceId;
        
        /// <summary>
        /// Surely this can be done with less storage
        /// </summary>
        public BlendData Blends = new BlendData();

        /// <summary>
        /// Output ID of the output to the Left of this one
        /// </summary>
        public int LeftAdjacentOutputID = -1;

        /// <summary>
        /// Output ID of the output to the Right of this one
        /// </summary>
        public int RightAdjacentOutputID = -1;

        public bool Stereoscopic
        {
            // Only these three modes count as stereoscopic; Scaled, OpMon and any other mode give
            // false.
            get { return this.Mode == OutputMode.ActiveStereo || this.Mode == OutputMode.PassiveLeft || this.Mode == OutputMode.PassiveRight; }
        }

        public OutputConfig()
            : base()
        {
        }

        public OutputConfig(OutputConfigBase copyFrom)
        {
            // A null source or a plain OutputConfigBase is accepted: the fields declared here keep
            // their initial values and only what the base copies is taken.
            this.CopyFrom(copyFrom);
        }

        public override void CopyFrom(OutputConfigBase src)
        {
            // Derived fields are copied only from another OutputConfig; the base fields are copied
            // afterwards in every case, and neither step copies ID.
            if (src is OutputConfig)
            {
                OutputConfig src2 = src as OutputConfig;
                this.HStart = src2.HStart;
                this.VStart = src2.VStart;
                this.EncoderEnabled = src2.EncoderEnabled;
                this.EncoderHue = src2.EncoderHue;
                this.EncoderSaturation = src2.EncoderSaturation;
                this.EncoderContrast = src2.EncoderContrast;
                this.EncoderBrightness = src2.EncoderBrightness;
                this.EncoderHPhase = src2.EncoderHPhase;
                this.SDIEnabled = src2.SDIEnabled;
                this.DVIEnabled = src2.DVIEnabled;
                this.Mode = src2.Mode;
                this.UnscaledAuxSourceType = src2.UnscaledAuxSourceType;
                this.UnscaledAuxSourceId = src2.UnscaledAuxSourceId;
                this.ScaledDest = src2.ScaledDest;
                this.ScaledSource = src2.ScaledSource;
                this.OpMonPreviewDest = src2.OpMonPreviewDest;
                this.OpMonPreviewSource = src2.OpMonPreviewSource;
                this.OpMonProgramDest = src2.OpMonProgramDest;
                this.OpMonProgramSource = src2.OpMonProgramSource;
                this.FlickerFilter = src2.FlickerFilter;
                this.Pedastel = src2.Pedastel;
                // The reference is not shared: this.Blends keeps its own object and takes the
                // values through BlendData.CopyFrom.
                this.Blends.CopyFrom(src2.Blends);
                this.LeftAdjacentOutputID = src2.LeftAdjacentOutputID;
                this.RightAdjacentOutputID = src2.RightAdjacentOutputID;                
            }
            base.CopyFrom(src);
        }

        public override bool Equals(object obj)
        {
            // Against a plain OutputConfigBase only the base fields are compared, so x.Equals(b)
            // can be true for such a b whose base fields match.
            if (obj is OutputConfig)
            {
                OutputConfig src = obj as OutputConfig;

                if (VStart != src.VStart ||
                    HStart != src.HStart ||
                    EncoderEnabled != src.EncoderEnabled ||
                    EncoderBrightness != src.EncoderBrightness ||
                    EncoderContrast != src.EncoderContrast ||
                    EncoderHPhase != src.EncoderHPhase ||
                    EncoderHue != src.EncoderHue ||
                    EncoderSaturation != src.EncoderSaturation ||
                    SDIEnabled != src.SDIEnabled ||
                    DVIEnabled != src.DVIEnabled ||
                    FlickerFilter != src.FlickerFilter ||
                    Pedastel != src.Pedastel ||
                    Mode != src.Mode ||
                    UnscaledAuxSourceType != src.UnscaledAuxSourceType ||
                    UnscaledAuxSourceId != src.UnscaledAuxSourceId ||
                    ScaledSource != src.ScaledSource ||
                    ScaledDest != src.ScaledDest ||
                    OpMonPreviewSource != src.OpMonPreviewSource ||
                    OpMonPreviewDest != src.OpMonPreviewDest ||
                    OpMonProgramSource != src.OpMonProgramSource ||
                    OpMonProgramDest != src.OpMonProgramDest ||
                    !Blends.Equals(src.Blends) ||
                    LeftAdjacentOutputID != src.LeftAdjacentOutputID ||
                    RightAdjacentOutputID != src.RightAdjacentOutputID)
                    return false;
            }

            // Reached when every derived field matched or obj is not an OutputConfig; the base
            // then compares the shared fields and rejects null.
            return base.Equals(obj);

        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Single point to calculate the Clip from the Absolute RectF
        /// </summary>
        /// <param name="absoluteRect"></param>
        public void ApplyClip(Rectangle absoluteRect)
        {
            /*
                     top of desktop   | VStart
                                      | .
                                   Y1 |  -------------------------  top of absoluteClipRect, top of adjacent output with startline 256 => 100
                                      |     |
                      | ClipR.Y        |     |
                      |                |     |
                       . Clip.Height    |     |
                      | ClipR.Height   |     |
                      |                |     | Rect.Height
   bottom of desktop  |                |     |
                      V                |     |
                                   Y2  |  ___|______________________  bottom of absoluteClipRect, bottom of adjacent output => 320

                                 VStart+VActive
                      computed     Desktop Bottom

             */

            this.Clip.Y = absoluteRect.Y - VStart;
            // Clip is a field, so its members change in place, and Clip.Height ends up as the
            // distance from the rectangle's bottom to the output's last active line rather than a
            // height: with VStart 256, VActive 768 and a rectangle at Y 356 with height 220,
            // Clip.Y is 100 and Clip.Height is 1024 - 576 = 448.
            this.Clip.Height = (VStart + VActive) - (absoluteRect.Y + absoluteRect.Height);

            // The horizontal pair follows the same rule with HStart and HActive, so Clip.Width is
            // the gap from the rectangle's right edge to the output's right edge.
            this.Clip.X = absoluteRect.X - HStart;
            this.Clip.Width = (HStart + HActive) - (absoluteRect.X + absoluteRect.Width);
        }

        public virtual void SetAsConfigOutput(PixelSpace configPs)
        {
            // Delegates with the preview-area flag set to true.
            this.SetAsConfigOutput(configPs, true);
        }

        public virtual void SetAsConfigOutput(PixelSpace configPs, bool usingPreviewArea)
        {
            // The single pixel space becomes a list of one and is fitted like any scaled layout.
            this.SetAsScaledOutputShowingPixelSpaces(new ArrayList() { configPs });
        }

        public void SetAsScaledOutputShowingPixelSpaces(ArrayList pixelSpaces)
        {
            Rectangle outSrc;
            Rectangle outDst;

            ArrayList rects = new ArrayList();
            foreach (PixelSpace ps in pixelSpaces)
                rects.Add(ps.Rect);

            // The fit is limited by the full active height and width of this output.
            bool success = this.convertPixelSpaceListToSourceDestRectangles(rects, this.VActive, this.HActive, out outSrc, out outDst);
            // On failure nothing is changed, including Mode.
            if (!success)
                return;

            // Centres the picture vertically: with VActive 1080 and a fitted height of 600 the
            // offset is 540 - 300 = 240; horizontally it stays at X 0.
            int yOffset = this.VActive / 2 - outDst.Height / 2;

            this.Mode = OutputMode.Scaled;
            ScaledDest = outDst;
            ScaledDest.Y += yOffset;
            ScaledSource = outSrc;

            // Blends are switched off whenever the output is set up as scaled this way.
            this.Blends.DisableBlends();
        }

        public void SetAsOpMonShowingProgramPixelSpaces(ArrayList programPixelSpaces, ArrayList previewPixelSpaces)
        {
            // Mode changes to OpMon before any fitting, so it stays OpMon even if a later step
            // returns early.
            this.Mode = OutputMode.OpMon;

            Rectangle outSrc;
            Rectangle outDst;

            ArrayList rects = new ArrayList();
            foreach (PixelSpace ps in previewPixelSpaces)
                rects.Add(ps.Rect);

            // Each half gets half the active height less 20 lines; with VActive 1080 that is 520.
            int maxHeight = this.VActive / 2 - 20;
            bool success = this.convertPixelSpaceListToSourceDestRectangles(rects, maxHeight, this.HActive, out outSrc, out outDst);
            if (!success)
                return;

            // When the fitted preview is wider than its source, the source rectangle is enlarged
            // to the destination size so the preview maps one to one instead of being scaled up;
            // its X and Y stay put.
            if (outDst.Width > outSrc.Width)
            {
                outSrc.Width = outDst.Width;
                outSrc.Height = outDst.Height;
            }

            // Moves the preview into the lower half; the program destination keeps Y 0 and so sits
            // in the upper half.
            outDst.Y += this.VActive / 2;
            this.OpMonPreviewDest = outDst;
            this.OpMonPreviewSource = outSrc;

            rects.Clear();
            foreach (PixelSpace ps in programPixelSpaces)
                rects.Add(ps.Rect);

            // The program may be no wider than the fitted preview, so both halves share a width
            // limit.
            int maxWidth = outDst.Width < this.HActive ? outDst.Width : this.HActive;
            success = this.convertPixelSpaceListToSourceDestRectangles(rects, maxHeight, maxWidth, out outSrc, out outDst);
            if (!success)
                return;

            this.OpMonProgramDest = outDst;
            this.OpMonProgramSource = outSrc;

            // HStart follows the preview source's left edge and is later used by ApplyClip as the
            // horizontal offset.
            this.HStart = this.OpMonPreviewSource.X;

            this.Blends.DisableBlends();
        }

        /// <summary>
        /// Program in the upper half, preview in the lower; with no preview pixel space the
        /// program is shown in both halves.
        /// </summary>
        public void SetAsOpMon(PixelSpace program, PixelSpace preview)
        {
            this.SetAsOpMonShowingProgramPixelSpaces(new ArrayList() { program }, new ArrayList() { preview ?? program });
        }

        public void SetAsScaled(System.Collections.Generic.IEnumerable<PixelSpace> pixelSpaces)
        {
            // Copies the sequence into an ArrayList so the pixel spaces take the same path as the
            // ArrayList overload.
            this.SetAsScaledOutputShowingPixelSpaces(new ArrayList(System.Linq.Enumerable.ToList(pixelSpaces)));
        }

        public void SetToTakeBlack()
        {
            // Source, clip and destination all cover the full active area at the origin; blends
            // are left as they are.
            this.Mode = OutputMode.Scaled;
            this.ScaledSource = new Rectangle(0, 0, this.HActive, this.VActive);
            this.Clip = new Rectangle(0, 0, this.HActive, this.VActive);
            this.ScaledDest = new Rectangle(0, 0, this.HActive, this.VActive);
        }

        /// <summary>
        /// Fits the combined rectangle of the list into maxWidth by maxHeight keeping its aspect
        /// ratio; dest always starts at the origin and callers move it.
        /// </summary>
        private bool convertPixelSpaceListToSourceDestRectangles(ArrayList rects, int maxHeight, int maxWidth, out Rectangle source, out Rectangle dest)
        {
            // source is whatever RectUtils.GetOutsideRect returns for the list, and it is also the
            // rectangle handed back.
            source = RectUtils.GetOutsideRect(rects);

            float ar = source.Width / (float)source.Height;

            // Capping maxWidth at the source width means the picture is never made wider than its
            // source.
            if (source.Width < maxWidth)
                maxWidth = source.Width;

            // Height is derived from the width, then the width re-derived from the rounded height:
            // a 3840x1080 source (ratio about 3.556) into width 1920 gives height 540 and width
            // 1920.
            int newDestHeight = (int)Math.Round((double)(maxWidth / ar));
            int newDestWidth = (int)Math.Round((double)(newDestHeight * ar));

            // If the width-led fit is too tall the height is pinned instead: a 1920x1080 source
            // into width 1920 and height 520 first gives 1080, then height 520 and width
            // round(924.4) = 924.
            if (newDestHeight > maxHeight)
            {
                newDestHeight = maxHeight;
                newDestWidth = (int)Math.Round((double)(maxHeight * ar));
            }

            dest = new Rectangle(0, 0, newDestWidth, newDestHeight);

            return true;
        }

        #region ICloneable Members

        public override object Clone()
        {
            OutputConfig clone = new OutputConfig();

            clone.CopyFrom(this);
            // CopyFrom leaves ID alone, so it is set here to make the clone carry the same ID.
            clone.ID = this.ID;
            return clone;
        }

        #endregion
    }
}
