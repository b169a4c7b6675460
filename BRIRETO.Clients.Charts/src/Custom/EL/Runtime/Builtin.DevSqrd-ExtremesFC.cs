/*
 * Computes per-bar chart study values: sums of squared deviations from a mean over a series window
 * or a 1-based array, directional movement figures with the thin wrappers that expose them, a
 * two-swing divergence flag, an ease-of-movement reading, a highest-to-lowest price ratio, and
 * searches for the highest or lowest value in a window or array. Each class is a Functor. Its
 * Initialize registers helper functors and numeric cells through Dependents.Add and keeps the
 * returned instances. Its PerformCalculations reads those helpers on the current bar and writes
 * ret_value. Several functions return a fixed 1 and pass their real results through numeric
 * objects supplied by the caller.
 */
using BRIRETO.Api.Values;
using ELSeries = BRIRETO.Clients.Charts.TimeSeries.Series;

namespace BRIRETO.Clients.Charts.Custom.EL.Runtime
{
    public partial class Builtin
    {
        public partial class DevSqrd : Functor
        {
            /// <summary>
            /// Sums the squared distance of each of the last Length prices from their Length-bar
            /// average. For example, prices 2, 4 and 6 with Length 3 give a mean of 4 and a Sum of
            /// 4 + 0 + 4 = 8.
            /// </summary>
            protected override void PerformCalculations()
            {
                Sum = 0;
                // The mean comes from the Average dependent built on the same Price and Length, so
                // the mean and the deviations cover the same window of bars.
                Mean = (double)average_price__length_;

                Value1 = 0;
                // Value1 runs over bar offsets 0 through Length-1, with 0 being the current bar.
                // If Length is 1, only the current bar is used. If Length is 0 or less, the loop
                // is skipped and the result is 0.
                while (Value1 <= (double)(Length - 1))
                {
                    Sum += MathEL.Square((double)(Price[(int)Value1] - Mean));

                    Value1 += 1;
                }
                ret_value.Value = Sum;

            }

            /// <summary>
            /// Registers the Average helper once, and PerformCalculations reads it on every bar.
            /// Sum and Mean are rebuilt on every calculation, so the zeroing here only sets
            /// starting values.
            /// </summary>
            protected override void Initialize()
            {
                Sum = 0;
                Mean = 0;
                average_price__length_ = Dependents.Add(new Average(Price, Length));
            }

        }
        /// <summary>
        /// Array counterpart of DevSqrd: it sums the squared deviations of PriceArray elements 1
        /// through Size from their mean, which AverageArray supplies for the same array and Size.
        /// </summary>
        [ELMutable]
        public class DevSqrdArray : Functor
        {
            double[] PriceArray;
            ELSeries Size;

            double Sum;
            double Mean;
            Builtin.AverageArray averagearray_pricearray__size_;

            double Value1;

            public DevSqrdArray(double[] PriceArray, ELSeries Size)
            {
                this.PriceArray = PriceArray;
                this.Size = Size;
            }

            protected override void PerformCalculations()
            {
                Sum = 0;
                Mean = (double)averagearray_pricearray__size_;

                // The array is read as 1-based, so element 0 is never used and the array must hold
                // at least Size + 1 elements. For example, with Size 3 and elements 1 to 3 equal
                // to 1, 2 and 3, the mean is 2 and Sum is 1 + 0 + 1 = 2.
                Value1 = 1;
                while (Value1 <= (double)Size)
                {
                    Sum += MathEL.Square(PriceArray[(int)Value1] - Mean);

                    Value1 += 1;
                }
                ret_value.Value = Sum;

            }

            protected override void Initialize()
            {
                Sum = 0;
                Mean = 0;
                // AverageArray receives the same array reference and Size, so its mean covers
                // exactly the elements summed above.
                averagearray_pricearray__size_ = Dependents.Add(new AverageArray(PriceArray, Size));
            }

        }
        /// <summary>
        /// Computes the directional movement set and writes it into six numeric cells supplied by
        /// the caller: smoothed true range (oVolty), plus and minus directional indexes, DMI, ADX
        /// and ADXR. On bar 1 it seeds the averages from Length bars of history. After that it
        /// smooths each bar's values with factor SF = 1/Length.
        /// </summary>
        [ELHistoryUsedAttribute]
        public class DirMovement : Functor
        {
            ELSeries PriceH;
            ELSeries PriceL;
            ELSeries PriceC;
            ELSeries Length;
            numeric oDMIPlus;
            numeric oDMIMinus;
            numeric oDMI;
            numeric oADX;
            numeric oADXR;
            numeric oVolty;

