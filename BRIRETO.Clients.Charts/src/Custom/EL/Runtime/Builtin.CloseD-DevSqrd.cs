/*
 * Implements a set of built-in charting functions as Functor subclasses: closes taken from a
 * higher period, correlation and covariance measures, combinations, conditional counts, running
 * sums, bid and ask with a close fallback, session lookup and detrending. Each class stores its
 * inputs in the constructor. Initialize registers any helper functors and output holders with
 * Dependents. PerformCalculations writes the result into ret_value.Value. Series inputs are
 * indexed by bar offset, where [1] is the prior bar, as Cum's running sum and Correlation's
 * comparisons show. The array variants instead read elements 1 through Size. Several functions
 * report unusable input with sentinel results (-2 or -1), while the covariance functions raise a
 * runtime error instead.
 */
namespace BRIRETO.Clients.Charts.Custom.EL.Runtime
{
	public partial class Builtin
	{
		public partial class CloseD : Functor
		{
			/// <summary>
			/// Evaluates the OHLCPeriodsAgo dependent first, then reads oPeriodClose, one of the
			/// four holders handed to that dependent in Initialize. Keep this order so the returned
			/// close is the one the dependent just produced, not the value left from an earlier bar
			/// or the initial 0.
			/// </summary>
			protected override void PerformCalculations()
			{
				Value1 = (double)(double)(BRIRETO.Clients.Charts.TimeSeries.Series)ohlcperiodsago_1__periodsago__operiodopen__operiodhigh__operiodlow__operiodclose_;
				ret_value.Value = (double)(double)oPeriodClose;
			}
			
			/// <summary>
			/// Creates the four numeric holders and zeroes them before building OHLCPeriodsAgo, so
			/// the dependent receives existing objects to write into. The constant 1 passed as its
			/// first argument is the only thing that differs from CloseW (2), CloseM (3) and CloseY
			/// (4).
			/// </summary>
			protected override void Initialize()
			{
				oPeriodOpen = Dependents.Add<numeric>(new numeric());
				oPeriodOpen.Value = 0;
				oPeriodHigh = Dependents.Add<numeric>(new numeric());
				oPeriodHigh.Value = 0;
				oPeriodLow = Dependents.Add<numeric>(new numeric());
				oPeriodLow.Value = 0;
				oPeriodClose = Dependents.Add<numeric>(new numeric());
				oPeriodClose.Value = 0;
				ohlcperiodsago_1__periodsago__operiodopen__operiodhigh__operiodlow__operiodclose_ = Dependents.Add<Builtin.OHLCPeriodsAgo>(new Builtin.OHLCPeriodsAgo((BRIRETO.Clients.Charts.TimeSeries.Series)1, PeriodsAgo, oPeriodOpen, oPeriodHigh, oPeriodLow, oPeriodClose));
			}
		}
		/// <summary>
		/// Identical in structure to CloseD and CloseW. It passes the constant 3 as the first
		/// OHLCPeriodsAgo argument and returns the close holder filled by that dependent.
		/// </summary>
		[ELMutable]
		public class CloseM : Functor
		{
			private BRIRETO.Clients.Charts.TimeSeries.Series PeriodsAgo;
			private numeric oPeriodOpen;
			private numeric oPeriodHigh;
			private numeric oPeriodLow;
			private numeric oPeriodClose;
			private double Value1;
			private Builtin.OHLCPeriodsAgo ohlcperiodsago_3__periodsago__operiodopen__operiodhigh__operiodlow__operiodclose_;
			public CloseM(BRIRETO.Clients.Charts.TimeSeries.Series PeriodsAgo)
			{
				this.PeriodsAgo = PeriodsAgo;
			}
			
			/// <summary>
			/// Same two-step order as CloseD: evaluate the OHLCPeriodsAgo dependent, then return
			/// the close holder it was given.
			/// </summary>
			protected override void PerformCalculations()
			{
				Value1 = (double)(double)(BRIRETO.Clients.Charts.TimeSeries.Series)ohlcperiodsago_3__periodsago__operiodopen__operiodhigh__operiodlow__operiodclose_;
				ret_value.Value = (double)(double)oPeriodClose;
			}
			
			protected override void Initialize()
			{
				oPeriodOpen = Dependents.Add<numeric>(new numeric());
				oPeriodOpen.Value = 0;
				oPeriodHigh = Dependents.Add<numeric>(new numeric());
				oPeriodHigh.Value = 0;
				oPeriodLow = Dependents.Add<numeric>(new numeric());
				oPeriodLow.Value = 0;
				oPeriodClose = Dependents.Add<numeric>(new numeric());
				oPeriodClose.Value = 0;
				ohlcperiodsago_3__periodsago__operiodopen__operiodhigh__operiodlow__operiodclose_ = Dependents.Add<Builtin.OHLCPeriodsAgo>(new Builtin.OHLCPeriodsAgo((BRIRETO.Clients.Charts.TimeSeries.Series)3, PeriodsAgo, oPeriodOpen, oPeriodHigh, oPeriodLow, oPeriodClose));
			}
		}
		/// <summary>
		/// Same shape as CloseM, except that the constant handed to OHLCPeriodsAgo is 2.
		/// </summary>
		[ELMutable]
		public class CloseW : Functor
		{
			private BRIRETO.Clients.Charts.TimeSeries.Series PeriodsAgo;
			private numeric oPeriodOpen;
			private numeric oPeriodHigh;
			private numeric oPeriodLow;
			private numeric oPeriodClose;
			private double Value1;
			private Builtin.OHLCPeriodsAgo ohlcperiodsago_2__periodsago__operiodopen__operiodhigh__operiodlow__operiodclose_;
			public CloseW(BRIRETO.Clients.Charts.TimeSeries.Series PeriodsAgo)
			{
				this.PeriodsAgo = PeriodsAgo;
			}
			
