/*
 * Computes a 3x3 colour conversion matrix for an input from its ColorSpace, Hue, Sat and
 * ContrastMaster settings and stores it as nine 16-bit hardware coefficients. Calc first picks two
 * sets of constants by colour space, then combines them with the cosine and sine of the hue angle,
 * scaled by saturation and contrast. Each result is scaled so that 1.0 becomes 1024, rounded, and
 * stored as a two's-complement 16-bit value through unSign. A null config leaves the fields at
 * their previous values.
 */
using System;
using System.Xml.Serialization;

namespace FenvoRix
{
    // Color space conversion matrix settings for an input.
    [Serializable]
    public class InputConfigColorMatrix
    {
        public ushort HardwareCFxr;
        public ushort HardwareCFxg;
        public ushort HardwareCFxb;
        public ushort HardwareCFyr;
        public ushort HardwareCFyg;
        public ushort HardwareCFyb;
        public ushort HardwareCFzr;
        public ushort HardwareCFzg;
        public ushort HardwareCFzb;

        public InputConfigColorMatrix()
        {
        }

        public void Calc(InputConfig config)
        {
            if (config == null) return;

            // These fix the scale, so a coefficient of 1.0 becomes 1024; the gain factors below
            // are all 1 and leave results unchanged.
            ushort GMxf = 1024;
            ushort GMyf = 1024;
            ushort GMzf = 1024;

            float GbMG = 1;
            float GrMG = 1;
            float BbMG = 1;

            float jskxRy;
            float jskxGy;
            float jskxBy;

            float jskPrdR;
            float jskPrdG;
            float jskPrdB;
            float jskPbdR;
            float jskPbdG;
            float jskPbdB;

            // Only xvYCC gets the weighted constants; every other colour space, including S_272,
            // takes the alternative set.
            if (config.ColorSpace == ColorSpace.xvYCC)
            {
                //--- preset variables for SMPTE170M based matrix coefficients
                jskxRy = +0.072f;
                jskxGy = +0.715f;
                jskxBy = +0.213f;

                jskPrdR = +0.511f;
                jskPrdG = -0.394f;
                jskPrdB = -0.117f;
                jskPbdR = -0.047f;
                jskPbdG = -0.464f;
                jskPbdB = 0.511f;
            }
            else
            {
                // pass through
                jskxRy = 0;
                jskxGy = 1;
                jskxBy = 0;

                jskPrdR = 1;
                jskPrdG = 0;
                jskPrdB = 0;
                jskPbdR = 0;
                jskPbdG = 0;
                jskPbdB = 1;
            }

            float jskRY;
            float jskRPb;
            float jskRPr;
            float jskGY;
            float jskGPb;
            float jskGPr;
            float jskBY;
            float jskBPb;
            float jskBPr;
            // This second set is shared by xvYCC and S_272, and all other colour spaces use the
            // alternative values. The R, G and B rows feed the zero, one and two results
            // respectively.
            if ((config.ColorSpace == ColorSpace.xvYCC) || (config.ColorSpace == ColorSpace.S_272))
            {
                jskRY = 1;
                jskRPb = 0;
                jskRPr = 1.54f;
                jskGY = 1;
                jskGPb = -0.183f;
                jskGPr = -0.459f;
                jskBY = 1;
                jskBPb = 1.816f;
                jskBPr = 0;
            }
            else
            {
                jskRY = 1;
                jskRPb = 0;
                jskRPr = 1.371f;
                jskGY = 1;
                jskGPb = -0.336f;
                jskGPr = -0.698f;
                jskBY = 1;
                jskBPb = 1.732f;
                jskBPr = 0;
            }

            // get Hue scaled
            float HueRad = (float)(config.Hue * (Math.PI / 180));   //Hue* PI/180

            // Hue arrives in degrees and is converted to radians above; with Hue 0 the sine terms
            // drop out and the cosine terms are multiplied by Sat alone.
            float fSat = config.Sat;

            // global saturation and contrast full inclusion
            float FGContrastSat = config.ContrastMaster;

            // Each result pairs one of the R, G or B constant rows with the x, y or z constants.
            // Worked example outside xvYCC and S_272, with Hue 0, Sat 1 and ContrastMaster 1:
            // fmatsxzero is 0, fmatsyzero is 1 and fmatszzero is 1.371.
            float fmatsxzero = (float)(FGContrastSat * GbMG * ((jskPrdR * jskRPb + jskPbdR * jskRPr) * Math.Cos((double)HueRad) * fSat + jskxRy * jskRY + (jskPbdR * jskRPb - jskPrdR * jskRPr) * Math.Sin((double)HueRad) * fSat));
            float fmatsyzero = (float)(FGContrastSat * GrMG * ((jskPrdG * jskRPb + jskPbdG * jskRPr) * Math.Cos((double)HueRad) * fSat + jskxGy * jskRY + (jskPbdG * jskRPb - jskPrdG * jskRPr) * Math.Sin((double)HueRad) * fSat));
            float fmatszzero = (float)(FGContrastSat * BbMG * ((jskPrdB * jskRPb + jskPbdB * jskRPr) * Math.Cos((double)HueRad) * fSat + jskxBy * jskRY + (jskPbdB * jskRPb - jskPrdB * jskRPr) * Math.Sin((double)HueRad) * fSat));

            float fmatsxone = (float)(FGContrastSat * GbMG * ((jskPrdR * jskGPb + jskPbdR * jskGPr) * Math.Cos((double)HueRad) * fSat + jskxRy * jskGY + (jskPbdR * jskGPb - jskPrdR * jskGPr) * Math.Sin((double)HueRad) * fSat));
            float fmatsyone = (float)(FGContrastSat * GrMG * ((jskPrdG * jskGPb + jskPbdG * jskGPr) * Math.Cos((double)HueRad) * fSat + jskxGy * jskGY + (jskPbdG * jskGPb - jskPrdG * jskGPr) * Math.Sin((double)HueRad) * fSat));
            float fmatszone = (float)(FGContrastSat * BbMG * ((jskPrdB * jskGPb + jskPbdB * jskGPr) * Math.Cos((double)HueRad) * fSat + jskxBy * jskGY + (jskPbdB * jskGPb - jskPrdB * jskGPr) * Math.Sin((double)HueRad) * fSat));

            float fmatsxtwo = (float)(FGContrastSat * GbMG * ((jskPrdR * jskBPb + jskPbdR * jskBPr) * Math.Cos((double)HueRad) * fSat + jskxRy * jskBY + (jskPbdR * jskBPb - jskPrdR * jskBPr) * Math.Sin((double)HueRad) * fSat));
            float fmatsytwo = (float)(FGContrastSat * GrMG * ((jskPrdG * jskBPb + jskPbdG * jskBPr) * Math.Cos((double)HueRad) * fSat + jskxGy * jskBY + (jskPbdG * jskBPb - jskPrdG * jskBPr) * Math.Sin((double)HueRad) * fSat));
            float fmatsztwo = (float)(FGContrastSat * BbMG * ((jskPrdB * jskBPb + jskPbdB * jskBPr) * Math.Cos((double)HueRad) * fSat + jskxBy * jskBY + (jskPbdB * jskBPb - jskPrdB * jskBPr) * Math.Sin((double)HueRad) * fSat));

            //--- now make R values -----------
            HardwareCFxr = unSign((int)Math.Round(fmatsxzero * GMxf));
            // Continuing the example, 1 x 1024 gives 1024 for HardwareCFyr and 1.371 x 1024 rounds
            // to 1404 for HardwareCFzr; in the G row fmatszone is -0.698, which rounds to -715 and
            // is stored as 64821.
            HardwareCFyr = unSign((int)Math.Round(fmatsyzero * GMyf));
            HardwareCFzr = unSign((int)Math.Round(fmatszzero * GMzf));

            //--- now make G values -----------
            HardwareCFxg = unSign((int)Math.Round(fmatsxone * GMxf));
            HardwareCFyg = unSign((int)Math.Round(fmatsyone * GMyf));
            HardwareCFzg = unSign((int)Math.Round(fmatszone * GMzf));

            //--- now make B values -----------
            HardwareCFxb = unSign((int)Math.Round(fmatsxtwo * GMxf));
            HardwareCFyb = unSign((int)Math.Round(fmatsytwo * GMyf));
            HardwareCFzb = unSign((int)Math.Round(fmatsztwo * GMzf));

        }

        //-----------------------------------------------------------
        //  unSign converts a signed value to a 16-bit unsigned value
        //
        //Returns:
        //   The signed value in unsigned form (0 - to 32767 is replicated, and the rest is the negative numbers).

        private ushort unSign(int val)
        {
            int holdValue = val;
            if (holdValue > 32767)
                holdValue = 32767;
            if (holdValue < -32768)
                holdValue = -32768;
            // Negative values map to their two's-complement pattern, so -1 becomes 65535 and -715
            // becomes 64821.
            if (val < 0)
                return (ushort)(65536 + val);
            return (ushort)val;
        }
    }
}
