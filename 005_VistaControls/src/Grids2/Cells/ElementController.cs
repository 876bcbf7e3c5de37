/*
 * A cell controller built on VistaControllerBase that can tell whether the mouse is on a cell's
 * sizing edge. overArea returns Bottom when the pointer is within SizingHandleSlop pixels of the
 * cell's bottom edge in absolute grid coordinates, and None otherwise.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using SourceGrid3;
using SourceGrid3.Cells;
using SourceGrid3.Cells.Controllers;
using SourceGrid3.Cells.Views;
using Janus.Windows.GridEX;
using FenvoRix;

using Vista.Controls.Generic;
using FenvoRix;

namespace Vista.Controls.Grids2.Cells
{
    public class ElementController : VistaControllerBase
    {
        enum OverArea
        { None,Bottom,Right }

        public int SizingHandleSlop = 3; // how many pixels within the defined handle

        public ElementController(GridBase grid) : base(grid) { }


        OverArea overArea(CellContext sender, Point mouse)
        {
            SourceGrid3.Cells.Real.Cell c = sender.Cell as SourceGrid3.Cells.Real.Cell;
            Rectangle r = new Rectangle(c.LocationAbsolute, c.Size);
            // The comparison is strict, so with a slop of 3 only distances 0 to 2 count as being
            // on the handle.
            if (Math.Abs(r.Bottom - mouse.Y) < SizingHandleSlop) return OverArea.Bottom;
            
            return OverArea.None;
        }

    }
}
