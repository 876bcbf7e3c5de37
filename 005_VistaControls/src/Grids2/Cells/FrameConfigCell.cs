/*
 * InfoCell subclass with no added behavior; its only constructor passes view and info unchanged to
 * the base.
 */
using DevAge.Drawing;

namespace Vista.Controls.Grids2.Cells
{
    internal class FrameConfigCell : InfoCell
    {
        public FrameConfigCell(VistaViewBase view, InfoBase info) : base(view, info) { }
    }
}
