/*
 * Grid cell whose value is an InfoBase, plus program tally, preview tally and config-mode flags
 * that the views read when painting. SetTally and SetConfigMode change state only when a value
 * differs, and only then call Invalidate, so repeating the same values causes no repaint.
 * Subclasses override UpdateFromDrawingData to refresh from DrawingData; the base version does
 * nothing.
 */
using System;
using Telerik.WinControls.UI;
using System.Windows.Forms;
using SourceGrid3.CellControllers;
using SourceGrid3.Cells;
using SourceGrid3.Cells.Real;
using SourceGrid3.Cells.Controllers;
using SourceGrid3.Cells.Views;
using SourceGrid3.Cells.Virtual;
using System.Drawing;

namespace Vista.Controls.Grids2.Cells
{
	public class InfoCell : SourceGrid3.Cells.Real.Cell
	{
		private bool configMode = false;
		public bool ConfigMode
		{
			get {  return configMode;  }
		}

		private bool tallyProgram = false;
		public bool TallyProgram
		{
			get {  return tallyProgram;  }
		}

		private bool tallyPreview = false;
		public bool TallyPreview
		{
			get {  return tallyPreview;  }
		}

        public InfoBase Info
        {
            get
            {
                // Null when the cell's value is not an InfoBase.
                return Value as InfoBase;
            }
        }

        public InfoCell(VistaViewBase view, InfoBase info)
        {
            View = view;
            Value = info;
        }

        public void SetTally(bool pvw, bool pgm )
        {
            if( tallyPreview != pvw || tallyProgram != pgm )
            {
                tallyPreview = pvw;
                tallyProgram = pgm;
                Invalidate();
            }
        }

		public void SetConfigMode( bool enabled )
		{
			if( configMode != enabled )
			{
				configMode = enabled;
				Invalidate();
			}
		}


        /// <summary>
        /// Convert a given point in the grid to an interim row number
        /// </summary>
		public int PointToInterim( Point p )
		{
			if( RowSpan > 1 && Info != null && Info is ScriptElementBaseInfo )
			{
                // With RowSpan 3 and a height of 60, blockHeight is 20. A point 45 pixels below
                // the cell's top gives 45/20+1 = 3, so interim rows are 1-based; other cells
                // return -1.
                int blockHeight = Size.Height / RowSpan;
                int top = LocationRelative.Y;
                return ( ( p.Y - top ) / blockHeight ) + 1;
			}
			else return -1;
		}

		public virtual void UpdateFromDrawingData( Vista.SystemManager.DrawingData data )
		{
		}
    }

}
