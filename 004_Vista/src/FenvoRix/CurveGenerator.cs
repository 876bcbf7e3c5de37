/*
 * Builds lookup tables of 16-bit values for blend and velocity curves. For each index below the
 * curve length, the index is turned into a fraction and passed to a
 * Vista.Drawing.Drawing2D.Transforms function chosen by the calculation type, while later indexes
 * are filled with 1024. Every result is rounded to the nearest integer before it is stored.
 */
using System;

namespace FenvoRix
{
    public class CurveGenerator
    {
        public static UInt16[] GetCurveTable(BlendCalculations calcType, int tableSize, int blendSize, float gamma, float bezier1, float bezier2, float velocity1, float velocity2, bool blend)
        {
            UInt16[] curveTable = new UInt16[tableSize];

            float incrementDivisor;
            float _Max10Bit = 1024;

            for (int crvCount = 0; crvCount < tableSize; crvCount++)
            {
                float crvWork = 0;
                // Entries at or beyond blendSize skip the curve entirely, so a blendSize of 0
                // gives a table of all 1024s.
                if (crvCount < blendSize)
                {
                    if (blend)
                    {
                        // With blend set, the fraction runs from 0 toward 1 across the blend
                        // region; otherwise it is taken against the whole table, so with tableSize
                        // 1024 and blendSize 256 the last curve entry gets 255/1024, about 0.25.
                        incrementDivisor = blendSize;
                    }
                    else
                    {
                        incrementDivisor = tableSize;
                    }

                    if (calcType == BlendCalculations.Bezier)
                    {
                        crvWork = Vista.Drawing.Drawing2D.Transforms.Bezier((crvCount / incrementDivisor), 0, bezier1 * _Max10Bit, bezier2 * _Max10Bit, _Max10Bit);
                    }
                    else if (calcType == BlendCalculations.Gamma)
                    {
                        if (blend == true)
                        {
                            // In blend mode both input and output are mirrored: the function is
                            // fed 1 minus the fraction and its result is subtracted from 1023.
                            crvWork = 1023F - Vista.Drawing.Drawing2D.Transforms.Gamma(1F - (crvCount / incrementDivisor), gamma, 1023F);
                        }
                        else
                        {
                            crvWork = Vista.Drawing.Drawing2D.Transforms.Gamma(crvCount / incrementDivisor, gamma, 1023F);
                        }
                    }
                    else if (calcType == BlendCalculations.Velocity)
                    {
                        // Velocity is mirrored the same way whether or not blend is set.
                        crvWork = 1023F - Vista.Drawing.Drawing2D.Transforms.Velocity(1f - (crvCount / incrementDivisor), velocity1, velocity2, 0f, 1023F, tableSize);
                    }
                }
                else
                {
                    crvWork = _Max10Bit;
                }

                curveTable[crvCount] = (UInt16)Math.Round(crvWork);
            }
            return curveTable;
        }

        public static UInt16[] GetVelocityTable(int tableSize, int curveSize, float velocity1, float velocity2, bool round, bool bits8)
        {
            UInt16[] velTable = new UInt16[tableSize];

            for (int crvCount = 0; crvCount < tableSize; crvCount++)
            {
                float inc, work;
                if (crvCount < curveSize)
                {
                    inc = (crvCount / (float)curveSize);
                    work = 1023F - Vista.Drawing.Drawing2D.Transforms.Velocity(1f - inc, velocity1, velocity2, 0f, 1023F, tableSize);
                }
                else
                {
                    work = 1024F;
                }


                // Keeps only the low 8 bits, so a rounded value of 1023 is stored as 255.
                if (bits8)
                    velTable[crvCount] = (UInt16)((UInt16)Math.Round(work) & 255);
                else
                    velTable[crvCount] = (UInt16)Math.Round(work);
            }

            return velTable;
        }
    }
}
