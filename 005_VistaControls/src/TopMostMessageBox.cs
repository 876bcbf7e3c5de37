/*
 * Shows a message box whose owner is a 1x1 form made top-most, then disposes that form and returns
 * the user's choice.
 */
using System.Windows.Forms;
using System.Drawing;

using Vista.Extensions;

namespace Vista.Controls
{
    public static class TopMostMessageBox
    {
        public static DialogResult Show(string message, string title, MessageBoxButtons buttons, MessageBoxIcon boxIcon)
        {
            Form f = new Form() { Size = new Size(1, 1), StartPosition = FormStartPosition.Manual };
            Rectangle rect = SystemInformation.VirtualScreen;
            f.Location = new Point(rect.Bottom + 10, rect.Right + 10);

            f.Show();
            f.Focus();
            f.BringToFront();
            f.TopMost = true;
            DialogResult dr = MessageBox.Show(f, message, title, buttons, boxIcon);
            // The owner form is disposed only after the modal box has closed.
            f.Dispose();

            return dr;
        }
    }
}
