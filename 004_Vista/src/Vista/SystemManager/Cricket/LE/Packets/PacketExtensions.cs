using System;
using FenvoRix;
using Vista.Extensions;

namespace Vista.SystemManager.Cricket.LE.Packets
{
    /// <summary>
    /// The rate codes of the X20 packets: 0 is 23.98, 1 is 24, 2 is 25, 3 is 29.97, 4 is 30,
    /// 5 is 50, 6 is 59.94 and 7 is 60 Hz. A rate without a code of its own is sent as the code
    /// of the closest rate.
    /// </summary>
    public static class PacketExtensions
    {
        private static readonly float[] codeRates = { 23.976f, 24f, 25f, 29.97f, 30f, 50f, 59.94f, 60f };
        private static readonly FieldRate[] codeFieldRates =
        {
            FieldRate.FR_23_98, FieldRate.FR_24, FieldRate.FR_25, FieldRate.FR_29_97,
            FieldRate.FR_30, FieldRate.PAL, FieldRate.NTSC, FieldRate.FR_60
        };

        public static ushort GetCricketValue(VerticalRefreshRate rate)
        {
            return closestCode(rate.GetRefreshRate());
        }

        public static ushort GetCricketValue(FieldRate rate)
        {
            int index = Array.IndexOf(codeFieldRates, rate);
            if (index >= 0)
            {
                return (ushort)index;
            }
            // The only field rate without a code is 48, which is sent as 24.
            return 1;
        }

        /// <summary>The field rate of a code; an unknown code reads as NTSC.</summary>
        public static FieldRate GetCricketFieldRate(ushort code)
        {
            return code < codeFieldRates.Length ? codeFieldRates[code] : FieldRate.NTSC;
        }

        private static ushort closestCode(float hz)
        {
            int best = 0;
            for (int i = 1; i < codeRates.Length; i++)
            {
                if (Math.Abs(codeRates[i] - hz) < Math.Abs(codeRates[best] - hz))
                {
                    best = i;
                }
            }
            return (ushort)best;
        }
    }
}
