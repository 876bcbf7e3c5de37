using System;

namespace Vista.Drawing.Drawing2D
{
    /// <summary>
    /// Contains additional transform calculations not found elsewhere in the .Net framework.
    /// </summary>
    public class Transforms
    {
        /// <summary>
        /// Evaluates a cubic Bezier curve.
        /// </summary>
        /// <param name="t">Position on the curve, from 0 to 1.</param>
        /// <param name="p0">Start point.</param>
        /// <param name="p1">First control point.</param>
        /// <param name="p2">Second control point.</param>
        /// <param name="p3">End point.</param>
        /// <returns>A floating-point number which contains the value on the curve.</returns>
        public static float Bezier(float t, float p0, float p1, float p2, float p3)
        {
            // This is the Bernstein form; t = 0 gives p0 and t = 1 gives p3.
            return
            (
                (1f - t) * (1f - t) * (1f - t) * p0 +
                3f * (1f - t) *
                (1f - t) * t * p1 + 3f * (1f - t) * t * t * p2 + t * t * t * p3
            );
        }

        /// <summary>
        /// Applies Hermite interpolatation to the parameter provided.
        /// </summary>
        /// <param name="t">The value to perform interpolation on.</param>
        /// <param name="ten">Tension of the hermite.</param>
        /// <param name="cont">Continuity of the hermite.</param>
        /// <param name="bias">Bias of the hermite.</param>
        /// <param name="p0">Start point (will be ignored if t is less than 1).</param>
        /// <param name="p1">Start point.</param>
        /// <param name="p2">End point.</param>
        /// <param name="p3">End point (Will be ignored if t is greater than 1).</param>
        /// <returns>A floating-point number which contains the interpolated value.</returns>
        public static float Hermite(float t, float ten, float cont, float bias, float p0, float p1, float p2, float p3)
        {
            float dS,
                dD;

            float t2 = t * t;
            float t3 = t2 * t;

            // dS and dD are the Kochanek-Bartels tangents at p1 and p2; with tension, continuity
            // and bias all 0 they reduce to Catmull-Rom, for example dS = (p2 - p0) / 2.
            dS = (float)(((p1 - p0) * (1 + bias) * (1 - ten) * (1 - cont) / 2) +
                        ((p2 - p1) * (1 - bias) * (1 - ten) * (1 + cont) / 2));
            dD = (float)(((p2 - p1) * (1 + bias) * (1 - ten) * (1 + cont) / 2) +
                        ((p3 - p2) * (1 - bias) * (1 - ten) * (1 - cont) / 2));
            // These are the Hermite basis weights: t = 0 gives p1 and t = 1 gives p2.
            float t2Coef = (+2 * t3 - 3 * t2 + 1);
            float t2Coef2 = (t3 - 2 * t2 + t);
            float t2Coef3 = (t3 - t2);
            float t2Coef4 = (-2 * t3 + 3 * t2);
            float _result = (t2Coef * p1) +
                           (t2Coef2 * dS) +
                           (t2Coef3 * dD) +
                           (t2Coef4 * p2);
            return _result;
        }

        /// <summary>
        /// Applies Linear interpolatation to the parameter provided.
        /// </summary>
        /// <param name="t">The value to perform interpolation on.</param>
        /// <param name="p1">Start point.</param>
        /// <param name="p2">End point.</param>
        /// <returns>A floating-point number which contains the interpolated value.</returns>
        public static float Linear(float t, float p1, float p2)
        {
            float _delta = p2 - p1;
            _delta *= t;

            return _delta + p1;
        }

        /// <summary>
        /// Calculates and returns an acceleration/deceleration coefficient.
        /// </summary>
        /// <param name="t">Point on x-axis to evaluate</param>
        /// <param name="a">Acceleration.</param>
        /// <param name="b">Deceleration.</param>
        /// <returns>A floating-point number which contains the ease.</returns>
        /// <remarks>Accelaration and Deceleration can either be integers or floating points ranging from 0
        /// to 1.</remarks>
        public static float Ease(float t, float a, float b)
        {
            // Variables
            float c;
            // d is the combined fraction of the curve spent accelerating and decelerating.
            float d = a + b;

            // If no valid acceleration or deceleration values, return input.
            if (d == 0.0f)
                return t;

            // In case acceleration or deceleration +b is greater than 100%, 
            // compress each value but keep their ratio.
            if (d > 1f)
            {
                // When the fractions add up to more than the whole curve they are scaled to share
                // it; for example, a = 0.8 and b = 0.6 become about 0.57 and 0.43, leaving no
                // constant-speed part.
                a = a / d;
                b = b / d;
            }

            // Calculate the max velocity of the semi-hypotenuse riding across the plains of time.
            c = 1.0f / (2f - a - b);

            // With a at zero the division by a is never reached, because t < 0 is then needed to
            // enter its branch; with b at zero the constant-speed branch also covers t >= 1.
            if (t < a)
                return (float)((c / a) * (t * t));
            else if (t < 1.0 - b || b == 0f)
                return (float)(c * (2 * t - a));
            else
            {
                t = 1.0f - t;
                return 1.0f - (float)((c / b) * (t * t));
            }
        }

