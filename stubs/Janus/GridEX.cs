// Stand-in for the Janus controls, written from this project's calls: the grid on a DataGridView,
// bound to its DataSource/DataMember or filled row by row with AddItem.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;

namespace Janus.Windows.GridEX
{
    public enum InheritableBoolean { Default, True, False }
    public enum TextAlignment { Near, Center, Far }
    public enum BorderStyle { Default, None, Flat }
    public enum ControlThemedAreas { Default, None }
    public enum ThemedArea { Default, None }
    public enum ButtonAppearance { Default, Regular }
    public enum VisualStyle { Standard, Office2003, Office2007, VS2005 }
    public enum BoundMode { Bound, Unbound }
    public enum EditMode { EditOff, EditOn }
    public enum GridLines { None, Both, Horizontal, Vertical }
    public enum GroupMode { Default, Disabled }
    public enum GroupRowVisualStyle { Default, Outlook2003 }
    public enum HideSelection { Default, Highlight }
    public enum InvalidValueAction { Default, DiscardChanges }
    public enum NewRowPosition { Default, BottomRow }
    public enum SelectionMode { SingleSelection, MultipleSelection }
    public enum UpdateMode { Default, Always }
    public enum RowCheckStateBehavior { None, Persistent }
    public enum RowCheckState { Unchecked, Checked }
    public enum RowType { Record, NewRecord }
    public enum NumericEditFormatMask { Default, Custom }
    public enum NumericEditValueType { Decimal, Int32, Int64, Double, Single }

    public delegate void RowLoadEventHandler(object sender, RowLoadEventArgs e);
    public delegate void RowCheckStateChangeEventHandler(object sender, RowCheckStateChangeEventArgs e);
    public delegate void ColumnActionEventHandler(object sender, ColumnActionEventArgs e);

    public class RowLoadEventArgs : EventArgs
    {
        public RowLoadEventArgs(GridEXRow row) { Row = row; }
        public GridEXRow Row { get; }
    }

    public class RowCheckStateChangeEventArgs : EventArgs
    {
        public RowCheckStateChangeEventArgs(GridEXRow row, RowCheckState state) { Row = row; CheckState = state; }
        public GridEXRow Row { get; }
        public RowCheckState CheckState { get; }
    }

    public class ColumnActionEventArgs : EventArgs
    {
        public ColumnActionEventArgs(GridEXColumn column) { Column = column; }
        public GridEXColumn Column { get; }
    }

    public class GridEXFormatStyle
    {
        public Color BackColor { get; set; } = Color.Empty;
        public Color ForeColor { get; set; } = Color.Empty;
        public Font Font { get; set; }
        public TextAlignment TextAlignment { get; set; }
    }

    public class GridEXControlStyle
    {
        public ButtonAppearance ButtonAppearance { get; set; }
        public Color ControlColor { get; set; }
        public Color ControlTextColor { get; set; }
        public Color HoverBaseColor { get; set; }
        public Color HoverBlendColor { get; set; }
        public Color ScrollBarColor { get; set; }
        public Color WindowColor { get; set; }
        public Color WindowTextColor { get; set; }
    }

    /// <summary>A saved grid layout; the layout text is kept as given.</summary>
    public class GridEXLayout
    {
        public string Key { get; set; }
        public string LayoutString { get; set; }
        public string DataMember { get; set; }
        public bool IsCurrentLayout { get; set; }
    }

    public class GridEXLayoutCollection : CollectionBase
    {
        public GridEXLayout this[int index] => (GridEXLayout)List[index];
        public GridEXLayout this[string key] => InnerList.Cast<GridEXLayout>().FirstOrDefault(l => l.Key == key);
        public int Add(GridEXLayout l) => List.Add(l);
        public void AddRange(GridEXLayout[] ls) { foreach (var l in ls) Add(l); }
    }

