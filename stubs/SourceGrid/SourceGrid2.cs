// Stand-in for SourceGrid 2 (namespace SourceGrid2 and below): a grid of real cells drawn by
// visual models, with a text editor, selection and the events the SourceGrid2 grids of this
// project handle. Written from this project's callers.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SourceGrid2.Cells;
using SourceGrid2.VisualModels;
using SourceLibrary.Drawing;

namespace SourceGrid2
{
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

    public class PositionCollection : List<Position> { }

    public enum GridSelectionMode { Cell, Row, Column }
    public enum SelectionBorderMode { None, Dotted, FocusedSelection, RowColumn, Solid }
    public enum ContextMenuStyle { None, ColumnResize, ColumnAutoSize, CellContextMenu, AllowAutoSize }
    [Flags] public enum EditableMode { None = 0, Focus = 1, DoubleClick = 2, SingleClick = 4, F2Key = 8, AnyKey = 16, Default = DoubleClick | F2Key | AnyKey }
    [Flags] public enum GridSpecialKeys { None = 0, Arrows = 1, Tab = 2, PageDownUp = 4, Enter = 8, Escape = 16, Control = 32, Shift = 64, Delete = 128, Default = Arrows | Tab | PageDownUp | Enter | Escape | Control | Shift | Delete }

    public class PositionKeyEventArgs : EventArgs
    {
        public PositionKeyEventArgs(Position position, ICellVirtual cell, KeyEventArgs e) { Position = position; Cell = cell; KeyEventArgs = e; }
        public Position Position { get; }
        public ICellVirtual Cell { get; }
        public KeyEventArgs KeyEventArgs { get; }
    }

    /// <summary>The selected cells of a grid.</summary>
    public class SelectionBase
    {
        readonly GridEngine grid;
        GridSelectionMode mode;
        internal SelectionBase(GridEngine grid) { this.grid = grid; }
        public bool EnableMultiSelection { get => grid.MultiSelection; set => grid.MultiSelection = value; }
        public GridSelectionMode SelectionMode { get => mode; set { mode = value; grid.SelectMode = (int)value; } }
        public SelectionBorderMode BorderMode { get; set; } = SelectionBorderMode.Dotted;
        public Color BackColor { get; set; } = Color.FromArgb(80, SystemColors.Highlight);
        public Color BorderColor { get; set; } = Color.Black;
        public event EventHandler SelectionChange { add => grid.SelectionChanged += value; remove => grid.SelectionChanged -= value; }
        public void Add(Position p) => grid.SelectAdd(p.Row, p.Column);
        public void Remove(Position p) => grid.SelectRemove(p.Row, p.Column);
        public void Clear() => grid.SelectClear();
        public bool Contains(Position p) => !p.IsEmpty() && grid.IsSelected(p.Row, p.Column);
        public int Count => grid.Selected.Count;
        public Position ActivePosition => grid.FocusRow < 0 ? Position.Empty : new Position(grid.FocusRow, grid.FocusCol);
        public PositionCollection GetCellsPositions()
        {
            var l = new PositionCollection();
            foreach (var (r, c) in grid.SelectedCells()) l.Add(new Position(r, c));
            return l;
        }
    }

    /// <summary>Grid whose cells are given by GetCell; Grid keeps real cells.</summary>
    public abstract class GridVirtual : GridEngine
    {
        readonly GridPanel panel;
        readonly ToolTip toolTip = new ToolTip();
        ICellVirtual hoverCell;

        protected GridVirtual()
        {
            panel = new GridPanel(this) { Dock = DockStyle.Fill };
            Controls.Add(panel);
            AddScrollBars();
            Selection = new SelectionBase(this);
        }

        protected override Control Canvas => panel;
        /// <summary>
        /// A single panel filling the grid holds every cell in this stub, fixed rows and columns
        /// included, and this property returns that panel; SourceGrid 2 puts fixed rows and columns
        /// on panels of their own beside its scrollable panel.
        /// </summary>
        public Panel ScrollablePanel => panel;
        public SelectionBase Selection { get; }
        public RowInfoCollection Rows => RowsInfo;
        public ColumnInfoCollection Columns => ColumnsInfo;
        public int AutoSizeMinHeight { get; set; } = 10;
        public int AutoSizeMinWidth { get; set; } = 10;
        public bool AutoStretchColumnsToFitWidth { get; set; }
        public bool AutoStretchRowsToFitHeight { get; set; }
        public ContextMenuStyle ContextMenuStyle { get; set; }
        public bool CustomSort { get; set; }
        public bool GridToolTipActive { get; set; } = true;
        public GridSpecialKeys SpecialKeys { get; set; } = GridSpecialKeys.Default;

