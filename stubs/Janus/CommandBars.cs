// Stand-in for the Janus controls, written from this project's calls: the command manager,
// its commands and its command bars, shown as MenuStrip/ToolStrip/ContextMenuStrip.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Janus.Windows.EditControls;

namespace Janus.Windows.UI.CommandBars
{
    /// <summary>
    /// Builds Windows Forms menus and toolbars from commands kept by key in UICommandManager. A
    /// command held by a bar, a menu or another command takes its text, image, children and state
    /// from the manager's command of the same key wherever its own value is unset.
    /// UICommandBar.Build makes a MenuStrip or ToolStrip item for each of its commands through
    /// CreateItem, and submenus are filled as they open. Setting a command's text, image or state
    /// refreshes the bar items, except between BeginInit and EndInit. EndInit places the bars on
    /// their rebars and handles shortcut keys from the form's KeyDown.
    /// </summary>
    public enum CommandType { Command, Separator, ToggleButton, ComboBoxCommand, ControlContainer }
    public enum CommandBarType { Toolbar, Menu }
    public enum BarsDockStyle { Top, Bottom, Left, Right }
    public enum CommandStyle { Default, TextImage, OfficeXP, OfficeToolbar }
    public enum ShortcutBehavior { Default, Both }
    public enum View { Default, IE }

    public delegate void CommandEventHandler(object sender, CommandEventArgs e);

    public class CommandEventArgs : EventArgs
    {
        public CommandEventArgs(UICommand command) { Command = command; }
        public UICommand Command { get; }
    }

    /// <summary>A keyed list; the manager, a bar and a command each keep their commands in one.</summary>
    public class KeyedList<T> : CollectionBase where T : class
    {
        readonly Func<T, string> key;
        internal Action<T> Added;
        internal Action Changed;
        internal KeyedList(Func<T, string> key) { this.key = key; }
        public T this[int index] => (T)List[index];
        public T this[string k] => InnerList.Cast<T>().FirstOrDefault(x => key(x) == k);
        public int Add(T item) => List.Add(item);
        public void AddRange(T[] items) { foreach (var i in items) Add(i); }
        public void Insert(int index, T item) => List.Insert(index, item);
        public void Remove(T item) => List.Remove(item);
        public void Remove(string k) { var x = this[k]; if (x != null) List.Remove(x); }
        public bool Contains(T item) => List.Contains(item);
        public bool Contains(string k) => this[k] != null;
        public int IndexOf(T item) => List.IndexOf(item);
        protected override void OnInsertComplete(int index, object value) { Added?.Invoke((T)value); Changed?.Invoke(); }
        protected override void OnRemoveComplete(int index, object value) => Changed?.Invoke();
        protected override void OnClearComplete() => Changed?.Invoke();
    }

    public class UICommandCollection : KeyedList<UICommand>
    {
        internal UICommandCollection() : base(c => c.Key) { }
        public UICommand AddSeparator() { var s = new UICommand("Separator", "", CommandType.Separator); Add(s); return s; }
    }

    public class UIContextMenuCollection : KeyedList<UIContextMenu>
    {
        internal UIContextMenuCollection() : base(m => m.Key) { }
    }

    public class PopupSettings
    {
        public UIStateStyles StateStyles { get; } = new UIStateStyles();
    }

    public class UICommandBarCollection : KeyedList<UICommandBar>
    {
        internal UICommandBarCollection() : base(b => b.Key) { }
    }

    public class UICommandCategoryCollection : KeyedList<UICommandCategory>
    {
        internal UICommandCategoryCollection() : base(c => c.CategoryName) { }
    }

    public class UICommandCategory
    {
        public string Name { get; set; }
        public string CategoryName { get; set; }
    }

    /// <summary>
    /// A command. The manager keeps one per key; bars and menus hold links that carry the same
    /// key and take their text, image, children and state from the manager's command.
    /// </summary>
    public class UICommand : Component
    {
        string text;
        InheritableBoolean visible, enabled, isChecked;
        Image image;
        int imageIndex = -1;
        readonly UICommandCollection commands = new UICommandCollection();
        internal UICommandManager Manager;