    public class GridEXColumn
    {
        internal GridEXColumn(DataGridViewColumn c) { Column = c; }
        internal DataGridViewColumn Column { get; }
        public string Key => Column.Name;
        public string DataMember => Column.DataPropertyName;
        public string Caption { get => Column.HeaderText; set => Column.HeaderText = value; }
        public bool Visible { get => Column.Visible; set => Column.Visible = value; }
        public int Width { get => Column.Width; set => Column.Width = value; }
        public int Position => Column.DisplayIndex;
    }

    /// <summary>A condition that keeps the rows of a table whose column compares equal to a value.</summary>
    public class GridEXFilterCondition
    {
        public GridEXFilterCondition() { }
        public GridEXFilterCondition(GridEXColumn column, object value) { Column = column; Value1 = value; }
        public GridEXColumn Column { get; set; }
        public object Value1 { get; set; }
        public string Key { get; set; }
    }

    public class GridEXTable
    {
        readonly GridEX grid;
        GridEXFilterCondition filter;
        internal GridEXTable(GridEX grid, string name) { this.grid = grid; Key = name; }
        public string Key { get; }
        /// <summary>
        /// Child tables are made only when Hierarchical is set on a bound DataSet, and the grid
        /// still shows just the rows of its own table, while Janus shows each parent row's child
        /// rows beneath it.
        /// </summary>
        public List<GridEXTable> ChildTables { get; } = new List<GridEXTable>();
        public List<GridEXFilterCondition> StoredFilters { get; } = new List<GridEXFilterCondition>();
        /// <summary>
        /// Each read wraps the grid's columns anew, the same for every table and with the check
        /// column included, so adding to the returned list adds no column, unlike the column
        /// collection of a Janus table.
        /// </summary>
        public IList<GridEXColumn> Columns => grid.Columns.Cast<DataGridViewColumn>().Select(c => new GridEXColumn(c)).ToList();

        /// <summary>Applied as the RowFilter of the bound view of the table.</summary>
        public GridEXFilterCondition FilterCondition
        {
            get => filter;
            set { filter = value; grid.ApplyFilter(this); }
        }
    }

    public class GridEXCell
    {
        readonly GridEXRow row;
        readonly DataGridViewCell cell;
        internal GridEXCell(GridEXRow row, DataGridViewCell cell) { this.row = row; this.cell = cell; }
        public object Value { get => cell.Value; set => cell.Value = value; }

        /// <summary>The text shown; set while the row is being formatted, it replaces the shown value.</summary>
        public string Text
        {
            get => row.Overrides.TryGetValue(cell.OwningColumn.Name, out var t) ? t : cell.FormattedValue?.ToString() ?? "";
            set => row.Overrides[cell.OwningColumn.Name] = value;
        }

        public GridEXColumn Column => new GridEXColumn(cell.OwningColumn);
    }

    public class GridEXCellCollection
    {
        readonly GridEXRow row;
        internal GridEXCellCollection(GridEXRow row) { this.row = row; }
        int Offset => row.Row.DataGridView?.Columns.Contains(GridEX.CheckColumn) == true ? 1 : 0;
        public int Count => row.Row.Cells.Count - Offset;
        public GridEXCell this[int index] => new GridEXCell(row, row.Row.Cells[index + Offset]);
        public GridEXCell this[string key] => row.Row.DataGridView.Columns.Contains(key) ? new GridEXCell(row, row.Row.Cells[key]) : null;
        public GridEXCell this[GridEXColumn column] => this[column.Key];
    }

    public class GridEXRow
    {
        internal readonly Dictionary<string, string> Overrides = new Dictionary<string, string>();
        internal GridEXRow(DataGridViewRow row) { Row = row; Cells = new GridEXCellCollection(this); }
        internal DataGridViewRow Row { get; }
        public GridEXCellCollection Cells { get; }
        public object DataRow => Row.DataBoundItem ?? Row.Tag;
        public RowType RowType => Row.IsNewRow ? RowType.NewRecord : RowType.Record;
        public int Position => Row.Index;
        public int RowIndex => Row.Index;
        public bool Selected { get => Row.Selected; set => Row.Selected = value; }
        public bool IsChecked => Row.DataGridView is GridEX g && g.IsChecked(Row);
        /// <summary>
        /// BeginEdit does nothing in this stub, while Janus starts an edit of the row.
        /// </summary>
        public void BeginEdit() { }
        public void EndEdit() { Row.DataGridView?.EndEdit(); (Row.DataBoundItem as IEditableObject)?.EndEdit(); }
    }