        public abstract ICellVirtual GetCell(int row, int col);
        public ICellVirtual GetCell(Position p) => p.IsEmpty() || p.Row >= RowsCount || p.Column >= ColumnsCount ? null : GetCell(p.Row, p.Column);

        /// <summary>Position of the cell under a point of the scrollable panel.</summary>
        public Position PositionAtPoint(Point p) => HitTest(p, out int r, out int c) ? new Position(r, c) : Position.Empty;

        public Rectangle PositionToRectangle(Position p) => CellRectangle(p.Row, p.Column);
        public void InvalidateCell(Position p) => InvalidateCellAt(p.Row, p.Column);
        public void ShowCell(Position p) => ShowCellAt(p.Row, p.Column);

        protected override bool CellSpan(int r, int c, out int rowSpan, out int colSpan)
        {
            rowSpan = colSpan = 1;
            var cell = GetCell(r, c);
            if (cell == null) return false;
            if (cell is Cells.Real.Cell rc) { rowSpan = rc.RowSpan; colSpan = rc.ColumnSpan; }
            return true;
        }

        protected override void PaintCellAt(int r, int c, Rectangle rect, PaintEventArgs e)
        {
            var cell = GetCell(r, c);
            (cell?.VisualModel ?? VisualModels.Common.Default).DrawCell(cell, new Position(r, c), e, rect);
        }

        internal void PanelMouseDown(MouseEventArgs e)
        {
            if (!Focused) Focus();
            EndEdit(true);
            if (HitTest(e.Location, out int r, out int c) && e.Button != MouseButtons.None) SelectByMouse(r, c, e.Button);
        }

        internal void PanelMouseMove(MouseEventArgs e)
        {
            if (!GridToolTipActive) return;
            var cell = GetCell(PositionAtPoint(e.Location));
            if (cell == hoverCell) return;
            hoverCell = cell;
            toolTip.SetToolTip(panel, (cell as Cells.Real.Cell)?.ToolTipText);
        }

        internal void PanelDoubleClick(MouseEventArgs e)
        {
            var p = PositionAtPoint(e.Location);
            var cell = GetCell(p);
            if (cell?.DataModel != null && (cell.DataModel.EditableMode & (EditableMode.DoubleClick | EditableMode.Focus)) != 0) StartEdit(cell, p);
        }

        // ---- editing
        DataModels.DataModelBase editing;
        public void StartEdit(ICellVirtual cell, Position p) => StartEdit(cell, p, cell?.GetValue(p));
        public void StartEdit(ICellVirtual cell, Position p, object startValue)
        {
            EndEdit(true);
            if (cell?.DataModel == null || !cell.DataModel.EnableEdit) return;
            editing = cell.DataModel;
            editing.InternalStartEdit(cell, p, startValue);
        }

        public void EndEdit(bool apply)
        {
            var m = editing; editing = null;
            m?.EndEdit(apply);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            if (VScrollBar.Visible) VScrollBar.Value -= e.Delta / 120 * VScrollBar.SmallChange * 3;
            base.OnMouseWheel(e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            var p = Selection.ActivePosition;
            var cell = GetCell(p);
            if (cell != null) cell.OnKeyDown(new PositionKeyEventArgs(p, cell, e));
            base.OnKeyDown(e);
            if (e.Handled) return;
            if (e.KeyCode == Keys.F2 && cell?.DataModel != null) { StartEdit(cell, p); e.Handled = true; }
            else if ((SpecialKeys & GridSpecialKeys.Arrows) != 0 && MoveFocus(e.KeyCode)) e.Handled = true;
        }

        internal sealed class GridPanel : Panel
        {
            readonly GridVirtual grid;
            public GridPanel(GridVirtual grid)
            {
                this.grid = grid;
                SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
                SetStyle(ControlStyles.Selectable, false);
            }
            protected override void OnPaint(PaintEventArgs e)
            {
                e.Graphics.Clear(grid.BackColor);
                grid.PaintCells(e);
                base.OnPaint(e);
            }
            protected override void OnPaintBackground(PaintEventArgs e) { }
            protected override void OnMouseDown(MouseEventArgs e) { grid.PanelMouseDown(e); base.OnMouseDown(e); }
            protected override void OnMouseMove(MouseEventArgs e) { grid.PanelMouseMove(e); base.OnMouseMove(e); }
            protected override void OnMouseDoubleClick(MouseEventArgs e) { grid.PanelDoubleClick(e); base.OnMouseDoubleClick(e); }
            protected override void OnResize(EventArgs e) { base.OnResize(e); grid.LayoutChanged(); }
        }
    }

