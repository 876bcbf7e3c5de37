// Stand-in for the Telerik controls, written from this project's calls.
// Scrollable, collapsible and split panels, and the page view.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Telerik.WinControls.Primitives;

namespace Telerik.WinControls.UI
{
    /// <summary>The scrolling area inside a RadScrollablePanel; its children go here.</summary>
    public class RadScrollablePanelContainer : Panel
    {
        public RadScrollablePanelContainer(RadScrollablePanel parentPanel) { AutoScroll = true; Dock = DockStyle.Fill; }
    }

    public class RadScrollablePanel : Panel, ISupportInitialize
    {
        public RadScrollablePanel()
        {
            RootElement = new RootRadElement(this, PanelElement.ForHost());
            PanelContainer = CreateScrollablePanelContainer();
            Controls.Add(PanelContainer);
        }
        public RootRadElement RootElement { get; }
        public RadElement GetChildAt(int index) => RootElement.GetChildAt(index);
        public virtual string ThemeName { get; set; }
        public RadPanelElement PanelElement { get; } = new RadPanelElement();
        public RadScrollablePanelContainer PanelContainer { get; }
        protected virtual RadScrollablePanelContainer CreateScrollablePanelContainer() => new RadScrollablePanelContainer(this);
        public void BeginInit() { }
        public void EndInit() { }
    }

    public enum CollapsiblePanelAnimationType { Reveal, Slide, ImageResize, AnimationArrow, Drag }

    public class CollapsiblePanelControlsContainer : RadScrollablePanel { }
    public class CollapsiblePanelButtonElement : LightVisualElement { }
    /// <summary>The header text; its Text is the panel's HeaderText.</summary>
    public class CollapsiblePanelTextElement : LightVisualElement
    {
        public override string Text { get => (ElementTree as RadCollapsiblePanel)?.HeaderText; set { if (ElementTree is RadCollapsiblePanel p) p.HeaderText = value; } }
    }
    public class CollapsiblePanelLineElement : LightVisualElement { }

    public class CollapsiblePanelHeaderElement : LightVisualElement
    {
        private readonly RadCollapsiblePanel owner;
        internal CollapsiblePanelHeaderElement(RadCollapsiblePanel owner)
        {
            this.owner = owner;
            Children.Add(HeaderButtonElement);
            Children.Add(HeaderTextElement);
            Children.Add(HeaderLineElement);
        }
        public CollapsiblePanelButtonElement HeaderButtonElement { get; } = new CollapsiblePanelButtonElement();
        public CollapsiblePanelTextElement HeaderTextElement { get; } = new CollapsiblePanelTextElement();
        public CollapsiblePanelLineElement HeaderLineElement { get; } = new CollapsiblePanelLineElement();
        public bool ShowHeaderLine { get => owner.ShowHeaderLine; set => owner.ShowHeaderLine = value; }
        public RadHorizontalAlignment HorizontalHeaderAlignment { get => owner.HorizontalHeaderAlignment; set => owner.HorizontalHeaderAlignment = value; }
    }

    /// <summary>Layout, header; the panel's state and settings.</summary>
    public class RadCollapsiblePanelElement : LightVisualElement
    {
        private readonly RadCollapsiblePanel owner;
        internal RadCollapsiblePanelElement(RadCollapsiblePanel owner) { this.owner = owner; HeaderElement = new CollapsiblePanelHeaderElement(owner); Children.Add(new RadElement()); Children.Add(HeaderElement); }
        public CollapsiblePanelHeaderElement HeaderElement { get; }
        public bool IsExpanded { get => owner.IsExpanded; set => owner.IsExpanded = value; }
        public string HeaderText { get => owner.HeaderText; set => owner.HeaderText = value; }
        public int AnimationFrames { get => owner.AnimationFrames; set => owner.AnimationFrames = value; }
        public int AnimationInterval { get => owner.AnimationInterval; set => owner.AnimationInterval = value; }
        public bool DrawImage { get; set; }
    }

    /// <summary>
    /// A header strip with an expand button above a scrollable area of child controls. Collapsing
    /// hides the area and shrinks the panel to its header.
    /// </summary>
    public class RadCollapsiblePanel : Telerik.WinControls.RadControl
    {
        private const int HeaderHeight = 24;
        private readonly Button button = new Button { FlatStyle = FlatStyle.Flat, Size = new Size(HeaderHeight - 4, HeaderHeight - 4), Location = new Point(2, 2), TabStop = false };
        private bool expanded = true;
        private int expandedHeight;
        private bool showHeaderLine = true;
        private RadHorizontalAlignment headerAlignment;

