/*
 * Static drawing helpers for grid cells: a cache of brushes and pens keyed by color, builders for
 * rounded-rectangle paths, cell background painters that choose solid or gradient fills and
 * rounded or square shapes, and a thumbnail maker that fits an image file into a fixed-size
 * bitmap. The painters build a path with MakeRoundRect, then fill and outline it with cached
 * brushes and pens. Cached objects are therefore shared by every caller and must not be disposed
 * by them. The static constructor creates both caches before any helper runs.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using SourceGrid3;

namespace Vista.Controls.Grids2
{

    public class GridUtils
    {
        static GridUtils()
        {
            Brushes = new Dictionary<Color, Brush>();
            Pens = new Dictionary<Color, Pen>();
        }

        /// <summary>
        /// Returns the single cached pen for this color, creating it on first use. Because the
        /// cache key ignores width, the width is overwritten on every call. A pen held from an
        /// earlier call therefore changes width when the same color is later requested with another
        /// width.
        /// </summary>
        public static Pen GetPen(Color color, int width)
        {
            if (!Pens.ContainsKey(color))
                Pens.Add(color, new Pen(color));
            Pens[color].Width = width;
            return Pens[color];
        }

        /// <summary>
        /// Returns one shared SolidBrush per color, created on first request and reused afterwards.
        /// </summary>
        public static Brush GetBrush(Color color)
        {
            if (!Brushes.ContainsKey(color))
                Brushes.Add(color, new SolidBrush(color));
            return Brushes[color];
        }


        public static void ResizeGrid(Grid grid, int fixedCols, int fixedRows, int dataColCount, int dataRowCount)
        {
            ResizeGrid((GridVirtual)grid, fixedCols, fixedRows, dataColCount, dataRowCount);
        }

        public static void ResizeGrid(GridVirtual grid, int fixedCols, int fixedRows, int dataColCount, int dataRowCount)
        {
        }

        /// <summary>
        /// Utility function for making a thumbnail image of the specified file
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="maxHeight"></param>
        /// <param name="maxWidth"></param>
        /// <param name="backColor"></param>
        /// <param name="fileInfo"></param>
        public static Image GetThumbnail(string fileName, int maxHeight, int maxWidth, Color backColor, out string fileInfo)
        {
            // First check for exists..
            if (!File.Exists(fileName))
            {
                // A missing file yields null and empty info without any attempt to load it.
                fileInfo = string.Empty;
                return null;
            }

            Image image = null;
            Image retImage;
            Graphics graphic = null;
            fileInfo = string.Empty;
            try
            {
                // Get the image & its meta..
                image = Image.FromFile(fileName);
                // fileInfo ends up like "(640x480) 24bppRgb": the pixel size, then the PixelFormat
                // name with its leading "Format" (six characters) removed.
                fileInfo = "(" + image.Width.ToString() + "x" + image.Height.ToString() + ")";
                string info = image.PixelFormat.ToString();
                fileInfo = fileInfo + " " + info.Remove(0, 6);

                // Now get the aspect ratio..
                float aspectRatio = image.Width / (float)image.Height;

                // The result is always exactly maxWidth by maxHeight; the source is scaled to fit
                // inside it with its aspect ratio kept.
                retImage = new Bitmap(maxWidth, maxHeight);
                graphic = Graphics.FromImage(retImage);

                // Now get the smallest, other is padded..
                int newWidth = retImage.Width;
                // Width is filled first and height derived from it. If that is too tall, height is
                // filled instead. With a 100x80 target, a 400x200 image gives 100x50, while a
                // 200x400 image first gives height 200 and then falls back to 40x80.
                int newHeight = (int)Math.Round(newWidth / aspectRatio);
                if (newHeight > retImage.Height)
                {
                    newWidth = (int)Math.Round(retImage.Height * aspectRatio);
                    newHeight = retImage.Height;
                }
                // Get the corners..
                int xPos = (retImage.Height - newHeight) / 2;

                // Draw the image..
                graphic.DrawImage(image,
                    new Rectangle(0, xPos, newWidth, newHeight),
                    0, 0,
                    image.Width,
                    image.Height,
                    GraphicsUnit.Pixel);
                return retImage;
            }
            catch
            {
                return null;
            }
            finally
            {
                // Release all resources..
                if (image != null)
                    image.Dispose();
                if (graphic != null)
                    graphic.Dispose();
            }
        }


        /// <summary>
        /// Make any rectangle rounded..
        /// </summary>
        /// <param name="rect"></param>
        /// <param name="radius"></param>
        /// <returns></returns>
        public static GraphicsPath MakeRoundRect(Rectangle rect, int radius)
        {
            GraphicsPath pth = new GraphicsPath();
            // A zero or negative radius gives a plain rectangle path.
            if (radius <= 0)
            {
                pth.AddRectangle(rect);
                return pth;
            }
            // Each corner arc sits in a square of side 2*radius moved to that corner. For a 100x50
            // rect with radius 10, the squares start at (0,0), (80,0), (80,30) and (0,30).
            // CloseFigure then joins the last arc back to the first.
            int dia = radius * 2;
            Rectangle arc = new Rectangle(rect.Location, new Size(dia, dia));
            // TL Arc..
            pth.AddArc(arc, 180, 90);
            // TR Arc..
            arc.X = rect.Right - dia;
            pth.AddArc(arc, 270, 90);
            // BR Arc..
            arc.Y = rect.Bottom - dia;
            pth.AddArc(arc, 0, 90);
            // BL Arc..
            arc.X = rect.Left;
            pth.AddArc(arc, 90, 90);

            // Make figure..
            pth.CloseFigure();

            // return it..
            return pth;
        }


        /// <summary>
        /// Make a rounded path from the specified corner points..
        /// </summary>
        /// <param name="topLeft"></param>
        /// <param name="bottomRight"></param>
        /// <param name="percentageRounded"></param>
        /// <returns></returns>
        public static GraphicsPath MakeRoundRect(Point topLeft, Point bottomRight, int percentageRounded)
        {
            // The corners are normalised, so the two points may be given in any order.
            int left = min(topLeft.X, bottomRight.X);
            int right = max(topLeft.X, bottomRight.X);
            int top = min(topLeft.Y, bottomRight.Y);
            int bottom = max(topLeft.Y, bottomRight.Y);

            int width;
            int height;
            // Corner size is a percentage of the shorter side. For example, 100x40 at 80 percent
            // gives 32x32 corner ellipses on every corner.
            if (bottom - top < right - left)
            {
                width = (bottom - top) * percentageRounded / 100;
                height = (bottom - top) * percentageRounded / 100;
            }
            else
            {
                width = (right - left) * percentageRounded / 100;
                height = (right - left) * percentageRounded / 100;
            }

            // In this case the path spans all the 4 parts, and our region will be able to group all
            // those parts inside it.
            GraphicsPath path = new GraphicsPath();
            // Arcs are added clockwise from the top-right, and GraphicsPath joins consecutive arcs
            // with straight segments, forming the right, bottom and left edges.
            path.AddArc(right - width, top, width, height, 270, 90);
            path.AddArc(right - width, bottom - height, width, height, 0, 90);
            path.AddArc(left, bottom - height, width, height, 90, 90);
            path.AddArc(left, top, width, height, 180, 90);
            // The top edge runs toward (right - width/2, top), where the first arc begins; the
            // figure is not closed.
            path.AddLine(left + width, top, right - width / 2, top);
            return path;
        }

        /// <summary>
        /// Draws a solid rounded background at a fixed 80 percent rounding, with a 1-pixel border
        /// from the shared pen cache.
        /// </summary>
        public static void DrawCellBackgroundRounded(Graphics g, Rectangle clientRectangle, Color fillColor, Color borderColor)
        {
            var topLeft = new Point(clientRectangle.Left, clientRectangle.Top);
            var bottomRight = new Point(clientRectangle.Right, clientRectangle.Bottom);

            var path = MakeRoundRect(topLeft, bottomRight, 80);

            g.FillPath(GetBrush(fillColor), path);
            g.DrawPath(GetPen(borderColor, 1), path);
        }

        /// <summary>
        /// Both caches are public, static and keyed only by Color; nothing here removes entries.
        /// </summary>
        public static Dictionary<Color, Brush> Brushes;
        public static Dictionary<Color, Pen> Pens;

        public static void DrawCellBackgroundRoundedGradient(Graphics g, Rectangle clientRectangle, Color fillColorOne, Color fillColorTwo, Color borderColor)
        {
            var topLeft = new Point(clientRectangle.Left, clientRectangle.Top);
            var bottomRight = new Point(clientRectangle.Right, clientRectangle.Bottom);

            var path = MakeRoundRect(topLeft, bottomRight, 80);

            // A gradient brush depends on the rectangle and both colors, so it is created for each
            // call and disposed right after the fill instead of being cached.
            using (var gradBrush = new LinearGradientBrush(clientRectangle, fillColorOne, fillColorTwo, LinearGradientMode.Horizontal))
                g.FillPath(gradBrush, path);

            var borderPen = new Pen(borderColor, 1);
            g.DrawPath(borderPen, path);
        }

        /// <summary>
        /// Shape comes from UseRoundedCorners. The fill depends on UseGradientBackground and
        /// selected. An unselected gradient runs horizontally from BackColor to GradientColorTwo. A
        /// selected gradient runs vertically from SelectedGradientColorTwo to SelectedBackColor.
        /// Otherwise a solid BackColor or SelectedBackColor is used.
        /// </summary>
        public static void DrawCellBackground(Graphics g, Rectangle clientRectangle, VisualOptions options, bool selected)
        {
            if (options.UseRoundedCorners)
            {
                var topLeft = new Point(clientRectangle.Left, clientRectangle.Top);
                var bottomRight = new Point(clientRectangle.Right, clientRectangle.Bottom);

                GraphicsPath path = MakeRoundRect(topLeft, bottomRight, options.RoundPercent);

                if (options.UseGradientBackground && !selected)
                {
                    using (var gradBrush = new LinearGradientBrush(clientRectangle, options.BackColor, options.GradientColorTwo, LinearGradientMode.Horizontal))
                        g.FillPath(gradBrush, path);
                }
                else if (options.UseGradientBackground & selected)
                {
                    using (var gradBrush = new LinearGradientBrush(clientRectangle, options.SelectedGradientColorTwo, options.SelectedBackColor, LinearGradientMode.Vertical))
                        g.FillPath(gradBrush, path);
                }
                else if (!selected)
                {
                    Brush backColorBrush = GetBrush(options.BackColor);
                    g.FillPath(backColorBrush, path);
                }
                else
                {
                    var selectedBackColorBrush = GetBrush(options.SelectedBackColor);
                    g.FillPath(selectedBackColorBrush, path);
                }

                // In the rounded branch, the border color follows the selection state.
                if (selected)
                    g.DrawPath(GetPen(options.SelectedBorderLineColor, 1), path);
                else
                    g.DrawPath(GetPen(options.BorderLineColor, 1), path);

            }
            else
            {
                if (options.UseGradientBackground & !selected)
                {
                    using (var gradBrush = new LinearGradientBrush(clientRectangle, options.BackColor, options.GradientColorTwo, LinearGradientMode.Horizontal))
                        g.FillRectangle(gradBrush, clientRectangle);
                }
                else if (options.UseGradientBackground & selected)
                {
                    using (var gradBrush = new LinearGradientBrush(clientRectangle, options.SelectedGradientColorTwo, options.SelectedBackColor, LinearGradientMode.Vertical))
                        g.FillRectangle(gradBrush, clientRectangle);
                }
                else if (!selected)
                {
                    g.FillRectangle(GetBrush(options.BackColor), clientRectangle);
                }
                else
                {
                    g.FillRectangle(GetBrush(options.SelectedBackColor), clientRectangle);
                }

                // In the square branch, the border always uses BorderLineColor, whether or not the
                // cell is selected.
                g.DrawRectangle(GetPen(options.BorderLineColor, 1), clientRectangle);
            }

        }

        /// <summary>
        /// Small integer helpers used to normalise the corner points in MakeRoundRect.
        /// </summary>
        private static int min(int val1, int val2) { if (val1 > val2) return val2; else return val1; }
        private static int max(int val1, int val2) { if (val1 < val2) return val2; else return val1; }


    }
}