    /// <summary>Grid of real cells, one object for each cell.</summary>
    public class Grid : GridVirtual
    {
        ICellVirtual[,] cells = new ICellVirtual[0, 0];

        public Cells.Real.Cell this[int row, int col]
        {
            get => GetCell(row, col) as Cells.Real.Cell;
            set => SetCell(row, col, value);
        }

        public override ICellVirtual GetCell(int row, int col)
            => row >= 0 && col >= 0 && row < cells.GetLength(0) && col < cells.GetLength(1) ? cells[row, col] : null;

        public void SetCell(int row, int col, ICellVirtual cell)
        {
            if (row < 0 || col < 0 || row >= RowsCount || col >= ColumnsCount) throw new ArgumentOutOfRangeException();
            var old = cells[row, col];
            if (old == cell) return;
            if (old is Cells.Real.Cell o) o.UnBindToGrid();
            cells[row, col] = null;
            if (cell is Cells.Real.Cell n)
            {
                if (n.Grid is Grid g) g.RemoveCell(n.Row, n.Column); // a cell has one place
                cells[row, col] = n;
                n.BindToGrid(this, new Position(row, col));
            }
            else cells[row, col] = cell;
            SpansChanged();
        }

        public void RemoveCell(int row, int col)
        {
            if (row >= 0 && col >= 0 && row < RowsCount && col < ColumnsCount) SetCell(row, col, null);
        }

        protected override void OnRedim(int rows, int cols)
        {
            var n = new ICellVirtual[rows, cols];
            for (int r = 0; r < cells.GetLength(0); r++)
                for (int c = 0; c < cells.GetLength(1); c++)
                    if (r < rows && c < cols) n[r, c] = cells[r, c];
                    else if (cells[r, c] is Cells.Real.Cell x) x.UnBindToGrid();
            cells = n;
        }
    }

    /// <summary>Draws the parts of a cell: image, text and border.</summary>
    public static class GridPaint
    {
        public static void DrawImageAndText(Graphics g, Rectangle rect, Image image, SourceLibrary.Drawing.ContentAlignment imageAlignment, bool imageStretch,
            string text, StringFormat format, bool alignTextToImage, RectangleBorder border, Color textColor, Font font)
        {
            Rectangle area = border != null ? border.RemoveBorder(rect) : rect;
            Rectangle textArea = area;
            if (image != null)
            {
                Rectangle ir = imageStretch ? area : Align.Place(area, image.Size, imageAlignment);
                g.DrawImage(image, ir);
                if (alignTextToImage && !imageStretch)
                {
                    int col = (int)imageAlignment % 3;
                    if (col == 0) { textArea.X = ir.Right; textArea.Width = area.Right - ir.Right; }
                    else if (col == 2) textArea.Width = ir.Left - area.Left;
                }
            }
            if (!string.IsNullOrEmpty(text) && font != null && textArea.Width > 0 && textArea.Height > 0)
                using (var brush = new SolidBrush(textColor))
                    g.DrawString(text, font, brush, textArea, format ?? StringFormat.GenericDefault);
        }
    }
}

namespace SourceGrid2.Cells
{
    public interface ICellVirtual
    {
        GridVirtual Grid { get; }
        VisualModelBase VisualModel { get; set; }
        DataModels.DataModelBase DataModel { get; set; }
        object GetValue(Position position);
        void SetValue(Position position, object value);
        string GetDisplayText(Position position);
        void OnKeyDown(PositionKeyEventArgs e);
    }
}

namespace SourceGrid2.Cells.Virtual
{
    /// <summary>A cell without a value of its own: GetValue is asked for each position.</summary>
    public abstract class CellVirtual : ICellVirtual
    {
        public GridVirtual Grid { get; protected set; }
        public VisualModelBase VisualModel { get; set; } = VisualModels.Common.Default;
        public DataModels.DataModelBase DataModel { get; set; }
        public abstract object GetValue(Position position);
        public abstract void SetValue(Position position, object value);
        public virtual string GetDisplayText(Position position) => GetValue(position)?.ToString() ?? string.Empty;
        public virtual void OnKeyDown(PositionKeyEventArgs e) { }
    }
}

namespace SourceGrid2.Cells.Real
{
    /// <summary>A cell that keeps its value and knows its place in one grid.</summary>
    public class Cell : Virtual.CellVirtual
    {
        int row = -1, col = -1, rowSpan = 1, colSpan = 1;
        public Cell() { }
        public Cell(object value) { Value = value; }