            double PlusDM;
            double MinusDM;
            double UpperMove;
            double LowerMove;
            double SumPlusDM;
            double SumMinusDM;
            double SumTR;
            numeric AvgPlusDM;
            numeric AvgMinusDM;
            /// <summary>
            /// Smoothing factor, set once to 1/Length in Initialize. For example, Length 14 gives
            /// about 0.0714.
            /// </summary>
            double SF;
            double Divisor;
            /// <summary>
            /// Read by offset in the bar-1 seeding loop. The second TrueRangeCustom instance, built
            /// on the same inputs, supplies the current bar's true range on later bars.
            /// </summary>
            Builtin.TrueRangeCustom truerangecustom_priceh__pricel__pricec_;
            Builtin.TrueRangeCustom truerangecustom_priceh__pricel__pricec__1;
            /// <summary>
            /// Running total of oDMI, which is divided by CurrentBar to average DMI while fewer
            /// than Length bars have passed.
            /// </summary>
            Builtin.Cum cum_odmi_;

            double Value1;

            public DirMovement(ELSeries PriceH, ELSeries PriceL, ELSeries PriceC, ELSeries Length, numeric oDMIPlus, numeric oDMIMinus, numeric oDMI, numeric oADX, numeric oADXR, numeric oVolty)
            {
                this.PriceH = PriceH;
                this.PriceL = PriceL;
                this.PriceC = PriceC;
                this.Length = Length;
                this.oDMIPlus = oDMIPlus;
                this.oDMIMinus = oDMIMinus;
                this.oDMI = oDMI;
                this.oADX = oADX;
                this.oADXR = oADXR;
                this.oVolty = oVolty;
            }

            protected override void PerformCalculations()
            {
                // The first bar has no smoothed history yet. It therefore builds simple averages
                // of Length bars of directional moves and true range, reading back to offset
                // Length, so that much history must be available on bar 1.
                if (Indicator.CurrentBar == 1)
                {
                    Value1 = 0;
                    // Each offset compares a bar with the bar before it (offset + 1). UpperMove is
                    // the rise in high and LowerMove is the drop in low.
                    while (Value1 <= (double)(Length - 1))
                    {
                        PlusDM = 0;
                        MinusDM = 0;
                        UpperMove = (double)(PriceH[(int)Value1] - PriceH[(int)Value1 + 1]);
                        LowerMove = (double)(PriceL[(int)Value1 + 1] - PriceL[(int)Value1]);
                        // At most one side counts on a bar, and only if it is positive and
                        // strictly larger than the other. For example, a high that rises 2 with a
                        // low that falls 1 gives PlusDM 2 and MinusDM 0. Equal moves give zero to
                        // both sides.
                        if (UpperMove > LowerMove && UpperMove > 0)
                        {
                            PlusDM = UpperMove;
                        }
                        else if (LowerMove > UpperMove && LowerMove > 0)
                        {
                            MinusDM = LowerMove;
                        }
                        SumPlusDM += PlusDM;
                        SumMinusDM += MinusDM;
                        SumTR = (double)(SumTR + truerangecustom_priceh__pricel__pricec_[(int)Value1]);

                        Value1 += 1;
                    }
                    // Divides the seed sums by Length to get plain averages. The sums are only
                    // added to inside this first-bar branch.
                    AvgPlusDM.Value = (double)(SumPlusDM / Length);
                    AvgMinusDM.Value = (double)(SumMinusDM / Length);
                    oVolty.Value = (double)(SumTR / Length);
                }
                else
                {
                    PlusDM = 0;
                    MinusDM = 0;
                    UpperMove = (double)(PriceH - PriceH[1]);
                    LowerMove = (double)(PriceL[1] - PriceL);
                    if (UpperMove > LowerMove && UpperMove > 0)
                    {
                        PlusDM = UpperMove;
                    }
                    else if (LowerMove > UpperMove && LowerMove > 0)
                    {
                        MinusDM = LowerMove;
                    }
                    // Smoothing step: new = previous + SF × (today − previous). For example, with
                    // SF 1/14, a previous average of 2 and PlusDM 3.4, the new value is 2 + 0.1 =
                    // 2.1. The same rule applies to MinusDM and true range.
                    AvgPlusDM.Value = (double)(AvgPlusDM[1] + SF * (PlusDM - AvgPlusDM[1]));
                    AvgMinusDM.Value = (double)(AvgMinusDM[1] + SF * (MinusDM - AvgMinusDM[1]));
                    oVolty.Value = (double)(oVolty[1] + SF * (truerangecustom_priceh__pricel__pricec__1 - oVolty[1]));
                }
                // A smoothed true range of zero or less would make the division below meaningless,
                // so both indexes are set to 0 instead.
                if ((bool)(oVolty > 0))
                {
                    // Each side is expressed as a percentage of smoothed true range. For example,
                    // AvgPlusDM 0.6 with oVolty 2 gives oDMIPlus 30.
                    oDMIPlus.Value = (double)(100 * AvgPlusDM / oVolty);
                    oDMIMinus.Value = (double)(100 * AvgMinusDM / oVolty);
                }
                else
                {
                    oDMIPlus.Value = 0;
                    oDMIMinus.Value = 0;
                };
                // DMI is the percentage gap between the two sides. For example, +DI 30 and −DI 10
                // give 100 × 20 / 40 = 50. A zero sum falls through to DMI 0.
                Divisor = (double)(double)oDMIPlus + (double)oDMIMinus;
                if (Divisor > 0)
                {
                    oDMI.Value = (100 * MathEL.Abs((double)(double)oDMIPlus - (double)oDMIMinus) / Divisor);
                }
                else
                {
                    oDMI.Value = 0;
                };
                // During the first Length bars, ADX is the running mean of DMI: the Cum total
                // divided by the bar count. Later bars switch to the SF smoothing step.
                if (Indicator.CurrentBar <= (double)Length && Indicator.CurrentBar > 0)
                {
                    oADX.Value = (double)(cum_odmi_ / (double)Indicator.CurrentBar);
                    // During warm-up, ADXR averages the current ADX with its value from bar 1,
                    // because offset CurrentBar−1 always points back to the first bar. On bar 1
                    // itself, it averages ADX with itself.
                    oADXR.Value = (double)((double)(oADX) + oADX[(int)Indicator.CurrentBar - 1]) * 0.5;
                }
                else
                {
                    oADX.Value = (double)(oADX[1] + SF * (oDMI - oADX[1]));
                    // After warm-up, ADXR averages ADX with its value Length−1 bars back. For
                    // example, with Length 14 it averages today's ADX with the ADX from 13 bars
                    // ago.
                    oADXR.Value = (double)((double)(oADX) + oADX[(int)(Length - 1)]) * 0.5;
                };
                // The return value is always 1. The figures reach callers only through the six
                // numeric cells.
                ret_value.Value = 1;

            }

