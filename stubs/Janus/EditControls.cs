// Stand-in for the Janus controls, written from this project's calls: edit controls on their
// System.Windows.Forms counterparts.
using System;
using System.Collections;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Janus.Windows.UI;

namespace Janus.Windows.EditControls
{
    public enum ComboStyle { Combo, DropDownList }
    public enum ImageHorizontalAlignment { Left, Center, Right }

    public class UIButton : Button
    {
        Icon icon;
        public Icon Icon { get => icon; set { icon = value; Image = value?.ToBitmap(); } }
        public ImageHorizontalAlignment ImageHorizontalAlignment
        {
            get => ImageAlign == ContentAlignment.MiddleRight ? ImageHorizontalAlignment.Right : ImageAlign == ContentAlignment.MiddleCenter ? ImageHorizontalAlignment.Center : ImageHorizontalAlignment.Left;
            set { ImageAlign = value == ImageHorizontalAlignment.Right ? ContentAlignment.MiddleRight : value == ImageHorizontalAlignment.Center ? ContentAlignment.MiddleCenter : ContentAlignment.MiddleLeft; TextImageRelation = TextImageRelation.ImageBeforeText; }
        }
        /// <summary>
        /// VisualStyle, UseThemes and ShowFocusRectangle are only stored and never change how this
        /// button is drawn, unlike Janus, whose button paints itself according to them.
        /// </summary>
        public VisualStyle VisualStyle { get; set; }
        public bool UseThemes { get; set; }
        public bool ShowFocusRectangle { get; set; }
    }

    public class UICheckBox : CheckBox
    {
        /// <summary>
        /// VisualStyle and ShowFocusRectangle are kept but never read, so the check box keeps the
        /// standard Windows Forms look, unlike Janus, where they set its painted style.
        /// </summary>
        public VisualStyle VisualStyle { get; set; }
        public bool ShowFocusRectangle { get; set; }
    }

    public class UIRadioButton : RadioButton
    {
        public VisualStyle VisualStyle { get; set; }
        public bool ShowFocusRectangle { get; set; }
    }