			protected override void PerformCalculations()
			{
				Value1 = (double)(double)(BRIRETO.Clients.Charts.TimeSeries.Series)ohlcperiodsago_2__periodsago__operiodopen__operiodhigh__operiodlow__operiodclose_;
				ret_value.Value = (double)(double)oPeriodClose;
			}
			
			protected override void Initialize()
			{
				oPeriodOpen = Dependents.Add<numeric>(new numeric());
				oPeriodOpen.Value = 0;
				oPeriodHigh = Dependents.Add<numeric>(new numeric());
				oPeriodHigh.Value = 0;
				oPeriodLow = Dependents.Add<numeric>(new numeric());
				oPeriodLow.Value = 0;
				oPeriodClose = Dependents.Add<numeric>(new numeric());
				oPeriodClose.Value = 0;
				ohlcperiodsago_2__periodsago__operiodopen__operiodhigh__operiodlow__operiodclose_ = Dependents.Add<Builtin.OHLCPeriodsAgo>(new Builtin.OHLCPeriodsAgo((BRIRETO.Clients.Charts.TimeSeries.Series)2, PeriodsAgo, oPeriodOpen, oPeriodHigh, oPeriodLow, oPeriodClose));
			}
		}
		/// <summary>
		/// Same shape as CloseM, except that the constant handed to OHLCPeriodsAgo is 4.
		/// </summary>
		[ELMutable]
		public class CloseY : Functor
		{
			private BRIRETO.Clients.Charts.TimeSeries.Series PeriodsAgo;
			private numeric oPeriodOpen;
			private numeric oPeriodHigh;
			private numeric oPeriodLow;
			private numeric oPeriodClose;
			private double Value1;
			private Builtin.OHLCPeriodsAgo ohlcperiodsago_4__periodsago__operiodopen__operiodhigh__operiodlow__operiodclose_;
			public CloseY(BRIRETO.Clients.Charts.TimeSeries.Series PeriodsAgo)
			{
				this.PeriodsAgo = PeriodsAgo;
			}
			
			protected override void PerformCalculations()
			{
				Value1 = (double)(double)(BRIRETO.Clients.Charts.TimeSeries.Series)ohlcperiodsago_4__periodsago__operiodopen__operiodhigh__operiodlow__operiodclose_;
				ret_value.Value = (double)(double)oPeriodClose;
			}
			
			protected override void Initialize()
			{
				oPeriodOpen = Dependents.Add<numeric>(new numeric());
				oPeriodOpen.Value = 0;
				oPeriodHigh = Dependents.Add<numeric>(new numeric());
				oPeriodHigh.Value = 0;
				oPeriodLow = Dependents.Add<numeric>(new numeric());
				oPeriodLow.Value = 0;
				oPeriodClose = Dependents.Add<numeric>(new numeric());
				oPeriodClose.Value = 0;
				ohlcperiodsago_4__periodsago__operiodopen__operiodhigh__operiodlow__operiodclose_ = Dependents.Add<Builtin.OHLCPeriodsAgo>(new Builtin.OHLCPeriodsAgo((BRIRETO.Clients.Charts.TimeSeries.Series)4, PeriodsAgo, oPeriodOpen, oPeriodHigh, oPeriodLow, oPeriodClose));
			}
		}
		/// <summary>
		/// Computes the Pearson correlation coefficient between two series over the most recent
		/// Length bars, offsets 0 through Length-1. It works in two passes: first the two means,
		/// then the sums of squared and cross deviations.
		/// </summary>
		public class CoefficientR : Functor
		{
			private BRIRETO.Clients.Charts.TimeSeries.Series Indep;
			private BRIRETO.Clients.Charts.TimeSeries.Series Dep;
			private BRIRETO.Clients.Charts.TimeSeries.Series Length;
			private double AvgX;
			private double AvgY;
			private double SumDySqr;
			private double SumDxDy;
			private double SumDxSqr;
			private double Dy;
			private double Dx;
			private double R;
			private double Value1;
			private double Value2;
			public CoefficientR(BRIRETO.Clients.Charts.TimeSeries.Series Indep, BRIRETO.Clients.Charts.TimeSeries.Series Dep, BRIRETO.Clients.Charts.TimeSeries.Series Length)
			{
				this.Indep = Indep;
				this.Dep = Dep;
				this.Length = Length;
			}
			
