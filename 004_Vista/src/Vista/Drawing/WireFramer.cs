/*
 * Draws wireframe previews of rectangles, curves and layouts into a Graphics surface.
 * SetBoundingRectangle fits a source area into a destination area and stores one uniform scale
 * plus source and destination offsets. AddRect then uses that shared mapping for every rectangle
 * it draws. So each drawing method that places rectangles calls SetBoundingRectangle first. The
 * pixel-space, output and layer methods collect source rectangles from DrawingData, fit their
 * bounds, and outline each one, with selected items thicker or in another color. The curve methods
 * draw straight into destination pixels and ignore the mapping.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using FenvoRix;
using Vista.Drawing.Drawing2D;
using Vista.SystemManager;

namespace Vista.Drawing
{
    public class WireFramer
    {
        #region Parameters
        protected float scaler = 1.0F;
        /// <summary>
        /// Destination pixels per source unit, shared by every later AddRect call.
        /// </summary>
        protected float scale = 1.0F;
        /// <summary>
        /// Negated source origin, so that source point (hos, vos) maps to the destination offset.
        /// </summary>
        protected int vihoffset;
        protected int vivoffset;
        /// <summary>
        /// Destination pixel where the source origin lands. Before any fit, the 4-pixel start and
        /// scale 1 draw source coordinates one to one, shifted by the margin.
        /// </summary>
        protected int hoffset = 4;
        protected int voffset = 4;
        #endregion

        #region Construction
        public WireFramer()
        {
        }
        #endregion

        #region IWireFramer Members
        public float Scaler
        {
            get
            {
                return scaler;
            }

            set
            {
                scaler = value;
            }
        }

        public void SetBoundingRectangle(System.Drawing.Rectangle src, System.Drawing.Rectangle dest)
        {
            SetBoundingRectangle(src.X, src.Y, src.Width, src.Height, dest.X, dest.Y, dest.Width, dest.Height);
        }

        public void SetBoundingRectangle(int hos, int vos, int hsize, int vsize, int destHStart, int destVStart, int destWidth, int destHeight)
        {
            //always leave 4 pixels around image//
            float scale1 = (destWidth - 8F) / hsize;
            float scale2 = (destHeight - 8F) / vsize;

            if (scale1 < scale2)
            {
                this.scale = scale1;
            }
            else
            {
                this.scale = scale2;
            }

            vihoffset = -hos;
            vivoffset = -vos;
            // Centers the scaled source in the destination. In the same example, the width gives
            // (400 − 392)/2 = 4 and the height gives (300 − 220)/2 = 40.
            hoffset = ((destWidth - (int)(hsize * this.scale)) / 2) + destHStart;
            voffset = ((destHeight - (int)(vsize * this.scale)) / 2) + destVStart;
        }

        public void DrawBoundingRectangle(Graphics g, System.Drawing.Rectangle src, System.Drawing.Rectangle dest, Color color, int lineWidth)
        {
            DrawBoundingRectangle(g, src.X, src.Y, src.Width, src.Height, color, lineWidth, dest.X, dest.Y, dest.Width, dest.Height);
        }

        public void DrawBoundingRectangle(Graphics g, int hos, int vos, int hsize, int vsize, Color color, int linewidth, int destHStart, int destVStart, int destWidth, int destHeight)
        {
            // Fits the source rectangle and then outlines it, so the outline lands at the centered
            // offsets.
            SetBoundingRectangle(hos, vos, hsize, vsize, destHStart, destVStart, destWidth, destHeight);
            AddRect(g, hos, vos, hsize, vsize, color, linewidth, destWidth, destHeight);
        }

        public void AddRect(Graphics g, Rectangle absRect, Color color, int lineWidth, Size destSize)
        {
            AddRect(g, absRect.X, absRect.Y, absRect.Width, absRect.Height, color, lineWidth, destSize.Width, destSize.Height);
        }

        public void AddRect(Graphics g, int hpos, int vpos, int hsize, int vsize, Color lineColor, int linewidth, int destWidth, int destHeight)
        {
            AddRect(g, hpos, vpos, hsize, vsize, lineColor, Color.Empty, linewidth, destWidth, destHeight);
        }

        public void AddRect(Graphics g, int hpos, int vpos, int hsize, int vsize, Color lineColor, Color fillColor, int linewidth, int destWidth, int destHeight)
        {
            SolidBrush fillBrush = null;
            try
            {
                // Color.Empty means outline only, with no fill.
                if (fillColor != Color.Empty)
                    fillBrush = new SolidBrush(fillColor);

                using (Pen pen = new Pen(lineColor, linewidth))
                {
                    // Maps the source position by shifting to the fitted origin, scaling, then
                    // adding the destination offset. Example: scale 0.204, hpos 960 and origin 0
                    // give (int)195.8 + 4 = 199.
                    int vstart = (int)((vpos + vivoffset) * this.scale) + this.voffset;
                    int hstart = (int)((hpos + vihoffset) * this.scale) + this.hoffset;

                    if (fillBrush != null)
                        g.FillRectangle(fillBrush, hstart, vstart, hsize * this.scale, vsize * this.scale);

                    g.DrawRectangle(pen, hstart, vstart, (float)Math.Floor((double)(hsize * this.scale)), (float)Math.Floor((double)(vsize * this.scale)));
                }
            }
            finally
            {
                // The brush is created outside the using block, so it is disposed here even when
                // drawing throws.
                if (fillBrush != null)
                    fillBrush.Dispose();
            }
        }

        public void DrawBezier(Graphics g, Color color, int linewidth, float c1, float c2, bool invertV, bool invertH, int destWidth, int destHeight)
        {
            using (Pen p = new Pen(color, linewidth))
            {
                // The four points sit at 1/5, 2/5, 3/5 and 4/5 of the width. For example, width
                // 500 gives x = 100, 200, 300 and 400.
                int start = destWidth / 5;
                int c1_x;
                int c2_x;
                int c3_x;
                int c4_x;
                int c1_y;
                int c2_y;
                int c3_y;
                int c4_y;
                // c1 and c2 are fractions of the height, measured up from the bottom. Without
                // invertV the curve starts at the top and ends at the bottom, with the first inner
                // point at c2 and the second at c1. With invertV the curve starts at the bottom,
                // with c1 first.
                if (invertV == true)
                {
                    c1_y = destHeight;
                    c2_y = destHeight - (int)((float)c1 * destHeight);
                    c3_y = destHeight - (int)((float)c2 * destHeight);
                    c4_y = 0;
                }
                else
                {
                    c4_y = destHeight;
                    c3_y = destHeight - (int)((float)c1 * destHeight);
                    c2_y = destHeight - (int)((float)c2 * destHeight);
                    c1_y = 0;
                }
                // invertH runs the same x positions from right to left.
                if (invertH == true)
                {
                    c1_x = start * 4;
                    c2_x = start * 3;
                    c3_x = start * 2;
                    c4_x = start;
                }
                else
                {
                    c4_x = start * 4;
                    c3_x = start * 3;
                    c2_x = start * 2;
                    c1_x = start;
                }
                Point p1 = new Point(c1_x, c1_y);
                Point p2 = new Point(c2_x, c2_y);
                Point p3 = new Point(c3_x, c3_y);
                Point p4 = new Point(c4_x, c4_y);
                g.DrawBezier(p, p1, p2, p3, p4);

                // A zero-size rectangle inflated by 2 becomes a 4x4 box centered on each inner
                // control point, marking it.
                Rectangle r = new Rectangle(p2, new Size(0, 0));
                r.Inflate(2, 2);
                g.DrawRectangle(p, r);

                r = new Rectangle(p3, new Size(0, 0));
                r.Inflate(2, 2);
                g.DrawRectangle(p, r);
            }
        }

        public void DrawGamma(Graphics g, Color color, int lineWidth, float gamma, int destWidth, int destHeight, bool invertH, bool invertV)
        {
            int totallength = destHeight;
            // The curve fills a square of side destHeight, centered across the width. Example:
            // 300x200 gives start 50, so x runs from 50 to 249.
            int start = (destWidth - destHeight) / 2;
            List<Point> points = new List<Point>(totallength);

            for (int i = 0; i < totallength; i++)
            {
                // One sample per vertical pixel, with input i/destHeight running from 0 up to just
                // below 1. The result is rounded to a pixel row.
                int j = (int)Math.Round(Vista.Drawing.Drawing2D.Transforms.Gamma((float)i / totallength, gamma, destHeight));
                if (invertV == true)
                {
                    // Flips the row so the curve rises the other way.
                    j = destHeight - j;
                }
                int k = i + start;
                if (invertH == true)
                {
                    // Mirrors x inside the square. In the 300x200 example, x runs from 250 down to
                    // 51.
                    k = totallength - i + start;
                }
                // Skipped points are left out of the list, so the line does not jump to the
                // corner; fewer than two points draw nothing.
                if (k >= 0 && j >= 0)
                {
                    points.Add(new Point(k, j));
                }
            }

            if (points.Count > 1)
            {
                using (Pen p = new Pen(color, lineWidth))
                {
                    g.DrawLines(p, points.ToArray());
                }
            }
        }

        public void DrawVelocity(Graphics g, Color color, int lineWidth, float acc, float dcc, int destWidth, int destHeight, bool invertH, bool invertV)
        {
            int totallength = destHeight;
            // Same centered-square layout as DrawGamma.
            int start = (destWidth - destHeight) / 2;
            List<Point> plist = new List<Point>(totallength);

            for (int i = 0; i < totallength; i++)
            {
                // Samples the velocity transform once per vertical pixel with zero as its fourth
                // argument. The rounded value is used as the row.
                int j = (int)Math.Round(Vista.Drawing.Drawing2D.Transforms.Velocity((float)i / totallength, acc, dcc, 0, destHeight, destWidth));
                if (invertV == true)
                {
                    j = destHeight - j;
                }
                int k = i + start;
                if (invertH == true)
                {
                    k = totallength - i + start;
                }

                // Samples with a negative coordinate, for example when the destination is narrower
                // than it is tall, are left out.
                if (k >= 0 && j >= 0)
                {
                    plist.Add(new Point(k, j));
                }
            }

            if (plist.Count > 0)
            {
                using (Pen p = new Pen(color, lineWidth))
                {
                    g.DrawLines(p, plist.ToArray());
                }
            }
        }

        public void DrawPixelSpaces(Graphics g, Color psColor, Color selPsColor, DrawingData data, int selID, int destHStart, int destVStart, int destWidth, int destHeight)
        {
            DrawPixelSpaces(g, psColor, selPsColor, Color.Empty, data, selID, destHStart, destVStart, destWidth, destHeight);
        }
        public void DrawPixelSpaces(Graphics g, Color psColor, Color selPsColor, Color fillColor, DrawingData data, int selID, int destHStart, int destVStart, int destWidth, int destHeight)
        {
            DrawPixelSpaces(g, psColor, selPsColor, fillColor, data.PixelSpaces.Values, selID, destHStart, destVStart, destWidth, destHeight);
        }
        public void DrawPixelSpaces(Graphics g, Color psColor, Color selPsColor, Color fillColor, IList<DrawingPixelSpace> pixelSpaces, int selID, int destHStart, int destVStart, int destWidth, int destHeight, Color selectedFillColor = default(Color))
        {
            // −1 means no rectangle is highlighted. When IDs repeat, the first match is taken.
            int selectedPixelSpaceIndex = -1;
            for (int i = 0; i < pixelSpaces.Count;i++ )
            {
                if (pixelSpaces[i].ID == selID)
                {
                    selectedPixelSpaceIndex = i;
                    break;
                }
            }

            // Passes only the rectangles on, with the selection reduced to a list index.
            IList<Rectangle> pixelSpaceRectangles = pixelSpaces.Select(ps=>ps.Rect).ToList();
            DrawPixelSpaces(g, psColor, selPsColor, fillColor, pixelSpaceRectangles, selectedPixelSpaceIndex, destHStart, destVStart, destWidth, destHeight, selectedFillColor);
        }


        /// <summary>
        /// The selected rectangle is filled with selectedFillColor when one is given, otherwise
        /// with fillColor like the others.
        /// </summary>
        public void DrawPixelSpaces(Graphics g, Color psColor, Color selPsColor, Color fillColor, IList<Rectangle> pixelSpaceRectangles, int selectedIndex, int destHStart, int destVStart, int destWidth, int destHeight, Color selectedFillColor = default(Color))
        {
            using (Pen p = new Pen(psColor, 1F))
            {
                // Only the width and height of the outside rectangle are fitted, from source
                // origin 0,0. So rectangle positions keep their absolute offsets from that origin.
                Rectangle outsideRect = RectUtils.GetOutsideRect(pixelSpaceRectangles);
                SetBoundingRectangle(0, 0, outsideRect.Width, outsideRect.Height, destHStart, destVStart, destWidth, destHeight);
                for (int i = 0; i < pixelSpaceRectangles.Count; i++)
                {
                    Rectangle rect = pixelSpaceRectangles[i];

                    //highlight rectangle
                    if (i == selectedIndex)
                    {
                        // The selected rectangle gets a 2-pixel outline in selPsColor. All others
                        // get 1 pixel in psColor.
                        AddRect(g, rect.X, rect.Y, rect.Width, rect.Height, selPsColor, selectedFillColor.IsEmpty ? fillColor : selectedFillColor, 2, destWidth, destHeight);
                    }
                    else
                    {
                        AddRect(g, rect.X, rect.Y, rect.Width, rect.Height, psColor, fillColor, 1, destWidth, destHeight);
                    }
                }
            }
        }

        public void DrawOutput(Graphics g, Color psColor, Color selPsColor, DrawingData data, int selID, int destHStart, int destVStart, int destWidth, int destHeight)
        {
            // By default only pixel spaces that touch the output are drawn.
            DrawOutput(g, psColor, selPsColor, data, selID, destHStart, destVStart, destWidth, destHeight, true);
        }

        public void DrawOutput(Graphics g, Color psColor, Color selPsColor, DrawingData data, int selID, int destHStart, int destVStart, int destWidth, int destHeight, bool drawOnlyTouchingPixelSpaces)
        {
            // Channel −1 draws every DX4 channel.
            DrawOutput(g, psColor, selPsColor, data, selID, -1, destHStart, destVStart, destWidth, destHeight, drawOnlyTouchingPixelSpaces);
        }

        public void DrawOutput(Graphics g, Color psColor, Color selPsColor, DrawingData data, int selID, int channelID, int destHStart, int destVStart, int destWidth, int destHeight, bool drawOnlyTouchingPixelSpaces)
        {
            if (data == null)
            {
                return;
            }
            // selID is used as an index into data.Outputs, not matched against an ID.
            if (selID < 0 || selID >= data.Outputs.Count)
            {
                return;
            }

            bool drawOnlyTouching = true;
            DrawingOutput output = data.Outputs[selID];

            ArrayList outputRectangles = new ArrayList();
            int count = 0;
            int numOutRect = 0;
            bool drawPixelSpaces = true;
            // The output rectangles depend on the output type and mode. Scaled and OpMon use their
            // source areas, and other modes use the output's own rectangle. Types not handled here
            // add no output rectangles.
            if (output.OutputType == OutputModuleType.SpyderUniversal || output.OutputType == OutputModuleType.X20)
            {
                if (output.OutputMode == OutputMode.Scaled)
                {
                    outputRectangles.Add(output.ScaledSource);
                }
                else if (output.OutputMode == OutputMode.OpMon)
                {
                    outputRectangles.Add(output.OpMonProgramSource);
                    outputRectangles.Add(output.OpMonPreviewSource);
                }
                else if (output.OutputMode == OutputMode.SourceMon)
                {
                    drawPixelSpaces = false;
                    // SourceMon shows a 4x4 grid of quarter-size cells, each shrunk by 1 pixel per
                    // side. Example: 1920x1080 gives 480x270 cells, drawn as 478x268, with the
                    // cell at column 1, row 0 at (481, 1).
                    int width = output.HActive / 4;
                    int height = output.VActive / 4;
                    for (int i = 0; i < 4; i++)
                    {
                        for (int j = 0; j < 4; j++)
                        {
                            Rectangle r = new Rectangle();
                            r.X = width * j;
                            r.Y = height * i;
                            r.Width = width;
                            r.Height = height;
                            r.Inflate(-1, -1);
                            outputRectangles.Add(r);
                        }
                    }
                }
                else
                {
                    outputRectangles.Add(output.Rectangle);
                }
            }
            else if (output.OutputType == OutputModuleType.SpyderDX4)
            {
                List<Rectangle> rects = output.Rectangles;
                // Channels 0 to 3 select a single DX4 channel rectangle. Any other value uses them
                // all.
                if (channelID >= 0 && channelID < 4)
                {
                    outputRectangles.Clear();
                    outputRectangles.Add(rects[channelID]);
                }
                else
                {
                    outputRectangles.Clear();
                    foreach (Rectangle r in rects)
                    {
                        outputRectangles.Add(r);
                    }
                }
            }

            // Records how many entries are outputs before pixel spaces are appended. The second
            // pass below redraws only those.
            numOutRect = count = outputRectangles.Count;

            if (drawPixelSpaces == true)
            {
                foreach (FenvoRix.PixelSpace psp in data.PixelSpaces.Values)
                {
                    if (psp != null)
                    {
                        if (drawOnlyTouchingPixelSpaces == false || drawOnlyTouching == false)
                        {
                            outputRectangles.Add(psp.Rect);
                        }
                        else
                        {
                            // The test runs over the whole list, which by then holds pixel spaces
                            // added earlier. So a pixel space that touches an already included one
                            // is drawn too.
                            for (int i = 0; i < outputRectangles.Count; i++)
                            {
                                if (psp.IsTouching((Rectangle)outputRectangles[i]))
                                {
                                    outputRectangles.Add(psp.Rect);
                                    break;
                                }
                            }
                        }
                    }
                }
            }


            // Unlike DrawPixelSpaces, the fit uses the outside rectangle's own position, so the
            // drawing is anchored at its corner.
            Rectangle rect = RectUtils.GetOutsideRect(outputRectangles);

            using (Pen p = new Pen(psColor, 1F))
            {
                SetBoundingRectangle(rect.X, rect.Y, rect.Width, rect.Height, destHStart, destVStart, destWidth, destHeight);

                for (int i = 0; i < outputRectangles.Count; i++)
                {
                    Rectangle r = (Rectangle)outputRectangles[i];
                    AddRect(g, r.X, r.Y, r.Width, r.Height, psColor, 1, destWidth, destHeight);
                }

                // Outputs are outlined again, 2 pixels wide in selPsColor, over the pixel spaces.
                for (int i = 0; i < numOutRect; i++)
                {
                    Rectangle r = (Rectangle)outputRectangles[i];
                    AddRect(g, r.X, r.Y, r.Width, r.Height, selPsColor, 2, destWidth, destHeight);
                }
            }
        }

        public void DrawLayerOnPixelSpace(Graphics g, Color psColor, int psID, int layerID, DrawingData data, System.Drawing.Rectangle dest)
        {
            // The layer is outlined in yellow by default.
            DrawLayerOnPixelSpace(g, psColor, Color.Yellow, psID, layerID, data, dest);
        }

        public void DrawLayerOnPixelSpace(Graphics g, Color psColor, Color selColor, int psID, int layerID, DrawingData data, System.Drawing.Rectangle dest)
        {
            if (data == null || psID < 0)
            {
                return;
            }
            FenvoRix.PixelSpace ps = data.GetPixelSpace(psID);
            if (ps == null)
            {
                return;
            }

            // Fits the pixel space to the destination and outlines it. The layer rectangle then
            // maps into the same frame.
            SetBoundingRectangle(ps.Rect, dest);
            AddRect(g, ps.Rect, psColor, 1, dest.Size);
            if (ps != null)
            {
                // Uses the layer's program-bus key frame. The layer is drawn only when that frame
                // is visible and on this pixel space.
                Vista.SystemManager.DrawingKeyFrame dkf = data.GetDrawingKeyFrame(MixerBus.Program, layerID);
                if (dkf != null)
                {
                    if (dkf.Visible == true && dkf.PixelSpaceID == psID)
                    {
                        AddRect(g, dkf.LayerRect, selColor, 1, dest.Size);
                    }
                }
            }
        }
        #endregion
    }
}
