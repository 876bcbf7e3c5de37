/*
 * Grid cell built from a function key that exposes three rectangles in absolute coordinates inside
 * its bounds: a banner strip, a small ID box and an execute button. Each is recomputed from the
 * cell's current location and size every time it is read.
 */
using SourceGrid2;
using SourceGrid2.Cells.Real;
using SourceGrid2.VisualModels;
using System.Drawing;
using Vista.SystemManager;

namespace Vista.Controls.Grids.FunctionKeyGrid
{
    /// <summary>
    /// Cell holding a function key.
    /// Provides the areas of its banner, ID and execute button.
    /// </summary>
    public class FunctionKeyCell : Cell
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="functionKey"></param>
        public FunctionKeyCell(FunctionKey functionKey) : base(functionKey)
        {
        }

        public Rectangle Banner
        {
            get
            {
                // Example for a cell at (100,50) sized 80x60: a 76x15 strip at (102,65), 15 pixels
                // below the top with 2-pixel side margins.
                Rectangle r = new Rectangle(LocationAbsolute, Size);
                r.Height = 15;
                r.Width = Size.Width - 4;
                r.Y = LocationAbsolute.Y + 15;
                r.X += 2;
                return r;
            }
        }

        public Rectangle IDRectangle
        {
            get
            {
                Rectangle r = new Rectangle(LocationAbsolute, Size);
                r.Inflate(-2, -2);
                r.Height = 10;
                r.Y += 1;
                r.Width = 15;
                r.X += 2;
                return r;
            }
        }

        public Rectangle ExecuteButton
        {
            get
            {
                Rectangle r = new Rectangle(LocationAbsolute, Size);
                // Same cell: height 60/3-8=12 and width 72, placed at (104,94) so its bottom sits
                // 4 pixels above the cell's bottom edge.
                r.Height = Size.Height / 3 - 4*2;
                r.Width = Size.Width - 4 * 2;
                r.Y = LocationAbsolute.Y + Size.Height - r.Height - 4;
                r.X += 4;
                
                return r;
            }
        }

    }
}
