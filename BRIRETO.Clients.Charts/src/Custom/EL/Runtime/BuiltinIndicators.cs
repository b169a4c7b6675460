// This file contains the code for EL builtin functions that are also indicators.

using BRIRETO.Clients.Charts;
using BRIRETO.Clients.Charts.TimeSeries;

namespace BRIRETO.Clients.Charts.Custom.EL.Runtime
{
  public partial class Builtin
  {
    public partial class ExtremesFC : Functor
    {
      /// <summary>
      /// Only stores the inputs; the starting state is set in Initialize before the first
      /// calculation. oExtremeVal and oExtremeBarRaw are output holders, and this functor writes
      /// its results into them on every bar.
      /// </summary>
      public ExtremesFC(Series Price, Series Length, Series HiLo, numeric oExtremeVal, numeric oExtremeBarRaw)
      {
        this.Price = Price;
        this.Length = Length;
        this.HiLo = HiLo;
        this.oExtremeVal = oExtremeVal;
        this.oExtremeBarRaw = oExtremeBarRaw;
      }

      /// <summary>
      /// Keeps a running extreme of Price over the last Length bars without rescanning every bar.
      /// MyVal holds the extreme and MyBar holds how many bars ago it occurred. A full rescan
      /// happens only on the first bar or when the held extreme has aged out of the window. Example
      /// with Length 3, HiLo 1 and prices 12, 11, 9, 8: 12 becomes the extreme, then ages to 1 and
      /// 2. On the bar with 8 its age reaches 3, and the rescan finds 11 at offset 2.
      /// </summary>
      protected override void PerformCalculations()
      {
        // This branch runs on the first bar, or when the current Price does not reach the held
        // extreme: below it for HiLo 1, above it for HiLo -1. When Price equals MyVal the else
        // branch runs, so the newest bar takes over the extreme.
        if (Indicator.CurrentBar == 1 ||
                    (((HiLo == 1) && (Price < MyVal)) || ((HiLo == -1) && (Price > MyVal))))
        {
          // The held extreme is now one bar older.
          MyBar++;
          // Once the age reaches Length, the held extreme has left the window and must be found
          // again. Initialize sets MyBar to Length - 1 so that this test passes on the first bar.
          if (MyBar >= Length)
          {
            // The rescan starts with the current bar as candidate at offset 0. It then checks
            // offsets 1 through Length - 1, so the window covers exactly Length bars.
            MyVal = Price;
            MyBar = 0;
            Value1 = 1;
            while (Value1 <= Length - 1)
            {
              // The comparison is strict, so among equal values the most recent bar in the window
              // is kept.
              if (((HiLo == 1) && (Price[(int)(Value1)] > MyVal)) || ((HiLo == -1) && (Price[(int)(Value1)] < MyVal)))
              {
                // Value1 is a double used as the look-back offset; it is cast to int to index the
                // Series.
                MyVal = Price[(int)(Value1)];
                MyBar = Value1;
              }
              Value1 = Value1 + 1;
            }
          }
        }
        else
        {
          // The current Price beats or ties the extreme, so it becomes the new extreme at age 0
          // with no scan needed.
          MyVal = Price;
          MyBar = 0;
        }
        // Results reach callers only through these two output holders. Wrappers such as HighestFC
        // and FastHighestBar read them after evaluating this functor.
        oExtremeVal.Value = MyVal;
        oExtremeBarRaw.Value = MyBar;
        // The return value is a constant 1; callers read the outputs rather than this value.
        ret_value.Value = 1;
      }

      protected override void Initialize()
      {
        MyVal = 0;
        // Starting the age at Length - 1 forces the first bar through the rescan path, because
        // MyBar++ makes it equal Length.
        MyBar = Length - 1;
      }
      
    }

		/// <summary>
		/// Returns the factorial of the integer part of Num, computed by repeated multiplication in
		/// a double. A negative Num returns -1.
		/// </summary>
		public class Factorial : Functor
		{
			private Series Num;
			private double Result;

			private double Value1;

			public Factorial(Series Num)
			{
				this.Num = Num;
			}

