/*
 * Paints one grid cell for an InfoBase item: a gray row number, a thumbnail, the item's name with
 * an info line beneath it, and small icons for the InfoCell's TallyProgram, TallyPreview and
 * ConfigMode flags. DrawCell_ImageAndText places each part at fixed pixel offsets from the cell's
 * client rectangle. DrawCell_Background fills a slightly inset area using the stored VisualOptions
 * and the grid's selection, and the border step draws nothing. Colors come from the VisualOptions
 * clone taken in the constructor; fonts come from two fixed Tahoma fields and the grid's own font.
 */
using System;

using SourceGrid2.VisualModels;
using System.Windows.Forms;
using System.Drawing;
using SourceLibrary.Drawing;
using System.Drawing.Drawing2D;

using SourceLibrary.VisualModels;
using SourceGrid2.Cells;
using SourceGrid2;

namespace Vista.Controls.Grids
{
	public class RegInfoVisualModel : SourceGrid2.VisualModels.Common
	{

		/// <summary>
		/// Holds the clone made in the constructor; the name and info text colors and the options
		/// given to background drawing all come from it.
		/// </summary>
		protected VisualOptions vo;
		protected Font infoFont = new Font("Tahoma", 8);
		protected Font nameFont = new Font("Tahoma", 8);


		/// <summary>
		/// Keeps vo.Clone() rather than the caller's instance; images align middle-left and text
		/// top-left.
		/// </summary>
		public RegInfoVisualModel(VisualOptions vo)
		{
			this.vo = (VisualOptions)vo.Clone();
			
			this.ImageAlignment = SourceLibrary.Drawing.ContentAlignment.MiddleLeft;
			this.TextAlignment = SourceLibrary.Drawing.ContentAlignment.TopLeft;
		}

