// Stand-in for SourceGrid 3 (namespace SourceGrid3 and below): a grid of real cells drawn by
// views, with controllers for the mouse and keys, selection and the events the SourceGrid3 grids
// of this project handle. Written from this project's callers.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevAge.Drawing;
using SourceGrid3.Cells;
using SourceLibrary.Drawing;
using RowInfoCollection = SourceGrid2.RowInfoCollection;
using ColumnInfoCollection = SourceGrid2.ColumnInfoCollection;

namespace SourceGrid3
{
    /// <summary>Base of a grid's rows: the height of each row.</summary>
    public abstract class RowsBase : SourceGrid2.LineCollection<SourceGrid2.RowInfo>
    {
        protected RowsBase(SourceGrid2.GridEngine grid, int defaultSize) : base(grid, defaultSize) { }
        public int GetHeight(int row) => GetSize(row);
    }

    /// <summary>Base of a grid's columns: the width of each column.</summary>
    public abstract class ColumnsBase : SourceGrid2.LineCollection<SourceGrid2.ColumnInfo>
    {
        protected ColumnsBase(SourceGrid2.GridEngine grid, int defaultSize) : base(grid, defaultSize) { }
        public int GetWidth(int col) => GetSize(col);
    }

    public struct Position : IEquatable<Position>
    {
        public static readonly Position Empty = new Position(-1, -1);
        public Position(int row, int column) { Row = row; Column = column; }
        public int Row { get; }
        public int Column { get; }
        public bool IsEmpty() => Row < 0 || Column < 0;
        public bool Equals(Position p) => p.Row == Row && p.Column == Column;
        public override bool Equals(object obj) => obj is Position p && Equals(p);
        public override int GetHashCode() => Row * 7919 + Column;
        public static bool operator ==(Position a, Position b) => a.Equals(b);
        public static bool operator !=(Position a, Position b) => !a.Equals(b);
        public override string ToString() => Row + ";" + Column;
    }

    /// <summary>A cell at its place in a grid, as given to views and controllers.</summary>
    public struct CellContext
    {
        public CellContext(GridVirtual grid, Position position, ICellVirtual cell) { Grid = grid; Position = position; Cell = cell; }
        public GridVirtual Grid { get; }
        public Position Position { get; }
        public ICellVirtual Cell { get; }
        public object Value { get => Cell?.GetValue(Position); set => Cell?.SetValue(Position, value); }
        public string DisplayText => Value?.ToString() ?? string.Empty;
    }

    public class PositionCollection : List<Position> { }
    public class CellCollection : List<ICellVirtual> { }

    public enum GridSelectionMode { Cell, Row, Column }
    public enum GridSubPanelType { DataCells, FixedTop, FixedLeft, FixedTopLeft }
    [Flags] public enum GridSpecialKeys { None = 0, Arrows = 1, Tab = 2, PageDownUp = 4, Enter = 8, Escape = 16, Control = 32, Shift = 64, Delete = 128, Default = Arrows | Tab | PageDownUp | Enter | Escape | Control | Shift | Delete }

    public delegate void GridMouseEventHandler(GridVirtual sender, MouseEventArgs e);
    public delegate void GridKeyEventHandler(GridVirtual sender, KeyEventArgs e);
    public delegate void GridDragEventHandler(GridVirtual sender, DragEventArgs e);

    /// <summary>One of the four parts a grid paints: the scrolled cells, the fixed rows, the fixed columns, the corner.</summary>
    public class GridSubPanel
    {
        /// <summary>
        /// A sub panel here is a plain object that only names its part of the grid and takes no
        /// input or painting of its own; in SourceGrid 3 each sub panel is a control placed inside
        /// the grid.
        /// </summary>
        internal GridSubPanel(GridVirtual grid, GridSubPanelType type) { Grid = grid; SubPanelType = type; }
        public GridVirtual Grid { get; }
        public GridSubPanelType SubPanelType { get; }
    }

    /// <summary>A set of cells.</summary>
    public abstract class RangeRegion
    {
        public abstract PositionCollection GetCellsPositions();
        public abstract bool Contains(Position position);
    }

