/*
 * Draws the grid cells that hold script elements, finding the ElementBase behind each InfoCell
 * through the ScriptGrid. Disabled or invalid elements get a solid background. Other cells show a
 * bar colored by element type, the element name written vertically, a large title, thumbnails and
 * a column of cue markers. getThumbnail maps content to a source's thumbnail file through the
 * grid's source list. ThumbnailManager then loads that file, with the PHOTO indicator as the
 * fallback image. GetBigName is virtual, so derived views can change the title text.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Drawing;
using System.Windows.Forms;
using SourceGrid3;

using Vista.Extensions;

using FenvoRix;
using Vista.SystemManager;

namespace Vista.Controls.Grids2.Cells
{
    public class ElementBaseView : InfoView 
    {
        #region Fields 

        /// <summary>
        /// Holds the color of the left bar for each element type. Only six types are added. For any
        /// other type the lookup in DrawCellImageAndText throws, and its catch traces the message
        /// and ends that cell's drawing.
        /// </summary>
        Dictionary<ElementType,Color> elementColors = new Dictionary<ElementType,Color>();
        /// <summary>
        /// Resolves cells and infos to elements and supplies the source list. When it is null, the
        /// image-and-text drawing and the source-thumbnail lookup are skipped.
        /// </summary>
        ScriptGrid grid = null;
        protected ElementBase lastElement = null;

        #endregion

        public ElementBaseView(ScriptGrid grid):base()
        {
            this.grid = grid;

            elementColors.Add(ElementType.Off,Color.Black);
            elementColors.Add(ElementType.Take,Color.Magenta);
            elementColors.Add(ElementType.Close,Color.Silver);
            elementColors.Add(ElementType.Pip,Color.Red);
            elementColors.Add(ElementType.Mixer,Color.YellowGreen);
            elementColors.Add(ElementType.MixEffect,Color.DodgerBlue);
        }

        #region overrides

        /// <summary>
        /// A disabled state wins over an invalid one. Either state fills the whole client rectangle
        /// and returns without the base background. Cells without a ScriptElementBaseInfo, or whose
        /// element is not found, get the normal background.
        /// </summary>
        public override void DrawCellBackground(CellContext cellContext, PaintEventArgs e, Rectangle p_ClientRectangle)
        {
            InfoCell ic = cellContext.Cell as InfoCell;
            if (ic != null && ic.Info is ScriptElementBaseInfo)
            {
                ElementBase element = grid.GetElement(ic);
                if (element != null)
                {
                    if (element.Disabled)
                    {
                        e.Graphics.FillRectangle(Brushes.DarkGray, p_ClientRectangle);
                        return;
                    }
                    else if(!element.Valid)
                    {
                        e.Graphics.FillRectangle(Brushes.Salmon, p_ClientRectangle);
                        return;
                    }
                }
            }
            base.DrawCellBackground(cellContext, e, p_ClientRectangle);
        }

        /// <summary>
        /// Lays out the element inside the cell rectangle, inset by two pixels. Repeated items are
        /// placed one full column width or row height apart, so items after the first fall where
        /// the neighboring columns or rows are.
        /// </summary>
        public override void DrawCellImageAndText(CellContext cellContext, PaintEventArgs e, Rectangle p_ClientRectangle)
        {
            try
            {
                InfoCell ic = cellContext.Cell as InfoCell;
                if (ic != null)
                {
                    Rectangle r = p_ClientRectangle;
                    r.Inflate(-2, -2);
                    // The row height and column width are the step sizes for the repeated
                    // thumbnails and cue markers below.
                    int height = ic.Grid.Rows.GetHeight(ic.Row);
                    int width  = ic.Grid.Columns.GetWidth(ic.Column);

                    ScriptElementBaseInfo param = ic.Value as ScriptElementBaseInfo;
                    if (param != null)
                    {
                        if (grid != null)
                        {
                            ElementBase element = grid.GetElement(param);
                            if(element!= null)
                            {
                                // fill the colored bar on the left hand side
                                Rectangle rr = r; rr.Y += 2; rr.X += 1; rr.Width = 12; rr.Height -= 6;
                                // The bar is 12 pixels wide, starts one pixel in and two down, and
                                // is six pixels shorter than the inset rectangle.
                                e.Graphics.FillRectangle(GridUtils.GetBrush(elementColors[element.Type]), rr);
                                
                                // This strip starts at X+7 and so overlaps the bar, which spans
                                // X+1 to X+13. The vertical name is therefore drawn over the
                                // colored bar.
                                rr = r; rr.Y += 2; rr.X += 7;
                                rr.Height = r.Height;
                                rr.Width = 12;
                                e.Graphics.DrawString(element.Name, SmallFont, GridUtils.GetBrush(Color.Black), rr, new StringFormat(StringFormatFlags.DirectionVertical));

                                ///////// top name //////////
                                rr = r;
                                // The title starts 18 pixels in, to the right of the bar and the
                                // name, and is one 16-pixel line high.
                                rr.X += 18;
                                rr.Width = r.Right - rr.X;
                                rr.Height = 16;
                                e.Graphics.DrawString(GetBigName(element), LargeFont, GridUtils.GetBrush(vo.ForeColor), rr);

                                rr = r; rr.X += 18; rr.Y += 16;
                                // The thumbnail is a square below the title. For example, a row
                                // height of 120 and a column width of 200 give min(104, 168) =
                                // 104, a 104x104 square.
                                rr.Height = Math.Min(height - 16, width - 32);
                                rr.Width = rr.Height;
                                // Off elements get only the bar, name and title, with no
                                // thumbnails and no cue markers.
                                if (element is ElementOff) { return; }
                                else if (element is ElementInputArray)
                                {
                                    // Draws one thumbnail per layer, moving one column width to
                                    // the right each time. Each content name is written beside the
                                    // top of its image.
                                    for (int i = 0; i < element.NumLayers; i++)
                                    {
                                        FenvoRix.ContentData cd = element.Contents[i];
                                        // The PHOTO indicator is used when no thumbnail file is
                                        // found or the load returns no image.
                                        Image img = Indicators.PHOTO;
                                        string imageFile = getThumbnail(cd);
                                        if (!string.IsNullOrEmpty(imageFile))
                                        {
                                            ThumbnailImage thImage = ThumbnailManager.GetThumbnail(imageFile, true);
                                            if (thImage != null && thImage.Image != null) img = thImage.Image;
                                        }
                                        e.Graphics.DrawImage(img, rr);
                                        e.Graphics.DrawString(cd.Name, SmallFont, GridUtils.GetBrush(vo.SubTextColor), rr.Right + 1, rr.Y);
                                        rr.X += width;
                                    }
                                    // Input arrays return here, so they never get the cue-marker
                                    // column.
                                    return;
                                }
                                else if(element is ElementMixer || element is ElementMixEffect)
                                {
                                    // Runs NumCues-1 times and reads content keys 0, 2, 3 and so
                                    // on, so key 1 is never read. Example: NumCues 4 gives i = 0,
                                    // 1, 2 and keys 0, 2, 3. Each pass moves down one row height
                                    // even when its key is missing, so later images stay on their
                                    // own rows.
                                    for (int i = 0; i < element.NumCues-1; i++)
                                    {
                                        int kfIndex = i == 0 ? 0 : i + 1;
                                        if (element.Contents.ContainsKey(kfIndex))
                                        {
                                            FenvoRix.ContentData cd = element.Contents[kfIndex];
                                            Image img = Indicators.PHOTO;
                                            string imageFile = getThumbnail(cd);
                                            if (!string.IsNullOrEmpty(imageFile))
                                            {
                                                ThumbnailImage thImage = ThumbnailManager.GetThumbnail(imageFile, true);
                                                if (thImage != null && thImage.Image != null) img = thImage.Image;
                                            }
                                            e.Graphics.DrawImage(img, rr);
                                            e.Graphics.DrawString(cd.Name, SmallFont, GridUtils.GetBrush(vo.SubTextColor), rr.Right + 1, rr.Y);
                                        }
                                        rr.Y += height;
                                    }
                                }
                                else
                                {
                                    // Any other element type draws a single thumbnail from its
                                    // ThumbNail file.
                                    if (!string.IsNullOrEmpty(element.ThumbNail))
                                    {
                                        ThumbnailImage thImage = ThumbnailManager.GetThumbnail(element.ThumbNail, true);
                                        if (thImage != null)
                                        {
                                            Image img = thImage.Image;
                                            e.Graphics.DrawImage(img, rr);
                                        }
                                    }
                                }

                                /////// draw the cues //////////
                                rr = r;
                                rr.Y += 2;
                                // The markers sit 10 pixels in from the right edge and are 12
                                // pixels wide, so they reach two pixels past the inset rectangle.
                                rr.X = r.Right - 10;
                                rr.Width = 12;
                                rr.Height = 12;

                                // The first marker's Y is kept here, and cue i is drawn at yTop +
                                // i * row height, one row below the previous cue.
                                int yTop = rr.Y;

                                // A faint outline at alpha 80 marks cues that have no keyframe.
                                Pen pen = GridUtils.GetPen(Color.FromArgb(80, vo.SubTextColor), 1);
                                for (int i = 0; i < element.NumCues; i++)
                                {
                                    // KeyFrames is checked with 1-based cue numbers: loop index 0
                                    // looks up key 1.
                                    int cIndex = i + 1;
                                    rr.Y = yTop + (i * height);
                                    if (element.KeyFrames.ContainsKey(cIndex)) e.Graphics.DrawImage(Indicators.KEY, rr);
                                    else e.Graphics.DrawRectangle(pen, rr);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception during drawing is traced by its message only. The cell keeps
                // whatever was already drawn.
                this.trace(ex.Message);
            }
        }

        #endregion

        #region methods

        /// <summary>
        /// Returns an empty string for null content. An audio file returns its own name as the
        /// thumbnail file. Other content returns the Thumbnail of the source with the same name in
        /// the grid's source list. The result is empty when the grid is null, the name is empty,
        /// the source is missing or its thumbnail is null. Callers treat an empty result as "use
        /// the fallback image".
        /// </summary>
        protected string getThumbnail(FenvoRix.ContentData content)
        {
            if (content == null) return string.Empty;

            if (content.Type == FenvoRix.ContentType.AudioFile) return content.Name;

            if (grid != null && content.Name.IsNotNullOrEmpty() )
            {
                FenvoRix.SourceSortedList srcs = grid.SourceList;
                if (srcs != null && srcs.ContainsKey(content.Name))
                {
                    Source src = srcs[content.Name];
                    if(src?.Thumbnail != null) return src.Thumbnail;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// A source element shows its source name, and a still shows its file name without the
        /// directory. A mixer shows its two layers numbered from 1; for example, StartLayer 2 gives
        /// "Mixer 3 &amp; 4". Anything else shows the element name. The type checks run in that
        /// order and the first match wins.
        /// </summary>
        public virtual string GetBigName(ElementBase element)
        {
            if (element == null) return string.Empty;

            string str = element.Name;
            if (element is ElementSource) { str = (element as ElementSource).Source; }
            else if (element is ElementStill) { str = System.IO.Path.GetFileName((element as ElementStill).FileName); }
            else if (element is ElementMixer) { str = string.Format("Mixer {0} & {1}", element.StartLayer + 1, element.StartLayer + 2); }

            return str;
        }
        #endregion
    }
}