		protected override void DrawCell_ImageAndText(SourceGrid2.Cells.ICellVirtual p_Cell, Position p_CellPosition, System.Windows.Forms.PaintEventArgs e, System.Drawing.Rectangle p_ClientRectangle)
		{
			try
			{


				// The row-number box starts 3 px right of and 12 px below the cell's corner. It is
				// drawn before the InfoCell check, so cells of other types still show a number;
				// Row+1 makes the first row read 1.
				Rectangle rNum = new Rectangle(
					p_ClientRectangle.X + 3,
					p_ClientRectangle.Y 
						+ 12,
					p_ClientRectangle.Width,
					p_ClientRectangle.Height);

				

				//draw the row # of the row
				GridPaint.DrawImageAndText(e.Graphics,
					rNum,
					null,
					this.ImageAlignment,
					this.ImageStretch,
					System.Convert.ToString(p_CellPosition.Row+1),
					this.StringFormat, 
					this.AlignTextToImage,
					this.Border,
					Color.DarkGray,
                    p_Cell.Grid.Font);



				InfoCell cell = p_Cell as InfoCell;
				if (cell == null)
					return;

				InfoBase item = p_Cell.GetValue(p_CellPosition) as InfoBase;

				if (item == null)
					return;
					
				// A 40 by 40 thumbnail box whose left edge sits 65 px in from the right edge,
				// leaving 25 px at the right for the tally icons; for a cell spanning X 0 to 200
				// it covers 135 to 175.
				Rectangle r = new Rectangle(
					p_ClientRectangle.Right - 40 - 25,
					p_ClientRectangle.Top,
					40,40);

				//get the thumbnail
				ThumbnailImage thumb = ThumbnailManager.GetThumbnail(item.Thumbnail);
				// Nothing is drawn here when no thumbnail or no image is found for item.Thumbnail;
				// the text argument is null, so only the image is painted.
				if (thumb != null) 
				{

                    Image img = thumb.Image;
                    if (img != null)
                    {

                        //draw the thumbnail
                        GridPaint.DrawImageAndText(e.Graphics,
                            r,
                            img,
                            this.ImageAlignment,
                            this.ImageStretch,
						    null,
						    this.StringFormat, 
						    this.AlignTextToImage,
						    this.Border,
						    this.ForeColor,
                            p_Cell.Grid.Font);
                    }
				}

				//draw regFile name

				Rectangle rName = p_ClientRectangle;
				// Rectangle is a struct, so rName is a copy and shifting it 20 px right and 6 px
				// down leaves p_ClientRectangle unchanged; the width shrinks by the same 20 px so
				// the right edge stays put.
				rName.Y += 6;
				rName.X += 20;
				rName.Width -= 20;
					
				GridPaint.DrawImageAndText(e.Graphics,
					rName,
					null,
					this.ImageAlignment,
					this.ImageStretch,
					item.Name,
					this.StringFormat, 
					this.AlignTextToImage,
					this.Border,
					vo.ForeColor,
                    nameFont);




				//draw reginfo STRING
				Rectangle rInfo = p_ClientRectangle;
				// The info line shares the name's left edge and starts 13 px below it, Top+19 in
				// all, but keeps the full client width.
				rInfo.X = rName.X;
				rInfo.Y = rName.Y 
					+ 13;
				
				string info = item.InfoString;

				GridPaint.DrawImageAndText(e.Graphics,
					rInfo,
					null,
					this.ImageAlignment,
					this.ImageStretch,
					info,
					this.StringFormat, 
					this.AlignTextToImage,
					this.Border,
					vo.SubTextColor,
                    infoFont);

                if (cell.TallyProgram)
                { //if the file has the "Tally" flag then indicate it
                    // The program and preview tally icons are 16 px squares at Right-20, stacked
                    // at Top+5 and Top+20 to the right of the thumbnail; with Right at 200 they
                    // start at X 180.
                    Rectangle rTally = new Rectangle(
                        p_ClientRectangle.Right - 20,
                        p_ClientRectangle.Top + 5,
                        16, 16);

                    GridPaint.DrawImageAndText(e.Graphics,
					    rTally,
					    Indicators.TALLY_RED,
					    this.ImageAlignment,
					    this.ImageStretch,
					    null,
					    this.StringFormat, 
					    this.AlignTextToImage,
					    this.Border,
					    vo.ForeColor,
                        p_Cell.Grid.Font);
                }
                if (cell.TallyPreview)
                { //if the file for preview tally indicate it
                    Rectangle rTally = new Rectangle(
                        p_ClientRectangle.Right - 20,
                        p_ClientRectangle.Top + 20,
                        16, 16);

                    GridPaint.DrawImageAndText(e.Graphics,
                        rTally,
                        Indicators.TALLY_YELLOW,
                        this.ImageAlignment,
                        this.ImageStretch,
                        null,
                        this.StringFormat,
                        this.AlignTextToImage,
                        this.Border,
                        vo.ForeColor,
                        p_Cell.Grid.Font);
                }

                if (cell.ConfigMode)
                { //if the file has the "Config" flag then indicate it
                    // The wrench sits 20 px left of the thumbnail box, at the same height as the
                    // red tally icon, so with Right at 200 it starts at X 115.
                    Rectangle rTally = new Rectangle(
                        r.X - 20,
                        p_ClientRectangle.Top + 5,
                        16, 16);

                    GridPaint.DrawImageAndText(e.Graphics,
                        rTally,
                        Indicators.WRENCH,
                        this.ImageAlignment,
                        this.ImageStretch,
                        null,
                        this.StringFormat,
                        this.AlignTextToImage,
                        this.Border,
                        vo.ForeColor,
                        p_Cell.Grid.Font);
                }
			}
			catch {}

		}


		protected override void DrawCell_Background(SourceGrid2.Cells.ICellVirtual p_Cell, Position p_CellPosition, System.Windows.Forms.PaintEventArgs e, System.Drawing.Rectangle p_ClientRectangle)
		{
			Rectangle r = p_ClientRectangle;
			// Inflating by -1 shrinks the box by 1 px on every side, leaving a 1 px gap between
			// neighbouring cell backgrounds.
			r.Inflate(-1,-1);


			try
			{
				// The selection test decides only the last argument; the same options and
				// rectangle go to GridUtils either way.
				if (p_Cell.Grid.Selection.Contains(p_CellPosition)) 
				{
					GridUtils.DrawCellBackground(e.Graphics, r, vo, true);
				}
				else
				{
					GridUtils.DrawCellBackground(e.Graphics, r, vo, false);
				}
			}
			catch {}

		}

		
		
		/// <summary>
		/// Overridden with an empty body, so no border is painted around the inset background.
		/// </summary>
		protected override void DrawCell_Border(SourceGrid2.Cells.ICellVirtual p_Cell, Position p_CellPosition, System.Windows.Forms.PaintEventArgs e, System.Drawing.Rectangle p_ClientRectangle)
		{
		}
	}
}