			protected override void PerformCalculations()
			{
				// Negative inputs skip the loop and return -1 as a marker value.
				if (Num >= 0)
				{
					Result = 1;
					// Fractional input is reduced to whatever MathEL.IntPortion returns, so for
					// example 4.7 is treated as 4.
					Value1 = MathEL.IntPortion(Num);
					// Multiplies down from Value1 to 2. For Num 4 this gives 4*3*2 = 24. For 0 or
					// 1 the loop never runs and Result stays 1. Because Result is a double, very
					// large inputs reach infinity rather than wrapping.
					while (Value1 >= 2)
					{
						Result = Result * Value1;
						Value1 = Value1 - 1;
					}
					ret_value.Value = Result;
				}
				else
					ret_value.Value = -1;
			}

			protected override void Initialize()
			{
				Result = 0;
			}

		}

		/// <summary>
		/// WARNING, history used.  Use on a limited basis only.
		/// </summary>
		[ELHistoryUsed]
    public class FastD : Functor
    {
      /// <summary>
      /// StochLength is passed through unchanged to the StochasticExp child, together with the
      /// chart's own High, Low and Close.
      /// </summary>
      private Series StochLength;
      private numeric oFastD, oSlowD;

      private double Value1;

      private Builtin.StochasticExp stochasticexp_high__low__close__stochlength__3__3__ofastd__oslowd_;



      public FastD(Series StochLength)
      {
        this.StochLength = StochLength;
      }

      protected override void PerformCalculations()
      {
        // The child's own return value is stored in Value1 and not used further. The figure FastD
        // returns is the oFastD output holder, which is handed to StochasticExp in Initialize.
        Value1 = stochasticexp_high__low__close__stochlength__3__3__ofastd__oslowd_;
        ret_value.Value = oFastD;
      }

      protected override void Initialize()
      {
        // Both output holders must exist before the StochasticExp child is built, because they are
        // constructor arguments. The order of these statements therefore matters.
        oFastD = Dependents.Add(new numeric());
        oFastD.Value = 0;
        oSlowD = Dependents.Add(new numeric());
        oSlowD.Value = 0;
        // The literal 3s are fixed arguments of this wrapper, so callers of FastD cannot change
        // them. The oSlowD output is created but not read here.
        stochasticexp_high__low__close__stochlength__3__3__ofastd__oslowd_ = Dependents.Add(new StochasticExp(Indicator.High, Indicator.Low, Indicator.Close, StochLength, (Series)3, (Series)3, oFastD, oSlowD));
      }
      
    }

		/// <summary>
		/// WARNING, history used.  Use on a limited basis only.
		/// </summary>
		[ELHistoryUsed]
    public class FastDCustom : Functor
    {
      private Series PriceH, PriceL, PriceC, StochLength;
      private numeric oFastD, oSlowD;

      private double Value1;

      /// <summary>
      /// Same as FastD, except that the caller supplies the high, low and close series instead of
      /// using the chart's own.
      /// </summary>
      private Builtin.StochasticExp stochasticexp_priceh__pricel__pricec__stochlength__3__3__ofastd__oslowd_;



      public FastDCustom(Series PriceH, Series PriceL, Series PriceC, Series StochLength)
      {
        this.PriceH = PriceH;
        this.PriceL = PriceL;
        this.PriceC = PriceC;
        this.StochLength = StochLength;
      }

      protected override void PerformCalculations()
      {
        Value1 = stochasticexp_priceh__pricel__pricec__stochlength__3__3__ofastd__oslowd_;
        // Returns the oFastD output holder, not the child's return value captured in Value1.
        ret_value.Value = oFastD;
      }

      protected override void Initialize()
      {
        oFastD = Dependents.Add(new numeric());
        oFastD.Value = 0;
        oSlowD = Dependents.Add(new numeric());
        oSlowD.Value = 0;
        // The output holders are created first because the StochasticExp constructor receives
        // them.
        stochasticexp_priceh__pricel__pricec__stochlength__3__3__ofastd__oslowd_ = Dependents.Add(new StochasticExp(PriceH, PriceL, PriceC, StochLength, (Series)3, (Series)3, oFastD, oSlowD));
      }
      
    }

		/// <summary>
		/// WARNING, history used.  Use on a limited basis only.
		/// </summary>
		[ELMutable]
    [ELHistoryUsed]
    public class FastDCustomOrig : Functor
    {
      /// <summary>
      /// Computes a smoothed stochastic directly. It averages close minus the lowest low, and
      /// separately averages the high-low range, over SmoothingLength bars.
      /// </summary>
      private Series PriceH, PriceL, PriceC, StochLength, SmoothingLength;

      private double Num, Den;