			protected override void PerformCalculations()
			{
				// -2 is the sentinel for "no valid coefficient". It stays as the result when
				// Length is not positive, when either series has zero spread, or when rounding
				// pushes R outside [-1, 1].
				ret_value.Value = -2;
				if (Length > 0)
				{
					AvgX = 0;
					AvgY = 0;
					Value1 = 0;
					// First pass sums both series over the window, so the means can be taken
					// before any deviation is formed.
					while (Value1 <= Length - 1)
					{
						AvgX = (double)(double)(AvgX + Indep[(int)Value1]);
						AvgY = (double)(double)(AvgY + Dep[(int)Value1]);
						Value1++;
					}
					AvgX = (double)(double)(AvgX / Length);
					AvgY = (double)(double)(AvgY / Length);
					SumDxSqr = 0;
					SumDySqr = 0;
					SumDxDy = 0;
					Value1 = 0;
					// Second pass. Example: Indep 1,2,3 and Dep 2,4,6 give means 2 and 4, Dx
					// -1,0,1 and Dy -2,0,2, so SumDxSqr 2, SumDySqr 8 and SumDxDy 4.
					while (Value1 <= Length - 1)
					{
						Dx = (double)(double)(Indep[(int)Value1] - AvgX);
						Dy = (double)(double)(Dep[(int)Value1] - AvgY);
						SumDxSqr += MathEL.Square(Dx);
						SumDySqr += MathEL.Square(Dy);
						SumDxDy += Dx * Dy;
						Value1++;
					}
					// In the example above, Value2 is 16, its square root is 4, and R = 4/4 = 1.
					// If either series is flat, the product is 0 and the -2 sentinel remains.
					Value2 = SumDxSqr * SumDySqr;
					if (Value2 > 0)
					{
						R = SumDxDy / MathEL.SquareRoot(Value2);
						// The range test keeps floating-point results a hair beyond ±1 from being
						// reported; those cases leave -2.
						if ((R >= -1) && (R <= 1)) ret_value.Value = R;
					}
				}
			}
			
			/// <summary>
			/// Resets the accumulators once. PerformCalculations re-zeroes the sums and means
			/// itself on every call, so results do not depend on this reset.
			/// </summary>
			protected override void Initialize()
			{
				AvgX = 0;
				AvgY = 0;
				SumDySqr = 0;
				SumDxDy = 0;
				SumDxSqr = 0;
				Dy = 0;
				Dx = 0;
				R = 0;
			}
		}
		/// <summary>
		/// Array form of CoefficientR. It reads elements 1 through Size of each array rather than
		/// bar offsets, so element 0 is never used and each array must have at least Size+1
		/// elements.
		/// </summary>
		public class CoefficientRArray : Functor
		{
			private double[] IndepArray;
			private double[] DepArray;
			private BRIRETO.Clients.Charts.TimeSeries.Series Size;
			private double AvgX;
			private double AvgY;
			private double SumDySqr;
			private double SumDxDy;
			private double SumDxSqr;
			private double Dy;
			private double Dx;
			private double R;
			private double Value1;
			private double Value2;
			public CoefficientRArray(double[] IndepArray, double[] DepArray, BRIRETO.Clients.Charts.TimeSeries.Series Size)
			{
				this.IndepArray = IndepArray;
				this.DepArray = DepArray;
				this.Size = Size;
			}
			
			protected override void PerformCalculations()
			{
				ret_value.Value = -2;
				if (Size > 0) //no check for IndepArray and DepArray Length 
				{
					AvgX = 0;
					AvgY = 0;
					// Indexing starts at 1 and runs through Size inclusive, matching the
					// CovarArray and CorrelationArray conventions.
					Value1 = 1;
					while (Value1 <= Size)
					{
						AvgX = AvgX + (double)IndepArray[(int)Value1];
						AvgY = AvgY + (double)DepArray[(int)Value1];
						Value1++;
					}
					AvgX = (double)(double)(AvgX / Size);
					AvgY = (double)(double)(AvgY / Size);
					SumDxSqr = 0;
					SumDySqr = 0;
					SumDxDy = 0;
					Value1 = 1;
					while (Value1 <= Size)
					{
						Dx = (double)IndepArray[(int)Value1] - AvgX;
						Dy = (double)DepArray[(int)Value1] - AvgY;
						SumDxSqr += MathEL.Square(Dx);
						SumDySqr += MathEL.Square(Dy);
						SumDxDy += Dx * Dy;
						Value1++;
					}
					// Same zero-spread and range handling as CoefficientR: Value2 of 0, or R
					// outside [-1, 1], leaves -2.
					Value2 = SumDxSqr * SumDySqr;
					if (Value2 > 0)
					{
						R = SumDxDy / MathEL.SquareRoot(Value2);
						if ((R >= -1) && (R <= 1)) ret_value.Value = R;
					}
				}
			}
			
			protected override void Initialize()
			{
				AvgX = 0;
				AvgY = 0;
				SumDySqr = 0;
				SumDxDy = 0;
				SumDxSqr = 0;
				Dy = 0;
				Dx = 0;
				R = 0;
			}
		}
		/// <summary>
		/// Correlation of one series against its own bar position, so only the dependent series is
		/// supplied. The independent value for bar Counter ago is Length-1-Counter: the oldest bar
		/// in the window gets 0 and the current bar gets Length-1.
		/// </summary>
		public class CoefficientREasy : Functor
		{
			private BRIRETO.Clients.Charts.TimeSeries.Series Dep;
			private BRIRETO.Clients.Charts.TimeSeries.Series Length;
			private double AvgX;
			private double AvgY;
			private double SumDySqr;
			private double SumDxDy;
			private double SumDxSqr;
			private double Dy;
			private double Dx;
			private double R;
			private double Counter;
			private double ProdDxDySqr;
			public CoefficientREasy(BRIRETO.Clients.Charts.TimeSeries.Series Dep, BRIRETO.Clients.Charts.TimeSeries.Series Length)
			{
				this.Dep = Dep;
				this.Length = Length;
			}
			
