/*
 * Converts a refresh-rate enum value, or the one held by an output config, into a float by parsing
 * the enum member's name.
 */
using System.Globalization;
using FenvoRix;

namespace Vista.Extensions
{
    public static class RefreshRateExtensions
    {
        public static float GetRefreshRate(this OutputConfigBase config)
        {
            if (config == null)
            {
                // A missing config yields 0 instead of throwing.
                return 0.0f;
            }

            return config.RefreshRate.GetRefreshRate();
        }

        public static float GetRefreshRate(this VerticalRefreshRate rate)
        {
            string strRate = rate.ToString();

            // Remove the prefix.
            strRate = strRate.Replace("FR_", string.Empty);

            // Underscores stand for the decimal point, and invariant culture keeps '.' as the
            // separator whatever the machine locale.
            strRate = strRate.Replace('_', '.');

            return float.Parse(strRate, CultureInfo.InvariantCulture);

        }

    }
}