    public class UIGroupBox : GroupBox, System.ComponentModel.ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
        public Color BorderColor { get; set; }
        public bool UseThemes { get; set; }
        /// <summary>
        /// BorderColor, UseThemes and VisualStyle are only stored; the standard GroupBox frame is
        /// drawn whatever they hold, unlike Janus, which paints the frame with them.
        /// </summary>
        public Janus.Windows.UI.Dock.PanelVisualStyle VisualStyle { get; set; }
    }

    /// <summary>A text and the value it stands for, as one entry of a UIComboBox.</summary>
    public class UIComboBoxItem
    {
        public UIComboBoxItem() { }
        public UIComboBoxItem(string text, object value) { Text = text; Value = value; }
        public string Text { get; set; }
        public object Value { get; set; }
        public override string ToString() => Text;
    }

    public class UIComboBoxItemCollection : IEnumerable
    {
        readonly ComboBox.ObjectCollection items;
        internal UIComboBoxItemCollection(ComboBox owner) { items = owner.Items; }
        public int Count => items.Count;
        public UIComboBoxItem this[int index] => (UIComboBoxItem)items[index];
        public UIComboBoxItem this[string text] => items.Cast<UIComboBoxItem>().FirstOrDefault(i => i.Text == text);
        public UIComboBoxItem this[object value] => items.OfType<UIComboBoxItem>().FirstOrDefault(i => Equals(i.Value, value));
        public int Add(UIComboBoxItem item) => items.Add(item);
        public int Add(object value, string text) => items.Add(new UIComboBoxItem(text, value));
        public int Add(string text, object value) => items.Add(new UIComboBoxItem(text, value));
        public int Add(string text) => items.Add(new UIComboBoxItem(text, text));
        public void AddRange(UIComboBoxItem[] list) { foreach (var i in list) items.Add(i); }
        public void Insert(int index, UIComboBoxItem item) => items.Insert(index, item);
        public void Remove(UIComboBoxItem item) => items.Remove(item);
        public void RemoveAt(int index) => items.RemoveAt(index);
        public void Clear() => items.Clear();
        public bool Contains(string text) => this[text] != null;
        public bool Contains(UIComboBoxItem item) => items.Contains(item);
        public bool Contains(object value) => items.Contains(value) || items.OfType<UIComboBoxItem>().Any(i => Equals(i.Value, value));
        public int IndexOf(UIComboBoxItem item) => items.IndexOf(item);
        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }

    /// <summary>A ComboBox whose entries are UIComboBoxItems: text shown, value kept.</summary>
    public class UIComboBox : ComboBox
    {
        public UIComboBox() { Items = new UIComboBoxItemCollection(this); }

        public new UIComboBoxItemCollection Items { get; }
        public new UIComboBoxItem SelectedItem { get => base.SelectedItem as UIComboBoxItem; set => base.SelectedItem = value; }
        public ComboStyle ComboStyle { get => DropDownStyle == ComboBoxStyle.DropDownList ? ComboStyle.DropDownList : ComboStyle.Combo; set => DropDownStyle = value == ComboStyle.DropDownList ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown; }
        /// <summary>
        /// VisualStyle and UseThemes are stored but never read, so the combo box keeps the standard
        /// look, unlike Janus, where they set how it is painted.
        /// </summary>
        public VisualStyle VisualStyle { get; set; }
        public bool UseThemes { get; set; }

        // Entries are UIComboBoxItems, or the plain values of a DataSource.
        public new object SelectedValue
        {
            get => base.SelectedItem is UIComboBoxItem item ? item.Value : base.SelectedItem;
            set => base.SelectedItem = Items.Cast<object>().FirstOrDefault(i => i is UIComboBoxItem item ? Equals(item.Value, value) : Equals(i, value));
        }

        public event EventHandler SelectedItemChanged;
        public event EventHandler ValueChanged;

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            SelectedItemChanged?.Invoke(this, e);
            ValueChanged?.Invoke(this, e);
        }
    }

    public class UIColorPicker : Control
    {
        public Janus.Windows.UI.BorderStyle BorderStyle { get; set; }
    }

    /// <summary>A button that shows and picks a colour with the ColorDialog.</summary>
    public class UIColorButton : Button
    {
        Color color = Color.Black;

        public UIColorButton() { Click += (s, e) => Pick(); }

        public UIColorPicker ColorPicker { get; } = new UIColorPicker();
        public VisualStyle VisualStyle { get; set; }
        public bool UseThemes { get; set; }

        public Color SelectedColor
        {
            get => color;
            set { if (color == value) return; color = value; BackColor = value; SelectedColorChanged?.Invoke(this, EventArgs.Empty); }
        }

        public event EventHandler SelectedColorChanged;
        public event EventHandler MoreColorsButtonClick;

        /// <summary>A drop-down of basic colours, then "More Colors..." for the full dialog.</summary>
        void Pick()
        {
            var menu = new ContextMenuStrip();
            foreach (var c in new[] { Color.Black, Color.White, Color.Red, Color.Lime, Color.Blue, Color.Yellow, Color.Cyan, Color.Magenta, Color.Gray, Color.Orange })
            {
                var bmp = new Bitmap(16, 16);
                using (var g = Graphics.FromImage(bmp)) g.Clear(c);
                var pick = c;
                menu.Items.Add(c.Name, bmp, (s, e) => SelectedColor = pick);
            }
            menu.Items.Add(new ToolStripSeparator());
            menu.Items.Add("More Colors...", null, (s, e) =>
            {
                if (MoreColorsButtonClick != null) { MoreColorsButtonClick(this, EventArgs.Empty); return; }
                using (var d = new ColorDialog { Color = color, FullOpen = true })
                    if (d.ShowDialog(FindForm()) == DialogResult.OK) SelectedColor = d.Color;
            });
            menu.Show(this, new Point(0, Height));
        }
    }
}

namespace Janus.Windows.CalendarCombo
{
    // imported by this project's files, none of which uses a type of it
    internal static class CalendarComboNamespace { }
}