        public UICommand()
        {
            commands.Added = c => c.Attach(Manager);
            commands.Changed = Changed;
            StateStyles.FormatStyle.Changed = Changed;
        }
        public UICommand(string key) : this() { Key = key; }
        public UICommand(string key, string text) : this(key) { Text = text; }
        public UICommand(string key, string text, CommandType type) : this(key, text) { CommandType = type; }

        public event CommandEventHandler Click;
        public event CommandEventHandler Popup;

        UICommand Master
        {
            get
            {
                var m = Manager?.Commands[Key];
                return m != null && m != this ? m : null;
            }
        }

        public string Key { get; set; }
        public string Name { get; set; }
        public string CategoryName { get; set; }
        public CommandType CommandType { get; set; }
        public string Text { get => text ?? Master?.Text ?? ""; set { text = value; Changed(); } }
        public string ToolTipText { get => toolTip ?? Master?.ToolTipText; set => toolTip = value; }
        string toolTip;
        public object Tag { get => tag ?? Master?.Tag; set => tag = value; }
        object tag;
        public Image Image { get => image ?? iconImage ?? Master?.Image; set { image = value; Changed(); } }
        public Icon Icon { get => icon; set { icon = value; iconImage = value?.ToBitmap(); Changed(); } }
        Icon icon;
        Image iconImage;
        public int ControlWidth { get; set; } = 100;
        public InheritableBoolean IsEditableControl { get; set; }
        public int LargeDisabledImageIndex { get; set; } = -1;
        public UIStateStyles StateStyles { get; } = new UIStateStyles();
        public string TagString { get; set; }
        UIComboBox combo;

        /// <summary>The combo box a ComboBoxCommand shows in its bar.</summary>
        public UIComboBox GetUIComboBox() => Master?.GetUIComboBox() ?? (combo = combo ?? new UIComboBox { Width = ControlWidth, ComboStyle = ComboStyle.DropDownList });
        public int ImageIndex { get => imageIndex >= 0 ? imageIndex : Master?.ImageIndex ?? -1; set { imageIndex = value; Changed(); } }
        public int LargeImageIndex { get; set; } = -1;
        public int LargeHotImageIndex { get; set; } = -1;
        public Shortcut Shortcut { get; set; }
        public InheritableBoolean MdiList { get; set; }
        public CommandStyle Style { get; set; }
        public Control Control { get; set; }
        public UICommandBar FloatingBar { get; set; }

        /// <summary>A link's children are those of the manager's command of its key.</summary>
        public UICommandCollection Commands => Master?.Commands ?? commands;

        public InheritableBoolean Visible { get => visible; set { visible = value; Changed(); } }
        public InheritableBoolean Enabled { get => enabled; set { enabled = value; Changed(); } }
        public InheritableBoolean Checked { get => isChecked; set { isChecked = value; Changed(); } }

        public bool IsVisible
        {
            get => visible != InheritableBoolean.False && (Master == null || Master.IsVisible);
            set => Visible = value ? InheritableBoolean.True : InheritableBoolean.False;
        }

        public bool IsEnabled
        {
            get => enabled != InheritableBoolean.False && (Master == null || Master.IsEnabled);
            set => Enabled = value ? InheritableBoolean.True : InheritableBoolean.False;
        }

        public bool IsChecked
        {
            get => isChecked == InheritableBoolean.Default ? Master?.IsChecked ?? false : isChecked == InheritableBoolean.True;
            set => Checked = value ? InheritableBoolean.True : InheritableBoolean.False;
        }

        void Changed() => Manager?.RefreshItems();

        internal void RaiseClick(CommandEventArgs e)
        {
            Click?.Invoke(this, e);
            if (Master != null) Master.Click?.Invoke(Master, e);
        }

