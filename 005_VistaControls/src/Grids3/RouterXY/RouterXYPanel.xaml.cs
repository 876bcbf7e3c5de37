/*
 * Declares a user control whose layout and behavior come from its XAML; the constructor only runs
 * InitializeComponent.
 */
using Vista.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;
using FenvoRix;
using Vista.Extensions;
using Vista.Net;

namespace Vista.Controls.Grids3.RouterXY
{
    public partial class RouterXYPanel : UserControl
    {
        public RouterXYPanel()
        {
            InitializeComponent();
        }
    }
}
