/*
 * Numeric helpers used around prices: greatest common divisor, tick-grid rounding of fill prices,
 * floor and ceiling that tolerate double error, an approximate less-than, and a power-of-ten
 * rounding factor. The tolerant functions take their default tolerance from GFTools.Eps.
 */
using System;
using System.Runtime.ExceptionServices;

namespace BRIRETO.Domain.Common
{
    public static class MathExt
    {
        /// <summary>
        /// Uses Euclid's algorithm after swapping so that a is the larger: GCD(12, 18) swaps to 18
        /// and 12, then 18 % 12 = 6 and 12 % 6 = 0, returning 6. Equal inputs return at once; a
        /// zero paired with a non-zero value throws DivideByZeroException on the modulo.
        /// </summary>
        public static int GCD(int a, int b)
        {
            if (a == b)
                return a;
            if (a < b)
            {
                int t = a;
                a = b;
                b = t;
            }

            int r;
            do
            {
                r = a % b;
                a = b;
                b = r;
            } while (r > 0);

            return a;
        }

        public static int GCD(params int[] values)
        {
            // An empty array throws on values[0]; a single value comes back unchanged.
            var gcm = values[0];
            for (int i = 1; i < values.Length; i++)
            {
                gcm = GCD(gcm, values[i]);
            }
            return gcm;
        }

        /// <summary>
        /// Rounding price to be executed to get faster fills and lesser amount of access to server.
        /// This will avoid over-education effect, if the price becomes executable during the request.
        /// </summary>
        public static double RoundFillPrice(double fillPrice, double tickSize, bool buy)
        {
            // With tickSize 0.25 and fillPrice 100.1 there are 400.4 ticks; a buy rounds up to
            // 401, giving 100.25, and a sell rounds down to 400, giving 100.0.
            var rounded = fillPrice / tickSize;
            rounded = buy ? Ceiling(rounded, GFTools.Eps) : Floor(rounded, GFTools.Eps);
            return rounded * tickSize;
        }

        /// <summary>
        /// Ceiling which takes inaccuracy of double
        /// </summary>
        public static double Ceiling(double value, double precision)
        {
            var floor = Math.Floor(value);
            // A value only a hair above a whole number, within precision, is treated as that whole
            // number instead of being rounded up.
            if (value - floor < precision)
            {
                return floor;
            }

            return Math.Ceiling(value);
        }

        public static double Floor(double value, double precision)
        {
            var ceiling = Math.Ceiling(value);
            if (ceiling - value < precision)
            {
                return ceiling;
            }

            return Math.Floor(value);
        }

        public static bool LessDouble(double a, double b)
        {
            return LessDouble(a, b, GFTools.Eps);
        }

        /// <returns>less and always != (approximately)</returns>
        public static bool LessDouble(double a, double b, double precision)
        {
            if (Math.Abs(a - b) < precision)
            {
                return false;
            }

            return a < b;
        }

        public static int GetRoundingFactor(double displayFactor)
        {
            // Gives the power of ten at or below displayFactor, never less than 100000: 1e7 gives
            // 10000000, and 250 gives 100, which is raised to 100000.
            return Math.Max(100000, (int)Math.Pow(10d, Math.Floor(Math.Log10(displayFactor))));
        }
    }
}
