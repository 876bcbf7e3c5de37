using CDS.Drawing;

// In namespace Vista, so that code under Vista.* finds these conversions of the drawing
// generator's geometry without importing CDS.Drawing (whose Point, Size and Rectangle would
// clash with System.Drawing's).
namespace Vista
{
    /// <summary>Conversions between the drawing generator's geometry and WPF's.</summary>
    public static class MediaExtensions
    {
        public static System.Windows.Rect ToMediaRect(this Rectangle rect)
        {
            return new System.Windows.Rect(rect.X, rect.Y, System.Math.Max(0, rect.Width), System.Math.Max(0, rect.Height));
        }

        /// <summary>Whole pixels, as a bitmap region is given.</summary>
        public static System.Windows.Int32Rect ToMediaInt32Rect(this Rectangle rect)
        {
            return new System.Windows.Int32Rect((int)rect.X, (int)rect.Y, (int)System.Math.Max(0, rect.Width), (int)System.Math.Max(0, rect.Height));
        }

        public static System.Windows.Size ToMediaSize(this Size size)
        {
            return new System.Windows.Size(System.Math.Max(0, size.Width), System.Math.Max(0, size.Height));
        }

        /// <summary>An empty WPF rectangle (infinite position) becomes Empty.</summary>
        public static Rectangle ToCDSRectangle(this System.Windows.Rect rect)
        {
            return rect.IsEmpty ? Rectangle.Empty : new Rectangle(rect.X, rect.Y, rect.Width, rect.Height);
        }

        /// <summary>An empty WPF size (negative infinity) becomes Empty.</summary>
        public static Size ToCDSSize(this System.Windows.Size size)
        {
            return size.IsEmpty ? Size.Empty : new Size(size.Width, size.Height);
        }
    }
}
