/*
 * Computes VI heights, widths, input and background width limits, and field rates, with separate
 * arithmetic for Cricket, Spider0806 and any other hardware type. The Spider0806 width methods all
 * start from getSpyderVIHorizontalPixelPairs, which turns a field rate into a clock constant and
 * divides it by the VI height. Heights for non-Cricket hardware come from the step list that
 * HALSpider supplies. Every method is static and keeps no state between calls.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using Vista.Diagnostics;
using Vista.HAL.Spider;
using Vista.SystemManager.Cricket.LE.Packets;

namespace FenvoRix
{
    /// <summary>
    /// Helper calculations for VI dimensions and field rates per hardware type.
    /// </summary>
    public class VICalculations
    {
        public VICalculations()
        {
        }

        /// <summary>
        /// Returns the VI height the hardware will actually use for the requested target size.
        /// </summary>
        public static int GetActualVIHeight(HardwareType halType, FieldRate rate, Size targetSize)
        {
            // Cricket hardware takes its height from CricketVIDimensions for this rate and target
            // size; no other path uses the rate.
            if (halType == HardwareType.Cricket)
            {
                CricketVIDimensions dimensions = CricketVIDimensions.FromTargetSize(rate, targetSize);
                return dimensions.VActive;
            }

            // Other hardware returns the first entry, in array order, that is at least the target
            // height, or the last entry when none is. With steps {480, 600, 768}, a target of 700
            // gives 768, and so does a target of 900. A null or empty list returns the target
            // height unchanged.
            int[] steps = HALSpider.GetValidVISteps();
            if (steps == null || steps.Length == 0)
                return targetSize.Height;

            foreach (int step in steps)
            {
                if (step >= targetSize.Height)
                    return step;
            }
            return steps[steps.Length - 1];
        }

        /// <summary>
        /// Returns the field rates the given hardware type supports.
        /// </summary>
        public static FieldRate[] GetSupportedFieldRates(HardwareType halType)
        {
            // Starts from every FieldRate value and removes three of them for Spider0806.
            // List.Remove does nothing when the value is not in the list.
            List<FieldRate> rates = new List<FieldRate>();
            foreach (FieldRate rate in Enum.GetValues(typeof(FieldRate)))
                rates.Add(rate);

            if (halType == HardwareType.Spider0806)
            {
                rates.Remove(FieldRate.FR_24);
                rates.Remove(FieldRate.FR_30);
                rates.Remove(FieldRate.FR_60);
            }
            return rates.ToArray();
        }

        public static int GetVIWidth(HardwareType halType, int viHeight, FieldRate viFieldRate)
        {
            // Cricket and the fallback hardware divide a constant by the height with integer
            // division: 19900000 / 1080 = 18425. Spider0806 subtracts 12 from the pixel-pair count
            // and doubles it, so PAL at 1080 gives (3686 - 12) * 2 = 7348.
            if (halType == HardwareType.Cricket)
                return 19900000 / viHeight;
            if (halType == HardwareType.Spider0806)
                return (getSpyderVIHorizontalPixelPairs(viHeight, viFieldRate) - 12) * 2;
            return 6600000 / viHeight;
        }

        private static int getSpyderVIHorizontalPixelPairs(int viHeight, FieldRate viFieldRate)
        {
            // Each listed rate maps to a clock constant. Any other rate is traced as a warning and
            // gives -1.
            int clock;
            if (viFieldRate == FieldRate.NTSC)
                clock = 3336666;
            else if (viFieldRate == FieldRate.PAL)
                clock = 4000000;
            else if (viFieldRate == FieldRate.FR_48)
                clock = 4166666;
            else if (viFieldRate == FieldRate.FR_29_97)
                clock = 6673332;
            else if (viFieldRate == FieldRate.FR_25)
                clock = 8000000;
            else if (viFieldRate == FieldRate.FR_23_98)
                clock = 8341665;
            else
            {
                TraceQueue.Trace("Unsupported field rate specified: " + viFieldRate.ToString(), TracingLevel.Warning);
                return -1;
            }

            int pixelPairs = 0;
            bool done = false;
            while (!done)
            {
                // Divides the clock by height plus 5, then clears the low bit so the count is
                // even. A result above 8191 sets the height to clock / 8191 - 4 and runs the loop
                // again. PAL at height 200 gives 19512, so the height becomes 484, and the second
                // pass gives 8179, rounded down to 8178. PAL at 1080 gives 3686 in one pass.
                pixelPairs = (clock / (viHeight + 5)) & ~1;
                if (pixelPairs > 8191)
                    viHeight = clock / 8191 - 5 + 1;
                else
                    done = true;
            }
            return pixelPairs;
        }

        public static int GetMaxInputWidth(HardwareType halType, int viHeight, FieldRate viFieldRate)
        {
            if (halType == HardwareType.Cricket)
                return 2048;
            if (halType == HardwareType.Spider0806)
            {
                int pixelPairs = getSpyderVIHorizontalPixelPairs(viHeight, viFieldRate);
                // Divides the pixel pairs by 72, subtracts 1, multiplies by 64 and caps the result
                // at 2048. PAL at 1080 gives (51.19 - 1) * 64 = 3212, so the cap of 2048 applies.
                int width = (int)((pixelPairs / 72f - 1f) * 64f);
                return Math.Min(width, 2048);
            }
            return 2048;
        }

        public static int GetMaxUnscaledBackgroundWidth(HardwareType halType, int viHeight, FieldRate viFieldRate)
        {
            if (halType == HardwareType.Cricket)
                return GetVIWidth(halType, viHeight, viFieldRate);
            if (halType == HardwareType.Spider0806)
            {
                int pixelPairs = getSpyderVIHorizontalPixelPairs(viHeight, viFieldRate);
                // Uses the same formula as GetMaxInputWidth but multiplies by 128 and caps at
                // 4096. PAL at 1080 gives 6424, so the result is 4096.
                int width = (int)((pixelPairs / 72f - 1f) * 128f);
                return Math.Min(width, 4096);
            }
            return GetVIWidth(halType, viHeight, viFieldRate);
        }

        /// <summary>
        /// Returns the numeric field rate in Hz.
        /// </summary>
        public static float GetFieldRate(FieldRate rate)
        {
            if (rate == FieldRate.NTSC)
                return 59.94f;
            if (rate == FieldRate.PAL)
                return 50f;
            // Other rates are parsed from the enum name, so FR_29_97 becomes "29.97". Invariant
            // culture keeps '.' as the decimal separator whatever the current locale is. A name
            // not in this form makes float.Parse throw FormatException.
            string value = rate.ToString().Replace("FR_", string.Empty).Replace("_", ".");
            return float.Parse(value, CultureInfo.InvariantCulture);
        }
    }
}