      private Builtin.Lowest lowest_pricel__stochlength_;
      private Builtin.Average average__pricec_Minus_lowest_pricel__stochlength____smoothinglength_;
      private Builtin.Highest highest_priceh__stochlength_;
      /// <summary>
      /// A second Lowest instance over the same inputs feeds the denominator, separate from the one
      /// used in the numerator.
      /// </summary>
      private Builtin.Lowest lowest_pricel__stochlength__1;
      private Builtin.Average average__highest_priceh__stochlength__Minus_lowest_pricel__stochlength____smoothinglength_;

      public FastDCustomOrig(Series PriceH, Series PriceL, Series PriceC, Series StochLength, Series SmoothingLength)
      {
        this.PriceH = PriceH;
        this.PriceL = PriceL;
        this.PriceC = PriceC;
        this.StochLength = StochLength;
        this.SmoothingLength = SmoothingLength;
      }

      /// <summary>
      /// The ratio of the two averages is scaled to a percentage. Example: a numerator average of 3
      /// over a denominator average of 6 gives 50.
      /// </summary>
      protected override void PerformCalculations()
      {
        Num = average__pricec_Minus_lowest_pricel__stochlength____smoothinglength_;
        Den = average__highest_priceh__stochlength__Minus_lowest_pricel__stochlength____smoothinglength_;
        // A zero or negative smoothed range returns 0 instead of dividing by it.
        if (Den > 0)
          ret_value.Value = (Num / Den) * 100.0;
        else
          ret_value.Value = 0;
      }

      protected override void Initialize()
      {
        Num = 0;
        Den = 0;
        // Each Lowest/Highest child is added before the Average built from it, because the
        // Average's input expression uses that child cast to a Series.
        lowest_pricel__stochlength_ = (Builtin.Lowest)Dependents.Add(new Lowest(PriceL, StochLength));
        // Subtracting the Lowest child from PriceC builds a series expression, and the Average
        // smooths that expression over SmoothingLength bars.
        average__pricec_Minus_lowest_pricel__stochlength____smoothinglength_ = (Builtin.Average)Dependents.Add(new Average(PriceC - (Series)lowest_pricel__stochlength_, SmoothingLength));
        highest_priceh__stochlength_ = (Builtin.Highest)Dependents.Add(new Highest(PriceH, StochLength));
        lowest_pricel__stochlength__1 = (Builtin.Lowest)Dependents.Add(new Lowest(PriceL, StochLength));
        average__highest_priceh__stochlength__Minus_lowest_pricel__stochlength____smoothinglength_ = (Builtin.Average)Dependents.Add(new Average((Series)highest_priceh__stochlength_ - (Series)lowest_pricel__stochlength__1, SmoothingLength));
      }
      
    }

		/// <summary>
		/// WARNING, history used.  Use on a limited basis only.
		/// </summary>
		[ELHistoryUsed]
    public class FastHighestBar : Functor
    {
      private Series Price, Length;
      private numeric oExtremeVal, oExtremeBarRaw;

      private double Value1;

      /// <summary>
      /// Uses the incremental ExtremesFC with HiLo 1, so this looks for highs.
      /// </summary>
      private Builtin.ExtremesFC extremesfc_price__length__1__oextremeval__oextremebarraw_;


      public FastHighestBar(Series Price, Series Length)
      {
        this.Price = Price;
        this.Length = Length;
      }

      protected override void PerformCalculations()
      {
        Value1 = extremesfc_price__length__1__oextremeval__oextremebarraw_;
        // Returns the bar offset of the highest value, not the value itself.
        ret_value.Value = oExtremeBarRaw;
      }

      protected override void Initialize()
      {
        oExtremeVal = Dependents.Add(new numeric());
        oExtremeVal.Value = 0;
        oExtremeBarRaw = Dependents.Add(new numeric());
        oExtremeBarRaw.Value = 0;
        // The output holders are passed in by reference so that ExtremesFC can fill them on each
        // bar.
        extremesfc_price__length__1__oextremeval__oextremebarraw_ = (Builtin.ExtremesFC)Dependents.Add(new ExtremesFC(Price, Length, (Series)1, oExtremeVal, oExtremeBarRaw));
      }
      
    }

		/// <summary>
		/// Applies FastKCustom to the chart's own High, Low and Close.
		/// </summary>
		[ELMutable]
    public class FastK : Functor
    {
      private Series StochLength;

