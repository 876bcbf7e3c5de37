/*
 * Layer rows pair a LayerCell, which holds per-layer state, with a LayerVisualModel, which paints
 * that state from a shared DrawingData. While painting, the visual model looks up the layer's
 * program-bus key frame. When that frame is visible, it calls UpdateFromDrawingData so the cell
 * copies thumbnail, labels, flags and tally before the layer outline is drawn in the lower half of
 * the cell. A frozen layer also gets a stop indicator. DrawingData must be assigned to the visual
 * model before anything beyond the base image and text is drawn.
 */
using Vista.Drawing;
using FenvoRix;
using Vista.Controls.Grids.PatchGrid;
using SourceGrid2;
using SourceGrid2.Cells;
using SourceGrid2.Cells.Virtual;
using SourceGrid2.VisualModels;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Text;
using SourceLibrary.Drawing.Text;
using SourceLibrary.Drawing;
using Vista.Drawing;
using Vista.Net;
using FenvoRix;
using Vista.SystemManager;
using Rectangle = System.Drawing.Rectangle;

namespace Vista.Controls.Grids.SystemLayout
{
    public class LayerCell : InfoCell
    {
        /// <summary>
        /// The last string passed to SetSource; it is null until a key frame has been applied.
        /// </summary>
        public string Source
        {
            get { return source; }
        }

        public bool IsFrozen { get; set; } = false;
        public bool IsHdcpEnabled { get; set; } = false;
        public bool IsLocked { get; set; } = false;
        public bool IsAlwaysRelative { get; set; } = false;
        public bool HasFrameBuffer { get; set; } = false;

        public LayerCell(LayerSelectionInfo info, LayerVisualModel layerVisualModel)
            : base(info, layerVisualModel)
        {
            // first column should be the layer id.
            ColumnSpan = 2;
            VisualModel = layerVisualModel;
        }

        /// <summary>
        /// Invalidates only when the string differs, so repeated updates with the same source cause
        /// no repaint.
        /// </summary>
        public void SetSource(string source)
        {
            if (source != this.source)
            {
                this.source = source;
                Invalidate();
            }
        }

        /// <summary>
        /// Using the available infomation sets the cell state.  This should be done 
        /// before the call to Invalidate();
        /// </summary>
        public void UpdateFromDrawingData(DrawingData data)
        {
            // Value is cast directly, so the cell must hold a LayerSelectionInfo.
            LayerSelectionInfo lsi = (LayerSelectionInfo)Value;
            //find the keyframe that best represents this layer's state.
            foreach (DrawingKeyFrame dkf in data.DrawingKeyFrames.Values)
            {
                if (lsi.ID == dkf.LayerID)
                {
                    // Key frame fields are copied only when the matching frame differs from the
                    // last one applied, so an unchanged frame costs no copying and no repaint.
                    if (lastDKF == null || !lastDKF.Equals(dkf))
                    {
                        lastDKF = dkf;

                        lsi.Thumbnail = dkf.Thumbnail;
                        lsi.Name = dkf.WindowLabel;
                        lsi.InfoString = dkf.Source;
                        IsFrozen = dkf.IsFrozen;
                        IsLocked = dkf.IsLocked;
                        IsAlwaysRelative = dkf.AlwaysRelative;
                        HasFrameBuffer = dkf.HasFrameBuffer;
                        IsHdcpEnabled = dkf.HdcpAuthenticated;
                        bool preview = false;
                        bool program = false;
                        // Tally follows the frame's pixel space. A visible frame on a program
                        // pixel space gives program, and one on any other pixel space gives
                        // preview. A hidden frame, or a pixel space that is not found, gives
                        // neither.
                        if (dkf.Visible == true)
                        {
                            DrawingPixelSpace pixelSpace;

                            if ((pixelSpace = data.GetPixelSpace(dkf.PixelSpaceID)) != null)
                            {
                                if (pixelSpace.IsProgram)
                                    program = true;
                                else
                                    preview = true;
                            }
                        }
                        SetTally(preview, program);
                        SetSource(dkf.Source);
                        Invalidate();
                    }
                    // The configured layer can change while this layer's key frame stays the same.
                    SetConfigMode(dkf.LayerID == data.ConfigLayer);
                    //we found our layer so bail out
                    break;
                }
            }
        }

        private string source;
        /// <summary>
        /// The last key frame applied, compared with Equals to skip redundant updates.
        /// </summary>
        private DrawingKeyFrame lastDKF;
    }

    public class LayerVisualModel : InfoVisualModel
    {
        //get/set
        public DrawingData DrawingData
        {
            get { return data; }
            set { data = value; }
        }

        public LayerVisualModel(VisualOptions vo)
            : base(vo)
        {
            // Layer cells are drawn with square corners.
            this.vo.UseRoundedCorners = false;
        }

        protected override void DrawCell_ImageAndText(ICellVirtual p_Cell, Position p_CellPosition, PaintEventArgs e, Rectangle p_ClientRectangle)
        {
            try
            {
                base.DrawCell_ImageAndText(p_Cell, p_CellPosition, e, p_ClientRectangle);

                // Without DrawingData only the base image and text appear, and the frozen
                // indicator is skipped too.
                if (data == null)
                    return;

                LayerCell cell = p_Cell as LayerCell;
                if (cell == null)
                    return;

                LayerSelectionInfo info = cell.Value as LayerSelectionInfo;
                if (info == null)
                    return;

                // Only the program bus key frame is consulted; when it is visible the cell state
                // is refreshed from the data before the outline is drawn.
                DrawingKeyFrame dkf = data.GetDrawingKeyFrame(MixerBus.Program, info.LayerID );
                if (dkf != null && dkf.Visible == true)
                {
                    cell.UpdateFromDrawingData(data);
                    // The outline goes in the lower half: a client rectangle at Y 20 with height
                    // 100 gives a rectangle at Y 70 with height 50, full width.
                    System.Drawing.Rectangle r2 = new System.Drawing.Rectangle(p_ClientRectangle.X,
                        p_ClientRectangle.Y + p_ClientRectangle.Height / 2, p_ClientRectangle.Width,
                        p_ClientRectangle.Height / 2);

                    wf.DrawLayerOnPixelSpace(e.Graphics, vo.SubTextColor, dkf.PixelSpaceID, info.ID, data, r2);
                }

                // IsFrozen reflects the last applied key frame, so the indicator can still show
                // when the program frame is hidden.
                if (cell.IsFrozen)
                {
                    Rectangle r = p_ClientRectangle;
                    // Inset by 2 pixels on each side so the indicator sits inside the cell edge.
                    r.Inflate(-2, -2);
                    GridPaint.DrawImageAndText(e.Graphics, r, Indicators.MEDIA_STOP,
                        SourceLibrary.Drawing.ContentAlignment.BottomLeft, false, string.Empty, null, false, Border,
                        vo.ForeColor, InfoVisualModel.infoFont);
                }
            }
            catch
            {
            }
        }

        Vista.SystemManager.DrawingData data = null;
        WireFramer wf = new WireFramer();
    }
}
