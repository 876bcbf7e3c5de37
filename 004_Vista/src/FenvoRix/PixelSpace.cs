using System;
using System.Drawing;
using Vista.Runtime.Serialization;

namespace FenvoRix
{
    /// <summary>
    /// A named area of the system's output canvas that layers are placed in. A Scale of 1 is a
    /// program pixel space; any other scale is a preview pixel space shown scaled down. The
    /// background stills are the images behind the layers (Last is the one showing, Next the one
    /// loaded for the next cut), and the layer title settings say how layer names are drawn.
    /// </summary>
    [Serializable]
    public class PixelSpace : ICloneable
    {
        public int ID;
        public string Name = string.Empty;
        public Rectangle Rect;
        public float Scale = 1f;
        /// <summary>
        /// The frame that renews this pixel space's background; -1 when none is set.
        /// </summary>
        public int RenewMasterFrameID = -1;
        public string LastBackgroundStill = string.Empty;
        public string NextBackgroundStill = string.Empty;
        public PixelSpaceStereoMode StereoMode = PixelSpaceStereoMode.Off;
        public bool SSOMode1;
        public bool HideLayers;
        public bool LayerTitleEnabled;
        public TitleLocation LayerTitleLocation = TitleLocation.OutsideOfLayer;
        public TitlePosition LayerTitlePosition = TitlePosition.TopLeft;
        public TitleSize LayerTitleSize = TitleSize.Medium;
        public Color LayerTitleForeground = Color.White;
        public Color LayerTitleBackground = Color.Black;

        /// <summary>
        /// Same as ID.
        /// </summary>
        [RegularXmlSerializable(false)]
        public int Id
        {
            get { return ID; }
            set { ID = value; }
        }

        /// <summary>
        /// Stereo display on or off; on sets the Stereo mode.
        /// </summary>
        [RegularXmlSerializable(false)]
        public bool Stereoscopic
        {
            get { return StereoMode != PixelSpaceStereoMode.Off; }
            set { StereoMode = value ? (StereoMode == PixelSpaceStereoMode.Off ? PixelSpaceStereoMode.Stereo : StereoMode) : PixelSpaceStereoMode.Off; }
        }

        /// <summary>
        /// A program pixel space is shown at full scale.
        /// </summary>
        public bool IsProgram
        {
            get { return Scale == 1f; }
        }

        public bool IsPreview
        {
            get { return !IsProgram; }
        }

        public PixelSpace()
        {
        }

        public PixelSpace(int id, string name, Rectangle rect)
        {
            ID = id;
            Name = name;
            Rect = rect;
        }

        public PixelSpace(PixelSpace copyFrom)
        {
            CopyFrom(copyFrom);
        }

        /// <summary>
        /// A null source leaves every field as it is.
        /// </summary>
        public void CopyFrom(PixelSpace copyFrom)
        {
            if (copyFrom == null)
                return;

            ID = copyFrom.ID;
            Name = copyFrom.Name;
            Rect = copyFrom.Rect;
            Scale = copyFrom.Scale;
            RenewMasterFrameID = copyFrom.RenewMasterFrameID;
            LastBackgroundStill = copyFrom.LastBackgroundStill;
            NextBackgroundStill = copyFrom.NextBackgroundStill;
            StereoMode = copyFrom.StereoMode;
            SSOMode1 = copyFrom.SSOMode1;
            HideLayers = copyFrom.HideLayers;
            LayerTitleEnabled = copyFrom.LayerTitleEnabled;
            LayerTitleLocation = copyFrom.LayerTitleLocation;
            LayerTitlePosition = copyFrom.LayerTitlePosition;
            LayerTitleSize = copyFrom.LayerTitleSize;
            LayerTitleForeground = copyFrom.LayerTitleForeground;
            LayerTitleBackground = copyFrom.LayerTitleBackground;
        }

        /// <summary>
        /// True when the rectangle overlaps this pixel space or shares an edge with it.
        /// </summary>
        public bool IsTouching(Rectangle rect)
        {
            Rectangle grown = Rect;
            grown.Inflate(1, 1);
            return grown.IntersectsWith(rect);
        }

        public virtual object Clone()
        {
            return new PixelSpace(this);
        }

        public override bool Equals(object obj)
        {
            PixelSpace ps = obj as PixelSpace;
            if (ps == null)
                return false;

            return ID == ps.ID
                && Name == ps.Name
                && Rect == ps.Rect
                && Scale == ps.Scale
                && RenewMasterFrameID == ps.RenewMasterFrameID
                && LastBackgroundStill == ps.LastBackgroundStill
                && NextBackgroundStill == ps.NextBackgroundStill
                && StereoMode == ps.StereoMode
                && SSOMode1 == ps.SSOMode1
                && HideLayers == ps.HideLayers
                && LayerTitleEnabled == ps.LayerTitleEnabled
                && LayerTitleLocation == ps.LayerTitleLocation
                && LayerTitlePosition == ps.LayerTitlePosition
                && LayerTitleSize == ps.LayerTitleSize
                && LayerTitleForeground == ps.LayerTitleForeground
                && LayerTitleBackground == ps.LayerTitleBackground;
        }

        public override int GetHashCode()
        {
            return ID.GetHashCode() ^ Rect.GetHashCode();
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
