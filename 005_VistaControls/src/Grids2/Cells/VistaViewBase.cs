/*
 * Base view for the grid cells. It sets fonts from the main application font's family and colours
 * from VisualOptions. It splits painting into DrawCellBackground then DrawCellImageAndText, each
 * in its own try, so a failing background still lets the content draw. Subclasses override those
 * two virtual methods.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using SourceGrid3;
using DevAge.Drawing;
using SourceGrid3.Cells;
using SourceGrid3.Cells.Virtual;
using SourceGrid3.Cells.Views;
using Vista.Drawing;
using Vista.Diagnostics;
using Vista.Controls;

namespace Vista.Controls.Grids2.Cells
{
	public class VistaViewBase : ViewBase
	{
		protected VisualOptions vo = new VisualOptions();
		public VisualOptions VisualOptions
		{
			get {  return vo;  }
			set {  vo = value;  }
		}
		public Font SmallFont=null;
		public Font LargeFont=null;

		public VistaViewBase()
		{
			// Three sizes from the same family: 9pt bold as the default Font, 8pt regular
			// SmallFont and 10pt bold LargeFont.
			this.Font = new Font( MainApplicationFont.MainFont.FontFamily, 9f, System.Drawing.FontStyle.Bold );
			SmallFont = new Font( MainApplicationFont.MainFont.FontFamily, 8f, System.Drawing.FontStyle.Regular );
			LargeFont = new Font( MainApplicationFont.MainFont.FontFamily, 10f, System.Drawing.FontStyle.Bold );

			// Colours are read from vo once, at construction. Assigning VisualOptions later does
			// not update BackColor, ForeColor or the border.
			BackColor = vo.BackColor;
			ForeColor = vo.ForeColor;
			Border.SetColor( vo.BorderLineColor );

			ImageAlignment = DevAge.Drawing.ContentAlignment.MiddleLeft;
			ImageStretch = false;
			StringFormat = new StringFormat(StringFormatFlags.NoWrap );
			TextAlignment = DevAge.Drawing.ContentAlignment.MiddleLeft;
			WordWrap = false;
		}

		public override void DrawCell(CellContext cellContext, PaintEventArgs e, Rectangle p_ClientRectangle)
		{
			try
			{
				DrawCellBackground( cellContext, e, p_ClientRectangle );
			}
			catch( Exception e2 )
			{
				trace( e2.Message );
			}
			try
			{
				DrawCellImageAndText( cellContext, e, p_ClientRectangle );
			}
			catch( Exception e2 )
			{
				trace( e2.Message );
			}
		}

		public virtual void DrawCellImageAndText( CellContext cellContext, PaintEventArgs e, Rectangle p_ClientRectangle )
		{
		}

		public virtual void DrawCellBackground( CellContext cellContext, PaintEventArgs e, Rectangle p_ClientRectangle )
		{
			Rectangle r = p_ClientRectangle;
			r.Inflate(-1, -1);
			try
			{
				// Whether the grid selection contains this position decides the selected look. The
				// background is drawn inside a 1-pixel inset.
				GridUtils.DrawCellBackground( e.Graphics, r, vo, cellContext.Grid.Selection.Contains(cellContext.Position ));
			}
			catch( Exception e2 )
			{
				trace( e2.Message );
			}
		}

		public override object Clone ()
		{
			// MemberwiseClone is shallow, so a clone shares vo and the fonts with the original.
			return this.MemberwiseClone() as VistaViewBase;
		}

		protected void trace( string msg )
		{
		}
	}
}
