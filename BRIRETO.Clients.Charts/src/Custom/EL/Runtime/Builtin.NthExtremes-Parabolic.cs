/*
 * Implements a group of chart-language builtin functors in the Builtin partial class: nth-extreme
 * and rank lookups over a price series or array, unit sizing, a running up/down total, per-period
 * open/high/low/close tracking, a once-per-bar alert and the start of Parabolic. Each Nth* wrapper
 * creates two numeric output holders in Initialize, passes them with a direction of 1 or -1 to
 * NthExtremes or NthExtremesArray, evaluates that helper each bar and returns one of the outputs.
 * Those helpers and the NumericRank pair fill an array shared with a sort dependent, evaluate the
 * sorter, then read results from positions starting at 1. OpenD, OpenW, OpenM and OpenY wrap
 * OHLCPeriodsAgo in the same way with period types 1, 2, 3 and 4. In every functor shown, helpers
 * are built once in Initialize and the per-bar work happens in PerformCalculations, which writes
 * ret_value.
 */
namespace BRIRETO.Clients.Charts.Custom.EL.Runtime
{
    using BRIRETO.Clients.Charts.Custom.EL.Runtime;
    using BRIRETO.Clients.Charts.TimeSeries;
    using System;

    public partial class Builtin
    {
        /// <summary>
        /// Picks column N of the last Length values of Price once the Sort2DArray dependent has run
        /// with the HiLo direction. It writes the value and its bars-ago offset into the caller's
        /// oExtremeVal and oExtremeBar and returns 1, or returns -1 when the inputs are out of
        /// range.
        /// </summary>
        [ELMutable]
        public class NthExtremes : Functor
        {
            private Series Price;
            private Series Length;
            private Series N;
            private Series HiLo;
            /// <summary>
            /// Output holders supplied by the caller; this functor only assigns their Value and
            /// never replaces them.
            /// </summary>
            private numeric oExtremeVal;
            private numeric oExtremeBar;
            /// <summary>
            /// Row 1 holds prices and row 2 the bars-ago offset of each price, in columns
            /// 1..Length, so each column pairs a price with the bar it came from.
            /// </summary>
            private double[,] PriceTimeArray;
            /// <summary>
            /// Loop counter that is also reused to receive the sorter's result, which is not read
            /// afterwards.
            /// </summary>
            private double Value1;
            private Builtin.Sort2DArray sort2darray_pricetimearray__2__length__hilo_;

            public NthExtremes(Series Price, Series Length, Series N, Series HiLo, numeric oExtremeVal, numeric oExtremeBar)
            {
                this.Price = Price;
                this.Length = Length;
                this.N = N;
                this.HiLo = HiLo;
                this.oExtremeVal = oExtremeVal;
                this.oExtremeBar = oExtremeBar;
            }

            protected override void Initialize()
            {
                this.PriceTimeArray = ArrayEL.Create<double>(2, 100, 0.0);
                // The sorter is built once over this same array object and the same Length and
                // HiLo series. Because of that, every bar must refill the array before the sorter
                // is evaluated.
                this.sort2darray_pricetimearray__2__length__hilo_ = Dependents.Add<Builtin.Sort2DArray>(new Builtin.Sort2DArray(this.PriceTimeArray, (TimeSeries.Series)(2.0), this.Length, this.HiLo));
            }

            protected override void PerformCalculations()
            {
                // Guard: N above Length, or Length above 100, yields value 0, bar -1 and return -1
                // without touching the array. For example, Length 120 is rejected here even when N
                // is 3.
                if (this.N > this.Length || this.Length > 100.0)
                {
                    this.oExtremeVal.Value = 0.0;
                    this.oExtremeBar.Value = -1.0;
                    this.ret_value.Value = -1.0;
                }
                else
                {
                    // Columns start at 1: column k gets Price[k-1], the value k-1 bars back, in
                    // row 1 and the offset k-1 in row 2. With Length 3 the columns become
                    // (Price[0], 0), (Price[1], 1) and (Price[2], 2) before sorting.
                    for (this.Value1 = 1.0; this.Value1 <= this.Length; this.Value1 += 1.0)
                    {
                        this.PriceTimeArray[1, (int) this.Value1] = this.Price[(int) (this.Value1 - 1.0)];
                        this.PriceTimeArray[2, (int) this.Value1] = this.Value1 - 1.0;
                    }
                    // Reading the sorter as a Series evaluates it for this bar, so it must follow
                    // the fill loop. Its result only lands in Value1.
                    this.Value1 = (Series) this.sort2darray_pricetimearray__2__length__hilo_;
                    // Both outputs come from the same column N, so the reported offset always
                    // belongs to the reported value.
                    this.oExtremeVal.Value = this.PriceTimeArray[1, (int) this.N];
                    this.oExtremeBar.Value = this.PriceTimeArray[2, (int) this.N] + 0.0;
                    // 1 signals that both outputs were written from the array on this bar.
                    this.ret_value.Value = 1.0;
                }
            }
        }