    public class GridEXSelectedItem
    {
        readonly DataGridViewRow row;
        internal GridEXSelectedItem(DataGridViewRow row) { this.row = row; }
        public GridEXRow GetRow() => new GridEXRow(row);
        public int Position => row.Index;
        public RowType RowType => row.IsNewRow ? RowType.NewRecord : RowType.Record;
    }

    public class GridEXSelectedItemCollection : IEnumerable
    {
        readonly GridEX grid;
        internal GridEXSelectedItemCollection(GridEX grid) { this.grid = grid; }
        List<DataGridViewRow> Rows => grid.SelectedRows.Count > 0
            ? grid.SelectedRows.Cast<DataGridViewRow>().OrderBy(r => r.Index).ToList()
            : grid.SelectedCells.Cast<DataGridViewCell>().Select(c => c.OwningRow).Distinct().OrderBy(r => r.Index).ToList();
        public int Count => Rows.Count;
        public GridEXSelectedItem this[int index] => new GridEXSelectedItem(Rows[index]);
        public IEnumerator GetEnumerator() => Rows.Select(r => new GridEXSelectedItem(r)).GetEnumerator();
    }

    /// <summary>The grid: a DataGridView with the events and calls of this project's grids.</summary>
    public class GridEX : DataGridView
    {
        internal const string CheckColumn = "__rowCheck";
        readonly Dictionary<int, GridEXRow> formatting = new Dictionary<int, GridEXRow>();
        RowCheckStateBehavior checkBehavior;
        bool hierarchical;

        public GridEX()
        {
            AllowUserToAddRows = false;
            AllowUserToDeleteRows = false;
            SelectionMode = SelectionMode.SingleSelection;
            RowHeadersVisible = false;
            AutoGenerateColumns = true;
            SelectedItems = new GridEXSelectedItemCollection(this);
            RootTable = new GridEXTable(this, "");
        }

