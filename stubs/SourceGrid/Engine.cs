// Stand-in for SourceGrid (2 and 3): the layout, scrolling, hit testing, painting loop and
// selection that both grid generations share. Written from this project's callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace SourceGrid2
{
    /// <summary>Sizes of the rows or of the columns of a grid.</summary>
    public abstract class LineCollection<T> : IEnumerable<T> where T : LineInfo, new()
    {
        readonly List<T> items = new List<T>();
        internal GridEngine Grid;
        internal int DefaultSize;
        protected LineCollection(GridEngine grid, int defaultSize) { Grid = grid; DefaultSize = defaultSize; }
        public int Count => items.Count;
        public T this[int index] => items[index];
        public IEnumerator<T> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => items.GetEnumerator();
        int[] starts; // starts[i] = sum of the sizes before line i, kept until a size changes
        internal void SetCount(int count)
        {
            starts = null;
            while (items.Count > count) items.RemoveAt(items.Count - 1);
            while (items.Count < count) items.Add(new T { Owner = this, Index = items.Count, size = DefaultSize });
            Grid?.LayoutChanged();
        }
        internal void Changed() { starts = null; Grid?.LayoutChanged(); }
        public int GetStart(int index)
        {
            if (starts == null)
            {
                starts = new int[items.Count + 1];
                for (int i = 0; i < items.Count; i++) starts[i + 1] = starts[i] + items[i].size;
            }
            return starts[Math.Max(0, Math.Min(index, items.Count))];
        }
        public int GetSize(int index) => items[index].size;
        public void SetSize(int index, int size) { items[index].size = Math.Max(0, size); Changed(); }
        public int Total => GetStart(items.Count);
        /// <summary>Index of the line that holds the coordinate, or -1.</summary>
        public int IndexAt(int coord, int from, int to)
        {
            for (int i = from; i < to; i++) if (coord >= GetStart(i) && coord < GetStart(i + 1)) return i;
            return -1;
        }
    }

    public abstract class LineInfo
    {
        internal object Owner; internal int Index; internal int size;
    }

    public class RowInfo : LineInfo
    {
        RowInfoCollection Rows => (RowInfoCollection)Owner;
        public int Height { get => size; set { size = Math.Max(0, value); Rows.Changed(); } }
        public int Top => Rows.GetStart(Index);
        public int Bottom => Top + Height;
    }

    public class ColumnInfo : LineInfo
    {
        ColumnInfoCollection Cols => (ColumnInfoCollection)Owner;
        public int Width { get => size; set { size = Math.Max(0, value); Cols.Changed(); } }
        public int Left => Cols.GetStart(Index);
        public int Right => Left + Width;
    }

    public class RowInfoCollection : SourceGrid3.RowsBase
    {
        public RowInfoCollection(GridEngine grid) : base(grid, 20) { }
        public int GetTop(int row) => GetStart(row);
        public void SetHeight(int row, int height) => this[row].Height = height;
    }

    public class ColumnInfoCollection : SourceGrid3.ColumnsBase
    {
        public ColumnInfoCollection(GridEngine grid) : base(grid, 80) { }
        public int GetLeft(int col) => GetStart(col);
        public void SetWidth(int col, int width) => this[col].Width = width;
    }

    public class GridHScrollBar : HScrollBar
    {
        /// <summary>
        /// WinForms ScrollBar.Value throws ArgumentOutOfRangeException outside Minimum to Maximum,
        /// but this setter clamps instead. Its upper limit is Maximum - LargeChange + 1, the
        /// furthest the thumb can be dragged. For example, Maximum 499 and LargeChange 200 give an
        /// upper limit of 300. The clamping applies only through a GridHScrollBar reference, so
        /// ShowCellAt uses it, while Fit, which takes a plain ScrollBar, sets the base value
        /// directly.
        /// </summary>
        public new int Value { get => base.Value; set => base.Value = Math.Max(Minimum, Math.Min(value, Math.Max(Minimum, Maximum - LargeChange + 1))); }
    }

    public class GridVScrollBar : VScrollBar
    {
        /// <summary>
        /// Same clamping as GridHScrollBar.Value, for the vertical bar.
        /// </summary>
        public new int Value { get => base.Value; set => base.Value = Math.Max(Minimum, Math.Min(value, Math.Max(Minimum, Maximum - LargeChange + 1))); }
    }

    /// <summary>
    /// Common part of the SourceGrid 2 and 3 grids: rows and columns with sizes, fixed rows and
    /// columns, cells that span, scroll bars, hit testing, painting and the selected cells.
    /// </summary>
    public abstract class GridEngine : UserControl
    {
        public RowInfoCollection RowsInfo { get; }
        public ColumnInfoCollection ColumnsInfo { get; }
        readonly GridHScrollBar hs = new GridHScrollBar { Visible = false, SmallChange = 20 };
        readonly GridVScrollBar vs = new GridVScrollBar { Visible = false, SmallChange = 20 };
        int fixedRows, fixedCols;
        Dictionary<long, long> cover; // covered cell -> origin cell of its span
        internal readonly HashSet<long> Selected = new HashSet<long>();
        internal int FocusRow = -1, FocusCol = -1;
        bool inLayout;

        protected GridEngine()
        {
            RowsInfo = new RowInfoCollection(this);
            ColumnsInfo = new ColumnInfoCollection(this);
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
            hs.Dock = DockStyle.Bottom; vs.Dock = DockStyle.Right;
            hs.Scroll += (s, e) => Canvas.Invalidate();
            vs.Scroll += (s, e) => Canvas.Invalidate();
            hs.ValueChanged += (s, e) => Canvas.Invalidate();
            vs.ValueChanged += (s, e) => Canvas.Invalidate();
        }

        /// <summary>The control the cells are painted on and that gets the mouse.</summary>
        protected abstract Control Canvas { get; }
        protected void AddScrollBars() { Controls.Add(hs); Controls.Add(vs); }

        public GridHScrollBar HScrollBar => hs;
        public GridVScrollBar VScrollBar => vs;
        public bool HScrollBarVisible => hs.Visible;
        public bool VScrollBarVisible => vs.Visible;
        public int RowsCount => RowsInfo.Count;
        public int ColumnsCount => ColumnsInfo.Count;
        public int FixedRows { get => fixedRows; set { fixedRows = Math.Max(0, value); LayoutChanged(); } }
        public int FixedColumns { get => fixedCols; set { fixedCols = Math.Max(0, value); LayoutChanged(); } }

        public virtual void Redim(int rows, int cols)
        {
            RowsInfo.SetCount(rows); ColumnsInfo.SetCount(cols);
            Selected.RemoveWhere(k => Row(k) >= rows || Col(k) >= cols);
            OnRedim(rows, cols);
            SpansChanged();
        }
        protected virtual void OnRedim(int rows, int cols) { }

        internal static long Key(int r, int c) => ((long)r << 32) | (uint)c;
        internal static int Row(long k) => (int)(k >> 32);
        internal static int Col(long k) => (int)(k & 0xffffffff);

        // ---- cells, as the generations keep them
        /// <summary>True when a cell starts at (r, c); gives its spans.</summary>
        protected abstract bool CellSpan(int r, int c, out int rowSpan, out int colSpan);
        protected abstract void PaintCellAt(int r, int c, Rectangle rect, PaintEventArgs e);
        protected virtual void PaintRegion(int region, PaintEventArgs e, Action paintCells) => paintCells();

        public void SpansChanged() { cover = null; Canvas?.Invalidate(); }

        /// <summary>The cell that covers (r, c): the start of a span over it, or itself.</summary>
        protected internal void Origin(int r, int c, out int or, out int oc)
        {
            if (cover == null)
            {
                cover = new Dictionary<long, long>();
                for (int i = 0; i < RowsCount; i++)
                    for (int j = 0; j < ColumnsCount; j++)
                        if (CellSpan(i, j, out int rs, out int cs) && (rs > 1 || cs > 1))
                            for (int a = i; a < Math.Min(RowsCount, i + rs); a++)
                                for (int b = j; b < Math.Min(ColumnsCount, j + cs); b++)
                                    if (a != i || b != j) cover[Key(a, b)] = Key(i, j);
            }
            if (cover.TryGetValue(Key(r, c), out long o)) { or = Row(o); oc = Col(o); } else { or = r; oc = c; }
        }

        // ---- layout and scrolling
        int FixedWidth => ColumnsInfo.GetStart(Math.Min(fixedCols, ColumnsCount));
        int FixedHeight => RowsInfo.GetStart(Math.Min(fixedRows, RowsCount));
        protected int ScrollX => hs.Visible ? hs.Value : 0;
        protected int ScrollY => vs.Visible ? vs.Value : 0;
        protected virtual Size ViewSize => Canvas == this
            ? new Size(ClientSize.Width - (vs.Visible ? vs.Width : 0), ClientSize.Height - (hs.Visible ? hs.Height : 0))
            : Canvas.ClientSize;

        internal void LayoutChanged()
        {
            if (inLayout) return;
            inLayout = true;
            try
            {
                cover = null;
                for (int pass = 0; pass < 2; pass++)
                {
                    Size v = ViewSize;
                    Fit(hs, ColumnsInfo.Total, v.Width, FixedWidth);
                    Fit(vs, RowsInfo.Total, v.Height, FixedHeight);
                }
            }
            finally { inLayout = false; }
            Canvas?.Invalidate();
        }

        void Fit(ScrollBar bar, int total, int view, int fixedPart)
        {
            bool need = AutoScrollBars && total > view && view > 0;
            if (bar.Visible != need) bar.Visible = need;
            if (!need) { bar.Value = 0; return; }
            bar.Minimum = 0;
            bar.LargeChange = Math.Max(1, view - fixedPart);
            bar.Maximum = total - fixedPart - 1;
            if (bar.Value > bar.Maximum - bar.LargeChange + 1) bar.Value = Math.Max(0, bar.Maximum - bar.LargeChange + 1);
        }

        /// <summary>False hides the grid's own scroll bars (the grid is sized to its content).</summary>
        protected virtual bool AutoScrollBars => true;

        protected override void OnLayout(LayoutEventArgs e) { base.OnLayout(e); LayoutChanged(); }

        /// <summary>Rectangle of the cell that starts at (r, c), with its spans, on the canvas.</summary>
        public Rectangle CellRectangle(int r, int c)
        {
            if (r < 0 || c < 0 || r >= RowsCount || c >= ColumnsCount) return Rectangle.Empty;
            CellSpan(r, c, out int rs, out int cs);
            rs = Math.Max(1, Math.Min(rs, RowsCount - r)); cs = Math.Max(1, Math.Min(cs, ColumnsCount - c));
            int x = ColumnsInfo.GetStart(c) - (c >= fixedCols ? ScrollX : 0);
            int y = RowsInfo.GetStart(r) - (r >= fixedRows ? ScrollY : 0);
            return new Rectangle(x, y, ColumnsInfo.GetStart(c + cs) - ColumnsInfo.GetStart(c), RowsInfo.GetStart(r + rs) - RowsInfo.GetStart(r));
        }

        /// <summary>Row and column of the cell under a point of the canvas; false outside cells.</summary>
        protected bool HitTest(Point p, out int r, out int c)
        {
            r = c = -1;
            int fw = FixedWidth, fh = FixedHeight;
            c = p.X < fw ? ColumnsInfo.IndexAt(p.X, 0, Math.Min(fixedCols, ColumnsCount)) : ColumnsInfo.IndexAt(p.X + ScrollX, Math.Min(fixedCols, ColumnsCount), ColumnsCount);
            r = p.Y < fh ? RowsInfo.IndexAt(p.Y, 0, Math.Min(fixedRows, RowsCount)) : RowsInfo.IndexAt(p.Y + ScrollY, Math.Min(fixedRows, RowsCount), RowsCount);
            if (r < 0 || c < 0) { r = c = -1; return false; }
            Origin(r, c, out r, out c);
            return true;
        }

        /// <summary>Scrolls so that the cell at (r, c) shows whole.</summary>
        public void ShowCellAt(int r, int c)
        {
            Rectangle rc = CellRectangle(r, c); Size v = ViewSize;
            if (hs.Visible && c >= fixedCols)
            {
                if (rc.Left < FixedWidth) hs.Value += rc.Left - FixedWidth;
                else if (rc.Right > v.Width) hs.Value += Math.Min(rc.Right - v.Width, rc.Left - FixedWidth);
            }
            if (vs.Visible && r >= fixedRows)
            {
                if (rc.Top < FixedHeight) vs.Value += rc.Top - FixedHeight;
                else if (rc.Bottom > v.Height) vs.Value += Math.Min(rc.Bottom - v.Height, rc.Top - FixedHeight);
            }
        }

        // ---- painting
        protected void PaintCells(PaintEventArgs e)
        {
            Size v = ViewSize;
            int fr = Math.Min(fixedRows, RowsCount), fc = Math.Min(fixedCols, ColumnsCount);
            int fw = FixedWidth, fh = FixedHeight;
            // scrolled cells, then fixed rows, fixed columns and the corner over them
            var regions = new[] {
                (0, fr, RowsCount, fc, ColumnsCount, new Rectangle(fw, fh, v.Width - fw, v.Height - fh)),
                (1, 0, fr, fc, ColumnsCount, new Rectangle(fw, 0, v.Width - fw, fh)),
                (2, fr, RowsCount, 0, fc, new Rectangle(0, fh, fw, v.Height - fh)),
                (3, 0, fr, 0, fc, new Rectangle(0, 0, fw, fh)) };
            var g = e.Graphics;
            foreach (var (kind, r0, r1, c0, c1, area) in regions)
            {
                if (area.Width <= 0 || area.Height <= 0 || r0 >= r1 || c0 >= c1) continue;
                Rectangle clip = Rectangle.Intersect(area, e.ClipRectangle);
                if (clip.IsEmpty) continue;
                var state = g.Save();
                g.SetClip(clip);
                PaintRegion(kind, new PaintEventArgs(g, clip), () =>
                {
                    var done = new HashSet<long>();
                    for (int r = r0; r < r1; r++)
                    {
                        int y = RowsInfo.GetStart(r) - (kind == 0 || kind == 2 ? ScrollY : 0);
                        if (y > clip.Bottom) break;
                        if (y + RowsInfo.GetSize(r) < clip.Top) continue;
                        for (int c = c0; c < c1; c++)
                        {
                            int x = ColumnsInfo.GetStart(c) - (kind == 0 || kind == 1 ? ScrollX : 0);
                            if (x > clip.Right) break;
                            if (x + ColumnsInfo.GetSize(c) < clip.Left) continue;
                            Origin(r, c, out int or, out int oc);
                            if (!done.Add(Key(or, oc)) || !CellSpan(or, oc, out _, out _)) continue;
                            Rectangle rc = CellRectangle(or, oc);
                            if (rc.Width <= 0 || rc.Height <= 0) continue;
                            try { PaintCellAt(or, oc, rc, new PaintEventArgs(g, clip)); } catch (Exception) { }
                        }
                    }
                });
                g.Restore(state);
            }
        }

        public void InvalidateCellAt(int r, int c)
        {
            if (Canvas == null || r < 0 || c < 0 || r >= RowsCount || c >= ColumnsCount) return;
            Rectangle rc = CellRectangle(r, c); rc.Inflate(1, 1);
            Canvas.Invalidate(rc);
        }

        public void InvalidateCells() => Canvas?.Invalidate();

        // ---- selection
        public event EventHandler SelectionChanged;
        internal void RaiseSelectionChanged() { Canvas?.Invalidate(); SelectionChanged?.Invoke(this, EventArgs.Empty); }
        internal bool MultiSelection = true;
        internal int SelectMode; // 0 cell, 1 row, 2 column

        internal void SelectAdd(int r, int c, bool raise = true)
        {
            if (r < 0 || c < 0 || r >= RowsCount || c >= ColumnsCount) return;
            if (!MultiSelection) Selected.Clear();
            if (SelectMode == 1) for (int j = fixedCols; j < ColumnsCount; j++) { Origin(r, j, out int a, out int b); Selected.Add(Key(a, b)); }
            else if (SelectMode == 2) for (int i = fixedRows; i < RowsCount; i++) { Origin(i, c, out int a, out int b); Selected.Add(Key(a, b)); }
            Selected.Add(Key(r, c));
            FocusRow = r; FocusCol = c;
            if (raise) RaiseSelectionChanged();
        }

        internal void SelectRemove(int r, int c)
        {
            bool removed = Selected.Remove(Key(r, c));
            if (SelectMode == 1) removed |= Selected.RemoveWhere(k => Row(k) == r) > 0;
            if (SelectMode == 2) removed |= Selected.RemoveWhere(k => Col(k) == c) > 0;
            if (removed) RaiseSelectionChanged();
        }

        internal void SelectClear() { if (Selected.Count == 0) return; Selected.Clear(); RaiseSelectionChanged(); }
        internal bool IsSelected(int r, int c) { Origin(r, c, out r, out c); return Selected.Contains(Key(r, c)); }

        internal List<(int r, int c)> SelectedCells()
        {
            var l = new List<(int, int)>();
            foreach (long k in Selected) l.Add((Row(k), Col(k)));
            l.Sort();
            return l;
        }

        /// <summary>Mouse selection: a click selects the cell, Ctrl toggles, Shift extends.</summary>
        protected void SelectByMouse(int r, int c, MouseButtons button)
        {
            if (r < 0 || c < 0) return;
            var mods = ModifierKeys;
            if (button == MouseButtons.Right && IsSelected(r, c)) { FocusRow = r; FocusCol = c; return; }
            if (MultiSelection && (mods & Keys.Control) != 0)
            {
                if (IsSelected(r, c)) SelectRemove(r, c); else SelectAdd(r, c);
                return;
            }
            if (MultiSelection && (mods & Keys.Shift) != 0 && FocusRow >= 0)
            {
                int r0 = Math.Min(FocusRow, r), r1 = Math.Max(FocusRow, r), c0 = Math.Min(FocusCol, c), c1 = Math.Max(FocusCol, c);
                for (int i = r0; i <= r1; i++) for (int j = c0; j <= c1; j++) { Origin(i, j, out int a, out int b); Selected.Add(Key(a, b)); }
                RaiseSelectionChanged();
                return;
            }
            Selected.Clear();
            SelectAdd(r, c);
        }

        /// <summary>Arrow keys move the focused cell and the selection.</summary>
        protected bool MoveFocus(Keys key)
        {
            int r = FocusRow, c = FocusCol;
            if (r < 0) { r = fixedRows; c = fixedCols; }
            else
                switch (key)
                {
                    case Keys.Up: r--; break;
                    case Keys.Down: CellSpan(r, c, out int rs, out _); r += Math.Max(1, rs); break;
                    case Keys.Left: c--; break;
                    case Keys.Right: CellSpan(r, c, out _, out int cs); c += Math.Max(1, cs); break;
                    default: return false;
                }
            if (r < fixedRows || c < fixedCols || r >= RowsCount || c >= ColumnsCount) return false;
            Origin(r, c, out r, out c);
            Selected.Clear();
            SelectAdd(r, c);
            ShowCellAt(r, c);
            return true;
        }

        protected override bool IsInputKey(Keys keyData)
        {
            switch (keyData & Keys.KeyCode) { case Keys.Up: case Keys.Down: case Keys.Left: case Keys.Right: return true; }
            return base.IsInputKey(keyData);
        }
    }
}
