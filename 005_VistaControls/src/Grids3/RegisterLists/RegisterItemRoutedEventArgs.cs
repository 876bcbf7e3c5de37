using System.Windows;
using FenvoRix;

namespace Vista.Controls.Grids3.RegisterLists
{
  /// <summary>
  /// Handles the RegisterClick and RegisterDoubleClick routed events of a RegisterListControl.
  /// </summary>
  public delegate void RegisterEventHandler(object sender, RegisterItemRoutedEventArgs e);

  /// <summary>
  /// Routed event data naming the register that was clicked.
  /// </summary>
  public class RegisterItemRoutedEventArgs : RoutedEventArgs
  {
    public RegisterItemRoutedEventArgs(RoutedEvent routedEvent, IRegister register)
      : base(routedEvent)
    {
      Register = register;
    }

    public IRegister Register { get; }

    protected override void InvokeEventHandler(System.Delegate genericHandler, object genericTarget)
    {
      ((RegisterEventHandler)genericHandler)(genericTarget, this);
    }
  }
}
