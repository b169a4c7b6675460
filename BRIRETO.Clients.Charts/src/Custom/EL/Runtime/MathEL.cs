/*
 * Math functions for EL scripts, in two forms. The scalar version is registered under its script
 * names with ELSynonym. The Series overload wraps the scalar one in a functional series, so it is
 * applied bar by bar. List functions take any number of values, and most single-value functions
 * pass NaN through. The crossing helpers wrap plain numbers in a ConstSeries before building a
 * CrossesSeries.
 */
using System;
using BRIRETO.Clients.Charts.Custom.EL.Runtime;
using BRIRETO.Clients.Charts.TimeSeries;
using BRIRETO.Clients.Charts.TimeSeries.Functionals;

// ReSharper disable once CheckNamespace
namespace BRIRETO.Clients.Charts.Custom.EL.Runtime
{
	public static class MathEL
	{
		/// <summary>
		/// One shared generator, seeded from the clock's tick count truncated to int.
		/// </summary>
		private static readonly Random rnd = new Random((int)DateTime.Now.Ticks);

		[ELSynonym("MaxList")]
		public static double Max(params double[] values)
		{
			// An empty list gives NaN; a NaN element also propagates, since Math.Max returns NaN
			// when either argument is NaN.
			if (values.Length < 1) {
				return double.NaN;
			}

			double max = values[0];

			for (int i = 1; i < values.Length; i++) {
				max = Math.Max(max, values[i]);
			}

			return max;
		}

		public static Series Max(params Series[] values)
		{
			// Passes the script name MaxList as the series label; the other list overloads pass
			// none.
			return new VarargsFunctionalSeries(Max, "MaxList", values);
		}

		/// <summary>
		/// Returns the second largest value. For 3, 7, 5 the pair starts as 7 and 3; then 5 is not
		/// above 7, so it replaces 3, giving 5. Fewer than two values give NaN, and a repeated
		/// maximum counts twice, so 7, 7 gives 7.
		/// </summary>
		[ELSynonym("MaxList2")]
		public static double Max2(params double[] values)		
		{
			if (values.Length < 2) {
				return double.NaN;
			}

			double max1 = Math.Max(values[0], values[1]);
			double max2 = Math.Min(values[0], values[1]);
			for (int i = 2; i < values.Length; i++) {
				double v = values[i];
				if (max1 < v) {
					max2 = max1;
					max1 = v;
				}
				else {
					max2 = Math.Max(max2, v);
				}
			}

			return max2;
		}

		public static Series Max2(params Series[] values)
		{
			return new VarargsFunctionalSeries(Max2, values);
		}

		/// <summary>
		/// Mirror of Max2 that returns the second smallest value: for 4, 1, 2 the pair starts as 1
		/// and 4, then 2 replaces 4, giving 2.
		/// </summary>
		[ELSynonym("MinList2")]
		public static double Min2(params double[] values)
		{
			if (values.Length < 2) {
				return double.NaN;
			}

			double min1 = Math.Min(values[0], values[1]);
			double min2 = Math.Max(values[0], values[1]);
			for (int i = 2; i < values.Length; i++) {
				double v = values[i];
				if (min1 > v) {
					min2 = min1;
					min1 = v;
				}
				else {
					min2 = Math.Min(min2, v);
				}
			}

			return min2;
		}

		public static Series Min2(params Series[] values)
		{
			return new VarargsFunctionalSeries(Min2, values);
		}

		[ELSynonym("MinList")]
		public static double Min(params double[] values)
		{
			if (values.Length < 1) {
				return double.NaN;
			}

			double min = values[0];
			for (int i = 1; i < values.Length; i++) {
				min = Math.Min(min, values[i]);
			}

			return min;
		}

		public static Series Min(params Series[] values)
		{
			return new VarargsFunctionalSeries(Min, values);
		}

		[ELSynonym("SumList")]
		public static double Sum(params double[] values)
		{
			// An empty list sums to 0, unlike Max and Min, which give NaN.
			double s = 0;
			for (int i = 0; i < values.Length; i++) {
				s += values[i];
			}

			return s;
		}

		public static Series Sum(params Series[] values)
		{
			return new VarargsFunctionalSeries(Sum, values);
		}

		public static Series Abs(Series value)
		{
			// The constant 0 fills the second operand, which the lambda ignores.
			return new ConstFunctionalSeries(value, 0, (value1, value2) => Math.Abs(value1), "");
		}

		[ELSynonym("AbsValue")]
		[ELSynonym("Pos")]
		public static double Abs(double value)
		{
			if (double.IsNaN(value)) {
				return double.NaN;
			}
			return Math.Abs(value);
		}

		public static Series Sign(Series value)
		{
			return new SingleArgFunctionalSeries(Sign, value);
		}

		[ELSynonym("Sign")]
		public static double Sign(double value)
		{
			// NaN maps to 0 here, where Math.Sign would throw ArithmeticException.
			if (double.IsNaN(value)) {
				return 0;
			}
			return Math.Sign(value);
		}

		public static Series Frac(Series value)
		{
			return new SingleArgFunctionalSeries(Frac, value);
		}

		[ELSynonym("FracPortion")]
		public static double Frac(double value1)
		{
			// Keeps the sign of the input: -3.7 gives -0.7.
			return value1 - Math.Truncate(value1);
		}

