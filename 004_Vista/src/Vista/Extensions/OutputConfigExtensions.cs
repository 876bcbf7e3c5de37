/*
 * Extension helpers that classify an output's timing and map frame rates, with one overload each
 * for OutputConfigBase and DrawingOutput. The pixel clock is the refresh rate times HTotal times
 * VTotal, halved when interlaced, giving a figure in hertz. The bandwidth checks compare that
 * figure with 165.0e6, and each dual-link check is the negation of its single-link check. The
 * resolution checks look only at the active size, and the rate helpers turn a FieldRate into a
 * VerticalRefreshRate and raise it for active stereo.
 */
using System;
using FenvoRix;
using Vista.SystemManager;

namespace Vista.Extensions
{
    public static class OutputConfigExtensions
    {
        /// <summary>True for the three stereo modes, as OutputConfig.Stereoscopic.</summary>
        public static bool IsStereoscopic(this OutputMode mode)
        {
            // Every other OutputMode value returns false.
            return mode == OutputMode.ActiveStereo || mode == OutputMode.PassiveLeft || mode == OutputMode.PassiveRight;
        }

        public static bool IsDualLinkBandwidth(this OutputConfigBase config)
        {
            return !IsSingleLinkBandwidth(config);
        }

        public static bool IsSingleLinkBandwidth(this OutputConfigBase config)
        {
            float pixelClock = GetPixelClockInMhz(config);
            // The clock is in hertz, so the limit is written as 165.0e6. Example: 2200 x 1125 at
            // 60 gives 148.5e6, which is single link; a value exactly at the limit still counts as
            // single. A null config yields 0 and so also counts as single link.
            bool isSingleLink = pixelClock <= 165.0e6f;
            return isSingleLink;
        }

        public static bool IsDualLinkBandwidth(this DrawingOutput config)
        {
            return !IsSingleLinkBandwidth(config);
        }

        public static bool IsSingleLinkBandwidth(this DrawingOutput config)
        {
            float pixelClock = GetPixelClockInMhz(config);
            bool isSingleLink = pixelClock <= 165.0e6f;
            return isSingleLink;
        }

        public static bool IsDualLinkResolution(this OutputConfigBase config)
        {
            return !IsSingleLinkResolution(config);
        }

        public static bool IsSingleLinkResolution(this OutputConfigBase config)
        {
            // Both limits are inclusive and both must hold: 2048 x 1200 is single link, while 2560
            // x 1080 is not because its width exceeds 2048. Unlike the bandwidth checks, a null
            // config throws here.
            if (config.HActive <= 2048 && config.VActive <= 1200)
            {
                return true;
            }

            return false;
        }

        public static bool IsDualLinkResolution(this DrawingOutput config)
        {
            return !IsSingleLinkResolution(config);
        }

        public static bool IsSingleLinkResolution(this DrawingOutput config)
        {
            if (config.HActive <= 2048 && config.VActive <= 1200)
            {
                return true;
            }

            return false;
        }

        public static float GetPixelClockInMhz(this OutputConfigBase config)
        {
            if (config == null)
            {
                return 0.0f;
            }


            // The refresh rate comes from RefreshRateExtensions and not from a field on the
            // config; this is the only difference from the DrawingOutput overload.
            float pixelClockHz = RefreshRateExtensions.GetRefreshRate(config) * config.HTotal * config.VTotal;
            if (config.IsInterlaced)
            {
                // Example: 148.5e6 for an interlaced frame becomes 74.25e6.
                pixelClockHz /= 2.0f;
            }

            return pixelClockHz;
        }

        public static float GetPixelClockInMhz(this DrawingOutput config)
        {
            if (config == null)
            {
                return 0.0f;
            }

            // Same formula, but it uses the DrawingOutput's own VerticalRefresh and Interlaced
            // members.
            float pixelClockHz = config.VerticalRefresh * config.HTotal * config.VTotal;
            if (config.Interlaced)
            {
                pixelClockHz /= 2.0f;
            }

            return pixelClockHz;
        }

        public static VerticalRefreshRate GetActiveStereoRate(this VerticalRefreshRate rate)
        {
            switch (rate)
            {
                // Most listed rates map to double: 25 becomes 50 and 60 becomes 120, but 23.98 and
                // 29.97 both map to 59.94. Any rate not listed, such as FR_24 or FR_30, is
                // returned unchanged.
                case VerticalRefreshRate.FR_23_98: return VerticalRefreshRate.FR_59_94;
                case VerticalRefreshRate.FR_25: return VerticalRefreshRate.FR_50;
                case VerticalRefreshRate.FR_29_97: return VerticalRefreshRate.FR_59_94;
                case VerticalRefreshRate.FR_48: return VerticalRefreshRate.FR_96;
                case VerticalRefreshRate.FR_50: return VerticalRefreshRate.FR_100;
                case VerticalRefreshRate.FR_59_94: return VerticalRefreshRate.FR_119;
                case VerticalRefreshRate.FR_60: return VerticalRefreshRate.FR_120;
            }

            return rate;
        }

        public static VerticalRefreshRate GetActiveStereoRate(this FieldRate rate)
        {
            // Throws through GetOutputRate for any FieldRate it does not list, before any stereo
            // mapping happens; NTSC, for example, becomes FR_59_94 and then FR_119.
            VerticalRefreshRate fRate = GetOutputRate(rate);
            return GetActiveStereoRate(fRate);
        }

        public static VerticalRefreshRate GetOutputRate(this FieldRate rate)
        {
            switch (rate)
            {
                case FieldRate.FR_23_98: return VerticalRefreshRate.FR_23_98;
                case FieldRate.FR_24: return VerticalRefreshRate.FR_24;
                case FieldRate.FR_25: return VerticalRefreshRate.FR_25;
                case FieldRate.FR_29_97: return VerticalRefreshRate.FR_29_97;
                case FieldRate.FR_30: return VerticalRefreshRate.FR_30;
                case FieldRate.FR_48: return VerticalRefreshRate.FR_48;
                // PAL and NTSC map to FR_50 and FR_59_94; any value not listed falls through to
                // the exception below.
                case FieldRate.PAL: return VerticalRefreshRate.FR_50;
                case FieldRate.NTSC: return VerticalRefreshRate.FR_59_94;
                case FieldRate.FR_60: return VerticalRefreshRate.FR_60;
            }

            throw new ArgumentException("VI rate supplied is not supported", "rate");
        }
    }
}