            protected override void Initialize()
            {
                PlusDM = 0;
                MinusDM = 0;
                UpperMove = 0;
                LowerMove = 0;
                SumPlusDM = 0;
                SumMinusDM = 0;
                SumTR = 0;
                AvgPlusDM = Dependents.Add(new numeric());
                AvgPlusDM.Value = 0;
                AvgMinusDM = Dependents.Add(new numeric());
                AvgMinusDM.Value = 0;
                // SF is computed from Length only here, so a Length value read later does not
                // change the smoothing factor.
                SF = (double)(1d / Length);
                Divisor = 0;
                truerangecustom_priceh__pricel__pricec_ = Dependents.Add(new TrueRangeCustom(PriceH, PriceL, PriceC));
                truerangecustom_priceh__pricel__pricec__1 = Dependents.Add(new TrueRangeCustom(PriceH, PriceL, PriceC));
                cum_odmi_ = Dependents.Add(new Cum(oDMI));
            }

        }
        /// <summary>
        /// Returns 1 when two prices disagree across their two most recent confirmed pivots, and 0
        /// otherwise. It runs four Pivot helpers: occurrences 1 and 2 on each price. Their pivot
        /// prices land in the oSw cells this class owns, and all four helpers receive the same
        /// oSwingBar cell.
        /// </summary>
        [ELHistoryUsedAttribute]
        public class Divergence : Functor
        {
            ELSeries Price1;
            ELSeries Price2;
            ELSeries Strength;
            ELSeries Length;
            ELSeries HiLo;

            numeric oSw1Price1;
            numeric oSw1Price2;
            numeric oSw2Price1;
            numeric oSw2Price2;
            numeric oSwingBar;

            double Value1;
            Builtin.Pivot pivot_price1__length__strength__strength__1__hilo__osw1price1__oswingbar_;
            double Value2;
            Builtin.Pivot pivot_price2__length__strength__strength__1__hilo__osw1price2__oswingbar_;
            double Value3;
            Builtin.Pivot pivot_price1__length__strength__strength__2__hilo__osw2price1__oswingbar_;
            double Value4;
            Builtin.Pivot pivot_price2__length__strength__strength__2__hilo__osw2price2__oswingbar_;

