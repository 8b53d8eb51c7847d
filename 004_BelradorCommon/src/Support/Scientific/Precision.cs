/*
 * Extension methods that treat two doubles or two floats as equal when they differ by less than a
 * tolerance that grows with their magnitudes.
 */
namespace Belrador.Common.Support.Scientific
{
    using System;

    public static class Precision
    {
        public const float FLOAT_EPSILON = 5.9604644775e-8f;

        public const double DOUBLE_EPSILON = 1.1102230246251565E-16;

        public static bool AlmostEquals(this double a, double b, double epsilon = DOUBLE_EPSILON)
        {
            // The exact check lets equal infinities match, since their difference would be NaN.
            if (a == b)
            {
                return true;
            }
            else
            {
                // For example, 100 and 100.000000000001 differ by about 1e-12, above the default
                // tolerance of about 2.2e-14, so they are not equal.
                return Math.Abs(a - b) < Math.Max(epsilon, epsilon * (Math.Abs(a) + Math.Abs(b)));
            }
        }

        public static bool AlmostEquals(this float a, float b, float epsilon = FLOAT_EPSILON)
        {
            if (a == b)
            {
                return true;
            }
            else
            {
                return Math.Abs((double)a - b) < Math.Max(epsilon, epsilon * ((double)Math.Abs(a) + Math.Abs(b)));
            }
        }
    }
}
