using System.Drawing;

namespace Vista.Controls
{
    /// <summary>
    /// The font the screens of this library are drawn with; callers take its family and set their
    /// own size and style.
    /// </summary>
    public static class MainApplicationFont
    {
        public static readonly Font MainFont = new Font("Segoe UI", 9f, FontStyle.Regular, GraphicsUnit.Point);
    }
}