    /// <summary>The selected cells of a grid.</summary>
    public class Selection : RangeRegion
    {
        readonly GridVirtual grid;
        GridSelectionMode mode;
        internal Selection(GridVirtual grid) { this.grid = grid; }
        public bool EnableMultiSelection { get => grid.MultiSelection; set => grid.MultiSelection = value; }
        public GridSelectionMode SelectionMode { get => mode; set { mode = value; grid.SelectMode = (int)value; } }
        public Color BackColor { get; set; } = Color.FromArgb(80, SystemColors.Highlight);
        public event EventHandler SelectionChanged { add => grid.SelectionChanged += value; remove => grid.SelectionChanged -= value; }
        public void Add(Position p) => grid.SelectAdd(p.Row, p.Column);
        public void Remove(Position p) => grid.SelectRemove(p.Row, p.Column);
        public void Clear() => grid.SelectClear();
        public override bool Contains(Position p) => !p.IsEmpty() && grid.IsSelected(p.Row, p.Column);
        public int Count => grid.Selected.Count;
        public Position ActivePosition => grid.FocusRow < 0 ? Position.Empty : new Position(grid.FocusRow, grid.FocusCol);
        public override PositionCollection GetCellsPositions()
        {
            var l = new PositionCollection();
            foreach (var (r, c) in grid.SelectedCells()) l.Add(new Position(r, c));
            return l;
        }
        public CellCollection GetCells()
        {
            var l = new CellCollection();
            foreach (var (r, c) in grid.SelectedCells()) { var cell = grid.GetCell(r, c); if (cell != null) l.Add(cell); }
            return l;
        }
    }

    /// <summary>Grid whose cells are given by GetCell, painted on the grid itself.</summary>
    public abstract class GridVirtual : SourceGrid2.GridEngine
    {
        readonly ToolTip toolTip = new ToolTip();
        readonly GridSubPanel[] panels;
        ICellVirtual hoverCell; Position hoverPos = Position.Empty;

        protected GridVirtual()
        {
            AddScrollBars();
            Selection = new Selection(this);
            panels = new[] { new GridSubPanel(this, GridSubPanelType.DataCells), new GridSubPanel(this, GridSubPanelType.FixedTop),
                new GridSubPanel(this, GridSubPanelType.FixedLeft), new GridSubPanel(this, GridSubPanelType.FixedTopLeft) };
        }

        /// <summary>
        /// This stub paints every cell straight onto the grid control, while SourceGrid 3 paints
        /// them on its sub panel controls.
        /// </summary>
        protected override Control Canvas => this;
        public new event GridMouseEventHandler MouseDown, MouseUp, MouseMove, MouseWheel;
        public new event GridKeyEventHandler KeyDown;
        public new event GridDragEventHandler DragEnter, DragOver, DragDrop;
        /// <summary>The cell under the mouse while something is dragged over the grid.</summary>
        public Position DragCellPosition { get; private set; } = Position.Empty;
        void Dragging(DragEventArgs e) => DragCellPosition = PositionAtPoint(PointToClient(new Point(e.X, e.Y)));
        protected override void OnDragEnter(DragEventArgs e) { Dragging(e); base.OnDragEnter(e); DragEnter?.Invoke(this, e); }
        protected override void OnDragOver(DragEventArgs e) { Dragging(e); base.OnDragOver(e); DragOver?.Invoke(this, e); }
        protected override void OnDragDrop(DragEventArgs e) { Dragging(e); base.OnDragDrop(e); DragDrop?.Invoke(this, e); DragCellPosition = Position.Empty; }
        protected override void OnDragLeave(EventArgs e) { DragCellPosition = Position.Empty; base.OnDragLeave(e); }
        public Selection Selection { get; }
        public RowInfoCollection Rows => RowsInfo;
        public ColumnInfoCollection Columns => ColumnsInfo;
        public GridSpecialKeys SpecialKeys { get; set; } = GridSpecialKeys.Default;
        public bool GridToolTipActive { get; set; } = true;
        public object StyleGrid { get; set; }

