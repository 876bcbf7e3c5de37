/*
 * A Telerik menu item whose font assignments all pass through FontHelper.ValidateFont before
 * reaching the base item.
 */
using Vista.Controls;

using Telerik.WinControls.UI;

namespace Vista.Controls.ControlBaseClasses
{
    public class ZenrolioRadMenuItem : RadMenuItem
    {
        public override System.Drawing.Font Font
        {
            get => base.Font;
            set => base.Font = FontHelper.ValidateFont(value);
        }
    }
}