			protected override void PerformCalculations()
			{
				ret_value.Value = -2;
				if (Length > 0)
				{
					// Mean of the positions 0 through Length-1. Example: Length 5 gives positions
					// 0..4 and AvgX 2.
					AvgX = (double)(double)(0.5 * (Length - 1));
					AvgY = 0;
					Counter = 0;
					while (Counter <= Length - 1)
					{
						AvgY = (double)(double)(AvgY + Dep[(int)Counter]);
						Counter++;
					}
					AvgY = (double)(double)(AvgY / Length);
					SumDxSqr = 0;
					SumDySqr = 0;
					SumDxDy = 0;
					Counter = 0;
					while (Counter <= Length - 1)
					{
						// With Length 5, the current bar (Counter 0) has Dx = 4-0-2 = 2 and the
						// oldest (Counter 4) has Dx = -2. A series that rises toward the current
						// bar therefore yields a positive R.
						Dx = (double)(double)(Length - 1 - Counter - AvgX);
						Dy = (double)(double)(Dep[(int)Counter] - AvgY);
						SumDxSqr += MathEL.Square(Dx);
						SumDySqr += MathEL.Square(Dy);
						SumDxDy += Dx * Dy;
						Counter++;
					}
					// A flat Dep makes this product 0, so the -2 sentinel is returned rather than
					// dividing by zero.
					ProdDxDySqr = SumDxSqr * SumDySqr;
					if (ProdDxDySqr > 0)
					{
						R = SumDxDy / MathEL.SquareRoot(ProdDxDySqr);
						if ((R >= -1) && (R <= 1)) ret_value.Value = R;
					}
				}
			}
			
			protected override void Initialize()
			{
				AvgX = 0;
				AvgY = 0;
				SumDySqr = 0;
				SumDxDy = 0;
				SumDxSqr = 0;
				Dy = 0;
				Dx = 0;
				R = 0;
				Counter = 0;
				ProdDxDySqr = 0;
			}
		}
		/// <summary>
		/// Number of ways to choose NumChosen items from Num, computed as Num! / (Num-k)! / k! from
		/// three Factorial dependents built in Initialize.
		/// </summary>
		[ELMutable]
		public class Combination : Functor
		{
			private BRIRETO.Clients.Charts.TimeSeries.Series Num;
			private BRIRETO.Clients.Charts.TimeSeries.Series NumChosen;
			private Builtin.Factorial factorial_num_;
			private Builtin.Factorial factorial__num_Minus_intportion_numchosen___;
			private Builtin.Factorial factorial_numchosen_;
			public Combination(BRIRETO.Clients.Charts.TimeSeries.Series Num, BRIRETO.Clients.Charts.TimeSeries.Series NumChosen)
			{
				this.Num = Num;
				this.NumChosen = NumChosen;
			}
			
			protected override void PerformCalculations()
			{
				// Example: Num 5 and NumChosen 2 give 120 / 6 / 2 = 10. A NumChosen below 1, or
				// larger than Num, returns -1 without using the factorial values.
				if ((NumChosen >= 1) && (Num >= NumChosen)) ret_value.Value = (double)(double)(((BRIRETO.Clients.Charts.TimeSeries.Series)factorial_num_ / (BRIRETO.Clients.Charts.TimeSeries.Series)factorial__num_Minus_intportion_numchosen___) / (BRIRETO.Clients.Charts.TimeSeries.Series)factorial_numchosen_);
				else ret_value.Value = -1;
			}
			
			protected override void Initialize()
			{
				factorial_num_ = Dependents.Add<Builtin.Factorial>(new Builtin.Factorial(Num));
				// Only this middle factorial truncates NumChosen with IntPortion. Num and
				// NumChosen are passed unchanged to the other two.
				factorial__num_Minus_intportion_numchosen___ = Dependents.Add<Builtin.Factorial>(new Builtin.Factorial(Num - MathEL.IntPortion(NumChosen)));
				factorial_numchosen_ = Dependents.Add<Builtin.Factorial>(new Builtin.Factorial(NumChosen));
			}
		}
		/// <summary>
		/// Directional agreement measure: counts the bars in the window where both series moved the
		/// same way from the prior bar, then maps that share onto -1..1.
		/// </summary>
		public class Correlation : Functor
		{
			private BRIRETO.Clients.Charts.TimeSeries.Series Indep;
			private BRIRETO.Clients.Charts.TimeSeries.Series Dep;
			private BRIRETO.Clients.Charts.TimeSeries.Series Length;
			private double Matches;
			private double Value1;
			public Correlation(BRIRETO.Clients.Charts.TimeSeries.Series Indep, BRIRETO.Clients.Charts.TimeSeries.Series Dep, BRIRETO.Clients.Charts.TimeSeries.Series Length)
			{
				this.Indep = Indep;
				this.Dep = Dep;
				this.Length = Length;
			}
			
			protected override void PerformCalculations()
			{
				if (Length > 0)
				{
					Matches = 0;
					Value1 = 0;
					while (Value1 <= Length - 1)
					{
						// The comparison builds a series whose value at offset Value1 tells
						// whether both inputs rose or held (>=), or both fell, against their own
						// prior bar at that offset. Ties count as up moves, so two flat series
						// match.
						if ((((Indep >= Indep[1]) & (Dep >= Dep[1])) | ((Indep < Indep[1]) & (Dep < Dep[1])))[(int)Value1] != 0) Matches++;
						Value1++;
					}
					// Maps the match fraction to [-1, 1]. Example: Length 4 with 3 matches gives
					// 2*3/4 - 1 = 0.5; all matches gives 1 and none gives -1. A non-positive
					// Length returns -2.
					ret_value.Value = (double)(double)((2 * Matches / Length) - 1);
				}
				else ret_value.Value = -2;
			}
			