        public abstract ICellVirtual GetCell(int row, int col);
        public ICellVirtual GetCell(Position p) => p.IsEmpty() || p.Row >= RowsCount || p.Column >= ColumnsCount ? null : GetCell(p.Row, p.Column);
        public Position PositionAtPoint(Point p) => HitTest(p, out int r, out int c) ? new Position(r, c) : Position.Empty;
        public Rectangle PositionToRectangle(Position p) => CellRectangle(p.Row, p.Column);
        public void InvalidateCell(Position p) => InvalidateCellAt(p.Row, p.Column);

        /// <summary>Scroll position that shows the cell whole; false when it already shows.</summary>
        protected virtual bool GetScrollPositionToShowCell(Position p_Position, out Point p_NewScrollPosition)
        {
            int x = HScrollBar.Value, y = VScrollBar.Value;
            ShowCellAt(p_Position.Row, p_Position.Column);
            p_NewScrollPosition = new Point(HScrollBar.Value, VScrollBar.Value);
            bool moved = p_NewScrollPosition.X != x || p_NewScrollPosition.Y != y;
            HScrollBar.Value = x; VScrollBar.Value = y;
            return moved;
        }

        public void ShowCell(Position p)
        {
            if (GetScrollPositionToShowCell(p, out Point s)) { HScrollBar.Value = s.X; VScrollBar.Value = s.Y; }
        }

        protected override bool CellSpan(int r, int c, out int rowSpan, out int colSpan)
        {
            rowSpan = colSpan = 1;
            var cell = GetCell(r, c);
            if (cell == null) return false;
            if (cell is Cells.Real.Cell rc) { rowSpan = rc.RowSpan; colSpan = rc.ColumnSpan; }
            return true;
        }

        protected override void PaintRegion(int region, PaintEventArgs e, Action paintCells) { current = paintCells; PanelPaint(panels[region], e); }
        Action current;

        /// <summary>Paints the cells of one part of the grid.</summary>
        protected virtual void PanelPaint(GridSubPanel p_Panel, PaintEventArgs e) => current?.Invoke();

        protected override void PaintCellAt(int r, int c, Rectangle rect, PaintEventArgs e)
        {
            var cell = GetCell(r, c);
            var view = cell?.View;
            if (view == null) return;
            view.DrawCell(new CellContext(this, new Position(r, c), cell), e, rect);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.Clear(BackColor);
            PaintCells(e);
            base.OnPaint(e);
        }

        protected override void OnPaintBackground(PaintEventArgs e) { }

