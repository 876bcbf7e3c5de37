using System.Windows.Forms;

namespace Vista.Controls
{
    /// <summary>
    /// The plain system message box, for messages that need no "remember my answer" choice (see
    /// SmartMessageBox). A null owner shows the box without a parent window.
    /// </summary>
    public static class DefaultMessageBox
    {
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show(text, caption, buttons, icon);
        }

        public static DialogResult Show(IWin32Window owner, string text, string caption)
        {
            return MessageBox.Show(owner, text, caption);
        }

        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxIcon icon)
        {
            return MessageBox.Show(owner, text, caption, MessageBoxButtons.OK, icon);
        }

        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show(owner, text, caption, buttons, icon);
        }
    }
}