        internal void RaisePopup(CommandEventArgs e)
        {
            Popup?.Invoke(this, e);
            if (Master != null) Master.Popup?.Invoke(Master, e);
        }

        internal void Attach(UICommandManager m)
        {
            Manager = m;
            foreach (UICommand c in commands) c.Attach(m);
        }
    }

    /// <summary>A bar of commands: a MenuStrip for a menu bar, a ToolStrip otherwise.</summary>
    public class UICommandBar : Panel, ISupportInitialize
    {
        ToolStrip strip;
        public UICommandBar()
        {
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            Dock = System.Windows.Forms.DockStyle.Top;
            Commands.Added = c => c.Attach(CommandManager);
        }

        public string Key { get; set; }
        public CommandBarType CommandBarType { get; set; }
        public UICommandManager CommandManager { get; set; }
        public UICommandCollection Commands { get; } = new UICommandCollection();
        public InheritableBoolean LockCommandBar { get; set; }
        public int RowIndex { get; set; }
        public BarsDockStyle DockStyle { get; set; }
        public InheritableBoolean AllowCustomize { get; set; }
        public InheritableBoolean ShowAddRemoveButton { get; set; }
        public CommandStyle CommandsStyle { get; set; }
        public View View { get; set; }
        public InheritableBoolean AllowClose { get; set; }
        public InheritableBoolean AllowMerge { get; set; }
        public InheritableBoolean ShowCustomizeButton { get; set; }
        public InheritableBoolean ShowToolTips { get; set; }
        public InheritableBoolean Wrappable { get; set; }
        public Point FloatingLocation { get; set; }
        public Size FloatingSize { get; set; }
        public bool FullRow { get; set; }
        public ImageList ImageList { get; set; }
        public ImageList LargeImageList { get; set; }
        public event CommandEventHandler CommandClick;

        internal ToolStrip Strip => strip;

        internal void Build()
        {
            if (strip != null) { Controls.Remove(strip); strip.Dispose(); }
            strip = CommandBarType == CommandBarType.Menu ? new MenuStrip() : new ToolStrip();
            strip.ImageList = ImageList ?? CommandManager?.ImageList;
            strip.ShowItemToolTips = ShowToolTips != InheritableBoolean.False;
            if (Wrappable == InheritableBoolean.True) strip.LayoutStyle = ToolStripLayoutStyle.Flow;
            strip.Dock = System.Windows.Forms.DockStyle.Top;
            if (DockStyle == BarsDockStyle.Left || DockStyle == BarsDockStyle.Right)
            {
                strip.LayoutStyle = ToolStripLayoutStyle.VerticalStackWithOverflow;
                strip.Dock = System.Windows.Forms.DockStyle.Fill;
            }
            foreach (UICommand c in Commands) strip.Items.Add(CommandManager.CreateItem(c, CommandBarType == CommandBarType.Menu, e => CommandClick?.Invoke(this, e)));
            Controls.Add(strip);
            CommandManager.RefreshItems();
        }

        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>The panel on one side of the form that holds command bars.</summary>
    public class UIRebar : Panel, ISupportInitialize
    {
        public UIRebar()
        {
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
        }

        public UICommandManager CommandManager { get; set; }
        public UICommandBarCollection CommandBars { get; } = new UICommandBarCollection();

        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>A context menu built from commands, shown as a ContextMenuStrip.</summary>
    public class UIContextMenu : Component, ISupportInitialize
    {
        readonly ContextMenuStrip strip = new ContextMenuStrip();

        public UIContextMenu()
        {
            Commands.Added = c => c.Attach(CommandManager);
            strip.Opening += (s, e) => { Popup?.Invoke(this, EventArgs.Empty); Build(); e.Cancel = strip.Items.Count == 0; };
        }
        public UIContextMenu(IContainer container) : this() { container?.Add(this); }

