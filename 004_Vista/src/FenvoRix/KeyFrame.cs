using System;

namespace FenvoRix
{
    /// <summary>
    /// The look of a layer at one point of an effect: where it sits, its size, crop, border,
    /// shadow, clone and zoom, and how the motion to the next key frame runs (Duration in fields,
    /// Tension, Bias and Cont for a Hermite path, EaseIn and EaseOut for a velocity path).
    /// HPos and VPos place the centre of the layer relative to the centre of its pixel space, in
    /// half widths and half heights of the pixel space; HSize is the width in pixels.
    /// CloneOffset is in half widths of the pixel space too.
    /// </summary>
    [Serializable]
    public class KeyFrame : ICloneable
    {
        // Motion
        public float Tension;
        public float Bias;
        public float Cont;
        public float EaseIn;
        public float EaseOut;
        public int Duration = 60;
        public bool UseDefaultMotionValues = true;

        // Layout
        public float HPos;
        public float VPos;
        public int HSize;
        public float AspectRatioOffset;

        // Border
        public byte BorderRed;
        public byte BorderGreen;
        public byte BorderBlue;
        public int BorderThickness;
        public int BorderInsideSoftness;
        public int BorderOutsideSoftness;
        public bool BorderOutsideSoftLeft = true;
        public bool BorderOutsideSoftRight = true;
        public bool BorderOutsideSoftTop = true;
        public bool BorderOutsideSoftBottom = true;
        public int BorderLumaOSTop;
        public int BorderLumaOSLeft;
        public int BorderLumaOSBot;
        public int BorderLumaOSRight;
        public TextureFillSource BorderFillSource = TextureFillSource.SolidColor;
        public TextureTileMode BorderTileMode = TextureTileMode.Tile;
        public TextureType BorderTextureType;
        public string BorderTextureFile = string.Empty;
        public ShapeSource BorderShapeSource = ShapeSource.Rectangle;
        public ShapeType BorderShape;
        public string BorderShapeFile = string.Empty;

        // Shadow
        public byte ShadowRed;
        public byte ShadowGreen;
        public byte ShadowBlue;
        public int ShadowHOffset;
        public int ShadowVOffset;
        public int ShadowHSize;
        public int ShadowVSize;
        public int ShadowSoftness;
        public int ShadowTransparency;

        // Transparency of the layer, 0 (opaque) to 255
        public int Transparency;

        // Clone
        public CloneMode CloneMode = CloneMode.Off;
        public float CloneOffset;

        /// <summary>The offsets of the clones; a key frame here holds one clone, at CloneOffset.</summary>
        public float[] CloneOffsets
        {
            get { return new[] { CloneOffset }; }
        }

        // Crop, zoom and pan
        public CropAnchorTypes CropAnchor;
        public float TopCrop;
        public float LeftCrop;
        public float BottomCrop;
        public float RightCrop;
        public float Zoom;
        public int PanH;
        public int PanV;

        public KeyFrame()
        {
        }

        public KeyFrame(KeyFrame source)
        {
            if (source != null)
            {
                CopyFrom(source);
            }
        }

        /// <summary>
        /// The clone offset that puts the clone where a mirror clone would be: mirrored about
        /// the centre of the pixel space, which is twice the distance of the layer centre from
        /// it, the other way.
        /// </summary>
        public float MirrorOffset
        {
            get { return -2f * HPos; }
        }

        public virtual object Clone()
        {
            return new KeyFrame(this);
        }