        /// <summary>
        /// Same lookup as NthExtremes, but over positions 1..Size of a caller-supplied array rather
        /// than a series. Row 2 records the array index itself, which is reported through
        /// oExtremePosRaw.
        /// </summary>
        [ELMutable]
        public class NthExtremesArray : Functor
        {
            private double[] PriceArray;
            private Series Size;
            private Series N;
            private Series HiLo;
            private numeric oExtremeVal;
            private numeric oExtremePosRaw;
            /// <summary>
            /// Shared with the sorter created in Initialize, exactly as in NthExtremes.
            /// </summary>
            private double[,] PriceTimeArray;
            private double Value1;
            private Builtin.Sort2DArray sort2darray_pricetimearray__2__size__hilo_;

            public NthExtremesArray(double[] PriceArray, Series Size, Series N, Series HiLo, numeric oExtremeVal, numeric oExtremePosRaw)
            {
                this.PriceArray = PriceArray;
                this.Size = Size;
                this.N = N;
                this.HiLo = HiLo;
                this.oExtremeVal = oExtremeVal;
                this.oExtremePosRaw = oExtremePosRaw;
            }

            protected override void Initialize()
            {
                this.PriceTimeArray = ArrayEL.Create<double>(2, 100, 0.0);
                this.sort2darray_pricetimearray__2__size__hilo_ = Dependents.Add<Builtin.Sort2DArray>(new Builtin.Sort2DArray(this.PriceTimeArray, (TimeSeries.Series)(2.0), this.Size, this.HiLo));
            }

            protected override void PerformCalculations()
            {
                // Size is limited to the smaller of the array's length and 100, and N must not
                // exceed Size. Otherwise the outputs become 0 and -1 and the functor returns -1.
                if (this.N > this.Size || this.Size > MathEL.Min(new double[] { (double) this.PriceArray.Length, 100.0 }))
                {
                    this.oExtremeVal.Value = 0.0;
                    this.oExtremePosRaw.Value = -1.0;
                    this.ret_value.Value = -1.0;
                }
                else
                {
                    // Unlike NthExtremes, element 0 is skipped: column k takes PriceArray[k] and
                    // records k itself as its position.
                    for (this.Value1 = 1.0; this.Value1 <= this.Size; this.Value1 += 1.0)
                    {
                        this.PriceTimeArray[1, (int) this.Value1] = this.PriceArray[(int) this.Value1];
                        this.PriceTimeArray[2, (int) this.Value1] = this.Value1;
                    }
                    // Evaluating the sorter must come after the fill, for the same reason as in
                    // NthExtremes.
                    this.Value1 = (Series) this.sort2darray_pricetimearray__2__size__hilo_;
                    this.oExtremeVal.Value = this.PriceTimeArray[1, (int) this.N];
                    // Row 2 already holds an array index, so no offset adjustment is applied here.
                    this.oExtremePosRaw.Value = this.PriceTimeArray[2, (int) this.N];
                    this.ret_value.Value = 1.0;
                }
            }
        }

        /// <summary>
        /// Runs NthExtremes with direction 1 and returns its value output. When NthExtremes rejects
        /// N or Length, that output is 0.
        /// </summary>
        [ELHistoryUsed]
        public class NthHighest : Functor
        {
            private Series N;
            private Series Price;
            private Series Length;
            private numeric oExtremeVal;
            private numeric oExtremeBar;
            private double Value1;
            private Builtin.NthExtremes nthextremes_price__length__n__1__oextremeval__oextremebar_;

            public NthHighest(Series N, Series Price, Series Length)
            {
                this.N = N;
                this.Price = Price;
                this.Length = Length;
            }

            protected override void Initialize()
            {
                // The output holders are owned here: they are created through Dependents.Add and
                // set to 0, then handed to NthExtremes, which overwrites them on every bar it
                // accepts.
                this.oExtremeVal = Dependents.Add<numeric>(new numeric());
                this.oExtremeVal.Value = 0.0;
                this.oExtremeBar = Dependents.Add<numeric>(new numeric());
                this.oExtremeBar.Value = 0.0;
                this.nthextremes_price__length__n__1__oextremeval__oextremebar_ = Dependents.Add<Builtin.NthExtremes>(new Builtin.NthExtremes(this.Price, this.Length, this.N, (TimeSeries.Series)(1.0), this.oExtremeVal, this.oExtremeBar));
            }

            protected override void PerformCalculations()
            {
                // Evaluating the helper refreshes both outputs, so the return value must be read
                // only after this line.
                this.Value1 = (Series) this.nthextremes_price__length__n__1__oextremeval__oextremebar_;
                this.ret_value.Value = this.oExtremeVal;
            }
        }

        /// <summary>
        /// Array form: runs NthExtremesArray with direction 1 over PriceArray positions 1..Size and
        /// returns the value output, which is 0 on rejection.
        /// </summary>
        [ELHistoryUsed]
        public class NthHighestArray : Functor
        {
            private double[] PriceArray;
            private Series Size;
            private Series N;
            private numeric oExtremeVal;
            private numeric oExtremePosRaw;
            private double Value1;
            private Builtin.NthExtremesArray nthextremesarray_pricearray__size__n__1__oextremeval__oextremeposraw_;

