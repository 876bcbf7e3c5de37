/*
 * Turns one layer into a packet by writing its numbered ushort slots. The rectangles are first
 * moved into frame-relative coordinates, and for right-eye stereo inputs into the right half of
 * the video input. The slots are then filled in order: the SSO clip window, priority, the video
 * rectangle, the AOI, transparency and clone offset, shadow position, size, strength and softness,
 * border colour, luma and softness, input height, a field-rate code and outer-softness flags.
 * Signed positions are stored as 16-bit two's complement, so -10 becomes 65526.
 */
namespace Vista.HAL.Spider
{
    using System;

    using FenvoRix;

    [Serializable()]
    public class InputRTDPacket : Packet
    {
        /// <summary>
        /// InputConfig, PixelSpace and FrameConfig may each be null, but the key frame is used
        /// without a check, so the layer must have one.
        /// </summary>
        public void FromLayer(LayerBase l)
        {
            InputConfig i = l.InputConfig;
            PixelSpace ps = l.PixelSpace;
            KeyFrame kf = l.KeyFrame;

            var vidRect = l.GetAbsoluteRectangle();
            var clnRect = l.GetCloneRectangle(vidRect);
            var aoiRect = l.GetAOIRectangle();

            #region flatten generic processing

            // False when there is no input config; only the two right-eye modes count.
            bool r3dStereo = i != null && (i.StereoMode == InputStereoMode.ActiveRight || i.StereoMode == InputStereoMode.PassiveRight);
            // Integer division, so a width of 3840 gives 1920 and an odd width rounds down.
            int halfVIW = l.VIWidth / 2;

            // offset CLONE to the right (positionally in VI not by { First/Second } later coding ) for 3D stereo stills AND SSO to SDI layers
            bool generateSSO = false;
            // SSO needs SSOMode1 plus either a 2D input or a loaded still, so a layer without an
            // input config can still qualify through its still.
            if (ps != null && ps.SSOMode1)
            {
                if ((i != null) && (i.StereoMode == InputStereoMode.TwoDimensional))
                {
                    generateSSO = true;
                }
                else if (!string.IsNullOrEmpty(l.LoadedStill))
                {
                    generateSSO = true;
                }
            }

            System.Drawing.Rectangle frameRect = System.Drawing.Rectangle.Empty;   // generic (not 3D splitscreen) adjustments
            if (l.FrameConfig != null)
            {
                frameRect = l.FrameConfig.FrameAOR;  // frameRect is NOOP for primary 3D stereo layers or in 2D mode
            }

            // With no FrameConfig, frameRect is empty, so this shift and the next leave both
            // rectangles unchanged.
            vidRect.X -= frameRect.Left;
            vidRect.Y -= frameRect.Top;

            clnRect.X -= frameRect.Left;
            clnRect.Y -= frameRect.Top;

            if (r3dStereo)  // use "Right Halfs" of the frame buffer when the corresponding input is in stereo mode
            {
                vidRect.X += halfVIW;
                clnRect.X += halfVIW;
            }

            #endregion

            // BORDER AND SHADOW
            ushort transp = 0;
            // The raw thickness is sent for 1280-wide inputs or when there is no input config.
            ushort bsSoftness = (ushort)kf.BorderThickness;
            if (i != null && i.HActive != 1280)//Normalize the border thickness for the resolution
            {
                // Example: thickness 4 on a 1920-wide input gives 4 / 1280 * 1920 = 6.
                float widthPercentage = kf.BorderThickness / 1280f;
                bsSoftness = (ushort)Math.Round(i.HActive * widthPercentage);
            }
            // Shadow strength is nonzero only for an unsuppressed layer at priority 0 that has a
            // shadow offset.
            if (!l.BordShadSuppress && l.Priority == 0)
            {
                if (kf.ShadowVOffset != 0 || kf.ShadowHOffset != 0)
                {
                    if (l.Transparency == 0)
                    {
                        // An opaque layer sends the inverted shadow transparency, so 55 becomes
                        // 200.
                        transp = (byte)(~kf.ShadowTransparency);
                    }
                    else if (l.Transparency == 255)
                    {
                        transp = 0;
                    }
                    else
                    {
                        // Both inverted values are multiplied and scaled back to 0 to 255. Shadow
                        // 55 and layer 128 give 200 * 127 / 255 = 99.6, which rounds to 100.
                        transp = (byte)Math.Round((255 - kf.ShadowTransparency) * (255 - l.Transparency) / 255.0f);
                    }
                }
            }
            else
            {
                transp = 0;
            }

            // Outer border softness overrides both the border thickness and the shadow strength,
            // setting them to 0.
            if (kf.BorderOutsideSoftness > 0)
            {
                bsSoftness = 0;
                transp = 0;
            }

            int sso2SdiTop = 0, sso2SdiLeft = 0, sso2SdiRight = 0, sso2SdiBottom = 0;
            // 'if not HideLayers', then 'layer target rectangle', else 'video input rect entirely'
            if (ps != null && !ps.HideLayers && l.FrameConfig != null)
            {

                // The pixel-space rectangle relative to the frame, clamped to the frame's extent.
                // If layers are hidden or there is no frame config, all four stay 0.
                sso2SdiTop = ps.Rect.Top - frameRect.Top;
                sso2SdiBottom = ps.Rect.Bottom - frameRect.Top;
                sso2SdiLeft = ps.Rect.Left - frameRect.Left;
                sso2SdiRight = ps.Rect.Right - frameRect.Left;
                // clamp to frameRect
                if (sso2SdiTop < 0) sso2SdiTop = 0;
                if (sso2SdiLeft < 0) sso2SdiLeft = 0;
                if (sso2SdiRight > frameRect.Width) sso2SdiRight = frameRect.Width;
                if (sso2SdiBottom > frameRect.Height) sso2SdiBottom = frameRect.Height;

                if (r3dStereo)
                {
                    sso2SdiLeft += halfVIW;
                    sso2SdiRight += halfVIW;
                }
            }
            // Slots 0 to 3 hold top, left, bottom and right, in that order.
            base[0] = (ushort)sso2SdiTop;
            base[1] = (ushort)sso2SdiLeft;
            base[2] = (ushort)sso2SdiBottom;
            base[3] = (ushort)sso2SdiRight;

            base[4] = (ushort)l.Priority;

            // VIDEO RECTANGLE
            base[5] = (UInt16)(vidRect.Left + 65536);
            // A rectangle entirely above the frame gets top and height 0. A top below the input
            // height is replaced by the input height plus 10.
            if (vidRect.Bottom < 0)
            {
                base[6] = 0;
                base[8] = 0;
            }
            else
            {
                base[6] = (UInt16)((vidRect.Top > l.VIHeight) ? l.VIHeight + 10 : vidRect.Top + 65536);
                base[8] = (UInt16)(vidRect.Height);
            }

            base[7] = (UInt16)vidRect.Width;

            // AOI
            if (aoiRect.Width >= 2)
            {
                base[9] = (UInt16)aoiRect.Width;
            }
            else
            {
                //set width to 2 if its less than that...... 
                base[9] = 2;
                System.Diagnostics.Debug.WriteLine("AOI Width is less than 2 pixels.");
            }

            base[10] = (UInt16)aoiRect.Height;
            base[11] = (UInt16)aoiRect.Left;
            base[12] = (UInt16)aoiRect.Top;

            // TRANSPARENCY & CLONE POSITION
            base[13] = (Byte)(~l.Transparency);
            if (generateSSO)//SSO to SDI DRAWING
            {
                // SSO drawing puts the clone half the input width to the right, moved by the
                // stereo elevation; a still with no input config has no elevation.
                base[14] = (ushort)(halfVIW + (i != null ? i.StereoElevation : 0) + 65536);
            }
            else if (kf.CloneMode == CloneMode.Mirror || kf.CloneMode == CloneMode.Offset)
            {
                // The clone position relative to the video rectangle: a clone at 300 with video at
                // 100 gives 200, and negative offsets wrap to 16 bits.
                base[14] = (UInt16)(clnRect.Left - vidRect.Left + 65536);
            }
            else
            {
                base[14] = 0;
            }

            // BORDER and SHADOW.

            int shSoftness, shOffsetH, shOffsetV;
            // Shadow softness and offsets follow the pixel-space scale: offset 10 at scale 0.5
            // gives 5. Math.Round rounds halves to even. Shadow sizes below are not scaled.
            if (l.PixelSpace != null && l.PixelSpace.Scale != 1f)
            {
                shSoftness = (int)Math.Round(l.KeyFrame.ShadowSoftness * l.PixelSpace.Scale);
                shOffsetH = (int)Math.Round(l.KeyFrame.ShadowHOffset * l.PixelSpace.Scale);
                shOffsetV = (int)Math.Round(l.KeyFrame.ShadowVOffset * l.PixelSpace.Scale);
            }
            else
            {
                shSoftness = l.KeyFrame.ShadowSoftness;
                shOffsetH = l.KeyFrame.ShadowHOffset;
                shOffsetV = l.KeyFrame.ShadowVOffset;
            }

            base[15] = (UInt16)((vidRect.Left + shOffsetH) + 65536);
            base[16] = (UInt16)((vidRect.Top + shOffsetV) + 65536);

            base[17] = (UInt16)(vidRect.Width + l.KeyFrame.ShadowHSize);
            base[18] = (UInt16)(vidRect.Height + l.KeyFrame.ShadowVSize);
            base[19] = transp;
            base[20] = (UInt16)shSoftness;
            base[21] = bsSoftness;

            base[22] = l.KeyFrame.BorderRed;
            base[23] = l.KeyFrame.BorderGreen;
            base[24] = l.KeyFrame.BorderBlue;
            base[25] = (ushort)l.KeyFrame.BorderLumaOSLeft;
            base[26] = (ushort)l.KeyFrame.BorderLumaOSRight;
            base[27] = (ushort)l.KeyFrame.BorderLumaOSTop;
            base[28] = (ushort)l.KeyFrame.BorderLumaOSBot;

            base[29] = (ushort)l.KeyFrame.BorderInsideSoftness;
            base[30] = (ushort)l.KeyFrame.BorderOutsideSoftness;
            base[31] = 0;

            base[32] = (UInt16)l.VIHeight;
            // Field rates not listed here leave slot 33 as it was.
            if (l.VIFieldRate == FieldRate.NTSC)
                base[33] = 0;
            else if (l.VIFieldRate == FieldRate.PAL)
                base[33] = 1;
            else if (l.VIFieldRate == FieldRate.FR_48)
                base[33] = 2;
            else if (l.VIFieldRate == FieldRate.FR_29_97)
                base[33] = 3;
            else if (l.VIFieldRate == FieldRate.FR_25)
                base[33] = 4;
            else if (l.VIFieldRate == FieldRate.FR_23_98)
                base[33] = 6;

            bool outerEnabled = l.KeyFrame.BorderOutsideSoftness > 0;
            if (outerEnabled)
            {
                base[34] = 1;
            }
            else
            {
                base[34] = 0;
            }

            // Each edge flag is 1 only when outer softness is on and that edge's soft flag is
            // clear.
            base[35] = (ushort)((!l.KeyFrame.BorderOutsideSoftTop && outerEnabled) ? 1 : 0);
            base[36] = (ushort)((!l.KeyFrame.BorderOutsideSoftBottom && outerEnabled) ? 1 : 0);
            base[37] = (ushort)((!l.KeyFrame.BorderOutsideSoftLeft && outerEnabled) ? 1 : 0);
            base[38] = (ushort)((!l.KeyFrame.BorderOutsideSoftRight && outerEnabled) ? 1 : 0);

            // 0 when all four edge soft flags agree, 1 when they differ.
            base[39] = (ushort)((l.KeyFrame.BorderOutsideSoftBottom == l.KeyFrame.BorderOutsideSoftLeft &&
                        l.KeyFrame.BorderOutsideSoftLeft == l.KeyFrame.BorderOutsideSoftRight &&
                        l.KeyFrame.BorderOutsideSoftRight == l.KeyFrame.BorderOutsideSoftTop) ? 0 : 1);
            // Without SSO, both horizontal SSO bounds are 0.
            base[40] = (ushort)(generateSSO ? sso2SdiLeft + halfVIW : 0);
            base[41] = (ushort)(generateSSO ? sso2SdiRight + halfVIW : 0);
        }
    }
}