        UICommandManager manager;
        public UICommandManager CommandManager { get => manager ?? (manager = new UICommandManager()); set => manager = value; }
        public UICommandCollection Commands { get; } = new UICommandCollection();
        public string Key { get; set; }
        public ImageList ImageList { get; set; }
        public Size SmallImageSize { get => strip.ImageScalingSize; set => strip.ImageScalingSize = value; }
        public VisualStyle VisualStyle { get; set; }
        public InheritableBoolean UseThemes { get; set; }
        internal ContextMenuStrip Strip => strip;
        public event EventHandler Popup;
        public event CommandEventHandler CommandClick;

        public void Close() => strip.Close();

        /// <summary>Whether a text control shows this edit menu instead of its own.</summary>
        public void SetUseJanusEditMenu(Control control, bool use)
        {
            control.ContextMenuStrip = use ? strip : null;
        }

        void Build()
        {
            strip.Items.Clear();
            strip.ImageList = ImageList ?? CommandManager.ImageList;
            foreach (UICommand c in Commands)
            {
                c.Attach(CommandManager);
                strip.Items.Add(CommandManager.CreateItem(c, true, e => CommandClick?.Invoke(this, e)));
            }
        }

        public void Show(Control control) => Show(control, control.PointToClient(Cursor.Position));

        public void Show(Control control, Point position)
            => strip.Show(control, position);

        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>Keeps the commands by key and shows the bars and menus that link to them.</summary>
    public class UICommandManager : Component, ISupportInitialize
    {
        readonly List<UIContextMenu> contextMenus = new List<UIContextMenu>();
        bool initializing, built;

        public UICommandManager()
        {
            Commands.Added = c => c.Attach(this);
            CommandBars.Added = b => { b.CommandManager = this; if (built) PlaceBar(b); };
            ContextMenus.Added = m => m.CommandManager = this;
            EditContextMenu.CommandManager = this;
        }

        public UICommandManager(IContainer container) : this() { container?.Add(this); }

        public UICommandCollection Commands { get; } = new UICommandCollection();
        public UICommandBarCollection CommandBars { get; } = new UICommandBarCollection();
        public UICommandCategoryCollection Categories { get; } = new UICommandCategoryCollection();
        public UIRebar TopRebar { get; set; }
        public UIRebar BottomRebar { get; set; }
        public UIRebar LeftRebar { get; set; }
        public UIRebar RightRebar { get; set; }
        public Control ContainerControl { get; set; }
        public Guid Id { get; set; }
        public ImageList ImageList { get; set; }
        public VisualStyle VisualStyle { get; set; }
        public InheritableBoolean ShowCustomizeButton { get; set; }
        public bool AllowMerge { get; set; }
        public InheritableBoolean AllowCustomize { get; set; }
        public InheritableBoolean AllowClose { get; set; }
        public UIStateStyles CommandsStateStyles { get; } = new UIStateStyles();
        public CommandStyle CommandsStyle { get; set; }
        public UIContextMenuCollection ContextMenus { get; } = new UIContextMenuCollection();
        public UIContextMenu EditContextMenu { get; } = new UIContextMenu();
        public ImageList LargeImageList { get; set; }
        public bool LockCommandBars { get; set; }
        public PopupSettings PopupSettings { get; } = new PopupSettings();
        public ShortcutBehavior ShortcutBehavior { get; set; }
        public bool ShowShortcutInToolTips { get; set; }
        public bool UseThemes { get; set; }
        /// <summary>The name the manager's layout is kept under.</summary>
        public string SettingsKey { get; set; }

        /// <summary>The context menu the control shows on a right click; null removes it.</summary>
        public void SetContextMenu(Control control, UIContextMenu menu)
        {
            if (menu != null) menu.CommandManager = this;
            control.ContextMenuStrip = menu?.Strip;
        }

        public event CommandEventHandler CommandClick;
        public event CommandEventHandler CommandPopup;
        public event EventHandler LayoutLoad;

        public void BeginInit() { initializing = true; }