            public NthHighestArray(double[] PriceArray, Series Size, Series N)
            {
                this.PriceArray = PriceArray;
                this.Size = Size;
                this.N = N;
            }

            protected override void Initialize()
            {
                this.oExtremeVal = Dependents.Add<numeric>(new numeric());
                this.oExtremeVal.Value = 0.0;
                this.oExtremePosRaw = Dependents.Add<numeric>(new numeric());
                this.oExtremePosRaw.Value = 0.0;
                // The helper receives the caller's array reference and the two holders created
                // just above.
                this.nthextremesarray_pricearray__size__n__1__oextremeval__oextremeposraw_ = Dependents.Add<Builtin.NthExtremesArray>(new Builtin.NthExtremesArray(this.PriceArray, this.Size, this.N, (TimeSeries.Series)(1.0), this.oExtremeVal, this.oExtremePosRaw));
            }

            protected override void PerformCalculations()
            {
                // Evaluate first, then read the refreshed value holder.
                this.Value1 = (Series) this.nthextremesarray_pricearray__size__n__1__oextremeval__oextremeposraw_;
                this.ret_value.Value = this.oExtremeVal;
            }
        }

        /// <summary>
        /// Same setup as NthHighest, but it returns the bars-ago offset of the Nth value, or -1
        /// when the helper rejects the inputs.
        /// </summary>
        [ELHistoryUsed]
        public class NthHighestBar : Functor
        {
            private Series N;
            private Series Price;
            private Series Length;
            private numeric oExtremeVal;
            private numeric oExtremeBar;
            private double Value1;
            private Builtin.NthExtremes nthextremes_price__length__n__1__oextremeval__oextremebar_;

            public NthHighestBar(Series N, Series Price, Series Length)
            {
                this.N = N;
                this.Price = Price;
                this.Length = Length;
            }

            protected override void Initialize()
            {
                this.oExtremeVal = Dependents.Add<numeric>(new numeric());
                this.oExtremeVal.Value = 0.0;
                this.oExtremeBar = Dependents.Add<numeric>(new numeric());
                this.oExtremeBar.Value = 0.0;
                this.nthextremes_price__length__n__1__oextremeval__oextremebar_ = Dependents.Add<Builtin.NthExtremes>(new Builtin.NthExtremes(this.Price, this.Length, this.N, (TimeSeries.Series)(1.0), this.oExtremeVal, this.oExtremeBar));
            }

            protected override void PerformCalculations()
            {
                this.Value1 = (Series) this.nthextremes_price__length__n__1__oextremeval__oextremebar_;
                // The offset is read from the bar holder after the helper has run on this bar.
                this.ret_value.Value = this.oExtremeBar;
            }
        }

        /// <summary>
        /// Runs NthExtremes with direction -1 and returns its value output, which is 0 on
        /// rejection.
        /// </summary>
        [ELHistoryUsed]
        public class NthLowest : Functor
        {
            private Series N;
            private Series Price;
            private Series Length;
            private numeric oExtremeVal;
            private numeric oExtremeBar;
            private double Value1;
            private Builtin.NthExtremes nthextremes_price__length__n__Minus1__oextremeval__oextremebar_;

            public NthLowest(Series N, Series Price, Series Length)
            {
                this.N = N;
                this.Price = Price;
                this.Length = Length;
            }

            protected override void Initialize()
            {
                this.oExtremeVal = Dependents.Add<numeric>(new numeric());
                this.oExtremeVal.Value = 0.0;
                this.oExtremeBar = Dependents.Add<numeric>(new numeric());
                this.oExtremeBar.Value = 0.0;
                // The only difference from NthHighest is the -1 direction passed as HiLo.
                this.nthextremes_price__length__n__Minus1__oextremeval__oextremebar_ = Dependents.Add<Builtin.NthExtremes>(new Builtin.NthExtremes(this.Price, this.Length, this.N, (TimeSeries.Series)(-1.0), this.oExtremeVal, this.oExtremeBar));
            }

            protected override void PerformCalculations()
            {
                this.Value1 = (Series) this.nthextremes_price__length__n__Minus1__oextremeval__oextremebar_;
                this.ret_value.Value = this.oExtremeVal;
            }
        }

        /// <summary>
        /// Array form with direction -1: it returns the value output from NthExtremesArray over
        /// positions 1..Size.
        /// </summary>
        [ELHistoryUsed]
        public class NthLowestArray : Functor
        {
            private double[] PriceArray;
            private Series Size;
            private Series N;
            private numeric oExtremeVal;
            private numeric oExtremePosRaw;
            private double Value1;
            private Builtin.NthExtremesArray nthextremesarray_pricearray__size__n__Minus1__oextremeval__oextremeposraw_;

