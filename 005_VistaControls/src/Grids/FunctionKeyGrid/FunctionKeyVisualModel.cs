/*
 * Paints function-key cells in the grid. The background uses the selected style when the cell's
 * position is in the grid selection. The foreground draws a teal banner with the function name,
 * the one-based key number, an absolute or relative indicator, the key's name and a "GO" button,
 * all placed by rectangles from FunctionKeyCell. Paint errors are caught so that one cell cannot
 * stop the grid from painting.
 */
using System.Drawing;
using System.Windows.Forms;
using SourceGrid2;
using SourceGrid2.Cells;
using Vista.Diagnostics;
using SourceLibrary.Drawing;
using Vista.SystemManager;
using ContentAlignment = SourceLibrary.Drawing.ContentAlignment;

namespace Vista.Controls.Grids.FunctionKeyGrid {
    public class FunctionKeyVisualModel : InfoVisualModel {
        public int LastScript = 0;
        public int LastCue = 0;
        public bool LastCueComplete = true;
        private Pen boxPen = new Pen(Color.WhiteSmoke, 1.0f);
		private SolidBrush yellowBrush = new SolidBrush(Color.Yellow);

        #region Construction
        /// <summary>
        /// Initializes a new instance of the VisualModel class using the collection of drawing strategies as model.
        /// </summary>
        public FunctionKeyVisualModel(VisualOptions vo)
            : base(vo) {
            // These alignment and wrap settings are passed to DrawImageAndText below, so the
            // indicator sits top-right and the key name wraps from the top-left.
            this.TextAlignment = ContentAlignment.TopLeft;
            this.ImageAlignment = ContentAlignment.TopRight;
            this.AlignTextToImage = true;
            this.WordWrap = true;
			this.vo.UseRoundedCorners = false;  // causes exception in the SourceGrid code  (particularly SolidBorder.cs.DrawRectangle)
		}
		#endregion

		protected override void DrawCell_ImageAndText(ICellVirtual p_Cell, Position p_CellPosition, PaintEventArgs e, Rectangle p_ClientRectangle) {
			try {
				// A cell whose value is not a FunctionKey keeps only its background.
				FunctionKey key = p_Cell.GetValue(p_CellPosition) as FunctionKey;
				if (key != null) {
					Color backcolor = Color.FromArgb( 36, 167, 169 );
					SolidBrush backcolorBrush = new SolidBrush( backcolor );
					// The whole layout comes from this cell's Banner, IDRectangle and
					// ExecuteButton rectangles.
					FunctionKeyCell cell = p_Cell as FunctionKeyCell;
					// Draw the banner with function name
					Rectangle bannerRect = cell.Banner;
					// KeyID is drawn one-based at this rectangle's top-left corner, so KeyID 0
					// shows as 1.
					Rectangle idRect = cell.IDRectangle;
					e.Graphics.FillRectangle( backcolorBrush, bannerRect );
					e.Graphics.DrawString( key.FunctionName, infoFont, new SolidBrush( Color.FromArgb( 235, 235, 235 ) ), new RectangleF( bannerRect.X + 1, bannerRect.Y + 1, bannerRect.Width - 2, bannerRect.Height - 2 ) );
					e.Graphics.DrawRectangle( new Pen( backcolor ), bannerRect );
					// Draw the ID of the function key
					e.Graphics.DrawString( System.Convert.ToString( key.KeyID + 1 ), nameFont, GridUtils.GetBrush( vo.ForeColor ), idRect.X, idRect.Y );
					// Draw the function key icon
					Rectangle iconRect = p_ClientRectangle;
					// This insets two pixels per side: a 100x80 client area becomes 96x76, offset
					// by (2,2).
					iconRect.Inflate( -2, -2 );
					Image icon = key.Absolute ? Indicators.ABSOLUTE : Indicators.RELATIVE;
					GridPaint.DrawImageAndText( e.Graphics, iconRect, icon, ImageAlignment, ImageStretch, string.Empty, StringFormat, AlignTextToImage, Border, Color.Yellow, nameFont );
					// Draw the function key name below the banner
					if (key.Name != null) {
						Rectangle regionRect = p_ClientRectangle;
						regionRect.Y = cell.Banner.Bottom;
						// The name fills the gap between the banner and the button: a banner
						// bottom of 20 and a button top of 60 give a height of 40, which becomes
						// 36 after the inset.
						regionRect.Height = cell.ExecuteButton.Top - cell.Banner.Bottom;
						regionRect.Inflate( -2, -2 );
						GridPaint.DrawImageAndText( e.Graphics, regionRect, null, ImageAlignment, ImageStretch, key.Name, StringFormat, AlignTextToImage, Border, vo.ForeColor, nameFont );
					}
					// Draw the execute button
					Rectangle executeRect = cell.ExecuteButton;
					e.Graphics.DrawRectangle( Pens.Black, executeRect );
					GridPaint.DrawImageAndText( e.Graphics, executeRect, null, ContentAlignment.MiddleCenter, false, "GO", StringFormat, false, RectangleBorder.Default, vo.ForeColor, infoFont );
				}
			} catch (System.Exception ex) {
				// Failures are logged as warnings rather than rethrown, so the rest of the grid
				// still paints.
				TraceQueue.Warn(this, "Exception in function key DrawImage_and_Text: " + ex.Message );
			}
		}

		protected override void DrawCell_Background( ICellVirtual p_Cell, Position p_CellPosition, PaintEventArgs e, Rectangle p_ClientRectangle ) { 
			Rectangle rectBounds = p_ClientRectangle;
			rectBounds.Inflate( -1, -1 ); 
			try {
				// Selected cells get the highlighted background, and both branches draw inside a
				// one-pixel inset.
				if (p_Cell.Grid.Selection.Contains( p_CellPosition )) {
					GridUtils.DrawCellBackground( e.Graphics, rectBounds, this.vo , true );
				} else {
					GridUtils.DrawCellBackground( e.Graphics, rectBounds, this.vo, false );
				}
			} catch {
				// error, probably already disposed of
			}
		}
    }
}
