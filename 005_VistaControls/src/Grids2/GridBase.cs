/*
 * Hosts a grid inside a scrollable panel as a reusable Windows Forms control. The grid has a band
 * of fixed header rows and columns in front of a block of data cells, plus a thin indicator bar
 * that marks the bottom of one data row. The constructor builds the child controls and routes grid
 * events to private handlers, which forward to protected virtual hooks for subclasses. Initialize
 * must run before any sizing happens: it creates views, sizes the grid, fills placeholder cells,
 * then sets the initialized flag and calls OnResize. OnResize stretches rows and columns to the
 * client area and caches their pixel sizes in two dictionaries. The indicator and auto-scroll
 * logic read those cached row heights.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using Vista.Diagnostics;
using Janus.Windows.UI.CommandBars;
using SourceGrid3;
using SourceGrid3.Cells.Real;
using SourceGrid3.Cells.Virtual;
using Vista.Controls.Grids2.Cells;

namespace Vista.Controls.Grids2
{
	/// <summary>
	/// Subclasses supply cell content by overriding the Fill* templates and react to input through
	/// the protected virtual Grid* hooks.
	/// </summary>
	public class GridBase : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// The hover fields are refreshed on every mouse move over the grid.
		/// </summary>
		protected Point hoverPoint;
		/// <summary>
		/// The popup fields are copies of the hover fields taken when the context menu opens, so
		/// overrides still see where the menu was requested after the mouse moves on.
		/// </summary>
		protected Point popupPoint;
		protected SourceGrid3.Position hoverPosition;
		protected SourceGrid3.Position popupPosition;
		protected SourceGrid3.Cells.ICellVirtual hoverCell;
		protected SourceGrid3.Cells.ICellVirtual popupCell;
		/// <summary>
		/// Created in CreateViews and shared by every placeholder cell while showEmptyCells is
		/// true; otherwise placeholders get a null view.
		/// </summary>
		private Vista.Controls.Grids2.Cells.InfoView emptyView = null;
		public GridModifier grid;
		/// <summary>
		/// Child of the grid, moved vertically by updateIndicator; a Top of -4 parks it just above
		/// the visible area.
		/// </summary>
		protected System.Windows.Forms.Panel indicator;
		private Janus.Windows.UI.CommandBars.UICommandManager cmd;
		private Janus.Windows.UI.CommandBars.UIRebar BottomRebar1;
		private Janus.Windows.UI.CommandBars.UIRebar LeftRebar1;
		private Janus.Windows.UI.CommandBars.UIRebar RightRebar1;
		private Janus.Windows.UI.CommandBars.UIRebar TopRebar1;
		/// <summary>
		/// Set as the grid's ContextMenuStrip; its Opening event is used to show the command-bar
		/// context menu instead.
		/// </summary>
		private System.Windows.Forms.ContextMenuStrip cmProxy;
		private Janus.Windows.UI.CommandBars.UIContextMenu contextMenu;
		private System.Windows.Forms.ImageList contextMenuIcons;
		protected Vista.Controls.ControlBaseClasses.ZenrolioRadScrollablePanel panel1;
		private System.ComponentModel.IContainer components = null;
		
		/// <summary>
		/// Data-row index whose bottom edge the indicator marks; -1 means no row.
		/// </summary>
		private int indicatorPos = -1;
		
		/// <summary>
		/// Stays false until Initialize finishes; until then OnResize skips all row and column
		/// sizing.
		/// </summary>
		private bool initialized = false;
		
		/// <summary>
		/// Header counts become the grid's fixed rows and columns in Redim and are added to the
		/// data counts there.
		/// </summary>
		private int headerCols = 0;
		private int headerRows = 0;
		
		private int dataCols = 1;
		private int dataRows = 100;
		
		/// <summary>
		/// Base sizes that OnResize starts from before stretching to fill the client area.
		/// </summary>
		private int headerColWidth = 100;
		private int dataColWidth = 80;
		private int rowHeight = 30;
		
		private bool showEmptyCells = true;
		
		private Position dragStartPosition = Position.Empty; // Track where the drag started
		private Cell dragStartCell = null; // Track the cell where a drag might start

		private bool autoSizeColumns = true;
		private bool autoSizeRows = true;


		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool Initialized {
			get { return initialized; }
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int HeaderCols
		{
			get { return headerCols; }
			// Negative values are stored as 0, and the same clamp applies to the other count and
			// size setters below; new values take effect only on the next Redim or OnResize.
			set { headerCols = value >= 0 ? value : 0; }
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int HeaderRows
		{
			get { return headerRows; }
			set { headerRows = value >= 0 ? value : 0; }
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int DataCols
		{
			get { return dataCols; }
			set { dataCols = value >= 0 ? value : 0; }
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int DataRows
		{
			get { return dataRows; }
			set { dataRows = value >= 0 ? value : 0; }
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int HeaderColWidth
		{
			get { return headerColWidth; }
			set { headerColWidth = value >= 0 ? value : 0; }
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int DataColWidth
		{
			get { return dataColWidth; }
			set { dataColWidth = value >= 0 ? value : 0; }
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int RowHeight
		{
			get { return rowHeight; }
			set { rowHeight = value >= 0 ? value : 0; }
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool ShowEmptyCells {
			get { return showEmptyCells; }
			set { showEmptyCells = value; }
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Position DragStartPosition
		{
			get { return dragStartPosition; }
			set { dragStartPosition = value; }
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Cell DragStartCell
		{
			get { return dragStartCell; }
			set { dragStartCell = value; }
		}
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool AutoSizeColumns {
			get { return autoSizeColumns; }
			set { autoSizeColumns = value; }
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool AutoSizeRows {
			get { return autoSizeRows; }
			set { autoSizeRows = value; }
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public SourceGrid3.Selection Selection {
			get { return grid.Selection; }
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public PositionCollection SelectedPositions {
			get { return grid.Selection.GetCellsPositions(); }
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public CellCollection SelectedCells {
			get { return grid.Selection.GetCells(); }
		}

		/// <summary>
		/// Initialize resets this to false, so set it after Initialize.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool MultiSelectEnabled {
			get { return grid.Selection.EnableMultiSelection; }
			set { grid.Selection.EnableMultiSelection = value; }
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IndicatorVisible {
			// Also decides whether OnResize repositions the indicator after sizing rows.
			get { return indicator.Visible; }
			set { indicator.Visible = value; }
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Color IndicatorColor {
			get { return indicator.BackColor; }
			set { indicator.BackColor = value; }
		}

		/// <summary>
		/// Row index to pixel height, cleared and rebuilt in ascending index order by OnResize when
		/// autoSizeRows is on; updateIndicator and updateVScroll sum these heights to find a row's
		/// bottom edge.
		/// </summary>
		protected Dictionary<int, int> rows = new Dictionary<int, int>();
		/// <summary>
		/// Column index to pixel width, rebuilt the same way by OnResize when autoSizeColumns is
		/// on.
		/// </summary>
		protected Dictionary<int, int> colWidths = new Dictionary<int, int>();
		
		public GridBase()
		{
			InitializeComponent();

			// The indicator starts hidden and disabled.
			indicator.Visible = false;
            indicator.Enabled = false;

			// Handlers are attached here because the grid only exists once InitializeComponent has
			// run; the finalizer detaches the same set.
			grid.DragEnter += grid_DragEnter;
            grid.MouseDown += grid_MouseDown;
            grid.MouseUp += grid_MouseUp;
            grid.DragOver += grid_DragOver;
            grid.DragDrop += grid_DragDrop;
            grid.KeyDown += grid_KeyDown;
            grid.Paint += grid_Paint;
            grid.VScrollBar.Scroll += vScrollBar_Scroll;
            grid.MouseMove += grid_MouseMove;
			grid.MouseWheel += grid_MouseWheel;

			// This virtual call runs the derived override before the derived constructor body has
			// executed.
			InitializeContextMenu(contextMenu);
		}

		private void vScrollBar_Scroll(object sender, ScrollEventArgs e)
		{
			updateIndicator();
		}

		/// <summary>
		/// Errors are logged instead of thrown, so a failed indicator update does not break
		/// painting.
		/// </summary>
		private void grid_Paint(object sender, PaintEventArgs e)
        {
            try
            {
                updateIndicator();
            }
            catch (Exception ex)
            {
                TraceQueue.Error(this, ex.Message);
            }
        }

		private void grid_KeyDown(GridVirtual sender, KeyEventArgs e)
        {
            GridKeyDown(e);
        }

		private void grid_DragEnter(GridVirtual sender, DragEventArgs e)
        {
            GridDragEnter(e);
        }

		private void grid_DragDrop(GridVirtual sender, DragEventArgs e)
        {
            GridDragDrop(e);
        }

		private void grid_DragOver(GridVirtual sender, DragEventArgs e)
        {
            GridDragOver(e);
        }

		/// <summary>
		/// Drag state is cleared before the hook runs, so GridMouseUp overrides already see no drag
		/// in progress.
		/// </summary>
		private void grid_MouseUp(GridVirtual sender, MouseEventArgs e)
        {
            // Reset drag
            dragStartCell = null;
            dragStartPosition = Position.Empty;

            GridMouseUp(e);
        }

		void grid_MouseDown(GridVirtual sender, MouseEventArgs e)
		{
            GridMouseDown(e);
		}

		/// <summary>
		/// The hover point, position and cell are cached before the hook, so overrides and
		/// cmProxy_Opening can read them; hoverCell is null when the pointer is over no cell.
		/// </summary>
		private void grid_MouseMove(GridVirtual sender, MouseEventArgs e)
        {
            hoverPoint = new Point(e.X, e.Y);
            hoverPosition = grid.PositionAtPoint(hoverPoint);
            if (hoverPosition != Position.Empty)
                hoverCell = grid.GetCell(hoverPosition);
            else
                hoverCell = null;

            GridMouseMove(e);
        }


		/// <summary>
		/// The indicator is repositioned before the wheel hook runs.
		/// </summary>
		private void grid_MouseWheel(GridVirtual sender, MouseEventArgs e)
        {
			updateIndicator();
			GroupMouseWheel(e);
        }

        public void SetGridLines(bool scrollToCellOnSelection, bool showHorizontalGridLines, bool showVerticalGridLines, int gridLineAlpha, Color gridLineColor, int gridLineWidth)
        {
			grid.ScrollToCellOnSelection = scrollToCellOnSelection;
			grid.ShowHorizontalGridLines = showHorizontalGridLines;
            grid.ShowVerticalGridLines = showVerticalGridLines;
			grid.GridLineAlpha = gridLineAlpha;
            grid.GridLineColor = gridLineColor;
            grid.GridLineWidth = gridLineWidth;
        }

        /// <summary>
        /// The Grid* methods below are empty defaults for subclasses to override.
        /// </summary>
        protected virtual void GridMouseDown(MouseEventArgs e)
        {
            
        }

        protected virtual void GridDragEnter(DragEventArgs e)
        {
            
        }

        protected virtual void GridDragOver(DragEventArgs  e)
        {
           
        }

        protected virtual void GridDragDrop(DragEventArgs  e)
        {
            
        }

        protected virtual void GridKeyDown(KeyEventArgs e)
        {

        }
        protected virtual void GridMouseUp(MouseEventArgs e)
        {

        }

        protected virtual void GridMouseMove(MouseEventArgs e)
        {

        }

        protected virtual void GroupMouseWheel(MouseEventArgs e)
        {

        }

        /// <summary>
        /// Expects a point in the grid's client coordinates.
        /// </summary>
        protected Position getPositionFromMousePosition(Point pt) {
            return grid.PositionAtPoint(pt);
        }

        /// <summary>
        /// Drag event coordinates are screen coordinates, so they are converted to grid client
        /// coordinates first.
        /// </summary>
        protected Position getPositionFromMousePosition(DragEventArgs e) {
            Point pt = grid.PointToClient(new Point(e.X, e.Y));
            return getPositionFromMousePosition(pt);
        }

        /// <summary>
        /// Returns null when the cell at that point is missing or is not a Cell.
        /// </summary>
        protected Cell getCellFromMousePosition(Point pt) {
            return grid.GetCell(grid.PositionAtPoint(pt)) as Cell;
        }

        protected Cell getCellFromMousePosition(DragEventArgs e) {
            Position pos = getPositionFromMousePosition(e);
            return grid.GetCell(pos) as Cell;
        }

		/// <summary>
		/// Keeps the grid background in step with the control's background.
		/// </summary>
		void gridBase_BackColorChanged(object sender, EventArgs e)
		{
			grid.BackColor = this.BackColor;
		}

		/// <summary>
		/// The order matters: FillCells uses the emptyView made by CreateViews and loops over the
		/// dimensions set by Redim, and initialized must be true before OnResize will size
		/// anything.
		/// </summary>
		public virtual void Initialize() {
			initialized = false;

			// initialize grid
			grid.Dock = System.Windows.Forms.DockStyle.None;
			panel1.Dock = DockStyle.Fill;
			panel1.ThemeName = "VisualStudio2012Dark";
			grid.BackColor = this.BackColor;
			this.BackColorChanged += gridBase_BackColorChanged;
			
			// set selection-behavior
			grid.Selection.EnableMultiSelection = false;
			// Clicking a cell selects its whole row.
			grid.Selection.SelectionMode = GridSelectionMode.Row;
			
			// create views for cells
			CreateViews();
			
			// set number of rows and cols
			Redim();
			
			// fill cells with content
			FillCells();

			// Initialize indicator
			initializeIndicator();
			
			initialized = true;
			
			OnResize(EventArgs.Empty);
		}
		
		/// <summary>
		/// Takes absolute grid coordinates and returns a cell only inside the fixed header band and
		/// within the grid's bounds; otherwise it returns null.
		/// </summary>
		protected virtual Cell GetHeaderCell(int row, int col)
		{
			if (row < grid.FixedRows || col < grid.FixedColumns)
			{
				if(row < grid.RowsCount && col < grid.ColumnsCount)
					return grid[ row, col];
				else
					return null;
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Data coordinates are offset by the fixed counts; with one fixed row and one fixed
		/// column, data (0,0) reads grid cell (1,1).
		/// </summary>
		protected virtual Cell GetDataCell(int dataRow, int dataCol)
		{
			int row = dataRow + grid.FixedRows;
			int col = dataCol + grid.FixedColumns;
			
			
			if (row < grid.RowsCount && col < grid.ColumnsCount)
			{
				return grid[ row, col];
			}
			else
			{
				return null;
			}
		}

		protected virtual Cell GetCell(Position pos) {
			return grid.GetCell(pos) as Cell;
		}

		/// <summary>
		/// Positions outside the header band are ignored without error.
		/// </summary>
		protected virtual void SetHeaderCell(int row, int col, Cell cell)
		{
			if (row < grid.FixedRows || col < grid.FixedColumns)
			{
				grid[ row, col] = cell;
			}
		}

		protected virtual void SetDataCell(int dataRow, int dataCol, Cell cell)
		{
			SetDataCell(dataRow, dataCol, cell, 1, 1);
		}

		/// <summary>
		/// A span is applied only if it fits. With 10 rows, a cell at grid row 8 with rowSpan 3
		/// gives 11 &gt; 10, so RowSpan is left as is. A null cell removes the existing cell, and
		/// any exception is logged rather than thrown.
		/// </summary>
		protected virtual void SetDataCell(int dataRow, int dataCol, Cell cell, int rowSpan, int colSpan)
		{
			int row = dataRow + grid.FixedRows;
			int col = dataCol + grid.FixedColumns;

            if (row < 0 || col < 0 || colSpan < 1) return;

			if (row < grid.RowsCount && col < grid.ColumnsCount)
			{
				try
				{
                    if(cell != null)
                    {
                        grid[row, col] = cell;
                        if (row + rowSpan <= grid.RowsCount)
                            cell.RowSpan = rowSpan;

                        if (col + colSpan <= grid.ColumnsCount)
                            cell.ColumnSpan = colSpan;
                    }
                    else
                    {
                        grid.RemoveCell(row, col);
                    }
				}catch(Exception ex)
                {
                    TraceQueue.Error(this, "Exception in SetDataCell: "+ex.Message);
                }
			}
		}

		/// <summary>
		/// Override to build further views; keep the base call so emptyView exists for the default
		/// fill templates.
		/// </summary>
		protected virtual void CreateViews() {
			emptyView = new Vista.Controls.Grids2.Cells.InfoView();
		}

        #region Templates
        /// <summary>
        /// Walks the grid column by column. Cells in the fixed band go to FillHeaderCell with
        /// absolute coordinates, and the rest go to FillDataCell with data-relative coordinates.
        /// Everything is repainted afterwards.
        /// </summary>
        public virtual void FillCells()
		{
			for (int col = 0; col < grid.ColumnsCount; col++)
			{
				for (int row = 0; row < grid.RowsCount; row++) {
                    if (row < grid.FixedRows || col < grid.FixedColumns)
                        FillHeaderCell(row, col);
                    else if (row < grid.RowsCount && col < grid.ColumnsCount)
                        FillDataCell(row - grid.FixedRows, col - grid.FixedColumns); 
				}
			}
			
			grid.InvalidateCells();
		}
		
		/// <summary>
		/// Default template: a placeholder EmptyCell labelled with coordinates and carrying
		/// dataRow, drawn with emptyView only when showEmptyCells is set.
		/// </summary>
		public virtual void FillDataCell(int dataRow, int dataCol)
		{
			string t = "(" + (dataRow - headerRows).ToString() + "," + (dataCol - headerCols).ToString() + ")";
			InfoView view = null;
			if (showEmptyCells)
				view = emptyView;

			Cell dataCell = new Vista.Controls.Grids2.Cells.EmptyCell(view, new InfoBase(t, dataRow));

			SetDataCell(dataRow, dataCol, dataCell);

		}
		
		/// <summary>
		/// Same placeholder as FillDataCell, but labelled with absolute coordinates and placed
		/// through SetHeaderCell.
		/// </summary>
		public virtual void FillHeaderCell(int row, int col)
		{
			string t = "(" + row.ToString() + "," + col.ToString() + ")";
			InfoView view = null;
			if (showEmptyCells)
				view = emptyView;

			Cell dataCell = new Vista.Controls.Grids2.Cells.EmptyCell(view, new InfoBase(t, row));

			SetHeaderCell(row, col, dataCell);
		}
        
        /// <summary>
        /// Registers a command with the command manager under the given key and display text.
        /// </summary>
        protected virtual void AddCommand(string cmd, string text) {
            this.cmd.Commands.Add(new UICommand(cmd, text));
        }

        /// <summary>
        /// Out-of-range rows clear the indicator to -1. When the user setting asks the view to
        /// follow, it scrolls first, so the indicator is placed against the new scroll value.
        /// </summary>
        public void SetIndicatorToRowBottom(int dataRow) {
			if (dataRow < 0 || dataRow >= grid.RowsCount) {
				indicatorPos = -1;
			}
			else {
				indicatorPos = dataRow;
			}
            if (GlobalSettings.User.ScriptViewFollows)
                updateVScroll();
            updateIndicator();
		}

        /// <summary>
        /// Combines the cell's absolute location with its size.
        /// </summary>
        public Rectangle GetCellAbsolute(Cell cell)
        {
            return new Rectangle(cell.LocationAbsolute, cell.Size);
        }

		#endregion
		
		#region Members
		
        /// <summary>
        /// Example: 100 data rows plus 1 header row gives 101 grid rows, the first of them fixed,
        /// which is the offset the data-cell helpers rely on.
        /// </summary>
        public void Redim()
		{
			grid.Redim(dataRows + headerRows, dataCols + headerCols);
			grid.FixedColumns = headerCols;
			grid.FixedRows = headerRows;
			
			OnResize(EventArgs.Empty);
		}

		public void DoResize()
		{
			OnResize(EventArgs.Empty);
		}

		/// <summary>
		/// Before Initialize, nothing else happens here, not even the base resize.
		/// </summary>
		protected override void OnResize(EventArgs e)
		{
			if(initialized)
				base.OnResize(e);
			
			int width = 0;
			int height = 0;
			
			bool showScroll = false;

			// Rows are stretched to fill the client height. Example: rowHeight 30, 10 rows, client
			// 345 gives overplus 45, remainder 4 and rowRemainder 5. Each row becomes 34 and the
			// last 39, which adds up to 345.
			if(initialized && autoSizeRows)
			{
				rows.Clear();
				int newrowHeight = rowHeight;
				int clientSize = this.ClientSize.Height;
				int totalSize = newrowHeight * (dataRows + headerRows);
				int overplus = 0;
				int remainder = 0;
				int rowRemainder = 0;
				if(totalSize < clientSize)
				{
					// Extend the rows
					overplus = clientSize - totalSize;
					remainder = overplus / (headerRows+dataRows);
					rowRemainder = overplus % (headerRows+dataRows);
					newrowHeight += remainder;
				}
				else if(totalSize > clientSize)
				{
					// Set up Vertical ScrollBar
					showScroll = true;
					if (this.grid.VerticalScroll.Value >= clientSize && clientSize > this.grid.VerticalScroll.Minimum)
						this.grid.VerticalScroll.Value = clientSize - 1;
					this.grid.VerticalScroll.Maximum = clientSize;
				}

				// Initialize the rows
				for (int rowIndex = 0; rowIndex < grid.RowsCount; rowIndex++)
				{
					// The last row takes the leftover pixels so the total equals the client height
					// exactly.
					if(rowIndex == grid.RowsCount-1)
						rows.Add(rowIndex, newrowHeight + rowRemainder);
					else
						rows.Add(rowIndex, newrowHeight);
				}

				for (int i = 0; i < rows.Count; i++)
				{
					grid.Rows.SetHeight(i, rows[i]);
					height += rows[i];
				}

				if (IndicatorVisible)
                {
					updateIndicator();
                }
			}
			// Twenty pixels are reserved for the vertical scroll bar when rows overflow.
			if(initialized && autoSizeColumns)
			{
				colWidths.Clear();
				int newColWidth = dataColWidth;
				int clientSize = this.ClientSize.Width;
				if (showScroll)
					clientSize -= 20;
				int totalSize = headerCols * headerColWidth + dataCols * dataColWidth;
				int overplus = 0;
				int remainder = 0;
				int colRemainder = 0;

	

				// Example: 1 header column at 100 and 3 data columns at 80 total 340. With a
				// client width of 400, overplus is 60 and remainder 15, so the widths become 115,
				// 95, 95 and 95.
				if (totalSize < clientSize)
				{
					// Extend the cols
					overplus = clientSize - totalSize;
					remainder = overplus / (headerCols + dataCols);
					colRemainder = overplus % (headerCols + dataCols);
				}
				else
				{
					newColWidth = (clientSize - this.HeaderColWidth) / this.dataCols; 
					colRemainder = (clientSize - this.HeaderColWidth) % this.dataCols;
				}
				
				// A lone column takes the whole client width.
				if (grid.ColumnsCount == 1)
				{
					colWidths.Add(0, clientSize);
				}
				else
				{
					for (int colIndex = 0; colIndex < grid.ColumnsCount; colIndex++)
					{
						if (colIndex == grid.ColumnsCount - 1)
							colWidths.Add(colIndex, colIndex < grid.FixedColumns ? headerColWidth + remainder + colRemainder : newColWidth + remainder + colRemainder);
						else
							colWidths.Add(colIndex, colIndex < grid.FixedColumns ? headerColWidth + remainder : newColWidth + remainder);
					}
				}

				for (int i = 0; i < colWidths.Count; i++)
				{
					// Unless auto-fit is on, columns after the first are raised to the user's
					// minimum width, which can make the total wider than the client area.
					if (!GlobalSettings.User.ScriptAutoFitColumnsToClientWidth && colWidths[i] < GlobalSettings.User.ScriptMinimumColumnWidth && i > 0)
						colWidths[i] = GlobalSettings.User.ScriptMinimumColumnWidth;
					grid.Columns.SetWidth(i, colWidths[i]);
					width += colWidths[i];
				}
			}
			
			// The grid is sized to the summed widths and heights so the surrounding panel can
			// scroll when they exceed it.
			if (initialized && autoSizeColumns)
				grid.Width = width;
			if (initialized && autoSizeRows)
				grid.Height = height;
		}

		public virtual void AddDummyContent() {
        }
		
		/// <summary>
		/// The indicator sits in front of the cells, is 4 pixels tall and starts at the left edge;
		/// updateIndicator sets its Top and width.
		/// </summary>
		private void initializeIndicator()
		{
            indicator.BringToFront();
            indicator.Height = 4;
            indicator.Left = 0;
		}

		/// <summary>
		/// Sums cached heights up to and including the indicated row, which gives its bottom edge.
		/// It then scrolls so that edge sits at half the control's height. Example: 30-pixel rows,
		/// 1 header row, indicatorPos 9 give 330; with Height 200 the scroll value is 230.
		/// </summary>
		private void updateVScroll()
		{
			if (indicatorPos < 0)
			{
				grid.VScrollBar.Value = 0;
			}
			else
			{
				int i = 0;
				// Calculate vScroll to set Indicator in the middle of grid
				foreach (int rowIndex in rows.Keys)
				{
					i += rows[rowIndex];
					if (rowIndex == indicatorPos + HeaderRows)
					{
						break;
					}
				}
				if (i > this.Height / 2)
				{
					grid.VScrollBar.Value = i - this.Height / 2;
				}
				else
				{
					grid.VScrollBar.Value = 0;
				}
			}
		}

		/// <summary>
		/// Calls from other threads are re-run on the UI thread once the handle exists.
		/// </summary>
		private void updateIndicator()
		{
			if (this.InvokeRequired && this.Created)
			{
				// We are on the wrong thread
				this.Invoke(new MethodInvoker(updateIndicator));
				return;
			}

			int offset, i;
            // The indicator is parked off-screen when the target row lies outside the grid or the
            // control has no width.
            if (indicatorPos + HeaderRows >= grid.RowsCount || indicatorPos + HeaderRows < 0 || this.ClientSize.Width == 0)
            {
                indicator.Top = -4;
            }
            else
            {
                // offset is the height of the header band, summed from the cached row heights.
                offset = 0;
                for (i = 0; i < HeaderRows; i++)
                    offset += rows[i];


                // y is the bottom edge of the indicated row in unscrolled coordinates.
                int y = 0;
                // Calculate Y-Position at cached indicatorPos
                foreach (int key in rows.Keys)
                {
                    y += rows[key];
                    if (key == indicatorPos + HeaderRows)
                    {
                        break;
                    }
                }

                // The indicator is hidden when no row is set or the row's bottom has scrolled up
                // behind the header band.
                if (indicatorPos == -1 || y - grid.VScrollBar.Value < offset)
                {
                    indicator.Top = -4;
                }
                else
                {
                    // With the scroll bar shown, the width leaves 17 pixels for the bar and y is
                    // shifted by the scroll value.
                    if (grid.VScrollBarVisible)
                    {
                        indicator.Width = panel1.ClientRectangle.Width - 17;
                        indicator.Top = y - grid.VScrollBar.Value;
                    }
                    else
                    {
                        indicator.Width = panel1.ClientRectangle.Width;
                        indicator.Top = y;
                    }
                }
            }
		}

		/// <summary>
		/// Hook for subclasses to add items to the context menu, called once from the constructor.
		/// </summary>
		protected virtual void InitializeContextMenu(UIContextMenu menu) {

        }

        private void contextMenu_CommandClick(object sender, CommandEventArgs e) {
            ContextMenuCommandClick(e);
        }

        /// <summary>
        /// Receives clicks on context-menu commands; the default does nothing.
        /// </summary>
        protected virtual void ContextMenuCommandClick(CommandEventArgs e) {

        }

        /// <summary>
        /// Copies the hover state into the popup fields, lets subclasses adjust the menu, then
        /// shows the command-bar menu over this control. Failures are logged.
        /// </summary>
        private void cmProxy_Opening(object sender, CancelEventArgs e) {
            try
            {
                popupPoint = hoverPoint;
                popupPosition = hoverPosition;
                popupCell = hoverCell;
                ContextMenuPopup(contextMenu);
                contextMenu.Show(this);
            }
            catch(Exception ex)
            {
                TraceQueue.Error(this, "Exception in cmProxy_Opening: "+ex.Message);
            }
        }

        protected virtual void ContextMenuPopup(UIContextMenu menu) {
            
        }

		#endregion

        #region Destructor

        /// <summary>
        /// Detaches the grid handlers attached in the constructor.
        /// </summary>
        ~GridBase()
        {
            grid.DragEnter -= grid_DragEnter;
            grid.MouseDown -= grid_MouseDown;
            grid.MouseUp -= grid_MouseUp;
            grid.DragOver -= grid_DragOver;
            grid.DragDrop -= grid_DragDrop;
            grid.KeyDown -= grid_KeyDown;
            grid.Paint -= grid_Paint;
            grid.VScrollBar.Scroll -= vScrollBar_Scroll;
            grid.MouseMove -= grid_MouseMove;
            grid.MouseWheel -= grid_MouseWheel;
        }
        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Disposing the container also disposes the components registered with it: the proxy
        /// strip, the command manager and the icon list.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the child controls: the grid inside panel1, the indicator inside the grid, and
        /// cmProxy as the grid's context strip. It also sets up a command manager that owns the
        /// context menu and its icon list. Only panel1 and the top rebar are added to this control,
        /// and layout stays suspended until the end.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GridBase));
            this.cmProxy = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.cmd = new Janus.Windows.UI.CommandBars.UICommandManager(this.components);
            this.BottomRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
            this.contextMenu = new Janus.Windows.UI.CommandBars.UIContextMenu();
            this.contextMenuIcons = new System.Windows.Forms.ImageList(this.components);
            this.LeftRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
            this.RightRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
            this.TopRebar1 = new Janus.Windows.UI.CommandBars.UIRebar();
            this.grid = new GridModifier();
            this.indicator = new System.Windows.Forms.Panel();
            this.panel1 = new Vista.Controls.ControlBaseClasses.ZenrolioRadScrollablePanel();
            ((System.ComponentModel.ISupportInitialize)(this.cmd)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.BottomRebar1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.contextMenu)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LeftRebar1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.RightRebar1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TopRebar1)).BeginInit();
            this.grid.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // cmProxy
            // 
            this.cmProxy.Name = "contextMenu";
            this.cmProxy.Size = new System.Drawing.Size(61, 4);
            this.cmProxy.Opening += new System.ComponentModel.CancelEventHandler(this.cmProxy_Opening);
            // 
            // cmd
            // 
            this.cmd.BottomRebar = this.BottomRebar1;
            this.cmd.CommandsStateStyles.HotFormatStyle.BackColor = System.Drawing.Color.FromArgb(31, 115, 153);
            this.cmd.CommandsStateStyles.HotFormatStyle.ForeColor = System.Drawing.Color.FromArgb(235, 235, 235);
            this.cmd.ContainerControl = this;
            this.cmd.ContextMenus.AddRange(new Janus.Windows.UI.CommandBars.UIContextMenu[] {
            this.contextMenu});
            this.cmd.EditContextMenu.Key = "";
            this.cmd.Id = new System.Guid("42aed61d-28b1-4090-9f41-c9e234219b5c");
            this.cmd.ImageList = this.contextMenuIcons;
            this.cmd.LeftRebar = this.LeftRebar1;
            this.cmd.PopupSettings.StateStyles.FormatStyle.BackColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.cmd.PopupSettings.StateStyles.FormatStyle.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.cmd.PopupSettings.StateStyles.HotFormatStyle.BackColor = System.Drawing.Color.FromArgb(31, 115, 153);
            this.cmd.PopupSettings.StateStyles.HotFormatStyle.ForeColor = System.Drawing.Color.FromArgb(235, 235, 235);
            this.cmd.PopupSettings.StateStyles.PressedFormatStyle.BackColor = System.Drawing.Color.FromArgb(31, 115, 153);
            this.cmd.PopupSettings.StateStyles.PressedFormatStyle.ForeColor = System.Drawing.Color.FromArgb(235, 235, 235);
            this.cmd.PopupSettings.StateStyles.SelectedFormatStyle.BackColor = System.Drawing.Color.FromArgb(31, 115, 153);
            this.cmd.PopupSettings.StateStyles.SelectedFormatStyle.ForeColor = System.Drawing.Color.FromArgb(235, 235, 235);
            this.cmd.RightRebar = this.RightRebar1;
            this.cmd.TopRebar = this.TopRebar1;
            this.cmd.UseThemes = false;
            this.cmd.VisualStyle = Janus.Windows.UI.VisualStyle.VS2005;
            // 
            // BottomRebar1
            // 
            this.BottomRebar1.CommandManager = this.cmd;
            this.BottomRebar1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.BottomRebar1.Location = new System.Drawing.Point(0, 241);
            this.BottomRebar1.Name = "BottomRebar1";
            this.BottomRebar1.Size = new System.Drawing.Size(905, 0);
            // 
            // contextMenu
            // 
            this.contextMenu.CommandManager = this.cmd;
            this.contextMenu.Key = "contextMenu";
            this.contextMenu.CommandClick += new Janus.Windows.UI.CommandBars.CommandEventHandler(this.contextMenu_CommandClick);
            // 
            // contextMenuIcons
            // 
            this.contextMenuIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("contextMenuIcons.ImageStream")));
            this.contextMenuIcons.TransparentColor = System.Drawing.Color.Transparent;
            this.contextMenuIcons.Images.SetKeyName(0, "add.png");
            this.contextMenuIcons.Images.SetKeyName(1, "deleteElement.png");
            this.contextMenuIcons.Images.SetKeyName(2, "copy.png");
            this.contextMenuIcons.Images.SetKeyName(3, "arrow_down_blue.png");
            this.contextMenuIcons.Images.SetKeyName(4, "wrench.png");
            this.contextMenuIcons.Images.SetKeyName(5, "exit.png");
            this.contextMenuIcons.Images.SetKeyName(6, "clipboard_next.png");
            this.contextMenuIcons.Images.SetKeyName(7, "media_play.png");
            this.contextMenuIcons.Images.SetKeyName(8, "media_stop.png");
            this.contextMenuIcons.Images.SetKeyName(9, "navigate_end.png");
            this.contextMenuIcons.Images.SetKeyName(10, "media_stop_red.png");
            this.contextMenuIcons.Images.SetKeyName(11, "paint_brush2.png");
            this.contextMenuIcons.Images.SetKeyName(12, "opmon_overlay.png");
            this.contextMenuIcons.Images.SetKeyName(13, "refresh.png");
            this.contextMenuIcons.Images.SetKeyName(14, "undo.png");
            this.contextMenuIcons.Images.SetKeyName(15, "redo.png");
            this.contextMenuIcons.Images.SetKeyName(16, "addKeyframe.png");
            this.contextMenuIcons.Images.SetKeyName(17, "removeKeyframe.png");
            this.contextMenuIcons.Images.SetKeyName(18, "gear_run.png");
            this.contextMenuIcons.Images.SetKeyName(19, "disableElement.png");
            this.contextMenuIcons.Images.SetKeyName(20, "table_row.png");
            this.contextMenuIcons.Images.SetKeyName(21, "view.png");
            this.contextMenuIcons.Images.SetKeyName(22, "paste.png");
            // 
            // LeftRebar1
            // 
            this.LeftRebar1.CommandManager = this.cmd;
            this.LeftRebar1.Dock = System.Windows.Forms.DockStyle.Left;
            this.LeftRebar1.Location = new System.Drawing.Point(0, 0);
            this.LeftRebar1.Name = "LeftRebar1";
            this.LeftRebar1.Size = new System.Drawing.Size(0, 241);
            // 
            // RightRebar1
            // 
            this.RightRebar1.CommandManager = this.cmd;
            this.RightRebar1.Dock = System.Windows.Forms.DockStyle.Right;
            this.RightRebar1.Location = new System.Drawing.Point(905, 0);
            this.RightRebar1.Name = "RightRebar1";
            this.RightRebar1.Size = new System.Drawing.Size(0, 241);
            // 
            // TopRebar1
            // 
            this.TopRebar1.CommandManager = this.cmd;
            this.TopRebar1.Dock = System.Windows.Forms.DockStyle.Top;
            this.TopRebar1.Location = new System.Drawing.Point(0, 0);
            this.TopRebar1.Name = "TopRebar1";
            this.TopRebar1.Size = new System.Drawing.Size(911, 0);
            // 
            // grid
            // 
            this.grid.BackColor = System.Drawing.Color.FromArgb(30, 30, 30);
            this.grid.ContextMenuStrip = this.cmProxy;
            this.grid.Controls.Add(this.indicator);
            this.grid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grid.GridToolTipActive = true;
            this.grid.Location = new System.Drawing.Point(0, 0);
            this.grid.Name = "grid";
            this.grid.Size = new System.Drawing.Size(911, 295);
            this.grid.SpecialKeys = SourceGrid3.GridSpecialKeys.Arrows | SourceGrid3.GridSpecialKeys.Tab | SourceGrid3.GridSpecialKeys.PageDownUp | SourceGrid3.GridSpecialKeys.Enter | SourceGrid3.GridSpecialKeys.Escape | SourceGrid3.GridSpecialKeys.Control | SourceGrid3.GridSpecialKeys.Shift;
            this.grid.StyleGrid = null;
            this.grid.TabIndex = 0;
            // 
            // indicator
            // 
            this.indicator.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.indicator.BackColor = System.Drawing.Color.FromArgb(255, 255, 128);
            this.indicator.ForeColor = System.Drawing.Color.Red;
            this.indicator.Location = new System.Drawing.Point(5, 105);
            this.indicator.Name = "indicator";
            this.indicator.Size = new System.Drawing.Size(905, 10);
            this.indicator.TabIndex = 4;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.grid);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(911, 295);
            this.panel1.TabIndex = 2;
            // 
            // GridBase
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.TopRebar1);
            this.Name = "GridBase";
            this.Size = new System.Drawing.Size(911, 295);
            ((System.ComponentModel.ISupportInitialize)(this.cmd)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.BottomRebar1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.contextMenu)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.LeftRebar1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.RightRebar1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TopRebar1)).EndInit();
            this.grid.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
