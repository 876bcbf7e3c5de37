using System.Windows;
using System.Windows.Media;

namespace Vista.Controls.DisplaySimulator
{
    /// <summary>
    /// Mouse.GetPosition is not kept up to date while a drag-drop runs, so the pointer is read
    /// from the screen and mapped into the visual instead.
    /// </summary>
    public static class MouseUtilities
    {
        /// <summary>
        /// The pointer position relative to the visual, in its units; (0,0) when the visual is not
        /// shown.
        /// </summary>
        public static Point CorrectGetPosition(Visual relativeTo)
        {
            if (PresentationSource.FromVisual(relativeTo) == null)
                return new Point();

            System.Drawing.Point screen = System.Windows.Forms.Control.MousePosition;
            return relativeTo.PointFromScreen(new Point(screen.X, screen.Y));
        }
    }
}