        /// <summary>
        /// Layouts and DesignTimeLayout are only stored, and nothing reads LayoutString. No layout
        /// is loaded into the grid, unlike Janus.
        /// </summary>
        public GridEXLayout DesignTimeLayout { get; set; }
        public GridEXLayoutCollection Layouts { get; } = new GridEXLayoutCollection();
        public GridEXTable RootTable { get; private set; }
        public GridEXSelectedItemCollection SelectedItems { get; }
        /// <summary>
        /// ControlStyle is ignored. Of the format styles only the BackColor and ForeColor of
        /// RowFormatStyle and SelectedFormatStyle are applied, in OnCellFormatting. Fonts,
        /// alignment and the group-by and group-row styles change nothing here, while Janus applies
        /// them.
        /// </summary>
        public GridEXControlStyle ControlStyle { get; } = new GridEXControlStyle();
        public GridEXFormatStyle RowFormatStyle { get; } = new GridEXFormatStyle();
        public GridEXFormatStyle SelectedFormatStyle { get; } = new GridEXFormatStyle();
        public GridEXFormatStyle GroupByBoxFormatStyle { get; } = new GridEXFormatStyle();
        public GridEXFormatStyle GroupByBoxInfoFormatStyle { get; } = new GridEXFormatStyle();
        public GridEXFormatStyle GroupRowFormatStyle { get; } = new GridEXFormatStyle();
        /// <summary>
        /// Apart from AllowColumnDrag, the settings from here through FlatBorderColor are only
        /// stored and change nothing in this stub. No group-by box, grouping or visual style is
        /// drawn, as Janus does.
        /// </summary>
        public BoundMode BoundMode { get; set; }
        public bool GroupByBoxVisible { get; set; }
        public bool AllowColumnDrag { get => AllowUserToOrderColumns; set => AllowUserToOrderColumns = value; }
        public InheritableBoolean ExpandableGroups { get; set; }
        public InheritableBoolean RepeatHeaders { get; set; }
        public InheritableBoolean HideColumnsWhenGrouped { get; set; }
        public InheritableBoolean AllowRemoveColumns { get; set; }
        public GroupMode GroupMode { get; set; }
        public GroupRowVisualStyle GroupRowVisualStyle { get; set; }
        public HideSelection HideSelection { get; set; }
        public InvalidValueAction InvalidValueAction { get; set; }
        public NewRowPosition NewRowPosition { get; set; }
        public ThemedArea ThemedAreas { get; set; }
        public UpdateMode UpdateMode { get; set; }
        public VisualStyle VisualStyle { get; set; }
        public bool UseGroupRowSelector { get; set; }
        public int ScrollBarWidth { get; set; }
        public Color FlatBorderColor { get; set; }
        public GridLines GridLines { get => CellBorderStyle == DataGridViewCellBorderStyle.None ? GridLines.None : GridLines.Both; set => CellBorderStyle = value == GridLines.None ? DataGridViewCellBorderStyle.None : value == GridLines.Horizontal ? DataGridViewCellBorderStyle.SingleHorizontal : value == GridLines.Vertical ? DataGridViewCellBorderStyle.SingleVertical : DataGridViewCellBorderStyle.Single; }
        public new BorderStyle BorderStyle { get => base.BorderStyle == System.Windows.Forms.BorderStyle.None ? BorderStyle.None : BorderStyle.Flat; set => base.BorderStyle = value == BorderStyle.None ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle; }
        public InheritableBoolean ColumnHeaders { get => ColumnHeadersVisible ? InheritableBoolean.True : InheritableBoolean.False; set => ColumnHeadersVisible = value != InheritableBoolean.False; }
        public InheritableBoolean AllowEdit { get => ReadOnly ? InheritableBoolean.False : InheritableBoolean.True; set => ReadOnly = value == InheritableBoolean.False; }
        public InheritableBoolean AllowAddNew { get => AllowUserToAddRows ? InheritableBoolean.True : InheritableBoolean.False; set => AllowUserToAddRows = value == InheritableBoolean.True; }
        public InheritableBoolean AllowDelete { get => AllowUserToDeleteRows ? InheritableBoolean.True : InheritableBoolean.False; set => AllowUserToDeleteRows = value == InheritableBoolean.True; }
        public bool ColumnAutoResize { get => AutoSizeColumnsMode == DataGridViewAutoSizeColumnsMode.Fill; set => AutoSizeColumnsMode = value ? DataGridViewAutoSizeColumnsMode.Fill : DataGridViewAutoSizeColumnsMode.None; }
        public new EditMode EditMode { get => ReadOnly ? EditMode.EditOff : EditMode.EditOn; set => ReadOnly = value == EditMode.EditOff; }

        public new SelectionMode SelectionMode
        {
            get => MultiSelect ? SelectionMode.MultipleSelection : SelectionMode.SingleSelection;
            set { base.SelectionMode = DataGridViewSelectionMode.FullRowSelect; MultiSelect = value != SelectionMode.SingleSelection; }
        }

        /// <summary>With a DataSet bound, the tables related to the shown one become its child tables.</summary>
        public bool Hierarchical { get => hierarchical; set { hierarchical = value; BuildTables(); } }

        /// <summary>The position of the current row.</summary>
        public int Row
        {
            get => CurrentCell?.RowIndex ?? -1;
            set { if (value >= 0 && value < Rows.Count) CurrentCell = Rows[value].Cells.Cast<DataGridViewCell>().FirstOrDefault(c => c.Visible); }
        }

        /// <summary>Rows get a check box; checking one raises RowCheckStateChanged.</summary>
        public RowCheckStateBehavior RowCheckStateBehavior
        {
            get => checkBehavior;
            set
            {
                checkBehavior = value;
                if (value != RowCheckStateBehavior.None && !Columns.Contains(CheckColumn))
                    Columns.Insert(0, new DataGridViewCheckBoxColumn { Name = CheckColumn, HeaderText = "", Width = 24, DataPropertyName = "" });
            }
        }

