using System;
using System.Linq;
using Vista.HAL;
using System.Drawing;
using FenvoRix;
using Vista.Drawing;
using Vista.Extensions;
using Vista.SystemManager.Cricket.LE.SourceMonitor;

namespace Vista.SystemManager.Cricket.LE.Packets
{
    public class IPRTDPacket : ChangeMonitoringPacket
    {
        private object syncRoot = new object();

        public const int MinimumCloneDistance = 330;

        public bool DataChanged
        {
            get { return dataChanged; }
            set { dataChanged = value; }
        }

        public object SyncRoot
        {
            get
            {
                return syncRoot;
            }
        }

        #region Private Methods
        /// <summary>
        /// Each layer owns a block of 64 words, so layer 2 starts at word 128. No bounds check is
        /// made here.
        /// </summary>
        private int getStartIndex(int layerIndexInPacket)
        {
            int startIndex = layerIndexInPacket * 64;
            return startIndex;
        }
        #endregion

        public void SetVisible(int layerIndexInPacket, bool visible) {
            int startIndex = getStartIndex(layerIndexInPacket);
            this[startIndex + 8] = (ushort)(visible ? 0x100 : 0);
        }

        public void SetStillMode(int layerIndexInPacket, CricketStillMode mode)
        {
            int startIndex = getStartIndex(layerIndexInPacket);
            this[startIndex + 26] = (ushort)mode;
            // Capture-frame mode sends a vertical size of 0, the same rule FromLayer applies.
            if (mode == CricketStillMode.CaptureFrame)
                this[startIndex + 41] = 0;
        }

        public void SetLayerSize(int layerIndexInPacket, Size newSize)
        {
            int startIndex = getStartIndex(layerIndexInPacket);
            this[startIndex + 6] = (ushort)newSize.Width;
            this[startIndex + 7] = (ushort)newSize.Height;
        }

        public void SetLayerAOI(int layerIndexInPacket, Size newSize)
        {
            // The area of interest starts at the origin and has the given size.
            SetLayerAOI(layerIndexInPacket, new Rectangle(0, 0, newSize.Width, newSize.Height));
        }

        public void SetLayerAOI(int layerIndexInPacket, Rectangle newRect)
        {
            int startIndex = getStartIndex(layerIndexInPacket);
            this[startIndex] = (ushort)newRect.X;
            this[startIndex + 1] = (ushort)newRect.Y;
            this[startIndex + 2] = (ushort)newRect.Width;
            this[startIndex + 3] = (ushort)newRect.Height;
        }

        public void SetLayerVisibility(int layerIndexInPacket, bool visible)
        {
            int startIndex = getStartIndex(layerIndexInPacket);
            this[startIndex + 8] = (ushort)(visible ? 0x100 : 0);
        }

        public CricketStillMode GetStillMode(int layerIndexInPacket)
        {
            int startIndex = getStartIndex(layerIndexInPacket);
            return (CricketStillMode)this[startIndex + 26];
        }