			protected override void Initialize()
			{
				Matches = 0;
			}
		}
		/// <summary>
		/// Array form of Correlation. It compares element i with element i+1 for i from 1 to Size,
		/// treating the higher index as the earlier value.
		/// </summary>
		public class CorrelationArray : Functor
		{
			private double[] IndepArray;
			private double[] DepArray;
			private BRIRETO.Clients.Charts.TimeSeries.Series Size;
			private double Matches;
			private double Value1;
			public CorrelationArray(double[] IndepArray, double[] DepArray, BRIRETO.Clients.Charts.TimeSeries.Series Size)
			{
				this.IndepArray = IndepArray;
				this.DepArray = DepArray;
				this.Size = Size;
			}
			
			protected override void PerformCalculations()
			{
				// Element Size+1 is read, so each array length must exceed Size+1. Example: Size 3
				// needs arrays of at least 5 elements (indices 0..4). Otherwise -2 is returned.
				if ((Size > 0) && (Size + 1 < IndepArray.Length) && (Size + 1 < DepArray.Length))
				{
					Matches = 0;
					Value1 = 1;
					while (Value1 <= Size)
					{
						// Same rule as Correlation: both greater than or equal to the next
						// element, or both strictly less, counts as a match.
						if (((IndepArray[(int)Value1] >= IndepArray[(int)(Value1 + 1)]) && (DepArray[(int)Value1] >= DepArray[(int)(Value1 + 1)])) || ((IndepArray[(int)Value1] < IndepArray[(int)(Value1 + 1)]) && (DepArray[(int)Value1] < DepArray[(int)(Value1 + 1)]))) Matches++;
						Value1++;
					}
					// Same mapping as Correlation: matches over Size, scaled to the range -1 to 1.
					ret_value.Value = (double)(double)((2 * Matches / Size) - 1);
				}
				else ret_value.Value = -2;
			}
			
			protected override void Initialize()
			{
				Matches = 0;
			}
		}
		/// <summary>
		/// Counts how many of the last Length bars have a nonzero Test value. A Length of 0 or less
		/// skips the loop and returns 0.
		/// </summary>
		public class CountIf : Functor
		{
			private BRIRETO.Clients.Charts.TimeSeries.Series Test;
			private BRIRETO.Clients.Charts.TimeSeries.Series Length;
			private double Sum;
			private double Value1;
			public CountIf(BRIRETO.Clients.Charts.TimeSeries.Series Test, BRIRETO.Clients.Charts.TimeSeries.Series Length)
			{
				this.Test = Test;
				this.Length = Length;
			}
			
			protected override void PerformCalculations()
			{
				Sum = 0;
				Value1 = 0;
				while (Value1 <= Length - 1)
				{
					if (Test[(int)Value1] != 0) Sum++;
					Value1++;
				}
				ret_value.Value = Sum;
			}
			
			protected override void Initialize()
			{
				Sum = 0;
			}
		}
		/// <summary>
		/// Population covariance of two series over Length bars. It divides by Length, not
		/// Length-1, and takes the means from Average dependents over the same Length.
		/// </summary>
		[ELMutable]
		public class Covar : Functor
		{
			private BRIRETO.Clients.Charts.TimeSeries.Series Indep;
			private BRIRETO.Clients.Charts.TimeSeries.Series Dep;
			private BRIRETO.Clients.Charts.TimeSeries.Series Length;
			private double IndepMean;
			private double DepMean;
			private double Sum;
			private Builtin.Average average_indep__length_;
			private Builtin.Average average_dep__length_;
			private double Value1;
			public Covar(BRIRETO.Clients.Charts.TimeSeries.Series Indep, BRIRETO.Clients.Charts.TimeSeries.Series Dep, BRIRETO.Clients.Charts.TimeSeries.Series Length)
			{
				this.Indep = Indep;
				this.Dep = Dep;
				this.Length = Length;
			}
			
			protected override void PerformCalculations()
			{
				if (Length > 0)
				{
					// The means come from the Average dependents built in Initialize, so they
					// cover the same series and Length as the loop below.
					IndepMean = (double)(BRIRETO.Clients.Charts.TimeSeries.Series)average_indep__length_;
					DepMean = (double)(BRIRETO.Clients.Charts.TimeSeries.Series)average_dep__length_;
					Sum = 0;
					Value1 = 0;
					while (Value1 <= Length - 1)
					{
						Sum = (double)(double)(Sum + ((Indep[(int)Value1] - IndepMean) * (Dep[(int)Value1] - DepMean)));
						Value1++;
					}
					// Dividing by Length gives the population form. Example: deviations products
					// summing to 6 over Length 3 give 2.
					ret_value.Value = (double)(double)(Sum / Length);
				}
				else Builtin.RaiseRunTimeError("Length input to Covar function must be > 0");
			}
			
