/*
 * Draws, as a frozen WPF drawing, the picture a layer shows when its border, shadow or title is
 * made in software. Generate reads sizes from the key frame and the layer title settings, lays out
 * a canvas in source pixels, and paints back to front: background, shadow, border, picture, title.
 * It then works out one scale of at most 1 that fits the canvas into the frame buffer maximum, and
 * reports the scaled size and where the picture sits. GenerateAndSaveFile chains Generate with a
 * save. The two comparison methods tell callers whether a key frame or title change needs a new
 * picture.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Media;
using FenvoRix;
using Vista.Diagnostics;

namespace Vista.Drawing
{
    /// <summary>
    /// Draws the bitmap a layer shows when its border, shadow or title cannot be made by the
    /// hardware: the source picture (WindowBrush) framed by the border of the key frame, the
    /// shadow behind it and the layer title, on the VI background (VIMixBrush). All sizes are in
    /// pixels of the source picture; the whole is scaled down when it does not fit the frame
    /// buffer.
    /// </summary>
    public static class BorderShadowGenerator
    {
        /// <summary>Draws the picture for the parameters and saves it as a PNG file; null on failure.</summary>
        public static BorderShadowGeneratedData GenerateAndSaveFile(BorderShadowParameters parameters, string targetFile)
        {
            // Null here covers invalid parameters and exceptions alike; a failed Save also ends as
            // null, so callers see a single failure value.
            BorderShadowGeneratedData data = Generate(parameters);
            if (data == null)
            {
                return null;
            }
            return data.Save(targetFile) ? data : null;
        }

        public static BorderShadowGeneratedData Generate(BorderShadowParameters parameters)
        {
            if (parameters == null || parameters.KeyFrame == null ||
                parameters.SourceImageSize.Width <= 0 || parameters.SourceImageSize.Height <= 0)
            {
                return null;
            }
            try
            {
                // Called before any parameter brush is drawn with.
                parameters.FreezeBrushes();
                KeyFrame kf = parameters.KeyFrame;
                Size source = parameters.SourceImageSize;

                // A negative thickness is treated as no border.
                double border = Math.Max(0, kf.BorderThickness);
                // The shadow's alpha is 255 minus ShadowTransparency, so 255 means invisible; a
                // shadow with zero offset and zero size would sit entirely behind the frame, so it
                // is skipped as well.
                bool shadow = kf.ShadowTransparency < 255 && (kf.ShadowHOffset != 0 || kf.ShadowVOffset != 0 ||
                    kf.ShadowHSize != 0 || kf.ShadowVSize != 0);
                double shadowX = shadow ? kf.ShadowHOffset : 0;
                double shadowY = shadow ? kf.ShadowVOffset : 0;
                // Negative sizes clamp to no growth, while offsets keep their sign and may move
                // the shadow left or up.
                double growX = shadow ? Math.Max(0, kf.ShadowHSize) : 0;
                double growY = shadow ? Math.Max(0, kf.ShadowVSize) : 0;

                double titleHeight = 0;
                // Only a title outside the layer takes canvas room; an inside title is drawn over
                // the picture.
                if (parameters.LayerTitleEnabled && parameters.LayerTitleLocation == TitleLocation.OutsideOfLayer)
                {
                    // The strip is 1.5 font sizes, the same band height drawTitle uses; for a 1080
                    // high source at medium size, 27 * 1.5 = 40.5 font, 60.75 strip.
                    titleHeight = titleFontSize(parameters.LayerTitleSize, source.Height) * 1.5;
                }

                Size framed = new Size(source.Width + 2 * border, source.Height + 2 * border);
                // A shadow moved left needs room on the left, and growth needs room on both sides;
                // ShadowHOffset -10 with ShadowHSize 5 gives left 15 and a right margin of 5.
                double left = Math.Max(0, -shadowX) + growX;
                double top = Math.Max(0, -shadowY) + growY;
                bool titleOnTop = parameters.LayerTitlePosition == TitlePosition.TopLeft ||
                    parameters.LayerTitlePosition == TitlePosition.TopCenter ||
                    parameters.LayerTitlePosition == TitlePosition.TopRight;
                // A top title adds its strip above the frame; any other position adds it below, in
                // the height.
                if (titleOnTop)
                {
                    top += titleHeight;
                }
                // Example: source 1920, border 4, ShadowHOffset 10, ShadowHSize 5 gives framed
                // 1928, left 5, width 5 + 1928 + 10 + 5 = 1948.
                double width = left + framed.Width + Math.Max(0, shadowX) + growX;
                double height = top + framed.Height + Math.Max(0, shadowY) + growY + (titleOnTop ? 0 : titleHeight);

                DrawingGroup group = new DrawingGroup();
                using (DrawingContext dc = group.Open())
                {
                    Rect all = new Rect(0, 0, width, height);
                    // Each later rectangle paints over the earlier ones, so this order is what
                    // leaves the border visible only as a ring and the shadow only outside the
                    // frame.
                    dc.DrawRectangle(parameters.VIMixBrush ?? Brushes.Transparent, null, all);

                    Rect frame = new Rect(left, top, framed.Width, framed.Height);
                    if (shadow)
                    {
                        Color shadowColor = Color.FromArgb((byte)(255 - kf.ShadowTransparency), kf.ShadowRed, kf.ShadowGreen, kf.ShadowBlue);
                        // The shadow is the frame moved by the offset and grown on each side; in
                        // the width example X = 5 + 10 - 5 = 10 and width 1938, ending at 1948,
                        // the canvas edge.
                        Rect shadowRect = new Rect(frame.X + shadowX - growX, frame.Y + shadowY - growY,
                            frame.Width + 2 * growX, frame.Height + 2 * growY);
                        dc.DrawRectangle(new SolidColorBrush(shadowColor), null, shadowRect);
                    }
                    if (border > 0)
                    {
                        Color borderColor = Color.FromRgb(kf.BorderRed, kf.BorderGreen, kf.BorderBlue);
                        // The border fills the whole frame; the picture drawn next covers all but
                        // a ring of the border's thickness.
                        dc.DrawRectangle(new SolidColorBrush(borderColor), null, frame);
                    }
                    Rect window = new Rect(left + border, top + border, source.Width, source.Height);
                    dc.DrawRectangle(parameters.WindowBrush ?? Brushes.Black, null, window);

                    // Text is checked only here, so an outside title with empty text still
                    // reserves its strip but draws nothing.
                    if (parameters.LayerTitleEnabled && !string.IsNullOrEmpty(parameters.LayerTitleText))
                    {
                        drawTitle(dc, parameters, window, frame, titleOnTop);
                    }
                }
                // Freezing makes the drawing read-only, so it can be used from other threads.
                group.Freeze();

                // The scale only shrinks: 1948 x 1100 into 1920 x 1080 gives min(0.9856, 0.9818) =
                // 0.9818.
                double scale = Math.Min(1.0, Math.Min(parameters.MaximumFrameBufferWidth / width, parameters.MaximumFrameBufferHeight / height));
                BorderShadowGeneratedData data = new BorderShadowGeneratedData();
                data.Data = group;
                data.TotalImageSize = new Size(Math.Round(width * scale), Math.Round(height * scale));
                // The picture's offset is scaled and rounded with the total size, so it lines up
                // with the scaled image.
                data.SourceImageXOffset = (int)Math.Round((left + border) * scale);
                data.SourceImageYOffset = (int)Math.Round((top + border) * scale);
                // Unlike the offsets above, these margins of the shadow beyond the frame are in
                // unscaled source pixels and leave out the title strip.
                data.ShadowOffsetFromBorder = new Thickness(
                    Math.Max(0, -shadowX) + growX, Math.Max(0, -shadowY) + growY,
                    Math.Max(0, shadowX) + growX, Math.Max(0, shadowY) + growY);
                return data;
            }
            catch (Exception ex)
            {
                // Logged as a warning; the caller gets null, as for invalid parameters.
                TraceQueue.Trace("Exception generating the border image: " + ex.Message, TracingLevel.Warning, typeof(BorderShadowGenerator));
                return null;
            }
        }

        private static double titleFontSize(TitleSize size, double sourceHeight)
        {
            // The unit is a fortieth of the source height but never under 12: 1080 gives 27, 400
            // gives 12; sizes other than Small and Large get 1.5 units.
            double unit = Math.Max(12, sourceHeight / 40);
            switch (size)
            {
                case TitleSize.Small:
                    return unit;
                case TitleSize.Large:
                    return unit * 2;
                default:
                    return unit * 1.5;
            }
        }

        private static void drawTitle(DrawingContext dc, BorderShadowParameters p, Rect window, Rect frame, bool onTop)
        {
            // The window height equals the source height, so this font size matches the strip
            // Generate reserved.
            double fontSize = titleFontSize(p.LayerTitleSize, window.Height);
            FormattedText text = new FormattedText(p.LayerTitleText, CultureInfo.InvariantCulture, FlowDirection.LeftToRight,
                new Typeface("Arial"), fontSize, new SolidColorBrush(p.LayerTitleForeground), 1.0);
            double bandHeight = fontSize * 1.5;
            double y;
            if (p.LayerTitleLocation == TitleLocation.OutsideOfLayer)
            {
                // Outside titles go into the reserved strip above or below the frame; inside
                // titles sit at the top or bottom edge of the picture.
                y = onTop ? frame.Top - bandHeight : frame.Bottom;
            }
            else
            {
                y = onTop ? window.Top : window.Bottom - bandHeight;
            }
            double x;
            switch (p.LayerTitlePosition)
            {
                case TitlePosition.TopRight:
                case TitlePosition.BottomRight:
                    // Right and left titles keep half a font size from the window edge; centered
                    // titles use no padding.
                    x = window.Right - text.Width - fontSize / 2;
                    break;
                case TitlePosition.TopCenter:
                case TitlePosition.BottomCenter:
                    x = window.Left + (window.Width - text.Width) / 2;
                    break;
                default:
                    x = window.Left + fontSize / 2;
                    break;
            }
            // The band adds half a font size on each side of the text, and is clamped so it starts
            // no further left than the window and is no wider than it.
            Rect band = new Rect(Math.Max(window.Left, x - fontSize / 2), y, Math.Min(window.Width, text.Width + fontSize), bandHeight);
            dc.DrawRectangle(new SolidColorBrush(p.LayerTitleBackground), null, band);
            // The text is centered vertically in the band.
            dc.DrawText(text, new Point(x, y + (bandHeight - text.Height) / 2));
        }

        /// <summary>
        /// True when going from one key frame to the other changes the picture: its border, its
        /// shadow or their look.
        /// </summary>
        public static bool KeyFrameChangeRequiresImageRegeneration(KeyFrame originalKf, KeyFrame newKf)
        {
            // Two nulls mean no change; a single null means a change.
            if (originalKf == null || newKf == null)
            {
                return originalKf != newKf;
            }
            // A change in thickness, inside softness, shape source or fill source always needs a
            // new picture.
            if (originalKf.BorderThickness != newKf.BorderThickness ||
                originalKf.BorderInsideSoftness != newKf.BorderInsideSoftness ||
                originalKf.BorderShapeSource != newKf.BorderShapeSource ||
                originalKf.BorderFillSource != newKf.BorderFillSource)
            {
                return true;
            }
            // Colour, tiling and texture matter only when the new border shows at all; texture
            // file names compare without case.
            if (newKf.BorderThickness > 0 || newKf.BorderInsideSoftness > 0)
            {
                if (originalKf.BorderRed != newKf.BorderRed || originalKf.BorderGreen != newKf.BorderGreen ||
                    originalKf.BorderBlue != newKf.BorderBlue || originalKf.BorderTileMode != newKf.BorderTileMode ||
                    originalKf.BorderTextureType != newKf.BorderTextureType ||
                    !string.Equals(originalKf.BorderTextureFile, newKf.BorderTextureFile, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            // The shape and shape file are ignored while the shape source is Rectangle.
            if (newKf.BorderShapeSource != ShapeSource.Rectangle &&
                (originalKf.BorderShape != newKf.BorderShape ||
                 !string.Equals(originalKf.BorderShapeFile, newKf.BorderShapeFile, StringComparison.OrdinalIgnoreCase)))
            {
                return true;
            }
            // Any transparency change counts, including the move to or from 255 that turns the
            // shadow off or on.
            if (originalKf.ShadowTransparency != newKf.ShadowTransparency)
            {
                return true;
            }
            // While the new shadow is fully transparent, its geometry and colour changes are
            // ignored.
            if (newKf.ShadowTransparency < 255 &&
                (originalKf.ShadowHOffset != newKf.ShadowHOffset || originalKf.ShadowVOffset != newKf.ShadowVOffset ||
                 originalKf.ShadowHSize != newKf.ShadowHSize || originalKf.ShadowVSize != newKf.ShadowVSize ||
                 originalKf.ShadowSoftness != newKf.ShadowSoftness || originalKf.ShadowRed != newKf.ShadowRed ||
                 originalKf.ShadowGreen != newKf.ShadowGreen || originalKf.ShadowBlue != newKf.ShadowBlue))
            {
                return true;
            }
            return false;
        }

        /// <summary>True when the layer title settings of the pixel space changed while the title is shown.</summary>
        public static bool PixelSpaceChangeRequiresImageRegeneration(PixelSpace originalPs, PixelSpace newPs)
        {
            // Unlike the key frame test, a null on either side never asks for a new picture.
            if (originalPs == null || newPs == null)
            {
                return false;
            }
            if (originalPs.LayerTitleEnabled != newPs.LayerTitleEnabled)
            {
                return true;
            }
            // Turning the title on or off always counts; its other settings count only while it is
            // enabled.
            return newPs.LayerTitleEnabled &&
                (originalPs.LayerTitleForeground != newPs.LayerTitleForeground ||
                 originalPs.LayerTitleBackground != newPs.LayerTitleBackground ||
                 originalPs.LayerTitleLocation != newPs.LayerTitleLocation ||
                 originalPs.LayerTitlePosition != newPs.LayerTitlePosition ||
                 originalPs.LayerTitleSize != newPs.LayerTitleSize);
        }
    }
}
