using System;

namespace FenvoRix
{
    /// <summary>
    /// Describes a video format
    /// </summary>
    public class VideoFormat : ICloneable
    {
        /// <summary>
        /// Create an empty instance of the video format
        /// </summary>
        public VideoFormat()
        {
        }

        /// <summary>
        /// Video format database identifier
        /// </summary>
        public int ID = -1;

        /// <summary>
        /// Name of the video format
        /// </summary>
        public string Name = string.Empty;

        /// <summary>
        /// Colorspace of the video format
        /// </summary>
        public ColorSpace Colorspace;

        /// <summary>
        /// Vertical Frequency
        /// </summary>
        public float VerticalFreq = 59.94f;

        /// <summary>
        /// Total number of scanlines
        /// </summary>
        public int VTotal;
        /// <summary>
        /// Active number of scanlines
        /// </summary>
        public int VActive;
        /// <summary>
        /// CopyFrom copies every field except ID, so a clone or copy keeps -1 until an ID is
        /// assigned.
        /// </summary>
        public int HTotal;
        /// <summary>
        /// Active horizontal pixels per scanline
        /// </summary>
        public int HActive;
        /// <summary>
        /// Aspect ratio of 4:3 or 16:9, or whatever else.
        /// </summary>
        public float AspectRatio;
        /// <summary>
        /// Amount of vertical delay
        /// </summary>
        public float VDelay;
        /// <summary>
        /// Amount of horizontal delay
        /// </summary>
        public float HDelay;
        /// <summary>
        /// Is it 2:1 interlaced?
        /// </summary>
        public bool Interlaced;

        /// <summary>
        /// Di Standard - not implemented
        /// </summary>
        public int DIStd = -1;

        /// <summary>
        /// Copies one video format to another
        /// </summary>
        /// <param name="format">Source format</param>
        public virtual void CopyFrom(VideoFormat format)
        {
            // CopyFrom has no null check; a null source throws.
            this.AspectRatio = format.AspectRatio;
            this.Interlaced = format.Interlaced;
            this.Colorspace = format.Colorspace;
            this.VerticalFreq = format.VerticalFreq;
            this.HActive = format.HActive;
            this.HDelay = format.HDelay;
            this.HTotal = format.HTotal;
            this.VActive = format.VActive;
            this.VDelay = format.VDelay;
            this.VTotal = format.VTotal;
            this.Name = format.Name;
            this.DIStd = format.DIStd;
        }

        #region ICloneable Members

        /// <summary>
        /// Clone this instance
        /// </summary>
        /// <returns>A clone of this instance</returns>
        public object Clone()
        {
            // Clone always builds a plain VideoFormat, so subclass fields are not carried over
            // unless a subclass overrides Clone.
            VideoFormat newFormat = new VideoFormat();
            newFormat.CopyFrom(this);
            return newFormat;
        }

        #endregion

        /// <summary>
        /// Returns the string representation of this instance.
        /// </summary>
        /// <returns>
        /// String representation of this instance.
        /// </returns>
        public override string ToString()
        {
            // May return an empty string for an unnamed format, since Name starts empty.
            return this.Name;
        }
    }
}
