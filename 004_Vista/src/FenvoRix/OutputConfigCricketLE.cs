/*
 * Extends OutputConfig with per-output settings: analog enable, frame lock, stereo eye inversion,
 * genlock offsets, rotation and source-monitor rectangles. CopyFrom, Equals and Clone each carry
 * these fields on top of the base behaviour. SetAsConfigOutput turns the output into a
 * configuration display in one of two ways: an operator-monitor mode that centres the config pixel
 * space, or normal mode positioned at that pixel space. GetOutputRect reports the output's
 * footprint and swaps width and height for quarter-turn rotations.
 */
#region Using - Libraries
using System;
using System.Drawing;
#endregion //Using - Libraries

namespace FenvoRix
{
    [Serializable]
    public class OutputConfigCricketLE : OutputConfig
    {
        #region Basic Properties
        public bool AnalogEnabled = true;
        public bool AllowFrameLock = true;
        public bool StereoInvertEyes;
        public int GenlockHOffset;
        public int GenlockVOffset;
        #endregion //Basic Properties

        #region Configuration Specific

        public RotationMode Rotation;
        public Rectangle SourceMonSourceRect;
        public Rectangle SourceMonDestRect;

        #endregion

        #region CTOR(s)
        public OutputConfigCricketLE()
        {

        }

        public OutputConfigCricketLE(OutputConfigBase copyFrom)
        {
            CopyFrom(copyFrom);
        }
        #endregion //CTOR(s)

        /// <summary>
        /// A null pixel space leaves the config untouched. Otherwise the pixel space rectangle
        /// drives either the preview layout or the output start position.
        /// </summary>
        public override void SetAsConfigOutput(PixelSpace configPs, bool usingPreviewArea)
        {
            if (configPs == null)
            {
                return;
            }

            Rectangle r = configPs.Rect;

            if (usingPreviewArea == true)
            {
                this.Mode = OutputMode.OpMon;
                OpMonProgramDest = Rectangle.Empty;
                OpMonProgramSource = Rectangle.Empty;
                OpMonPreviewSource = r;
                // The whole pixel space becomes the preview source, centred in the active area.
                // For example, HActive 1920, VActive 1080 and a 1280x720 rect give a destination
                // at (320, 180), size 1280x720. Program source and destination are cleared.
                OpMonPreviewDest = new Rectangle
                {
                    X = (HActive - r.Width) / 2,
                    Y = (VActive - r.Height) / 2,
                    Width = r.Width,
                    Height = r.Height
                };
            }
            else
            {
                this.Mode = OutputMode.Normal;
                // Only the rectangle's origin is applied in normal mode; its size does not change
                // HActive or VActive.
                HStart = r.X;
                VStart = r.Y;

                // Blending and Blc are switched off so the config output shows the pixel space
                // without edge treatment.
                Blends.DisableBlends();
                Blends.DisableBlc();
            }
        }

        #region OutputConfigBase override(s)

        /// <summary>
        /// Base fields are copied first. The fields below are copied only when the source is also
        /// an OutputConfigCricketLE, so copying from another config type leaves them as they were.
        /// </summary>
        public override void CopyFrom(OutputConfigBase copyFrom)
        {
            base.CopyFrom(copyFrom);

            OutputConfigCricketLE luLE = copyFrom as OutputConfigCricketLE;
            if (luLE != null)
            {
                this.ID = luLE.ID;
                this.Rotation = luLE.Rotation;
                this.AnalogEnabled = luLE.AnalogEnabled;
                this.DVIEnabled = luLE.DVIEnabled;
                this.SDIEnabled = luLE.SDIEnabled;
                this.AllowFrameLock = luLE.AllowFrameLock;
                this.StereoInvertEyes = luLE.StereoInvertEyes;
                this.GenlockHOffset = luLE.GenlockHOffset;
                this.GenlockVOffset = luLE.GenlockVOffset;
                this.SourceMonSourceRect = luLE.SourceMonSourceRect;
                this.SourceMonDestRect = luLE.SourceMonDestRect;
            }
        }

        /// <summary>
        /// Returns false at the first differing field declared here, then defers to base.Equals for
        /// the inherited settings. ID is not compared in this method.
        /// </summary>
        public override bool Equals(object obj)
        {
            // See if the object is actually of the right type and cast it
            OutputConfigCricketLE target = obj as OutputConfigCricketLE;

            // if it's not, give up
            if (target == null)
            {
                return false;
            }

            // config parameters
            if (target.Rotation != this.Rotation)
            {
                return false;
            }
            if (target.AnalogEnabled != this.AnalogEnabled)
            {
                return false;
            }
            if (target.DVIEnabled != this.DVIEnabled)
            {
                return false;
            }
            if (target.SDIEnabled != this.SDIEnabled)
            {
                return false;
            }
            if (target.AllowFrameLock != this.AllowFrameLock)
            {
                return false;
            }
            if (target.StereoInvertEyes != this.StereoInvertEyes)
            {
                return false;
            }
            if (target.GenlockHOffset != this.GenlockHOffset)
            {
                return false;
            }
            if (target.GenlockVOffset != this.GenlockVOffset)
            {
                return false;
            }
            if (target.SourceMonSourceRect != this.SourceMonSourceRect)
            {
                return false;
            }
            if (target.SourceMonDestRect != this.SourceMonDestRect)
            {
                return false;
            }

            // OK - pass it up to the parent
            return base.Equals(obj);
        }

        /// <summary>
        /// Reuses the base hash, so configs that differ only in fields declared here get the same
        /// hash code.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Copies every field through the copy constructor and then sets ID again from this
        /// instance.
        /// </summary>
        public override object Clone()
        {
            return new OutputConfigCricketLE(this) { ID = this.ID };
        }
        #endregion OutputConfigBase override(s)

        /// <summary>
        /// A 90 or 270 degree rotation swaps the active sizes. For example, HActive 1920 and
        /// VActive 1080 at Rotate90 give a rectangle 1080 wide and 1920 tall at (HStart, VStart).
        /// </summary>
        public Rectangle GetOutputRect()
        {
            if (this.Rotation == RotationMode.Rotate90 || this.Rotation == RotationMode.Rotate270)
            {
                return new Rectangle(this.HStart, this.VStart, this.VActive, this.HActive);
            }
            else
            {
                return new Rectangle(this.HStart, this.VStart, this.HActive, this.VActive);
            }
        }
    }
}