        public event RowLoadEventHandler LoadingRow;
        public event RowLoadEventHandler FormattingRow;
        public event RowCheckStateChangeEventHandler RowCheckStateChanged;
        public new event ColumnActionEventHandler CellValueChanged;

        public GridEXRow GetRow() => Row >= 0 ? new GridEXRow(Rows[Row]) : null;
        public GridEXRow GetRow(int position) => position >= 0 && position < Rows.Count ? new GridEXRow(Rows[position]) : null;

        /// <summary>Adds an unbound row; columns are made for values that have none yet.</summary>
        public GridEXRow AddItem(params object[] values)
        {
            int offset = Columns.Contains(CheckColumn) ? 1 : 0;
            while (Columns.Count < values.Length + offset) Columns.Add("Column" + (Columns.Count - offset), "Column" + (Columns.Count - offset));
            var cells = new object[Columns.Count];
            Array.Copy(values, 0, cells, offset, values.Length);
            int i = Rows.Add(cells);
            var row = new GridEXRow(Rows[i]);
            LoadingRow?.Invoke(this, new RowLoadEventArgs(row));
            return row;
        }

        public void ClearItems() => Rows.Clear();
        /// <summary>
        /// These four methods do nothing in this stub, which shows neither child records nor group
        /// rows. In Janus they expand or collapse them.
        /// </summary>
        public void ExpandRecords() { }
        public void CollapseRecords() { }
        public void ExpandGroups() { }
        public void CollapseGroups() { }

        public void RemoveFilters()
        {
            foreach (var t in new[] { RootTable }.Concat(RootTable.ChildTables)) if (t.FilterCondition != null) t.FilterCondition = null;
        }

        internal bool IsChecked(DataGridViewRow r) => Columns.Contains(CheckColumn) && r.Cells[CheckColumn].Value is bool b && b;

        internal void ApplyFilter(GridEXTable table)
        {
            var ds = DataSource as DataSet;
            var dt = ds != null && ds.Tables.Contains(table.Key) ? ds.Tables[table.Key] : DataSource as DataTable;
            if (dt == null) return;
            var f = table.FilterCondition;
            // The condition compares only for equality and is written into the RowFilter of the
            // DataTable's DefaultView, so other controls bound to that view see the same rows.
            // With no DataTable bound, as with AddItem rows, nothing is filtered.
            dt.DefaultView.RowFilter = f?.Column == null ? "" : string.Format("[{0}] = '{1}'", f.Column.DataMember, Convert.ToString(f.Value1)?.Replace("'", "''"));
        }

        void BuildTables()
        {
            RootTable = new GridEXTable(this, DataMember ?? "");
            if (!hierarchical || !(DataSource is DataSet ds) || !ds.Tables.Contains(DataMember ?? "")) return;
            foreach (DataRelation r in ds.Tables[DataMember].ChildRelations) RootTable.ChildTables.Add(new GridEXTable(this, r.ChildTable.TableName));
        }

        protected override void OnDataSourceChanged(EventArgs e) { base.OnDataSourceChanged(e); BuildTables(); }
        protected override void OnDataMemberChanged(EventArgs e) { base.OnDataMemberChanged(e); BuildTables(); }

        protected override void OnDataBindingComplete(DataGridViewBindingCompleteEventArgs e)
        {
            base.OnDataBindingComplete(e);
            if (LoadingRow != null)
                foreach (DataGridViewRow r in Rows) if (!r.IsNewRow) LoadingRow(this, new RowLoadEventArgs(new GridEXRow(r)));
        }

        protected override void OnRowPrePaint(DataGridViewRowPrePaintEventArgs e)
        {
            if (FormattingRow != null && e.RowIndex >= 0 && e.RowIndex < Rows.Count)
            {
                var row = new GridEXRow(Rows[e.RowIndex]);
                FormattingRow(this, new RowLoadEventArgs(row));
                formatting[e.RowIndex] = row;
            }
            base.OnRowPrePaint(e);
        }