        public void EndInit()
        {
            initializing = false;
            foreach (UICommandBar b in CommandBars) PlaceBar(b);
            built = true;
            if (ContainerControl is Form f)
            {
                f.KeyPreview = true;
                f.KeyDown += OnShortcut;
            }
        }

        /// <summary>Runs the enabled, visible command whose shortcut was pressed in the form.</summary>
        void OnShortcut(object sender, KeyEventArgs e)
        {
            if (e.Handled || e.KeyData == Keys.None) return;
            var c = Commands.Cast<UICommand>().FirstOrDefault(x => x.Shortcut != Shortcut.None && (Keys)x.Shortcut == e.KeyData && x.IsEnabled && x.IsVisible);
            if (c == null) return;
            e.Handled = true;
            OnClick(c);
        }

        UIRebar RebarFor(UICommandBar b)
        {
            switch (b.DockStyle)
            {
                case BarsDockStyle.Bottom: return BottomRebar;
                case BarsDockStyle.Left: return LeftRebar;
                case BarsDockStyle.Right: return RightRebar;
                default: return TopRebar;
            }
        }

        void PlaceBar(UICommandBar b)
        {
            b.CommandManager = this;
            b.Build();
            Control host = RebarFor(b) ?? ContainerControl;
            if (host == null) return;
            if (b.Parent != host) host.Controls.Add(b);
            if (host is UIRebar r)
            {
                if (!r.CommandBars.Contains(b)) r.CommandBars.Add(b);
                b.Dock = r.Dock == DockStyle.Left || r.Dock == DockStyle.Right ? DockStyle.Fill : DockStyle.Top;
                if (ContainerControl != null && r.Parent == null) ContainerControl.Controls.Add(r);
            }
        }

        /// <summary>Builds the ToolStrip item for a command or link, its submenu filled on opening.</summary>
        internal ToolStripItem CreateItem(UICommand c, bool menu, Action<CommandEventArgs> also = null)
        {
            c.Attach(this);
            if (c.CommandType == CommandType.Separator) return new ToolStripSeparator { Tag = c };
            if (c.CommandType == CommandType.ControlContainer && c.Control != null)
                return new ToolStripControlHost(c.Control) { Tag = c };
            if (c.CommandType == CommandType.ComboBoxCommand)
                return new ToolStripControlHost(c.GetUIComboBox()) { Tag = c, ToolTipText = c.ToolTipText };
            ToolStripItem item;
            if (menu || c.Commands.Count > 0)
            {
                var mi = menu ? (ToolStripDropDownItem)new ToolStripMenuItem() : new ToolStripDropDownButton();
                mi.DropDownOpening += (s, e) => FillDropDown(mi, c, also);
                item = mi;
            }
            else item = new ToolStripButton();
            item.Tag = c;
            item.Click += (s, e) => { if (c.Commands.Count == 0) OnClick(c, also); };
            Apply(item, c);
            SyncDropDown(item);
            return item;
        }

        void FillDropDown(ToolStripDropDownItem mi, UICommand c, Action<CommandEventArgs> also)
        {
            var e = new CommandEventArgs(c);
            c.RaisePopup(e);
            CommandPopup?.Invoke(this, e);
            mi.DropDownItems.Clear();
            if (mi.DropDown != null) mi.DropDown.ImageList = ImageList;
            foreach (UICommand child in c.Commands.Cast<UICommand>().ToList()) mi.DropDownItems.Add(CreateItem(child, true, also));
        }

        internal void OnClick(UICommand c, Action<CommandEventArgs> also = null)
        {
            if (!c.IsEnabled) return;
            if (c.CommandType == CommandType.ToggleButton) c.IsChecked = !c.IsChecked;
            var e = new CommandEventArgs(c);
            c.RaiseClick(e);
            also?.Invoke(e);
            CommandClick?.Invoke(this, e);
        }

