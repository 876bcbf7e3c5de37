/*
 * Code-behind for a Telerik RadWindow holding grid alignment options; its constructor only builds
 * the content defined in XAML.
 */
using System.Windows;
using System.Windows.Threading;
using Telerik.Windows.Controls;

using Vista.Drawing;

namespace Vista.Controls.DisplaySimulator
{
    /// <summary>
    /// Interaction logic for GridAlignmentOptionsWindow.xaml
    /// </summary>
    public partial class GridAlignmentOptionsWindow : RadWindow
    {
        public GridAlignmentOptionsWindow() : base()
        {
            InitializeComponent();
        }
    }
}
