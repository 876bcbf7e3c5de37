// Stand-in for the Janus controls, written from this project's calls: a status bar whose panels
// are the labels, progress bars and hosted controls of a StatusStrip.
using System;
using System.Collections;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Janus.Windows.UI.StatusBar
{
    public enum StatusBarPanelType { Text, ProgressBar, ControlContainer, AnyControl, Control }

    public class UIStatusBarPanel
    {
        string text = "";
        int value, max = 100, imageIndex = -1, width = 100;
        const int min = 0;
        bool visible = true;
        ToolStripItem item;
        internal UIStatusBar Owner;

        public UIStatusBarPanel() { FormatStyle.Changed = Update; }

        public string Key { get; set; }
        public string Text { get => text; set { text = value ?? ""; Update(); } }
        public string ToolTipText { get; set; }
        public int Width { get => width; set { width = value; Update(); } }
        public StatusBarPanelAutoSize AutoSize { get; set; }
        public HorizontalAlignment Alignment { get; set; }
        /// <summary>
        /// BorderColor, like the bar's PanelsBorderColor, VisualStyle and UseThemes, is only
        /// stored, and the StatusStrip draws its own look.
        /// </summary>
        public Color BorderColor { get; set; }
        public bool DrawBorder { get; set; } = true;
        public int ProgressBarValue { get => value; set { this.value = value; Update(); } }
        public int ProgressBarMaxValue { get => max; set { max = value; Update(); } }
        public int ImageIndex { get => imageIndex; set { imageIndex = value; Update(); } }
        public bool Visible { get => visible; set { visible = value; Update(); } }
        public Control Control { get; set; }
        public StatusBarPanelType PanelType { get; set; }
        public UIFormatStyle FormatStyle { get; } = new UIFormatStyle();
        public object Tag { get; set; }

        internal ToolStripItem CreateItem()
        {
            if ((PanelType == StatusBarPanelType.ControlContainer || PanelType == StatusBarPanelType.AnyControl || PanelType == StatusBarPanelType.Control) && Control != null)
                item = new ToolStripControlHost(Control);
            else if (PanelType == StatusBarPanelType.ProgressBar)
                item = new ToolStripProgressBar();
            else
                item = new ToolStripStatusLabel { Spring = AutoSize == StatusBarPanelAutoSize.Spring, BorderSides = DrawBorder ? ToolStripStatusLabelBorderSides.All : ToolStripStatusLabelBorderSides.None };
            item.AutoSize = AutoSize == StatusBarPanelAutoSize.Contents;
            Update();
            return item;
        }

        void Update()
        {
            if (item == null) return;
            item.Available = visible;
            item.ToolTipText = ToolTipText;
            if (!item.AutoSize && !(item is ToolStripStatusLabel l && l.Spring)) item.Width = width;
            if (item is ToolStripProgressBar p)
            {
                p.Minimum = min;
                p.Maximum = Math.Max(min, max);
                p.Value = Math.Max(min, Math.Min(p.Maximum, value));
                return;
            }
            if (item is ToolStripControlHost) return;
            item.Text = text;
            item.TextAlign = Alignment == HorizontalAlignment.Center ? ContentAlignment.MiddleCenter
                : Alignment == HorizontalAlignment.Right ? ContentAlignment.MiddleRight : ContentAlignment.MiddleLeft;
            var images = Owner?.ImageList;
            item.Image = images != null && imageIndex >= 0 && imageIndex < images.Images.Count ? images.Images[imageIndex] : null;
            FormatStyle.ApplyTo(item);
        }
    }

    public class UIStatusBarPanelCollection : CollectionBase
    {
        internal Action Changed;
        public UIStatusBarPanel this[int index] => (UIStatusBarPanel)List[index];
        public UIStatusBarPanel this[string key] => InnerList.Cast<UIStatusBarPanel>().FirstOrDefault(p => p.Key == key);
        public int Add(UIStatusBarPanel p) => List.Add(p);
        public void AddRange(UIStatusBarPanel[] panels) { foreach (var p in panels) List.Add(p); }
        public void Remove(UIStatusBarPanel p) => List.Remove(p);
        public bool Contains(string key) => this[key] != null;
        public bool Contains(UIStatusBarPanel p) => List.Contains(p);
        protected override void OnInsertComplete(int index, object value) => Changed?.Invoke();
        protected override void OnRemoveComplete(int index, object value) => Changed?.Invoke();
        protected override void OnClearComplete() => Changed?.Invoke();
    }

    public class UIStatusBar : Panel
    {
        readonly StatusStrip strip = new StatusStrip { Dock = DockStyle.Fill, SizingGrip = false };

        public UIStatusBar()
        {
            Dock = DockStyle.Bottom;
            Height = 23;
            Controls.Add(strip);
            Panels.Changed = Build;
        }

        public UIStatusBarPanelCollection Panels { get; } = new UIStatusBarPanelCollection();
        public ImageList ImageList { get; set; }
        public Color PanelsBorderColor { get; set; }
        public VisualStyle VisualStyle { get; set; }
        public bool ShowToolTips { get; set; } = true;
        public bool UseThemes { get; set; }

        /// <summary>
        /// Strip items are rebuilt only when panels are added, removed or cleared. PanelType,
        /// Control, AutoSize or DrawBorder set on a panel already added take effect only at the
        /// next such change.
        /// </summary>
        void Build()
        {
            strip.Items.Clear();
            strip.ShowItemToolTips = ShowToolTips;
            foreach (UIStatusBarPanel p in Panels)
            {
                p.Owner = this;
                strip.Items.Add(p.CreateItem());
            }
        }
    }
}