        bool Context(Point p, out CellContext ctx)
        {
            var pos = PositionAtPoint(p);
            var cell = GetCell(pos);
            ctx = cell == null ? default(CellContext) : new CellContext(this, pos, cell);
            return cell != null;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (!Focused) Focus();
            var pos = PositionAtPoint(e.Location);
            if (!pos.IsEmpty() && pos.Row >= FixedRows && pos.Column >= FixedColumns) { SelectByMouse(pos.Row, pos.Column, e.Button); ShowCell(pos); }
            if (Context(e.Location, out var ctx)) ctx.Cell.Controller?.OnMouseDown(ctx, e);
            base.OnMouseDown(e);
            MouseDown?.Invoke(this, e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (Context(e.Location, out var ctx)) ctx.Cell.Controller?.OnMouseUp(ctx, e);
            base.OnMouseUp(e);
            MouseUp?.Invoke(this, e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            var pos = PositionAtPoint(e.Location);
            if (pos != hoverPos)
            {
                if (hoverCell != null) hoverCell.Controller?.OnMouseLeave(new CellContext(this, hoverPos, hoverCell), EventArgs.Empty);
                hoverPos = pos; hoverCell = GetCell(pos);
                if (hoverCell != null) hoverCell.Controller?.OnMouseEnter(new CellContext(this, hoverPos, hoverCell), EventArgs.Empty);
                if (GridToolTipActive) toolTip.SetToolTip(this, (hoverCell as Cells.Real.Cell)?.ToolTipText);
            }
            if (hoverCell != null) hoverCell.Controller?.OnMouseMove(new CellContext(this, pos, hoverCell), e);
            base.OnMouseMove(e);
            MouseMove?.Invoke(this, e);
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            if (Context(e.Location, out var ctx)) ctx.Cell.Controller?.OnDoubleClick(ctx, e);
            base.OnMouseDoubleClick(e);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            if (VScrollBar.Visible) VScrollBar.Value -= e.Delta / 120 * VScrollBar.SmallChange * 3;
            base.OnMouseWheel(e);
            MouseWheel?.Invoke(this, e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            var pos = Selection.ActivePosition;
            var cell = GetCell(pos);
            cell?.Controller?.OnKeyDown(new CellContext(this, pos, cell), e);
            base.OnKeyDown(e);
            if (!e.Handled) KeyDown?.Invoke(this, e);
            if (!e.Handled && (SpecialKeys & GridSpecialKeys.Arrows) != 0 && MoveFocus(e.KeyCode)) e.Handled = true;
        }
    }

    /// <summary>Grid of real cells, one object for each cell.</summary>
    public class Grid : GridVirtual
    {
        Cells.Real.Cell[,] cells = new Cells.Real.Cell[0, 0];

        public Cells.Real.Cell this[int row, int col]
        {
            get => GetCell(row, col) as Cells.Real.Cell;
            set => SetCell(row, col, value);
        }

        public override ICellVirtual GetCell(int row, int col)
            => row >= 0 && col >= 0 && row < cells.GetLength(0) && col < cells.GetLength(1) ? cells[row, col] : null;

        public void SetCell(int row, int col, Cells.Real.Cell cell)
        {
            if (row < 0 || col < 0 || row >= RowsCount || col >= ColumnsCount) throw new ArgumentOutOfRangeException();
            var old = cells[row, col];
            if (old == cell) return;
            old?.UnBindToGrid();
            cells[row, col] = null;
            if (cell != null)
            {
                cell.Grid?.RemoveCell(cell.Row, cell.Column);
                cells[row, col] = cell;
                cell.BindToGrid(this, new Position(row, col));
            }
            SpansChanged();
        }

        public void RemoveCell(int row, int col)
        {
            if (row >= 0 && col >= 0 && row < RowsCount && col < ColumnsCount) SetCell(row, col, null);
        }

        protected override void OnRedim(int rows, int cols)
        {
            var n = new Cells.Real.Cell[rows, cols];
            for (int r = 0; r < cells.GetLength(0); r++)
                for (int c = 0; c < cells.GetLength(1); c++)
                    if (r < rows && c < cols) n[r, c] = cells[r, c];
                    else cells[r, c]?.UnBindToGrid();
            cells = n;
        }
    }
}

namespace SourceGrid3.Cells
{
    public interface ICellVirtual
    {
        Views.ViewBase View { get; set; }
        Controllers.ControllerBase Controller { get; set; }
        object GetValue(Position position);
        void SetValue(Position position, object value);
    }

}

namespace SourceGrid3.Cells.Virtual
{
    public abstract class CellVirtual : ICellVirtual
    {
        public Views.ViewBase View { get; set; } = Views.ViewBase.Default;
        public Controllers.ControllerBase Controller { get; set; }
        public abstract object GetValue(Position position);
        public abstract void SetValue(Position position, object value);
    }
}

namespace SourceGrid3.Cells.Real
{
    /// <summary>A cell that keeps its value and knows its place in one grid.</summary>
    public class Cell : Virtual.CellVirtual
    {
        int row = -1, col = -1, rowSpan = 1, colSpan = 1;
        public Cell() { }
        public Cell(object value) { Value = value; }

        public object Value { get; set; }
        public string ToolTipText { get; set; }
        public Grid Grid { get; private set; }
        public int Row => row;
        public int Column => col;
        public Position Position => Grid == null ? Position.Empty : new Position(row, col);
        public int RowSpan { get => rowSpan; set { rowSpan = Math.Max(1, value); Grid?.SpansChanged(); } }
        public int ColumnSpan { get => colSpan; set { colSpan = Math.Max(1, value); Grid?.SpansChanged(); } }
        public override object GetValue(Position position) => Value;
        public override void SetValue(Position position, object value) { Value = value; Invalidate(); }

        /// <summary>Place of the cell in the whole grid, scrolling left out.</summary>
        public Point LocationAbsolute => Grid == null ? Point.Empty : new Point(Grid.Columns.GetLeft(col), Grid.Rows.GetTop(row));
        /// <summary>Place of the cell on the grid as it shows now, scrolled.</summary>
        public Point LocationRelative => Grid == null ? Point.Empty : Grid.CellRectangle(row, col).Location;
        public Size Size => Grid == null ? Size.Empty : Grid.CellRectangle(row, col).Size;

        public virtual void BindToGrid(Grid grid, Position position) { Grid = grid; row = position.Row; col = position.Column; }
        public virtual void UnBindToGrid() { Grid = null; row = col = -1; }
        public void Invalidate() => Grid?.InvalidateCellAt(row, col);
        public override string ToString() => Value?.ToString() ?? string.Empty;
    }
}

namespace SourceGrid3.Cells.Views
{
    /// <summary>Paints a cell: background, image and text, border.</summary>
    public class ViewBase : ICloneable
    {
        public static readonly ViewBase Default = new ViewBase();
        public Color BackColor { get; set; } = Color.White;
        public Color ForeColor { get; set; } = Color.Black;
        public Font Font { get; set; }
        public DevAge.Drawing.RectangleBorder Border { get; set; } = new DevAge.Drawing.RectangleBorder(Color.LightGray);
        public DevAge.Drawing.ContentAlignment TextAlignment { get; set; } = DevAge.Drawing.ContentAlignment.MiddleLeft;
        public DevAge.Drawing.ContentAlignment ImageAlignment { get; set; } = DevAge.Drawing.ContentAlignment.MiddleLeft;
        public bool ImageStretch { get; set; }
        public bool WordWrap { get; set; }
        public Image Image { get; set; }
        public StringFormat StringFormat { get; set; }

        public virtual void DrawCell(CellContext cellContext, PaintEventArgs e, Rectangle p_ClientRectangle)
        {
            var g = e.Graphics;
            using (var b = new SolidBrush(BackColor)) g.FillRectangle(b, p_ClientRectangle);
            var grid = cellContext.Grid;
            if (grid != null && grid.Selection.Contains(cellContext.Position))
                using (var b = new SolidBrush(grid.Selection.BackColor)) g.FillRectangle(b, p_ClientRectangle);
            var area = Border != null ? Border.RemoveBorder(p_ClientRectangle) : p_ClientRectangle;
            var ta = (SourceLibrary.Drawing.ContentAlignment)(int)TextAlignment;
            var ia = (SourceLibrary.Drawing.ContentAlignment)(int)ImageAlignment;
            SourceGrid2.GridPaint.DrawImageAndText(g, area, Image, ia, ImageStretch, cellContext.DisplayText,
                Align.Format(ta, StringFormat, WordWrap), true, null, ForeColor, Font ?? grid?.Font ?? Control.DefaultFont);
            Border?.Draw(g, p_ClientRectangle);
        }

        public virtual object Clone() => MemberwiseClone();
    }
}

namespace SourceGrid3.Cells.Controllers
{
    /// <summary>Answers the mouse and keys over a cell; the base does nothing.</summary>
    public class ControllerBase
    {
        public virtual void OnMouseDown(CellContext sender, MouseEventArgs e) { }
        public virtual void OnMouseUp(CellContext sender, MouseEventArgs e) { }
        public virtual void OnMouseMove(CellContext sender, MouseEventArgs e) { }
        public virtual void OnMouseEnter(CellContext sender, EventArgs e) { }
        public virtual void OnMouseLeave(CellContext sender, EventArgs e) { }
        public virtual void OnDoubleClick(CellContext sender, EventArgs e) { }
        public virtual void OnKeyDown(CellContext sender, KeyEventArgs e) { }
    }
}

namespace SourceGrid3.CellControllers { internal static class CellControllersNamespace { } }
