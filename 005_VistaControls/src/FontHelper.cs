using System;
using System.Drawing;

namespace Vista.Controls
{
    /// <summary>
    /// Keeps the fonts that the designers set on the controls usable on machines that lack their
    /// family.
    /// </summary>
    public static class FontHelper
    {
        /// <summary>
        /// Returns the font as it is when its family is installed. When the system had to put
        /// another family in its place, returns the same size and style in the family of
        /// MainApplicationFont instead, so every control falls back to the same face.
        /// </summary>
        public static Font ValidateFont(Font font)
        {
            if (font == null)
                return null;
            string requested = font.OriginalFontName ?? font.Name;
            if (string.Equals(font.Name, requested, StringComparison.OrdinalIgnoreCase))
                return font;
            return new Font(MainApplicationFont.MainFont.FontFamily, font.Size, font.Style, font.Unit, font.GdiCharSet, font.GdiVerticalFont);
        }
    }
}
