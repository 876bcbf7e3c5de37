using System.Windows;
using IWin32Window = System.Windows.Forms.IWin32Window;

namespace Vista.Controls
{
    /// <summary>Lets a WPF window own WinForms dialogs.</summary>
    public static class WinFormsInteropHelper
    {
        /// <summary>The window's handle as a WinForms owner; null for no window.</summary>
        public static IWin32Window GetIWin32Window(Window window)
        {
            return window == null ? null : new WindowWrapper(window);
        }
    }
}
