using System.Windows;
using FenvoRix;

namespace Vista.Controls.Grids3.RegisterLists
{
    /// <summary>
    /// Handles a click or double click on a register of a RegisterListControl.
    /// </summary>
    public delegate void RegisterEventHandler(object sender, RegisterItemRoutedEventArgs e);

    /// <summary>
    /// A routed event about one register of a register list: the register that was clicked.
    /// </summary>
    public class RegisterItemRoutedEventArgs : RoutedEventArgs
    {
        public IRegister Register { get; }

        public RegisterItemRoutedEventArgs(RoutedEvent routedEvent, IRegister register) : base(routedEvent)
        {
            Register = register;
        }

        protected override void InvokeEventHandler(System.Delegate genericHandler, object genericTarget)
        {
            ((RegisterEventHandler)genericHandler)(genericTarget, this);
        }
    }
}
