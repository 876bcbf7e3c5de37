// Stand-in for the Janus controls, written from this project's calls: the panel manager docks
// its panels in the form; groups show their panels as tabs or tiles.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;

namespace Janus.Windows.UI.Dock
{
    public enum PanelDockStyle { Left, Right, Top, Bottom, Fill }
    public enum PanelGroupStyle { Default, Tab, Tabbed, HorizontalTiles, VerticalTiles }
    public enum PanelDockState { Docked }
    public enum PanelCaptionStyle { Default, Dark, VS2005, Fixed_Office2003 }
    public enum ActiveCaptionMode { Default, Never, All }
    public enum CaptionDoubleClickAction { Default, None }
    public enum PanelVisualStyle { Standard, Office2003, VS2005 }
    public enum PanelColors { TabText }
    public enum PanelTextAlignment { Near, Far }

    public delegate void PanelActionEventHandler(object sender, PanelActionEventArgs e);
    public delegate void PanelActionCancelEventHandler(object sender, PanelActionCancelEventArgs e);

    public class PanelActionEventArgs : EventArgs
    {
        public PanelActionEventArgs(UIPanelBase panel) { Panel = panel; }
        public UIPanelBase Panel { get; }
    }

    public class PanelActionCancelEventArgs : PanelActionEventArgs
    {
        public PanelActionCancelEventArgs(UIPanelBase panel) : base(panel) { }
        public bool Cancel { get; set; }
    }

    public class UIPanelCollection : CollectionBase
    {
        internal Action<UIPanelBase> Added;
        public UIPanelBase this[int index] => (UIPanelBase)List[index];
        public UIPanelBase this[string name] => InnerList.Cast<UIPanelBase>().FirstOrDefault(p => p.Name == name);
        public int Add(UIPanelBase p) => List.Add(p);
        public void Remove(UIPanelBase p) => List.Remove(p);
        public bool Contains(UIPanelBase p) => List.Contains(p);
        public int IndexOf(UIPanelBase p) => List.IndexOf(p);
        protected override void OnInsertComplete(int index, object value) => Added?.Invoke((UIPanelBase)value);
    }

    /// <summary>A dockable panel: a caption with a close button over its content.</summary>
    public abstract class UIPanelBase : Panel, ISupportInitialize
    {
        bool closed;
        internal readonly Panel Caption = new Panel { Dock = DockStyle.Top, Height = 20, BackColor = SystemColors.ActiveCaption };
        readonly Label captionText = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleLeft, ForeColor = SystemColors.ActiveCaptionText };
        readonly Label closeButton = new Label { Dock = DockStyle.Right, Width = 18, Text = "\u00d7", TextAlign = ContentAlignment.MiddleCenter, ForeColor = SystemColors.ActiveCaptionText, Cursor = Cursors.Hand };
        internal UIPanelManager Manager;
        internal Splitter Splitter;
        internal PanelDockStyle DockInfo = PanelDockStyle.Left;
        internal int TileSize = -1;

        protected UIPanelBase()
        {
            Caption.Controls.Add(captionText);
            Caption.Controls.Add(closeButton);
            Controls.Add(Caption);
            closeButton.Click += (s, e) => CloseClicked();
            TabStateStyles.FormatStyle.Changed = () => Host?.Parent?.Invalidate();
        }

        public Guid Id { get; set; }

        /// <summary>-1 in a size means no limit, as 0 does for a Control.</summary>
        public override Size MaximumSize { get => base.MaximumSize; set => base.MaximumSize = new Size(Math.Max(0, value.Width), Math.Max(0, value.Height)); }
        public override Size MinimumSize { get => base.MinimumSize; set => base.MinimumSize = new Size(Math.Max(0, value.Width), Math.Max(0, value.Height)); }
        public override string Text { get => base.Text; set { base.Text = value; captionText.Text = value; Manager?.ArrangeParentOf(this); } }
        public InheritableBoolean CloseButtonVisible { get => closeButtonVisible; set { closeButtonVisible = value; closeButton.Visible = value != InheritableBoolean.False; } }
        InheritableBoolean closeButtonVisible;
        public Point FloatingLocation { get; set; }
        public Size FloatingSize { get; set; }
        public int LargeImageIndex { get; set; } = -1;
        public int ImageIndex { get; set; } = -1;
        public UIStateStyles TabStateStyles { get; } = new UIStateStyles();
        public PanelDockState DockState { get; set; }
        public UIPanelGroup ParentGroup { get; internal set; }