      private Builtin.FastKCustom fastkcustom_high__low__close__stochlength_;

      public FastK(Series StochLength)
      {
        this.StochLength = StochLength;
      }

      protected override void PerformCalculations()
      {
        // Passes the child's result through unchanged.
        ret_value.Value = fastkcustom_high__low__close__stochlength_;
      }

      protected override void Initialize()
      {
        fastkcustom_high__low__close__stochlength_ = (Builtin.FastKCustom)Dependents.Add(new FastKCustom(Indicator.High, Indicator.Low, Indicator.Close, StochLength));
      }
      
    }

		/// <summary>
		/// Returns where the close sits within the highest-high to lowest-low range of the last
		/// StochLength bars, as a percentage from 0 to 100.
		/// </summary>
		[ELMutable]
    public class FastKCustom : Functor
    {
      private Series PriceH, PriceL, PriceC, StochLength;

      private double LL, HH, Num, Den;

      private Builtin.Lowest lowest_pricel__stochlength_;
      private Builtin.Highest highest_priceh__stochlength_;


      public FastKCustom(Series PriceH, Series PriceL, Series PriceC, Series StochLength)
      {
        this.PriceH = PriceH;
        this.PriceL = PriceL;
        this.PriceC = PriceC;
        this.StochLength = StochLength;
      }

      /// <summary>
      /// Example: lowest low 10, highest high 20, close 15 gives (15 - 10) / (20 - 10) * 100 = 50.
      /// </summary>
      protected override void PerformCalculations()
      {
        LL = lowest_pricel__stochlength_;
        HH = highest_priceh__stochlength_;
        Num = PriceC - LL;
        Den = HH - LL;
        // A flat range, where the highest equals the lowest, returns 0 to avoid dividing by zero.
        if (Den > 0)
          ret_value.Value = (Num / Den) * 100.0;
        else
          ret_value.Value = 0;
      }

      protected override void Initialize()
      {
        LL = 0;
        HH = 0;
        Num = 0;
        Den = 0;
        // Both children see the same StochLength window, so the low and the high come from the
        // same bars.
        lowest_pricel__stochlength_ = (Builtin.Lowest)Dependents.Add(new Lowest(PriceL, StochLength));
        highest_priceh__stochlength_ = (Builtin.Highest)Dependents.Add(new Highest(PriceH, StochLength));
      }
      
    }

		[ELMutable]
    public class FastKCustomEasy : Functor
    {
      private Series DataSeries, Length;

      private Builtin.FastKCustom fastkcustom_dataseries__dataseries__dataseries__length_;


      public FastKCustomEasy(Series DataSeries, Series Length)
      {
        this.DataSeries = DataSeries;
        this.Length = Length;
      }

      protected override void PerformCalculations()
      {
        ret_value.Value = fastkcustom_dataseries__dataseries__dataseries__length_;
      }

      protected override void Initialize()
      {
        // One series is used as high, low and close together. The result is therefore where the
        // current value sits between its own minimum and maximum over Length bars.
        fastkcustom_dataseries__dataseries__dataseries__length_ = (Builtin.FastKCustom)Dependents.Add(new FastKCustom(DataSeries, DataSeries, DataSeries, Length));
      }
      
    }

		/// <summary>
		/// Passes FastKCustom's result through unchanged, with the same four inputs.
		/// </summary>
		[ELMutable]
    public class FastKCustomOrig : Functor
    {
      private Series PriceH, PriceL, PriceC, StochLength;

      private Builtin.FastKCustom fastkcustom_priceh__pricel__pricec__stochlength_;


      public FastKCustomOrig(Series PriceH, Series PriceL, Series PriceC, Series StochLength)
      {
        this.PriceH = PriceH;
        this.PriceL = PriceL;
        this.PriceC = PriceC;
        this.StochLength = StochLength;
      }

      protected override void PerformCalculations()
      {
        ret_value.Value = fastkcustom_priceh__pricel__pricec__stochlength_;
      }

      protected override void Initialize()
      {
        fastkcustom_priceh__pricel__pricec__stochlength_ = (Builtin.FastKCustom)Dependents.Add(new FastKCustom(PriceH, PriceL, PriceC, StochLength));
      }
      
    }

		/// <summary>
		/// WARNING, history used.  Use on a limited basis only.
		/// </summary>
		[ELHistoryUsed]
    public class FastLowestBar : Functor
    {
      private Series Price, Length;
      private numeric oExtremeVal, oExtremeBarRaw;