        void Apply(ToolStripItem item, UICommand c)
        {
            item.Text = c.Text;
            item.ToolTipText = c.ToolTipText;
            item.Available = c.IsVisible;
            item.Enabled = c.IsEnabled;
            if (c.Image != null) item.Image = c.Image;
            else if (c.ImageIndex >= 0 && ImageList != null && c.ImageIndex < ImageList.Images.Count) item.Image = ImageList.Images[c.ImageIndex];
            if (item is ToolStripMenuItem m)
            {
                m.Checked = c.IsChecked;
                var keys = (Keys)(c.Shortcut != Shortcut.None ? c.Shortcut : Commands[c.Key]?.Shortcut ?? Shortcut.None);
                m.ShortcutKeyDisplayString = keys == Keys.None ? null : new KeysConverter().ConvertToString(keys);
            }
            if (item is ToolStripButton b) b.Checked = c.IsChecked;
            c.StateStyles.FormatStyle.ApplyTo(item);
        }

        /// <summary>Shows each command's current text, visibility, enabled and checked state.</summary>
        internal void RefreshItems()
        {
            if (initializing) return;
            foreach (UICommandBar b in CommandBars)
                if (b.Strip != null) { RefreshItems(b.Strip.Items); b.Strip.PerformLayout(); b.Strip.Invalidate(); }
        }

        void RefreshItems(ToolStripItemCollection items)
        {
            foreach (ToolStripItem i in items)
            {
                if (i.Tag is UICommand c && !(i is ToolStripSeparator)) Apply(i, c);
                else if (i.Tag is UICommand s) i.Available = s.IsVisible;
                SyncDropDown(i);
                if (i is ToolStripDropDownItem d) RefreshItems(d.DropDownItems);
            }
        }

        /// <summary>A command with children gets a submenu (filled when it opens); one without gets none.</summary>
        static void SyncDropDown(ToolStripItem i)
        {
            if (!(i is ToolStripDropDownItem d) || !(i.Tag is UICommand c) || d.DropDown.Visible) return;
            if (c.Commands.Count > 0 && d.DropDownItems.Count == 0) d.DropDownItems.Add(new ToolStripMenuItem());
            else if (c.Commands.Count == 0 && d.DropDownItems.Count > 0) d.DropDownItems.Clear();
        }

        /// <summary>Writes which bars and commands are shown.</summary>
        public void SaveLayoutFile(Stream stream)
        {
            var root = new XElement("CommandManagerLayout",
                CommandBars.Cast<UICommandBar>().Select(b => new XElement("Bar", new XAttribute("Key", b.Key ?? ""),
                    new XAttribute("Visible", b.Visible),
                    new XAttribute("Dock", b.DockStyle), new XAttribute("Row", b.RowIndex))),
                Commands.Cast<UICommand>().Select(c => new XElement("Command", new XAttribute("Key", c.Key ?? ""),
                    new XAttribute("Visible", c.Visible), new XAttribute("Checked", c.Checked))));
            root.Save(stream);
        }

        /// <summary>Reads what SaveLayoutFile wrote, shows it and raises LayoutLoad.</summary>
        public void LoadLayoutFile(Stream stream)
        {
            var root = XElement.Load(stream);
            foreach (var x in root.Elements("Bar"))
            {
                var b = CommandBars[(string)x.Attribute("Key")];
                if (b == null) continue;
                b.Visible = (bool)x.Attribute("Visible");
            }
            foreach (var x in root.Elements("Command"))
            {
                var c = Commands[(string)x.Attribute("Key")];
                if (c == null) continue;
                c.Visible = (InheritableBoolean)Enum.Parse(typeof(InheritableBoolean), (string)x.Attribute("Visible"));
                c.Checked = (InheritableBoolean)Enum.Parse(typeof(InheritableBoolean), (string)x.Attribute("Checked"));
            }
            RefreshItems();
            LayoutLoad?.Invoke(this, EventArgs.Empty);
        }
    }
}

namespace Janus.Windows.UI.CommandBars.Design
{
    internal static class DesignNamespace { }
}