            public NthLowestArray(double[] PriceArray, Series Size, Series N)
            {
                this.PriceArray = PriceArray;
                this.Size = Size;
                this.N = N;
            }

            protected override void Initialize()
            {
                this.oExtremeVal = Dependents.Add<numeric>(new numeric());
                this.oExtremeVal.Value = 0.0;
                this.oExtremePosRaw = Dependents.Add<numeric>(new numeric());
                this.oExtremePosRaw.Value = 0.0;
                this.nthextremesarray_pricearray__size__n__Minus1__oextremeval__oextremeposraw_ = Dependents.Add<Builtin.NthExtremesArray>(new Builtin.NthExtremesArray(this.PriceArray, this.Size, this.N, (TimeSeries.Series)(-1.0), this.oExtremeVal, this.oExtremePosRaw));
            }

            protected override void PerformCalculations()
            {
                this.Value1 = (Series) this.nthextremesarray_pricearray__size__n__Minus1__oextremeval__oextremeposraw_;
                this.ret_value.Value = this.oExtremeVal;
            }
        }

        /// <summary>
        /// Runs NthExtremes with direction -1 and returns the bars-ago offset, or -1 on rejection.
        /// </summary>
        [ELHistoryUsed]
        public class NthLowestBar : Functor
        {
            private Series N;
            private Series Price;
            private Series Length;
            private numeric oExtremeVal;
            private numeric oExtremeBar;
            private double Value1;
            private Builtin.NthExtremes nthextremes_price__length__n__Minus1__oextremeval__oextremebar_;

            public NthLowestBar(Series N, Series Price, Series Length)
            {
                this.N = N;
                this.Price = Price;
                this.Length = Length;
            }

            protected override void Initialize()
            {
                this.oExtremeVal = Dependents.Add<numeric>(new numeric());
                this.oExtremeVal.Value = 0.0;
                this.oExtremeBar = Dependents.Add<numeric>(new numeric());
                this.oExtremeBar.Value = 0.0;
                this.nthextremes_price__length__n__Minus1__oextremeval__oextremebar_ = Dependents.Add<Builtin.NthExtremes>(new Builtin.NthExtremes(this.Price, this.Length, this.N, (TimeSeries.Series)(-1.0), this.oExtremeVal, this.oExtremeBar));
            }

            protected override void PerformCalculations()
            {
                this.Value1 = (Series) this.nthextremes_price__length__n__Minus1__oextremeval__oextremebar_;
                this.ret_value.Value = this.oExtremeBar;
            }
        }

        /// <summary>
        /// Returns the 1-based position of PriceToRank among the last Length Price values after the
        /// SortArray dependent has run with SortOrder. It returns -1 when no element equals
        /// PriceToRank exactly.
        /// </summary>
        [ELMutable]
        public class NumericRank : Functor
        {
            private Series PriceToRank;
            private Series Price;
            private Series Length;
            private Series SortOrder;
            private double[] PriceArray;
            private double Value1;
            private Builtin.SortArray sortarray_pricearray__length__sortorder_;
            private double Value2;

            public NumericRank(Series PriceToRank, Series Price, Series Length, Series SortOrder)
            {
                this.PriceToRank = PriceToRank;
                this.Price = Price;
                this.Length = Length;
                this.SortOrder = SortOrder;
            }

            protected override void Initialize()
            {
                // Private buffer that is refilled on every bar; only positions 1..Length are
                // written.
                this.PriceArray = ArrayEL.Create<double>(0x3e8, 0.0);
                // The sorter shares this buffer and the Length and SortOrder series, so it has to
                // be evaluated after each refill.
                this.sortarray_pricearray__length__sortorder_ = Dependents.Add<Builtin.SortArray>(new Builtin.SortArray(this.PriceArray, this.Length, this.SortOrder));
            }

            protected override void PerformCalculations()
            {
                // This default stays if the search finds no match, for example PriceToRank 10.5
                // against values 10 and 11.
                this.ret_value.Value = -1.0;
                // Position k receives Price[k-1], the same layout NthExtremes uses.
                for (this.Value1 = 1.0; this.Value1 <= this.Length; this.Value1 += 1.0)
                {
                    this.PriceArray[(int) this.Value1] = this.Price[(int) (this.Value1 - 1.0)];
                }
                // Evaluates the sorter between the fill and the search; its result goes only to
                // Value1.
                this.Value1 = (Series) this.sortarray_pricearray__length__sortorder_;
                for (this.Value2 = 1.0; this.Value2 <= this.Length; this.Value2 += 1.0)
                {
                    // The comparison is exact double equality, so a value that only nearly matches
                    // is not found.
                    if (this.PriceToRank == this.PriceArray[(int) this.Value2])
                    {
                        this.ret_value.Value = this.Value2;
                        // Setting the counter to Length lets the loop increment push it past
                        // Length, so the first matching position wins. For example, with the
                        // values 5, 7, 7, 9 in positions 1 to 4, PriceToRank 7 returns 2, not 3.
                        this.Value2 = this.Length;
                    }
                }
            }
        }

