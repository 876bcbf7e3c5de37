// Stand-in for the Telerik controls, written from this project's calls.
// RadListView: a Windows Forms ListView whose rows are ListViewDataItems, with data binding,
// formatting events, and in-place cell editing through a text box or spin box.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Telerik.WinControls.Enumerations;
using Telerik.WinControls.Primitives;

namespace Telerik.WinControls
{
    public class ScreenTipNeededEventArgs : EventArgs
    {
        internal ScreenTipNeededEventArgs(RadItem item) { Item = item; }
        public RadItem Item { get; }
    }
    public delegate void ScreenTipNeededEventHandler(object sender, ScreenTipNeededEventArgs e);
}

namespace Telerik.WinControls.UI
{
    public enum ListViewType { ListView, IconsView, DetailsView }
    public enum CheckOnClickMode { Off, FirstClick, SecondClick }

    public class ListViewDetailColumn
    {
        internal readonly ColumnHeader Header = new ColumnHeader();
        private bool visible = true;
        private float width = 60;
        public ListViewDetailColumn(string name, string headerText) { Name = name; FieldName = name; HeaderText = headerText; }
        public string Name { get; set; }
        public string FieldName { get; set; }
        public string HeaderText { get => Header.Text; set => Header.Text = value; }
        public float Width { get => width; set { width = value; Header.Width = visible ? (int)value : 0; } }
        public bool Visible { get => visible; set { visible = value; Width = width; } }
    }

