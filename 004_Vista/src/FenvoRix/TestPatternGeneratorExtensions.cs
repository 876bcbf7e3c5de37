/*
 * Draws a TestPattern into a new Skia bitmap in two passes: drawPattern paints the type's own
 * pattern over a cleared background, then GetBitmap lays the enabled overlays on top in the
 * foreground colour. Both methods derive the same cell size from the bitmap's shorter side, so the
 * crosshatch spacing and the overlay grid and circles scale together. The paints and the canvas
 * live only inside the call, and the bitmap goes back to the caller.
 */
using System;

namespace FenvoRix
{
    /// <summary>
    /// Skia drawing of the newer test pattern model (FenvoRix.TestPatterns.TestPattern) for
    /// TestPatternGenerator; the generator's own GetBitmap overloads draw its older modes with GDI+.
    /// </summary>
    public static class TestPatternGeneratorExtensions
    {

        /// <summary>
        /// Draws a TestPattern at the given size with Skia: the type's pattern first, then the
        /// overlays that are switched on (grid, circles, centre circle, X, outline) in the
        /// foreground colour. The caller disposes the bitmap.
        /// </summary>
        public static SkiaSharp.SKBitmap GetBitmap(this TestPatternGenerator generator, FenvoRix.TestPatterns.TestPattern tp, int width, int height)
        {
            // Checked before the bitmap is allocated, so a null pattern allocates nothing; width
            // and height are passed to Skia unchecked.
            if (tp == null)
                throw new ArgumentNullException(nameof(tp));

            var bmp = new SkiaSharp.SKBitmap(width, height);
            using (var canvas = new SkiaSharp.SKCanvas(bmp))
            {
                // The uint constructor of SKColor reads its value as 0xAARRGGBB, with alpha in the
                // top byte.
                var bg = new SkiaSharp.SKColor(tp.BackgroundColor.Value);
                var fg = new SkiaSharp.SKColor(tp.ForegroundColor.Value);
                // Clearing first gives Main and Color their whole picture and lets the stroked
                // patterns show the background between their lines.
                canvas.Clear(bg);

                // Fill is antialiased for the round dots and the stereo halves; the one-pixel
                // stroke is not, so grid and grill lines stay single hard pixels instead of
                // blending across two.
                using (var fill = new SkiaSharp.SKPaint { Style = SkiaSharp.SKPaintStyle.Fill, Color = fg, IsAntialias = true })
                using (var line = new SkiaSharp.SKPaint { Style = SkiaSharp.SKPaintStyle.Stroke, Color = fg, StrokeWidth = 1, IsAntialias = false })
                {
                    drawPattern(canvas, tp, width, height, bg, fg, fill, line);

                    // One eighth of the shorter side, never under 8: 1920x1080 gives 135, and
                    // 40x30 gives 8.
                    int cell = Math.Max(8, Math.Min(width, height) / 8);
                    float cx = width / 2f, cy = height / 2f;

                    if (tp.IsGridEnabled)
                    {
                        // Each line is drawn from the left and mirrored from the right at width -
                        // x - 1, so the grid is symmetric even when the width is not a multiple of
                        // the cell; at x = 0 the mirror marks the last column.
                        for (int x = 0; x <= width; x += cell)
                        {
                            canvas.DrawLine(x, 0, x, height, line);
                            canvas.DrawLine(width - x - 1, 0, width - x - 1, height, line);
                        }
                        for (int y = 0; y <= height; y += cell)
                        {
                            canvas.DrawLine(0, y, width, y, line);
                            canvas.DrawLine(0, height - y - 1, width, height - y - 1, line);
                        }
                    }

                    // Radius one cell, centred one cell in from each edge, so each circle touches
                    // the two edges of its corner.
                    if (tp.IsCirclesEnabled)
                    {
                        float r = cell;
                        canvas.DrawCircle(r, r, r, line);
                        canvas.DrawCircle(width - r, r, r, line);
                        canvas.DrawCircle(r, height - r, r, line);
                        canvas.DrawCircle(width - r, height - r, r, line);
                    }

                    // Half the shorter side minus one keeps the circle inside the bitmap: a height
                    // of 1080 gives radius 539.
                    if (tp.IsCenterCircleEnabled)
                        canvas.DrawCircle(cx, cy, Math.Min(width, height) / 2f - 1, line);

                    if (tp.IsXEnabled)
                    {
                        canvas.DrawLine(0, 0, width, height, line);
                        canvas.DrawLine(width, 0, 0, height, line);
                    }

                    // SkiaSharp's DrawRect takes a width and height, so width - 1 by height - 1
                    // puts the right and bottom edges on the last pixel column and row.
                    if (tp.IsOutlineEnabled)
                        canvas.DrawRect(0, 0, width - 1, height - 1, line);
                }
            }

            return bmp;
        }