        public object Value { get; set; }
        public string ToolTipText { get; set; }
        public int Row => row;
        public int Column => col;
        public Position Position => Grid == null ? Position.Empty : new Position(row, col);
        public int RowSpan { get => rowSpan; set { rowSpan = Math.Max(1, value); Grid?.SpansChanged(); } }
        public int ColumnSpan { get => colSpan; set { colSpan = Math.Max(1, value); Grid?.SpansChanged(); } }

        public override object GetValue(Position position) => Value;
        public override void SetValue(Position position, object value) { Value = value; Invalidate(); }

        public virtual void BindToGrid(Grid grid, Position position) { Grid = grid; row = position.Row; col = position.Column; }
        public virtual void UnBindToGrid() { Grid = null; row = col = -1; }

        public void Invalidate() => Grid?.InvalidateCellAt(row, col);
        public void StartEdit(Position position, object startValue)
        {
            if (Grid == null || DataModel == null) return;
            Grid.StartEdit(this, position, startValue);
        }

        /// <summary>Place of the cell in the whole grid, scrolling left out.</summary>
        public Point LocationAbsolute => Grid == null ? Point.Empty : new Point(Grid.Columns.GetLeft(col), Grid.Rows.GetTop(row));
        /// <summary>Place of the cell on the scrollable panel as it shows now, scrolled.</summary>
        public Point LocationRelative => Grid == null ? Point.Empty : Grid.CellRectangle(row, col).Location;
        public Size Size => Grid == null ? Size.Empty : Grid.CellRectangle(row, col).Size;
        public override string ToString() => Value?.ToString() ?? string.Empty;
    }
}

namespace SourceGrid2.Cells.Views { internal static class ViewsNamespace { } }
namespace SourceGrid2.Cells.Editors { internal static class EditorsNamespace { } }
namespace SourceGrid2.Selection { internal static class SelectionNamespace { } }
namespace SourceGrid2.VisualModels.Custom { internal static class CustomNamespace { } }

namespace SourceGrid2.VisualModels
{
    /// <summary>Paints one cell: background, then image and text, then border.</summary>
    public abstract class VisualModelBase : ICloneable
    {
        public Color BackColor { get; set; } = Color.White;
        public Color ForeColor { get; set; } = Color.Black;
        public Font Font { get; set; }
        public RectangleBorder Border { get; set; } = new RectangleBorder(Color.LightGray);
        public SourceLibrary.Drawing.ContentAlignment TextAlignment { get; set; } = SourceLibrary.Drawing.ContentAlignment.MiddleLeft;
        public SourceLibrary.Drawing.ContentAlignment ImageAlignment { get; set; } = SourceLibrary.Drawing.ContentAlignment.MiddleLeft;
        public bool ImageStretch { get; set; }
        public bool AlignTextToImage { get; set; } = true;
        public bool WordWrap { get; set; }
        public Image Image { get; set; }
        StringFormat format;
        public StringFormat StringFormat
        {
            get => format ?? (format = Align.Format(TextAlignment, null, WordWrap));
            set => format = value;
        }

        public virtual void DrawCell(ICellVirtual p_Cell, Position p_CellPosition, PaintEventArgs e, Rectangle p_ClientRectangle)
        {
            DrawCell_Background(p_Cell, p_CellPosition, e, p_ClientRectangle);
            DrawCell_ImageAndText(p_Cell, p_CellPosition, e, p_ClientRectangle);
            DrawCell_Border(p_Cell, p_CellPosition, e, p_ClientRectangle);
        }

        protected virtual void DrawCell_Background(ICellVirtual p_Cell, Position p_CellPosition, PaintEventArgs e, Rectangle p_ClientRectangle)
        {
            bool selected = p_Cell?.Grid != null && p_Cell.Grid.Selection.Contains(p_CellPosition);
            using (var b = new SolidBrush(BackColor)) e.Graphics.FillRectangle(b, p_ClientRectangle);
            if (selected) using (var b = new SolidBrush(p_Cell.Grid.Selection.BackColor)) e.Graphics.FillRectangle(b, p_ClientRectangle);
        }

        protected virtual void DrawCell_ImageAndText(ICellVirtual p_Cell, Position p_CellPosition, PaintEventArgs e, Rectangle p_ClientRectangle)
        {
            string text = p_Cell?.GetDisplayText(p_CellPosition);
            Font font = Font ?? p_Cell?.Grid?.Font ?? Control.DefaultFont;
            GridPaint.DrawImageAndText(e.Graphics, p_ClientRectangle, Image, ImageAlignment, ImageStretch, text,
                Align.Format(TextAlignment, format, WordWrap), AlignTextToImage, Border, ForeColor, font);
        }

