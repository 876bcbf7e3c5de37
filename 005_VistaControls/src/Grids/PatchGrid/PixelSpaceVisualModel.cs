/*
 * Paints pixel-space cells: after the base class draws image and text, the lower half of the cell
 * gets a wireframe of pixel spaces from the optional DrawingData, with the cell's own space
 * highlighted. The highlight color and the set of spaces drawn depend on the cell's mixer bus.
 * Preview is drawn in yellow and program in red, both over the program spaces only, and any other
 * bus in dark grey over all spaces. The cell must be a PixelSpaceCell; any exception ends drawing
 * for that cell without reaching the paint loop.
 */
using System;
using System.Linq;
using SourceGrid2.VisualModels;
using System.Windows.Forms;
using System.Drawing;
using FenvoRix;
using SourceGrid2;
using SourceGrid2.Cells;
using Vista.Drawing;
 
using Vista.Extensions;
using Vista.Net;
using FenvoRix;
using Vista.SystemManager;

namespace Vista.Controls.Grids.PatchGrid
{
    public class PixelSpaceVisualModel : InfoVisualModel
    {
        /// <summary>
        /// For overriding the visual model with special values.
        /// Used for a fake quad split, for example.
        /// </summary>
        public DrawingData DrawingData
        {
            get
            {
                return data;
            }

            set
            {
                data = value;
            }
        }

        WireFramer wf = new WireFramer();

        /// <summary>
        /// Without it only the base image and text are drawn.
        /// </summary>
        private DrawingData data = null;

        public PixelSpaceVisualModel(VisualOptions vo)
            : base(vo)
        {
            // Cells are drawn square-cornered.
            this.vo.UseRoundedCorners = false;
        }

        protected override void DrawCell_ImageAndText(ICellVirtual p_Cell, Position p_CellPosition, PaintEventArgs e, Rectangle p_ClientRectangle)
        {
            try
            {
                base.DrawCell_ImageAndText(p_Cell, p_CellPosition, e, p_ClientRectangle);

                PixelSpaceCell pc = (PixelSpaceCell)p_Cell;
                PixelSpaceInfo psInfo = (PixelSpaceInfo)p_Cell.GetValue(p_CellPosition);

                // A cell without a pixel-space value keeps just the base drawing.
                if (psInfo == null)
                    return;

                // All three calls target the lower half of the cell; for example, a 60-high cell
                // at Y=0 is drawn from Y=30, 30 high.
                if (data != null)
                {

                    // Highlight just the one pixel space on both sides:
                    switch (psInfo.Bus)
                    {
                        case MixerBus.Preview:
                            {
                                // The preview cell's ID is looked up among the values of
                                // PreviewPixelSpaceIDs, and the key paired with it is the ID
                                // highlighted among the program pixel spaces.
                                wf.DrawPixelSpaces(
                                    e.Graphics,
                                    vo.PreviewYellow,
                                    vo.SelectedBorderLineColor,
                                    Color.Empty,
                                    data.PixelSpaces.Values.Where(x => x.IsProgram).ToList(),
                                    (int)data.PreviewPixelSpaceIDs.GetKey(data.PreviewPixelSpaceIDs.IndexOfValue(psInfo.ID)),
                                    p_ClientRectangle.X,
                                    p_ClientRectangle.Y + (p_ClientRectangle.Height / 2),
                                    p_ClientRectangle.Width,
                                    p_ClientRectangle.Height / 2,
                                    vo.PreviewYellow);
                                break;
                            }

                        case MixerBus.Program:
                            {
                                // Program cells highlight their own ID directly.
                                wf.DrawPixelSpaces(
                                    e.Graphics,
                                    vo.ProgramRed,
                                    vo.SelectedBorderLineColor,
                                    Color.Empty,
                                    data.PixelSpaces.Values.Where(x => x.IsProgram).ToList(),
                                    psInfo.ID,
                                    p_ClientRectangle.X,
                                    p_ClientRectangle.Y + (p_ClientRectangle.Height / 2),
                                    p_ClientRectangle.Width,
                                    p_ClientRectangle.Height / 2,
                                    vo.ProgramRed);
                                break;
                            }

                        default:
                            {
                                // Any other bus draws every pixel space, not only program ones,
                                // and passes no trailing highlight color.
                                wf.DrawPixelSpaces(
                                   e.Graphics,
                                   Color.DarkGray,
                                   vo.SelectedBorderLineColor,
                                   Color.Empty,
                                   data.PixelSpaces.Values,
                                   psInfo.ID,
                                   p_ClientRectangle.X,
                                   p_ClientRectangle.Y + (p_ClientRectangle.Height / 2),
                                   p_ClientRectangle.Width,
                                   p_ClientRectangle.Height / 2);
                                break;
                            }
                    }
                }
             
            }
            catch (Exception ex)
            {
                // keep exceptions from cascading to the drawing loop
            }
        }
    }
}