            public Divergence(ELSeries Price1, ELSeries Price2, ELSeries Strength, ELSeries Length, ELSeries HiLo)
            {
                this.Price1 = Price1;
                this.Price2 = Price2;
                this.Strength = Strength;
                this.Length = Length;
                this.HiLo = HiLo;
            }

            protected override void PerformCalculations()
            {
                ret_value.Value = 0;
                Value1 = (double)pivot_price1__length__strength__strength__1__hilo__osw1price1__oswingbar_;
                Value2 = (double)pivot_price2__length__strength__strength__1__hilo__osw1price2__oswingbar_;
                Value3 = (double)pivot_price1__length__strength__strength__2__hilo__osw2price1__oswingbar_;
                Value4 = (double)pivot_price2__length__strength__strength__2__hilo__osw2price2__oswingbar_;
                // The comparison is made only when both second-occurrence pivot lookups return 1.
                if (Value3 == 1 && Value4 == 1)
                {
                    // With HiLo 1, a signal needs the Price1 swing-1 value above its swing-2 value
                    // while the Price2 swing-1 value is below its swing-2 value. HiLo −1 reverses
                    // both comparisons. Any other HiLo value never signals.
                    if ((double)HiLo == 1 && (bool)(oSw1Price1 > oSw2Price1) && (bool)(oSw1Price2 < oSw2Price2) || (double)HiLo == -1 && (bool)(oSw1Price1 < oSw2Price1) && (bool)(oSw1Price2 > oSw2Price2))
                    {
                        ret_value.Value = 1;
                    }
                }

            }

            protected override void Initialize()
            {
                oSw1Price1 = Dependents.Add(new numeric());
                oSw1Price1.Value = 0;
                oSw1Price2 = Dependents.Add(new numeric());
                oSw1Price2.Value = 0;
                oSw2Price1 = Dependents.Add(new numeric());
                oSw2Price1.Value = 0;
                oSw2Price2 = Dependents.Add(new numeric());
                oSw2Price2.Value = 0;
                oSwingBar = Dependents.Add(new numeric());
                oSwingBar.Value = 0;
                // Each Pivot receives the price, the Length window, Strength on both sides, the
                // occurrence number (1 or 2) cast to a series, HiLo, its own output cell and the
                // shared swing-bar cell.
                pivot_price1__length__strength__strength__1__hilo__osw1price1__oswingbar_ = Dependents.Add(new Pivot(Price1, Length, Strength, Strength, (TimeSeries.Series)(1), HiLo, oSw1Price1, oSwingBar));
                pivot_price2__length__strength__strength__1__hilo__osw1price2__oswingbar_ = Dependents.Add(new Pivot(Price2, Length, Strength, Strength, (TimeSeries.Series)(1), HiLo, oSw1Price2, oSwingBar));
                pivot_price1__length__strength__strength__2__hilo__osw2price1__oswingbar_ = Dependents.Add(new Pivot(Price1, Length, Strength, Strength, (TimeSeries.Series)(2), HiLo, oSw2Price1, oSwingBar));
                pivot_price2__length__strength__strength__2__hilo__osw2price2__oswingbar_ = Dependents.Add(new Pivot(Price2, Length, Strength, Strength, (TimeSeries.Series)(2), HiLo, oSw2Price2, oSwingBar));
            }

        }
        /// <summary>
        /// Standard-price wrapper that runs DirMovement on the chart's High, Low and Close and
        /// returns the DMI output. The other five DirMovement outputs are created here only because
        /// DirMovement requires cells for all six.
        /// </summary>
        [ELHistoryUsedAttribute]
        public class DMI : Functor
        {
            ELSeries Length;
            numeric oDMIPlus;
            numeric oDMIMinus;
            numeric oDMI;
            numeric oADX;
            numeric oADXR;
            numeric oVolty;

            double Value1;
            Builtin.DirMovement dirmovement_h__l__c__length__odmiplus__odmiminus__odmi__oadx__oadxr__ovolty_;

            public DMI(ELSeries Length)
            {
                this.Length = Length;
            }

            protected override void PerformCalculations()
            {
                // DirMovement's value is read before oDMI so the numeric cells it writes are
                // consulted after this bar's evaluation. That value itself is always 1.
                Value1 = (double)dirmovement_h__l__c__length__odmiplus__odmiminus__odmi__oadx__oadxr__ovolty_;
                ret_value.Value = (double)oDMI;

            }