        /// <summary>
        /// Same search as NumericRank, but over the caller's array positions 1..Size with no copy.
        /// The sorter receives that same array reference, so the search sees whatever order the
        /// sorter leaves there.
        /// </summary>
        [ELMutable]
        public class NumericRankArray : Functor
        {
            private Series PriceToRank;
            private double[] PriceArray;
            private Series Size;
            private Series SortOrder;
            private double Value1;
            private Builtin.SortArray sortarray_pricearray__size__sortorder_;
            private double Value2;

            public NumericRankArray(Series PriceToRank, double[] PriceArray, Series Size, Series SortOrder)
            {
                this.PriceToRank = PriceToRank;
                this.PriceArray = PriceArray;
                this.Size = Size;
                this.SortOrder = SortOrder;
            }

            protected override void Initialize()
            {
                this.sortarray_pricearray__size__sortorder_ = Dependents.Add<Builtin.SortArray>(new Builtin.SortArray(this.PriceArray, this.Size, this.SortOrder));
            }

            protected override void PerformCalculations()
            {
                this.ret_value.Value = -1.0;
                // The sorter runs before the search, and the default of -1 is already in place if
                // nothing matches.
                this.Value1 = (Series) this.sortarray_pricearray__size__sortorder_;
                for (this.Value2 = 1.0; this.Value2 <= this.Size; this.Value2 += 1.0)
                {
                    if (this.PriceToRank == this.PriceArray[(int) this.Value2])
                    {
                        this.ret_value.Value = this.Value2;
                        // Forces the loop to end after the first match, as in NumericRank.
                        this.Value2 = this.Size;
                    }
                }
            }
        }

        /// <summary>
        /// Turns a currency Amount into a unit count cut to whole multiples of MinLot. The value of
        /// one unit is taken as the current bar's Close times BigPointValue.
        /// </summary>
        public class NumUnits : Functor
        {
            private Series Amount;
            private Series MinLot;

            public NumUnits(Series Amount, Series MinLot)
            {
                this.Amount = Amount;
                this.MinLot = MinLot;
            }

            protected override void Initialize()
            {
            }

            protected override void PerformCalculations()
            {
                // Example: Amount 10000, Close 50 and BigPointValue 1 give 200 units. With MinLot
                // 30, 200 / 30 = 6.67, whose integer portion is 6, and 6 * 30 = 180.
                this.ret_value.Value = MathEL.IntPortion(this.Amount / (this.Indicator.Close * this.Indicator.BigPointValue) / this.MinLot) * this.MinLot;
            }
        }

        /// <summary>
        /// Running total built from its own previous value. Each bar adds, subtracts or carries the
        /// total forward, depending on whether Close rose, fell or stayed level versus the prior
        /// bar.
        /// </summary>
        [ELHistoryUsed]
        public class OBV : Functor
        {
            public OBV()
            {
            }

            protected override void Initialize()
            {
            }

            protected override void PerformCalculations()
            {
                // BarType 2 and above weighs each move by Volume; lower BarType values use Ticks
                // instead. Example: a previous total of 1000, a rising Close and Volume 300 give
                // 1300.
                if (this.Indicator.BarType >= 2)
                {
                    if (this.Indicator.Close > this.Indicator.Close[1])
                    {
                        this.ret_value.Value = this.ret_value[1] + this.Indicator.Volume;
                    }
                    else if (this.Indicator.Close < this.Indicator.Close[1])
                    {
                        this.ret_value.Value = this.ret_value[1] - this.Indicator.Volume;
                    }
                    else
                    {
                        // A level close carries the prior total forward unchanged.
                        this.ret_value.Value = this.ret_value[1];
                    }
                }
                else if (this.Indicator.Close > this.Indicator.Close[1])
                {
                    // Same up/down/level rule as above, with Ticks as the amount.
                    this.ret_value.Value = this.ret_value[1] + this.Indicator.Ticks;
                }
                else if (this.Indicator.Close < this.Indicator.Close[1])
                {
                    this.ret_value.Value = this.ret_value[1] - this.Indicator.Ticks;
                }
                else
                {
                    this.ret_value.Value = this.ret_value[1];
                }
            }
        }

        /// <summary>
        /// Tracks open, high, low and close of calendar periods in a ring buffer, with a day, week,
        /// month or year boundary chosen by PeriodType 1 to 4. It reports the period PeriodsAgo
        /// back and returns 1, or sets every output to -1 and returns -1 when the request cannot be
        /// served.
        /// </summary>
        [ELHistoryUsed]
        public class OHLCPeriodsAgo : Functor
        {
            private Series PeriodType;
            private Series PeriodsAgo;
            private numeric oPeriodOpen;
            private numeric oPeriodHigh;
            private numeric oPeriodLow;
            private numeric oPeriodClose;
            /// <summary>
            /// Ring slot of the current period. It moves down by one for each new period and wraps
            /// from -1 to 50, so slots 0..50 are used.
            /// </summary>
            private double Index;
            /// <summary>
            /// Rows 1 to 4 hold open, high, low and close for each slot. Every cell starts at -1,
            /// which is what a period not yet recorded reports.
            /// </summary>
            private double[,] OHLCArray;
            /// <summary>
            /// Kept as a field, so a PeriodType outside 1..4 leaves it at its value from the
            /// previous bar, and that value is false at the start.
            /// </summary>
            private bool Condition1;