        /// <summary>
        /// Fills one layer's 64-word block from the layer's state. The still mode is read back from
        /// this packet rather than from the layer, so SetStillMode must run before this call or the
        /// vertical-size word uses the old mode.
        /// </summary>
        public void FromLayer(LayerCricket l, int layerIndexInPacket)
        {
            var absolute = l.GetAbsoluteRectangle();
            var source = l.GetAOIRectangle();
            var sizing = l.GetCloneRectangle(absolute);
            KeyFrame kf = l.KeyFrame;
            PixelSpace ps = l.PixelSpace;
            InputConfig c = l.InputConfig;
            bool stillLoaded = l.IsStillLoaded;
            var stillMode = GetStillMode(layerIndexInPacket);
            bool bitmapBorderLoaded = l.BitmapBorderLoaded;

            System.Drawing.Rectangle offsetRect = Rectangle.Empty;
            if (l.FrameConfig != null)
            {
                offsetRect = l.FrameConfig.ProgramAOR;
                // Widens the program area by one maximum-resolution width so a clone placed to the
                // right still falls inside the offset area.
                offsetRect.Width = offsetRect.Width + SourceMonitorManager.MaxResolution.Width;
            }

            //start layer at layer index * 64 for each layer block
            int layerStartIndex = getStartIndex(layerIndexInPacket);

            // With no pixel space or key frame, only the visibility word is cleared. Every other
            // word in the block keeps its previous value.
            if (ps == null || kf == null)
            {
                this[layerStartIndex + 8] = 0;
                return;
            }

            if (!l.IsVisible)
            {
                // A hidden layer still sends its source rectangle, capped at 2048 by 1200.
                if (source.Width > 2048 || source.Height > 1200)
                {
                    source.Width = Math.Min(source.Width, 2048);
                    source.Height = Math.Min(source.Height, 1200);
                }
            }
            
            //we need to make sure identical sizes do not overlap since we swapped the positions and if they're on the same layer, it will not be treated with priority and will cause an overlap.
            if (kf.CloneMode != CloneMode.Off)
            {
                if (sizing.X < absolute.X)
                {
                    if (absolute.X - sizing.Right < MinimumCloneDistance)
                    {
                        sizing = absolute;
                    }
                    else
                    {
                        // The clone is further left, so the two are swapped to make word 9 a
                        // positive distance.
                        Rectangle swap = absolute;
                        absolute = sizing;
                        sizing = swap;
                    }
                }
                if (sizing.X - absolute.Right < MinimumCloneDistance)
                {
                    sizing = absolute;
                }
            }

            ushort borderWidth = (ushort)kf.BorderThickness;
            ushort shadowTransparency;
            // A soft outside edge or a bitmap border replaces the drawn border, so the plain
            // border and shadow are both suppressed.
            if (kf.BorderOutsideSoftness > 0 || bitmapBorderLoaded)
            {
                borderWidth = 0;
                shadowTransparency = 0;
            }
            else if (!l.BordShadSuppress && l.Priority == 0)
            {
                if (kf.ShadowVOffset != 0 || kf.ShadowHOffset != 0)
                {
                    if (l.Transparency == 0)
                    {
                        // An opaque layer sends the bitwise inverse of the shadow transparency, so
                        // 55 becomes 200.
                        shadowTransparency = (byte)~kf.ShadowTransparency;
                    }
                    else if (l.Transparency == 0xFF)
                    {
                        shadowTransparency = 0;
                    }
                    else
                        shadowTransparency = (byte)Math.Round(((float)(0xFF - kf.ShadowTransparency) * (0xFF - l.Transparency) / 0xFF));
                }
                else
                {
                    shadowTransparency = 0;
                }
            }
            else
            {
                shadowTransparency = 0;
            }

            //shut off border for any screen with a hydra setup on
            //shut off border for any screen scaling with linear keyers
            if (kf.BorderOutsideSoftness > 0 || kf.Zoom > 1f || c.KeyerMode != KeyerMode.Off || (l.CurrentLinearKeyInput != null && l.CurrentLinearKeyInput != l.CurrentInput))
            {
                borderWidth = 0;
                shadowTransparency = 0;
            }
                

            //get the pixel space rect from content
            int topCrop = 0;
            int leftCrop = 0;
            int rightCrop = 0;
            int bottomCrop = 0;
            //look at the top and left in case the content is outside of the bounds of the layer
            if (ps != null && !ps.HideLayers)
            {
                // A negative difference means the content starts above or left of the area, so the
                // crop is clamped to 0.
                topCrop = Math.Max(0, ps.Rect.Top - offsetRect.Top);
                leftCrop = Math.Max(0, ps.Rect.Left - offsetRect.Left);
                //logic for the size of the main content and how to to crop it
                //so if the the pixel space rect is outside of the range of the offset rect then we should be croping it in the bottom right.
                //This will work because the pixel space rect can only be bigger or smaller than the main layer.
                rightCrop = Math.Min(ps.Rect.Right, offsetRect.Right) - offsetRect.Left;
                bottomCrop = Math.Min(ps.Rect.Bottom, offsetRect.Bottom) - offsetRect.Top;
            }

            BorderShadowGeneratedData borderData = l.BitmapBorderData;
            if (borderData != null)
            {
                //use the alpha border data to offset the packet
                source.X -= borderData.SourceImageXOffset;
                source.Y -= borderData.SourceImageYOffset;
                var size = borderData.TotalImageSize;
                source.Width = (int)size.Width;
                source.Height = (int)borderData.TotalImageSize.Height;
            }

            #region Layer Packet
            //0-7 Source Layer UL (x, y), Size (x,y)
            this[layerStartIndex + 0] = (ushort)source.X;
            this[layerStartIndex + 1] = (ushort)source.Y;
            this[layerStartIndex + 2] = (ushort)source.Width;
            this[layerStartIndex + 3] = (ushort)source.Height;
            //8-15 Program Window UL, Size
            this[layerStartIndex + 4] = (ushort)(absolute.X - offsetRect.X);
            this[layerStartIndex + 5] = (ushort)(absolute.Y - offsetRect.Y);
            this[layerStartIndex + 6] = (ushort)absolute.Width;
            this[layerStartIndex + 7] = (ushort)absolute.Height;
            //16-23 Border Thickness, Visible, Transparency, CloneX, CloneY skew,
            this[layerStartIndex + 8] = (ushort)(256 - (l.Transparency > 127 ? l.Transparency + 1 : l.Transparency));
            this[layerStartIndex + 9] = (ushort)(sizing.X - absolute.X);
            this[layerStartIndex + 10] = borderWidth;
            this[layerStartIndex + 11] = borderWidth;
            //24-31 Color {y, u,v}, U/L Softness, 0s
            this[layerStartIndex + 12] = kf.BorderRed;
            this[layerStartIndex + 13] = kf.BorderGreen;
            this[layerStartIndex + 14] = kf.BorderBlue;
            this[layerStartIndex + 15] = (ushort)kf.BorderLumaOSLeft;
            this[layerStartIndex + 16] = (ushort)kf.BorderLumaOSRight;
            this[layerStartIndex + 17] = (ushort)kf.BorderLumaOSTop;
            this[layerStartIndex + 18] = (ushort)kf.BorderLumaOSBot;
            this[layerStartIndex + 19] = 0;
            //if we're on an outside soft top level, there is no border
            if (bitmapBorderLoaded)
            {
                this[layerStartIndex + 20] = 0;
                this[layerStartIndex + 21] = 0;
            }
            else
            {
                //low byte is horizontal, high byte is vertical, force the direction and not the shape.
                this[layerStartIndex + 20] = (ushort)(kf.BorderOutsideSoftness > 0 ? kf.BorderOutsideSoftness : kf.BorderInsideSoftness);
                this[layerStartIndex + 21] = (ushort)(kf.BorderOutsideSoftness > 0 ? kf.BorderOutsideSoftness : kf.BorderInsideSoftness);
            }
            //32-40 Crop, H-V Hardness, R-L Soft, T-B Soft
            this[layerStartIndex + 22] = (ushort)topCrop;
            this[layerStartIndex + 23] = (ushort)leftCrop;
            this[layerStartIndex + 24] = (ushort)bottomCrop;
            this[layerStartIndex + 25] = (ushort)rightCrop;
            //38-47 Still Mode, Shadow Offset, Shadow Size, Shadow Transparency, Shadow Softness
            if (bitmapBorderLoaded)
            {
                this[layerStartIndex + 27] = 0;
                this[layerStartIndex + 28] = 0;
                this[layerStartIndex + 29] = 0;
                this[layerStartIndex + 30] = 0;
                this[layerStartIndex + 31] = 0;
                this[layerStartIndex + 32] = 0;
                this[layerStartIndex + 33] = 0;
                this[layerStartIndex + 34] = 0;
                this[layerStartIndex + 35] = 0;
                this[layerStartIndex + 36] = 0;
                this[layerStartIndex + 37] = 0;
            }
            else {
                // Negative shadow offsets are sent as 0.
                this[layerStartIndex + 27] = (ushort)Math.Max(kf.ShadowHOffset, 0);
                this[layerStartIndex + 28] = (ushort)Math.Max(kf.ShadowVOffset, 0);
                // The shadow size is the window size plus the extra shadow size.
                this[layerStartIndex + 29] = (ushort)(absolute.Width + kf.ShadowHSize);
                this[layerStartIndex + 30] = (ushort)(absolute.Height + kf.ShadowVSize);
                this[layerStartIndex + 31] = shadowTransparency;
                this[layerStartIndex + 32] = (ushort)kf.ShadowSoftness;
                this[layerStartIndex + 33] = (ushort)kf.ShadowSoftness;
                this[layerStartIndex + 34] = (ushort)(kf.BorderOutsideSoftLeft ? 0 : 1);
                this[layerStartIndex + 35] = (ushort)(kf.BorderOutsideSoftRight ? 0 : 1);
                this[layerStartIndex + 36] = (ushort)(kf.BorderOutsideSoftTop ? 0 : 1);
                this[layerStartIndex + 37] = (ushort)(kf.BorderOutsideSoftBottom ? 0 : 1);  
                //0 means on, 1 means off
            }
            //48-63 Still Mode, Fade, Hsize, Clone Total, Reference Vsize (80),
            this[layerStartIndex + 38] = 0;
            this[layerStartIndex + 39] = 0;
            this[layerStartIndex + 40] = 0;
            //timming is the same for single frames and full size, 
            //we always need to send it for a full size frame store, regardless of if for some reason we do not have a still stored
            //we always need to send it for outside bitmap borders because we can never downsize, nor can we up size pal to N.
           
            //We can't do in place resizing for DVI, so vsize in packet has to be same as in the layer
            if (stillMode == CricketStillMode.CaptureFrame && (stillLoaded || bitmapBorderLoaded))
                this[layerStartIndex + 41] = 0;
            else
                if (l.CurrentLinearKeyInput != null && l.CurrentLinearKeyInput.InputConfig != null)
                    this[layerStartIndex + 41] = (ushort)Math.Min(l.CurrentLinearKeyInput.InputConfig.VActive, c.VActive);
                else
                    this[layerStartIndex + 41] = (ushort)c.VActive;
         
            //Dual Link Resolution
            if (layerIndexInPacket == 0)
            {
                if (c.IsDualLinkResolution())
                    this[layerStartIndex + 192] = 1; //dual link resolution
                else
                    this[layerStartIndex + 192] = 0; //single link resolution
            }

            #endregion

        }

    }
}
