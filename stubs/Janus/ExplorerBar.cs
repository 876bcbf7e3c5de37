// Stand-in for the Janus controls, written from this project's calls: an explorer bar of
// collapsible groups, each a header over its container control or its list of link items.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Janus.Windows.ExplorerBar
{
    public enum TriState { Empty, True, False }
    public enum Alignment { Default, Near, Center, Far }
    public enum BorderStyle { Default, None, NoBorders }
    public enum ThemedArea { Default, None }
    public enum ScrollBarAppearance { Regular, FlatRounded }

    /// <summary>Colours of the bar's scroll bar; the scroll bar drawn here is the system one.</summary>
    public class ScrollBarStyle
    {
        public ScrollBarAppearance ButtonAppearance { get; set; }
        public Color ControlColor { get; set; }
        public Color ControlTextColor { get; set; }
        public Color HoverBaseColor { get; set; }
        public Color HoverBlendColor { get; set; }
        public Color ScrollBarColor { get; set; }
        public float HoverBlend { get; set; }
        public float HoverSelectedBlend { get; set; }
    }

    public delegate void ItemEventHandler(object sender, ItemEventArgs e);
    public delegate void GroupCancelEventHandler(object sender, GroupCancelEventArgs e);

    public class ItemEventArgs : EventArgs
    {
        public ItemEventArgs(ExplorerBarItem item) { Item = item; }
        public ExplorerBarItem Item { get; }
    }

    public class GroupCancelEventArgs : CancelEventArgs
    {
        public GroupCancelEventArgs(ExplorerBarGroup group) { Group = group; }
        public ExplorerBarGroup Group { get; }
    }

    public class ExplorerBarFormatStyle
    {
        internal Action Changed;
        Color back = Color.Empty, fore = Color.Empty;
        public Color BackColor { get => back; set { back = value; Changed?.Invoke(); } }
        public Color ForeColor { get => fore; set { fore = value; Changed?.Invoke(); } }
        /// <summary>
        /// Of the font settings, only FontUnderline is read, and only for item links in Restyle.
        /// FontBold, FontSize, Font and BackColorAlphaMode are stored but never applied, unlike
        /// Janus, which formats text and background with them.
        /// </summary>
        public TriState FontUnderline { get; set; }
        public TriState FontBold { get; set; }
        public float FontSize { get; set; }
        public Font Font { get; set; }
        public Janus.Windows.UI.AlphaMode BackColorAlphaMode { get; set; }
    }

    public class ExplorerBarStateStyles
    {
        public ExplorerBarFormatStyle FormatStyle { get; } = new ExplorerBarFormatStyle();
        public ExplorerBarFormatStyle HotFormatStyle { get; } = new ExplorerBarFormatStyle();
        public ExplorerBarFormatStyle PressedFormatStyle { get; } = new ExplorerBarFormatStyle();
    }

    public class ExplorerBarContainerControl : Panel { }

    /// <summary>A line of a group: a link, or a container control of its own.</summary>
    public class ExplorerBarItem
    {
        internal readonly LinkLabel Link = new LinkLabel { AutoSize = false, Height = 20 };
        internal ExplorerBar Owner;
        public string Key { get; set; }
        public string Text { get => Link.Text; set => Link.Text = value; }
        public Image Image { get => Link.Image; set { Link.Image = value; Link.ImageAlign = ContentAlignment.MiddleLeft; Link.Padding = new Padding(value != null ? 18 : 0, 0, 0, 0); } }
        public int ImageIndex { get; set; } = -1;
        public bool Enabled { get => Link.Enabled; set => Link.Enabled = value; }
        public bool Visible { get; set; } = true;
        public bool Container { get; set; }
        public ExplorerBarContainerControl ContainerControl { get; set; }
        public int ContainerHeight { get; set; }
        public object Tag { get; set; }
    }

    public class ExplorerBarItemCollection : CollectionBase
    {
        internal Action<ExplorerBarItem> Added;
        public ExplorerBarItem this[int index] => (ExplorerBarItem)List[index];
        public ExplorerBarItem this[string key] => InnerList.Cast<ExplorerBarItem>().FirstOrDefault(i => i.Key == key);
        public int Add(ExplorerBarItem item) => List.Add(item);
        public void AddRange(ExplorerBarItem[] items) { foreach (var i in items) Add(i); }
        public void Remove(ExplorerBarItem item) => List.Remove(item);
        public bool Contains(ExplorerBarItem item) => List.Contains(item);
        protected override void OnInsertComplete(int index, object value) => Added?.Invoke((ExplorerBarItem)value);
    }

    /// <summary>A group: a header button that expands and collapses it, over its content.</summary>
    public class ExplorerBarGroup
    {
        internal readonly Button Header = new Button { FlatStyle = FlatStyle.Flat, TextAlign = ContentAlignment.MiddleLeft, Height = 24 };
        internal ExplorerBar Owner;
        bool expanded = true, visible = true;

        public ExplorerBarGroup()
        {
            Header.Click += (s, e) => { if (Expandable) Owner?.Toggle(this); };
            Items.Added = i => { i.Owner = Owner; Owner?.Adopt(this); };
        }

        public string Key { get; set; }
        public string Text { get => Header.Text; set => Header.Text = value; }
        public Image Image { get => Header.Image; set { Header.Image = value; Header.ImageAlign = ContentAlignment.MiddleLeft; Header.TextImageRelation = TextImageRelation.ImageBeforeText; } }
        public bool Expandable { get; set; } = true;
        public bool Expanded { get => expanded; set { expanded = value; Owner?.PerformLayout(); } }
        public bool Visible { get => visible; set { visible = value; Owner?.PerformLayout(); } }
        public bool Container { get; set; }
        public ExplorerBarContainerControl ContainerControl { get; set; }
        public int ContainerHeight { get; set; } = 100;
        public ExplorerBarItemCollection Items { get; } = new ExplorerBarItemCollection();
        public ExplorerBarStateStyles StateStyles { get; } = new ExplorerBarStateStyles();
        public string TagString { get; set; }
        public object Tag { get; set; }
        /// <summary>
        /// TextAlignment is stored but never read. The header text always sits at the middle left,
        /// unlike Janus, which aligns the group caption by this setting.
        /// </summary>
        public Alignment TextAlignment { get; set; }
        public bool Enabled { get => Header.Enabled; set { Header.Enabled = value; if (ContainerControl != null) ContainerControl.Enabled = value; foreach (ExplorerBarItem i in Items) i.Enabled = value; } }
        public ExplorerBar ExplorerBar => Owner;
    }

    public class ExplorerBarGroupCollection : CollectionBase
    {
        internal Action<ExplorerBarGroup> Added;
        public ExplorerBarGroup this[int index] => (ExplorerBarGroup)List[index];
        public ExplorerBarGroup this[string key] => InnerList.Cast<ExplorerBarGroup>().FirstOrDefault(g => g.Key == key);
        public int Add(ExplorerBarGroup g) => List.Add(g);
        public void AddRange(ExplorerBarGroup[] groups) { foreach (var g in groups) Add(g); }
        public void Remove(ExplorerBarGroup g) => List.Remove(g);
        public bool Contains(ExplorerBarGroup g) => List.Contains(g);
        protected override void OnInsertComplete(int index, object value) => Added?.Invoke((ExplorerBarGroup)value);
    }

    /// <summary>Stacks its groups from the top and scrolls when they do not fit.</summary>
    public class ExplorerBar : Panel, ISupportInitialize
    {
        public ExplorerBar()
        {
            AutoScroll = true;
            Groups.Added = Adopt;
            GroupsStateStyles.FormatStyle.Changed = ItemsStateStyles.FormatStyle.Changed = ItemsStateStyles.HotFormatStyle.Changed = Restyle;
            BackgroundFormatStyle.Changed = () => { if (!BackgroundFormatStyle.BackColor.IsEmpty) BackColor = BackgroundFormatStyle.BackColor; };
        }

        public ExplorerBarGroupCollection Groups { get; } = new ExplorerBarGroupCollection();
        public ScrollBarStyle ScrollBarStyle { get; } = new ScrollBarStyle();
        public ImageList ImageList { get; set; }
        public int TopMargin { get; set; } = 8;
        public ExplorerBarStateStyles ItemsStateStyles { get; } = new ExplorerBarStateStyles();
        public ExplorerBarStateStyles GroupsStateStyles { get; } = new ExplorerBarStateStyles();
        public ExplorerBarFormatStyle BackgroundFormatStyle { get; } = new ExplorerBarFormatStyle();
        /// <summary>
        /// BorderStyle, ThemedAreas and VisualStyle are stored only and never change drawing here,
        /// unlike Janus, which paints the bar by them. The new BorderStyle also hides the Panel's
        /// own, so the panel's border stays at its default.
        /// </summary>
        public new BorderStyle BorderStyle { get; set; }
        public ThemedArea ThemedAreas { get; set; }
        public Janus.Windows.UI.VisualStyle VisualStyle { get; set; }

        public event ItemEventHandler ItemClick;
        public event GroupCancelEventHandler GroupExpanding;

        /// <summary>Group headers and item links in the colours of the state styles.</summary>
        void Restyle()
        {
            var s = GroupsStateStyles.FormatStyle;
            var items = ItemsStateStyles;
            foreach (ExplorerBarGroup g in Groups)
            {
                if (!s.BackColor.IsEmpty) g.Header.BackColor = s.BackColor;
                if (!s.ForeColor.IsEmpty) g.Header.ForeColor = s.ForeColor;
                if (!g.StateStyles.FormatStyle.BackColor.IsEmpty) g.Header.BackColor = g.StateStyles.FormatStyle.BackColor;
                foreach (ExplorerBarItem i in g.Items)
                {
                    if (!items.FormatStyle.ForeColor.IsEmpty) i.Link.LinkColor = items.FormatStyle.ForeColor;
                    if (!items.HotFormatStyle.ForeColor.IsEmpty) i.Link.ActiveLinkColor = items.HotFormatStyle.ForeColor;
                    i.Link.LinkBehavior = items.FormatStyle.FontUnderline == TriState.True ? LinkBehavior.AlwaysUnderline
                        : items.HotFormatStyle.FontUnderline == TriState.True ? LinkBehavior.HoverUnderline : LinkBehavior.NeverUnderline;
                }
            }
        }

        internal void Adopt(ExplorerBarGroup g)
        {
            g.Owner = this;
            if (!Controls.Contains(g.Header)) Controls.Add(g.Header);
            foreach (ExplorerBarItem i in g.Items)
            {
                i.Owner = this;
                if (Controls.Contains(i.Link)) continue;
                var item = i;
                i.Link.LinkClicked += (s, e) => ItemClick?.Invoke(this, new ItemEventArgs(item));
                if (ImageList != null && i.ImageIndex >= 0 && i.ImageIndex < ImageList.Images.Count && i.Image == null) i.Image = ImageList.Images[i.ImageIndex];
                Controls.Add(i.Link);
            }
            Restyle();
            PerformLayout();
        }

        internal void Toggle(ExplorerBarGroup g)
        {
            var e = new GroupCancelEventArgs(g);
            if (!g.Expanded) GroupExpanding?.Invoke(this, e);
            if (!e.Cancel) g.Expanded = !g.Expanded;
        }

        public void BeginInit() { }
        public void EndInit() { foreach (ExplorerBarGroup g in Groups) Adopt(g); }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            int margin = 8, y = TopMargin + AutoScrollPosition.Y, w = Math.Max(20, ClientSize.Width - 2 * margin);
            foreach (ExplorerBarGroup g in Groups)
            {
                g.Header.Visible = g.Visible;
                bool open = g.Visible && g.Expanded;
                if (g.ContainerControl != null) g.ContainerControl.Visible = open && g.Container;
                foreach (ExplorerBarItem i in g.Items)
                {
                    i.Link.Visible = open && i.Visible && !i.Container;
                    if (i.ContainerControl != null) i.ContainerControl.Visible = open && i.Visible && i.Container;
                }
                if (!g.Visible) continue;
                g.Header.SetBounds(margin, y, w, g.Header.Height);
                y += g.Header.Height;
                if (open && g.Container && g.ContainerControl != null)
                {
                    g.ContainerControl.SetBounds(margin, y, w, g.ContainerHeight);
                    y += g.ContainerHeight;
                }
                if (open)
                    foreach (ExplorerBarItem i in g.Items)
                    {
                        if (!i.Visible) continue;
                        if (i.Container && i.ContainerControl != null) { i.ContainerControl.SetBounds(margin, y, w, i.ContainerHeight); y += i.ContainerHeight; }
                        else { i.Link.SetBounds(margin + 4, y, w - 4, i.Link.Height); y += i.Link.Height; }
                    }
                y += 8;
            }
            AutoScrollMinSize = new Size(0, y - AutoScrollPosition.Y);
        }
    }
}