    public class ListViewColumnCollection : Collection<ListViewDetailColumn>
    {
        private readonly RadListView owner;
        internal ListViewColumnCollection(RadListView owner) { this.owner = owner; }
        public ListViewDetailColumn this[string name] => this.FirstOrDefault(c => c.Name == name);
        public void AddRange(params ListViewDetailColumn[] columns) { foreach (var c in columns) Add(c); }
        protected override void InsertItem(int index, ListViewDetailColumn item) { base.InsertItem(index, item); owner.ShownColumns.Insert(index, item.Header); owner.RefreshItems(); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); owner.ShownColumns.RemoveAt(index); owner.RefreshItems(); }
        protected override void ClearItems() { base.ClearItems(); owner.ShownColumns.Clear(); }
    }

    public class ListViewDataItem
    {
        internal readonly ListViewItem Shown = new ListViewItem();
        private readonly Dictionary<int, object> cells = new Dictionary<int, object>();
        private readonly Dictionary<string, object> namedCells = new Dictionary<string, object>();
        private object value;

        public ListViewDataItem() { Shown.Tag = this; }
        public ListViewDataItem(string text) : this() { Text = text; }
        public ListViewDataItem(string text, string[] values) : this(text) { for (int i = 0; i < values.Length; i++) cells[i] = values[i]; Refresh(); }

        internal RadListView Owner { get; set; }
        public string Text { get => Shown.Text; set { Shown.Text = value; Refresh(); } }
        public object Value { get => value ?? DataBoundItem ?? Text; set => this.value = value; }
        public object Tag { get; set; }
        public object DataBoundItem { get; internal set; }
        internal bool Selected { get => Shown.Selected; set => Shown.Selected = value; }
        public Font Font { get => Shown.Font; set => Shown.Font = value; }
        /// <summary>A Windows Forms list draws no item borders; the colour is kept.</summary>
        public Color BorderColor { get; set; }
        internal bool Checked { get => Shown.Checked; set => Shown.Checked = value; }
        public ToggleState CheckState { get => Checked ? ToggleState.On : ToggleState.Off; set => Checked = value == ToggleState.On; }

        /// <summary>The value shown in a column: the set value, the bound row's field, or the text for column 0.</summary>
        public object this[int column]
        {
            get
            {
                if (cells.TryGetValue(column, out var v)) return v;
                var col = Owner != null && column < Owner.Columns.Count ? Owner.Columns[column] : null;
                if (col != null) return this[col];
                return column == 0 ? Text : null;
            }
            set { cells[column] = value; Refresh(); }
        }
        public object this[string column]
        {
            get
            {
                if (namedCells.TryGetValue(column, out var v)) return v;
                var index = Owner?.Columns.IndexOf(Owner.Columns[column]) ?? -1;
                if (index >= 0 && cells.TryGetValue(index, out v)) return v;
                return DataBoundItem == null ? null : TypeDescriptor.GetProperties(DataBoundItem)[column]?.GetValue(DataBoundItem);
            }
            set { namedCells[column] = value; Refresh(); }
        }
        public object this[ListViewDetailColumn column]
        {
            get => this[column.FieldName ?? column.Name];
            set => this[column.FieldName ?? column.Name] = value;
        }

        internal void Refresh() => Owner?.RefreshItem(this);
    }

    public class ListViewDataItemCollection : Collection<ListViewDataItem>
    {
        private readonly RadListView owner;
        internal ListViewDataItemCollection(RadListView owner) { this.owner = owner; }
        public void AddRange(params ListViewDataItem[] items) { foreach (var i in items) Add(i); }
        /// <summary>Adds a row for any object: its value is the object, its text the object's text.</summary>
        public ListViewDataItem Add(object value) { var i = new ListViewDataItem(Convert.ToString(value)) { Value = value }; Add(i); return i; }
        public new ListViewDataItem Add(ListViewDataItem item) { base.Add(item); return item; }
        protected override void InsertItem(int index, ListViewDataItem item)
        {
            item.Owner = owner; base.InsertItem(index, item); owner.ShownItems.Insert(index, item.Shown); owner.RefreshItem(item);
            if (owner.SelectLastAddedItem) owner.SelectedItem = item;
        }
        protected override void RemoveItem(int index) { this[index].Owner = null; owner.ShownItems.RemoveAt(index); base.RemoveItem(index); }
        protected override void SetItem(int index, ListViewDataItem item) { item.Owner = owner; base.SetItem(index, item); owner.ShownItems[index] = item.Shown; owner.RefreshItem(item); }
        protected override void ClearItems() { foreach (var i in this) i.Owner = null; owner.ShownItems.Clear(); base.ClearItems(); }
    }

    /// <summary>The selected rows of a list, live.</summary>
    public class ListViewSelectedItemCollection : IEnumerable<ListViewDataItem>
    {
        private readonly RadListView owner;
        internal ListViewSelectedItemCollection(RadListView owner) { this.owner = owner; }
        private IEnumerable<ListViewDataItem> Items => owner.ShownSelection.Cast<ListViewItem>().Select(i => (ListViewDataItem)i.Tag);
        public int Count => owner.ShownSelection.Count;
        public ListViewDataItem this[int index] => (ListViewDataItem)owner.ShownSelection[index].Tag;
        public void Clear() { foreach (var i in Items.ToList()) i.Selected = false; }
        public IEnumerator<ListViewDataItem> GetEnumerator() => Items.ToList().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    // Elements handed to the formatting events; what the handler sets is applied to the row.
    public class RadListViewElement : LightVisualElement
    {
        internal RadListViewElement(RadListView owner) { this.owner = owner; Children.Add(new DetailListViewElement(owner)); }
        private readonly RadListView owner;
        public ListViewDetailColumn CurrentColumn { get => owner.CurrentColumn; set => owner.CurrentColumn = value; }
        public ListViewColumnCollection Columns => owner.Columns;
    }

    public class DetailListViewElement : LightVisualElement
    {
        /// <summary>Header, rows, -, -, scroll bar.</summary>
        internal DetailListViewElement(RadListView owner) : base(new RadElement(), new RadElement(), new RadElement(), new RadElement(), new RadScrollBarElement()) { }
    }

    public class BaseListViewVisualItem : LightVisualElement
    {
        public ListViewDataItem Data { get; internal set; }
    }
    public class DetailListViewVisualItem : BaseListViewVisualItem { }
    public class SimpleListViewVisualItem : BaseListViewVisualItem { }

    public class DetailListViewCellElement : LightVisualElement
    {
        public ListViewDetailColumn Data { get; internal set; }
    }
    public class DetailListViewDataCellElement : DetailListViewCellElement
    {
        public ListViewDataItem Row { get; internal set; }
    }

    public class ListViewItemEventArgs : EventArgs
    {
        internal ListViewItemEventArgs(ListViewDataItem item) { Item = item; }
        public ListViewDataItem Item { get; }
    }
    public delegate void ListViewItemEventHandler(object sender, ListViewItemEventArgs e);

    public class ListViewItemMouseEventArgs : ListViewItemEventArgs
    {
        internal ListViewItemMouseEventArgs(ListViewDataItem item) : base(item) { }
    }
    public delegate void ListViewItemMouseEventHandler(object sender, ListViewItemMouseEventArgs e);

    public class ListViewVisualItemEventArgs : EventArgs
    {
        internal ListViewVisualItemEventArgs(BaseListViewVisualItem item) { VisualItem = item; }
        public BaseListViewVisualItem VisualItem { get; }
    }
    public delegate void ListViewVisualItemEventHandler(object sender, ListViewVisualItemEventArgs e);

    public class ListViewCellFormattingEventArgs : EventArgs
    {
        internal ListViewCellFormattingEventArgs(DetailListViewCellElement cell) { CellElement = cell; }
        public DetailListViewCellElement CellElement { get; }
    }
    public delegate void ListViewCellFormattingEventHandler(object sender, ListViewCellFormattingEventArgs e);

    public class ListViewColumnCreatingEventArgs : EventArgs
    {
        internal ListViewColumnCreatingEventArgs(ListViewDetailColumn column) { Column = column; }
        public ListViewDetailColumn Column { get; set; }
    }
    public delegate void ListViewColumnCreatingEventHandler(object sender, ListViewColumnCreatingEventArgs e);

    public class ListViewItemEditingEventArgs : CancelEventArgs
    {
        internal ListViewItemEditingEventArgs(RadListViewElement element) { ListViewElement = element; }
        public RadListViewElement ListViewElement { get; }
    }
    public delegate void ListViewItemEditingEventHandler(object sender, ListViewItemEditingEventArgs e);

    public class ListViewItemEditorRequiredEventArgs : EventArgs
    {
        internal ListViewItemEditorRequiredEventArgs(RadListViewElement element) { ListViewElement = element; }
        public RadListViewElement ListViewElement { get; }
        public IValueEditor Editor { get; set; }
    }
    public delegate void ListViewItemEditorRequiredEventHandler(object sender, ListViewItemEditorRequiredEventArgs e);

    public class ListViewItemEditorInitializedEventArgs : EventArgs
    {
        internal ListViewItemEditorInitializedEventArgs(IValueEditor editor) { Editor = editor; }
        public IValueEditor Editor { get; }
    }
    public delegate void ListViewItemEditorInitializedEventHandler(object sender, ListViewItemEditorInitializedEventArgs e);

    /// <summary>An in-place editor: a Windows Forms control shown over the edited cell.</summary>
    public interface IValueEditor
    {
        object Value { get; set; }
    }

    public class ListViewTextBoxEditor : IValueEditor
    {
        internal readonly TextBox Box = new TextBox { BorderStyle = BorderStyle.FixedSingle };
        public object Value { get => Box.Text; set => Box.Text = Convert.ToString(value); }
    }

    public class ListViewSpinEditor : IValueEditor
    {
        internal readonly NumericUpDown Box = new NumericUpDown();
        public decimal MinValue { get => Box.Minimum; set => Box.Minimum = value; }
        public decimal MaxValue { get => Box.Maximum; set => Box.Maximum = value; }
        public object Value
        {
            get => Box.Value;
            set => Box.Value = decimal.TryParse(Convert.ToString(value), out var d) ? Math.Max(Box.Minimum, Math.Min(Box.Maximum, d)) : Box.Minimum;
        }
    }
}