			protected override void Initialize()
			{
				IndepMean = 0;
				DepMean = 0;
				Sum = 0;
				average_indep__length_ = Dependents.Add<Builtin.Average>(new Builtin.Average(Indep, Length));
				average_dep__length_ = Dependents.Add<Builtin.Average>(new Builtin.Average(Dep, Length));
			}
		}
		/// <summary>
		/// Array form of Covar. It reads elements 1 through Size and takes the means from
		/// AverageArray dependents over the same arrays and Size.
		/// </summary>
		[ELMutable]
		public class CovarArray : Functor
		{
			private double[] IndepArray;
			private double[] DepArray;
			private BRIRETO.Clients.Charts.TimeSeries.Series Size;
			private double IndepMean;
			private double DepMean;
			private double Sum;
			private Builtin.AverageArray averagearray_indeparray__size_;
			private Builtin.AverageArray averagearray_deparray__size_;
			private double Value1;
			public CovarArray(double[] IndepArray, double[] DepArray, BRIRETO.Clients.Charts.TimeSeries.Series Size)
			{
				this.IndepArray = IndepArray;
				this.DepArray = DepArray;
				this.Size = Size;
			}
			
			protected override void PerformCalculations()
			{
				// Element Size is read, so each array length must exceed Size. Example: Size 3
				// needs at least 4 elements. Any failing condition raises the runtime error below
				// instead of returning a value.
				if ((Size > 0) && (Size < IndepArray.Length) && (Size < DepArray.Length))
				{
					IndepMean = (double)(BRIRETO.Clients.Charts.TimeSeries.Series)averagearray_indeparray__size_;
					DepMean = (double)(BRIRETO.Clients.Charts.TimeSeries.Series)averagearray_deparray__size_;
					Sum = 0;
					// Starts at 1, consistent with the other array functions here, which never
					// read element 0.
					Value1 = 1;
					while (Value1 <= Size)
					{
						Sum += (IndepArray[(int)Value1] - IndepMean) * (DepArray[(int)Value1] - DepMean);
						Value1++;
					}
					ret_value.Value = (double)(double)(Sum / Size);
				}
				else Builtin.RaiseRunTimeError("Check Size input to CovarArray func-see CovarArray code");
			}
			
			protected override void Initialize()
			{
				IndepMean = 0;
				DepMean = 0;
				Sum = 0;
				averagearray_indeparray__size_ = Dependents.Add<Builtin.AverageArray>(new Builtin.AverageArray(IndepArray, Size));
				averagearray_deparray__size_ = Dependents.Add<Builtin.AverageArray>(new Builtin.AverageArray(DepArray, Size));
			}
		}
		/// <summary>
		/// Covariance of a series against bar position. The position of the bar Counter ago is
		/// taken as Length-Counter, and IndepMean is set to (Length-1)/2. Only the dependent
		/// series' mean comes from an Average dependent.
		/// </summary>
		[ELMutable]
		public class CovarEasy : Functor
		{
			private BRIRETO.Clients.Charts.TimeSeries.Series Dep;
			private BRIRETO.Clients.Charts.TimeSeries.Series Length;
			private double IndepMean;
			private double DepMean;
			private double Sum;
			private double Counter;
			private Builtin.Average average_dep__length_;
			public CovarEasy(BRIRETO.Clients.Charts.TimeSeries.Series Dep, BRIRETO.Clients.Charts.TimeSeries.Series Length)
			{
				this.Dep = Dep;
				this.Length = Length;
			}
			
			protected override void PerformCalculations()
			{
				if (Length > 0)
				{
					// Example: Length 5 gives IndepMean 2.
					IndepMean = (double)(double)(0.5 * (Length - 1));
					DepMean = (double)(BRIRETO.Clients.Charts.TimeSeries.Series)average_dep__length_;
					Sum = 0;
					Counter = 0;
					while (Counter <= Length - 1)
					{
						// For Length 5, the current bar (Counter 0) uses position 5 and the oldest
						// (Counter 4) uses position 1, each less IndepMean.
						Sum = (double)(double)(Sum + ((Length - Counter - IndepMean) * (Dep[(int)Counter] - DepMean)));
						Counter++;
					}
					ret_value.Value = (double)(double)(Sum / Length);
				}
				else Builtin.RaiseRunTimeError("Length input to CovarEasy function must be > 0");
			}
			
			protected override void Initialize()
			{
				IndepMean = 0;
				DepMean = 0;
				Sum = 0;
				Counter = 0;
				average_dep__length_ = Dependents.Add<Builtin.Average>(new Builtin.Average(Dep, Length));
			}
		}
		/// <summary>
		/// Scales the ADXR and volatility outputs of a DirMovement dependent by a constant K. K is
		/// fixed once in Initialize from the instrument's big point value, the margin and the
		/// commission.
		/// </summary>
		[ELMutable]
		public class CSI : Functor
		{
			private BRIRETO.Clients.Charts.TimeSeries.Series MyMargin;
			private BRIRETO.Clients.Charts.TimeSeries.Series MyCommission;
			private BRIRETO.Clients.Charts.TimeSeries.Series Length;
			private numeric oDMIPlus;
			private numeric oDMIMinus;
			private numeric oDMI;
			private numeric oADX;
			private numeric oADXR;
			private numeric oVolty;
			/// <summary>
			/// Computed only in Initialize, so later changes to MyMargin or MyCommission do not
			/// alter it.
			/// </summary>
			private double K;
			private double Value1;
			private Builtin.DirMovement dirmovement_h__l__c__length__odmiplus__odmiminus__odmi__oadx__oadxr__ovolty_;
			public CSI(BRIRETO.Clients.Charts.TimeSeries.Series MyMargin, BRIRETO.Clients.Charts.TimeSeries.Series MyCommission, BRIRETO.Clients.Charts.TimeSeries.Series Length)
			{
				this.MyMargin = MyMargin;
				this.MyCommission = MyCommission;
				this.Length = Length;
			}
			
