/*
 * Provides two 16-entry colour lists, SoftwareColors and HardwareColors, filled once by the static
 * constructor in the same index order, so entry n of each belongs to the same colour index.
 * GetAlternateColor picks a neighbouring index for a primary colour, and its FrontPanelColors
 * overload forwards that value's Value.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace Vista.SystemManager.FrontPanel
{
    public static class CricketColorPalette
    {
        /// <summary>
        /// The private setter stops reassignment of the list, but callers holding it can still
        /// change its contents.
        /// </summary>
        public static List<Color> HardwareColors { get; private set; }

        public static List<Color> SoftwareColors { get; private set; }

        static CricketColorPalette()
        {
            // Entries are added in ColorIndex order, so a position in the list is the colour
            // index; the alpha of 255 makes each colour fully opaque.
            SoftwareColors = new List<Color>(16);
            SoftwareColors.Add(Color.FromArgb(255, 63, 52, 34));  //ColorIndex.Off
            SoftwareColors.Add(Color.FromArgb(255, 78, 112, 245));//ColorIndex.Blue
            SoftwareColors.Add(Color.FromArgb(255, 226, 45, 28)); //ColorIndex.Red
            SoftwareColors.Add(Color.FromArgb(255, 236, 138, 93));//ColorIndex.Orange
            SoftwareColors.Add(Color.FromArgb(255, 255, 196, 0)); //ColorIndex.Yellow
            SoftwareColors.Add(Color.FromArgb(255, 55, 170, 103)); //ColorIndex.Green
            SoftwareColors.Add(Color.FromArgb(255, 243, 94, 61)); //ColorIndex.ScarlettRed
            SoftwareColors.Add(Color.FromArgb(255, 47, 249, 191));//ColorIndex.Teal
            SoftwareColors.Add(Color.FromArgb(255, 226, 237, 220));//ColorIndex.Frost
            SoftwareColors.Add(Color.FromArgb(255, 255, 144, 184));//ColorIndex.Pink
            SoftwareColors.Add(Color.FromArgb(255, 160, 160, 241));//ColorIndex.BabyBlue
            SoftwareColors.Add(Color.FromArgb(255, 50, 135, 255));//ColorIndex.Azure
            SoftwareColors.Add(Color.FromArgb(255, 37, 226, 245));//ColorIndex.Cyan
            SoftwareColors.Add(Color.FromArgb(255, 61, 122, 255));//ColorIndex.BrightBlue
            SoftwareColors.Add(Color.FromArgb(255, 196, 172, 220));//ColorIndex.Lavender
            SoftwareColors.Add(Color.FromArgb(255, 22, 176, 103)); //ColorIndex.BrightGreen

            HardwareColors = new List<Color>(16);
            // The three-argument FromArgb also gives full opacity, matching the software list.
            HardwareColors.Add(Color.FromArgb(0, 0, 0));
            HardwareColors.Add(Color.FromArgb(0, 13, 115));
            HardwareColors.Add(Color.FromArgb(173, 10, 10));
            HardwareColors.Add(Color.FromArgb(233, 71, 0));
            HardwareColors.Add(Color.FromArgb(255, 196, 0));
            HardwareColors.Add(Color.FromArgb(0, 131, 006));
            HardwareColors.Add(Color.FromArgb(180, 30, 0));
            HardwareColors.Add(Color.FromArgb(023, 152, 006));
            HardwareColors.Add(Color.FromArgb(135, 180, 007));
            HardwareColors.Add(Color.FromArgb(175, 18, 021));
            HardwareColors.Add(Color.FromArgb(160, 160, 241));
            HardwareColors.Add(Color.FromArgb(000, 000, 134));
            HardwareColors.Add(Color.FromArgb(004, 192, 199));
            HardwareColors.Add(Color.FromArgb(001, 004, 113));
            HardwareColors.Add(Color.FromArgb(201, 201, 201));
            HardwareColors.Add(Color.FromArgb(027, 113, 000));
        }

        /// <summary>
        /// The result is an index, not a colour.
        /// </summary>
        public static int GetAlternateColor(int primaryColorIndex)
        {
            // The next index is used unless it would run past the list, in which case the previous
            // one is used; with 16 entries, index 3 gives 4 and index 15 gives 14.
            int altMapIndex = primaryColorIndex + 1;
            if (altMapIndex >= HardwareColors.Count)
                altMapIndex = primaryColorIndex - 1; //go backwards

            return altMapIndex;
        }

        public static int GetAlternateColor(FrontPanelColors primaryColor)
        {
            return GetAlternateColor(primaryColor.Value);
        }
    }
}