            protected override void Initialize()
            {
                oDMIPlus = Dependents.Add(new numeric());
                oDMIPlus.Value = 0;
                oDMIMinus = Dependents.Add(new numeric());
                oDMIMinus.Value = 0;
                oDMI = Dependents.Add(new numeric());
                oDMI.Value = 0;
                oADX = Dependents.Add(new numeric());
                oADX.Value = 0;
                oADXR = Dependents.Add(new numeric());
                oADXR.Value = 0;
                oVolty = Dependents.Add(new numeric());
                oVolty.Value = 0;
                dirmovement_h__l__c__length__odmiplus__odmiminus__odmi__oadx__oadxr__ovolty_ = Dependents.Add(new DirMovement(Indicator.High, Indicator.Low, Indicator.Close, Length, oDMIPlus, oDMIMinus, oDMI, oADX, oADXR, oVolty));
            }

        }
        /// <summary>
        /// Same as DMI, but the caller supplies the high, low and close series.
        /// </summary>
        [ELHistoryUsedAttribute]
        public class DMICustom : Functor
        {
            ELSeries PriceH;
            ELSeries PriceL;
            ELSeries PriceC;
            ELSeries Length;
            numeric oDMIPlus;
            numeric oDMIMinus;
            numeric oDMI;
            numeric oADX;
            numeric oADXR;
            numeric oVolty;

            double Value1;
            Builtin.DirMovement dirmovement_priceh__pricel__pricec__length__odmiplus__odmiminus__odmi__oadx__oadxr__ovolty_;

            public DMICustom(ELSeries PriceH, ELSeries PriceL, ELSeries PriceC, ELSeries Length)
            {
                this.PriceH = PriceH;
                this.PriceL = PriceL;
                this.PriceC = PriceC;
                this.Length = Length;
            }

            protected override void PerformCalculations()
            {
                Value1 = (double)dirmovement_priceh__pricel__pricec__length__odmiplus__odmiminus__odmi__oadx__oadxr__ovolty_;
                ret_value.Value = (double)oDMI;
            }

            protected override void Initialize()
            {
                oDMIPlus = Dependents.Add(new numeric());
                oDMIPlus.Value = 0;
                oDMIMinus = Dependents.Add(new numeric());
                oDMIMinus.Value = 0;
                oDMI = Dependents.Add(new numeric());
                oDMI.Value = 0;
                oADX = Dependents.Add(new numeric());
                oADX.Value = 0;
                oADXR = Dependents.Add(new numeric());
                oADXR.Value = 0;
                oVolty = Dependents.Add(new numeric());
                oVolty.Value = 0;
                dirmovement_priceh__pricel__pricec__length__odmiplus__odmiminus__odmi__oadx__oadxr__ovolty_ = Dependents.Add(new DirMovement(PriceH, PriceL, PriceC, Length, oDMIPlus, oDMIMinus, oDMI, oADX, oADXR, oVolty));
            }

        }
        /// <summary>
        /// Wraps DirMovement on the chart's High, Low and Close like DMI, but returns the minus
        /// directional index.
        /// </summary>
        [ELHistoryUsedAttribute]
        public class DMIMinus : Functor
        {
            ELSeries Length;
            numeric oDMIPlus;
            numeric oDMIMinus;
            numeric oDMI;
            numeric oADX;
            numeric oADXR;
            numeric oVolty;

            double Value1;
            Builtin.DirMovement dirmovement_h__l__c__length__odmiplus__odmiminus__odmi__oadx__oadxr__ovolty_;

            public DMIMinus(ELSeries Length)
            {
                this.Length = Length;
            }

            protected override void PerformCalculations()
            {
                Value1 = (double)dirmovement_h__l__c__length__odmiplus__odmiminus__odmi__oadx__oadxr__ovolty_;
                ret_value.Value = (double)oDMIMinus;

            }

            protected override void Initialize()
            {
                oDMIPlus = Dependents.Add(new numeric());
                oDMIPlus.Value = 0;
                oDMIMinus = Dependents.Add(new numeric());
                oDMIMinus.Value = 0;
                oDMI = Dependents.Add(new numeric());
                oDMI.Value = 0;
                oADX = Dependents.Add(new numeric());
                oADX.Value = 0;
                oADXR = Dependents.Add(new numeric());
                oADXR.Value = 0;
                oVolty = Dependents.Add(new numeric());
                oVolty.Value = 0;
                dirmovement_h__l__c__length__odmiplus__odmiminus__odmi__oadx__oadxr__ovolty_ = Dependents.Add(new DirMovement(Indicator.High, Indicator.Low, Indicator.Close, Length, oDMIPlus, oDMIMinus, oDMI, oADX, oADXR, oVolty));
            }

        }
        /// <summary>
        /// Minus directional index computed from series the caller supplies for high, low and
        /// close.
        /// </summary>
        [ELHistoryUsedAttribute]
        public class DMIMinusCustom : Functor
        {
            ELSeries PriceH;
            ELSeries PriceL;
            ELSeries PriceC;
            ELSeries Length;
            numeric oDMIPlus;
            numeric oDMIMinus;
            numeric oDMI;
            numeric oADX;
            numeric oADXR;
            numeric oVolty;