        protected virtual void DrawCell_Border(ICellVirtual p_Cell, Position p_CellPosition, PaintEventArgs e, Rectangle p_ClientRectangle)
        {
            Border?.Draw(e.Graphics, p_ClientRectangle);
            var grid = p_Cell?.Grid;
            if (grid != null && grid.Selection.BorderMode != SelectionBorderMode.None && grid.Selection.ActivePosition == p_CellPosition)
            {
                Rectangle r = p_ClientRectangle; r.Width--; r.Height--;
                if (grid.Selection.BorderMode == SelectionBorderMode.Dotted) ControlPaint.DrawFocusRectangle(e.Graphics, p_ClientRectangle);
                else using (var pen = new Pen(grid.Selection.BorderColor, 2)) e.Graphics.DrawRectangle(pen, r);
            }
        }

        public virtual object Clone() => MemberwiseClone();
    }

    /// <summary>The common visual model: background colour, text, image and a border.</summary>
    public class Common : VisualModelBase
    {
        public static readonly Common Default = new Common();
        public Common() { }
    }
}

namespace SourceGrid2.DataModels
{
    /// <summary>Edits the value of a cell with a control placed over it.</summary>
    public abstract class DataModelBase
    {
        protected DataModelBase(Type valueType) { ValueType = valueType; }
        public Type ValueType { get; }
        public EditableMode EditableMode { get; set; } = EditableMode.Default;
        public bool EnableEdit { get; set; } = true;
        public bool IsEditing => EditCell != null;
        protected ICellVirtual EditCell { get; private set; }
        protected Position EditPosition { get; private set; }

        public virtual void InternalStartEdit(ICellVirtual p_Cell, Position p_Position, object p_StartEditValue)
        {
            EditCell = p_Cell; EditPosition = p_Position;
            StartEditor(p_Cell, p_Position, p_StartEditValue);
        }

        /// <summary>Stores the edited value into the cell; false keeps the old value.</summary>
        public virtual bool InternalApplyEdit()
        {
            if (EditCell == null) return false;
            object v = GetEditedValue();
            try { if (v != null && ValueType != null && ValueType != typeof(object) && !ValueType.IsInstanceOfType(v)) v = Convert.ChangeType(v, ValueType); }
            catch (Exception) { return false; }
            EditCell.SetValue(EditPosition, v);
            return true;
        }

        internal void EndEdit(bool apply)
        {
            if (EditCell == null) return;
            if (apply) InternalApplyEdit();
            StopEditor();
            var grid = EditCell.Grid;
            EditCell = null;
            grid?.InvalidateCells();
            grid?.Focus();
        }

        public abstract object GetEditedValue();
        protected abstract void StartEditor(ICellVirtual cell, Position position, object value);
        protected abstract void StopEditor();
    }

    /// <summary>Edits a cell with a TextBox over it: Enter or leaving applies, Escape cancels.</summary>
    public class EditorTextBox : DataModelBase
    {
        TextBox box;
        public EditorTextBox(Type valueType) : base(valueType) { }

        public Control GetEditorTextBox(Control parent)
        {
            if (box == null)
            {
                box = new TextBox { BorderStyle = BorderStyle.FixedSingle, Multiline = true, Visible = false };
                box.KeyDown += (s, e) =>
                {
                    if (e.KeyCode == Keys.Enter && !e.Shift) { e.SuppressKeyPress = true; EditCell?.Grid?.EndEdit(true); }
                    else if (e.KeyCode == Keys.Escape) { e.SuppressKeyPress = true; EditCell?.Grid?.EndEdit(false); }
                };
                box.Leave += (s, e) => EditCell?.Grid?.EndEdit(true);
            }
            if (box.Parent != parent) { box.Parent?.Controls.Remove(box); parent.Controls.Add(box); }
            return box;
        }

        protected override void StartEditor(ICellVirtual cell, Position position, object value)
        {
            var grid = cell.Grid;
            var tb = (TextBox)GetEditorTextBox(grid.ScrollablePanel);
            tb.Bounds = grid.PositionToRectangle(position);
            tb.Text = value?.ToString() ?? string.Empty;
            tb.Visible = true;
            tb.BringToFront();
            tb.Focus();
        }

        protected override void StopEditor() { if (box != null) box.Visible = false; }
        public override object GetEditedValue() => box?.Text;
    }
}
