using System;
using System.Globalization;

namespace CDS.Drawing
{
    /// <summary>
    /// A colour kept in the data model (for example a command key's custom colour), as alpha,
    /// red, green and blue bytes. It is serializable and independent of the UI toolkits; the UI
    /// converts it with ToDrawingColor and ColorExtensions.ToCDSColor. It stands in namespace
    /// CDS.Drawing, beside the WPF drawing helpers that the display simulator names there: in
    /// Vista.Drawing it would clash with System.Drawing.Color in every file that imports both.
    /// </summary>
    [Serializable]
    public struct Color : IEquatable<Color>
    {
        public byte A;
        public byte R;
        public byte G;
        public byte B;

        public static readonly Color LightBlue = FromArgb(173, 216, 230);

        /// <summary>An opaque colour.</summary>
        public static Color FromArgb(int red, int green, int blue)
        {
            return FromArgb(255, red, green, blue);
        }

        public static Color FromArgb(int alpha, int red, int green, int blue)
        {
            return new Color { A = (byte)alpha, R = (byte)red, G = (byte)green, B = (byte)blue };
        }

        public System.Drawing.Color ToDrawingColor()
        {
            return System.Drawing.Color.FromArgb(A, R, G, B);
        }

        /// <summary>The colour as one 0xAARRGGBB value, as test pattern data carries it.</summary>
        public uint Value
        {
            get { return ((uint)A << 24) | ((uint)R << 16) | ((uint)G << 8) | B; }
        }

        /// <summary>
        /// Reads "#AARRGGBB" or "#RRGGBB" (the # may be left out, ToString writes the first),
        /// "R, G, B" or "A, R, G, B", or a known colour name such as "LightBlue".
        /// </summary>
        public static bool TryParse(string text, out Color color)
        {
            color = default(Color);
            if (string.IsNullOrWhiteSpace(text))
                return false;

            string s = text.Trim();
            if (s.Contains(","))
            {
                string[] parts = s.Split(',');
                if (parts.Length != 3 && parts.Length != 4)
                    return false;
                int[] values = new int[parts.Length];
                for (int i = 0; i < parts.Length; i++)
                {
                    if (!int.TryParse(parts[i].Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out values[i])
                        || values[i] < 0 || values[i] > 255)
                        return false;
                }
                color = parts.Length == 3
                    ? FromArgb(values[0], values[1], values[2])
                    : FromArgb(values[0], values[1], values[2], values[3]);
                return true;
            }

            string hex = s.StartsWith("#") ? s.Substring(1) : s;
            uint argb;
            if ((hex.Length == 6 || hex.Length == 8)
                && uint.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out argb))
            {
                if (hex.Length == 6)
                    argb |= 0xFF000000;
                color = FromArgb((int)(argb >> 24), (int)((argb >> 16) & 0xFF), (int)((argb >> 8) & 0xFF), (int)(argb & 0xFF));
                return true;
            }

            System.Drawing.Color named = System.Drawing.Color.FromName(s);
            if (named.IsKnownColor)
            {
                color = FromArgb(named.A, named.R, named.G, named.B);
                return true;
            }
            return false;
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "#{0:X2}{1:X2}{2:X2}{3:X2}", A, R, G, B);
        }

        public bool Equals(Color other)
        {
            return A == other.A && R == other.R && G == other.G && B == other.B;
        }

        public override bool Equals(object obj)
        {
            return obj is Color && Equals((Color)obj);
        }

        public override int GetHashCode()
        {
            return (A << 24) | (R << 16) | (G << 8) | B;
        }

        public static bool operator ==(Color x, Color y) { return x.Equals(y); }
        public static bool operator !=(Color x, Color y) { return !x.Equals(y); }
    }
}
