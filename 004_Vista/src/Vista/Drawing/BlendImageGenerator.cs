/*
 * Renders an edge-blend mask bitmap from the Blend and Rotation properties. Generate creates a
 * 32-bit ARGB bitmap cleared to black, then runs generateBlend and generateBlackLevel, in that
 * order, as the option flags ask. Both passes draw lines for each edge, at offsets measured inward
 * from it, with values from DataIOProcessor.GetTable. Both use SourceCopy, so later pixels replace
 * earlier ones instead of blending over them.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

using FenvoRix;
using Vista.SystemManager;
using Vista.Diagnostics;

namespace Vista.Drawing
{
    public class BlendImageGenerator           
    {
        public BlendData Blend 
        {
            get;
            set;
        }

        public RotationMode Rotation
        {
            get;
            set;
        }

        /// <summary>
        /// Draws each edge's blend ramp as black lines, one per offset from the outer edge, with
        /// each line's alpha taken from the table. Edges are looked up through Rotation, so the
        /// same BlendData can map to different sides. Edges that are missing, disabled or have a
        /// non-positive size are skipped.
        /// </summary>
        protected void generateBlend(Bitmap bitmap)
        {
            if (Blend == null) return;
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                foreach (OutputEdge edge in Enum.GetValues(typeof(OutputEdge)))
                {
                    BlendEdge be = Blend.GetEdge(edge, Rotation);
                    if (be == null || !be.BlendEnabled || be.BlendSize <= 0) continue;

                    // The table is requested with 255 as its top value, and each entry is narrowed
                    // to a byte and used as the alpha.
                    ushort[] calc = DataIOProcessor.GetTable(Blend.BlendCalcType, be.BlendSize, be.BlendSize, 255,
                        be.GammaControl1, be.BezierControl1, be.BezierControl2, be.VelocityControl1, be.VelocityControl2,
                        true);
                    // SourceCopy stores the alpha as it is rather than compositing it over black,
                    // and where two edges overlap, the edge enumerated later replaces the corner
                    // pixels.
                    g.CompositingMode = CompositingMode.SourceCopy;
                    for (int j = 0; j < calc.Length; j++)
                    {
                        byte value = (byte)calc[j];
                        Color color = Color.FromArgb(value, 0, 0, 0);
                        #region translate point - 0,0 at top-left
                        Point p1;
                        Point p2;
                        translatePoint(edge, j, bitmap.Width, bitmap.Height, out p1, out p2);
                        #endregion

                        // When the image is one pixel across in that direction, the ends coincide,
                        // so the single pixel is set directly.
                        if (p1 == p2)
                            bitmap.SetPixel(p1.X, p1.Y, color);
                        else
                        {
                            using (Pen p = new Pen(color))
                            {
                                g.DrawLine(p, p1, p2);
                            }
                        }
                    }                               
                }
            }
        }

        /// <summary>
        /// Maps an inward offset from an edge to the full-width or full-height line at that offset.
        /// For a 1920-pixel-wide image, Right at offset 0 gives column 1919 and offset 10 gives
        /// column 1909. Any other edge value gives Point.Empty for both points.
        /// </summary>
        private void translatePoint(OutputEdge edge, int offset, int imageWidth, int imageHeight, out Point startPoint, out Point endPoint)
        {
            #region translate point - 0,0 at top-left
            if (edge == OutputEdge.Left)
            {
                startPoint = new Point(offset, 0);
                endPoint = new Point(offset, imageHeight - 1);
            }
            else if (edge == OutputEdge.Right)
            {
                startPoint = new Point(imageWidth - offset - 1, 0);
                endPoint = new Point(imageWidth - offset - 1, imageHeight - 1);
            }
            else if (edge == OutputEdge.Top)
            {
                startPoint = new Point(0, offset);
                endPoint = new Point(imageWidth - 1, offset);
            }
            else if (edge == OutputEdge.Bottom)
            {
                startPoint = new Point(0, imageHeight - offset - 1);
                endPoint = new Point(imageWidth - 1, imageHeight - offset - 1);
            }
            else
            {
                startPoint = Point.Empty;
                endPoint = Point.Empty;
            }
            #endregion
        }

        /// <summary>
        /// Fills the area inside the enabled blend zones with opaque gray set by Blend.BlackLevel,
        /// then draws optional gray ramps for each edge.
        /// </summary>
        protected void generateBlackLevel(Bitmap bitmap)
        {
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.CompositingMode = CompositingMode.SourceCopy;
                BlendEdge bTop = Blend.GetEdge(OutputEdge.Top, Rotation);
                BlendEdge bLeft = Blend.GetEdge(OutputEdge.Left, Rotation);
                BlendEdge bRight = Blend.GetEdge(OutputEdge.Right, Rotation);
                BlendEdge bBottom = Blend.GetEdge(OutputEdge.Bottom, Rotation);
                    
                Rectangle center = new Rectangle()
                {
                    X = bLeft.BlendEnabled ? bLeft.BlendSize : 0,
                    Y = bTop.BlendEnabled ? bTop.BlendSize : 0,
                    Width = bitmap.Width - (bRight.BlendEnabled ? bRight.BlendSize : 0),
                    Height = bitmap.Height - (bBottom.BlendEnabled ? bBottom.BlendSize : 0)
                };
                // The initializer stored the right and bottom limits, and subtracting X and Y
                // turns them into sizes. For example, width 1920 with left 200 and right 300 gives
                // X 200 and Width 1620 - 200 = 1420, which covers columns 200 to 1619.
                center.Width -= center.X;
                center.Height -= center.Y;
                // Percentages above 100 are clamped, and the clamp is written back into Blend. A
                // level of 50 gives 127.5, which Math.Round rounds to the even value 128.
                if (Blend.BlackLevel > 100) Blend.BlackLevel = 100;
                int level = (int)Math.Round((Blend.BlackLevel / 100f) * 255);
                using(SolidBrush b = new SolidBrush(Color.FromArgb(255, level, level, level)))
                    g.FillRectangle(b, center);


                foreach (OutputEdge edge in Enum.GetValues(typeof(OutputEdge)))
                {
                    BlendEdge be = Blend.GetEdge(edge, Rotation);
                    // Each ramp runs from BlcRampStart to BlcRampEnd, measured inward from the
                    // edge. A disabled flag or an empty or reversed range skips the edge. The ramp
                    // tops out at the computed level, and its lines cover only the center
                    // rectangle's span.
                    int length = be.BlcRampEnd - be.BlcRampStart;
                    if (!be.BlacklevelEnabled || length <= 0) continue;
                    ushort[] calc = DataIOProcessor.GetTable(BlendCalculations.Bezier, length, length, level,
                        0, be.BlcRampRound1, be.BlcRampRound2, 0, 0, false);
                    for (int i = 0; i < length; i++)
                    {
                        Point P1;
                        Point P2;
                        #region translate point - 0,0 at top-left
                        if (edge == OutputEdge.Left)
                        {
                            P1 = new Point(be.BlcRampStart + i, center.Top);
                            P2 = new Point(be.BlcRampStart + i, center.Bottom - 1);
                        }
                        else if (edge == OutputEdge.Top)
                        {
                            P1 = new Point(center.Left, be.BlcRampStart + i);
                            P2 = new Point(center.Right - 1, be.BlcRampStart + i);
                        }
                        else if (edge == OutputEdge.Right)
                        {
                            P1 = new Point(bitmap.Width - be.BlcRampStart - i, center.Top);
                            P2 = new Point(bitmap.Width - be.BlcRampStart - i, center.Bottom - 1);
                        }
                        else if (edge == OutputEdge.Bottom)
                        {

                            P1 = new Point(center.Left, bitmap.Height - be.BlcRampStart - i);
                            P2 = new Point(center.Right - 1, bitmap.Height - be.BlcRampStart - i);
                        }
                        else continue;
                        #endregion
                        byte val = (byte)calc[i];
                        Color color = Color.FromArgb(255, val, val, val);
                        if (P1 == P2) bitmap.SetPixel(P1.X, P1.Y, color);
                        else
                        {
                            using (Pen p = new Pen(color))
                            {
                                g.DrawLine(p, P1, P2);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns null for a missing Blend or a non-positive size. On any exception, the partly
        /// drawn bitmap is disposed, a warning is traced and null is returned. On success, the
        /// caller owns the bitmap.
        /// </summary>
        public Bitmap Generate(int width, int height, BlendImageOptions options)
        {
            if (Blend == null || width <= 0 || height <= 0) return null;
            Bitmap bmap = null;
            try
            {
                bmap = new Bitmap(width, height, PixelFormat.Format32bppArgb);
                using(Graphics g = Graphics.FromImage(bmap))
                {
                   g.Clear(Color.Black);
                }
                if ((options & BlendImageOptions.GenerateBlend) > 0) generateBlend(bmap);
                if ((options & BlendImageOptions.GenerateBlackLevel) > 0) generateBlackLevel(bmap);

                
                
                return bmap;
            }
            catch (Exception ex)
            {
                if (bmap != null)
                {
                    bmap.Dispose();
                    bmap = null;
                }
                TraceQueue.Trace("Exception generating blend image: " + ex.Message, TracingLevel.Warning, this);
                return null;
            }
        }
    }
}
