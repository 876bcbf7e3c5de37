using System;

namespace FenvoRix.TestPatterns
{
    /// <summary>
    /// A colour as one 32-bit ARGB value, so it serializes and crosses the remoting boundary as a
    /// plain number.
    /// </summary>
    [Serializable]
    public struct Color : IEquatable<Color>
    {
        public Color(uint value)
        {
            Value = value;
        }

        /// <summary>The colour as 0xAARRGGBB.</summary>
        public uint Value { get; }

        public byte A => (byte)(Value >> 24);
        public byte R => (byte)(Value >> 16);
        public byte G => (byte)(Value >> 8);
        public byte B => (byte)Value;

        public static Color FromArgb(byte a, byte r, byte g, byte b)
        {
            return new Color(((uint)a << 24) | ((uint)r << 16) | ((uint)g << 8) | b);
        }

        public static Color Black => new Color(0xFF000000);
        public static Color White => new Color(0xFFFFFFFF);
        public static Color LightBlue => new Color(0xFFADD8E6);

        public bool Equals(Color other) => Value == other.Value;
        public override bool Equals(object obj) => obj is Color other && Equals(other);
        public override int GetHashCode() => (int)Value;
        public static bool operator ==(Color a, Color b) => a.Value == b.Value;
        public static bool operator !=(Color a, Color b) => a.Value != b.Value;

        /// <summary>"#AARRGGBB".</summary>
        public override string ToString() => "#" + Value.ToString("X8");
    }
}