            double Value1;
            Builtin.DirMovement dirmovement_priceh__pricel__pricec__length__odmiplus__odmiminus__odmi__oadx__oadxr__ovolty_;

            public DMIMinusCustom(ELSeries PriceH, ELSeries PriceL, ELSeries PriceC, ELSeries Length)
            {
                this.PriceH = PriceH;
                this.PriceL = PriceL;
                this.PriceC = PriceC;
                this.Length = Length;
            }

            protected override void PerformCalculations()
            {
                Value1 = (double)dirmovement_priceh__pricel__pricec__length__odmiplus__odmiminus__odmi__oadx__oadxr__ovolty_;
                ret_value.Value = (double)oDMIMinus;
            }

            protected override void Initialize()
            {
                oDMIPlus = Dependents.Add(new numeric());
                oDMIPlus.Value = 0;
                oDMIMinus = Dependents.Add(new numeric());
                oDMIMinus.Value = 0;
                oDMI = Dependents.Add(new numeric());
                oDMI.Value = 0;
                oADX = Dependents.Add(new numeric());
                oADX.Value = 0;
                oADXR = Dependents.Add(new numeric());
                oADXR.Value = 0;
                oVolty = Dependents.Add(new numeric());
                oVolty.Value = 0;
                dirmovement_priceh__pricel__pricec__length__odmiplus__odmiminus__odmi__oadx__oadxr__ovolty_ = Dependents.Add(new DirMovement(PriceH, PriceL, PriceC, Length, oDMIPlus, oDMIMinus, oDMI, oADX, oADXR, oVolty));
            }

        }
        /// <summary>
        /// Wraps DirMovement on the chart's High, Low and Close like DMI, but returns the plus
        /// directional index.
        /// </summary>
        [ELHistoryUsedAttribute]
        public class DMIPlus : Functor
        {
            ELSeries Length;
            numeric oDMIPlus;
            numeric oDMIMinus;
            numeric oDMI;
            numeric oADX;
            numeric oADXR;
            numeric oVolty;

            double Value1;
            Builtin.DirMovement dirmovement_h__l__c__length__odmiplus__odmiminus__odmi__oadx__oadxr__ovolty_;

            public DMIPlus(ELSeries Length)
            {
                this.Length = Length;
            }

            protected override void PerformCalculations()
            {
                Value1 = (double)dirmovement_h__l__c__length__odmiplus__odmiminus__odmi__oadx__oadxr__ovolty_;
                ret_value.Value = (double)oDMIPlus;

            }

            protected override void Initialize()
            {
                oDMIPlus = Dependents.Add(new numeric());
                oDMIPlus.Value = 0;
                oDMIMinus = Dependents.Add(new numeric());
                oDMIMinus.Value = 0;
                oDMI = Dependents.Add(new numeric());
                oDMI.Value = 0;
                oADX = Dependents.Add(new numeric());
                oADX.Value = 0;
                oADXR = Dependents.Add(new numeric());
                oADXR.Value = 0;
                oVolty = Dependents.Add(new numeric());
                oVolty.Value = 0;
                dirmovement_h__l__c__length__odmiplus__odmiminus__odmi__oadx__oadxr__ovolty_ = Dependents.Add(new DirMovement(Indicator.High, Indicator.Low, Indicator.Close, Length, oDMIPlus, oDMIMinus, oDMI, oADX, oADXR, oVolty));
            }

        }
        /// <summary>
        /// Plus directional index computed from series the caller supplies for high, low and close.
        /// </summary>
        [ELHistoryUsedAttribute]
        public class DMIPlusCustom : Functor
        {
            ELSeries PriceH;
            ELSeries PriceL;
            ELSeries PriceC;
            ELSeries Length;
            numeric oDMIPlus;
            numeric oDMIMinus;
            numeric oDMI;
            numeric oADX;
            numeric oADXR;
            numeric oVolty;

            double Value1;
            Builtin.DirMovement dirmovement_priceh__pricel__pricec__length__odmiplus__odmiminus__odmi__oadx__oadxr__ovolty_;

