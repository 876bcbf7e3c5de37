/*
 * Keeps an output row's info object in step with the matching DrawingOutput and repaints the cell
 * when something changed.
 */
using Vista.Controls.Grids.PatchGrid;
using SourceGrid2.Cells.Virtual;
using System.Windows.Forms;
using Common = FenvoRix;

namespace Vista.Controls.Grids.SystemLayout
{
    public class OutputCell : InfoCell
    {
        public OutputCell(SpyderOutputInfo info, InfoVisualModel outputVisualModel)
            : base(info, outputVisualModel)
        {
            VisualModel = outputVisualModel;
        }

        public void UpdateFromDrawingData(Vista.SystemManager.DrawingData data)
        {
            // The flag starts true and is cleared on any change to mode, name or viewport, or when
            // the output rectangle touches any pixel space; a cleared flag triggers Invalidate. A
            // value that is not a SpyderOutputInfo, an ID past the end of data.Outputs, or a null
            // output leaves the cell untouched.
            bool needsRefresh = true;

            SpyderOutputInfo info = (Value as SpyderOutputInfo);
            if (info != null)
            {
                if (info.ID < data.Outputs.Count)
                {
                    Vista.SystemManager.DrawingOutput drawOut = data.Outputs[info.ID];

                    if (drawOut == null)
                        return;

                    if (drawOut.OutputMode != info.OutputMode)
                    {
                        info.OutputMode = drawOut.OutputMode;
                        needsRefresh = false;
                    }

                    if (drawOut.Name != info.InfoString)
                    {
                        info.InfoString = drawOut.Name;
                        needsRefresh = false;
                    }

                    System.Drawing.Rectangle outputRect = drawOut.Rectangle;
                    if (outputRect != info.OutputViewPort)
                    {
                        info.OutputViewPort = outputRect;
                        needsRefresh = false;
                    }

                    // The touch test clears the flag for an output that overlaps any pixel space,
                    // even when none of its fields changed.
                    foreach (Common.PixelSpace item in data.PixelSpaces.Values)
                    {
                        if (Drawing.RectUtils.RectanglesTouch(item.Rect, outputRect))
                        {
                            needsRefresh = false;
                            break;
                        }
                    }
                }
            }
            if (!needsRefresh)
                Invalidate();
        }
    }
}
