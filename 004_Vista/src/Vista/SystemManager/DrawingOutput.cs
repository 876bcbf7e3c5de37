/*
 * Holds a serializable snapshot of one output's timing, rotation and drawing rectangles. It is
 * filled either by copying another DrawingOutput or by reading an OutputBase, where the config
 * subtype decides the output type, the rotation and how the rectangle list is built. The Rectangle
 * property gives the first listed rectangle, or a fallback sized from the active area. Equals and
 * IntersectsWith both work on this rectangle list.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

using FenvoRix;
using Vista.Extensions;

namespace Vista.SystemManager
{
    [Serializable]
    public class DrawingOutput
    {
        public int ID;
        public int FrameID;
        public int RenewalMasterFrameID;
        public string Name;
        public int HActive;
        public int VActive;
        public int HTotal;
        public int VTotal;
        public bool Interlaced;
        public float VerticalRefresh;
        public RotationMode Rotation;
        public OutputMode OutputMode;
        public HdcpLinkStatus HdcpStatus;

        public OutputModuleType OutputType = OutputModuleType.OutputBase;

        public Rectangle OpMonProgramSource;
        public Rectangle OpMonProgramDest;
        public Rectangle OpMonPreviewSource;
        public Rectangle OpMonPreviewDest;
        public Rectangle ScaledSource;
        public Rectangle ScaledDest;

        public List<Rectangle> Rectangles = new List<Rectangle>();

        /// <summary>
        /// Example: with an empty list, HActive 1920, VActive 1080 and Rotate90, this returns
        /// (0,0,1080,1920), with width and height swapped.
        /// </summary>
        public Rectangle Rectangle
        {
            get
            {
                if ((Rectangles != null) && (Rectangles.Count > 0))
                    return Rectangles[0];

                if ((Rotation == RotationMode.Rotate90) || (Rotation == RotationMode.Rotate270))
                    return new Rectangle(0, 0, VActive, HActive);

                return new Rectangle(0, 0, HActive, VActive);
            }
        }

        public DrawingOutput()
        { }

        public DrawingOutput(DrawingOutput copyFrom)
        {
            CopyFrom(copyFrom);
        }

        public DrawingOutput(OutputBase copyFrom)
        {
            CopyFrom(copyFrom);
        }

        /// <summary>
        /// The rectangle list is copied into a new list, so changing one object's list does not
        /// change the other's.
        /// </summary>
        public void CopyFrom(DrawingOutput copyFrom)
        {
            this.ID = copyFrom.ID;
            this.FrameID = copyFrom.FrameID;
            this.Name = copyFrom.Name;
            this.Rectangles = new List<Rectangle>(copyFrom.Rectangles);
            this.HActive = copyFrom.HActive;
            this.VActive = copyFrom.VActive;
            this.HTotal = copyFrom.HTotal;
            this.VTotal = copyFrom.VTotal;
            this.OutputType = copyFrom.OutputType;
            this.Rotation = copyFrom.Rotation;
            this.VerticalRefresh = copyFrom.VerticalRefresh;
            this.Interlaced = copyFrom.Interlaced;
            this.OutputMode = copyFrom.OutputMode;
            this.OutputType = copyFrom.OutputType;
            this.OpMonProgramSource = copyFrom.OpMonProgramSource;
            this.OpMonProgramDest = copyFrom.OpMonProgramDest;
            this.OpMonPreviewSource = copyFrom.OpMonPreviewSource;
            this.OpMonPreviewDest = copyFrom.OpMonPreviewDest;
            this.ScaledSource = copyFrom.ScaledSource;
            this.ScaledDest = copyFrom.ScaledDest;
            this.HdcpStatus = copyFrom.HdcpStatus;
            this.RenewalMasterFrameID = copyFrom.RenewalMasterFrameID;
        }

        /// <summary>
        /// The DX4 and OutputConfig branches return early, and the remaining branches fall through
        /// to add one rectangle at the origin. The OpMon, Scaled and OutputMode fields are set only
        /// for OutputConfig sources, so other sources leave their earlier values.
        /// </summary>
        public void CopyFrom(OutputBase copyFrom)
        {
            OutputConfigBase source = copyFrom.Config;

            ID = copyFrom.ID;
            FrameID = copyFrom.FrameID;
            Name = source.Name;
            HActive = source.HActive;
            VActive = source.VActive;
            HTotal = source.HTotal;
            VTotal = source.VTotal;
            VerticalRefresh = source.RefreshRate.GetRefreshRate();
            Interlaced = source.IsInterlaced;
            HdcpStatus = copyFrom.GetHdcpLinkStatus();

            if (copyFrom.FrameConfig == null)
                this.RenewalMasterFrameID = 0;
            else
                this.RenewalMasterFrameID = copyFrom.FrameConfig.RenewMasterFrameID;

            Rectangles.Clear();

            // Spyder DX4 Configuration
            if (source is OutputConfigDX4)
            {
                OutputConfigDX4 dx4Source = (OutputConfigDX4)source;

                // Replaces the list just cleared with the DX4 output rectangles, in the order
                // their Values collection gives.
                this.Rectangles = new List<Rectangle>(dx4Source.GetOutputRects().Values);

                this.OutputType = OutputModuleType.SpyderDX4;
                this.Rotation = dx4Source.RotationMode;
                return;
            }
            // Old, pre-Fusion Spyder
            else if (source is OutputConfig)
            {
                // The rectangle starts at the config's HStart,VStart rather than the origin. Width
                // and height are swapped for 90 or 270 degree rotation.
                OutputConfig configSource = (OutputConfig)source;

                this.OpMonProgramSource = configSource.OpMonProgramSource;
                this.OpMonProgramDest = configSource.OpMonProgramDest;
                this.OpMonPreviewSource = configSource.OpMonPreviewSource;
                this.OpMonPreviewDest = configSource.OpMonPreviewDest;
                this.ScaledSource = configSource.ScaledSource;
                this.ScaledDest = configSource.ScaledDest;
                this.OutputMode = configSource.Mode;

                // differentiate between the AJA IO X20 (Cricket-LE) and Universal Spyder
                if (configSource is OutputConfigCricketLE)
                {
                    this.OutputType = OutputModuleType.X20;
                    this.Rotation = ((OutputConfigCricketLE)configSource).Rotation;
                }
                else
                {
                    this.OutputType = OutputModuleType.SpyderUniversal;
                    this.Rotation = RotationMode.Off;
                }

                if (this.Rotation == RotationMode.Rotate90 || this.Rotation == RotationMode.Rotate270)
                    Rectangles.Add(new Rectangle(configSource.HStart, configSource.VStart, VActive, HActive));
                else
                    Rectangles.Add(new Rectangle(configSource.HStart, configSource.VStart, HActive, VActive));

                return;
            }
            // AJA Cricket-RS
            else if (source is OutputConfigCricketRS)
            {
                this.OutputType = OutputModuleType.URS;
                this.Rotation = ((OutputConfigCricketRS)source).Rotation;
            }
            // unknown - use base class settings.
            else
            {
                this.OutputType = OutputModuleType.OutputBase;
                this.Rotation = RotationMode.Off;
            }

            if (this.Rotation == RotationMode.Rotate90 || this.Rotation == RotationMode.Rotate270)
                this.Rectangles.Add(new Rectangle(0, 0, VActive, HActive));
            else
                this.Rectangles.Add(new Rectangle(0, 0, HActive, VActive));
        }

        /// <summary>
        /// HTotal, OutputType and RenewalMasterFrameID are not compared. Rectangles must match
        /// pairwise in the same order.
        /// </summary>
        public override bool Equals(object obj)
        {
            DrawingOutput compareTo = obj as DrawingOutput;

            if (compareTo == null)
                return false;

            if (compareTo.ID != ID)
                return false;

            if (compareTo.FrameID != FrameID)
                return false;

            if (compareTo.HActive != HActive)
                return false;


            if (compareTo.VActive != VActive)
                return false;

            if (compareTo.VTotal != VTotal)
                return false;

            if (compareTo.OutputMode != OutputMode)
                return false;

            if (compareTo.Rotation != Rotation)
                return false;

            if (compareTo.Name != Name)
                return false;

            if (compareTo.VerticalRefresh != VerticalRefresh)
                return false;

            if (compareTo.Interlaced != Interlaced)
                return false;

            if (compareTo.HdcpStatus != HdcpStatus)
                return false;

            if (compareTo.OpMonProgramSource != OpMonProgramSource)
                return false;

            if (compareTo.OpMonProgramDest != OpMonProgramDest)
                return false;

            if (compareTo.OpMonPreviewSource != OpMonPreviewSource)
                return false;

            if (compareTo.OpMonPreviewDest != OpMonPreviewDest)
                return false;

            if (compareTo.ScaledSource != ScaledSource)
                return false;

            if (compareTo.ScaledDest != ScaledDest)
                return false;

            if (compareTo.Rectangles.Count != Rectangles.Count)
                return false;

            for (int i = compareTo.Rectangles.Count, j = 0; j < i; j++)
            {
                if (compareTo.Rectangles[j] != Rectangles[j])
                    return false;
            }

            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// With zero or one rectangle the Rectangle property is used, including its fallback when
        /// the list is empty. With more, any listed rectangle hitting any argument counts. No
        /// arguments gives false. System.Drawing intersection excludes shared edges, so
        /// (0,0,1920,1080) and (1920,0,100,100) do not intersect.
        /// </summary>
        public bool IntersectsWith(params Rectangle[] rects)
        {
            if (Rectangles.Count <= 1)
            {
                Rectangle r = Rectangle;

                foreach (Rectangle rect in rects)
                    if (r.IntersectsWith(rect))
                        return true;
            }
            else
            {
                foreach (Rectangle rect in rects)
                    if (Rectangles.Any(r => r.IntersectsWith(rect)))
                        return true;
            }

            return false;
        }
    }
}