        protected override void OnCellFormatting(DataGridViewCellFormattingEventArgs e)
        {
            base.OnCellFormatting(e);
            if (e.RowIndex >= 0 && e.ColumnIndex >= 0 && formatting.TryGetValue(e.RowIndex, out var row)
                && row.Overrides.TryGetValue(Columns[e.ColumnIndex].Name, out var text))
            {
                e.Value = text;
                e.FormattingApplied = true;
            }
            if (!RowFormatStyle.BackColor.IsEmpty) e.CellStyle.BackColor = RowFormatStyle.BackColor;
            if (!RowFormatStyle.ForeColor.IsEmpty) e.CellStyle.ForeColor = RowFormatStyle.ForeColor;
            if (!SelectedFormatStyle.BackColor.IsEmpty) e.CellStyle.SelectionBackColor = SelectedFormatStyle.BackColor;
            if (!SelectedFormatStyle.ForeColor.IsEmpty) e.CellStyle.SelectionForeColor = SelectedFormatStyle.ForeColor;
        }

        protected override void OnCellContentClick(DataGridViewCellEventArgs e)
        {
            base.OnCellContentClick(e);
            if (e.ColumnIndex >= 0 && Columns[e.ColumnIndex].Name == CheckColumn) CommitEdit(DataGridViewDataErrorContexts.Commit);
        }

        protected override void OnCellValueChanged(DataGridViewCellEventArgs e)
        {
            base.OnCellValueChanged(e);
            if (e.ColumnIndex < 0) return;
            var col = Columns[e.ColumnIndex];
            if (col.Name == CheckColumn)
            {
                if (e.RowIndex < 0) return;
                var r = Rows[e.RowIndex];
                RowCheckStateChanged?.Invoke(this, new RowCheckStateChangeEventArgs(new GridEXRow(r), IsChecked(r) ? RowCheckState.Checked : RowCheckState.Unchecked));
                return;
            }
            CellValueChanged?.Invoke(this, new ColumnActionEventArgs(new GridEXColumn(col)));
        }
    }

    /// <summary>Prints the grid's rows as a table, header text on each page.</summary>
    public class GridEXPrintDocument : PrintDocument
    {
        int next;
        public GridEX GridEX { get; set; }
        public string PageHeaderLeft { get; set; }
        public string PageHeaderRight { get; set; }
        /// <summary>
        /// PrintHierarchical is only stored, and just the grid's own rows are printed. Each visible
        /// column gets an equal share of the page width, not its width in the grid.
        /// </summary>
        public bool PrintHierarchical { get; set; }

        protected override void OnBeginPrint(PrintEventArgs e) { next = 0; base.OnBeginPrint(e); }

        protected override void OnPrintPage(PrintPageEventArgs e)
        {
            base.OnPrintPage(e);
            var g = e.Graphics;
            var font = GridEX?.Font ?? SystemFonts.DefaultFont;
            float y = e.MarginBounds.Top, lh = font.GetHeight(g) + 4;
            g.DrawString(PageHeaderLeft ?? "", font, Brushes.Black, e.MarginBounds.Left, y);
            var right = PageHeaderRight ?? "";
            g.DrawString(right, font, Brushes.Black, e.MarginBounds.Right - g.MeasureString(right, font).Width, y);
            y += 2 * lh;
            if (GridEX == null) return;
            var cols = GridEX.Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).OrderBy(c => c.DisplayIndex).ToList();
            float w = cols.Count == 0 ? 0 : (float)e.MarginBounds.Width / cols.Count;
            for (int i = 0; i < cols.Count; i++) g.DrawString(cols[i].HeaderText, new Font(font, FontStyle.Bold), Brushes.Black, e.MarginBounds.Left + i * w, y);
            y += lh;
            for (; next < GridEX.Rows.Count && y + lh < e.MarginBounds.Bottom; next++, y += lh)
                for (int i = 0; i < cols.Count; i++)
                    g.DrawString(GridEX.Rows[next].Cells[cols[i].Index].FormattedValue?.ToString() ?? "", font, Brushes.Black, new RectangleF(e.MarginBounds.Left + i * w, y, w, lh));
            e.HasMorePages = next < GridEX.Rows.Count;
        }
    }
}

