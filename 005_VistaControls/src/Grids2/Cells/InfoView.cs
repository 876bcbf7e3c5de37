/*
 * Paints an InfoCell's content in this order: an optional register number, an optional thumbnail,
 * the name and info string, then backup, wrench and tally indicators along the right edge. Last
 * comes a wireframe area, handed to drawWireframe, which subclasses override. GetCellRegion
 * returns hit-test rectangles for these areas in cell-local coordinates, using the same
 * showRegister and showThumbnail flags and the same 20 and 45 pixel offsets. The DrawingData
 * property must be assigned from outside; the subclass overrides skip data-dependent drawing while
 * it is null. All instances share one static WireFramer.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

using SourceGrid3;
using SourceGrid3.Cells;
using SourceGrid3.Cells.Views;
using SourceGrid3.Cells.Real;

using Vista.Net;
using FenvoRix;
using Vista.Drawing;

using Vista.Drawing;
using Vista.SystemManager;

namespace Vista.Controls.Grids2.Cells
{
	public class InfoView : VistaViewBase
	{
		/// <summary>
		/// The default format wraps text. The allowTextWrap=false constructor replaces it with a
		/// no-wrap, ellipsis-trimmed format, and every string drawn here uses this field.
		/// </summary>
		protected StringFormat infoStringFormat = new StringFormat();
		public DrawingData DrawingData
		{
			get {  return data;  }
			set {  data = value;  }
		}
		protected DrawingData data=null;

		protected Brush idBrush = Brushes.DarkGray;
		protected Brush nameBrush = Brushes.Yellow;
		protected SolidBrush infoBrush = new SolidBrush( Color.FromArgb( 224, 224, 224 ) );

		protected Color WireFrameColor = Color.FromArgb(213,182,36);
		protected Color HighlightedWireFrameColor = Color.FromArgb(10,179,255);

		private bool showRegister=true;
		public bool ShowRegister
		{
			get {  return showRegister;  }
			set {  showRegister = value;  }
		}

		private bool showThumbnail=true;
		public bool ShowThumbnail
		{
			get {  return showThumbnail;  }
			set {  showThumbnail = value;  }
		}

		private bool reserveThumbnailSpace = true;
		public bool ReserveThumbnailSpace
		{
			get {  return reserveThumbnailSpace;  }
			set {  reserveThumbnailSpace = value;  }
		}


		/// <summary>
		/// For detecting if the point is in the edge region of the cell
		/// </summary>
		public int EdgeTestSlopNS = 3;
		/// <summary>
		/// Half-widths of the edge bands that GetCellRegion returns. Each band is twice this wide
		/// and centred on the bottom or right border.
		/// </summary>
		public int EdgeTestSlopEW = 3;

		public InfoView( bool allowTextWrap)
		{
			if( allowTextWrap == false )
			{
				infoStringFormat = new StringFormat(StringFormatFlags.NoWrap);
				infoStringFormat.Trimming = StringTrimming.EllipsisCharacter;
			}
		}

		public InfoView()
		{
		}

		public InfoView( bool showRegister, bool showThumbnail, bool useRounded )
		{
			this.showRegister = showRegister;
			this.showThumbnail = showThumbnail;
			// Rounded corners are applied through this view's VisualOptions.
			vo.UseRoundedCorners = useRounded;
		}

		public override void DrawCellImageAndText(CellContext cellContext, PaintEventArgs e, Rectangle p_ClientRectangle)
		{
			// The grid's entry point draws with side-by-side tallies. PatchLayerView calls the
			// four-argument overload with vTally true instead.
			DrawCellImageAndText( cellContext, e, p_ClientRectangle, false );
		}

		/// <summary>
		/// With vTally true, the program and preview tallies are stacked in the rightmost 12-pixel
		/// column, preview 14 pixels lower. With vTally false, program sits at Right-26 and preview
		/// at Right-12.
		/// </summary>
		public void DrawCellImageAndText( CellContext cellContext, PaintEventArgs e, Rectangle p_ClientRectangle, bool vTally )
		{
			try
			{
				InfoCell cell = cellContext.Cell as InfoCell;
				if( cell!=null )
				{
					Rectangle r = p_ClientRectangle;
					// All content is laid out inside a 2-pixel inset of the client rectangle.
					r.Inflate(-2, -2);

					/// By default, controls display the "register" number like "1", "2", etc.
					int indent = 0;
					if( showRegister )
					{
						Rectangle p = new Rectangle( r.X, r.Y + 10, r.Width, r.Height );
						// The register is the 1-based row index, drawn 10 pixels down: row 0 shows
						// "1". It takes 20 pixels of indent.
						e.Graphics.DrawString( Convert.ToString( cellContext.Position.Row+1 ), Font, GridUtils.GetBrush( vo.SubTextColor ), p, infoStringFormat);
						indent+=20;
					}

					if( cell.Info != null )
					{
						if( showThumbnail )
						{
							bool hasThumbnail = false;
							if( cell.Info.Thumbnail != null && cell.Info.Thumbnail != String.Empty )
							{
								ThumbnailImage ti = ThumbnailManager.GetThumbnail( cell.Info.Thumbnail, true );
								if( ti!=null )
								{
									Image thumbnail = ti.Image;
									if( thumbnail!=null )
									{
										Rectangle tr = r;
										tr.Offset( indent, 0 );
										tr.Width -= indent;

										// Only the top-left corner is given, so the image is drawn
										// at its own size. The text after it shifts by a fixed 45
										// pixels, not by the image width.
										e.Graphics.DrawImage( thumbnail, tr.Location );
										hasThumbnail = true;
									}
								}
							}
							// With ReserveThumbnailSpace set, names stay aligned even in cells
							// that have no thumbnail.
							if( hasThumbnail || reserveThumbnailSpace )
								indent += 45;
						}

						// With both register and thumbnail shown, the name starts 65 pixels
						// (20+45) right of the inset and 3 pixels down. The info string goes 12
						// pixels below the name.
						Rectangle n = r;
						n.X+=indent;
						n.Y+=3;
						e.Graphics.DrawString( cell.Info.Name, Font, GridUtils.GetBrush( vo.ForeColor ), n, infoStringFormat);
						Rectangle m = n;
						m.Y+=12;
						if( !String.IsNullOrEmpty( cell.Info.InfoString ) )
							e.Graphics.DrawString( cell.Info.InfoString, Font, GridUtils.GetBrush( vo.SubTextColor ), m, infoStringFormat);

                        // xOffset places the wrench 47 pixels from the right. It becomes 61 when
                        // the backup icon takes the slot at Right-44.
                        int xOffset = 47;
                        //create logic to draw the backup icon for video sources 
                        if (cell.Info is SourceInfo && ((SourceInfo)cell.Info).UseBackup)
                        {
                            Rectangle r1 = r;
                            r1.X = r.Right - 44;
                            r1.Height = 12;
                            r1.Width = 12;
                            e.Graphics.DrawImage(Indicators.SOURCE_BACKUP, r1);
                            xOffset = 61;
                        }

						if( cell.ConfigMode )
						{
							Rectangle q = r;
							q.X = r.Right - xOffset;
							q.Height = 12;
							q.Width = 12;
							e.Graphics.DrawImage( Indicators.WRENCH, q );
						}

                        if (cell.TallyProgram)
                        {
                            Rectangle q = r;
                            if ( vTally )
                                q.X = r.Right - 12;
                            else
                                q.X = r.Right - 26;
						    q.Height = 12;
						    q.Width = 12;
						    e.Graphics.DrawImage( Indicators.TALLY_RED, q );
                        }

                        if (cell.TallyPreview)
                        {
                            Rectangle q = r;
				            q.X = r.Right - 12;
				            if( vTally )
                                q.Y += 14;
				            q.Width = 12;
				            q.Height = 12;
				            e.Graphics.DrawImage( Indicators.TALLY_YELLOW, q );
                        }

                        // The wireframe gets the area starting 30 pixels right of and below the
                        // inset's top-left, running to the inset's bottom-right. The base
                        // drawWireframe draws nothing.
                        int x = r.X + 30;
                        int y = r.Y + 30;
                        int w = r.Right - x;
                        int h = r.Bottom - y;
						System.Drawing.Rectangle rectangle = new System.Drawing.Rectangle( x, y, w, h );
                        drawWireframe(e.Graphics, cell.Info, rectangle );
					}
				}
			}
			catch( Exception e2 )
			{
				// Exceptions are caught and passed to trace, so they do not propagate out of the
				// paint call.
				trace( e2.Message );
			}
		}

		protected virtual void drawWireframe( Graphics g, InfoBase info, System.Drawing.Rectangle destination )
		{
		}


		/// <summary>
		/// Returns a region for a cell of the given size, in cell-local coordinates. A region whose
		/// flag is off, or any region not handled here, comes back as an empty rectangle at 0,0.
		/// </summary>
		public Rectangle GetCellRegion( CellRegion region, Size size )
		{
			Rectangle r = new Rectangle();
			if( region == CellRegion.Register && showRegister )
			{
				r.Y = 10;
				r.Width = 15;
				r.Height = 15;
			}
			else if( region == CellRegion.Thumbnail && showThumbnail )
			{
				r.Size = size;
				r.X = showRegister ? 20 : 0 ;
				r.Y = 10;
				r.Width -= r.X;
				r.Height -= r.Y;
			}
			else if( region == CellRegion.Name )
			{
				r.Size = size;
				if( showThumbnail && showRegister )	r.X = 65;
				else if( showRegister )	r.X = 20;
				else if( showThumbnail ) r.X = 45;
				r.Width -= r.X;
				r.Y = 3;
				r.Height -= r.Y;
			}
			else if( region == CellRegion.InfoString )
			{
				if( showThumbnail && showRegister )	r.X = 65;
				else if( showRegister )	r.X = 20;
				else if( showThumbnail ) r.X = 45;
				r.Width = size.Width - r.X;
				r.Y = 15;
				r.Height = size.Height - r.Y;
			}
			else if( region == CellRegion.PgmTally )
			{
				r.Width = 12;
				r.Height = 12;
				// For a width of 100, the program tally is 12x12 at X=70, and the preview tally
				// below is at X=84.
				r.X = size.Width-30;
			}
			else if( region == CellRegion.PvwTally )
			{
				r.Width = 12;
				r.Height = 12;
				r.X = size.Width-16;
			}
			else if( region == CellRegion.BottomEdge )
			{
				r.Size = size;
				// With height 40 and a slop of 3: Y=37 and Height=6, covering rows 37 to 42,
				// across the border.
				r.Y = size.Height-EdgeTestSlopNS;
				r.Height = EdgeTestSlopNS*2;
			}
			else if( region == CellRegion.RightEdge )
			{
				r.X = size.Width-EdgeTestSlopEW;
				r.Width = EdgeTestSlopEW + EdgeTestSlopEW;
				r.Height = size.Height;
			}
			return r;
		}

		/// <summary>
		/// Static, so one WireFramer is shared by every InfoView and subclass instance.
		/// </summary>
		protected static WireFramer wireFramer = new WireFramer();

	}
}