			protected override void PerformCalculations()
			{
				Value1 = (double)(double)(BRIRETO.Clients.Charts.TimeSeries.Series)dirmovement_h__l__c__length__odmiplus__odmiminus__odmi__oadx__oadxr__ovolty_;
				// Evaluating the DirMovement dependent first fills oADXR and oVolty, which were
				// passed to it as output holders. The product therefore uses this bar's values.
				ret_value.Value = (double)(((BRIRETO.Clients.Charts.TimeSeries.Series)oADXR * (BRIRETO.Clients.Charts.TimeSeries.Series)oVolty) * K);
			}
			
			protected override void Initialize()
			{
				oDMIPlus = Dependents.Add<numeric>(new numeric());
				oDMIPlus.Value = 0;
				oDMIMinus = Dependents.Add<numeric>(new numeric());
				oDMIMinus.Value = 0;
				oDMI = Dependents.Add<numeric>(new numeric());
				oDMI.Value = 0;
				oADX = Dependents.Add<numeric>(new numeric());
				oADX.Value = 0;
				oADXR = Dependents.Add<numeric>(new numeric());
				oADXR.Value = 0;
				oVolty = Dependents.Add<numeric>(new numeric());
				oVolty.Value = 0;
				// Example: BigPointValue 50, MyMargin 100, MyCommission 0 give sqrt(100) = 10, 10
				// * 150 = 1500, and 50 / 1500 * 100 ≈ 3.33.
				K = (double)(double)((Indicator.BigPointValue / (MathEL.SquareRoot(MyMargin) * (150 + MyCommission))) * 100);
				dirmovement_h__l__c__length__odmiplus__odmiminus__odmi__oadx__oadxr__ovolty_ = Dependents.Add<Builtin.DirMovement>(new Builtin.DirMovement(Indicator.High, Indicator.Low, Indicator.Close, Length, oDMIPlus, oDMIMinus, oDMI, oADX, oADXR, oVolty));
			}
		}
		/// <summary>
		/// Running total of Price: each bar adds the current Price to this function's own output
		/// from the prior bar.
		/// </summary>
		[ELHistoryUsedAttribute]
		public class Cum : Functor
		{
			private BRIRETO.Clients.Charts.TimeSeries.Series Price;
			public Cum(BRIRETO.Clients.Charts.TimeSeries.Series Price)
			{
				this.Price = Price;
			}
			
			protected override void PerformCalculations()
			{
				// ret_value[1] is this function's result one bar back, so the series accumulates
				// from bar to bar.
				ret_value.Value = (double)(double)(ret_value[1] + Price);
			}
			
			protected override void Initialize()
			{
			}
		}
		/// <summary>
		/// Returns the inside ask when the application reports real-time calculation (RealTimeCalc
		/// equal to 1); any other value falls back to the bar close.
		/// </summary>
		public class CurrentAsk : Functor
		{
			public CurrentAsk()
			{
			}
			
			protected override void PerformCalculations()
			{
				if (Indicator.AppInfo.Get<int>(Indicator.AppInfo.RealTimeCalc) == 1) ret_value.Value = Indicator.InsideAsk;
				else ret_value.Value = (double)(double)Indicator.Close;
			}
			
			protected override void Initialize()
			{
			}
		}
		/// <summary>
		/// Mirror of CurrentAsk for the bid side: inside bid when RealTimeCalc is 1, otherwise the
		/// bar close.
		/// </summary>
		public class CurrentBid : Functor
		{
			public CurrentBid()
			{
			}
			
			protected override void PerformCalculations()
			{
				if (Indicator.AppInfo.Get<int>(Indicator.AppInfo.RealTimeCalc) == 1) ret_value.Value = Indicator.InsideBid;
				else ret_value.Value = (double)(double)Indicator.Close;
			}
			
			protected override void Initialize()
			{
			}
		}
		/// <summary>
		/// Finds which session of the chosen session type contains the current bar. Session start
		/// and end points are converted once into minutes into the week; each bar's own
		/// minutes-into-week is then compared against that table.
		/// </summary>
		[ELMutable]
		public class CurrentSession : Functor
		{
			private BRIRETO.Clients.Charts.TimeSeries.Series SessionType;
			/// <summary>
			/// Guards the one-time table fill in PerformCalculations. Initialize resets it to
			/// false.
			/// </summary>
			private bool Initialized;
			private double MySessionCount;
			private double BarLocation;
			private double BT;
			/// <summary>
			/// Indexed [session type, session number], with session numbers starting at 1.
			/// SessionEnd uses the same layout.
			/// </summary>
			private double[,] SessionStart;
			private double[,] SessionEnd;
			private double Value1;
			private double Value2;
			private Builtin.MinutesIntoWeek minutesintoweek_sessionstartday_value1__value2___sessionstarttime_value1__value2__;
			private Builtin.MinutesIntoWeek minutesintoweek_sessionendday_value1__value2___sessionendtime_value1__value2__;
			private Builtin.MinutesIntoWeek minutesintoweek_dayofweek_date___time_;
			public CurrentSession(BRIRETO.Clients.Charts.TimeSeries.Series SessionType)
			{
				this.SessionType = SessionType;
			}
			
