// Stand-in for the drawing helpers shipped with SourceGrid: SourceLibrary.Drawing (SourceGrid 2)
// and DevAge.Drawing (SourceGrid 3). Written from this project's callers.
using System.Drawing;
using System.Drawing.Drawing2D;

namespace SourceLibrary.Drawing
{
    public enum ContentAlignment { TopLeft, TopCenter, TopRight, MiddleLeft, MiddleCenter, MiddleRight, BottomLeft, BottomCenter, BottomRight }

    /// <summary>Border of a cell: one line width and colour for each side.</summary>
    public class RectangleBorder
    {
        public int Width = 1;
        public Color Color = Color.Gray;
        public RectangleBorder() { }
        public RectangleBorder(Color color, int width = 1) { Color = color; Width = width; }
        public static RectangleBorder Default => new RectangleBorder();
        public void SetColor(Color color) => Color = color;
        public void SetWidth(int width) => Width = width;
        public void Draw(Graphics g, Rectangle r)
        {
            if (Width <= 0 || Color.A == 0) return;
            using (var pen = new Pen(Color, Width)) g.DrawRectangle(pen, r.X, r.Y, r.Width - 1, r.Height - 1);
        }
        public Rectangle RemoveBorder(Rectangle r) { r.Inflate(-Width, -Width); return r; }
    }

    public static class Align
    {
        public static Rectangle Place(Rectangle area, Size size, ContentAlignment a)
        {
            int col = (int)a % 3, row = (int)a / 3;
            int x = col == 0 ? area.X : col == 1 ? area.X + (area.Width - size.Width) / 2 : area.Right - size.Width;
            int y = row == 0 ? area.Y : row == 1 ? area.Y + (area.Height - size.Height) / 2 : area.Bottom - size.Height;
            return new Rectangle(x, y, size.Width, size.Height);
        }

        public static StringFormat Format(ContentAlignment a, StringFormat baseFormat, bool wordWrap)
        {
            var f = baseFormat != null ? (StringFormat)baseFormat.Clone() : new StringFormat();
            int col = (int)a % 3, row = (int)a / 3;
            f.Alignment = col == 0 ? StringAlignment.Near : col == 1 ? StringAlignment.Center : StringAlignment.Far;
            f.LineAlignment = row == 0 ? StringAlignment.Near : row == 1 ? StringAlignment.Center : StringAlignment.Far;
            if (!wordWrap) f.FormatFlags |= StringFormatFlags.NoWrap;
            f.Trimming = StringTrimming.EllipsisCharacter;
            return f;
        }
    }
}

namespace SourceLibrary.Drawing.Text { internal static class TextNamespace { } }
namespace SourceLibrary.VisualModels { internal static class VisualModelsNamespace { } }

namespace DevAge.Drawing
{
    public enum ContentAlignment { TopLeft, TopCenter, TopRight, MiddleLeft, MiddleCenter, MiddleRight, BottomLeft, BottomCenter, BottomRight }

    /// <summary>
    /// A class here, with one colour and one width for all four sides, so every reference to it
    /// shares its changes; DevAge.Drawing.RectangleBorder is a struct with a separate border line
    /// for each side.
    /// </summary>
    public class RectangleBorder : SourceLibrary.Drawing.RectangleBorder
    {
        public RectangleBorder() { }
        public RectangleBorder(Color color, int width = 1) : base(color, width) { }
    }
}
