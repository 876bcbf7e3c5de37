/*
 * WPF user control whose constructor only loads its XAML-defined layout; it adds no behaviour of
 * its own.
 */
using System.Windows;
using System.Windows.Controls;

namespace Vista.Controls.PropertyPanels.CommonControls
{
  /// <summary>
  /// Interaction logic for CommandKeyListEditor.xaml
  /// </summary>
  public partial class CommandKeyListEditor : UserControl
  {
    public CommandKeyListEditor()
    {
      this.InitializeComponent();
    }
  }
}
