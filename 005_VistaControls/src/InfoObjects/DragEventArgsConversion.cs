using System.Windows;
using System.Windows.Media;
using WinForms = System.Windows.Forms;

namespace Vista.Controls.InfoObjects
{
    /// <summary>
    /// Lets the Windows Forms drag and drop code take a WPF drag: the data (every format the
    /// WPF data object offers), the key and mouse button states (the two enums share their bit
    /// values), the screen position and the effects.
    /// </summary>
    public static class DragEventArgsConversion
    {
        public static WinForms.DragEventArgs Convert(this DragEventArgs e)
        {
            WinForms.DataObject data = new WinForms.DataObject();
            foreach (string format in e.Data.GetFormats())
            {
                object value = e.Data.GetData(format);
                if (value != null)
                    data.SetData(format, value);
            }

            Point screen = new Point();
            IInputElement element = e.Source as IInputElement;
            Visual visual = element as Visual;
            if (visual != null && PresentationSource.FromVisual(visual) != null)
                screen = visual.PointToScreen(e.GetPosition(element));

            return new WinForms.DragEventArgs(data, (int)e.KeyStates, (int)screen.X, (int)screen.Y,
                (WinForms.DragDropEffects)e.AllowedEffects, (WinForms.DragDropEffects)e.Effects);
        }
    }
}