            public OHLCPeriodsAgo(Series PeriodType, Series PeriodsAgo, numeric oPeriodOpen, numeric oPeriodHigh, numeric oPeriodLow, numeric oPeriodClose)
            {
                this.PeriodType = PeriodType;
                this.PeriodsAgo = PeriodsAgo;
                this.oPeriodOpen = oPeriodOpen;
                this.oPeriodHigh = oPeriodHigh;
                this.oPeriodLow = oPeriodLow;
                this.oPeriodClose = oPeriodClose;
            }

            protected override void Initialize()
            {
                this.Index = 0.0;
                this.OHLCArray = ArrayEL.Create<double>(4, 50, -1.0);
            }

            protected override void PerformCalculations()
            {
                // PeriodsAgo above 50 is rejected because 51 would wrap back onto the current
                // slot. BarType above PeriodType + 1, or above 4, is also rejected; for example,
                // PeriodType 1 with BarType 3 fails.
                if ((bool) (this.PeriodsAgo > 50.0 || this.Indicator.BarType > (this.PeriodType + 1.0)) || (this.Indicator.BarType > 4))
                {
                    this.oPeriodOpen.Value = -1.0;
                    this.oPeriodHigh.Value = -1.0;
                    this.oPeriodLow.Value = -1.0;
                    this.oPeriodClose.Value = -1.0;
                    this.ret_value.Value = -1.0;
                }
                else
                {
                    if (this.PeriodType == 1.0)
                    {
                        // Type 1 starts a new period when the integer part of Date differs from
                        // the previous bar's Date.
                        this.Condition1 = ((int) this.Indicator.Date) != this.Indicator.Date[1];
                    }
                    else if (this.PeriodType == 2.0)
                    {
                        // Type 2 starts a new period when the day of week drops from the previous
                        // bar's, as when a later weekday is followed by an earlier one, and on
                        // every bar when BarType is 3.
                        this.Condition1 = (DateTimeEL.DayOfWeek((int) this.Indicator.Date) < DateTimeEL.DayOfWeek(this.Indicator.Date[1])) || (this.Indicator.BarType == 3);
                    }
                    else if (this.PeriodType == 3.0)
                    {
                        // Type 3 starts a new period on a change of month, and type 4 on a change
                        // of year.
                        this.Condition1 = DateTimeEL.Month((int) this.Indicator.Date) != DateTimeEL.Month(this.Indicator.Date[1]);
                    }
                    else if (this.PeriodType == 4.0)
                    {
                        this.Condition1 = DateTimeEL.Year((int) this.Indicator.Date) != DateTimeEL.Year(this.Indicator.Date[1]);
                    }
                    // The first bar always opens a period, so the buffer has a live slot before
                    // any update; after that, Condition1 decides.
                    if ((this.Indicator.CurrentBar == 1.0) || this.Condition1)
                    {
                        // Decrement, then wrap: from Index 0 the next period goes to slot 50, then
                        // to 49, and so on. Once all 51 slots are in use, the oldest slot is
                        // overwritten.
                        this.Index -= 1.0;
                        if (this.Index == -1.0)
                        {
                            this.Index = 50.0;
                        }
                        this.OHLCArray[1, (int) this.Index] = this.Indicator.Open;
                        this.OHLCArray[2, (int) this.Index] = this.Indicator.High;
                        this.OHLCArray[3, (int) this.Index] = this.Indicator.Low;
                        this.OHLCArray[4, (int) this.Index] = this.Indicator.Close;
                    }
                    else
                    {
                        // Within a period the high and low only widen and the close follows the
                        // latest bar; the open keeps the value from the period's first bar.
                        if (this.Indicator.High > this.OHLCArray[2, (int) this.Index])
                        {
                            this.OHLCArray[2, (int) this.Index] = this.Indicator.High;
                        }
                        if (this.Indicator.Low < this.OHLCArray[3, (int) this.Index])
                        {
                            this.OHLCArray[3, (int) this.Index] = this.Indicator.Low;
                        }
                        this.OHLCArray[4, (int) this.Index] = this.Indicator.Close;
                    }
                    // The slot k periods back is (Index + k) mod 0x33, a modulus that matches the
                    // 51 slots. Example: Index 49 and PeriodsAgo 3 give 52 mod 51 = 1, the slot
                    // written three periods before the current one. PeriodsAgo 0 reads the
                    // current, still-forming period.
                    this.oPeriodOpen.Value = this.OHLCArray[1, (int) MathEL.Mod((double) (this.Index + this.PeriodsAgo), (double) 0x33)];
                    this.oPeriodHigh.Value = this.OHLCArray[2, (int) MathEL.Mod((double) (this.Index + this.PeriodsAgo), (double) 0x33)];
                    this.oPeriodLow.Value = this.OHLCArray[3, (int) MathEL.Mod((double) (this.Index + this.PeriodsAgo), (double) 0x33)];
                    this.oPeriodClose.Value = this.OHLCArray[4, (int) MathEL.Mod((double) (this.Index + this.PeriodsAgo), (double) 0x33)];
                    this.ret_value.Value = 1.0;
                }
            }
        }

