/*
 * Paints output cells whose value is an output info, checked against an optional DrawingData. When
 * no DrawingData is set, or the output's configuration is valid, the base class draws background
 * and text and the lower half of the cell gets a wireframe preview. Otherwise the cell is filled
 * grey and shows the validation message instead. Indicator icons for the configured output and the
 * OpMon overlay line up from the bottom-left corner. Both drawing steps swallow exceptions, so a
 * bad value leaves only that cell partly drawn.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using Kleinware.LikeType;
using SourceGrid2;
using SourceGrid2.Cells;
using SourceGrid2.VisualModels;
using FenvoRix;
using Vista.Drawing;
using Vista.Net;

using Vista.Extensions;

using SourceLibrary.Drawing;
using ContentAlignment = SourceLibrary.Drawing.ContentAlignment;

using SourceGrid2.Cells.Virtual;
using SourceGrid2.VisualModels.Custom;

using FenvoRix;
using Vista.Drawing;
using Vista.SystemManager;

namespace Vista.Controls.Grids.PatchGrid
{
    public class OutputVisualModel : InfoVisualModel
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

        /// <summary>
        /// Shared by every paint of this model and draws the output preview.
        /// </summary>
        protected WireFramer wf = new WireFramer();

        /// <summary>
        /// Null skips validation and the indicator icons, but the wireframe call still receives it.
        /// </summary>
        protected DrawingData data = null;

        public OutputVisualModel(VisualOptions vo)
            : base(vo)
        {
            // Outputs are drawn as plain square cells.
            this.vo.UseRoundedCorners = false;
        }

        /// <summary>
        /// Greys out the cell if the output's configuration is not valid.
        /// </summary>
        /// <param name="p_Cell"></param>
        /// <param name="p_CellPosition"></param>
        /// <param name="e"></param>
        /// <param name="p_ClientRectangle"></param>
        protected override void DrawCell_Background(ICellVirtual p_Cell, Position p_CellPosition, PaintEventArgs e, Rectangle p_ClientRectangle)
        {
            try
            {
                SpyderOutputInfo toi = p_Cell.GetValue(p_CellPosition) as SpyderOutputInfo;
                int outputId = toi.ID;
                string errormsg;

                // A null DrawingData counts as valid, so the normal background is used.
                if (data == null || data.OutputConfigurationIsValid(outputId, out errormsg))
                {
                    base.DrawCell_Background(p_Cell, p_CellPosition, e, p_ClientRectangle);
                }
                else
                {
                    Rectangle r = p_ClientRectangle;
                    // A vertical gradient from dark grey at the top to grey at the bottom, then a
                    // black outline, marks the output as not usable.
                    using (LinearGradientBrush lgb = new LinearGradientBrush(r.Location, new Point(r.Left, r.Bottom), Color.DarkGray, Color.Gray))
                    {
                        e.Graphics.FillRectangle(lgb, p_ClientRectangle);
                        e.Graphics.DrawRectangle(Pens.Black, p_ClientRectangle);
                    }
                }
            }
            catch
            {
                // keep exceptions from cascading to the drawing loop
            }
        }

        protected override void DrawCell_ImageAndText(ICellVirtual p_Cell, Position p_CellPosition, PaintEventArgs e, Rectangle p_ClientRectangle)
        {
            SpyderOutputInfo toi = p_Cell.GetValue(p_CellPosition) as SpyderOutputInfo;
            // This is the lower half of the cell, where the wireframe preview goes; for example, a
            // 40-pixel-high cell at Y=100 gives a preview at Y=120 that is 20 high.
            Rectangle previewRect = new Rectangle(p_ClientRectangle.X,
                                                  p_ClientRectangle.Y + (p_ClientRectangle.Height / 2),
                                                  p_ClientRectangle.Width,
                                                  p_ClientRectangle.Height / 2);


            try
            {
                int outputId = toi.ID;
                string errormsg;
                if (data == null || data.OutputConfigurationIsValid(outputId, out errormsg))
                {
                    base.DrawCell_ImageAndText(p_Cell, p_CellPosition, e, p_ClientRectangle);

                    // Stays program red unless the scaled-source check below finds the source
                    // outside the program area.
                    Color rectColor = vo.ProgramRed;

                    // See if we need to highlight the cell.  
                    // If the patch has changed, we need to highlight the rectangle
                    if (toi.OutputMode == OutputMode.Scaled)
                    {
                        DrawingOutput drawingOutputToFix = data.Outputs[toi.ID];
                        System.Drawing.Rectangle progRect = System.Drawing.Rectangle.Empty;

                        // Takes the bounds of all program pixel spaces, seeded with
                        // Rectangle.Empty, so the result also stretches to the origin: one program
                        // space at (1920,0,1920,1080) gives (0,0,3840,1080).
                        progRect = data.PixelSpaces.Values
                                                       .Where(x => x.IsProgram)
                                                       .Aggregate(progRect, (rect, pixelSpace) => System.Drawing.Rectangle.Union(rect, pixelSpace.Rect));

                        // Rectangle.Contains excludes the right and bottom edges and an empty
                        // union contains nothing, so with no program pixel spaces every scaled
                        // output turns preview yellow.
                        if (!progRect.Contains(drawingOutputToFix.ScaledSource.Location))
                        {
                            rectColor = vo.PreviewYellow;
                        }
                    }

                    wf.DrawOutput(
                        e.Graphics,
                        rectColor,
                        vo.SelectedBorderLineColor,
                        data,
                        toi.ID,
                        previewRect.X,
                        previewRect.Y,
                        previewRect.Width,
                        previewRect.Height);

                    // Draw the indicators on the preview portion of the cell.
                    if (data == null)
                        return;

                    // Draw indicators.  We will draw the wrench for custom configured outputs.
                    Rectangle indicatorRect = p_ClientRectangle;
                    indicatorRect.Inflate(-2, -2);

                    // The wrench marks the output currently being configured; each icon drawn
                    // moves the next one 20 pixels to the right.
                    bool wasConfigured = (data.ConfigOutput == toi.ID);
                    if (wasConfigured)
                    {
                        GridPaint.DrawImageAndText(e.Graphics, indicatorRect, Indicators.WRENCH, ContentAlignment.BottomLeft, false, string.Empty, null, false, Border, vo.ForeColor, infoFont);
                        indicatorRect.X += 20;
                    }

                    // Check for opmon overlay.
                    DrawingOutput outConfig = data.GetOutputConfig(outputId);
                    if (outConfig != null)
                    {
                        // The OpMon overlay icon appears only on the configured output, when the
                        // overlay is enabled and that output's config is in OpMon mode.
                        if (data.OpMonOverlay && wasConfigured && outConfig.OutputMode == OutputMode.OpMon)
                        {
                            GridPaint.DrawImageAndText(e.Graphics, indicatorRect, Indicators.OPMON_OVERLAY, ContentAlignment.BottomLeft, false, string.Empty, null, false, Border, vo.ForeColor, infoFont);
                            indicatorRect.X += 20;
                        }
                    }
                }
                else
                {
                    StringFormat sf = new StringFormat();
                    sf.Alignment = StringAlignment.Center;
                    sf.LineAlignment = StringAlignment.Center;

                    Rectangle r = p_ClientRectangle;
                    r.Inflate(-2, -2);
                    // Here DrawingData is non-null, so errormsg holds the message from the failed
                    // check, drawn centered in white over the grey background.
                    GridPaint.DrawImageAndText(e.Graphics, p_ClientRectangle, null, ContentAlignment.MiddleCenter, false, errormsg, sf, true, Border, Color.White, infoFont);
                }
            }
            catch (Exception ex)
            {
                // keep exceptions from cascading to the drawing loop
            }
        }
    }
}
