/*
 * Static drawing and layout helpers for SourceGrid2 grids. GetPen and GetBrush cache one GDI+
 * object per colour in shared dictionaries, which the background painters reuse on every paint.
 * The ResizeGrid overloads share one scheme: subtract the fixed rows and columns from the client
 * area, then spread any leftover pixel among the first data rows or columns. GetThumbnail scales
 * an image file into a fixed-size bitmap, and MakeRoundRect builds the path used by the rounded
 * painters. GetAvailableCells assigns free page/cell slots, in order, for a batch of items, using
 * the row-major numbers from GetCellNumber.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using Telerik.WinControls.UI;
using System.Drawing.Drawing2D;
using SourceGrid2;
using System.Windows.Forms;
using SourceGrid2.Cells.Views;
using Vista.Extensions;
using System.IO;

namespace Vista.Controls.Grids
{
    public static class GridUtils
    {
        /// <summary>
        /// Shared caches keyed only by colour; entries are added on first request and never
        /// removed, so each distinct colour keeps one live object for the life of the process.
        /// </summary>
        public static Dictionary<Color, Brush> Brushes = new Dictionary<Color, Brush>();
        public static Dictionary<Color, Pen> Pens = new Dictionary<Color, Pen>();

        /// <summary>
        /// Returns the cached pen for the colour, creating it on first use. The pen object is
        /// shared, so each call overwrites its Width, and a caller that holds the pen sees the
        /// width set by the most recent call.
        /// </summary>
        public static Pen GetPen(Color color, int width)
        {
            if (!Pens.ContainsKey(color))
            {
                Pens.Add(color, new Pen(color));
            }
            Pens[color].Width = width;
            return Pens[color];
        }

        /// <summary>
        /// Returns the one cached SolidBrush for the colour; callers must not dispose it, because
        /// later calls hand back the same instance.
        /// </summary>
        public static Brush GetBrush(Color color)
        {
            if (!Brushes.ContainsKey(color))
            {
                Brushes.Add(color, new SolidBrush(color));
            }
            return Brushes[color];
        }

        /// <summary>
        /// The cast makes overload resolution pick the GridVirtual version; without it this call
        /// would bind back to this same method and recurse.
        /// </summary>
        public static void ResizeGrid(Grid grid, int fixedCols, int fixedRows, int dataColCount, int dataRowCount)
        {
            ResizeGrid((GridVirtual)grid, fixedCols, fixedRows, dataColCount, dataRowCount);
        }

        /// <summary>
        /// Sets every data row to a fixed height of 37 (or 38) and splits the client width left
        /// after the fixed columns evenly among the data columns, then sizes the grid to the summed
        /// row heights and sets the horizontal scroll steps.
        /// </summary>
        public static void ResizeGrid(GridVirtual grid, int fixedCols, int fixedRows, int dataColCount, int dataRowCount)
        {
            int totalHeight = 0;

            // Nothing to size without a grid or with no rows or columns; this also keeps the Rows
            // and Columns indexers below in range.
            if (grid == null || grid.RowsCount == 0 || grid.ColumnsCount == 0)
                return;

            int minus = 0;
            // Adds up the fixed (header) row heights so that only the remaining height counts as
            // data area.
            for (int i = 0; i < fixedRows; i++)
                minus += grid.Rows[i].Height;

            int dataRowHeight = grid.ClientRectangle.Height - minus;
            // Only an exactly zero data height stops here; a negative value carries on to the
            // later steps.
            if (dataRowHeight == 0) //empty grid
                return;

            // A fixed 20 pixels is taken off the height when a horizontal scroll bar exists.
            if (grid.HScrollBar != null)
                dataRowHeight -= 20;

            // Guards the modulo below against division by zero.
            if (dataRowCount == 0)
                return;
            int original = 37;
            // The row height itself stays 37; only the remainder of available height divided by
            // dataRowCount decides how many rows get one extra pixel, e.g. 302 px over 4 rows
            // leaves 2, so the first two data rows are 38 and the rest 37.
            int remainder = dataRowHeight % dataRowCount;
            // Loops over every row after the fixed ones, up to RowsCount, so the count sized can
            // differ from dataRowCount.
            for (int i = fixedRows; i < grid.RowsCount; i++) //set row height
            {

                if (remainder > 0)
                {
                    grid.Rows[i].Height = original + 1;
                    remainder--;
                }
                else
                    grid.Rows[i].Height = original;

                totalHeight += grid.Rows[i].Height;

            }

            // The grid height becomes the sum of the data row heights only; the fixed rows are not
            // added back.
            grid.Height = totalHeight;


            //columns
            minus = 0;
            for (int i = 0; i < fixedCols; i++)
                minus += grid.Columns[i].Width;

            int dataColWidth = grid.ClientRectangle.Width - minus;

            // Takes the vertical scroll bar's width off the usable column width.
            if (grid.VScrollBar != null)
            {
                dataColWidth -= grid.VScrollBar.Width;
            }

            if (dataColCount == 0)
                return;

            // Even split with the leftover pixels handed to the first columns: 410 px over 4
            // columns gives 102 each with remainder 2, so widths run 103, 103, 102, 102.
            int newColWidth = dataColWidth / dataColCount;
            remainder = dataColWidth % dataColCount;

            // Columns are resized only when the count is between 1 and 9,999.
            if (grid.ColumnsCount > 0 && grid.ColumnsCount < 10000)
            {
                for (int i = fixedCols; i < grid.ColumnsCount; i++) //set column width
                {
                    if (remainder > 0)
                    {
                        grid.Columns[i].Width = newColWidth + 1;
                        remainder--;
                    }
                    else
                        grid.Columns[i].Width = newColWidth;

                }
            }

            // Exceptions raised while setting the scroll values are ignored; the row and column
            // sizes already applied stay in place.
            try
            {
                if (grid.HScrollBar != null)
                {
                    // SmallChange scrolls about one column and LargeChange spans the data columns;
                    // e.g. newColWidth 102 over 4 columns gives 103 and 408.
                    int smallChange = newColWidth + 1; //this should be only non-zero condition
                    int largeChange = newColWidth * dataColCount;     //this should be only non-zero condition

                    if (smallChange > 0) grid.HScrollBar.SmallChange = smallChange;
                    if (largeChange > 0) grid.HScrollBar.LargeChange = largeChange;
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Same scheme as the overload above, but the caller supplies the data row height and
        /// dataColWidth becomes the grid's width; the column split still comes from the client
        /// width, with no vertical scroll bar deduction.
        /// </summary>
        public static void ResizeGrid(GridVirtual grid, int fixedCols, int fixedRows, int dataColCount, int dataRowCount, int dataColWidth, int dataRowHeight)
        {
            int totalHeight = 0;
            // Any requested row height below 55 is replaced with 60, so rows here are never
            // shorter than 60 (or 61 with the extra pixel).
            if (dataRowHeight < 55)
                dataRowHeight = 60;
            if (grid == null || grid.RowsCount == 0 || grid.ColumnsCount == 0)
                return;

            int minus = 0;
            for (int i = 0; i < fixedRows; i++)
                minus += grid.Rows[i].Height;

            int dataHeight = grid.ClientRectangle.Height - minus;
            if (dataHeight == 0) //empty grid
                return;

            if (grid.HScrollBar != null)
                dataHeight -= 20;

            if (dataRowCount == 0)
                return;
            // As above, the remainder comes from the available height, not from dataRowHeight, so
            // at most dataRowCount - 1 rows gain one pixel.
            int remainder = dataHeight % dataRowCount;
            for (int i = fixedRows; i < grid.RowsCount; i++) //set row height
            {
                if (remainder > 0)
                {
                    grid.Rows[i].Height = dataRowHeight + 1;
                    remainder--;
                }
                else
                    grid.Rows[i].Height = dataRowHeight;

                totalHeight += grid.Rows[i].Height;

            }
            // Five pixels are added below the rows in this overload only.
            grid.Height = totalHeight + 5;
            grid.Width = dataColWidth;

            //columns
            minus = 0;
            for (int i = 0; i < fixedCols; i++)
                minus += grid.Columns[i].Width;

            // Reads the client width after Width was set above, so the split is based on the new
            // width.
            int dataWidth = grid.ClientRectangle.Width - minus;

            if (dataColCount == 0)
                return;

            int newColWidth = dataWidth / dataColCount;
            remainder = dataWidth % dataColCount;

            if (grid.ColumnsCount > 0 && grid.ColumnsCount < 10000)
            {
                for (int i = fixedCols; i < grid.ColumnsCount; i++) //set column width
                {
                    if (remainder > 0)
                    {
                        grid.Columns[i].Width = newColWidth + 1;
                        remainder--;
                    }
                    else
                        grid.Columns[i].Width = newColWidth;

                }
            }
            try
            {
                if (grid.HScrollBar != null)
                {
                    int smallChange = newColWidth + 1;
                    int largeChange = newColWidth * dataColCount;
                    if (smallChange > 0) grid.HScrollBar.SmallChange = smallChange;
                    if (largeChange > 0) grid.HScrollBar.LargeChange = largeChange;
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Fixed 37-pixel rows as in the first overload, plus the grid width set from dataColWidth;
        /// the columns divide the resulting client width with no vertical scroll bar deduction.
        /// </summary>
        public static void ResizeGrid(GridVirtual grid, int fixedCols, int fixedRows, int dataColCount, int dataRowCount, int dataColWidth)
        {
            int totalHeight = 0;

            if (grid == null || grid.RowsCount == 0 || grid.ColumnsCount == 0)
                return;

            int minus = 0;
            for (int i = 0; i < fixedRows; i++)
                minus += grid.Rows[i].Height;

            int dataHeight = grid.ClientRectangle.Height - minus;
            if (dataHeight == 0) //empty grid
                return;

            if (grid.HScrollBar != null)
                dataHeight -= 20;

            if (dataRowCount == 0)
                return;
            int original = 37;
            int remainder = dataHeight % dataRowCount;
            for (int i = fixedRows; i < grid.RowsCount; i++) //set row height
            {
                if (remainder > 0)
                {
                    grid.Rows[i].Height = original + 1;
                    remainder--;
                }
                else
                    grid.Rows[i].Height = original;

                totalHeight += grid.Rows[i].Height;

            }
            grid.Height = totalHeight;
            // The width is applied before ClientRectangle is read for the column split below.
            grid.Width = dataColWidth;

            //columns
            minus = 0;
            for (int i = 0; i < fixedCols; i++)
                minus += grid.Columns[i].Width;

            int dataWidth = grid.ClientRectangle.Width - minus;

            if (dataColCount == 0)
                return;

            int newColWidth = dataWidth / dataColCount;
            remainder = dataWidth % dataColCount;

            if (grid.ColumnsCount > 0 && grid.ColumnsCount < 10000)
            {
                for (int i = fixedCols; i < grid.ColumnsCount; i++) //set column width
                {
                    if (remainder > 0)
                    {
                        grid.Columns[i].Width = newColWidth + 1;
                        remainder--;
                    }
                    else
                        grid.Columns[i].Width = newColWidth;

                }
            }
            try
            {
                if (grid.HScrollBar != null)
                {
                    int smallChange = newColWidth + 1;
                    int largeChange = newColWidth * dataColCount;     //this should be only non-zero condition
                    if (smallChange > 0) grid.HScrollBar.SmallChange = smallChange;
                    if (largeChange > 0) grid.HScrollBar.LargeChange = largeChange;
                }
            }
            catch
            { }
        }
        /// <summary>
        /// Draws the image file scaled into a maxWidth x maxHeight bitmap, keeping the aspect
        /// ratio, and reports its size and pixel format through fileInfo. Returns null when the
        /// file is missing or loading or drawing throws.
        /// </summary>
        public static System.Drawing.Image GetThumbnail(string fileName, int maxHeight, int maxWidth, Color backColor, out string fileInfo)
        {
            // fileInfo must be assigned on every path because it is an out parameter.
            if (!File.Exists(fileName)){
                fileInfo = string.Empty;
                return null;
            }
            Image image = null;
            Image thumb;
            Graphics graphic = null;
            fileInfo = string.Empty;
            try
            {
                image = Image.FromFile(fileName);
                fileInfo = "(" + image.Width.ToString() + "x" + image.Height.ToString() + ")";
                string pixelFormat = image.PixelFormat.ToString();
                // Drops the first six characters of the PixelFormat name, so "Format24bppRgb" is
                // reported as "24bppRgb"; e.g. fileInfo becomes "(800x400) 24bppRgb".
                fileInfo += " " + pixelFormat.Remove(0, 6);
                float fWidth = image.Width;
                float fHeight = image.Height;
                // Width over height of the source image; it drives the fit below.
                float newAspectRatio = fWidth / fHeight;

                thumb = new Bitmap(maxWidth, maxHeight);
                graphic = Graphics.FromImage(thumb);

                // Tries full thumbnail width first; e.g. an 800x400 image (ratio 2) in a 100x80
                // thumbnail gives 100x50.
                int new_width = thumb.Width;
                int new_height = (int)Math.Round((double)(new_width / newAspectRatio));

                // If fitting the width makes it too tall, fits the height instead: a 400x800 image
                // (ratio 0.5) in 100x80 becomes 40x80.
                if (new_height > thumb.Height)
                {
                    new_width = (int)Math.Round((double)(thumb.Height * newAspectRatio));
                    new_height = thumb.Height;
                }


                // Centres vertically only; the image stays at x = 0, so a height-fitted image sits
                // against the left edge. For the 100x50 case y is 15.
                int y_locate = (thumb.Height - new_height) / 2;
                graphic.DrawImage(image, new Rectangle(0, y_locate, new_width, new_height), 0, 0, image.Width, image.Height, GraphicsUnit.Pixel);
            }
            catch
            {
                return null;
            }
            finally
            {
                // The source image and Graphics are disposed on every path; the thumbnail bitmap
                // is returned undisposed and belongs to the caller.
                if (image != null)
                {
                    image.Dispose();
                }
                if (graphic != null)
                {
                    graphic.Dispose();
                }
            }
            return thumb;
        }
        /// <summary>
        /// Builds a closed run of four corner arcs whose diameter is percentageRounded percent of
        /// the rectangle's shorter side. The corner points may be given in any order, since they
        /// are normalised with Min and Max.
        /// </summary>
        public static GraphicsPath MakeRoundRect(Point topLeft, Point bottomRight, int percentageRounded)
        {
            int x = Math.Min(topLeft.X, bottomRight.X),
            X = Math.Max(topLeft.X, bottomRight.X),
            y = Math.Min(topLeft.Y, bottomRight.Y),
            Y = Math.Max(topLeft.Y, bottomRight.Y),
            ellipseWidth, ellipseHeight;

            // Uses the shorter side so the corners fit; for a 100x40 rectangle at 80 percent the
            // diameter is 40 * 80 / 100 = 32.
            if ((Y - y) < (X - x))
            {
                ellipseWidth = ((Y - y) * percentageRounded / 100);
                ellipseHeight = ((Y - y) * percentageRounded / 100);
            }
            else
            {
                ellipseWidth = ((X - x) * percentageRounded / 100);
                ellipseHeight = ((X - x) * percentageRounded / 100);
            }

            // A zero diameter, e.g. from integer division on a very small rectangle or a
            // percentage of 0, yields an empty path, so filling or drawing it paints nothing.
            if (ellipseWidth > 0 && ellipseHeight > 0 && (Y - ellipseHeight) > 0 && (X - ellipseWidth) > 0)
            {
                GraphicsPath gp = new GraphicsPath();
                // Arcs go clockwise from the top-right corner: right, bottom-right, bottom-left,
                // top-left.
                gp.AddArc(X - ellipseWidth, y, ellipseWidth, ellipseHeight, 270, 90);
                gp.AddArc(X - ellipseWidth, Y - ellipseHeight, ellipseWidth, ellipseHeight, 0, 90);
                gp.AddArc(x, Y - ellipseHeight, ellipseWidth, ellipseHeight, 90, 90);
                gp.AddArc(x, y, ellipseWidth, ellipseHeight, 180, 90);
                // Adds a top-edge segment from after the top-left arc toward the top-right arc.
                gp.AddLine(x + ellipseWidth, y, X - ellipseWidth / 2, y);

                return gp;
            }
            else return new GraphicsPath();
        }
        
        /// <summary>
        /// Fills and outlines a rounded rectangle with a fixed 80 percent rounding, using the
        /// cached brush and a 1-pixel cached pen.
        /// </summary>
        public static void DrawCellBackgroundRounded(Graphics g, Rectangle clientRectangle, Color fillColor, Color borderColor)
        {
            Point topLeft = new Point(clientRectangle.Left, clientRectangle.Top);
            Point bottomRight = new Point(clientRectangle.Right, clientRectangle.Bottom);
            GraphicsPath gp = GridUtils.MakeRoundRect(topLeft, bottomRight, 80);
            g.FillPath(GridUtils.GetBrush(fillColor), gp);
            g.DrawPath(GridUtils.GetPen(borderColor, 1), gp);

        }

        /// <summary>
        /// Same shape as DrawCellBackgroundRounded, filled with a left-to-right gradient from
        /// fillColorOne to fillColorTwo across the whole rectangle.
        /// </summary>
        public static void DrawCellBackgroundRoundedGradient(Graphics g, Rectangle clientRectangle, Color fillColorOne, Color fillColorTwo, Color borderColor)
        {
            Point topLeft = new Point(clientRectangle.Left, clientRectangle.Top);
            Point bottomRight = new Point(clientRectangle.Right, clientRectangle.Bottom);
            GraphicsPath gp = GridUtils.MakeRoundRect(topLeft, bottomRight, 80);
            Rectangle hrect=clientRectangle;
            using (LinearGradientBrush brush =
                new LinearGradientBrush(
                    hrect,
                    fillColorOne,
                    fillColorTwo,
                    LinearGradientMode.Horizontal))
            {
                g.FillPath(brush, gp);
            }
             g.DrawPath(new Pen(borderColor, 1), gp);

        }
        /// <summary>
        /// Paints a cell background from VisualOptions: rounded or square shape, gradient or solid
        /// fill, and the selected or normal back colour, then outlines it with BorderLineColor.
        /// </summary>
        public static void DrawCellBackground(Graphics g, Rectangle clientRectangle, VisualOptions options, bool selected)
        {
            // An empty rectangle is skipped, which also keeps a zero-size rectangle out of the
            // gradient brush.
            if (clientRectangle.Width <= 0 || clientRectangle.Height <= 0)
                return;
            // Rounded path with the configured RoundPercent; the four branches below choose the
            // fill.
            if (options.UseRoundedCorners)
            {
                Point topLeft = new Point(clientRectangle.Left, clientRectangle.Top);
                Point bottomRight = new Point(clientRectangle.Right, clientRectangle.Bottom);
                GraphicsPath gp = MakeRoundRect(topLeft, bottomRight, options.RoundPercent);
                // Gradients run top to bottom and always end in GradientColorTwo; only the
                // starting colour depends on selection.
                if (options.UseGradientBackground && !selected)
                {
                    using (LinearGradientBrush brush =
                        new LinearGradientBrush(
                            clientRectangle,
                            options.BackColor,
                            options.GradientColorTwo,
                            LinearGradientMode.Vertical))
                    {
                        g.FillPath(brush, gp);
                    }
                }
                else if (options.UseGradientBackground & selected)
                {
                    using (LinearGradientBrush brush =
                        new LinearGradientBrush(
                            clientRectangle,
                            options.SelectedBackColor,
                            options.GradientColorTwo,
                            LinearGradientMode.Vertical))
                    {
                        g.FillPath(brush, gp);
                    }
                }
                else if (selected == false)
                {
                    Brush b = GridUtils.GetBrush(options.BackColor);
                    g.FillPath(b, gp);
                }
                else
                {
                    Brush b = GridUtils.GetBrush(options.SelectedBackColor);
                    g.FillPath(b, gp);
                }

                g.DrawPath(GridUtils.GetPen(options.BorderLineColor, 1), gp);
            }
            else
            {
                // The square branch repeats the same four fill cases with FillRectangle instead of
                // FillPath.
                if ((options.UseGradientBackground & selected == false))
                {
                    using (LinearGradientBrush brush =
                        new LinearGradientBrush(
                            clientRectangle,
                            options.BackColor,
                            options.GradientColorTwo,
                            LinearGradientMode.Vertical))
                    {
                        g.FillRectangle(brush, clientRectangle);
                    }
                }
                else if ((options.UseGradientBackground & selected))
                {
                    using (LinearGradientBrush brush =
                        new LinearGradientBrush(
                            clientRectangle,
                            options.SelectedBackColor,
                            options.GradientColorTwo,
                            LinearGradientMode.Vertical))
                    {
                        g.FillRectangle(brush, clientRectangle);
                    }
                }
                else if (selected == false)
                {
                    g.FillRectangle(GridUtils.GetBrush(options.BackColor), clientRectangle);
                }
                else
                {
                    g.FillRectangle(GridUtils.GetBrush(options.SelectedBackColor), clientRectangle);
                }
                // Outlined with the shared cached pen at width 1.
                g.DrawRectangle(GridUtils.GetPen(options.BorderLineColor, 1), clientRectangle);
            }
        }

        /// <summary>
        /// Turns the grid's current selection into page/cell ids on the given page so that pasted
        /// items go to the selected cells first.
        /// </summary>
        public static IEnumerable<PageCellId> GetAvailableCellsBasedOnSelection(GridBase grid, int page, int maxCells, IEnumerable<PageCellId> usedCells, int count)
            => GetAvailableCells(
                grid, 
                page, 
                maxCells, 
                usedCells, 
                count,
                grid.Grid.Selection
                    .GetCellsPositions().Cast<Position>()
                    .Select(p => new PageCellId(page, grid.GetCellNumber(p))).ToList());

        /// <summary>
        /// Returns count page/cell ids that are not in usedCells or already chosen. Item i gets
        /// pasteToCells[i] when it is free; otherwise the search looks for a free number on the
        /// current page from the last chosen cell, wraps to 0, and moves on to later pages when
        /// nothing up to maxCells is free.
        /// </summary>
        public static IEnumerable<PageCellId> GetAvailableCells(GridBase grid, int page, int maxCells, IEnumerable<PageCellId> usedCells, int count, List<PageCellId> pasteToCells)
        {
            List<PageCellId> result = new List<PageCellId>(count);
            // Concat is lazy, so every later Contains and Where also sees the cells added to
            // result during the loop; duplicates within the batch are avoided this way.
            IEnumerable<PageCellId> allUsedCells = usedCells.Concat(result);
            PageCellId cell = new PageCellId(page, 0);
            for (int i = 0; i < count; i++)
            {
                // Targets are paired by index: the i-th item tries the i-th pasted-to cell, and a
                // taken or missing target falls through to the search.
                if (i < pasteToCells.Count && !allUsedCells.Contains(pasteToCells[i]))
                {
                    cell = pasteToCells[i];
                    result.Add(cell);
                    continue;
                }
                // Runs until a slot is found; each pass either returns a cell or advances to the
                // next page.
                for (; ; )
                {
                    // Re-queried on every pass because result and page change inside the loop.
                    var pagedUsedCells = allUsedCells.Where(c => c.Page == page).Select(c => c.Cell).OrderBy(c => c);// used cells for the page in order ascending
                    int cellNumber = pagedUsedCells.GetFirstAvailableValue(cell.Cell);
                    // The search starts at the previous cell's number; a result above maxCells
                    // triggers a second search from 0 on the same page.
                    if (cellNumber > maxCells) // reach maxCell from cell.Cell position to the end, now start from the begin
                        cellNumber = pagedUsedCells.GetFirstAvailableValue(0);
                    // The page is full up to maxCells, so the search restarts at cell 0 of the
                    // next page.
                    if (cellNumber > maxCells) // not found for that bank, look for the next one
                    {
                        page++;
                        cell = new PageCellId(page, 0);
                    }
                    else // found
                    {
                        cell = new PageCellId(page, cellNumber);
                        result.Add(cell);
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Row-major numbering: with DataCols = 8, row 2 column 3 is 2 * 8 + 3 = 19.
        /// </summary>
        public static int GetCellNumber(this GridBase grid, Position pos) => pos.Row * grid.DataCols + pos.Column;

    }

}
