// Stand-in for the Telerik controls, written from this project's calls.
// RadDropDownList: a ComboBox whose items are RadListDataItems (text + value).
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Telerik.WinControls.UI.Data
{
    /// <summary>
    /// No position is carried, unlike Telerik, whose PositionChangedEventArgs gives the new
    /// Position. Handlers here must read SelectedIndex instead.
    /// </summary>
    public class PositionChangedEventArgs : EventArgs
    {
        internal PositionChangedEventArgs() { }
    }
    public delegate void PositionChangedEventHandler(object sender, PositionChangedEventArgs e);
}

namespace Telerik.WinControls.UI
{
    using Telerik.WinControls.UI.Data;

    public class SelectedIndexChangedEventArgs : EventArgs
    {
        public SelectedIndexChangedEventArgs(int oldIndex, int newIndex) { OldIndex = oldIndex; NewIndex = newIndex; }
        public int OldIndex { get; }
        public int NewIndex { get; }
    }

    public class RadListDataItem
    {
        public RadListDataItem(string text, object value) { Text = text; Value = value; }

        public string Text { get; set; }
        /// <summary>The value, or the text when none was given.</summary>
        public object Value { get => value ?? Text; set => this.value = value; }
        private object value;
        public object DataBoundItem { get; internal set; }
        internal RadListDataItemCollection Owner { get; set; }
        public override string ToString() => Text ?? string.Empty;
    }

    /// <summary>Items of a list; each change is passed on to the Windows Forms list that shows them.</summary>
    public class RadListDataItemCollection : Collection<RadListDataItem>
    {
        private readonly IList shown;
        internal RadListDataItemCollection(IList shown) { this.shown = shown; }

        public void AddRange(System.Collections.Generic.IEnumerable<RadListDataItem> items) { foreach (var i in items) Add(i); }

        protected override void InsertItem(int index, RadListDataItem item) { item.Owner = this; base.InsertItem(index, item); shown.Insert(index, item); }
        protected override void RemoveItem(int index) { this[index].Owner = null; base.RemoveItem(index); shown.RemoveAt(index); }
        protected override void SetItem(int index, RadListDataItem item) { item.Owner = this; base.SetItem(index, item); shown[index] = item; }
        protected override void ClearItems() { foreach (var i in this) i.Owner = null; base.ClearItems(); shown.Clear(); }
    }

    public class RadDropDownListElement : LightVisualElement
    {
        internal RadDropDownListElement(RadDropDownList owner) { TextBox = new DropDownEditorTextBox(owner); }
        public DropDownEditorTextBox TextBox { get; }
    }

    public class DropDownEditorTextBox : RadItem
    {
        private readonly RadDropDownList owner;
        internal DropDownEditorTextBox(RadDropDownList owner) { this.owner = owner; }
        /// <summary>A ComboBox always draws its text at the left.</summary>
        public HorizontalAlignment TextAlign { get; set; }
    }

    public class RadDropDownList : ComboBox, ISupportInitialize
    {
        private object dataSource;

        public RadDropDownList()
        {
            Items = new RadListDataItemCollection(base.Items);
            DropDownListElement = new RadDropDownListElement(this);
            RootElement = new RootRadElement(this, DropDownListElement.ForHost());
            DropDownStyle = RadDropDownStyle.DropDown;
        }
        public RootRadElement RootElement { get; }
        public virtual string ThemeName { get; set; }
        public RadDropDownListElement DropDownListElement { get; }

        public new RadListDataItemCollection Items { get; }

        public new RadDropDownStyle DropDownStyle
        {
            get => base.DropDownStyle == ComboBoxStyle.DropDownList ? RadDropDownStyle.DropDownList : RadDropDownStyle.DropDown;
            set => base.DropDownStyle = value == RadDropDownStyle.DropDownList ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown;
        }

        public new RadListDataItem SelectedItem
        {
            get => base.SelectedItem as RadListDataItem;
            set => base.SelectedItem = value;
        }

        public new object SelectedValue
        {
            get => SelectedItem?.Value;
            set
            {
                foreach (var item in Items)
                    if (Equals(item.Value, value)) { SelectedItem = item; return; }
                SelectedIndex = -1;
            }
        }

        public new event PositionChangedEventHandler SelectedIndexChanged;
        public new event EventHandler SelectedValueChanged;

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            SelectedIndexChanged?.Invoke(this, new PositionChangedEventArgs());
            SelectedValueChanged?.Invoke(this, EventArgs.Empty);
        }

        public new string DisplayMember { get; set; }
        public new string ValueMember { get; set; }

        /// <summary>Fills Items from a list: text from DisplayMember, value from ValueMember.</summary>
        public new object DataSource
        {
            get => dataSource;
            set
            {
                // Items are copied once, whereas Telerik stays bound to the source. Later changes
                // to the source list are not shown, and neither are DisplayMember or ValueMember
                // set after this setter.
                dataSource = value;
                Items.Clear();
                var list = value is IListSource src ? src.GetList() : value as IEnumerable;
                if (list == null) return;
                foreach (var row in list)
                {
                    var text = string.IsNullOrEmpty(DisplayMember) ? Convert.ToString(row) : Convert.ToString(Member(row, DisplayMember));
                    var val = string.IsNullOrEmpty(ValueMember) ? row : Member(row, ValueMember);
                    Items.Add(new RadListDataItem(text, val) { DataBoundItem = row });
                }
                if (Items.Count > 0) SelectedIndex = 0;
            }
        }

        private static object Member(object row, string name) => TypeDescriptor.GetProperties(row)[name]?.GetValue(row);

        /// <summary>
        /// This setting is only stored and the drop-down never animates here, while Telerik
        /// animates it when the setting is on.
        /// </summary>
        public bool DropDownAnimationEnabled { get; set; }
        public bool IsPopupVisible => DroppedDown;
        public void BeginInit() { }
        public void EndInit() { }
    }
}