        public RadCollapsiblePanel()
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint, true);
            button.FlatAppearance.BorderSize = 0;
            button.Click += (s, e) => IsExpanded = !IsExpanded;
            CollapsiblePanelElement = new RadCollapsiblePanelElement(this);
            RootElement.Children.Add(CollapsiblePanelElement);
            ControlsContainer = new CollapsiblePanelControlsContainer { Location = new Point(0, HeaderHeight) };
            ControlsContainer.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            Controls.Add(ControlsContainer);
            Controls.Add(button);
            UpdateButton();
        }
        public RadCollapsiblePanelElement CollapsiblePanelElement { get; }
        public CollapsiblePanelControlsContainer ControlsContainer { get; }
        public RadScrollablePanelContainer PanelContainer => ControlsContainer.PanelContainer;

        public string HeaderText { get => Text; set { Text = value; Invalidate(); } }
        public bool ShowHeaderLine { get => showHeaderLine; set { showHeaderLine = value; Invalidate(); } }
        public RadHorizontalAlignment HorizontalHeaderAlignment { get => headerAlignment; set { headerAlignment = value; Invalidate(); } }
        /// <summary>
        /// AnimationType, AnimationFrames and AnimationInterval are stored but never read: in this
        /// stub Expand and Collapse change the height at once, whereas Telerik animates expanding
        /// and collapsing.
        /// </summary>
        public CollapsiblePanelAnimationType AnimationType { get; set; }
        public int AnimationFrames { get; set; }
        public int AnimationInterval { get; set; }
        public Rectangle OwnerBoundsCache { get; set; }
        public Color PanelCaptionColor { get; set; }
        public int PanelCornerRadius { get; set; }

        /// <summary>Raised by the panel element (the sender) before the panel opens; a handler may cancel it.</summary>
        public event CancelEventHandler Expanding;

        public bool IsExpanded
        {
            get => expanded;
            set { if (value) Expand(); else Collapse(); }
        }

        private void Expand()
        {
            if (expanded) return;
            var e = new CancelEventArgs();
            Expanding?.Invoke(CollapsiblePanelElement, e);
            if (e.Cancel) return;
            expanded = true;
            ControlsContainer.Visible = true;
            Height = expandedHeight;
            UpdateButton();
        }

        /// <summary>
        /// Collapsing can't be cancelled in this stub because no Collapsing event is raised;
        /// Telerik's panel raises Collapsing before it closes, as it raises Expanding before it
        /// opens.
        /// </summary>
        private void Collapse()
        {
            if (!expanded) return;
            expandedHeight = Height;
            expanded = false;
            ControlsContainer.Visible = false;
            Height = HeaderHeight;
            UpdateButton();
        }

        private void UpdateButton() { button.Text = expanded ? "\u25BC" : "\u25B6"; button.ForeColor = ForeColor; }

        protected override void OnForeColorChanged(EventArgs e) { base.OnForeColorChanged(e); UpdateButton(); }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            button.Visible = CollapsiblePanelElement.HeaderElement.HeaderButtonElement.Visibility == ElementVisibility.Visible;
            if (expanded) ControlsContainer.Bounds = new Rectangle(0, HeaderHeight, Width, Math.Max(0, Height - HeaderHeight));
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var text = CollapsiblePanelElement.HeaderElement.HeaderTextElement;
            var color = text.ForeColor.IsEmpty ? ForeColor : text.ForeColor;
            var left = button.Visible ? HeaderHeight : 4;
            var area = new Rectangle(left, 0, Width - left, HeaderHeight);
            var flags = TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis |
                        (headerAlignment == RadHorizontalAlignment.Center ? TextFormatFlags.HorizontalCenter : headerAlignment == RadHorizontalAlignment.Right ? TextFormatFlags.Right : TextFormatFlags.Left);
            if (!PanelCaptionColor.IsEmpty)
                using (var fill = new SolidBrush(PanelCaptionColor)) e.Graphics.FillRectangle(fill, 0, 0, Width, HeaderHeight);
            TextRenderer.DrawText(e.Graphics, Text, Font, area, color, flags);
            if (CollapsiblePanelElement.DrawImage && text.Image is Image image)
            {
                int h = Math.Min(image.Height, HeaderHeight);
                int w = image.Width * h / Math.Max(1, image.Height);
                e.Graphics.DrawImage(image, Width - w - 2, (HeaderHeight - h) / 2, w, h);
            }
            if (showHeaderLine)
                using (var pen = new Pen(color)) e.Graphics.DrawLine(pen, left, HeaderHeight - 1, Width, HeaderHeight - 1);
        }

        protected override void OnTextChanged(EventArgs e) { base.OnTextChanged(e); Invalidate(); }
        protected override void OnEnabledChanged(EventArgs e) { base.OnEnabledChanged(e); PerformLayout(); Invalidate(); }
    }

    public class SplitPanelSizeInfo
    {
        public SizeF AutoSizeScale { get; set; }
        public Size SplitterCorrection { get; set; }
    }

    public class SplitPanel : Panel, ISupportInitialize
    {
        public SplitPanel() { RootElement = new RootRadElement(this); }
        public RootRadElement RootElement { get; }
        public virtual string ThemeName { get; set; }
        /// <summary>
        /// In this stub SizeInfo is stored but never read: RadSplitContainer sizes panels only from
        /// their current widths, whereas Telerik's split container can size panels from this
        /// information.
        /// </summary>
        public SplitPanelSizeInfo SizeInfo { get; } = new SplitPanelSizeInfo();
        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>Lays its panels out side by side in proportion to their widths; the gaps between them can be dragged.</summary>
    public class RadSplitContainer : Panel, ISupportInitialize
    {
        private int dragging = -1;
        public RadSplitContainer() { RootElement = new RootRadElement(this); }
        public RootRadElement RootElement { get; }
        public virtual string ThemeName { get; set; }
        public int SplitterWidth { get; set; } = 4;
        private Control[] Panels => Controls.Cast<Control>().Where(c => c.Visible).ToArray();

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            var panels = Panels;
            if (panels.Length == 0) return;
            int free = Math.Max(0, ClientSize.Width - SplitterWidth * (panels.Length - 1));
            int total = Math.Max(1, panels.Sum(p => p.Width));
            int x = 0;
            for (int i = 0; i < panels.Length; i++)
            {
                int w = i == panels.Length - 1 ? Math.Max(0, ClientSize.Width - x) : free * panels[i].Width / total;
                panels[i].SetBounds(x, 0, w, ClientSize.Height);
                x += w + SplitterWidth;
            }
        }

        private int SplitterAt(int x)
        {
            var panels = Panels;
            for (int i = 0; i < panels.Length - 1; i++)
                if (x >= panels[i].Right && x < panels[i + 1].Left) return i;
            return -1;
        }

        protected override void OnMouseDown(MouseEventArgs e) { base.OnMouseDown(e); dragging = SplitterAt(e.X); if (dragging >= 0) Capture = true; }
        protected override void OnMouseUp(MouseEventArgs e) { base.OnMouseUp(e); dragging = -1; Capture = false; }
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            Cursor = dragging >= 0 || SplitterAt(e.X) >= 0 ? Cursors.VSplit : Cursors.Default;
            if (dragging < 0) return;
            var panels = Panels;
            Control a = panels[dragging], b = panels[dragging + 1];
            int both = a.Width + b.Width;
            int wa = Math.Max(25, Math.Min(both - 25, e.X - a.Left));
            a.Width = wa; b.Width = both - wa;
            PerformLayout();
        }
        public void BeginInit() { }
        public void EndInit() { }
    }

    public enum StripViewButtons { None = 0, Scroll = 1, Close = 2, ItemList = 4, All = 7 }
    public enum StripViewItemFitMode { None, Fill, Shrink, FillAndShrink }

    /// <summary>
    /// None of these settings reach the TabControl in this stub: no scroll, close or item-list
    /// buttons appear, and tabs keep the TabControl's own sizing, whereas Telerik's strip applies
    /// them.
    /// </summary>
    public class RadPageViewStripElement : LightVisualElement
    {
        public StripViewButtons StripButtons { get; set; }
        public bool ShowItemCloseButton { get; set; }
        public StripViewItemFitMode ItemFitMode { get; set; }
    }

    public class RadPageViewPage : TabPage
    {
        /// <summary>The size of the page's tab; a TabControl gives all tabs one size.</summary>
        public SizeF ItemSize { get; set; }
    }

    /// <summary>A TabControl whose pages are RadPageViewPages.</summary>
    public class RadPageView : TabControl, ISupportInitialize
    {
        public RadPageView()
        {
            RootElement = new RootRadElement(this, ViewElement.ForHost());
        }
        public RootRadElement RootElement { get; }
        public RadElement GetChildAt(int index) => RootElement.GetChildAt(index);
        public virtual string ThemeName { get; set; }
        internal RadPageViewStripElement ViewElement { get; } = new RadPageViewStripElement();
        public RadPageViewPage SelectedPage { get => SelectedTab as RadPageViewPage; set => SelectedTab = value; }
        /// <summary>The control's padding (TabControl.Padding is the tabs' own).</summary>
        public new Padding Padding { get => ((Control)this).Padding; set => ((Control)this).Padding = value; }

        public void BeginInit() { }
        public void EndInit() { }
    }
}
