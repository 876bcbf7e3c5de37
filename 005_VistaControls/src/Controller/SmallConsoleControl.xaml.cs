/*
 * WPF user control code-behind; all content is declared in the paired XAML.
 */
using System.Windows.Controls;

namespace Vista.Controls.Controller;

public partial class SmallConsoleControl : UserControl
{
    public SmallConsoleControl()
    {
        // Builds the XAML tree; named elements stay null until this runs.
        this.InitializeComponent();
    }
}
