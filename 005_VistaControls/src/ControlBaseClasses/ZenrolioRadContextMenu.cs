/*
 * A Telerik context menu preset with the main application font on its drop-down and the custom
 * dark theme name. The container overload also assigns that theme name to the drop-down itself.
 */
using System.ComponentModel;

using Vista.Controls;

using Telerik.WinControls;
using Telerik.WinControls.UI;

using Vista.Controls.Themes;

namespace Vista.Controls.ControlBaseClasses
{
    public class ZenrolioRadContextMenu : RadContextMenu
    {
        public ZenrolioRadContextMenu()
        {
            DropDown.Font = MainApplicationFont.MainFont;
            ThemeName = new CustomDarkTheme().ThemeName;
        }

        public ZenrolioRadContextMenu(IContainer owner)
        {
            DropDown.Font = MainApplicationFont.MainFont;
            ThemeName = new CustomDarkTheme().ThemeName;
            DropDown.ThemeName = ThemeName;
        }
    }
}
