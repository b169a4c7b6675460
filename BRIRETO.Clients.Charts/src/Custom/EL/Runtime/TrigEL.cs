/*
 * Trigonometry for EL scripts in degrees. The direct functions convert their argument from degrees
 * to radians before calling Math. Atan converts its radian result back to degrees. Each function
 * also has a Series overload that applies it bar by bar.
 */
using System;
using BRIRETO.Clients.Charts.Custom.EL.Runtime;
using BRIRETO.Clients.Charts.TimeSeries;
using BRIRETO.Clients.Charts.TimeSeries.Functionals;

// ReSharper disable once CheckNamespace
namespace BRIRETO.Clients.Charts.Custom.EL.Runtime
{
	public static class TrigEL
	{
		[ELSynonym("Arctangent")]
		public static double Atan(double value)
		{
			// Atan(1) is π/4 radians, returned as 45.
			return ToDegree(Math.Atan(value));
		}

		public static Series Atan(Series value)
		{
			return new SingleArgFunctionalSeries(Atan, value);
		}

		[ELSynonym("Cosine")]
		public static double Cos(double value)
		{
			// Cos(60) works on π/3 radians and returns about 0.5.
			return Math.Cos(ToRad(value));
		}

		public static Series Cos(Series value)
		{
			return new SingleArgFunctionalSeries(Cos, value);
		}

		[ELSynonym("Tangent")]
		public static double Tan(double value)
		{
			return Math.Tan(ToRad(value));
		}

		public static Series Tan(Series value)
		{
			return new SingleArgFunctionalSeries(Tan, value);
		}

		[ELSynonym("CoTangent")]
		public static double CoTan(double value)
		{
			// At 0 degrees Math.Tan gives 0, so the result is positive infinity.
			return 1 / Math.Tan(ToRad(value));
		}

		public static Series CoTan(Series value)
		{
			return new SingleArgFunctionalSeries(CoTan, value);
		}

		[ELSynonym("Sine")]
		public static double Sin(double value)
		{
			return Math.Sin(ToRad(value));
		}

		public static Series Sin(Series value)
		{
			return new SingleArgFunctionalSeries(Sin, value);
		}

		private static double ToRad(double value)
		{
			// 30 degrees becomes 30 × π / 180, about 0.5236 radians.
			return (value * Math.PI) / 180d;
		}


		private static double ToDegree(double p)
		{
			return p * (180 / Math.PI);
		}
	}
}