        /// <summary>
        /// Calculates and returns an acceleration/deceleration coefficient.
        /// </summary>
        /// <param name="t">A time from 0-duration to evaluate</param>
        /// <param name="acc">Fraction of the path which should be acceleration</param>
        /// <param name="dcc">Fraction of the path which should be deceleration</param>
        /// <returns>A floating-point number which contains the ease.</returns>
        /// <remarks>Accelaration and Deceleration values can range from 0
        /// to 1.</remarks>
        public static float Velocity(float t, float acc, float dcc, float start, float end, int duration)
        {
            // ta, td and tc are the lengths of the acceleration, deceleration and cruise phases in
            // duration units; for example, duration 100 with acc 0.2 and dcc 0.3 gives 20, 30 and
            // 50.
            float ta = duration * acc;
            float td = duration * dcc;

            float tc = duration - ta - td;
            float d = end - start;
            // The cruise speed is chosen so that the area under the trapezoid equals d: each ramp
            // covers half its length at that speed.
            float _v = d / (ta / 2f + td / 2f + tc);
            float _a = _v / ta;
            float _d = _v / td;
            float da = .5f * _v * ta;
            float dd = (float)(.5f * _d * Math.Pow(td, 2f));

            // t is rounded to a whole step, so the output moves in duration steps rather than
            // smoothly.
            int cur = (int)Math.Round(t * duration);

            float cd;
            if (cur < ta)
                cd = (float)(.5f * _a * Math.Pow(cur, 2.0));
            // With no deceleration phase the cruise also covers the end, where _d is infinite.
            else if (cur < ta + tc || td == 0f)
                cd = _v * (cur - ta) + da;
            else
            {
                // The deceleration phase is measured back from the end, so the result lands
                // exactly on end when cur equals duration.
                cd = (float)(.5f * _d * Math.Pow(duration - cur, 2.0));
                cd = d - cd;
            }

            return start + cd;
        }
        /// <summary>
        /// Gamma correction
        /// </summary>
        /// <param name="t">Current time, should be between zero and one (inclusive).</param>
        /// <param name="gamma">The gamma exponent.</param>
        /// <param name="start">Start value.</param>
        /// <param name="end">End value.</param>
        /// <returns>Gamma value</returns>
        public static float Gamma(float t, float gamma, float start, float end)
        {
            float difference = end - start;
            // The exponent applies to t; the result is scaled by the difference and offset by
            // start.
            return start + difference * (float)Math.Pow(t, gamma);
        }

        /// <summary>
        /// Gamma correction
        /// </summary>
        /// <param name="t">Current time, should be between zero and one (inclusive).</param>
        /// <param name="maxValue">The maximum value to be converted by gamma.</param>
        /// <returns>Gamma value</returns>
        /// <remarks>Gamma value is always a slight rounding using the default minimum color level.</remarks>
        public static float Gamma(float t, float gamma, float maxValue)
        {
            // This is a linear segment below minLevel that joins a power curve above it; m and b
            // are chosen so the two meet continuously at minLevel.
            float minLevel = 0.018f;
            float m = (float)(gamma * Math.Pow(minLevel, gamma - 1));
            float b = (minLevel * m - 1) / ((float)Math.Pow(minLevel, gamma) - 1);
            float a = 1 - b;

            float val = t * maxValue;
            float result;
            // Only the linear segment is rounded; the power segment returns an unrounded value.
            if (val < minLevel * maxValue)
                result = (float)Math.Round(m * val);
            else
                result = ((b * (float)Math.Pow(t, gamma) + a) * maxValue);

            return result;
        }
    }
}