		public static int Mod(int Num, int Divisor)
		{
			// C#'s % keeps the dividend's sign, so Mod(-7, 3) is -1 here.
			return Num % Divisor;
		}

		[ELSynonym("Mod")]
		public static double Mod(double Num, double Divisor)
		{
			// Floor-based, so the result takes the divisor's sign: Mod(-7, 3) is -7 - (-3 × 3) =
			// 2.
			double val = Math.Floor(Num / Divisor) * Divisor;
			return Num - val;
		}

		public static Series Mod(Series Num, Series Divisor)
		{
			return new FunctionalSeries(Num, Divisor, (num, div) => Mod(num, div), "Mod");
		}

		public static Series Neg(Series value)
		{
			return new SingleArgFunctionalSeries(Neg, value);
		}

		[ELSynonym()]
		public static double Neg(double value)
		{
			// Gives minus the magnitude: both 5 and -5 give -5.
			return -Math.Abs(value);
		}

		public static Series Square(Series value)
		{
			 return new SingleArgFunctionalSeries(Square, value);
		}

		[ELSynonym()]
		public static double Square(double value)
		{
			return (value*value);
		}

		public static Series Random(Series maxValue)
		{
			return new SingleArgFunctionalSeries(Random, maxValue);
		}

		[ELSynonym()]
		public static double Random(double Max)
		{
			// NextDouble lies in [0, 1), so for a positive Max the result lies in [0, Max).
			return (rnd.NextDouble() * Max);
		}

		public static Series Ceiling(Series value)
		{
			return new SingleArgFunctionalSeries(Ceiling, value);
		}

		[ELSynonym()]
		public static double Ceiling(double value)
		{
			if (double.IsNaN(value)) {
				return double.NaN;
			}
			return Math.Ceiling(value);
		}

		public static Series ExpValue(Series value)
		{
			return new SingleArgFunctionalSeries(ExpValue, value);
		}

		[ELSynonym()]
		public static double ExpValue(double value)
		{
			if (double.IsNaN(value)) {
				return double.NaN;
			}
			return Math.Exp(value);
		}

		public static Series Floor(Series value)
		{
			return new SingleArgFunctionalSeries(Floor, value);
		}

		[ELSynonym()]
		public static double Floor(double value)
		{
			if (double.IsNaN(value)) {
				return double.NaN;
			}
			return Math.Floor(value);
		}

		public static Series IntPortion(Series value)
		{
			return new SingleArgFunctionalSeries(IntPortion, value);
		}

		[ELSynonym()]
		public static double IntPortion(double value)
		{
			if (double.IsNaN(value)) {
				return double.NaN;
			}
			// Truncates toward zero: -2.5 gives -2, where Floor gives -3.
			return Math.Truncate(value);
		}

		public static Series Log(Series value)
		{
			return new SingleArgFunctionalSeries(Log, value);
		}

		[ELSynonym()]
		public static double Log(double value)
		{
			if (double.IsNaN(value)) {
				return double.NaN;
			}
			// Natural logarithm; Math.Log gives negative infinity for 0 and NaN for negative
			// input.
			return Math.Log(value);
		}

		public static Series Power(Series x, Series y)
		{
			return new FunctionalSeries(x, y, Power, "Power");
		}

		[ELSynonym()]
		public static double Power(double x, double y)
		{
			if (double.IsNaN(x) || double.IsNaN(y)) {
				return double.NaN;
			}
			return Math.Pow(x, y);
		}

		public static Series Round(Series value, Series prec)
		{
			return new FunctionalSeries(value, prec, Round, "Round");
		}

		[ELSynonym()]
		public static double Round(double value, double prec)
		{
			if (double.IsNaN(value) || double.IsNaN(prec)) {
				return double.NaN;
			}
			// prec is a count of decimal places. With prec 2, 3.14159 becomes 314.159, rounds to
			// 314, then 3.14; with prec -1, 1234 becomes 123.4, rounds to 123, then 1230.
			double mult = Math.Pow(10, prec);
			// Math.Round without a mode rounds halves to even, so 0.125 at prec 2 becomes 12.5,
			// rounds to 12, and gives 0.12.
			return Math.Round(value*mult)/mult;
		}

		public static Series SquareRoot(Series value)
		{
			return new SingleArgFunctionalSeries(SquareRoot, value);
		}

		[ELSynonym()]
		public static double SquareRoot(double value)
		{
			if (double.IsNaN(value)) {
				return double.NaN;
			}
			return Math.Sqrt(value);
		}

		public static CrossesSeries CrossesOver(Series sa1, Series sa2)
		{
			return new CrossesSeries(sa1, sa2, true);
		}

		public static CrossesSeries CrossesOver(Series sa1, double value)
		{
			// The number becomes a ConstSeries, so the level is compared at every bar.
			return new CrossesSeries(sa1, new ConstSeries(value), true);
		}

		public static CrossesSeries CrossesUnder(Series sa1, Series sa2)
		{
			return new CrossesSeries(sa1, sa2, false);
		}

		public static CrossesSeries CrossesUnder(Series sa1, double value)
		{
			return new CrossesSeries(sa1, new ConstSeries(value), false);
		}
	}
}
