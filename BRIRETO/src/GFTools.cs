/*
 * Tolerance comparisons for doubles, floats and nullable doubles, using the absolute tolerance Eps
 * (5e-8) unless a precision is given. Two NaNs count as equal, and so do two nulls, while null
 * against a value does not.
 */
using System;

namespace BRIRETO
{
    using System.Collections.Generic;

    public static class GFTools
    {
        /// <summary>
        /// Public and mutable: changing it shifts every default comparison and the zero checks
        /// below.
        /// </summary>
        public static double Eps = 0.00000005;

        public static bool EqualDouble(this double a, double b) => EqualDouble(a, b, Eps);

        public static bool EqualDouble(double? a, double? b) => (!a.HasValue && !b.HasValue) || (a.HasValue && b.HasValue && EqualDouble(a.Value, b.Value, Eps));

        public static bool EqualDouble(double? a, double? b, double precision) => (!a.HasValue && !b.HasValue) || (a.HasValue && b.HasValue && EqualDouble(a.Value, b.Value, precision));

        /// <summary>
        /// The tolerance is absolute: 0.1 and 0.10000004 differ by 4e-8 and are equal, while large
        /// numbers must match just as closely.
        /// </summary>
        public static bool EqualDouble(double a, double b, double precision) => (double.IsNaN(a) && double.IsNaN(b)) || (Math.Abs(a - b) < precision);

        public static bool EqualFloat(float a, float b) => EqualFloat(a, b, Eps);

        public static bool EqualDouble(this float a, float b) => EqualFloat(a, b, Eps);

        public static bool EqualFloat(float a, float b, double precision) => (float.IsNaN(a) && float.IsNaN(b)) || (Math.Abs(a - b) < precision);

        public static bool IsZero(this double value) => Math.Abs(value) < Eps;
        public static bool IsNullOrZero(this double? value) => value == null || value.GetValueOrDefault().IsZero();
        /// <summary>
        /// Values between zero and Eps, such as 3e-8, count as zero, not as greater than zero.
        /// </summary>
        public static bool IsGreaterThanZero(this double? value) => value.HasValue && value.Value > Eps;
    }
}