			protected override void PerformCalculations()
			{
				ret_value.Value = -1;
				// First call only: fills the start and end tables for session types 0 and 1, and
				// records the bar type used by the boundary rule below.
				if (!Initialized)
				{
					Value1 = 0;
					while (Value1 <= 1)
					{
						MySessionCount = Indicator.SessionCount((int)Value1);
						Value2 = 1;
						while (Value2 <= MySessionCount)
						{
							SessionStart[(int)Value1, (int)Value2] = (double)(BRIRETO.Clients.Charts.TimeSeries.Series)minutesintoweek_sessionstartday_value1__value2___sessionstarttime_value1__value2__;
							SessionEnd[(int)Value1, (int)Value2] = (double)(BRIRETO.Clients.Charts.TimeSeries.Series)minutesintoweek_sessionendday_value1__value2___sessionendtime_value1__value2__;
							Value2++;
						}
						Value1++;
					}
					Initialized = true;
					BT = (double)Indicator.BarType;
				}
				// The bar's own position in minutes into the week, comparable with the table
				// entries.
				BarLocation = (double)(BRIRETO.Clients.Charts.TimeSeries.Series)minutesintoweek_dayofweek_date___time_;
				MySessionCount = Indicator.SessionCount((int)SessionType);
				Value1 = 1;
				while (Value1 <= MySessionCount)
				{
					// A bar matches when it lies after the session start and at or before its end.
					// When BT is 0, a bar exactly at the start also matches. If no session
					// matches, the result stays -1.
					if (((BarLocation > SessionStart[(int)SessionType, (int)Value1]) || ((BT == 0) && (BarLocation >= SessionStart[(int)SessionType, (int)Value1]))) && (BarLocation <= SessionEnd[(int)SessionType, (int)Value1]))
					{
						ret_value.Value = Value1;
						// Forces the loop to stop after this pass, so the first matching session
						// number is the one returned.
						Value1 = MySessionCount;
					}
					Value1++;
				}
			}
			
			protected override void Initialize()
			{
				Initialized = false;
				MySessionCount = 0;
				BarLocation = 0;
				BT = 0;
				SessionStart = ArrayEL.Create<double>(1, 50, 0);
				SessionEnd = ArrayEL.Create<double>(1, 50, 0);
				minutesintoweek_sessionstartday_value1__value2___sessionstarttime_value1__value2__ = Dependents.Add<Builtin.MinutesIntoWeek>(new Builtin.MinutesIntoWeek((BRIRETO.Clients.Charts.TimeSeries.Series)Indicator.SessionStartDay((int)Value1, (int)Value2), (BRIRETO.Clients.Charts.TimeSeries.Series)Indicator.SessionStartTime(Value1, Value2)));
				minutesintoweek_sessionendday_value1__value2___sessionendtime_value1__value2__ = Dependents.Add<Builtin.MinutesIntoWeek>(new Builtin.MinutesIntoWeek((BRIRETO.Clients.Charts.TimeSeries.Series)Indicator.SessionEndDay((int)Value1, (int)Value2), (BRIRETO.Clients.Charts.TimeSeries.Series)Indicator.SessionEndTime(Value1, Value2)));
				minutesintoweek_dayofweek_date___time_ = Dependents.Add<Builtin.MinutesIntoWeek>(new Builtin.MinutesIntoWeek((BRIRETO.Clients.Charts.TimeSeries.Series)DateTimeEL.DayOfWeek((int)Indicator.Date), (BRIRETO.Clients.Charts.TimeSeries.Series)Indicator.Time));
			}
		}
		/// <summary>
		/// Subtracts from Price the Length-bar Average taken Offset bars back, so the reference
		/// average is centred roughly half a window behind the current bar.
		/// </summary>
		[ELMutable]
		[ELHistoryUsedAttribute]
		public class Detrend : Functor
		{
			private BRIRETO.Clients.Charts.TimeSeries.Series Price;
			private BRIRETO.Clients.Charts.TimeSeries.Series Length;
			private double Offset;
			private Builtin.Average average_price__length_;
			public Detrend(BRIRETO.Clients.Charts.TimeSeries.Series Price, BRIRETO.Clients.Charts.TimeSeries.Series Length)
			{
				this.Price = Price;
				this.Length = Length;
			}
			
			protected override void PerformCalculations()
			{
				// Example: Length 10 gives Offset 6. Length 5 gives 3.5, which the (int) cast
				// below truncates to 3.
				Offset = (double)(double)((Length * 0.5) + 1);
				// Indexing the Average dependent by Offset reads its value from that many bars
				// ago, not its current value.
				ret_value.Value = (double)(double)(Price - average_price__length_[(int)Offset]);
			}
			
			protected override void Initialize()
			{
				Offset = 0;
				average_price__length_ = Dependents.Add<Builtin.Average>(new Builtin.Average(Price, Length));
			}
		}
		[ELMutable]
		public partial class DevSqrd : Functor
		{
			private BRIRETO.Clients.Charts.TimeSeries.Series Price;
			private BRIRETO.Clients.Charts.TimeSeries.Series Length;
			private double Sum;
			private double Mean;
			private Builtin.Average average_price__length_;
			private double Value1;
			/// <summary>
			/// Only stores the price series and window length. Building dependents and computing
			/// the result are not part of construction.
			/// </summary>
			public DevSqrd(BRIRETO.Clients.Charts.TimeSeries.Series Price, BRIRETO.Clients.Charts.TimeSeries.Series Length)
			{
				this.Price = Price;
				this.Length = Length;
			}
		}

	}
}