            public DMIPlusCustom(ELSeries PriceH, ELSeries PriceL, ELSeries PriceC, ELSeries Length)
            {
                this.PriceH = PriceH;
                this.PriceL = PriceL;
                this.PriceC = PriceC;
                this.Length = Length;
            }

            protected override void PerformCalculations()
            {
                Value1 = (double)dirmovement_priceh__pricel__pricec__length__odmiplus__odmiminus__odmi__oadx__oadxr__ovolty_;
                ret_value.Value = (double)oDMIPlus;
            }

            protected override void Initialize()
            {
                oDMIPlus = Dependents.Add(new numeric());
                oDMIPlus.Value = 0;
                oDMIMinus = Dependents.Add(new numeric());
                oDMIMinus.Value = 0;
                oDMI = Dependents.Add(new numeric());
                oDMI.Value = 0;
                oADX = Dependents.Add(new numeric());
                oADX.Value = 0;
                oADXR = Dependents.Add(new numeric());
                oADXR.Value = 0;
                oVolty = Dependents.Add(new numeric());
                oVolty.Value = 0;
                dirmovement_priceh__pricel__pricec__length__odmiplus__odmiminus__odmi__oadx__oadxr__ovolty_ = Dependents.Add(new DirMovement(PriceH, PriceL, PriceC, Length, oDMIPlus, oDMIMinus, oDMI, oADX, oADXR, oVolty));
            }

        }
        /// <summary>
        /// Multiplies the bar-to-bar change in the high/low midpoint by an MFI reading and scales
        /// it by 100. Two MFI helpers are registered, one on Volume and one on Ticks, and the bar
        /// type chooses which one to use.
        /// </summary>
        [ELMutable]
        public class EaseOfMovement : Functor
        {
            
            MFI mfi_volume_;
            MFI mfi_ticks_;

            public EaseOfMovement()
            {
            }

            protected override void PerformCalculations()
            {
                // BarType 2 or above selects the Volume-based MFI. Lower values select the
                // Ticks-based one.
                if (Indicator.BarType >= 2)
                {
                    // (High + Low) minus the previous bar's (High + Low), halved, is the midpoint
                    // change. For example, a sum of 210 against a previous 206 gives 2. With an
                    // MFI of 0.5, the result is 100 × 0.5 × 2 = 100.
                    ret_value.Value = (double)(100*mfi_volume_*(Indicator.High + Indicator.Low - (Indicator.High + Indicator.Low)[1])*0.5);
                }
                else
                {
                    ret_value.Value = (double)(100 * mfi_ticks_ * (Indicator.High + Indicator.Low - (Indicator.High + Indicator.Low)[1]) * 0.5);
                }

            }

            protected override void Initialize()
            {
                mfi_volume_ = Dependents.Add(new MFI(Indicator.Volume));
                mfi_ticks_ = Dependents.Add(new MFI(Indicator.Ticks));
            }

        }
        /// <summary>
        /// Ratio of the highest high to the lowest low over Length bars, either as the plain ratio
        /// or its logarithm. For example, a highest high of 110 and a lowest low of 100 give 1.1,
        /// or about 0.0953 with UseLog.
        /// </summary>
        [ELMutable]
        public class ExtremePriceRatio : Functor
        {
            ELSeries Length;
            bool UseLog;
            Builtin.Highest highest_h__length_;
            Builtin.Lowest lowest_l__length_;
            Builtin.Highest highest_h__length__1;
            Builtin.Lowest lowest_l__length__1;

            public ExtremePriceRatio(ELSeries Length, bool UseLog)
            {
                this.Length = Length;
                this.UseLog = UseLog;
            }

            protected override void PerformCalculations()
            {
                // UseLog is fixed when the functor is constructed, so each instance always takes
                // the same branch. Each branch reads its own Highest and Lowest pair, and both
                // pairs are built on the same inputs.
                if (UseLog)
                {
                    ret_value.Value = (double)MathEL.Log((double)highest_h__length_ / (double)lowest_l__length_);
                }
                else
                {
                    ret_value.Value = (double)highest_h__length__1 / (double)lowest_l__length__1;
                }

            }

            /// <summary>
            /// Registers Highest and Lowest helpers on the chart's High and Low with the same
            /// Length.
            /// </summary>
            protected override void Initialize()
            {
                highest_h__length_ = Dependents.Add(new Highest(Indicator.High, Length));
                lowest_l__length_ = Dependents.Add(new Lowest(Indicator.Low, Length));
                highest_h__length__1 = Dependents.Add(new Highest(Indicator.High, Length));
                lowest_l__length__1 = Dependents.Add(new Lowest(Indicator.Low, Length));
            }

        }
        /// <summary>
        /// Finds the highest (HiLo 1) or lowest (HiLo −1) Price within the last Length bars. It
        /// writes the value and its bar offset to caller-supplied numerics and returns 1. For any
        /// other HiLo value, the current bar's price and offset 0 are reported.
        /// </summary>
        public class Extremes : Functor
        {
            ELSeries Price;
            ELSeries Length;
            ELSeries HiLo;
            numeric oExtremeVal;
            numeric oExtremeBar;