      private double Value1;

      /// <summary>
      /// The HiLo argument is -1 here, so ExtremesFC tracks the lowest value instead of the
      /// highest.
      /// </summary>
      private Builtin.ExtremesFC extremesfc_price__length__Minus1__oextremeval__oextremebarraw_;


      public FastLowestBar(Series Price, Series Length)
      {
        this.Price = Price;
        this.Length = Length;
      }

      protected override void PerformCalculations()
      {
        Value1 = extremesfc_price__length__Minus1__oextremeval__oextremebarraw_;
        // Returns the bar offset of the lowest value over the window.
        ret_value.Value = oExtremeBarRaw;
      }

      protected override void Initialize()
      {
        oExtremeVal = Dependents.Add(new numeric());
        oExtremeVal.Value = 0;
        oExtremeBarRaw = Dependents.Add(new numeric());
        oExtremeBarRaw.Value = 0;
        extremesfc_price__length__Minus1__oextremeval__oextremebarraw_ = (Builtin.ExtremesFC)Dependents.Add(new ExtremesFC(Price, Length, (Series)(-1), oExtremeVal, oExtremeBarRaw));
      }
      
    }

		/// <summary>
		/// This function will return the harmonic mean of the series "Price" over the last "Length" bars.  If used with price data, the
		/// harmonic mean will typically be less than the arithmetic mean.
		/// </summary>
		[ELMutable]
		public class HarmonicMean : Functor
		{
			private Series Price, Length;

			private Builtin.Lowest lowest_price__length_;
			private Builtin.Summation summation__1_Slash_price___length_;



			public HarmonicMean(Series Price, Series Length)
			{
				this.Price = Price;
				this.Length = Length;
			}

			protected override void PerformCalculations()
			{
				// Requiring the lowest price in the window to be positive means every price is
				// positive. The summed reciprocals are then finite and positive; otherwise -1 is
				// returned.
				if ((lowest_price__length_ > 0))
					ret_value.Value = Length / summation__1_Slash_price___length_;
				else
					ret_value.Value = -1;
			}

			protected override void Initialize()
			{
				lowest_price__length_ = (Builtin.Lowest)Dependents.Add(new Lowest(Price, Length));
				// 1 / Price is a series expression, so the Summation totals the reciprocals over
				// the same Length bars that Lowest checks.
				summation__1_Slash_price___length_ = (Builtin.Summation)Dependents.Add(new Summation(1 / Price, Length));
			}

		}

		/// <summary>
		/// This function will return the harmonic mean of the array "PriceArray" over the last "Size" bars.  If used with price data, the
		/// harmonic mean will typically be less than the arithmetic mean.
		/// </summary>
		public class HarmonicMeanArray : Functor
		{
			private double[] PriceArray;
			private Series Size;


			public HarmonicMeanArray(double[] PriceArray, Series Size)
			{
				this.PriceArray = PriceArray;
				this.Size = Size;
			}

			protected override void PerformCalculations()
			{
				if (ArrayEL.Min(PriceArray, Size) > 0)    // Checking if lowest returns a value greater zero; if so, we can safely divide by lowest if so required
					ret_value.Value = Size / ArrayEL.SumReciprocals(PriceArray, Size);
				else
					ret_value.Value = -1;
			}

			/// <summary>
			/// Nothing is set up, because the result is computed from the array on each call
			/// without child functors.
			/// </summary>
			protected override void Initialize()
			{
			}

		}

		/// <summary>
		/// Returns the high reported by OHLCPeriodsAgo for the first argument 1 and the given
		/// PeriodsAgo. The open, low and close outputs are filled but not returned.
		/// </summary>
		[ELMutable]
		public class HighD : Functor
    {
      private Series PeriodsAgo;
      private numeric oPeriodOpen, oPeriodHigh, oPeriodLow, oPeriodClose;

      private double Value1;

      private Builtin.OHLCPeriodsAgo ohlcperiodsago_1__periodsago__operiodopen__operiodhigh__operiodlow__operiodclose_;



      public HighD(Series PeriodsAgo)
      {
        this.PeriodsAgo = PeriodsAgo;
      }

      protected override void PerformCalculations()
      {
        // The child's return value is captured but not used; the result is the oPeriodHigh output
        // holder.
        Value1 = ohlcperiodsago_1__periodsago__operiodopen__operiodhigh__operiodlow__operiodclose_;
        ret_value.Value = oPeriodHigh;
      }

