/*
 * Wraps a SourceGrid2 grid in a user control that splits it into header rows and columns plus a
 * data area, and maps data coordinates to grid positions, with data rows optionally counted upward
 * from the bottom. Callers size the grid through Redim, which stores the header and data counts
 * and then runs resize to fit cell sizes to the client area; the cell getters and setters rely on
 * those stored counts. The grid sits inside a scrollable panel above a status bar. Its mouse,
 * drag, key, paint and context-menu events are turned into cell or position lookups and passed to
 * virtual hooks that subclasses override.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using Telerik.WinControls.Data;
using SourceGrid2;
using SourceGrid2.Cells;
using SourceGrid2.Cells.Virtual;
using SourceGrid2.Cells.Real;
using SourceGrid2.Cells.Editors;
using SourceGrid2.VisualModels;
using Vista.Diagnostics;
using Vista.Runtime.Serialization;
using Vista.Net;
using Vista.SystemManager.Net;

namespace Vista.Controls.Grids
{
	/// <summary>
	/// Summary description for GridBase.
	/// </summary>
	public class GridBase : System.Windows.Forms.UserControl, IControlUserOptionsChangedConsumer, IControl
	{
		/// <summary>
		/// Raised by the base OnGridDragDrop with the grid position under the drop point; a
		/// subclass that overrides OnGridDragDrop without calling base stops this event from
		/// firing.
		/// </summary>
		public event Action<DragEventArgs, Position> GridDragDrop;

		#region Member Variables

		/// <summary>
		/// Layout counts kept by Redim; every data-coordinate conversion below offsets by
		/// headerRows and headerCols, so these must match the grid's real shape.
		/// </summary>
		private int headerRows = 0;
		private int headerCols = 0;
		private int dataRows = 0;
		private int dataCols = 0;
		private bool autoResize = true;
		/// <summary>
		/// When true, data row 0 is the bottom grid row and higher data rows move upward; the
		/// header-row offset is then not applied to the row index.
		/// </summary>
		private bool reverseRows = true;
		/// <summary>
		/// Pixel sizes that resize applies when autoResize is on; the data sizes also set how many
		/// columns and rows fit in the client area.
		/// </summary>
		private int headerColWidth = 110;
		private int headerRowHeight = 20;
		private int dataColWidth = 110;
		private int dataRowHeight = 36;
		private bool expandToFillVertical = false;
		private bool expandToFillHorizontal = false;
		private bool allowMultiSelect = false;

		/// <summary>
		/// One visual model shared by every EmptyCell that FillEmptyCells creates.
		/// </summary>
		private EmptyVisualModel emptyVisualModel = null;

		private SourceGrid2.Grid grid;
		protected Janus.Windows.UI.CommandBars.UICommandManager cmdMgr;
		private System.ComponentModel.IContainer components;
		private Janus.Windows.UI.CommandBars.UIRebar TopRebar1;
		private Janus.Windows.UI.CommandBars.UIRebar BottomRebar1;
		private Janus.Windows.UI.CommandBars.UIRebar LeftRebar1;
		private Janus.Windows.UI.CommandBars.UIRebar RightRebar1;
		private Janus.Windows.UI.CommandBars.UICommand Delete;
		private Janus.Windows.UI.CommandBars.UICommand Cut;
		private Janus.Windows.UI.CommandBars.UICommand Paste;
		private Janus.Windows.UI.CommandBars.UICommand Copy;
		protected Janus.Windows.UI.CommandBars.UIContextMenu cmGrid;
		private Janus.Windows.UI.CommandBars.UICommand Delete1;
		private Janus.Windows.UI.CommandBars.UICommand Cut1;
		private Janus.Windows.UI.CommandBars.UICommand Paste1;
		private Janus.Windows.UI.CommandBars.UICommand Copy1;
		private Janus.Windows.UI.CommandBars.UICommand Separator1;
		/// <summary>
		/// Attached as the grid's own context menu with the grid's built-in menu style turned off,
		/// so opening it only fires cmProxy_Popup and the OnGridContextMenuPopup hook.
		/// </summary>
		private System.Windows.Forms.ContextMenu cmProxy;
		protected Janus.Windows.UI.StatusBar.UIStatusBar stat;
		private ControlBaseClasses.ZenrolioRadScrollablePanel panel1;
		#endregion

		#region Properties
		/// <summary>
		/// Number of header rows on the top of the grid
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int HeaderRows
		{
			get
			{
				return headerRows;
			}
			set
			{
				headerRows = value;
			}
		}

		/// <summary>
		/// Number of columns used for row headers 
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int HeaderCols
		{
			get
			{
				return headerCols;
			}
			set
			{
				headerCols = value;
			}
		}
		
		/// <summary>
		/// Number of data rows
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int DataRows
		{
			get
			{
				return dataRows;
			}
			set
			{
				dataRows = value;
			}
		}

		/// <summary>
		/// Number of data columns
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int DataCols
		{
			get
			{
				return dataCols;
			}
			set
			{
				dataCols = value;
			}
		}

		/// <summary>
		/// Automatically adjust the sizes of the cells so as to fill the entire space
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool AutoResize
		{
			get
			{
				return autoResize;
			}
			set
			{
				autoResize = value;
			}
		}

		/// <summary>
		/// Set this to true to oreder the rows from bottom to top
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool ReverseRows
		{
			get
			{
				return reverseRows;
			}
			set
			{
				reverseRows = value;
			}
		}

		/// <summary>
		/// Default width of the header columns when AutoSize is turned on
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int HeaderColWidth
		{
			get
			{
				return headerColWidth;
			}
			set
			{
				headerColWidth = value;
			}
		}

		/// <summary>
		/// Default height of the header rows when AutoSize is turned on
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int HeaderRowHeight
		{
			get
			{
				return headerRowHeight;
			}
			set
			{
				headerRowHeight = value;
			}
		}

		/// <summary>
		/// Default width of the data columns when AutoSize is turned on
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int DataColWidth
		{
			get
			{
				return dataColWidth;
			}
			set
			{
				dataColWidth = value;
			}
		}

		/// <summary>
		/// Default height of the data rows when AutoSize is turned on
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int DataRowHeight
		{
			get
			{
				return dataRowHeight;
			}
			set
			{
				dataRowHeight = value;
			}
		}

		/// <summary>
		/// When auto-sizing the grid, expand the size of the grid to fit the entire vertical space
		/// of the control.  Usable for 1-row grids that have large cells
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool ExpandToFillVertical
		{
			get
			{
				return expandToFillVertical;
			}
			set
			{
				expandToFillVertical = value;
			}
		}

		/// <summary>
		/// When auto-sizing the grid, expand the size of the grid to fit the entire hoirzonatal space
		/// of the control.  USefule for one-col grids
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool ExpandToFillHorizontal
		{
			get
			{
				return expandToFillHorizontal;
			}
			set
			{
				expandToFillHorizontal = value;
			}
		}

		/// <summary>
		/// Allow multiple cells to be selected at once.  Start the grid up by default in just single-select mode
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool AllowMultiSelect
		{
			get
			{
				return allowMultiSelect;
			}
			set
			{
				allowMultiSelect = value;
				// The flag is pushed to the grid at once, so this setter needs the grid to exist.
				Grid.Selection.EnableMultiSelection = allowMultiSelect;
			}
		}

		/// <summary>
		/// Access to the underlying grid
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Grid Grid
		{
			get
			{
				return grid;
			}
			set
			{
				grid = value;
			}
		}

		/// <summary>
		/// Size of the control without the status bar
		/// </summary>
		public Size GridSize
		{
			get
			{
				// Subtracts the status bar height, which resize also leaves out of the usable
				// height.
				return new Size(this.Width, this.Height - stat.Height);
			}
		}

		#endregion

		/// <summary>
		/// ctor
		/// </summary>
		public GridBase()
		{
			// Created before InitializeComponent so it is already set when the grid is built.
			emptyVisualModel = new EmptyVisualModel();
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// InitializeComponent docks the grid to fill; undocking it here lets the grid keep its
			// own size inside panel1, which fills the control and scrolls around it.
			grid.Dock = DockStyle.None;
			panel1.Dock = DockStyle.Fill;

			panel1.ThemeName = "VisualStudio2012Dark";

			grid.AutoScroll = false;
			grid.ScrollablePanel.AllowDrop = true;
			
			grid.Selection.EnableMultiSelection = false;
			grid.Selection.SelectionMode = GridSelectionMode.Cell;			
			SetGridBorderMode(SelectionBorderMode.Dotted);

			grid.ScrollablePanel.AutoScroll = false;

			// Mouse, drag and paint events come from the grid's inner scrollable panel, while the
			// wheel and key events below are taken from the grid itself.
			grid.ScrollablePanel.MouseDown += new MouseEventHandler(grid_MouseDown);
			grid.ScrollablePanel.MouseMove += new MouseEventHandler(grid_MouseMove);
			grid.ScrollablePanel.MouseUp += new MouseEventHandler(grid_MouseUp);

			grid.ScrollablePanel.DragEnter += new DragEventHandler(grid_DragEnter);
			grid.ScrollablePanel.DragOver += new DragEventHandler(grid_DragOver);
			grid.ScrollablePanel.DragLeave += new EventHandler(grid_DragLeave);
			grid.ScrollablePanel.DragDrop += new DragEventHandler(grid_DragDrop);
			grid.ScrollablePanel.Paint += new PaintEventHandler(grid_Paint);

			grid.MouseWheel += new MouseEventHandler(grid_MouseWheel);
			grid.KeyPress += new KeyPressEventHandler(grid_KeyPress);
			grid.KeyDown += new KeyEventHandler(grid_KeyDown);
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			// AutoScroll is copied at load time so that any value set on this control before it
			// loads also applies to the panel that scrolls.
			panel1.AutoScroll = this.AutoScroll;
		}

		public void SetGridBorderMode(SelectionBorderMode borderMode)
		{
			grid.Selection.BorderMode = borderMode;
		}

		/// <summary>
		/// Init the grid.  User must call this, after having set the HeaderRows, HeaderCols, DataRows and DataCols 
		/// attributes
		/// </summary>
		public virtual void Redim( int headerRows, int headerCols, int dataRows, int dataCols)
		{
			// Stores the counts before resizing, since resize reads them to size header rows and
			// columns.
			this.headerRows = headerRows;
			this.headerCols = headerCols;
			this.dataRows = dataRows;
			this.dataCols = dataCols;

			if ( grid != null )
			{
				// The grid is sized to header plus data, for example 1 header row and 5 data rows
				// gives 6 grid rows.
				grid.Redim( headerRows + dataRows, headerCols + dataCols );
			}
			OnResize(EventArgs.Empty);
		}

		/// <summary>
		/// Since the header rows and columns typically never change, this variable of Redim
		/// can be used to just set the row and col sizes
		/// </summary>
		/// <param name="dataRows"></param>
		/// <param name="dataCols"></param>
		public virtual void Redim( int dataRows, int dataCols )
		{
			// Keeps the stored header counts and changes only the data area.
			Redim( headerRows, headerCols, dataRows, dataCols );
		}

		public virtual void Redim( int dataRows, int dataCols, bool resize )
		{
			this.dataRows = dataRows;
			this.dataCols = dataCols;

			if ( grid != null )
			{
				grid.Redim( headerRows + dataRows, headerCols + dataCols );
			}
			// Passing false skips the layout pass, for callers that make several changes before
			// resizing once.
			if ( resize )
				OnResize(EventArgs.Empty);
		}

		public override void Refresh()
		{
			base.Refresh();
			// Runs the same auto-size pass as a resize after the base repaint.
			resize();
		}

		public virtual void SetRowHeader( int row, int col, Cell cell )
		{
			int r = row;
			// With reverseRows the row index counts from the bottom like data rows: with 6 grid
			// rows, row 0 maps to grid row 5. Without it, row is used as the grid row as given.
			if ( reverseRows )
				r = grid.RowsCount - 1 - row;
			int c = col;
			// Only upper bounds are checked; out-of-range positions are ignored with no error.
			if ( r < grid.RowsCount && c < grid.ColumnsCount )
			{
				grid[ r, c ] = cell;
			}
		}

		public virtual Cell GetRowHeader( int row, int col )
		{
			int r = row;
			if ( reverseRows )
				r = grid.RowsCount - 1 - row;
			if ( r < grid.RowsCount && col < grid.ColumnsCount)
			{
				return grid[r, col];
			}
			else
				return null;
		}

		public virtual void SetColHeader( int row, int col, Cell cell )
		{
			int r = row;
			// Column headers share the data columns, so col is offset past the row-header columns
			// while row is used as given.
			int c = col+headerCols;
			if ( r < grid.RowsCount && c < grid.ColumnsCount )
			{
				grid[r , c ] = cell;
			}
		}

		public virtual Cell GetColHeader( int row, int col )
		{
			int r = row;
			int c = col + headerCols;
			if ( r < grid.RowsCount && c < grid.ColumnsCount )
			{
				return grid[r, c];
			}
			else
				return null;
		}

		public virtual void SetDataCell( int dataRow, int dataCol, int numRows, Cell cell )
		{
			int r = dataRow + headerRows;
			// With reverseRows the anchor row moves up by numRows-1 so a cell covering several
			// rows starts at its topmost row: with 6 grid rows, dataRow 0 and numRows 2 gives grid
			// row 4. Without reverseRows numRows has no effect.
			if ( reverseRows )
				r = grid.RowsCount - 1 - dataRow - (numRows-1);
			int c = dataCol + headerCols;
			if ( r < grid.RowsCount && c < grid.ColumnsCount )
			{
				grid[ r, c ] = cell;
				// Invalidates the cell so it repaints in its new place.
				cell.Invalidate();
			}

		}


		public virtual Cell GetCell(Position pos)
		{
			return grid.GetCell(pos) as Cell;
		}

		public virtual object GetValue(Position pos)
		{
			// A position with no cell, or a cell that is not a Cell, gives null rather than an
			// exception.
			Cell c = GetCell(pos);
			if (c == null) 
				return null;
			else
				return c.Value;
		}

		public virtual object GetDataValue( int dataRow, int dataCol )
		{
			Position pos = PositionFromDataLocation(dataRow, dataCol);
			Cell cell = (Cell)grid.GetCell(pos);
			if ( cell == null )
				return null;
			else
				return cell.Value;
		}

		public virtual Cell GetDataCell( int dataRow, int dataCol )
		{
			// Uses the same mapping as PositionFromDataLocation.
			int r = dataRow + headerRows;
			if ( reverseRows )
				r = grid.RowsCount - 1 - dataRow;
			int c = dataCol + headerCols;
			Position pos = new Position( r, c );

			return GetCell(pos);
		}

		public virtual void ClearDataCells()
		{
			// Clears the data area, leaving header rows and row-header columns in place.
			for ( int r = headerRows; r < grid.RowsCount; r++ )
			{
				for ( int c = headerCols; c < grid.ColumnsCount; c++ )
				{
					grid[ r, c ] = null;
				}
			}
			// for the idle rows, clear only the column header cells
			if ( grid.RowsCount > 0 )
			{
				// Row 0 is also cleared from the first data column on, which removes the column
				// header cells placed there by SetColHeader.
				for ( int c = headerCols; c < grid.ColumnsCount; c++)
				{
					grid[ 0, c ] = null;
				}
			}
		}

		public virtual void FillEmptyCells()
		{
			for ( int r = headerRows; r < grid.RowsCount; r++ )
			{
				for ( int c = headerCols; c < grid.ColumnsCount; c++ )
				{
					if ( grid.GetCell( r, c) == null )
					{
						// EmptyCell is given data coordinates, not grid ones, using the inverse of
						// the row mapping: with 6 grid rows and reverseRows, grid row 5 becomes
						// data row 0.
						int tmpRow = r - headerRows;
						if ( reverseRows )
							tmpRow = grid.RowsCount - r - 1;
						int tmpCol = c - headerCols;
						EmptyCell ec = new EmptyCell(tmpRow, tmpCol);
						ec.VisualModel = emptyVisualModel;
						grid[ r, c ] = ec;
					}
				}
			}
		}

		public virtual void ClearSelection()
		{
			try
			{
				// Any exception thrown by the grid while clearing is swallowed.
				grid.Selection.Clear();
			}
			catch {}
		}

		public virtual void ClearSelectionsInCol( int col)
		{
			PositionCollection pc = grid.Selection.GetCellsPositions();
			foreach( Position pos in pc )
			{
				// col is a grid column index, not a data column.
				if ( pos.Column == col )
					grid.Selection.Remove(pos);
			}
		}

		public virtual void AddDataSelection( int dataRow, int dataCol )
		{
			AddToSelection(PositionFromDataLocation(dataRow, dataCol));
		}

		public virtual void AddHeaderSelection( int row, int col )
		{
			// Takes raw grid coordinates with no header or reverse mapping.
			AddToSelection(new Position( row, col ) );
		}

		public virtual void AddToSelection( Cell cell )
		{
			AddToSelection(new Position( cell.Row, cell.Column) );
		}

		public virtual void AddToSelection( Position position )
		{
			try
			{
				// Exceptions from the grid, such as a position it rejects, are swallowed so
				// callers can add positions without checks.
				grid.Selection.Add(position);
			}
			catch {}
		}


		public virtual void ClearColumnHeaders( int row )
		{
			for ( int c = 0; c < grid.ColumnsCount; c++ )
			{
				grid[ row, c ] = null;
			}
		}


		public virtual void MatchGridVerticalLayout( Grid master )
		{
			// Copies row heights from master for each row index both grids have; rows beyond
			// master's count keep their heights.
			for ( int iRow = 0; iRow < grid.RowsCount; iRow++ )
			{
				if ( master.RowsCount > iRow )
				{
					RowInfo r = master.Rows[ iRow ];
					grid.Rows[ iRow ].Height = r.Height;
				}
			}
			// Invalidates with children so the panel and the grid repaint with the new heights.
			Invalidate(true);
		}

		public virtual void SetColumnWidth(int col, int width)
		{
			// Column indices at or past the column count are ignored.
			if ( grid.ColumnsCount > col )
				grid.Columns[col].Width = width;
		}

		#region Grid Management

		/// <summary>
		/// Override size event of the user control to handle resizing of the grid
		/// </summary>
		/// <param name="e"></param>
		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			resize();
		}

		private void resize()
		{
			// Skips sizing until the grid has a handle, rows and columns, and a non-empty client
			// area.
			if ( !grid.IsHandleCreated
				|| grid.RowsCount == 0	|| grid.ColumnsCount == 0 || ClientSize.Width == 0 || ClientSize.Height == 0 )
				return;
			if ( autoResize )
			{
				try 
				{
					for ( int i = 0; i < headerRows; i++ )
					{
						grid.Rows[i].Height = HeaderRowHeight;
					}
					for ( int i = 0; i < headerCols; i++ )
					{
						grid.Columns[i].Width = HeaderColWidth;
					}
					// Width left for data columns: for a 1080 pixel client with one 110 pixel
					// header column this is 970, and 20 more is reserved when AutoScroll is on.
					int w = this.ClientSize.Width - HeaderColWidth * HeaderCols;
					if ( AutoScroll )
						w -= 20;
					// A single-column grid uses the full client width, since it has no data column
					// beside a header.
					if ( grid.ColumnsCount == 1)
						w = this.ClientSize.Width;
					// Integer division rounds down: 970 / 110 fits 8 data columns.
					// expandToFillHorizontal instead uses every data column the grid has.
					int numCols = w / DataColWidth;
					if ( grid.ColumnsCount == 1 )
						numCols = 1;
					else if ( expandToFillHorizontal )
						numCols = grid.ColumnsCount-headerCols;
					// Height left for data rows: a 352 pixel client with one 20 pixel header row
					// and a 23 pixel status bar leaves 309, which fits 309 / 36 = 8 data rows.
					int h = this.ClientSize.Height - HeaderRowHeight * HeaderRows - stat.Height;
					if ( grid.ColumnsCount == 1 )
						h = this.ClientSize.Height-10;
					int numRows = h / DataRowHeight;
					// With expandToFillVertical the row count is capped at the real data rows, so
					// a grid with fewer rows than fit is not told to show empty ones.
					if ( expandToFillVertical && numRows > grid.RowsCount - headerRows )
						numRows = grid.RowsCount - headerRows;

					// The last argument is the height divided by the total grid row count, header
					// rows included.
					GridUtils.ResizeGrid(grid, headerCols, headerRows, numCols, numRows, w, h/grid.RowsCount );
				}
				catch ( Exception resizeEx )
				{
					// Any sizing exception, including a divide by zero from a zero data width or
					// height, is logged and not rethrown.
					TraceQueue.Info(this, "Exception resizing grid " + this.Name + " :" + resizeEx.Message);
				}
			}
		}
		#endregion

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>

		protected override void Dispose(bool disposing)
		{
			if (disposing) 
			{
				if (components != null) 
				{
					// The container disposes the components registered with it, including the
					// command manager.
					components.Dispose();
				}
			}
			base.Dispose(disposing) ;
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.grid = new SourceGrid2.Grid();
			this.cmProxy = new ContextMenu();
			this.cmdMgr = new Janus.Windows.UI.CommandBars.UICommandManager(this.components);
			this.BottomRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
			this.Delete = new Janus.Windows.UI.CommandBars.UICommand("Delete");
			this.Cut = new Janus.Windows.UI.CommandBars.UICommand("Cut");
			this.Paste = new Janus.Windows.UI.CommandBars.UICommand("Paste");
			this.Copy = new Janus.Windows.UI.CommandBars.UICommand("Copy");
			this.cmGrid = new Janus.Windows.UI.CommandBars.UIContextMenu();
			this.Cut1 = new Janus.Windows.UI.CommandBars.UICommand("Cut");
			this.Paste1 = new Janus.Windows.UI.CommandBars.UICommand("Paste");
			this.Copy1 = new Janus.Windows.UI.CommandBars.UICommand("Copy");
			this.Separator1 = new Janus.Windows.UI.CommandBars.UICommand("Separator");
			this.Delete1 = new Janus.Windows.UI.CommandBars.UICommand("Delete");
			this.LeftRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
			this.RightRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
			this.TopRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
			this.stat = new Janus.Windows.UI.StatusBar.UIStatusBar();
			this.panel1 = new ControlBaseClasses.ZenrolioRadScrollablePanel();
			((System.ComponentModel.ISupportInitialize)(this.cmdMgr)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.BottomRebar1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cmGrid)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.LeftRebar1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.RightRebar1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.TopRebar1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.panel1)).BeginInit();
			this.panel1.PanelContainer.SuspendLayout();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// grid
			// 
			this.grid.AutoSizeMinHeight = 10;
			this.grid.AutoSizeMinWidth = 10;
			this.grid.AutoStretchColumnsToFitWidth = false;
			this.grid.AutoStretchRowsToFitHeight = false;
			this.grid.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
			this.grid.ContextMenu = this.cmProxy;
			this.grid.ContextMenuStyle = SourceGrid2.ContextMenuStyle.None;
			this.grid.CustomSort = false;
			this.grid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.grid.GridToolTipActive = true;
			this.grid.Location = new System.Drawing.Point(0, 0);
			this.grid.Name = "grid";
			this.grid.Size = new System.Drawing.Size(1078, 327);
			this.grid.SpecialKeys = SourceGrid2.GridSpecialKeys.Default;
			this.grid.TabIndex = 0;
			// 
			// cmProxy
			// 
			this.cmProxy.Popup += new System.EventHandler(this.cmProxy_Popup);
			// 
			// cmdMgr
			// 
			this.cmdMgr.BottomRebar = this.BottomRebar1;
			this.cmdMgr.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this.Delete,
            this.Cut,
            this.Paste,
            this.Copy});
			this.cmdMgr.ContainerControl = this;
			this.cmdMgr.ContextMenus.AddRange(new Janus.Windows.UI.CommandBars.UIContextMenu[] {
            this.cmGrid});
			this.cmdMgr.EditContextMenu.Key = "";
			this.cmdMgr.Id = new System.Guid("e5df97a6-e0d7-41de-b9ec-4acd4e9ee641");
			this.cmdMgr.LeftRebar = this.LeftRebar1;
			this.cmdMgr.PopupSettings.StateStyles.FormatStyle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
			this.cmdMgr.PopupSettings.StateStyles.FormatStyle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
			this.cmdMgr.PopupSettings.StateStyles.HotFormatStyle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(31)))), ((int)(((byte)(115)))), ((int)(((byte)(153)))));
			this.cmdMgr.PopupSettings.StateStyles.HotFormatStyle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(235)))), ((int)(((byte)(235)))));
			this.cmdMgr.RightRebar = this.RightRebar1;
			this.cmdMgr.ShortcutBehavior = Janus.Windows.UI.CommandBars.ShortcutBehavior.Both;
			this.cmdMgr.TopRebar = this.TopRebar1;
			// 
			// BottomRebar1
			// 
			this.BottomRebar1.CommandManager = this.cmdMgr;
			this.BottomRebar1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.BottomRebar1.Location = new System.Drawing.Point(0, 0);
			this.BottomRebar1.Name = "BottomRebar1";
			this.BottomRebar1.Size = new System.Drawing.Size(0, 0);
			// 
			// Delete
			// 
			this.Delete.Key = "Delete";
			this.Delete.Name = "Delete";
			this.Delete.Text = "Delete";
			// 
			// Cut
			// 
			this.Cut.Key = "Cut";
			this.Cut.Name = "Cut";
			this.Cut.Text = "Cut";
			// 
			// Paste
			// 
			this.Paste.Key = "Paste";
			this.Paste.Name = "Paste";
			this.Paste.Text = "Paste";
			// 
			// Copy
			// 
			this.Copy.Key = "Copy";
			this.Copy.Name = "Copy";
			this.Copy.Text = "Copy";
			// 
			// cmGrid
			// 
			this.cmGrid.CommandManager = this.cmdMgr;
			this.cmGrid.Commands.AddRange(new Janus.Windows.UI.CommandBars.UICommand[] {
            this.Cut1,
            this.Paste1,
            this.Copy1,
            this.Separator1,
            this.Delete1});
			this.cmGrid.Key = "cmGrid";
			this.cmGrid.CommandClick += new Janus.Windows.UI.CommandBars.CommandEventHandler(this.OnGridCommand);
			// 
			// Cut1
			// 
			this.Cut1.Key = "Cut";
			this.Cut1.Name = "Cut1";
			// 
			// Paste1
			// 
			this.Paste1.Key = "Paste";
			this.Paste1.Name = "Paste1";
			// 
			// Copy1
			// 
			this.Copy1.Key = "Copy";
			this.Copy1.Name = "Copy1";
			// 
			// Separator1
			// 
			this.Separator1.CommandType = Janus.Windows.UI.CommandBars.CommandType.Separator;
			this.Separator1.Key = "Separator";
			this.Separator1.Name = "Separator1";
			// 
			// Delete1
			// 
			this.Delete1.Key = "Delete";
			this.Delete1.Name = "Delete1";
			// 
			// LeftRebar1
			// 
			this.LeftRebar1.CommandManager = this.cmdMgr;
			this.LeftRebar1.Dock = System.Windows.Forms.DockStyle.Left;
			this.LeftRebar1.Location = new System.Drawing.Point(0, 0);
			this.LeftRebar1.Name = "LeftRebar1";
			this.LeftRebar1.Size = new System.Drawing.Size(0, 0);
			// 
			// RightRebar1
			// 
			this.RightRebar1.CommandManager = this.cmdMgr;
			this.RightRebar1.Dock = System.Windows.Forms.DockStyle.Right;
			this.RightRebar1.Location = new System.Drawing.Point(0, 0);
			this.RightRebar1.Name = "RightRebar1";
			this.RightRebar1.Size = new System.Drawing.Size(0, 0);
			// 
			// TopRebar1
			// 
			this.TopRebar1.CommandManager = this.cmdMgr;
			this.TopRebar1.Dock = System.Windows.Forms.DockStyle.Top;
			this.TopRebar1.Location = new System.Drawing.Point(0, 0);
			this.TopRebar1.Name = "TopRebar1";
			this.TopRebar1.Size = new System.Drawing.Size(1080, 0);
			// 
			// stat
			// 
			this.stat.Location = new System.Drawing.Point(0, 329);
			this.stat.Name = "stat";
			this.stat.Size = new System.Drawing.Size(1080, 23);
			this.stat.TabIndex = 1;
			this.stat.UseThemes = false;
			this.stat.VisualStyle = Janus.Windows.UI.VisualStyle.VS2005;
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(31)))), ((int)(((byte)(31)))), ((int)(((byte)(31)))));
			this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			// 
			// panel1.PanelContainer
			// 
			this.panel1.PanelContainer.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(31)))), ((int)(((byte)(31)))), ((int)(((byte)(31)))));
			this.panel1.PanelContainer.Controls.Add(this.grid);
			this.panel1.PanelContainer.Size = new System.Drawing.Size(1078, 327);
			this.panel1.Size = new System.Drawing.Size(1080, 329);
			this.panel1.TabIndex = 2;
			this.panel1.ThemeName = "CustomDarkTheme";
			// 
			// GridBase
			// 
			this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(30)))), ((int)(((byte)(30)))));
			this.Controls.Add(this.TopRebar1);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.stat);
			this.Name = "GridBase";
			this.Size = new System.Drawing.Size(1080, 352);
			((System.ComponentModel.ISupportInitialize)(this.cmdMgr)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.BottomRebar1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cmGrid)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.LeftRebar1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.RightRebar1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.TopRebar1)).EndInit();
			this.panel1.PanelContainer.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.panel1)).EndInit();
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		protected virtual Position PositionFromDataLocation( int dataRow, int dataCol )
		{
			// Maps data coordinates to grid coordinates by the same rule as the cell setters; with
			// reverseRows data row 0 is the last grid row and the header offset is not used for
			// the row.
			int r = dataRow + headerRows;
			int c = dataCol + headerCols;
			if ( reverseRows )
				r = grid.RowsCount - 1 - dataRow;
			return new Position( r, c );
		}

		protected virtual void PositonToDataLocation( Position pos, out int dataRow, out int dataCol )
		{
			// Inverse of PositionFromDataLocation: with 6 grid rows and reverseRows, grid row 4
			// gives data row 1.
			dataCol = pos.Column - headerCols;
			dataRow = pos.Row - headerRows;
			if ( reverseRows )
				dataRow = grid.RowsCount-1- pos.Row;
		}

		protected virtual Position PositionAtPoint(int x, int y)
		{
			// x and y are screen coordinates and are turned into grid client coordinates before
			// the lookup.
			return grid.PositionAtPoint(grid.PointToClient(new Point (x, y)));
		}

		protected virtual List<T> GetSelectedValues<T>()
		{
			List<T> selValues = new List<T>();

			//Get positions
			PositionCollection selArea = Grid.Selection.GetCellsPositions();

			foreach (Position pos in selArea)
			{
				// Empty positions and values not of type T are skipped, so the list can be shorter
				// than the selection.
				object val = grid.GetCell(pos)?.GetValue(pos);
				if (val is T)
					selValues.Add((T)val);
			}
			return selValues;
		}

		protected virtual Point GetColumnStartPoint(int dataCol)
		{
			// Returns Point.Empty when dataCol is past the last column.
			if ( dataCol + this.headerCols >= grid.Columns.Count )
				return Point.Empty;
			else
			{
				int hscroll = 0;
				if ( grid.HScrollBar != null )
					hscroll = grid.HScrollBar.Value;
				// x is the column's left edge moved left by the horizontal scroll offset, and y is
				// the top of the first data row.
				return new Point( grid.Columns[dataCol + this.headerCols].Left + -hscroll, grid.Rows[headerRows].Top);
			}
		}

		protected virtual void DoGridDragDrop( object data, DragDropEffects allowedEffects )
		{		
			// A null payload starts no drag.
			if ( data == null )
				return;
			grid.ScrollablePanel.DoDragDrop( data, allowedEffects );
		}

		#region Grid Event Handling
		
		protected virtual void OnGridMouseDown(MouseEventArgs e, Cell cell)
		{
		}

		protected virtual void OnGridMouseMove(MouseEventArgs e, Cell overCell)
		{
		}

		protected virtual void OnGridMouseUp(MouseEventArgs e, Cell cell)
		{
		}

		protected virtual void OnGridDragEnter(DragEventArgs e, Cell cell)
		{
		}

		protected virtual void OnGridDragOver(DragEventArgs e, Cell cell)
		{
		}

		protected virtual void OnGridDragLeave()
		{
		}

		protected virtual void OnGridDragDrop(DragEventArgs e, Position pos)
		{
			// Subscribers get the raw grid position, which may be empty when nothing lies under
			// the drop point.
			GridDragDrop?.Invoke(e, pos);
		}

		protected virtual void OnGridCommand(object sender, Janus.Windows.UI.CommandBars.CommandEventArgs e)
		{
		}

		protected virtual void OnGridKeyPress(KeyPressEventArgs e)
		{
		}

		protected virtual void OnGridKeyDown(KeyEventArgs e)
		{
		}

		protected virtual void OnGridContextMenuPopup()
		{
		}

		protected virtual void OnGridPaint(PaintEventArgs e)
		{
		}

		protected virtual void SetDataColToCenter( int dataCol )
		{
			// Only the column part of the position is used; the row is whatever data row 0 maps
			// to.
			Position pos = PositionFromDataLocation(0, dataCol);
			if(!pos.IsEmpty())
			{
				if(grid.HScrollBar != null && pos.Column < grid.ColumnsCount)
				{
					// Scrolls so the column's left edge sits half the control width in: a column
					// at 900 in a 400 wide control gives an origin of 700, and results at or below
					// zero clamp to 0.
					int newOrigin = grid.Columns[pos.Column].Left - (Width/2);
					if ( newOrigin > 0 )
						grid.HScrollBar.Value = newOrigin;
					else
						grid.HScrollBar.Value = 0;
				}
			}
		}

		protected virtual void OnGridMouseWheel(MouseEventArgs e)
		{
		}

		#endregion

		private void grid_MouseDown(object sender, MouseEventArgs e)
		{
			// Looks up the cell under the pointer; where there is none, or it is not a Cell, the
			// hook gets null.
			Position pos = grid.PositionAtPoint( new Point( e.X, e.Y ) );

			// is there a cell at this position?
			OnGridMouseDown( e, grid.GetCell(pos) as Cell );
		}

		public Position PositionAtPoint(MouseEventArgs e)
		{
			return grid.PositionAtPoint(new Point(e.X, e.Y));
		}

		private void grid_MouseMove(object sender, MouseEventArgs e)
		{
			Position pos = grid.PositionAtPoint( new Point(e.X, e.Y ));

			// is there a cell at this position?
			Cell overCell = (Cell)grid.GetCell(pos);
			OnGridMouseMove( e, overCell );
		}

		private void grid_MouseUp(object sender, MouseEventArgs e)
		{
			Position pos = grid.PositionAtPoint( new Point( e.X, e.Y ) );

			// is there a cell at this position?
			Cell cell = (Cell)grid.GetCell(pos);
			OnGridMouseUp( e, cell );
		}

		private void grid_DragEnter(object sender, DragEventArgs e)
		{
			// Drag events carry screen coordinates, so they are converted to grid client
			// coordinates before the lookup.
			Point point = grid.PointToClient( new Point( e.X, e.Y ) );

			Position pos = grid.PositionAtPoint( point);

			// is there a cell at this position?
			Cell cell = (Cell)grid.GetCell(pos);
			OnGridDragEnter(e, cell);
		}

		private void grid_DragOver(object sender, DragEventArgs e)
		{
			Position pos = grid.PositionAtPoint( grid.PointToClient( new Point( e.X, e.Y ) ) );

			// is there a cell at this position?
			Cell cell = (Cell)grid.GetCell(pos);
			OnGridDragOver(e, cell);
		}

		private void grid_DragLeave(object sender, EventArgs e)
		{
			OnGridDragLeave();
		}

		private void grid_DragDrop(object sender, DragEventArgs e)
		{
			Position pos = grid.PositionAtPoint( grid.PointToClient( new Point( e.X, e.Y ) ) );
			// The drop passes the position, not the cell, so empty positions can still take a
			// drop.
			OnGridDragDrop(e, pos);
		}

		private void grid_KeyPress(object sender, KeyPressEventArgs e)
		{
			OnGridKeyPress(e);
		}


		private void grid_KeyDown(object sender, KeyEventArgs e)
		{
			OnGridKeyDown(e);
		}


		private void cmProxy_Popup(object sender, EventArgs e)
		{
			try
			{
				// Exceptions from the hook are logged as warnings and do not escape the popup
				// event.
				OnGridContextMenuPopup();
			}
			catch ( Exception ex )
			{
				TraceQueue.Warn(this, ex.GetType().Name +" in cmProxy_Popup: " + ex.Message );
			}
		}

		private void grid_Paint(object sender, PaintEventArgs e)
		{
			// Paint events from the inner scrollable panel are passed to the hook unchanged.
			OnGridPaint(e);
		}

		public virtual void OnUserOptionsChanged()
		{

		}

		private void grid_MouseWheel(object sender, MouseEventArgs e)
		{
			// Wheel events are taken from the grid, not from its scrollable panel.
			OnGridMouseWheel(e);
		}

		public virtual void Startup(SystemMgrClient smc)
		{ }

		public virtual void Shutdown()
		{ }

	}
}
