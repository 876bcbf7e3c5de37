// Stand-in for the Telerik controls, written from this project's calls.
// Menu items are elements; a RadContextMenu shows them through a ContextMenuStrip built on Show.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Telerik.WinControls
{
    public class RadToolTip : ToolTip
    {
        public RadToolTip(IContainer container) : base(container) { }
    }
}

namespace Telerik.WinControls.UI
{
    public class RadMenuItemBase : LightVisualElement { }
    public class RadMenuItem : RadMenuItemBase { }

    public class RadMenuButtonItem : RadMenuItemBase { }
    public class RadMenuSeparatorItem : RadMenuItemBase { }

    /// <summary>The drop-down part of a menu; its font and theme apply to the shown strip.</summary>
    public class RadDropDownMenu
    {
        public Font Font { get; set; } = Control.DefaultFont;
        public string ThemeName { get; set; }
        internal RadItemCollection Items { get; } = new RadItemCollection();
    }

    public class RadContextMenu : Component
    {
        public RadContextMenu() { }
        public RadItemCollection Items => DropDown.Items;
        public RadDropDownMenu DropDown { get; } = new RadDropDownMenu();
        public virtual string ThemeName { get; set; }

        public void Show(Control control, int x, int y) => Build().Show(control, new Point(x, y));

        private ContextMenuStrip Build()
        {
            // Only the drop-down's Font reaches the shown strip; ThemeName here and on the
            // drop-down is never read, whereas Telerik applies the named theme to the menu.
            var strip = new ContextMenuStrip { Font = DropDown.Font };
            strip.Items.AddRange(ToStripItems(Items));
            strip.Closed += (s, e) => strip.BeginInvoke(new Action(strip.Dispose));
            return strip;
        }

        internal static ToolStripItem[] ToStripItems(RadItemCollection items) => items.Select(ToStripItem).ToArray();

        private static ToolStripItem ToStripItem(RadItem item)
        {
            if (item is RadMenuSeparatorItem) return new ToolStripSeparator();
            var shown = new ToolStripMenuItem(item.Text)
            {
                Enabled = item.Enabled,
                Visible = item.Visibility == ElementVisibility.Visible,
                Image = (item as LightVisualElement)?.Image,
                Tag = item,
            };
            if (item.GetValue<Font>(VisualElement.FontProperty, null) is Font f) shown.Font = f;
            shown.Click += (s, e) => item.PerformClick();
            return shown;
        }
    }

    /// <summary>
    /// A plain Button in this stub: unlike Telerik's RadSplitButton, it has no drop-down arrow or
    /// menu of items.
    /// </summary>
    public class RadSplitButton : Button, ISupportInitialize
    {
        public RadSplitButton() { RootElement = new RootRadElement(this); }
        public RootRadElement RootElement { get; }
        public virtual string ThemeName { get; set; }
        public void BeginInit() { }
        public void EndInit() { }
    }
}
