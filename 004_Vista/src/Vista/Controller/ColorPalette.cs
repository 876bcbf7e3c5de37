/*
 * Holds a serializable table of display colors that can be read and written by position, by
 * PaletteColors value or by RegTypes value, plus a dim factor that scales colors down. Both
 * constructor branches fill the same seventeen entries at positions 0 to 16 and differ only in the
 * dim factor. The RegTypes indexer routes each known type through the PaletteColors indexer, which
 * applies the same end-of-list check as the integer indexer. Any lookup past the end of the list
 * therefore reads as Black, and any such write is ignored.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using Vista.Runtime.Serialization;
using FenvoRix;


namespace Vista.Controller
{
    /// <summary>
    /// Serializable object that defines the color table.
    /// </summary>
    [Serializable]
    public class ColorPalette
    {
        /// <summary>
        /// Gets or sets the dim factor.
        /// </summary>
        /// <value>Dim Factor.</value>
        public int DimFactor
        {
            get { return dimFactor; }
            set { dimFactor = value; }
        }

        /// <summary>
        /// The list starts with 17 entries. Colors hands out this same list, so edits through it,
        /// or a replacement list, change what every indexer sees.
        /// </summary>
        [RegularXmlArray(true)]
        private List<Color> colors = new List<Color>();

        /// <summary>
        /// Brightness scale out of 255 used by DimColor; each constructor branch overwrites this
        /// initializer with 60 or 200.
        /// </summary>
        private int dimFactor = 60;

        public ColorPalette(bool console)
        {
            if (console)
            {
                // The console palette dims much harder: 60/255 keeps about a quarter of each
                // channel.
                dimFactor = 60;
                colors.Insert(0, Color.Black); //None
                colors.Insert(1, Color.FromArgb(0, 0, 73)); // Source           // 1
                colors.Insert(2, Color.FromArgb(91, 0, 0)); // Still			// 2
                colors.Insert(3, Color.FromArgb(120, 42, 0)); // FuncKeys		// 3
                colors.Insert(4, Color.FromArgb(97, 0, 97)); // Treat			// 4
                colors.Insert(5, Color.FromArgb(0, 54, 0)); // FX				// 5

                colors.Insert(6, Color.FromArgb(119, 16, 0)); // FX_10			// 6
                colors.Insert(7, Color.FromArgb(0, 128, 0)); // FX_11			// 7
                colors.Insert(8, Color.FromArgb(154, 205, 50)); // FX_12		// 8
                colors.Insert(9, Color.FromArgb(178, 34, 34)); // FX_13			// 9
                colors.Insert(10, Color.FromArgb(93, 59, 0)); // FX_14			// 10

                colors.Insert(11, Color.FromArgb(0, 0, 92)); // FX_15				// 11
                colors.Insert(12, Color.FromArgb(0, 90, 90)); // FX_16			// 12
                colors.Insert(13, Color.FromArgb(0, 0, 92)); // FX_17			// 13
                colors.Insert(14, Color.FromArgb(50, 50, 50)); // FX_18			// 14
                colors.Insert(15, Color.FromArgb(0, 55, 0)); // FX_19			// 15
                colors.Insert(16, Color.Gray); // CMD_KEYS						// 16
            }
            else
            {
                // 200/255 keeps about 78 percent of each channel.
                dimFactor = 200;
                colors.Insert(0, Color.Black); //None															// 0
                colors.Insert(1, Color.FromArgb(0, 0, 73)); // Source			// 1
                colors.Insert(2, Color.FromArgb(91, 0, 0)); // Still			// 2
                colors.Insert(3, Color.FromArgb(120, 42, 0)); // FuncKeys		// 3
                colors.Insert(4, Color.FromArgb(97, 0, 97)); // Treat			// 4
                colors.Insert(5, Color.FromArgb(0, 54, 0)); // FX				// 5
                colors.Insert(6, Color.FromArgb(119, 16, 0)); // FX_10			// 6
                colors.Insert(7, Color.FromArgb(0, 128, 0)); // FX_11			// 7
                colors.Insert(8, Color.FromArgb(154, 205, 50)); // FX_12		// 8
                colors.Insert(9, Color.FromArgb(178, 34, 34)); // FX_13			// 9
                colors.Insert(10, Color.FromArgb(93, 59, 0)); // FX_14			// 10
                colors.Insert(11, Color.FromArgb(0, 0, 92)); // FX_15				// 11
                colors.Insert(12, Color.FromArgb(0, 90, 90)); // FX_16			// 12
                colors.Insert(13, Color.FromArgb(0, 0, 92)); // FX_17			// 13
                colors.Insert(14, Color.FromArgb(50, 50, 50)); // FX_18			// 14
                colors.Insert(15, Color.FromArgb(0, 55, 0)); // FX_19			// 15
                colors.Insert(16, Color.Gray); // CMD_KEYS						// 16
            }
        }

        public List<Color> Colors
        {
            get { return colors; }
            set { colors = value; }
        }

        public Color this[int index]
        {
            get
            {
                // Only the upper end is checked: with 17 entries, this[16] is Gray, and this[17]
                // and above read as Black.
                if (index >= colors.Count)
                    return Color.Black;

                return colors[index];
            }
            set
            {
                // Writes past the end are dropped rather than growing the list.
                if (index >= colors.Count)
                    return;

                colors[index] = value;
            }
        }

        public Color this[PaletteColors color]
        {
            get
            {
                // The enum value is used directly as the position, so a PaletteColors value at or
                // past Count reads as Black.
                if ((int)color >= colors.Count)
                    return Color.Black;

                return colors[(int)color];
            }
            set
            {
                if ((int)color >= colors.Count)
                    return;

                colors[(int)color] = value;
            }
        }

        public Color this[RegTypes regType]
        {
            get
            {
                // Each listed RegTypes value maps to one PaletteColors slot; any other type reads
                // as Black.
                switch (regType)
                {
                    case RegTypes.CmdKey:
                        return this[PaletteColors.CmdKeys];
                    case RegTypes.DDR:
                        return this[PaletteColors.DDR];
                    case RegTypes.Effect:
                        return this[PaletteColors.Effect];
                    case RegTypes.FuncKey:
                        return this[PaletteColors.FuncKey];
                    case RegTypes.Source:
                        return this[PaletteColors.Source];
                    case RegTypes.Still:
                        return this[PaletteColors.Still];
                    case RegTypes.Treat:
                        return this[PaletteColors.Treat];
                    default:
                        return Color.Black;
                }
            }
            set
            {
                // An unlisted type falls through the switch, so the write is silently ignored.
                switch (regType)
                {
                    case RegTypes.CmdKey:
                        this[PaletteColors.CmdKeys] = value;
                        break;
                    case RegTypes.DDR:
                        this[PaletteColors.DDR] = value;
                        break;
                    case RegTypes.Effect:
                        this[PaletteColors.Effect] = value;
                        break;
                    case RegTypes.FuncKey:
                        this[PaletteColors.FuncKey] = value;
                        break;
                    case RegTypes.Source:
                        this[PaletteColors.Source] = value;
                        break;
                    case RegTypes.Still:
                        this[PaletteColors.Still] = value;
                        break;
                    case RegTypes.Treat:
                        this[PaletteColors.Treat] = value;
                        break;

                }
            }
        }

        public Color DimColor(Color color)
        {
            // Each channel is scaled by dimFactor/255 and truncated: with 60, (120, 42, 0) becomes
            // (28, 9, 0); with 200, it becomes (94, 32, 0). The three-argument FromArgb makes the
            // result opaque, so the input's alpha is not kept.
            float factor = dimFactor / 255f;
            byte r = (byte)(color.R * factor);
            byte g = (byte)(color.G * factor);
            byte b = (byte)(color.B * factor);
            return Color.FromArgb(r, g, b);
        }
    }
}