        /// <summary>
        /// Paints only the type's own pattern; a type without a case leaves the cleared background.
        /// </summary>
        private static void drawPattern(SkiaSharp.SKCanvas canvas, FenvoRix.TestPatterns.TestPattern tp, int width, int height,
            SkiaSharp.SKColor bg, SkiaSharp.SKColor fg, SkiaSharp.SKPaint fill, SkiaSharp.SKPaint line)
        {
            int cell = Math.Max(8, Math.Min(width, height) / 8);

            switch (tp.Type)
            {
                case FenvoRix.TestPatterns.TestPatternType.Crosshatch:
                    // Lines are half a cell apart, at least 4 pixels, so the loop always advances:
                    // a height of 1080 gives a line every 67 pixels.
                    for (int x = 0; x <= width; x += cell / 2)
                        canvas.DrawLine(x, 0, x, height, line);
                    for (int y = 0; y <= height; y += cell / 2)
                        canvas.DrawLine(0, y, width, y, line);
                    break;

                case FenvoRix.TestPatterns.TestPatternType.Dots:
                    for (int x = 0; x <= width; x += cell / 2)
                        for (int y = 0; y <= height; y += cell / 2)
                            canvas.DrawCircle(x, y, 2, fill);
                    break;

                case FenvoRix.TestPatterns.TestPatternType.ColorBars:
                    {
                        // 100% bars: white, yellow, cyan, green, magenta, red, blue, black.
                        uint[] bars = { 0xFFFFFFFF, 0xFFFFFF00, 0xFF00FFFF, 0xFF00FF00, 0xFFFF00FF, 0xFFFF0000, 0xFF0000FF, 0xFF000000 };
                        // Eight equal bars, each drawn one pixel wider than its share so
                        // fractional widths leave no gap, with the next bar covering the overlap:
                        // 1366 wide gives bars of 170.75.
                        float w = width / (float)bars.Length;
                        using (var p = new SkiaSharp.SKPaint { Style = SkiaSharp.SKPaintStyle.Fill })
                        {
                            for (int i = 0; i < bars.Length; i++)
                            {
                                p.Color = new SkiaSharp.SKColor(bars[i]);
                                canvas.DrawRect(i * w, 0, w + 1, height, p);
                            }
                        }
                    }
                    break;

                case FenvoRix.TestPatterns.TestPatternType.GrayScale:
                    {
                        const int steps = 16;
                        float w = width / (float)steps;
                        using (var p = new SkiaSharp.SKPaint { Style = SkiaSharp.SKPaintStyle.Fill })
                        {
                            for (int i = 0; i < steps; i++)
                            {
                                // Sixteen even steps from black to white: 255 / 15 is exactly 17,
                                // so step i has level 17 * i, ending at 255.
                                byte v = (byte)(i * 255 / (steps - 1));
                                p.Color = new SkiaSharp.SKColor(v, v, v);
                                canvas.DrawRect(i * w, 0, w + 1, height, p);
                            }
                        }
                    }
                    break;

                case FenvoRix.TestPatterns.TestPatternType.Gradient:
                    // Runs from the background colour at the left edge to the foreground colour at
                    // the right; with no positions given, the two stops sit at the ends.
                    using (var shader = SkiaSharp.SKShader.CreateLinearGradient(new SkiaSharp.SKPoint(0, 0), new SkiaSharp.SKPoint(width, 0),
                        new[] { bg, fg }, null, SkiaSharp.SKShaderTileMode.Clamp))
                    using (var p = new SkiaSharp.SKPaint { Shader = shader })
                        canvas.DrawRect(0, 0, width, height, p);
                    break;

                case FenvoRix.TestPatterns.TestPatternType.HorizontalGrill:
                    // A line on every even row leaves the odd rows in the background, giving
                    // alternating single-pixel rows; the vertical grill does the same by column.
                    for (int y = 0; y < height; y += 2)
                        canvas.DrawLine(0, y, width, y, line);
                    break;

                case FenvoRix.TestPatterns.TestPatternType.VerticalGrill:
                    for (int x = 0; x < width; x += 2)
                        canvas.DrawLine(x, 0, x, height, line);
                    break;

                case FenvoRix.TestPatterns.TestPatternType.StereoLeftRight:
                case FenvoRix.TestPatterns.TestPatternType.StereoTopBottom:
                    {
                        // The first eye's half in the foreground colour marked "L", the second
                        // left in the background colour marked "R".
                        bool sideBySide = tp.Type == FenvoRix.TestPatterns.TestPatternType.StereoLeftRight;
                        // hw and hh are the size of the first eye's half: for 1920x1080 that is
                        // 960 by 1080 side by side, or 1920 by 540 top and bottom.
                        float hw = sideBySide ? width / 2f : width;
                        float hh = sideBySide ? height : height / 2f;
                        canvas.DrawRect(0, 0, hw, hh, fill);
                        // The letters are half the shorter side of a half, 480 for 960 by 1080.
                        // Lowering the baseline by a third of that brings them near the middle,
                        // since centre alignment only places them horizontally.
                        using (var text = new SkiaSharp.SKPaint { Color = bg, TextSize = Math.Min(hw, hh) / 2, IsAntialias = true, TextAlign = SkiaSharp.SKTextAlign.Center })
                        {
                            canvas.DrawText("L", hw / 2, hh / 2 + text.TextSize / 3, text);
                            text.Color = fg;
                            canvas.DrawText("R", sideBySide ? hw * 1.5f : hw / 2, (sideBySide ? hh / 2 : hh * 1.5f) + text.TextSize / 3, text);
                        }
                    }
                    break;

                // Main and Color draw only the background and the overlays.
            }
        }

    }
}
