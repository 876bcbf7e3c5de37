/*
 * Turns a configuration's colorspace, hue, saturation and contrast into nine signed fixed-point
 * coefficients for a hardware 3x3 color matrix. Calc picks a set of luma and chroma weights and a
 * set of per-row U, V and Y gains from the colorspace. It then builds each matrix entry, with hue
 * rotating the chroma terms. Finally it scales each entry by 1024 and packs it into a ushort
 * through unSign. The public HardwareCF fields hold results only after Calc has run.
 */
using System;

namespace FenvoRix
{
    /// <summary>
    /// Calculates the Channel Mixer values to be used by the hardware colorspace converter
    /// </summary>
    public class OutputConfigColorMatrix
    {
        // Hardware color format parameters - these are the actual outputted values
        public ushort HardwareCFxr;
        public ushort HardwareCFxg;
        public ushort HardwareCFxb;
        public ushort HardwareCFyr;
        public ushort HardwareCFyg;
        public ushort HardwareCFyb;
        public ushort HardwareCFzr;
        public ushort HardwareCFzg;
        public ushort HardwareCFzb;

        /// <summary>
        /// 1X
        /// </summary>
        private int XDACUnityGain = 1024;

        /// <summary>
        /// 1X
        /// </summary>
        private int YDACUnityGain = 1024;

        /// <summary>
        /// 1X
        /// </summary>
        private int ZDACUnityGain = 1024;

        /// <summary>
        /// Initializes a new instance of the <see cref="OutputConfigColorMatrix"/> class.
        /// </summary>
        public OutputConfigColorMatrix()
        {
        }