      protected override void Initialize()
      {
        oPeriodOpen = Dependents.Add(new numeric());
        oPeriodOpen.Value = 0;
        oPeriodHigh = Dependents.Add(new numeric());
        oPeriodHigh.Value = 0;
        oPeriodLow = Dependents.Add(new numeric());
        oPeriodLow.Value = 0;
        oPeriodClose = Dependents.Add(new numeric());
        oPeriodClose.Value = 0;
        // All four output holders are created before the child, because its constructor takes
        // them.
        ohlcperiodsago_1__periodsago__operiodopen__operiodhigh__operiodlow__operiodclose_ = Dependents.Add(new OHLCPeriodsAgo((Series)1, PeriodsAgo, oPeriodOpen, oPeriodHigh, oPeriodLow, oPeriodClose));
      }
      
    }

		/// <summary>
		/// WARNING, history used.  Use on a limited basis only.
		/// </summary>
		[ELHistoryUsed]
    public class Highest : Functor
    {
      private Series Price, Length;
      private numeric oExtremeVal, oExtremeBar;

      private double Value1;

      /// <summary>
      /// Uses Extremes with HiLo 1, so this finds the highest value.
      /// </summary>
      private Builtin.Extremes extremes_price__length__1__oextremeval__oextremebar_;



      public Highest(Series Price, Series Length)
      {
        this.Price = Price;
        this.Length = Length;
      }

      protected override void PerformCalculations()
      {
        Value1 = extremes_price__length__1__oextremeval__oextremebar_;
        // Returns the extreme value; HighestBar uses the same setup but returns the bar offset.
        ret_value.Value = oExtremeVal;
      }

      protected override void Initialize()
      {
        oExtremeVal = Dependents.Add(new numeric());
        oExtremeVal.Value = 0;
        oExtremeBar = Dependents.Add(new numeric());
        oExtremeBar.Value = 0;
        extremes_price__length__1__oextremeval__oextremebar_ = (Builtin.Extremes)Dependents.Add(new Extremes(Price, Length, (Series)1, oExtremeVal, oExtremeBar));
      }
      
    }

		/// <summary>
		/// WARNING, history used.  Use on a limited basis only.
		/// </summary>
		[ELHistoryUsed]
    public class HighestArray : Functor
    {
      private double[] PriceArray;
      private Series Size;
      private numeric oExtremeVal, oExtremePosRaw;

      private double Value1;

      /// <summary>
      /// Finds the largest of the array's first Size elements through ExtremesArray with HiLo 1.
      /// </summary>
      private Builtin.ExtremesArray extremesarray_pricearray__size__1__oextremeval__oextremeposraw_;



      public HighestArray(double[] PriceArray, Series Size)
      {
        this.PriceArray = PriceArray;
        this.Size = Size;
      }

      protected override void PerformCalculations()
      {
        Value1 = extremesarray_pricearray__size__1__oextremeval__oextremeposraw_;
        // Returns the value; the position output holder is filled but not read here.
        ret_value.Value = oExtremeVal;
      }

      protected override void Initialize()
      {
        oExtremeVal = Dependents.Add(new numeric());
        oExtremeVal.Value = 0;
        oExtremePosRaw = Dependents.Add(new numeric());
        oExtremePosRaw.Value = 0;
        extremesarray_pricearray__size__1__oextremeval__oextremeposraw_ = (Builtin.ExtremesArray)Dependents.Add(new ExtremesArray(PriceArray, Size, (Series)1, oExtremeVal, oExtremePosRaw));
      }
      
    }

		/// <summary>
		/// WARNING, history used.  Use on a limited basis only.
		/// </summary>
		[ELHistoryUsed]
    public class HighestBar : Functor
    {
      private Series Price, Length;
      private numeric oExtremeVal, oExtremeBar;

      private double Value1;

      private Builtin.Extremes extremes_price__length__1__oextremeval__oextremebar_;


      public HighestBar(Series Price, Series Length)
      {
        this.Price = Price;
        this.Length = Length;
      }

      protected override void PerformCalculations()
      {
        Value1 = extremes_price__length__1__oextremeval__oextremebar_;
        // Same child arguments as Highest, but this returns the oExtremeBar output instead of the
        // value.
        ret_value.Value = oExtremeBar;
      }