            double MyVal;
            double MyBar;

            double Value1;

            public Extremes(ELSeries Price, ELSeries Length, ELSeries HiLo, numeric oExtremeVal, numeric oExtremeBar)
            {
                this.Price = Price;
                this.Length = Length;
                this.HiLo = HiLo;
                this.oExtremeVal = oExtremeVal;
                this.oExtremeBar = oExtremeBar;
            }

            protected override void PerformCalculations()
            {
                MyVal = (double)Price;
                MyBar = 0;
                Value1 = 1;
                // The scan starts from the current bar (offset 0) as the best so far and checks
                // offsets 1 to Length−1. For Length of 1 or less, the current bar is the result.
                while (Value1 <= (double)(Length - 1))
                {
                    // The comparison is strict, so on a tie the more recent bar wins. For example,
                    // HiLo 1 over prices 10, 12 and 12 at offsets 0, 1 and 2 reports value 12 at
                    // offset 1.
                    if ((double)HiLo == 1 && (bool)(Price[(int)Value1] > MyVal) || (double)HiLo == -1 && (bool)(Price[(int)Value1] < MyVal))
                    {
                        MyVal = (double)Price[(int)Value1];
                        MyBar = Value1;
                    }
                    Value1 += 1;
                }
                oExtremeVal.Value = MyVal;
                // The offset is counted back from the current bar, so 0 means this bar.
                oExtremeBar.Value = MyBar + 0;
                ret_value.Value = 1;
            }

            protected override void Initialize()
            {
                MyVal = 0;
                MyBar = 0;
            }

        }
        /// <summary>
        /// Array version of Extremes: it finds the largest (HiLo 1) or smallest (HiLo −1) of
        /// PriceArray elements 1 through Size and reports the value and its 1-based position.
        /// </summary>
        public class ExtremesArray : Functor
        {
            double[] PriceArray;
            ELSeries Size;
            ELSeries HiLo;
            numeric oExtremeVal;
            numeric oExtremePosRaw;

            double MyVal;
            double MyPos;

            double Value1;

            public ExtremesArray(double[] PriceArray, ELSeries Size, ELSeries HiLo, numeric oExtremeVal, numeric oExtremePosRaw)
            {
                this.PriceArray = PriceArray;
                this.Size = Size;
                this.HiLo = HiLo;
                this.oExtremeVal = oExtremeVal;
                this.oExtremePosRaw = oExtremePosRaw;
            }

            protected override void PerformCalculations()
            {
                // Element 1 is always read, even when Size is below 1, and index 0 is never used.
                // The scan then checks elements 2 to Size, so the array needs at least Size + 1
                // elements.
                MyVal = PriceArray[1];
                MyPos = 1;
                Value1 = 2;
                while (Value1 <= (double)Size)
                {
                    // The strict comparison keeps the lowest index among equal values. For
                    // example, HiLo −1 over 5, 3, 3 reports 3 at position 2. For other HiLo
                    // values, position 1 is reported.
                    if ((double)HiLo == 1 && PriceArray[(int)Value1] > MyVal || (double)HiLo == -1 && PriceArray[(int)Value1] < MyVal)
                    {
                        MyVal = PriceArray[(int)Value1];
                        MyPos = Value1;
                    }
                    Value1 += 1;
                }
                oExtremeVal.Value = MyVal;
                oExtremePosRaw.Value = MyPos;

                ret_value.Value = 1;
            }

            protected override void Initialize()
            {
                MyVal = 0;
                MyPos = 0;
            }

        }
        [ELHistoryUsedAttribute]
        public partial class ExtremesFC : Functor
        {
            /// <summary>
            /// The inputs and scan state match Extremes: a Price series window of Length bars, HiLo
            /// for the direction, two numeric outputs owned by the caller, and MyVal, MyBar and
            /// Value1 as working values.
            /// </summary>
            ELSeries Price;
            ELSeries Length;
            ELSeries HiLo;
            numeric oExtremeVal;
            numeric oExtremeBarRaw;

            double MyVal;
            double MyBar;

            double Value1;
        }
    }
}
