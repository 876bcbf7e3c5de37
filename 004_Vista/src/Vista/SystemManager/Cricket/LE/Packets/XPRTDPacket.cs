namespace Vista.SystemManager.Cricket.LE.Packets
{
    #region Using Directives

    using System;
    using System.Linq;
    using System.Drawing;

    using Vista.HAL;
    using FenvoRix;
    using Vista.Extensions;
    using Vista.Drawing;

    #endregion

    #region XPRTDPacket

    /// <summary>
    /// Represents the per-layer display settings sent to the module.
    /// </summary>
    public class XPRTDPacket : ChangeMonitoringPacket
    {
        #region Public Properties

            #region DataChanged

            /// <summary>
            /// Gets or sets a value indicating whether [data changed].
            /// </summary>
            /// <value><c>true</c> if [data changed]; otherwise, <c>false</c>.</value>
            public bool DataChanged
            {
                get
                {
                    return dataChanged;
                }
                set
                {
                    dataChanged = value;
                }
            }

            #endregion

        #endregion

        #region Methods

            #region Private Methods

                /// <summary>
                /// Gets the start index.
                /// </summary>
                /// <param name="layerIndexInPacket">The layer index in packet.</param>
                /// <returns>System.Int32.</returns>
                private int getStartIndex(int layerIndexInPacket)
                {
                    // Each layer takes 31 consecutive words, so layer 2 starts at word 62 and its
                    // fields run through word 92.
                    return 31 * layerIndexInPacket;
                }

            #endregion

            #region Public Methods

                /// <summary>
                /// Sets the size of the layer.
                /// </summary>
                /// <param name="layerIndexInPacket">The layer index in packet.</param>
                /// <param name="newSize">The new size.</param>
                public void SetLayerSize(int layerIndexInPacket, Size newSize)
                {
                    int startIndex = getStartIndex(layerIndexInPacket);

                    // Width and height are truncated to 16 bits; values of 65536 or more wrap.
                    this[startIndex + 6] = (ushort)newSize.Width;
                    this[startIndex + 7] = (ushort)newSize.Height;
                }

                /// <summary>
                /// Sets the visible.
                /// </summary>
                /// <param name="layerIndexInPacket">The layer index in packet.</param>
                /// <param name="visible">if set to <c>true</c> [visible].</param>
                public void SetVisible(int layerIndexInPacket, bool visible)
                {
                    int startIndex = getStartIndex(layerIndexInPacket);

                    // Visible is written as 256 in the transparency word, which matches the fully
                    // opaque value (256 - 0) written by FromPreviewLayer, and it clears the
                    // soft-edge disable bits 12 to 15.
                    this[startIndex + 8] = (ushort)(visible ? 1 << 8 : 0);
                }

                /// <summary>
                /// Gets the size of the layer.
                /// </summary>
                /// <param name="layerIndexInPacket">The layer index in packet.</param>
                /// <returns>Size.</returns>
                public Size GetLayerSize(int layerIndexInPacket)
                {
                    int startIndex = getStartIndex(layerIndexInPacket);
                    return new Size()
                    {
                        Width = this[startIndex + 6],
                        Height = this[startIndex + 7]
                    };
                }

                /// <summary>
                /// Sets the size of the layer AOI.
                /// </summary>
                /// <param name="layerIndexInPacket">The layer index in packet.</param>
                /// <param name="newSize">The new size.</param>
                public void SetLayerAOI(int layerIndexInPacket, Size newSize)
                {
                    int startIndex = getStartIndex(layerIndexInPacket);

                    // A Size-only AOI always starts at the origin.
                    this[startIndex + 0] = 0;
                    this[startIndex + 1] = 0;
                    this[startIndex + 2] = (ushort)newSize.Width;
                    this[startIndex + 3] = (ushort)newSize.Height;
                }

                /// <summary>
                /// Sets the layer AOI.
                /// </summary>
                /// <param name="layerIndexInPacket">The layer index in packet.</param>
                /// <param name="aoiRect">The aoi rect.</param>
                public void SetLayerAOI(int layerIndexInPacket, Rectangle aoiRect)
                {
                    int startIndex = getStartIndex(layerIndexInPacket);

                    this[startIndex + 0] = (ushort)aoiRect.X;
                    this[startIndex + 1] = (ushort)aoiRect.Y;
                    this[startIndex + 2] = (ushort)aoiRect.Width;
                    this[startIndex + 3] = (ushort)aoiRect.Height;
                }

                /// <summary>
                /// Gets the size of the layer AOI.
                /// </summary>
                /// <param name="layerIndexInPacket">The layer index in packet.</param>
                /// <returns>Size.</returns>
                public Size GetLayerAOISize(int layerIndexInPacket)
                {
                    int startIndex = getStartIndex(layerIndexInPacket);
                    return new Size()
                    {
                        Width = this[startIndex + 2],
                        Height = this[startIndex + 3]
                    };
                }

                /// <summary>
                /// Sets the still mode.
                /// </summary>
                /// <param name="layerIndexInPacket">The layer index in packet.</param>
                /// <param name="mode">The mode.</param>
                public void SetStillMode(int layerIndexInPacket, CricketStillMode mode)
                {
                    int startIndex = getStartIndex(layerIndexInPacket);

                    //Clobber all but 0xF, set the new value in the bottom four bits
                    this[startIndex + 24] &= 0xFFF0;
                    // Only the low nibble is OR'd in, so the still mode value must fit in 4 bits
                    // or it will corrupt the vertical limit stored above it.
                    this[startIndex + 24] |= (ushort)mode;
                }

                /// <summary>
                /// Gets the still mode.
                /// </summary>
                /// <param name="layerIndexInPacket">The layer index in packet.</param>
                /// <returns>CricketStillMode.</returns>
                public CricketStillMode GetStillMode(int layerIndexInPacket)
                {
                    int startIndex = getStartIndex(layerIndexInPacket);
                    return (CricketStillMode)(this[startIndex + 24] & 0xF);
                }

                /// <summary>
                /// Froms the preview layer.
                /// </summary>
                /// <param name="l">The l.</param>
                /// <param name="layerIndexInPacket">The layer index in packet.</param>
                public void FromPreviewLayer(LayerCricket l, int layerIndexInPacket)
                {
                    int startIndex = getStartIndex(layerIndexInPacket);
                    Rectangle rect = l.GetAbsoluteRectangle();
                    Rectangle aoiRect = l.GetAOIRectangle();
                    Rectangle aor = l.FrameConfig == null ? Rectangle.Empty : l.FrameConfig.PreviewAOR;
                    Rectangle cloneRect = l.GetCloneRectangle(rect);
                    KeyFrame kf = l.KeyFrame;
                    PixelSpace ps = l.PixelSpace;
                    InputConfig config = l.InputConfig;
                    bool isStillLoaded = l.IsStillLoaded;
                    bool isDualLink = config.IsDualLinkResolution();
                    bool hasBorderBitmap = l.BitmapBorderLoaded;
                    // Read before any writes, so the CaptureFrame check below uses the mode the
                    // packet already holds for this layer.
                    CricketStillMode mode = this.GetStillMode(layerIndexInPacket);

                    //Compenstate for the anti-aliasing line around the still
                    if (isStillLoaded)
                    {
                        // For example, a 1920-wide AOI becomes 1918 when a still is loaded; this
                        // happens before the dual-link halving below.
                        aoiRect.Width -= 2;
                    }

                    // Without a key frame or pixel space the layer is hidden and every other field
                    // keeps its previous value.
                    if (kf == null || ps == null)
                    {
                        //Turn the visible part off
                        this[startIndex + 8] = 0;

                        return;
                    }

                    // For example, a scale of 0.5 gives 165 pixels; the clone must sit at least
                    // this far to the right of the layer or it is collapsed onto it.
                    int maxShowHeight = (int)Math.Round(330f * ps.Scale);   //Within 330 pixels vertically of the video or graphics.

                    #region Clone Priority

                    // The hardware clone must always lie to the right of the layer, so a clone on
                    // the left is either swapped with the layer or suppressed, depending on the
                    // gap.
                    if (kf.CloneMode != CloneMode.Off)
                    {
                        //If the clone is to the left of us, then....
                        if (cloneRect.X < rect.X)
                        {
                            //See if we're within 330 (*scale) of it, otherwise swap,
                            //we trade bits on the board.  They always have to be ahead of us.
                            if (rect.X - cloneRect.Right < maxShowHeight)
                            {
                                //We kill ourselves
                                cloneRect = rect;
                            }
                            else
                            {
                                //Trade
                                Rectangle temp = rect;
                                rect = cloneRect;
                                cloneRect = temp;
                            }
                        }

                        //We always have to be ahead of them
                        if ((cloneRect.X - rect.Right) < maxShowHeight)
                        {
                            // Making cloneRect equal to rect writes a clone offset of 0, which
                            // suppresses the separate copy.
                            cloneRect = rect;
                        }
                    }

                    #endregion

                    #region Stereo Processing

                    // Right-eye stereo input is only hidden when the pixel space is scaled; at a
                    // scale of 1 it is sent normally.
                    if (ps.Scale != 1f)
                    {
                        if (config.StereoMode == InputStereoMode.PassiveRight
                                ||
                            config.StereoMode == InputStereoMode.ActiveRight)
                        {
                            //Don't even try to show the right eye, as the bits are
                            //doubled.  Treat this as visible=false.
                            //This is to cover a bug in the hardware with the Cricket.
                            this[startIndex + 8] = 0;

                            return;
                        }
                    }

                    #endregion

                    //Disable the outside soft edges if we have a border
                    uint borderWidth = (uint)kf.BorderThickness;

                    // Any of these conditions drops the border width to 0, but the border colour
                    // and edge words are still written.
                    if (kf.BorderOutsideSoftness > 0 || kf.Zoom > 1f || config.KeyerMode != KeyerMode.Off || hasBorderBitmap
                        || l.CurrentLinearKeyInput != null && l.CurrentLinearKeyInput != l.CurrentInput)
                    {
                        borderWidth = 0;
                    }

                    //compute the shadow transperancy
                    ushort usAlpha; 
                    // A shadow is only drawn for priority 0 layers without border and shadow
                    // suppression, and only when an offset is set.
                    if (!l.BordShadSuppress && l.Priority == 0)
                    {
                        if (kf.ShadowVOffset != 0 || kf.ShadowHOffset != 0)
                        {
                            //Perform alpha cancellation.  That is, 255 - shadow alpha - 255 - layer alpha.
                            if (l.Transparency == 0)
                            {
                                usAlpha = (byte)~kf.ShadowTransparency;
                            }
                            else if (l.Transparency == 255)
                            {
                                usAlpha = 0;
                            }
                            else
                            {
                                // For example, shadow transparency 55 and layer transparency 100
                                // give round(200 * 155 / 255) = 122.
                                usAlpha = (byte)Math.Round((255 - kf.ShadowTransparency) * (255 - l.Transparency) / 255f);
                            }
                        }
                        else
                        {
                            usAlpha = 0;
                        }
                    }
                    else
                    {
                        usAlpha = 0;
                    }
                    // Outside softness overrides both the border and the shadow, even when the
                    // conditions above allowed them.
                    if (kf.BorderOutsideSoftness > 0)
                    {
                        borderWidth = 0;
                        usAlpha = 0;
                    }

                    //Masks are offset by the upper left of the AOR
                    int topOfOverscan = 0, leftOfOverscan = 0;
                    int rightOfOverscan = 0, bottomOfOverscan = 0;

                    // Overscan masks are relative to the AOR origin. Top and left are clamped at
                    // 0, but bottom and right are not clamped.
                    if (ps != null && !ps.HideLayers)
                    {
                        topOfOverscan = ps.Rect.Top - aor.Top;
                        bottomOfOverscan = ps.Rect.Bottom - aor.Top;
                        leftOfOverscan = ps.Rect.Left - aor.Left;
                        rightOfOverscan = ps.Rect.Right - aor.Left;

                        if (topOfOverscan < 0)
                        {
                            topOfOverscan = 0;
                        }

                        if (leftOfOverscan < 0)
                        {
                            leftOfOverscan = 0;
                        }
                    }

                    //Offset the AOI
                    if (isDualLink)
                    {
                        // Dual link carries half the width per link, so for example 1918 becomes
                        // 959. Bit 15 of word 2 then marks dual link.
                        aoiRect.Width /= 2;
                    }

                    //Compensate for imported graphics that are imported through
                    //the input cards and still have their borders.
                    BorderShadowGeneratedData data = l.BitmapBorderData;
                    if (data != null)
                    {
                        // The divisions 504/Width and 1200/Height are integer divisions, so any
                        // size at or above the limit gives a scale of 0 or 1 rather than a
                        // fraction.
                        double scaleX = data.TotalImageSize.Width < 504 ? 1 : 504 / data.TotalImageSize.Width;
                        double scaleY = data.TotalImageSize.Height < 1200 ? 1 : 1200 / data.TotalImageSize.Height;
                        aoiRect.X -= (int)(data.SourceImageXOffset * scaleX);
                        aoiRect.Y -= (int)(data.SourceImageYOffset * scaleY);
                        aoiRect.Width = (int)data.TotalImageSize.Width;
                        aoiRect.Height = (int)data.TotalImageSize.Height;
                    }

                    #region Setup Data Fields

                    //setup AOI
                    this[startIndex + 0] = (ushort)aoiRect.X;
                    this[startIndex + 1] = (ushort)aoiRect.Y;
                    this[startIndex + 2] = (ushort)aoiRect.Width;
                    this[startIndex + 3] = (ushort)aoiRect.Height;

                    //Setup size
                    if (isDualLink)
                    {
                        // Bit 15 of the AOI width is the dual-link flag, so the width itself must
                        // stay below 32768.
                        this[startIndex + 2] |= 0x8000;
                    }
                    else
                    {
                        this[startIndex + 2] &= 0x7FFF;
                    }
                    // The layer position is written relative to the AOR. If the layer lies left of
                    // or above the AOR, the negative value wraps to a large ushort.
                    this[startIndex + 4] = (ushort)(rect.X - aor.X);
                    this[startIndex + 5] = (ushort)(rect.Y - aor.Y);
                    this[startIndex + 6] = (ushort)rect.Width;
                    this[startIndex + 7] = (ushort)rect.Height;
                    // Opacity is stored as 256 minus transparency, so 0 gives 256 and 255 gives 1;
                    // bits 12 to 15 disable soft edges per side.
                    this[startIndex + 8] = (ushort)(256 - l.Transparency);      //Transparency
                    if (!kf.BorderOutsideSoftLeft)
                    {
                        this[startIndex + 8] |= 1 << 12;
                    }
                    if (!kf.BorderOutsideSoftRight)
                    {
                        this[startIndex + 8] |= 1 << 13;
                    }
                    if (!kf.BorderOutsideSoftTop)
                    {
                        this[startIndex + 8] |= 1 << 14;
                    }
                    if (!kf.BorderOutsideSoftBottom)
                    {
                        this[startIndex + 8] |= 1 << 15;
                    }

                    // The clone offset is 0 when the clone was suppressed above.
                    this[startIndex + 9] = (ushort)(cloneRect.X - rect.X);
                    // The value 0x1F8 is also the 504 limit used for the bitmap-border width
                    // scaling.
                    this[startIndex + 10] = 0x1f8;     //This is 504
                    this[startIndex + 11] = 0;  //Always supress the clone border

                    if (hasBorderBitmap)
                    {
                        //Turn ourselves into a Black Matte
                        this[startIndex + 12] = 0;
                        this[startIndex + 13] = 0;
                        this[startIndex + 14] = 0;
                        this[startIndex + 15] = 0;
                        this[startIndex + 16] = 0;
                        this[startIndex + 17] = 0;
                        this[startIndex + 18] = 0;
                        this[startIndex + 19] = 0;
                    }
                    else
                    {
                        this[startIndex + 12] = (ushort)((kf.BorderGreen << 8) | kf.BorderRed);
                        this[startIndex + 13] = (ushort)(kf.BorderBlue << 0);
                        // Border width sits in bits 9 and up, and the left and top luma edge
                        // offsets in the low 9 bits.
                        this[startIndex + 14] = (ushort)((borderWidth << 9) | ((ushort)kf.BorderLumaOSLeft & 0x1ff));
                        this[startIndex + 15] = (ushort)((ushort)kf.BorderLumaOSRight << 0);
                        this[startIndex + 16] = (ushort)((borderWidth << 9) | ((ushort)kf.BorderLumaOSTop & 0x1ff));
                        this[startIndex + 17] = (ushort)((ushort)kf.BorderLumaOSBot << 0);
                        this[startIndex + 18] = 0 << 0; 	//Never draw the Horizontal Center Line.
                        // Outside softness takes the place of inside softness when it is set, and
                        // the same value fills both bytes.
                        byte insideSF = (byte)(kf.BorderOutsideSoftness > 0 ? kf.BorderOutsideSoftness : kf.BorderInsideSoftness);
                        this[startIndex + 19] = (ushort)((insideSF << 8) | insideSF);
                    }

                    //Overscan masks
                    this[startIndex + 20] = (ushort)topOfOverscan;
                    this[startIndex + 21] = (ushort)leftOfOverscan;
                    this[startIndex + 22] = (ushort)bottomOfOverscan;
                    this[startIndex + 23] = (ushort)rightOfOverscan;

                    int maxVert;
                    // Still mode sits in the low 4 bits and the vertical limit in the bits above,
                    // so a VActive of 1080 becomes 17280 in bits 4 to 15. A captured still or
                    // bitmap border gets a limit of 0.
                    if (mode == CricketStillMode.CaptureFrame && (isStillLoaded || hasBorderBitmap))
                    {
                        maxVert = 0;
                    }
                    else if (l.CurrentLinearKeyInput != null && l.CurrentLinearKeyInput.InputConfig != null)
                    {
                        // With a separate linear key input, the smaller of the two VActive values
                        // is used so both sources stay in range.
                        maxVert = (ushort)Math.Min(l.CurrentLinearKeyInput.InputConfig.VActive, config.VActive);
                    }
                    else
                    {
                        maxVert = (ushort)config.VActive;
                    }

                    //Preserve the still mode in the lower 4 bits and replace the vertical limit above it
                    this[startIndex + 24] &= 0x0F;
                    this[startIndex + 24] |= (ushort)(maxVert << 4);

                    if (!l.IsFrozen && l.BitmapBorderCurrentState == LayerCricket.BitmapBorderState.None)
                    {
                        // Set after the vertical limit so that only the mode nibble changes and
                        // the limit stays in place.
                        SetStillMode(layerIndexInPacket, CricketStillMode.Live);
                    }

                    if (hasBorderBitmap)
                    {
                        this[startIndex + 25] = 0;  //Shadow V Position
                        this[startIndex + 26] = 0;  //Shadow H Position
                        this[startIndex + 27] = 0;  //Shadow Width
                        this[startIndex + 28] = 0;  //Shadow Height
                        this[startIndex + 29] = 0;  //Shadow Alpha / Transparency
                        this[startIndex + 30] = 0;  //Shadow Soft Edge, bit[15-8] = H Soft, bit[7-0] = V Soft
                    }
                    else
                    {
                        // These keep their existing labels: word 25 holds the horizontal offset
                        // and word 26 the vertical one.
                        this[startIndex + 25] = (ushort)(Math.Round(kf.ShadowHOffset * ps.Scale));  //Shadow V Position
                        this[startIndex + 26] = (ushort)(Math.Round(kf.ShadowVOffset * ps.Scale));  //Shadow H Position
                        // The shadow size is the layer size plus the scaled extra size, so it
                        // always covers the layer itself.
                        this[startIndex + 27] = (ushort)(Math.Round(rect.Width + kf.ShadowHSize * ps.Scale));  //Shadow Width
                        this[startIndex + 28] = (ushort)(Math.Round(rect.Height + kf.ShadowVSize * ps.Scale));  //Shadow Height
                        this[startIndex + 29] = usAlpha;  //Shadow Alpha / Transparency
                        int shadowSoftness = (int)(Math.Round(kf.ShadowSoftness * ps.Scale));
                        this[startIndex + 30] = (ushort)((shadowSoftness << 8) | shadowSoftness);  //Shadow Soft Edge, bit[15-8] = H Soft, bit[7-0] = V Soft
                    }

                    #endregion
                }

                /// <summary>
                /// Converts to aoiandsizestring.
                /// </summary>
                /// <param name="layerID">The layer ID.</param>
                /// <param name="layerIndexInPacket">The layer index in packet.</param>
                /// <returns>System.String.</returns>
                public string ToAOIAndSizeString(int layerID, int layerIndexInPacket)
                {
                    Size aoi = this.GetLayerAOISize(layerIndexInPacket);
                    Size layer = this.GetLayerSize(layerIndexInPacket);
                    CricketStillMode mode = this.GetStillMode(layerIndexInPacket);

                    return string.Format("Layer {0}: Mode = {1}, AOI = {2}x{3}, Size = {4}x{5}",
                            layerID, mode.ToString(), aoi.Width, aoi.Height, layer.Width, layer.Height);
                }

            #endregion

        #endregion
    }

    #endregion
}