      protected override void Initialize()
      {
        oExtremeVal = Dependents.Add(new numeric());
        oExtremeVal.Value = 0;
        oExtremeBar = Dependents.Add(new numeric());
        oExtremeBar.Value = 0;
        extremes_price__length__1__oextremeval__oextremebar_ = (Builtin.Extremes)Dependents.Add(new Extremes(Price, Length, (Series)1, oExtremeVal, oExtremeBar));
      }
      
    }

		/// <summary>
		/// WARNING, history used.  Use on a limited basis only.
		/// </summary>
		[ELHistoryUsed]
    public class HighestFC : Functor
    {
      private Series Price, Length;
      private numeric oExtremeVal, oExtremeBarRaw;

      private double Value1;

      /// <summary>
      /// Unlike Highest, this uses the incremental ExtremesFC. A full scan runs only when the held
      /// high leaves the window.
      /// </summary>
      private Builtin.ExtremesFC extremesfc_price__length__1__oextremeval__oextremebarraw_;


      public HighestFC(Series Price, Series Length)
      {
        this.Price = Price;
        this.Length = Length;
      }

      protected override void PerformCalculations()
      {
        Value1 = extremesfc_price__length__1__oextremeval__oextremebarraw_;
        // Returns the highest value; FastHighestBar reads the bar offset from the same kind of
        // child.
        ret_value.Value = oExtremeVal;
      }

      protected override void Initialize()
      {
        oExtremeVal = Dependents.Add(new numeric());
        oExtremeVal.Value = 0;
        oExtremeBarRaw = Dependents.Add(new numeric());
        oExtremeBarRaw.Value = 0;
        extremesfc_price__length__1__oextremeval__oextremebarraw_ = (Builtin.ExtremesFC)Dependents.Add(new ExtremesFC(Price, Length, (Series)1, oExtremeVal, oExtremeBarRaw));
      }
      
    }

		[ELMutable]
    public class HighM : Functor
    {
      private Series PeriodsAgo;
      private numeric oPeriodOpen, oPeriodHigh, oPeriodLow, oPeriodClose;

      private double Value1;

      /// <summary>
      /// Identical to HighD except for the literal 3 passed as the first argument to
      /// OHLCPeriodsAgo.
      /// </summary>
      private Builtin.OHLCPeriodsAgo ohlcperiodsago_3__periodsago__operiodopen__operiodhigh__operiodlow__operiodclose_;



      public HighM(Series PeriodsAgo)
      {
        this.PeriodsAgo = PeriodsAgo;
      }

      protected override void PerformCalculations()
      {
        Value1 = ohlcperiodsago_3__periodsago__operiodopen__operiodhigh__operiodlow__operiodclose_;
        ret_value.Value = oPeriodHigh;
      }

      protected override void Initialize()
      {
        oPeriodOpen = Dependents.Add(new numeric());
        oPeriodOpen.Value = 0;
        oPeriodHigh = Dependents.Add(new numeric());
        oPeriodHigh.Value = 0;
        oPeriodLow = Dependents.Add(new numeric());
        oPeriodLow.Value = 0;
        oPeriodClose = Dependents.Add(new numeric());
        oPeriodClose.Value = 0;
        ohlcperiodsago_3__periodsago__operiodopen__operiodhigh__operiodlow__operiodclose_ = Dependents.Add(new OHLCPeriodsAgo((Series)3, PeriodsAgo, oPeriodOpen, oPeriodHigh, oPeriodLow, oPeriodClose));
      }
      
    }

		[ELMutable]
    public class HighW : Functor
    {
      private Series PeriodsAgo;
      private numeric oPeriodOpen, oPeriodHigh, oPeriodLow, oPeriodClose;

      private double Value1;

      private Builtin.OHLCPeriodsAgo ohlcperiodsago_2__periodsago__operiodopen__operiodhigh__operiodlow__operiodclose_;

      public HighW(Series PeriodsAgo)
      {
        this.PeriodsAgo = PeriodsAgo;
      }

      protected override void PerformCalculations()
      {
        Value1 = ohlcperiodsago_2__periodsago__operiodopen__operiodhigh__operiodlow__operiodclose_;
        ret_value.Value = oPeriodHigh;
      }

