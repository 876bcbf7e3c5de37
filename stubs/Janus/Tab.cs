// Stand-in for the Janus controls, written from this project's calls: tabs on a TabControl.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Janus.Windows.UI.Tab
{
    public enum TabStripAlignment { Top, Bottom, Left, Right }
    public enum TabVisualStyle { Standard, Office2003, VisualStudio2003 }
    public enum PageBorder { Default, Etched }

    public delegate void TabEventHandler(object sender, TabEventArgs e);

    public class TabEventArgs : EventArgs
    {
        public TabEventArgs(UITabPage page) { Page = page; }
        public UITabPage Page { get; }
    }

    public class UITabPage : TabPage
    {
        public UITabPage() { }
        public UITabPage(string text) : base(text) { }
        public string Key { get; set; }
        public Icon Icon { get; set; }
        /// <summary>
        /// TabVisible is only stored, so the page keeps its tab whatever the value. Icon is never
        /// drawn, while Janus hides the tab or shows the icon.
        /// </summary>
        public bool TabVisible { get; set; } = true;
        public int Index => (Parent as TabControl)?.TabPages.IndexOf(this) ?? -1;
    }

    /// <summary>The pages of a UITab, typed as UITabPage.</summary>
    public class UITabPageCollection : IEnumerable
    {
        readonly TabControl owner;
        internal UITabPageCollection(TabControl owner) { this.owner = owner; }
        TabControl.TabPageCollection Pages => owner.TabPages;
        public int Count => Pages.Count;
        public UITabPage this[int index] => (UITabPage)Pages[index];
        public UITabPage this[string key] => Pages.OfType<UITabPage>().FirstOrDefault(p => p.Key == key);
        public void Add(UITabPage page) => Pages.Add(page);
        public void AddRange(UITabPage[] pages) { foreach (var p in pages) Pages.Add(p); }
        public void Insert(int index, UITabPage page) => Pages.Insert(index, page);
        public void Remove(UITabPage page) => Pages.Remove(page);
        public void RemoveAt(int index) => Pages.RemoveAt(index);
        public void Clear() => Pages.Clear();
        public bool Contains(UITabPage page) => Pages.Contains(page);
        public int IndexOf(UITabPage page) => Pages.IndexOf(page);
        public IEnumerator GetEnumerator() => Pages.GetEnumerator();
    }

    public class UITab : TabControl, System.ComponentModel.ISupportInitialize
    {
        bool showTabs = true;
        TabStripAlignment alignment;

        public UITab()
        {
            TabPages = new UITabPageCollection(this);
            TabsStateStyles.FormatStyle.Changed = Invalidate;
            TabsStateStyles.SelectedFormatStyle.Changed = Invalidate;
            DrawMode = TabDrawMode.OwnerDrawFixed;
        }

        public new UITabPageCollection TabPages { get; }
        public new UITabPage SelectedTab { get => base.SelectedTab as UITabPage; set => base.SelectedTab = value; }
        public UIStateStyles TabsStateStyles { get; } = new UIStateStyles();
        public UIFormatStyle TabStripFormatStyle { get; } = new UIFormatStyle();
        /// <summary>
        /// Nothing in this control reads VisualStyle, PageBorder, UseThemes, FirstTabOffset,
        /// FlatBorderColor or TabStripFormatStyle, so they change nothing on screen.
        /// </summary>
        public TabVisualStyle VisualStyle { get; set; }
        public PageBorder PageBorder { get; set; }
        public bool UseThemes { get; set; }
        public int FirstTabOffset { get; set; }
        public Color FlatBorderColor { get; set; }

        public event TabEventHandler SelectedTabChanged;

        public void BeginInit() { }
        public void EndInit() { }

        /// <summary>Without tabs the pages are switched by code only.</summary>
        public bool ShowTabs
        {
            get => showTabs;
            set
            {
                showTabs = value;
                Appearance = value ? TabAppearance.Normal : TabAppearance.FlatButtons;
                SizeMode = value ? TabSizeMode.Normal : TabSizeMode.Fixed;
                ItemSize = value ? new Size(58, 18) : new Size(0, 1);
            }
        }

        public TabStripAlignment TabStripAlignment
        {
            get => alignment;
            set { alignment = value; Alignment = (TabAlignment)Enum.Parse(typeof(TabAlignment), value.ToString()); }
        }

        public UITabPage GetTabAt(Point p)
        {
            for (int i = 0; i < base.TabPages.Count; i++)
                if (GetTabRect(i).Contains(p)) return base.TabPages[i] as UITabPage;
            return null;
        }

        /// <summary>Tab headers in the colours of TabsStateStyles, the selected one in its selected style.</summary>
        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            base.OnDrawItem(e);
            var style = e.Index == SelectedIndex && !TabsStateStyles.SelectedFormatStyle.ForeColor.IsEmpty ? TabsStateStyles.SelectedFormatStyle : TabsStateStyles.FormatStyle;
            style.DrawTab(e.Graphics, e.Bounds, base.TabPages[e.Index].Text, Font, SystemColors.ControlText, SystemColors.Control);
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            SelectedTabChanged?.Invoke(this, new TabEventArgs(SelectedTab));
        }
    }
}