        /// <summary>
        /// Returns true at most once per bar: when Criteria holds and the bar differs from the last
        /// alert bar, it records the bar. Any later evaluation on that same bar returns false.
        /// </summary>
        [ELMutable]
        public class OneAlert : Functor
        {
            private bool Criteria;
            private double AlertBar;

            public OneAlert(bool Criteria)
            {
                this.Criteria = Criteria;
            }

            protected override void Initialize()
            {
                // -1 matches no bar number, so the very first qualifying bar can fire.
                this.AlertBar = -1.0;
            }

            protected override void PerformCalculations()
            {
                if (this.Criteria && (this.AlertBar != this.Indicator.CurrentBar))
                {
                    this.ret_value.BoolValue = true;
                    // Recording the bar is what blocks a second true on the same bar.
                    this.AlertBar = this.Indicator.CurrentBar;
                }
                else
                {
                    this.ret_value.BoolValue = false;
                }
            }
        }

        /// <summary>
        /// Returns the open of the day PeriodsAgo back through OHLCPeriodsAgo with PeriodType 1, or
        /// -1 when that helper rejects the request.
        /// </summary>
        [ELHistoryUsed]
        public class OpenD : Functor
        {
            private Series PeriodsAgo;
            private numeric oPeriodOpen;
            private numeric oPeriodHigh;
            private numeric oPeriodLow;
            private numeric oPeriodClose;
            private double Value1;
            private Builtin.OHLCPeriodsAgo ohlcperiodsago_1__periodsago__operiodopen__operiodhigh__operiodlow__operiodclose_;

            public OpenD(Series PeriodsAgo)
            {
                this.PeriodsAgo = PeriodsAgo;
            }

            protected override void Initialize()
            {
                // All four holders must exist because OHLCPeriodsAgo writes every one of them,
                // even though only the open is returned.
                this.oPeriodOpen = Dependents.Add<numeric>(new numeric());
                this.oPeriodOpen.Value = 0.0;
                this.oPeriodHigh = Dependents.Add<numeric>(new numeric());
                this.oPeriodHigh.Value = 0.0;
                this.oPeriodLow = Dependents.Add<numeric>(new numeric());
                this.oPeriodLow.Value = 0.0;
                this.oPeriodClose = Dependents.Add<numeric>(new numeric());
                this.oPeriodClose.Value = 0.0;
                this.ohlcperiodsago_1__periodsago__operiodopen__operiodhigh__operiodlow__operiodclose_ = Dependents.Add<Builtin.OHLCPeriodsAgo>(new Builtin.OHLCPeriodsAgo((TimeSeries.Series)(1.0), this.PeriodsAgo, this.oPeriodOpen, this.oPeriodHigh, this.oPeriodLow, this.oPeriodClose));
            }

            protected override void PerformCalculations()
            {
                // Evaluating the helper refreshes the holders, so the open is read after it.
                this.Value1 = (Series) this.ohlcperiodsago_1__periodsago__operiodopen__operiodhigh__operiodlow__operiodclose_;
                this.ret_value.Value = this.oPeriodOpen;
            }
        }

        /// <summary>
        /// Monthly form: PeriodType 3, so a period starts on each change of month.
        /// </summary>
        [ELHistoryUsed]
        public class OpenM : Functor
        {
            private Series PeriodsAgo;
            private numeric oPeriodOpen;
            private numeric oPeriodHigh;
            private numeric oPeriodLow;
            private numeric oPeriodClose;
            private double Value1;
            private Builtin.OHLCPeriodsAgo ohlcperiodsago_3__periodsago__operiodopen__operiodhigh__operiodlow__operiodclose_;

            public OpenM(Series PeriodsAgo)
            {
                this.PeriodsAgo = PeriodsAgo;
            }

            protected override void Initialize()
            {
                this.oPeriodOpen = Dependents.Add<numeric>(new numeric());
                this.oPeriodOpen.Value = 0.0;
                this.oPeriodHigh = Dependents.Add<numeric>(new numeric());
                this.oPeriodHigh.Value = 0.0;
                this.oPeriodLow = Dependents.Add<numeric>(new numeric());
                this.oPeriodLow.Value = 0.0;
                this.oPeriodClose = Dependents.Add<numeric>(new numeric());
                this.oPeriodClose.Value = 0.0;
                this.ohlcperiodsago_3__periodsago__operiodopen__operiodhigh__operiodlow__operiodclose_ = Dependents.Add<Builtin.OHLCPeriodsAgo>(new Builtin.OHLCPeriodsAgo((TimeSeries.Series)(3.0), this.PeriodsAgo, this.oPeriodOpen, this.oPeriodHigh, this.oPeriodLow, this.oPeriodClose));
            }