namespace Janus.Windows.GridEX.EditControls
{
    using Janus.Windows.GridEX;

    /// <summary>A TextBox with the border and alignment settings of this project's edit boxes.</summary>
    public class EditBox : TextBox
    {
        public TextAlignment TextAlignment { get => TextAlign == HorizontalAlignment.Right ? TextAlignment.Far : TextAlign == HorizontalAlignment.Center ? TextAlignment.Center : TextAlignment.Near; set => TextAlign = value == TextAlignment.Far ? HorizontalAlignment.Right : value == TextAlignment.Center ? HorizontalAlignment.Center : HorizontalAlignment.Left; }
        public new Janus.Windows.GridEX.BorderStyle BorderStyle { get => base.BorderStyle == System.Windows.Forms.BorderStyle.None ? Janus.Windows.GridEX.BorderStyle.None : Janus.Windows.GridEX.BorderStyle.Flat; set => base.BorderStyle = value == Janus.Windows.GridEX.BorderStyle.None ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle; }
        /// <summary>
        /// These appearance settings, like AutoScrollMargin and AutoScrollMinSize, are only stored
        /// and do not change how the box is drawn.
        /// </summary>
        public ControlThemedAreas ControlThemedAreas { get; set; }
        public GridEXControlStyle ControlStyle { get; } = new GridEXControlStyle();
        public Color FlatBorderColor { get; set; }
        public Size AutoScrollMargin { get; set; }
        public Size AutoScrollMinSize { get; set; }
        public VisualStyle VisualStyle { get; set; }
        public TextBox TextBox => this;
    }

    public class IntegerUpDown : NumericUpDown
    {
        public IntegerUpDown() { Minimum = int.MinValue; Maximum = int.MaxValue; }
        public TextAlignment TextAlignment { get => TextAlign == HorizontalAlignment.Right ? TextAlignment.Far : TextAlign == HorizontalAlignment.Center ? TextAlignment.Center : TextAlignment.Near; set => TextAlign = value == TextAlignment.Far ? HorizontalAlignment.Right : value == TextAlignment.Center ? HorizontalAlignment.Center : HorizontalAlignment.Left; }
        public new int Value { get => (int)base.Value; set => base.Value = Math.Max(Minimum, Math.Min(Maximum, value)); }
        public new int Minimum { get => (int)base.Minimum; set => base.Minimum = value; }
        public new int Maximum { get => (int)base.Maximum; set => base.Maximum = value; }
        public VisualStyle VisualStyle { get; set; }
        /// <summary>
        /// This BorderStyle is only stored and hides the inherited one, so the border never
        /// changes. EditBox, by contrast, maps its BorderStyle onto the TextBox border.
        /// </summary>
        public Janus.Windows.GridEX.BorderStyle BorderStyle { get; set; }
    }

    /// <summary>A TextBox that takes only numbers; Value is the number typed, of ValueType.</summary>
    public class NumericEditBox : EditBox
    {
        /// <summary>
        /// FormatMask is only stored, and Text is shown and parsed as typed with no mask applied.
        /// Text that does not parse reads as zero.
        /// </summary>
        public NumericEditFormatMask FormatMask { get; set; }
        public NumericEditValueType ValueType { get; set; }

        public object Value
        {
            get
            {
                decimal.TryParse(Text, out var d);
                switch (ValueType)
                {
                    case NumericEditValueType.Int32: return (int)d;
                    case NumericEditValueType.Int64: return (long)d;
                    case NumericEditValueType.Double: return (double)d;
                    case NumericEditValueType.Single: return (float)d;
                    default: return d;
                }
            }
            set => Text = Convert.ToString(value, System.Globalization.CultureInfo.CurrentCulture);
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            if (!char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar) && e.KeyChar != '-' && e.KeyChar != '.' && e.KeyChar != ',') e.Handled = true;
            base.OnKeyPress(e);
        }
    }
}