      protected override void Initialize()
      {
        oPeriodOpen = Dependents.Add(new numeric());
        oPeriodOpen.Value = 0;
        oPeriodHigh = Dependents.Add(new numeric());
        oPeriodHigh.Value = 0;
        oPeriodLow = Dependents.Add(new numeric());
        oPeriodLow.Value = 0;
        oPeriodClose = Dependents.Add(new numeric());
        oPeriodClose.Value = 0;
        // Identical to HighD except for the literal 2 passed as the first argument to
        // OHLCPeriodsAgo.
        ohlcperiodsago_2__periodsago__operiodopen__operiodhigh__operiodlow__operiodclose_ = Dependents.Add(new OHLCPeriodsAgo((Series)2, PeriodsAgo, oPeriodOpen, oPeriodHigh, oPeriodLow, oPeriodClose));
      }
      
    }

		[ELMutable]
    public class HighY : Functor
    {
      private Series PeriodsAgo;
      private numeric oPeriodOpen, oPeriodHigh, oPeriodLow, oPeriodClose;

      private double Value1;

      private Builtin.OHLCPeriodsAgo ohlcperiodsago_4__periodsago__operiodopen__operiodhigh__operiodlow__operiodclose_;

      public HighY(Series PeriodsAgo)
      {
        this.PeriodsAgo = PeriodsAgo;
      }

      protected override void PerformCalculations()
      {
        Value1 = ohlcperiodsago_4__periodsago__operiodopen__operiodhigh__operiodlow__operiodclose_;
        ret_value.Value = oPeriodHigh;
      }

      protected override void Initialize()
      {
        oPeriodOpen = Dependents.Add(new numeric());
        oPeriodOpen.Value = 0;
        oPeriodHigh = Dependents.Add(new numeric());
        oPeriodHigh.Value = 0;
        oPeriodLow = Dependents.Add(new numeric());
        oPeriodLow.Value = 0;
        oPeriodClose = Dependents.Add(new numeric());
        oPeriodClose.Value = 0;
        // Identical to HighD except for the literal 4 passed as the first argument to
        // OHLCPeriodsAgo.
        ohlcperiodsago_4__periodsago__operiodopen__operiodhigh__operiodlow__operiodclose_ = Dependents.Add(new OHLCPeriodsAgo((Series)4, PeriodsAgo, oPeriodOpen, oPeriodHigh, oPeriodLow, oPeriodClose));
      }
      
    }

		/// <summary>
		/// Returns a band offset from the moving average of Price by NumATRs multiples of the
		/// average true range over the same Length.
		/// </summary>
		[ELMutable]
    public class KeltnerChannel : Functor
    {
      private Series Price, Length, NumATRs;

      private Builtin.Average average_price__length_;
      private Builtin.AvgTrueRange avgtruerange_length_;

      public KeltnerChannel(Series Price, Series Length, Series NumATRs)
      {
        this.Price = Price;
        this.Length = Length;
        this.NumATRs = NumATRs;
      }

      protected override void PerformCalculations()
      {
        // Example: an average of 100, an average true range of 2 and NumATRs of 1.5 give 103. A
        // negative NumATRs places the band below the average.
        ret_value.Value = average_price__length_ + (NumATRs * avgtruerange_length_);
      }

      protected override void Initialize()
      {
        // The average and the average true range share Length. AvgTrueRange takes only the length,
        // so no price series is passed to it.
        average_price__length_ = (Builtin.Average)Dependents.Add(new Average(Price, Length));
        avgtruerange_length_ = (Builtin.AvgTrueRange)Dependents.Add(new AvgTrueRange(Length));
      }

		}

		/// <summary>
		/// This function generates a statistical calculation, also known as the fourth moment about the mean, that identifies the amount of observed
		/// values in the tails of a distribution compared with the amount that would exist in a normal distribution given the same mean and standard
		/// deviation.
		/// </summary>
		[ELMutable]
		public partial class Kurtosis : Functor
		{
			private Series Price, Length;
			/// <summary>
			/// Working fields for the calculation, together with the Average and StandardDev
			/// children declared below.
			/// </summary>
			private double P1, P2, P3, Mean, SDev;

			private Builtin.Average average_price__length_;
			private Builtin.StandardDev standarddev_price__length__2_;
			private double Value1;

			/// <summary>
			/// Only stores the inputs; as in the other functors here, child functors are not
			/// created in the constructor.
			/// </summary>
			public Kurtosis(Series Price, Series Length)
			{
				this.Price = Price;
				this.Length = Length;
			}

		}

	}
}
