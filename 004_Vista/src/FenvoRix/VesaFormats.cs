/*
 * Builds display timing descriptions from an active resolution, scan mode and rate, and then turns
 * them into input or output configurations. Each overload without a reduced-blanking flag passes
 * false to its five-argument counterpart. Every path ends in the same VesaFormat initializer, so
 * the final config comes from VesaFormat.ToInputConfig or ToOutputConfig. The VerticalRefreshRate
 * overload first converts the enum member's name into a float rate.
 */
using System;
using System.Globalization;

namespace FenvoRix
{
    public static class VesaFormats
    {
        public static VesaFormat GenerateVesaFormat(int hActive, int vActive, bool interlaced, float fieldRate)
        {
            return GenerateVesaFormat(hActive, vActive, interlaced, fieldRate, false);
        }

        public static VesaFormat GenerateVesaFormat(int hActive, int vActive, bool interlaced, float fieldRate, bool reducedBlanking)
        {
            // The fieldRate argument is stored in FrameRate as given, with no halving or doubling
            // for interlaced formats.
            return new VesaFormat()
            {
                HActive = hActive,
                VActive = vActive,
                Interlaced = interlaced,
                FrameRate = fieldRate,
                UseReducedBlanking = reducedBlanking
            };
        }

        public static InputConfig GenerateInputConfig(int hActive, int vActive, bool interlaced, float fieldRate)
        {
            return GenerateInputConfig(hActive, vActive, interlaced, fieldRate, false);
        }

        public static InputConfig GenerateInputConfig(int hActive, int vActive, bool interlaced, float fieldRate, bool reducedBlanking)
        {
            VesaFormat format = GenerateVesaFormat(hActive, vActive, interlaced, fieldRate, reducedBlanking);
            // The VesaFormat exists only for this conversion and is not kept or returned.
            return format.ToInputConfig();
        }

        public static OutputConfigBase GenerateOutputConfig(int hActive, int vActive, bool interlaced, float frameRate)
        {
            return GenerateOutputConfig(hActive, vActive, interlaced, frameRate, false);
        }

        public static OutputConfigBase GenerateOutputConfig(int hActive, int vActive, bool interlaced, float frameRate, bool reducedBlanking)
        {
            VesaFormat format = GenerateVesaFormat(hActive, vActive, interlaced, frameRate, reducedBlanking);            
            return format.ToOutputConfig();
        }

        public static OutputConfigBase GenerateOutputConfig(int hActive, int vActive, bool interlaced, VerticalRefreshRate frameRate)
        {
            return GenerateOutputConfig(hActive, vActive, interlaced, frameRate, false);
        }

        public static OutputConfigBase GenerateOutputConfig(int hActive, int vActive, bool interlaced, VerticalRefreshRate frameRate, bool reducedBlanking)
        {
            // A member named, for example, FR_59_94 loses its "FR_" prefix and has its underscores
            // turned into dots, giving "59.94".
            string rateString = frameRate.ToString().Replace("FR_", string.Empty).Replace('_', '.');
            float fltRate;
            // The invariant culture makes '.' the decimal separator on any system locale. Any
            // member name that does not reduce to a number makes this method return null instead
            // of a configuration.
            if (!float.TryParse(rateString, NumberStyles.Float, CultureInfo.InvariantCulture, out fltRate))
                return null;
            return GenerateOutputConfig(hActive, vActive, interlaced, fltRate, reducedBlanking);
        }
    }
}