            protected override void PerformCalculations()
            {
                this.Value1 = (Series) this.ohlcperiodsago_3__periodsago__operiodopen__operiodhigh__operiodlow__operiodclose_;
                this.ret_value.Value = this.oPeriodOpen;
            }
        }

        /// <summary>
        /// Weekly form: PeriodType 2, the day-of-week rule.
        /// </summary>
        [ELHistoryUsed]
        public class OpenW : Functor
        {
            private Series PeriodsAgo;
            private numeric oPeriodOpen;
            private numeric oPeriodHigh;
            private numeric oPeriodLow;
            private numeric oPeriodClose;
            private double Value1;
            private Builtin.OHLCPeriodsAgo ohlcperiodsago_2__periodsago__operiodopen__operiodhigh__operiodlow__operiodclose_;

            public OpenW(Series PeriodsAgo)
            {
                this.PeriodsAgo = PeriodsAgo;
            }

            protected override void Initialize()
            {
                this.oPeriodOpen = Dependents.Add<numeric>(new numeric());
                this.oPeriodOpen.Value = 0.0;
                this.oPeriodHigh = Dependents.Add<numeric>(new numeric());
                this.oPeriodHigh.Value = 0.0;
                this.oPeriodLow = Dependents.Add<numeric>(new numeric());
                this.oPeriodLow.Value = 0.0;
                this.oPeriodClose = Dependents.Add<numeric>(new numeric());
                this.oPeriodClose.Value = 0.0;
                this.ohlcperiodsago_2__periodsago__operiodopen__operiodhigh__operiodlow__operiodclose_ = Dependents.Add<Builtin.OHLCPeriodsAgo>(new Builtin.OHLCPeriodsAgo((TimeSeries.Series)(2.0), this.PeriodsAgo, this.oPeriodOpen, this.oPeriodHigh, this.oPeriodLow, this.oPeriodClose));
            }

            protected override void PerformCalculations()
            {
                this.Value1 = (Series) this.ohlcperiodsago_2__periodsago__operiodopen__operiodhigh__operiodlow__operiodclose_;
                this.ret_value.Value = this.oPeriodOpen;
            }
        }

        /// <summary>
        /// Yearly form: PeriodType 4, so a period starts on each change of year.
        /// </summary>
        [ELHistoryUsed]
        public class OpenY : Functor
        {
            private Series PeriodsAgo;
            private numeric oPeriodOpen;
            private numeric oPeriodHigh;
            private numeric oPeriodLow;
            private numeric oPeriodClose;
            private double Value1;
            private Builtin.OHLCPeriodsAgo ohlcperiodsago_4__periodsago__operiodopen__operiodhigh__operiodlow__operiodclose_;

            public OpenY(Series PeriodsAgo)
            {
                this.PeriodsAgo = PeriodsAgo;
            }

            protected override void Initialize()
            {
                this.oPeriodOpen = Dependents.Add<numeric>(new numeric());
                this.oPeriodOpen.Value = 0.0;
                this.oPeriodHigh = Dependents.Add<numeric>(new numeric());
                this.oPeriodHigh.Value = 0.0;
                this.oPeriodLow = Dependents.Add<numeric>(new numeric());
                this.oPeriodLow.Value = 0.0;
                this.oPeriodClose = Dependents.Add<numeric>(new numeric());
                this.oPeriodClose.Value = 0.0;
                this.ohlcperiodsago_4__periodsago__operiodopen__operiodhigh__operiodlow__operiodclose_ = Dependents.Add<Builtin.OHLCPeriodsAgo>(new Builtin.OHLCPeriodsAgo((TimeSeries.Series)(4.0), this.PeriodsAgo, this.oPeriodOpen, this.oPeriodHigh, this.oPeriodLow, this.oPeriodClose));
            }

            protected override void PerformCalculations()
            {
                this.Value1 = (Series) this.ohlcperiodsago_4__periodsago__operiodopen__operiodhigh__operiodlow__operiodclose_;
                this.ret_value.Value = this.oPeriodOpen;
            }
        }

        [ELHistoryUsed]
        public partial class Parabolic : Functor
        {
            /// <summary>
            /// Step input, stored by reference as it was passed in.
            /// </summary>
            private Series AfStep;
            private numeric oParCl;
            private numeric oParOp;
            private numeric oPosition;
            private numeric oTransition;
            private double Value1;
            private Builtin.ParabolicSAR parabolicsar_afstep__0_2__oparcl__oparop__oposition__otransition_;

            /// <summary>
            /// The constructor stores only AfStep; the output holders and the helper field are not
            /// set here.
            /// </summary>
            public Parabolic(Series AfStep)
            {
                this.AfStep = AfStep;
            }
        }
    }
}