        /// <summary>The group that holds the panel, else the control it sits in.</summary>
        public new Control Parent { get => (Control)ParentGroup ?? Host; set => ((Control)this).Parent = value; }
        internal Control Host => ((Control)this).Parent;
        /// <summary>
        /// AutoHide is only stored. A panel never slides into an auto-hide strip as it does in
        /// Janus.
        /// </summary>
        public bool AutoHide { get; set; }
        public bool StaticGroup { get; set; }
        public Image Image { get; set; }
        public int CaptionHeight { get => Caption.Height; set => Caption.Height = value; }
        /// <summary>
        /// The drag, drop and resize flags are only stored. Panels cannot be dragged to another
        /// side, and splitters resize them whatever AllowResize says, unlike Janus.
        /// </summary>
        public InheritableBoolean AllowPanelDrag { get; set; }
        public InheritableBoolean AllowPanelDrop { get; set; }
        public InheritableBoolean AllowResize { get; set; }
        public InheritableBoolean AutoHideButtonVisible { get; set; }
        public Icon Icon { get; set; }
        public PanelCaptionStyle CaptionStyle { get; set; }
        public ActiveCaptionMode ActiveCaptionMode { get; set; }
        public CaptionDoubleClickAction CaptionDoubleClickAction { get; set; }
        public PanelTextAlignment TextAlignment { get; set; }

        /// <summary>Closing asks PanelClosedChanging first, then hides the panel and tells PanelClosedChanged.</summary>
        public bool Closed
        {
            get => closed;
            set
            {
                if (closed == value) return;
                var e = new PanelActionCancelEventArgs(this);
                Manager?.OnClosedChanging(e);
                if (e.Cancel) return;
                closed = value;
                Show(!closed);
                Manager?.ArrangeParentOf(this);
                Manager?.OnClosedChanged(new PanelActionEventArgs(this));
            }
        }

        bool hidden;
        public new bool Visible { get => !closed && !hidden; set { hidden = !value; Show(value && !closed); Manager?.ArrangeParentOf(this); } }

        /// <summary>Shows or hides the panel and the splitter that resizes it.</summary>
        internal void Show(bool shown)
        {
            base.Visible = shown;
            if (Splitter != null) Splitter.Visible = shown;
        }

        /// <summary>Shows the panel, selecting its tab, and raises PanelActivated.</summary>
        public void Activate()
        {
            if (ParentGroup != null) ParentGroup.SelectedPanel = this;
            Focus();
            Manager?.OnActivated(new PanelActionEventArgs(this));
        }

        internal abstract void Arrange();
        internal virtual void CloseClicked() => Closed = true;

        internal void SetCaption(string text, bool closable)
        {
            captionText.Text = text;
            closeButton.Visible = closable && closeButtonVisible != InheritableBoolean.False;
        }