        /// <summary>
        /// Calc an output configuration from a standard config object
        /// </summary>
        /// <param name="config">config</param>
        public void Calc(OutputConfigBase config)
        {
            // Per-row contrast multipliers stay at 1.0 here, so config.Contrast is the only
            // contrast scaling applied to the rows.
            float contrastR = 1.0f;
            float contrastG = 1.0f;
            float contrastB = 1.0f;
            float uvcoef1 = 0;
            float ycoef1 = 0;
            float yuvcoef1 = 0;
            float yuvcoef2 = 0;
            float yuvcoef4 = 0;
            float yuvcoef6 = 0;
            float rgbCorrect1 = 0;
            float rgbCorrect3 = 0;
            float rgbCorrect5 = 0;

            // This chunk of code is based on this white paper:
            // http://www.intersil.com/data/fn/fn6059.pdf
            // Note that the system must be taken into account when deciding if a matrix
            // for 601 or 709 must be used, so be careful...

            // Typical luma coefficients
            if (config.Colorspace == ColorSpace.S_470M || config.Colorspace == ColorSpace.S_272)
            {
                // S_470M and S_272 both use the BT.709 luma weights (0.213, 0.715, 0.072) together
                // with the matching U and V row weights.
                uvcoef1 = -0.115f;
                ycoef1 = -0.385f;
                yuvcoef1 = 0.5f;
                yuvcoef2 = 0.213f;
                yuvcoef4 = 0.715f;
                yuvcoef6 = 0.072f;
                rgbCorrect1 = 0.5f;
                rgbCorrect3 = -0.454f;
                rgbCorrect5 = -0.046f;
            }
            else
            {
                // Every other colorspace gets the BT.601 set (0.299, 0.587, 0.114). In both sets
                // the three U weights sum to zero, and so do the three V weights, so a neutral
                // gray produces no chroma.
                uvcoef1 = -0.169f;
                ycoef1 = -0.331f;
                yuvcoef1 = 0.5f;
                yuvcoef2 = 0.299f;
                yuvcoef4 = 0.587f;
                yuvcoef6 = 0.114f;
                rgbCorrect1 = 0.5f;
                rgbCorrect3 = -0.419f;
                rgbCorrect5 = -0.081f;
            }

            // Per-channel weights applied to the U, V and Y components
            float xUGain;
            float xVGain;
            float xYGain;
            float yUGain;
            float yVGain;
            float yYGain;
            float zUGain;
            float zVGain;
            float zYGain;
            if (config.Colorspace == ColorSpace.S_470M)
            {
                // Only S_470M mixes luma into every row: X is Y + 1.856·U, the Y row is Y −
                // 0.187·U − 0.469·V, and Z is Y + 1.574·V.
                xUGain = 1.856f;
                xVGain = 0f;
                xYGain = 1f;
                yUGain = -0.187f;
                yVGain = -0.469f;
                yYGain = 1f;
                zUGain = 0f;
                zVGain = 1.574f;
                zYGain = 1f;
            }
            else
            {
                // For all other colorspaces each row takes exactly one component (X gets U, Y gets
                // Y, Z gets V), so the output stays in luma/chroma form.
                xUGain = 1f;
                xVGain = 0f;
                xYGain = 0f;
                yUGain = 0f;
                yVGain = 0f;
                yYGain = 1f;
                zUGain = 0f;
                zVGain = 1f;
                zYGain = 0f;
            }

            // Acquire our local RGB coefficients for the paramterized matrix based on
            // hue and saturation and contrast.
            float hue = (float)(config.Hue * (Math.PI / 180.0));

            // X channel
            float xr = (float)(config.Contrast * contrastR *
                       ((uvcoef1 * xUGain + rgbCorrect1 * xVGain) * Math.Cos(hue) * config.Sat + yuvcoef2 * xYGain + (rgbCorrect1 * xUGain - uvcoef1 * xVGain) * Math.Sin(hue) * config.Sat));
            // Each entry, like xr above, is Contrast × (luma weight × row Y gain + Sat × (cos(hue)
            // × A + sin(hue) × B)), where A and B combine the row's U and V gains with the chroma
            // weights. This rotates the U/V pair by the hue angle and scales it by Sat, while luma
            // is unaffected by hue and Sat. With Sat 0 only the luma term remains, so outside
            // S_470M the X and Z rows become all zero.
            float xg = (float)(config.Contrast * contrastR *
                       ((ycoef1 * xUGain + rgbCorrect3 * xVGain) * Math.Cos(hue) * config.Sat + yuvcoef4 * xYGain + (rgbCorrect3 * xUGain - ycoef1 * xVGain) * Math.Sin(hue) * config.Sat));
            float xb = (float)(config.Contrast * contrastR *
                       ((yuvcoef1 * xUGain + rgbCorrect5 * xVGain) * Math.Cos(hue) * config.Sat + yuvcoef6 * xYGain + (rgbCorrect5 * xUGain - yuvcoef1 * xVGain) * Math.Sin(hue) * config.Sat));

            // Y channel
            float yr = (float)(config.Contrast * contrastG *
                       ((uvcoef1 * yUGain + rgbCorrect1 * yVGain) * Math.Cos(hue) * config.Sat + yuvcoef2 * yYGain + (rgbCorrect1 * yUGain - uvcoef1 * yVGain) * Math.Sin(hue) * config.Sat));
            float yg = (float)(config.Contrast * contrastG *
                       ((ycoef1 * yUGain + rgbCorrect3 * yVGain) * Math.Cos(hue) * config.Sat + yuvcoef4 * yYGain + (rgbCorrect3 * yUGain - ycoef1 * yVGain) * Math.Sin(hue) * config.Sat));
            float yb = (float)(config.Contrast * contrastG *
                       ((yuvcoef1 * yUGain + rgbCorrect5 * yVGain) * Math.Cos(hue) * config.Sat + yuvcoef6 * yYGain + (rgbCorrect5 * yUGain - yuvcoef1 * yVGain) * Math.Sin(hue) * config.Sat));

            // Z channel
            float zr = (float)(config.Contrast * contrastB *
                       ((uvcoef1 * zUGain + rgbCorrect1 * zVGain) * Math.Cos(hue) * config.Sat + yuvcoef2 * zYGain + (rgbCorrect1 * zUGain - uvcoef1 * zVGain) * Math.Sin(hue) * config.Sat));
            float zg = (float)(config.Contrast * contrastB *
                       ((ycoef1 * zUGain + rgbCorrect3 * zVGain) * Math.Cos(hue) * config.Sat + yuvcoef4 * zYGain + (rgbCorrect3 * zUGain - ycoef1 * zVGain) * Math.Sin(hue) * config.Sat));
            float zb = (float)(config.Contrast * contrastB *
                       ((yuvcoef1 * zUGain + rgbCorrect5 * zVGain) * Math.Cos(hue) * config.Sat + yuvcoef6 * zYGain + (rgbCorrect5 * zUGain - yuvcoef1 * zVGain) * Math.Sin(hue) * config.Sat));

            // Entries become fixed point, with 1024 standing for 1.0, and are rounded. For
            // example, with BT.601, hue 0, Sat 1 and Contrast 1: xr = -0.169, and -0.169 × 1024 =
            // -173.056, which rounds to -173 and is stored as 65363; yg = 0.587 gives 601.
            HardwareCFxr = unSign((int)Math.Round(xr * XDACUnityGain));
            HardwareCFxg = unSign((int)Math.Round(xg * XDACUnityGain));
            HardwareCFxb = unSign((int)Math.Round(xb * XDACUnityGain));
            HardwareCFyr = unSign((int)Math.Round(yr * YDACUnityGain));
            HardwareCFyg = unSign((int)Math.Round(yg * YDACUnityGain));
            HardwareCFyb = unSign((int)Math.Round(yb * YDACUnityGain));
            HardwareCFzr = unSign((int)Math.Round(zr * ZDACUnityGain));
            HardwareCFzg = unSign((int)Math.Round(zg * ZDACUnityGain));
            HardwareCFzb = unSign((int)Math.Round(zb * ZDACUnityGain));
        }

        /// <summary>
        /// unSign algorithm
        /// </summary>
        /// <param name="val">val</param>
        /// <returns>ushort</returns>
        public ushort unSign(int val)
        {
            int t = val;
            if (t > 32767)
            {
                t = 32767;
            }
            else if (t < -32768)
            {
                t = -32768;
            }

            // Negative results are stored as their 16-bit two's complement pattern; for example,
            // -173 becomes 65536 − 173 = 65363.
            if (val < 0)
            {
                return (ushort)(65536 + val);
            }

            // Zero and positive values are cast directly.
            return (ushort)val;
        }
    }
}