        /// <summary>Takes every value of kf.</summary>
        public virtual void CopyFrom(KeyFrame kf)
        {
            if (kf == null)
            {
                return;
            }
            Tension = kf.Tension;
            Bias = kf.Bias;
            Cont = kf.Cont;
            EaseIn = kf.EaseIn;
            EaseOut = kf.EaseOut;
            Duration = kf.Duration;
            UseDefaultMotionValues = kf.UseDefaultMotionValues;

            HPos = kf.HPos;
            VPos = kf.VPos;
            HSize = kf.HSize;
            AspectRatioOffset = kf.AspectRatioOffset;

            BorderRed = kf.BorderRed;
            BorderGreen = kf.BorderGreen;
            BorderBlue = kf.BorderBlue;
            BorderThickness = kf.BorderThickness;
            BorderInsideSoftness = kf.BorderInsideSoftness;
            BorderOutsideSoftness = kf.BorderOutsideSoftness;
            BorderOutsideSoftLeft = kf.BorderOutsideSoftLeft;
            BorderOutsideSoftRight = kf.BorderOutsideSoftRight;
            BorderOutsideSoftTop = kf.BorderOutsideSoftTop;
            BorderOutsideSoftBottom = kf.BorderOutsideSoftBottom;
            BorderLumaOSTop = kf.BorderLumaOSTop;
            BorderLumaOSLeft = kf.BorderLumaOSLeft;
            BorderLumaOSBot = kf.BorderLumaOSBot;
            BorderLumaOSRight = kf.BorderLumaOSRight;
            BorderFillSource = kf.BorderFillSource;
            BorderTileMode = kf.BorderTileMode;
            BorderTextureType = kf.BorderTextureType;
            BorderTextureFile = kf.BorderTextureFile;
            BorderShapeSource = kf.BorderShapeSource;
            BorderShape = kf.BorderShape;
            BorderShapeFile = kf.BorderShapeFile;

            ShadowRed = kf.ShadowRed;
            ShadowGreen = kf.ShadowGreen;
            ShadowBlue = kf.ShadowBlue;
            ShadowHOffset = kf.ShadowHOffset;
            ShadowVOffset = kf.ShadowVOffset;
            ShadowHSize = kf.ShadowHSize;
            ShadowVSize = kf.ShadowVSize;
            ShadowSoftness = kf.ShadowSoftness;
            ShadowTransparency = kf.ShadowTransparency;

            Transparency = kf.Transparency;
            CloneMode = kf.CloneMode;
            CloneOffset = kf.CloneOffset;

            CropAnchor = kf.CropAnchor;
            TopCrop = kf.TopCrop;
            LeftCrop = kf.LeftCrop;
            BottomCrop = kf.BottomCrop;
            RightCrop = kf.RightCrop;
            Zoom = kf.Zoom;
            PanH = kf.PanH;
            PanV = kf.PanV;
        }

        /// <summary>True when obj is a key frame with the same values.</summary>
        public override bool Equals(object obj)
        {
            KeyFrame kf = obj as KeyFrame;
            if (kf == null)
            {
                return false;
            }
            if (ReferenceEquals(this, kf))
            {
                return true;
            }
            return Tension == kf.Tension
                && Bias == kf.Bias
                && Cont == kf.Cont
                && EaseIn == kf.EaseIn
                && EaseOut == kf.EaseOut
                && Duration == kf.Duration
                && UseDefaultMotionValues == kf.UseDefaultMotionValues
                && HPos == kf.HPos
                && VPos == kf.VPos
                && HSize == kf.HSize
                && AspectRatioOffset == kf.AspectRatioOffset
                && BorderRed == kf.BorderRed
                && BorderGreen == kf.BorderGreen
                && BorderBlue == kf.BorderBlue
                && BorderThickness == kf.BorderThickness
                && BorderInsideSoftness == kf.BorderInsideSoftness
                && BorderOutsideSoftness == kf.BorderOutsideSoftness
                && BorderOutsideSoftLeft == kf.BorderOutsideSoftLeft
                && BorderOutsideSoftRight == kf.BorderOutsideSoftRight
                && BorderOutsideSoftTop == kf.BorderOutsideSoftTop
                && BorderOutsideSoftBottom == kf.BorderOutsideSoftBottom
                && BorderLumaOSTop == kf.BorderLumaOSTop
                && BorderLumaOSLeft == kf.BorderLumaOSLeft
                && BorderLumaOSBot == kf.BorderLumaOSBot
                && BorderLumaOSRight == kf.BorderLumaOSRight
                && BorderFillSource == kf.BorderFillSource
                && BorderTileMode == kf.BorderTileMode
                && BorderTextureType == kf.BorderTextureType
                && BorderTextureFile == kf.BorderTextureFile
                && BorderShapeSource == kf.BorderShapeSource
                && BorderShape == kf.BorderShape
                && BorderShapeFile == kf.BorderShapeFile
                && ShadowRed == kf.ShadowRed
                && ShadowGreen == kf.ShadowGreen
                && ShadowBlue == kf.ShadowBlue
                && ShadowHOffset == kf.ShadowHOffset
                && ShadowVOffset == kf.ShadowVOffset
                && ShadowHSize == kf.ShadowHSize
                && ShadowVSize == kf.ShadowVSize
                && ShadowSoftness == kf.ShadowSoftness
                && ShadowTransparency == kf.ShadowTransparency
                && Transparency == kf.Transparency
                && CloneMode == kf.CloneMode
                && CloneOffset == kf.CloneOffset
                && CropAnchor == kf.CropAnchor
                && TopCrop == kf.TopCrop
                && LeftCrop == kf.LeftCrop
                && BottomCrop == kf.BottomCrop
                && RightCrop == kf.RightCrop
                && Zoom == kf.Zoom
                && PanH == kf.PanH
                && PanV == kf.PanV;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hash = HPos.GetHashCode();
                hash = hash * 31 + VPos.GetHashCode();
                hash = hash * 31 + HSize;
                hash = hash * 31 + Duration;
                hash = hash * 31 + (int)CloneMode;
                return hash;
            }
        }

        public override string ToString()
        {
            return string.Format("HPos {0}, VPos {1}, HSize {2}", HPos, VPos, HSize);
        }
    }
}
