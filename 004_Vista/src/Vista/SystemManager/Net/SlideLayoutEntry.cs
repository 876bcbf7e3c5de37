using System;
using System.Drawing;
using System.Globalization;

namespace Vista.SystemManager.Net
{
    /// <summary>
    /// One window of a slide layout recall (string command SLR): what to show, where, with
    /// which border and shadow, and how it comes on. Entries sort by Order, so when the layers
    /// run out the entries first in order get one.
    /// </summary>
    [Serializable]
    public class SlideLayoutEntry : IComparable<SlideLayoutEntry>
    {
        /// <summary>The fields of the text form, separated by this character.</summary>
        public const char FieldSeparator = ',';

        public int Order;
        public SlideContentType ContentType = SlideContentType.Source;
        public string SourceName = string.Empty;
        /// <summary>The still to show when ContentType is Still.</summary>
        public string FullFilePath = string.Empty;
        /// <summary>The centre of the window, relative to the centre of the pixel space.</summary>
        public PointF Position;
        /// <summary>The size of the window in pixels, without the border.</summary>
        public Size Size;
        public SlideTransitionType TransitionType = SlideTransitionType.Cut;
        public int BorderThickness;
        public Color BorderColor = Color.Black;
        public Point ShadowOffset;
        public int ShadowTransparency;

        /// <summary>
        /// Reads the entry from its text form:
        /// order,content,name,hpos,vpos,width,height,transition[,border,RRGGBB[,shadowx,shadowy,shadowtransparency]]
        /// where content is S (source) or I (still image, name is the file) and transition is a
        /// SlideTransitionType name or number. Numbers use the invariant culture. Returns false,
        /// leaving the entry as it was, when the text does not fit this form.
        /// </summary>
        public bool FromString(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return false;
            }
            string[] fields = text.Split(FieldSeparator);
            if (fields.Length < 8)
            {
                return false;
            }
            CultureInfo inv = CultureInfo.InvariantCulture;
            int order, width, height;
            float hPos, vPos;
            SlideTransitionType transition;
            if (!int.TryParse(fields[0], NumberStyles.Integer, inv, out order) ||
                !float.TryParse(fields[3], NumberStyles.Float, inv, out hPos) ||
                !float.TryParse(fields[4], NumberStyles.Float, inv, out vPos) ||
                !int.TryParse(fields[5], NumberStyles.Integer, inv, out width) ||
                !int.TryParse(fields[6], NumberStyles.Integer, inv, out height) ||
                width <= 0 || height <= 0 ||
                !Enum.TryParse(fields[7], true, out transition) || !Enum.IsDefined(typeof(SlideTransitionType), transition))
            {
                return false;
            }
            string content = fields[1].Trim().ToUpperInvariant();
            if (content != "S" && content != "I")
            {
                return false;
            }

            int border = 0, shadowX = 0, shadowY = 0, shadowTransparency = 0;
            Color borderColor = Color.Black;
            if (fields.Length >= 10)
            {
                int rgb;
                if (!int.TryParse(fields[8], NumberStyles.Integer, inv, out border) ||
                    !int.TryParse(fields[9], NumberStyles.HexNumber, inv, out rgb))
                {
                    return false;
                }
                borderColor = Color.FromArgb((rgb >> 16) & 0xFF, (rgb >> 8) & 0xFF, rgb & 0xFF);
            }
            if (fields.Length >= 13)
            {
                if (!int.TryParse(fields[10], NumberStyles.Integer, inv, out shadowX) ||
                    !int.TryParse(fields[11], NumberStyles.Integer, inv, out shadowY) ||
                    !int.TryParse(fields[12], NumberStyles.Integer, inv, out shadowTransparency))
                {
                    return false;
                }
            }

            Order = order;
            if (content == "I")
            {
                ContentType = SlideContentType.Still;
                FullFilePath = fields[2];
                SourceName = string.Empty;
            }
            else
            {
                ContentType = SlideContentType.Source;
                SourceName = fields[2];
                FullFilePath = string.Empty;
            }
            Position = new PointF(hPos, vPos);
            Size = new Size(width, height);
            TransitionType = transition;
            BorderThickness = border;
            BorderColor = borderColor;
            ShadowOffset = new Point(shadowX, shadowY);
            ShadowTransparency = shadowTransparency;
            return true;
        }

        /// <summary>The text form that FromString reads.</summary>
        public override string ToString()
        {
            CultureInfo inv = CultureInfo.InvariantCulture;
            return string.Join(FieldSeparator.ToString(), new string[]
            {
                Order.ToString(inv),
                ContentType == SlideContentType.Still ? "I" : "S",
                ContentType == SlideContentType.Still ? FullFilePath : SourceName,
                Position.X.ToString(inv),
                Position.Y.ToString(inv),
                Size.Width.ToString(inv),
                Size.Height.ToString(inv),
                TransitionType.ToString(),
                BorderThickness.ToString(inv),
                (BorderColor.ToArgb() & 0xFFFFFF).ToString("X6", inv),
                ShadowOffset.X.ToString(inv),
                ShadowOffset.Y.ToString(inv),
                ShadowTransparency.ToString(inv)
            });
        }

        public int CompareTo(SlideLayoutEntry other)
        {
            if (other == null)
            {
                return 1;
            }
            return Order.CompareTo(other.Order);
        }
    }
}
