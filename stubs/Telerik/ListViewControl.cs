// Stand-in for the Telerik controls, written from this project's calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Telerik.WinControls.UI
{
    public class RadListView : ListView, ISupportInitialize
    {
        private object dataSource;
        private ListViewType viewType;
        private bool boundColumns;
        private IValueEditor editor;
        private ListViewDataItem editedItem;
        private Point lastMouse;
        private readonly ToolTip screenTip = new ToolTip();

        public RadListView()
        {
            Columns = new ListViewColumnCollection(this);
            Items = new ListViewDataItemCollection(this);
            SelectedItems = new ListViewSelectedItemCollection(this);
            ListViewElement = new RadListViewElement(this);
            RootElement = new RootRadElement(this, ListViewElement.ForHost());
            FullRowSelect = true;
            HideSelection = false;
            MultiSelect = false;
            ViewType = ListViewType.ListView;
        }
        public RootRadElement RootElement { get; }
        public RadElement GetChildAt(int index) => RootElement.GetChildAt(index);
        /// <summary>
        /// Themes are stored only and never applied here, while Telerik styles the control from the
        /// named theme.
        /// </summary>
        public virtual string ThemeName { get; set; }
        internal RadListViewElement ListViewElement { get; }

        internal ColumnHeaderCollection ShownColumns => base.Columns;
        internal ListViewItemCollection ShownItems => base.Items;
        internal SelectedListViewItemCollection ShownSelection => base.SelectedItems;

        public new ListViewColumnCollection Columns { get; }
        public new ListViewDataItemCollection Items { get; }
        public new ListViewSelectedItemCollection SelectedItems { get; }
        public IEnumerable<ListViewDataItem> CheckedItems => Items.Where(i => i.Checked).ToList();

        public ListViewType ViewType
        {
            get => viewType;
            set { viewType = value; View = value == ListViewType.DetailsView ? View.Details : value == ListViewType.IconsView ? View.LargeIcon : View.List; }
        }
        public bool AllowEdit { get; set; } = true;
        public bool AllowRemove { get; set; } = true;
        public bool ShowGridLines { get => GridLines; set => GridLines = value; }
        /// <summary>
        /// Stored only: rows keep the ListView's own spacing, unlike Telerik, which spaces items by
        /// this value.
        /// </summary>
        public int ItemSpacing { get; set; }
        public ImageList ImageList { get => SmallImageList; set => SmallImageList = value; }
        /// <summary>
        /// Stored only: adding items never moves the selection here, whereas Telerik selects the
        /// last added item when this is true.
        /// </summary>
        public bool SelectLastAddedItem { get; set; } = true;
        private ImageList rowHeight;
        /// <summary>Only the height is used: rows take it from a blank image list when the list has no images.</summary>
        public Size ItemSize
        {
            get => new Size(0, SmallImageList?.ImageSize.Height ?? Font.Height);
            set
            {
                if (SmallImageList != null && SmallImageList != rowHeight) return;
                rowHeight?.Dispose();
                rowHeight = new ImageList { ImageSize = new Size(1, Math.Max(1, Math.Min(256, value.Height))) };
                SmallImageList = rowHeight;
            }
        }
        public ListViewDetailColumn CurrentColumn { get; set; }

        public ListViewDataItem SelectedItem
        {
            get => SelectedItems.FirstOrDefault();
            set => Select(value == null ? new ListViewDataItem[0] : new[] { value });
        }
        public int SelectedIndex
        {
            get => SelectedItem == null ? -1 : Items.IndexOf(SelectedItem);
            set => SelectedItem = value >= 0 && value < Items.Count ? Items[value] : null;
        }
        public void Select(ListViewDataItem[] items)
        {
            SelectedItems.Clear();
            foreach (var i in items) i.Selected = true;
            if (items.Length > 0) items[0].Shown.EnsureVisible();
        }

        public void CheckAllItems() { foreach (var i in Items) i.Checked = true; }
        public void UncheckAllItems() { foreach (var i in Items) i.Checked = false; }
        public void CheckSelectedItems() { foreach (var i in SelectedItems) i.Checked = true; }

        public event ListViewItemEventHandler ItemCheckedChanged;
        public event ListViewItemEventHandler ItemMouseDoubleClick;
        public event ListViewItemMouseEventHandler ItemMouseUp;
        public event ListViewVisualItemEventHandler VisualItemFormatting;
        public event ListViewCellFormattingEventHandler CellFormatting;
        public event ListViewColumnCreatingEventHandler ColumnCreating;
        public event ScreenTipNeededEventHandler ScreenTipNeeded;
        public event ListViewItemEditingEventHandler ItemEditing;
        public event ListViewItemEditorRequiredEventHandler EditorRequired;
        public event ListViewItemEditorInitializedEventHandler EditorInitialized;
        public event EventHandler SelectedItemChanged;

        /// <summary>The row under the mouse, as a visual item.</summary>
        public RadElement FocusedElement
        {
            get
            {
                var hit = GetItemAt(lastMouse.X, lastMouse.Y);
                return hit == null ? null : new DetailListViewVisualItem { Data = (ListViewDataItem)hit.Tag };
            }
        }

        /// <summary>Rows come from the list: one per element, columns made from its properties.</summary>
        public object DataSource
        {
            get => dataSource;
            set
            {
                if (dataSource is IBindingList old) old.ListChanged -= OnListChanged;
                dataSource = value;
                if (dataSource is IBindingList list) list.ListChanged += OnListChanged;
                Rebind();
            }
        }

        private void OnListChanged(object sender, ListChangedEventArgs e) => Rebind();

        private void Rebind()
        {
            var rows = (dataSource is IListSource src ? src.GetList() : dataSource as IEnumerable)?.Cast<object>().ToList() ?? new List<object>();
            var props = (dataSource as ITypedList)?.GetItemProperties(null);
            if (props == null && rows.Count > 0) props = TypeDescriptor.GetProperties(rows[0]);
            BeginUpdate();
            if (props != null && props.Count > 0 && !boundColumns)
            {
                boundColumns = true;
                Columns.Clear();
                foreach (PropertyDescriptor p in props)
                {
                    var e = new ListViewColumnCreatingEventArgs(new ListViewDetailColumn(p.Name, p.DisplayName));
                    ColumnCreating?.Invoke(this, e);
                    Columns.Add(e.Column);
                }
            }
            Items.Clear();
            foreach (var row in rows)
            {
                Items.Add(new ListViewDataItem { DataBoundItem = row, Text = Convert.ToString(row) });
            }
            EndUpdate();
        }

        internal void RefreshItems() { foreach (var i in Items) RefreshItem(i); }

        /// <summary>Writes the item's cells into its row and lets the formatting handlers restyle it.</summary>
        internal void RefreshItem(ListViewDataItem item)
        {
            var row = item.Shown;
            row.UseItemStyleForSubItems = false;
            int count = Math.Max(1, Columns.Count);
            while (row.SubItems.Count < count) row.SubItems.Add(string.Empty);
            for (int i = 0; i < count; i++)
            {
                var text = Convert.ToString(Columns.Count == 0 ? item.Text : item[i] ?? (i == 0 ? item.Text : null));
                var sub = row.SubItems[i];
                if (i < Columns.Count && CellFormatting != null)
                {
                    var cell = new DetailListViewDataCellElement { Data = Columns[i], Row = item, Text = text };
                    CellFormatting(this, new ListViewCellFormattingEventArgs(cell));
                    // Only the cell's text is read back here; Telerik also applies the style a
                    // handler sets on the cell, such as colours and font.
                    text = cell.Text;
                }
                if (i == 0) row.Text = text; else sub.Text = text;
            }
            var visual = new DetailListViewVisualItem { Data = item };
            VisualItemFormatting?.Invoke(this, new ListViewVisualItemEventArgs(visual));
            // Only the fill colour reaches the row here; Telerik also applies the visual item's
            // fore colour, font and other style settings.
            var back = visual.DrawFill && visual.BackColor != Color.Empty ? visual.BackColor : BackColor;
            foreach (ListViewItem.ListViewSubItem s in row.SubItems) s.BackColor = back;
        }

        protected override void OnItemChecked(ItemCheckedEventArgs e)
        {
            base.OnItemChecked(e);
            ItemCheckedChanged?.Invoke(this, new ListViewItemEventArgs((ListViewDataItem)e.Item.Tag));
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            if (dataSource is BindingSource bs && SelectedItem?.DataBoundItem != null) bs.Position = bs.IndexOf(SelectedItem.DataBoundItem);
            SelectedItemChanged?.Invoke(this, e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            lastMouse = e.Location;
            if (ScreenTipNeeded == null) return;
            var hit = HitTest(e.Location);
            if (hit.Item == null || hit.SubItem == null) { screenTip.SetToolTip(this, null); return; }
            int index = hit.Item.SubItems.IndexOf(hit.SubItem);
            var cell = new DetailListViewDataCellElement { Data = index < Columns.Count ? Columns[index] : null, Row = (ListViewDataItem)hit.Item.Tag, Text = hit.SubItem.Text };
            if (cell.Data == null) return;
            ScreenTipNeeded(this, new ScreenTipNeededEventArgs(cell));
            var tip = cell.ScreenTip is RadOffice2007ScreenTipElement office ? office.MainTextLabel.Text : cell.ScreenTip?.Text;
            if (screenTip.GetToolTip(this) != tip) screenTip.SetToolTip(this, tip);
        }

        protected override void OnMouseDown(MouseEventArgs e) { lastMouse = e.Location; base.OnMouseDown(e); }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            var hit = HitTest(e.Location);
            if (hit.Item != null) ItemMouseDoubleClick?.Invoke(this, new ListViewItemEventArgs((ListViewDataItem)hit.Item.Tag));
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            var hit = HitTest(e.Location);
            if (hit.Item == null) return;
            if (hit.SubItem != null && View == View.Details)
            {
                int index = hit.Item.SubItems.IndexOf(hit.SubItem);
                if (index >= 0 && index < Columns.Count) CurrentColumn = Columns[index];
            }
            var args = new ListViewItemMouseEventArgs((ListViewDataItem)hit.Item.Tag);
            ItemMouseUp?.Invoke(this, args);
        }

        public bool IsEditing => editor != null;

        /// <summary>Opens an editor over the selected item's current cell.</summary>
        public bool BeginEdit()
        {
            var item = SelectedItem;
            if (!AllowEdit || item == null || IsEditing) return false;
            var editing = new ListViewItemEditingEventArgs(ListViewElement);
            ItemEditing?.Invoke(this, editing);
            if (editing.Cancel) return false;
            var required = new ListViewItemEditorRequiredEventArgs(ListViewElement) { Editor = new ListViewTextBoxEditor() };
            EditorRequired?.Invoke(this, required);
            editor = required.Editor ?? new ListViewTextBoxEditor();
            editedItem = item;
            int column = CurrentColumn == null ? 0 : Math.Max(0, Columns.IndexOf(CurrentColumn));
            editor.Value = item[column];
            EditorInitialized?.Invoke(this, new ListViewItemEditorInitializedEventArgs(editor));
            var box = EditorControl(editor);
            var bounds = column < item.Shown.SubItems.Count ? item.Shown.SubItems[column].Bounds : item.Shown.Bounds;
            if (column == 0 && Columns.Count > 0) bounds.Width = Columns[0].Header.Width;
            box.Bounds = bounds;
            box.KeyDown += EditorKeyDown;
            box.Leave += (s, e) => EndEdit();
            Controls.Add(box);
            box.Focus();
            return true;
        }

        private static Control EditorControl(IValueEditor e) => e is ListViewSpinEditor s ? s.Box : (Control)((ListViewTextBoxEditor)e).Box;

        private void EditorKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter) { EndEdit(); e.Handled = true; }
            else if (e.KeyCode == Keys.Escape) { CancelEdit(); e.Handled = true; }
        }

        /// <summary>Writes the editor's value into the cell and closes it.</summary>
        public bool EndEdit()
        {
            if (!IsEditing) return false;
            int column = CurrentColumn == null ? 0 : Math.Max(0, Columns.IndexOf(CurrentColumn));
            editedItem[column] = Convert.ToString(editor.Value);
            return CancelEdit();
        }

        private bool CancelEdit()
        {
            if (!IsEditing) return false;
            var box = EditorControl(editor);
            editor = null;
            box.KeyDown -= EditorKeyDown;
            Controls.Remove(box);
            Focus();
            return true;
        }

        public void BeginInit() { }
        public void EndInit() { }
        protected override void Dispose(bool disposing) { if (disposing) screenTip.Dispose(); base.Dispose(disposing); }
    }

    /// <summary>A list view whose rows carry check boxes.</summary>
    public class RadCheckedListBox : RadListView
    {
        public RadCheckedListBox() { CheckBoxes = true; }
        /// <summary>
        /// Stored only: clicking a row never checks it here, unlike Telerik, which can toggle the
        /// check on the first or second click by this mode.
        /// </summary>
        public CheckOnClickMode CheckOnClickMode { get; set; }
    }
}
