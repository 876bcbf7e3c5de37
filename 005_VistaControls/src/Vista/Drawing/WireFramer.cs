/*
 * Draws scaled wireframe previews of rectangles, curves and text labels onto a GDI+ Graphics
 * surface. SetBoundingRectangle fits a source area into a destination area. It stores a uniform
 * scale and centring offsets, and every later AddRect call maps its source coordinates through
 * them, so the bounding call must come first. The pixel-space, output and layer methods build
 * their rectangle lists from DrawingData, set the bounds and then outline each rectangle, drawing
 * the highlighted ones last so they sit on top. The Bezier, gamma and velocity plots work in raw
 * destination pixels and do not use that mapping.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using FenvoRix;
using Vista.Drawing;
using Vista.Extensions;
using Vista.Net;
using System.Windows.Forms;
using FenvoRix;
using Vista.SystemManager;

namespace Vista.Drawing
{
    /// <summary>
    /// Holds the source-to-destination mapping as mutable state, so one instance should not be
    /// shared by drawings that interleave SetBoundingRectangle and AddRect calls.
    /// </summary>
    public class WireFramer
    {
        /// <summary>
        /// Top-left corner of the last destination area, recorded by SetBoundingRectangle and used
        /// only to anchor text labels.
        /// </summary>
        private int _destHStart;
        private int _destVStart;

        protected float scaler = 1f;
        /// <summary>
        /// Source-to-destination factor applied by AddRect; it stays 1 until a bounding rectangle
        /// is set.
        /// </summary>
        protected float scale = 1f;
        /// <summary>
        /// Destination pixel at which the source origin lands after scaling; the default of 4
        /// matches the 4-pixel margin that SetBoundingRectangle leaves on the limiting axis.
        /// </summary>
        protected int hoffset = 4;
        protected int voffset = 4;
        /// <summary>
        /// Negated source origin, added to every source coordinate before scaling so the source
        /// area starts at zero.
        /// </summary>
        protected int vihoffset = 0;
        protected int vivoffset = 0;

        #region Construction

        public WireFramer()
        {
        }

        #endregion Construction

        #region Public Properties

        public float Scaler
        {
            get { return this.scaler; }
            set { this.scaler = value; }
        }

        #endregion Public Properties

        #region Rect Wireframe Drawing

        /// <summary>
        /// Rectangle form of the mapping setup; it unpacks both rectangles into the integer
        /// overload.
        /// </summary>
        public void SetBoundingRectangle(System.Drawing.Rectangle src, System.Drawing.Rectangle dest)
        {
            this.SetBoundingRectangle(src.X,
                                      src.Y,
                                      src.Width,
                                      src.Height,
                                      dest.X,
                                      dest.Y,
                                      dest.Width,
                                      dest.Height);
        }


        /// <summary>
        /// Picks the smaller of the width and height ratios so the whole source fits without
        /// distortion, then centres the scaled source in the destination.
        /// </summary>
        public void SetBoundingRectangle(int hos, int vos, int hsize, int vsize,
            int destHStart, int destVStart, int destWidth, int destHeight)
        {

            // Subtracting 8 reserves 4 pixels on each side; a zero hsize makes this ratio
            // infinite, so the height ratio wins.
            var w_scale = (float) (destWidth - 8)/hsize;
            var h_Scale = (float) (destHeight - 8)/vsize;

            // Worked example: a 1920x1080 source into a 200x120 destination gives 192/1920 = 0.1
            // and 112/1080 ≈ 0.104, so the scale is 0.1.
            if (w_scale < h_Scale)
                this.scale = w_scale;
            else
                this.scale = h_Scale;

            // Negating the source origin lets a point at (hos, vos) map to exactly hoffset,
            // voffset.
            this.vihoffset = -hos;
            this.vivoffset = -vos;
            _destHStart = destHStart;
            _destVStart = destVStart;

            // Continuing the example, (200 - 192)/2 = 4 and (120 - 108)/2 = 6, so the source is
            // drawn 4 pixels in from the left and 6 down, plus the destination start.
            this.hoffset = (destWidth - (int) (hsize*this.scale))/2 + destHStart;
            this.voffset = (destHeight - (int) (vsize*this.scale))/2 + destVStart;
        }


        /// <summary>
        /// Rectangle form that unpacks both rectangles for the integer overload.
        /// </summary>
        public void DrawBoundingRectangle(Graphics g, Rectangle src, Rectangle dest, Color color,
            int lineWidth)
        {
            this.DrawBoundingRectangle(g,
                                       src.X,
                                       src.Y,
                                       src.Width,
                                       src.Height,
                                       color,
                                       lineWidth,
                                       dest.X,
                                       dest.Y,
                                       dest.Width,
                                       dest.Height);
        }


        /// <summary>
        /// Sets the mapping from the source area and then outlines that same area. The outline
        /// therefore fills the destination apart from the margin on the limiting axis.
        /// </summary>
        public void DrawBoundingRectangle(Graphics g, int hos, int vos, int hsize, int vsize,
            Color color, int linewidth, int destHStart, int destVStart, int destWidth, int destHeight)
        {
            SetBoundingRectangle(hos, vos, hsize, vsize,
                                 destHStart, destVStart, destWidth, destHeight);

            AddRect(g, hos, vos, hsize, vsize, color, linewidth, destWidth, destHeight);
        }


        /// <summary>
        /// Outlines a rectangle given in source coordinates; destSize is passed through to the
        /// integer overload.
        /// </summary>
        public void AddRect(Graphics g, System.Drawing.Rectangle absRect, Color color, int lineWidth, System.Drawing.Size destSize)
        {
            this.AddRect(g, absRect.X, absRect.Y, absRect.Width, absRect.Height, color, lineWidth, destSize.Width,
                         destSize.Height);
        }

        /// <summary>
        /// Passes Color.Empty as the fill, which means an outline only.
        /// </summary>
        public void AddRect(Graphics g, int hpos, int vpos, int hsize, int vsize, Color lineColor,
            int linewidth, int destWidth, int destHeight)
        {
            this.AddRect(g, hpos, vpos, hsize, vsize, lineColor, Color.Empty, linewidth, destWidth, destHeight);
        }

        /// <summary>
        /// Writes a single line of text near the top-left of the last destination area, shifted
        /// right by extraPadding. The text box is a fixed 1080x18 pixels, so a long label is
        /// limited to that box.
        /// </summary>
        private void AddRectWithText(Graphics g, String textToDraw, int extraPadding)
        {
            Color textBlue = Color.FromArgb(10, 179, 255);
            TextFormatFlags flags = TextFormatFlags.Default;
            // The font takes only its family from the application's main font, at a fixed 8.5
            // point size, and is disposed once the text is drawn.
            using (var textFont = new Font(Vista.Controls.MainApplicationFont.MainFont.FontFamily, 8.5f, System.Drawing.FontStyle.Regular, GraphicsUnit.Point))
            {
                TextRenderer.DrawText(g,
                    textToDraw,
                    textFont,
                    new Rectangle(_destHStart + 5 + extraPadding, _destVStart + 5, 1080, 18),
                    textBlue,
                    flags);
            }
        }

        /// <summary>
        /// Maps a source rectangle through the stored scale and offsets, then fills and outlines it
        /// in destination pixels.
        /// </summary>
        public void AddRect(Graphics g, int hpos, int vpos, int hsize, int vsize, Color lineColor,
            Color fillColor, int linewidth, int destWidth, int destHeight)
        {

            SolidBrush fillBrush = null;

            try
            {
                // Color.Empty selects outline only; the brush is created only when a fill is
                // wanted and is released in the finally block.
                if (fillColor != Color.Empty)
                    fillBrush = new SolidBrush(fillColor);

                using (var linePen = new Pen(lineColor, linewidth))
                {
                    // Source to destination: add the negated source origin, scale, truncate to
                    // int, then add the centring offset; with the earlier example, x = 960 maps to
                    // 96 + 4 = 100.
                    var sVpos = (int) ((vpos + this.vivoffset)*this.scale) + this.voffset;
                    var sHpos = (int) ((hpos + this.vihoffset)*this.scale) + this.hoffset;

                    // The fill is painted before the outline so the border is not covered.
                    if (fillBrush != null)
                        g.FillRectangle(fillBrush, sHpos, sVpos, hsize*this.scale, vsize*this.scale);

                    // The outline size is floored, while the fill uses the unfloored size.
                    g.DrawRectangle(linePen, sHpos, sVpos, (float) Math.Floor(hsize*this.scale),
                                    (float) Math.Floor(vsize*this.scale));
                }
            }
            finally
            {
                if (fillBrush != null)
                {
                    fillBrush.Dispose();
                }
            }
        }

        /// <summary>
        /// Plots a cubic Bezier in raw destination pixels from (0,0), not through the stored
        /// mapping. c1 and c2 are the control-point heights as fractions of destHeight, and each
        /// control point is marked with a small square.
        /// </summary>
        public void DrawBezier(Graphics g, Color color, int linewidth, float c1, float c2,
            bool invertV, bool invertH, int destWidth, int destHeight)
        {
            using (var pen = new Pen(color, linewidth))
            {
                // The width is split into fifths and the four points sit at 1/5 to 4/5; destWidth
                // 100 puts them at x = 20, 40, 60, 80.
                var qWidth = destWidth/5;

                int p1X;
                int p2X;
                int p3X;
                int p4X;

                int q1Y;
                int q2Y;
                int q3Y;
                int q4Y;

                // invertV makes the curve start at the bottom and end at the top; otherwise it
                // runs from top to bottom with the c1 and c2 heights swapped between the control
                // points.
                if (invertV)
                {
                    q1Y = destHeight;
                    q2Y = destHeight - (int) (c1*destHeight);
                    q3Y = destHeight - (int) (c2*destHeight);
                    q4Y = 0;
                }
                else
                {
                    q4Y = destHeight;
                    q3Y = destHeight - (int) (c1*destHeight);
                    q2Y = destHeight - (int) (c2*destHeight);
                    q1Y = 0;
                }

                // invertH mirrors the x positions so the curve runs right to left.
                if (invertH)
                {
                    p1X = qWidth*4;
                    p2X = qWidth*3;
                    p3X = qWidth*2;
                    p4X = qWidth;
                }
                else
                {
                    p4X = qWidth*4;
                    p3X = qWidth*3;
                    p2X = qWidth*2;
                    p1X = qWidth;
                }

                var qStart = new Point(p1X, q1Y);
                var qBez1 = new Point(p2X, q2Y);
                var qBez2 = new Point(p3X, q3Y);
                var qEnd = new Point(p4X, q4Y);

                g.DrawBezier(pen, qStart, qBez1, qBez2, qEnd);

                // Inflating a zero-size rectangle by 2 gives a 4x4 square centred on the control
                // point.
                var c1Tangent = new Rectangle(qBez1, new Size(0, 0));
                c1Tangent.Inflate(2, 2);

                g.DrawRectangle(pen, c1Tangent);

                c1Tangent = new Rectangle(qBez2, new Size(0, 0));
                c1Tangent.Inflate(2, 2);

                g.DrawRectangle(pen, c1Tangent);
            }
        }

        /// <summary>
        /// Plots the gamma curve in a square of side destHeight, centred horizontally by equal
        /// gutters. It samples one point per pixel column and joins the points with straight lines.
        /// </summary>
        public void DrawGamma(Graphics g, Color color, int lineWidth, float gamma,
            int destWidth, int destHeight, bool invertH, bool invertV)
        {
            int qCurveWidth = destHeight;
            var qGutterSize = (destWidth - destHeight)/2;
            var qGraphPoints = new List<Point>(qCurveWidth);

            for (var n = 0; n < qCurveWidth; n++)
            {
                // Each column n gives an input fraction n/destHeight in [0, 1); Transforms.Gamma
                // scales its result to destHeight, which is rounded to a pixel row.
                var qY = (int) Math.Round(Transforms.Gamma(((float) n)/qCurveWidth, gamma, destHeight));

                if (invertV)
                    qY = destHeight - qY;

                var qX = n + qGutterSize;

                // Mirroring uses destHeight - n, so x runs from destHeight + gutter down to gutter
                // + 1.
                if (invertH)
                    qX = (qCurveWidth - n) + qGutterSize;

                // Points with a negative coordinate are dropped; this happens when the area is
                // taller than it is wide, which makes the gutter negative.
                if (qX < 0 || qY < 0)
                    continue;

                qGraphPoints.Add(new Point(qX, qY));
            }
            // A line needs at least two points, so nothing is drawn when fewer survive.
            if (qGraphPoints.Count > 1)
            {
                using (var pen = new Pen(color, lineWidth))
                {
                    g.DrawLines(pen, qGraphPoints.ToArray());
                }
            }
        }

        /// <summary>
        /// Same sampling and mirroring as DrawGamma, with Transforms.Velocity supplying each row
        /// from the acceleration and deceleration values.
        /// </summary>
        public void DrawVelocity(Graphics g, Color color, int lineWidth, float acc,
            float dcc, int destWidth, int destHeight,
            bool invertH, bool invertV)
        {
            int qCurveWidth = destHeight;
            var qGutterSize = (destWidth - destHeight) / 2;
            var qGraphPoints = new List<Point>(qCurveWidth);
            for (var n = 0; n < qCurveWidth; n++)
            {
                // Passes 0 and destHeight as the output range, plus destWidth, for each sampled
                // fraction n/destHeight.
                var qR = Transforms.Velocity(((float)n) / qCurveWidth, acc, dcc, 0, destHeight, destWidth);

                var qY = (int)Math.Round(qR);

                if (invertV)
                    qY = destHeight - qY;

                var qX = n + qGutterSize;

                if (invertH)
                    qX = (qCurveWidth - n) + qGutterSize;

                if (qX < 0 || qY < 0)
                    continue;

                qGraphPoints.Add(new Point(qX, qY));
            }

            // The guard here is more than zero points, unlike the two-point guard in DrawGamma.
            if (qGraphPoints.Count > 0)
            {
                using (var pen = new Pen(color, lineWidth))
                {
                    g.DrawLines(pen, qGraphPoints.ToArray());
                }
            }
        }

        #endregion Rect Wireframe Drawing

        #region Pixel Space

        /// <summary>
        /// Outline-only form; it passes Color.Empty as the fill.
        /// </summary>
        public void DrawPixelSpaces(Graphics g, Color psColor, Color selPsColor,
                                    DrawingData data, int selID,
                                    int destHStart, int destVStart, int destWidth, int destHeight)
        {
            DrawPixelSpaces(g, psColor, selPsColor, Color.Empty, data, selID, destHStart, destVStart, destWidth, destHeight);
        }

        /// <summary>
        /// Draws every pixel space in the data and leaves the selected fill as the default, so the
        /// selected space falls back to fillColor.
        /// </summary>
        public void DrawPixelSpaces(Graphics g, Color psColor, Color selPsColor, Color fillColor, DrawingData data, int selID,
                                    int destHStart, int destVStart, int destWidth, int destHeight)
        {
            DrawPixelSpaces(g, psColor, selPsColor, fillColor, data.PixelSpaces.Values, selID, destHStart, destVStart, destWidth, destHeight, default(Color));
        }

        /// <summary>
        /// Turns pixel-space objects into rectangles and the selected ID into a list index, then
        /// hands both to the rectangle overload.
        /// </summary>
        public void DrawPixelSpaces(Graphics g, Color psColor, Color selPsColor, Color fillColor, IList<DrawingPixelSpace> pixelSpaces, int selID,
                                    int destHStart, int destVStart, int destWidth, int destHeight, Color selectedFillColor = default(Color))
        {
            // Stays -1 when no pixel space has selID, so nothing is drawn as selected.
            var selectedIndex = -1;

            for (var n = 0; n < pixelSpaces.Count; n++)
            {
                if (pixelSpaces[n].ID == selID)
                {
                    selectedIndex = n;
                    break;
                }
            }

            // Rectangle is a value type, so these are copies and offsetting them leaves the pixel
            // spaces unchanged.
            var pixelSpaceRects = pixelSpaces.Select(ps => ps.Rect).ToList();

            // When a pixel space with ID 100 exists, every rectangle is shifted by the negative of
            // its top-left corner. That space's corner then becomes (0,0), for example a rect at
            // (2000, 100) with ID 100 at (1920, 0) moves to (80, 100).
            var qAllProgram = pixelSpaces.FirstOrDefault(x => x.ID == 100);

            if (qAllProgram != null)
            {
                pixelSpaceRects = pixelSpaceRects.Select(r =>
                {
                    r.Offset(qAllProgram.Rect.Location.X * -1, qAllProgram.Rect.Location.Y * -1);
                    return r;
                }).ToList();
            }

            DrawPixelSpaces(g, psColor, selPsColor, fillColor, pixelSpaceRects, selectedIndex,
            destHStart, destVStart, destWidth, destHeight, selectedFillColor);
        }

        /// <summary>
        /// Fits the outer bounds of all rectangles into the destination and outlines each one. The
        /// selected rectangle is drawn last in its own colours so it stays on top of any overlap.
        /// </summary>
        public void DrawPixelSpaces(Graphics g, Color psColor, Color selPsColor, Color fillColor, IList<System.Drawing.Rectangle> pixelSpaceRectangles, int selectedIndex,
                                    int destHStart, int destVStart, int destWidth, int destHeight, Color selectedFillColor)
        {
            using (var pen = new Pen(psColor, 1))
            {
                // Only the width and height of the outer bounds are used; the drawn rectangles are
                // shifted to start at the smallest X and Y instead.
                var boundingRectangle = RectUtils.GetOutsideRect(pixelSpaceRectangles);

                this.SetBoundingRectangle(0, 0, boundingRectangle.Width, boundingRectangle.Height, destHStart, destVStart, destWidth, destHeight);

                // The smallest X and Y among the rectangles; an empty list yields the default
                // Rectangle, so both are 0.
                var startXOffset = pixelSpaceRectangles.OrderBy(x => x.X).FirstOrDefault().X;
                var startYOffset = pixelSpaceRectangles.OrderBy(y => y.Y).FirstOrDefault().Y;

                // An unset selected fill inherits the normal fill.
                if (selectedFillColor == default(Color))
                    selectedFillColor = fillColor;

                // Unselected rectangles are drawn first, all with a 1-pixel pen.
                for (var n = 0; n < pixelSpaceRectangles.Count; n++)
                {
                    if (n != selectedIndex)
                    {
                        var absRect = pixelSpaceRectangles[n];

                        this.AddRect(g, absRect.X - startXOffset, absRect.Y - startYOffset, absRect.Width, absRect.Height, psColor, fillColor, 1, destWidth, destHeight);
                    }
                }

                // The selected index comes from the ID search and may be -1, so it is
                // range-checked before indexing.
                if (selectedIndex.WithinRange(0, pixelSpaceRectangles.Count - 1))
                {
                    var absRect = pixelSpaceRectangles[selectedIndex];

                    this.AddRect(g, absRect.X - startXOffset, absRect.Y - startYOffset, absRect.Width, absRect.Height, selPsColor, selectedFillColor, 1, destWidth, destHeight);
                }
            }
        }

        #endregion Pixel Space

        #region Drawing Outputs

        /// <summary>
        /// Uses the default of drawing only the MainA pixel spaces that touch the output.
        /// </summary>
        public void DrawOutput(Graphics g, Color psColor, Color selPsColor,
                               DrawingData data, int selID,
                               int destHStart, int destVStart, int destWidth, int destHeight)
        {
            this.DrawOutput(g, psColor, selPsColor, data, selID, destHStart, destVStart, destWidth, destHeight, true);
        }

        /// <summary>
        /// Draws the output at index selID, not by ID, together with related MainA pixel spaces.
        /// Direct-aux and direct-unscaled outputs show a text label instead of rectangles.
        /// </summary>
        public void DrawOutput(Graphics g, Color psColor, Color selPsColor, DrawingData data, int selID,
            int destHStart, int destVStart, int destWidth, int destHeight, Boolean drawOnlyTouchingPixelSpaces)
        {
            if (data == null)
                return;

            // selID must be a valid index into data.Outputs; otherwise nothing is drawn.
            if (selID < 0 || selID >= data.Outputs.Count)
                return;

            // Fixed at true, so drawOnlyTouchingPixelSpaces alone decides whether non-touching
            // pixel spaces are included.
            bool qDrawOnlyTouchingPixelSpaces = true;

            var output = data.Outputs[selID];
            var rectangles = new List<System.Drawing.Rectangle>();
            // Becomes the count of output rectangles at the front of the list, which are redrawn
            // highlighted.
            var selected = 0;
            bool include_all_pixel_space = true;
            System.Drawing.Rectangle outsideRect;

            // Fitted outputs show the output's scaled source next to the MainA pixel spaces.
            if (output.OutputMode == OutputMode.Fitted)
            {
                var aggRect = System.Drawing.Rectangle.Empty;
                // Folding from Rectangle.Empty means the union also covers the origin, so aggRect
                // spans from (0,0) to the far corner of the MainA spaces.
                aggRect = data.PixelSpaces.Values.Where(x => x.Bus == FenvoRix.MixerBus.MainA).Aggregate(aggRect, (rect, pixelSpace) => System.Drawing.Rectangle.Union(rect, pixelSpace.Rect));

                var qOlShrunkRectangle = output.ScaledSource;
                // Adjust offset to have the Output Layer Rect 'right' of the PSr
                var offsetX = aggRect.X + aggRect.Width;
                // A scaled source beyond the MainA area is pulled back by that area's right edge;
                // with MainA ending at x = 3840, a source at x = 4000 moves to x = 160. The
                // vertical check below works the same way.
                if (qOlShrunkRectangle.X > offsetX)
                {
                    qOlShrunkRectangle.Offset(offsetX * -1, 0);
                }
                var offsetY = aggRect.Y + aggRect.Height;
                if (qOlShrunkRectangle.Y > offsetY)
                {
                    qOlShrunkRectangle.Offset(0, offsetY * -1);
                }
                rectangles.Add(qOlShrunkRectangle);
            }
            else if (output.OutputMode == OutputMode.SourceToPanelProcVid ||
                output.OutputMode == OutputMode.SourceToPanelVid ||
                output.OutputMode == OutputMode.FittedPixelSpace)
            {
                include_all_pixel_space = false; // don't want to show pixel space overlay for variable outputs
                // The output's active area is divided into a 4x4 grid; a 1920x1080 output gives
                // 480x270 cells, drawn as 478x268 after the shrink.
                var d2Width = output.HActive / 4;
                var d2Height = output.VActive / 4;

                for (var d2 = 0; d2 < 4; d2++)
                {
                    for (var d1 = 0; d1 < 4; d1++)
                    {
                        System.Drawing.Rectangle rect = new System.Drawing.Rectangle();
                        rect.X = d2Width * d1;
                        rect.Y = d2Height * d2;
                        rect.Width = d2Width;
                        rect.Height = d2Height;
                        rect.Inflate(-1, -1);   // Shrinking helps disambiguate whether things might be hitting the edges

                        rectangles.Add(rect);
                    }
                }
            }
            else if (output.OutputMode == OutputMode.DirectAux)
            {
                // Direct-aux outputs contribute no rectangles; only a text label is drawn for
                // them.
                include_all_pixel_space = false;
            }
            else
            {
                // All other modes, including direct-unscaled, use the output's own rectangle.
                rectangles.Add(output.Rectangle);
            }

            // Taken before any pixel space is added, so indexes below this are the output's own
            // rectangles.
            selected = rectangles.Count;

            if (include_all_pixel_space)
            {
                // Need the MainA pixel spaces too - add these in
                var mainPSList = data.PixelSpaces.Values.Where(
                    p => p.Bus == FenvoRix.MixerBus.MainA).ToList();

                foreach (var ps in mainPSList)
                {
                    if (null != ps)
                    {
                        if (drawOnlyTouchingPixelSpaces == false ||
                            qDrawOnlyTouchingPixelSpaces == false)
                        {
                            rectangles.Add(ps.Rect);
                        }
                        else
                        {
                            // The list grows while this loop runs, so a pixel space touching an
                            // earlier-added pixel space also qualifies; a later one does not.
                            for (int ndox = 0; ndox < rectangles.Count; ndox++)
                            {
                                if (ps.IsTouching(rectangles[ndox]))
                                {
                                    rectangles.Add(ps.Rect);
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            // The outer bounds of everything collected; this list can be empty for direct-aux
            // outputs.
            outsideRect = RectUtils.GetOutsideRect(rectangles);

            using (var pen = new Pen(psColor, 1))
            {
                // The mapping is set even in the text-only modes because the label position comes
                // from destHStart and destVStart.
                this.SetBoundingRectangle(outsideRect.X, outsideRect.Y, outsideRect.Width, outsideRect.Height, destHStart, destVStart, destWidth, destHeight);

                if (output.OutputMode == FenvoRix.OutputMode.DirectAux)
                {
                    String auxSource;
                    // A non-negative aux input is shown 1-based before the source name, for
                    // example input 0 with source "A" gives "1: A".
                    if (output.AuxInput >= 0)
                        auxSource = $"{output.AuxInput + 1}: {output.AuxSource}";
                    else
                        auxSource = output.AuxSource;


                    // The label is shifted 20 pixels right when the op-mon overlay is on and this
                    // aux shows the config source.
                    DrawOutputDirectAuxTextWithinRectBounds(g, auxSource, data.OpMonOverlay && output.AuxSource == data.ConfigSource ? 20 : 0);
                }
                else if (output.OutputMode == FenvoRix.OutputMode.DirectUnscaled)
                {
                    String auxSource = "Unscaled - ";
                    // The label names the unscaled source: a mix effect looked up by ID, or a
                    // 1-based input number.
                    switch (output.UnscaledAuxSourceType)
                    {
                        case UnscaledAuxSourceType.OutputLayer:
                            DrawingMixEffect scaler;
                            // A missing ID leaves the out variable null, and the label then reads
                            // "<Invalid>".
                            data.MixEffects.TryGetValue(output.UnscaledAuxSourceId, out scaler);
                            auxSource += scaler?.Name ?? "<Invalid>";
                            break;
                        case UnscaledAuxSourceType.Input:
                            auxSource += $"Input {output.UnscaledAuxSourceId + 1}";
                            break;
                        default:
                            auxSource += "<Unknown>";
                            break;
                    }
                    DrawOutputDirectAuxTextWithinRectBounds(g, auxSource);
                }
                else
                {
                    // All rectangles, output and pixel spaces alike, are first outlined with a
                    // 1-pixel pen.
                    foreach (var rect in rectangles)
                    {
                        this.AddRect(g,
                                     rect.X,
                                     rect.Y,
                                     rect.Width,
                                     rect.Height,
                                     psColor,
                                     1,
                                     destWidth,
                                     destHeight);
                    }

                    // The output's own rectangles are then redrawn with a 2-pixel pen in the
                    // selection colour, over any pixel-space outlines.
                    for (var n = 0; n < selected; n++)
                    {
                        var rect = rectangles[n];

                        this.AddRect(g,
                                     rect.X,
                                     rect.Y,
                                     rect.Width,
                                     rect.Height,
                                     selPsColor,
                                     2,
                                     destWidth,
                                     destHeight);
                    }
                }
            }
        }

        /// <summary>
        /// Draws the label through AddRectWithText, positioned at the current destination origin
        /// plus extraPadding.
        /// </summary>
        private void DrawOutputDirectAuxTextWithinRectBounds(Graphics g, String sourceName, int extraPadding = 0)
        {
            AddRectWithText(g, sourceName, extraPadding);
        }

        #endregion Drawing Outputs

        #region Drawing Layers

        /// <summary>
        /// Uses yellow for the layer outline.
        /// </summary>
        public void DrawLayerOnPixelSpace(Graphics g, Color psColor, int psID, int layerID, DrawingData data, 
            System.Drawing.Rectangle dest)
        {
            DrawLayerOnPixelSpace(g, psColor, Color.Yellow, psID, layerID, data, dest);
        }

        /// <summary>
        /// Fits the chosen pixel space into dest, outlines it, and outlines the MainA layer's key
        /// frame only if that key frame belongs to the same pixel space.
        /// </summary>
        public void DrawLayerOnPixelSpace(Graphics g, Color psColor, Color selColor, int psID, int layerID, 
            DrawingData data, System.Drawing.Rectangle dest)
        {
            // A null data object, a negative psID or an unknown pixel space draws nothing.
            if (data == null)
                return;

            if (psID < 0)
                return;

            var pixelSpace = data.GetPixelSpace(psID);

            if (pixelSpace == null)
                return;

            // The pixel space defines the mapping, so the layer rectangle is drawn relative to it
            // and may extend past dest.
            this.SetBoundingRectangle(pixelSpace.Rect, dest);

            this.AddRect(g,
                         pixelSpace.Rect,
                         psColor,
                         1,
                         dest.Size);

            if (pixelSpace != null)
            {
                // Fetches the MainA key frame for layerID, which may be null.
                var key = data.GetDrawingKeyFrame(FenvoRix.MixerBus.MainA, layerID, false);

                // A hidden key frame, or one assigned to another pixel space, is not drawn.
                if (key != null && key.IsVisible && key.PixelSpaceID == psID)
                {
                    this.AddRect(g,
                                 key.LayerRect,
                                 selColor,
                                 1,
                                 dest.Size);
                }
            }

        }

        #endregion Drawing Layers
    }
}