        public void BeginInit() { }
        public void EndInit() { }
    }

    public class PanelSettings
    {
        public Color BorderCaptionColor { get; set; }
        public UIFormatStyle DarkCaptionFormatStyle { get; } = new UIFormatStyle();
        public PanelCaptionStyle CaptionStyle { get; set; }
    }

    public class UIPanelInnerContainer : Panel
    {
        public UIPanelInnerContainer() { Dock = DockStyle.Fill; }
    }

    public class UIPanel : UIPanelBase
    {
        UIPanelInnerContainer inner;

        public UIPanelInnerContainer InnerContainer
        {
            get => inner;
            set
            {
                if (inner != null) Controls.Remove(inner);
                inner = value;
                if (inner != null) { inner.Dock = DockStyle.Fill; Controls.Add(inner); inner.BringToFront(); }
            }
        }

        internal override void Arrange() { }
    }

    /// <summary>Shows its panels as tabs (a TabControl) or as tiles side by side.</summary>
    public class UIPanelGroup : UIPanelBase
    {
        readonly TabControl tabs = new TabControl { Dock = DockStyle.Fill };
        readonly Panel tiles = new Panel { Dock = DockStyle.Fill };
        UIPanelBase selected;
        bool arranging;

        public UIPanelGroup()
        {
            tabs.DrawMode = TabDrawMode.OwnerDrawFixed;
            tabs.DrawItem += (s, e) =>
            {
                var p = (UIPanelBase)tabs.TabPages[e.Index].Tag;
                p.TabStateStyles.FormatStyle.DrawTab(e.Graphics, e.Bounds, p.Text, tabs.Font, SystemColors.ControlText, SystemColors.Control);
            };
            Controls.Add(tabs);
            Controls.Add(tiles);
            tabs.BringToFront();
            tiles.BringToFront();
            Panels.Added = p => { p.ParentGroup = this; p.Manager = Manager; Arrange(); };
            tabs.SelectedIndexChanged += (s, e) =>
            {
                if (arranging || tabs.SelectedTab == null) return;
                selected = (UIPanelBase)tabs.SelectedTab.Tag;
                UpdateCaption();
                Manager?.OnActivated(new PanelActionEventArgs(selected));
            };
        }

        public UIPanelCollection Panels { get; } = new UIPanelCollection();
        public PanelGroupStyle GroupStyle { get; set; }
        public InheritableBoolean ShowTabs { get; set; }

        public UIPanelBase SelectedPanel
        {
            get => selected;
            set
            {
                selected = value;
                var page = tabs.TabPages.Cast<TabPage>().FirstOrDefault(t => t.Tag == value);
                if (page != null) tabs.SelectedTab = page;
            }
        }

        /// <summary>A tab group's caption shows its selected panel, and its close button closes that panel.</summary>
        void UpdateCaption() => SetCaption(selected?.Text ?? Text, selected == null || selected.CloseButtonVisible != InheritableBoolean.False);

        internal override void CloseClicked()
        {
            if (Tabbed && selected != null) selected.Closed = true;
            else Closed = true;
        }

        bool Tabbed => GroupStyle == PanelGroupStyle.Tab || GroupStyle == PanelGroupStyle.Tabbed || GroupStyle == PanelGroupStyle.Default;

        internal override void Arrange()
        {
            arranging = true;
            SuspendLayout();
            var open = Panels.Cast<UIPanelBase>().Where(p => !p.Closed && p.Visible).ToList();
            tabs.Visible = Tabbed;
            tiles.Visible = !Tabbed;
            Caption.Visible = false;
            if (Tabbed)
            {
                tabs.TabPages.Clear();
                foreach (var p in open)
                {
                    var page = new TabPage(p.Text) { Tag = p };
                    p.Dock = DockStyle.Fill;
                    p.Caption.Visible = false;
                    page.Controls.Add(p);
                    tabs.TabPages.Add(page);
                }
                if (selected != null && open.Contains(selected)) SelectedPanel = selected;
                else selected = open.FirstOrDefault();
                Caption.Visible = open.Count > 0 && !(Host is TabPage);
                UpdateCaption();
            }
            else
            {
                tiles.Controls.Clear();
                bool horizontal = GroupStyle == PanelGroupStyle.HorizontalTiles;
                for (int i = 0; i < open.Count; i++)
                {
                    var p = open[i];
                    if (p is UIPanel) p.Caption.Visible = true;
                    bool last = i == open.Count - 1;
                    p.Dock = last ? DockStyle.Fill : horizontal ? DockStyle.Top : DockStyle.Left;
                    if (!last && p.TileSize > 0) { if (horizontal) p.Height = p.TileSize; else p.Width = p.TileSize; }
                    tiles.Controls.Add(p);
                    p.SendToBack();
                    if (!last)
                    {
                        var sp = new Splitter { Dock = p.Dock };
                        tiles.Controls.Add(sp);
                        sp.BringToFront();
                    }
                }
                // docking follows reverse z-order: make the first tile dock first
                foreach (Control c in tiles.Controls.Cast<Control>().Where(c => c.Dock == DockStyle.Fill).ToList()) c.BringToFront();
            }
            ResumeLayout(true);
            arranging = false;
            if (open.Count == 0 && Host != null && !(Host is TabPage)) Show(false);
        }
    }

    /// <summary>Docks the panels in the container, opens and closes them, saves and loads their layout.</summary>
    public class UIPanelManager : Component, ISupportInitialize
    {
        Stream layoutStream;
        bool initializing;

        public UIPanelManager() { Panels.Added = p => Adopt(p); }
        public UIPanelManager(IContainer container) : this() { container?.Add(this); }

        public UIPanelCollection Panels { get; } = new UIPanelCollection();
        public Control ContainerControl { get; set; }
        public ImageList ImageList { get; set; }
        public PanelVisualStyle VisualStyle { get; set; }
        public bool UseThemes { get; set; }
        public InheritableBoolean AllowPanelDrag { get; set; }
        public InheritableBoolean AllowPanelDrop { get; set; }
        /// <summary>
        /// TabbedMdi and VisualStyle are only stored. MDI children get no tabs here, unlike the
        /// Janus tabbed MDI.
        /// </summary>
        public bool TabbedMdi { get; set; }
        public Color BackColorGradientAutoHideStrip { get; set; }
        public PanelSettings DefaultPanelSettings { get; } = new PanelSettings();

        /// <summary>A layout that SaveLayoutFile wrote, applied when initialization ends.</summary>
        public Stream LayoutStream { get => layoutStream; set => layoutStream = value; }

        public event PanelActionEventHandler PanelActivated;
        public event PanelActionCancelEventHandler PanelClosedChanging;
        public event PanelActionEventHandler PanelClosedChanged;
        public event EventHandler LayoutLoad;

        internal void OnClosedChanging(PanelActionCancelEventArgs e) => PanelClosedChanging?.Invoke(this, e);
        internal void OnClosedChanged(PanelActionEventArgs e) => PanelClosedChanged?.Invoke(this, e);
        internal void OnActivated(PanelActionEventArgs e) => PanelActivated?.Invoke(this, e);

        void Adopt(UIPanelBase p)
        {
            p.Manager = this;
            if (p is UIPanelGroup g) foreach (UIPanelBase c in g.Panels) Adopt(c);
        }

        IEnumerable<UIPanelBase> All(UIPanelCollection list)
        {
            foreach (UIPanelBase p in list)
            {
                yield return p;
                if (p is UIPanelGroup g) foreach (var c in All(g.Panels)) yield return c;
            }
        }

        UIPanelBase ById(Guid id) => All(Panels).FirstOrDefault(p => p.Id == id);

        /// <summary>Finds a panel at any depth by its name.</summary>
        public UIPanelBase FindPanel(string name) => All(Panels).FirstOrDefault(p => p.Name == name);

        /// <summary>
        /// This ignores style and useThemes and returns a fixed system colour: ControlText for tab
        /// text, Control otherwise. Janus's default colours depend on the visual style.
        /// </summary>
        public static Color GetDefaultColor(PanelColors color, PanelVisualStyle style, bool useThemes)
            => color == PanelColors.TabText ? SystemColors.ControlText : SystemColors.Control;

        public void BeginPanelInfo() { }
        public void EndPanelInfo() { if (!initializing) Arrange(); }

        /// <summary>
        /// In every overload the visible argument is ignored, and innerDock too. Janus uses them
        /// for the panel's starting visibility and inner docking.
        /// </summary>
        public void AddDockPanelInfo(Guid id, PanelDockStyle dock, Size size, bool visible) => DockInfo(id, dock, size, visible);
        public void AddDockPanelInfo(Guid id, PanelDockStyle dock, bool innerDock, Size size, bool visible) => DockInfo(id, dock, size, visible);
        public void AddDockPanelInfo(Guid id, PanelGroupStyle style, PanelDockStyle dock, bool innerDock, Size size, bool visible) { DockInfo(id, dock, size, visible); GroupInfo(id, style); }
        public void AddDockPanelInfo(Guid id, PanelGroupStyle style, bool innerDock, PanelDockStyle dock, Size size, bool visible) { DockInfo(id, dock, size, visible); GroupInfo(id, style); }
        public void AddDockPanelInfo(Guid id, Guid parentId, int tileSize, bool visible) => TileInfo(id, tileSize, visible);
        public void AddDockPanelInfo(Guid id, Guid parentId, PanelGroupStyle style, bool innerDock, int tileSize, bool visible) { TileInfo(id, tileSize, visible); GroupInfo(id, style); }
        /// <summary>
        /// Floating panel info is dropped, so a panel meant to float stays docked. Janus shows such
        /// a panel in a floating window.
        /// </summary>
        public void AddFloatingPanelInfo(Guid id, Point location, Size size, bool visible) { }
        public void AddFloatingPanelInfo(Guid id, PanelGroupStyle style, bool innerDock, Point location, Size size, bool visible) { }
        public void AddFloatingPanelInfo(Guid id, Guid parentId, int tileSize, bool visible) { }

        void DockInfo(Guid id, PanelDockStyle dock, Size size, bool visible)
        {
            var p = ById(id);
            if (p == null) return;
            p.DockInfo = dock;
            p.Size = size;
        }

        void GroupInfo(Guid id, PanelGroupStyle style)
        {
            if (ById(id) is UIPanelGroup g && g.GroupStyle == PanelGroupStyle.Default) g.GroupStyle = style;
        }

        void TileInfo(Guid id, int tileSize, bool visible)
        {
            var p = ById(id);
            if (p != null) p.TileSize = tileSize;
        }

        public void BeginInit() { initializing = true; }

        public void EndInit()
        {
            initializing = false;
            if (layoutStream != null && layoutStream.Length > 0)
            {
                try { layoutStream.Position = 0; Apply(XElement.Load(layoutStream)); } catch (Exception) { }
            }
            Arrange();
        }

        /// <summary>Docks each top-level panel in the container and lays out every group.</summary>
        void Arrange()
        {
            foreach (var p in All(Panels).OfType<UIPanelGroup>().Reverse()) p.Arrange();
            foreach (UIPanelBase p in Panels)
            {
                if (ContainerControl != null && p.Host == null) { ContainerControl.Controls.Add(p); p.SendToBack(); }
                p.Dock = (DockStyle)Enum.Parse(typeof(DockStyle), p.DockInfo.ToString());
                if (p.Dock == DockStyle.Fill) { p.BringToFront(); continue; }
                var host = p.Host;
                if (host == null) continue;
                // the splitter docks right after its panel: one index nearer the front
                if (p.Splitter == null) p.Splitter = new Splitter();
                p.Splitter.Dock = p.Dock;
                if (p.Splitter.Parent != host) host.Controls.Add(p.Splitter);
                host.Controls.SetChildIndex(p.Splitter, host.Controls.GetChildIndex(p));
                p.Splitter.Visible = p.Visible;
            }
        }

        internal void ArrangeParentOf(UIPanelBase p)
        {
            if (initializing) return;
            p.ParentGroup?.Arrange();
            for (var g = p.ParentGroup; g != null; g = g.ParentGroup)
            {
                bool any = g.Panels.Cast<UIPanelBase>().Any(c => !c.Closed && c.Visible);
                if (any && !g.Closed) { g.Visible = true; g.ParentGroup?.Arrange(); }
            }
        }

        /// <summary>Writes each panel's open state, dock side, size and selected tab.</summary>
        public void SaveLayoutFile(Stream stream)
        {
            // This writes the stub's own XML of panels by Id and Name, not the Janus layout
            // format. A layout saved by Janus does not load here.
            var root = new XElement("PanelManagerLayout", All(Panels).Select(p => new XElement("Panel",
                new XAttribute("Id", p.Id), new XAttribute("Name", p.Name ?? ""), new XAttribute("Closed", p.Closed),
                new XAttribute("Dock", p.DockInfo), new XAttribute("Width", p.Width), new XAttribute("Height", p.Height),
                new XAttribute("Selected", (p as UIPanelGroup)?.SelectedPanel?.Id ?? Guid.Empty))));
            root.Save(stream);
        }

        /// <summary>Reads what SaveLayoutFile wrote, lays the panels out again and raises LayoutLoad.</summary>
        public void LoadLayoutFile(Stream stream)
        {
            Apply(XElement.Load(stream));
            Arrange();
            LayoutLoad?.Invoke(this, EventArgs.Empty);
        }

        void Apply(XElement root)
        {
            foreach (var x in root.Elements("Panel"))
            {
                var p = ById((Guid)x.Attribute("Id")) ?? FindPanel((string)x.Attribute("Name"));
                if (p == null) continue;
                p.DockInfo = (PanelDockStyle)Enum.Parse(typeof(PanelDockStyle), (string)x.Attribute("Dock"));
                p.Size = new Size((int)x.Attribute("Width"), (int)x.Attribute("Height"));
                p.Closed = (bool)x.Attribute("Closed");
                if (p is UIPanelGroup g) g.SelectedPanel = ById((Guid)x.Attribute("Selected")) ?? g.SelectedPanel;
            }
        }
    }
}
