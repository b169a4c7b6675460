/*
 * Computes several built-in chart functions as functors that fill in an output value per call to
 * PerformCalculations. Two regression engines fit a least-squares line: LinRegArray uses each
 * element's position as x, and LinRegArray2 takes x from a second array; each writes slope, angle,
 * intercept and a target-point value into numeric objects handed to it. Most other classes here
 * are thin wrappers: Initialize creates zeroed numeric outputs, registers them and one inner
 * functor in Dependents, and PerformCalculations returns one of those outputs. LWAccDis keeps a
 * running total across bars, and MACD subtracts two XAverage results.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Windows.Forms.Design;


namespace BRIRETO.Clients.Charts.Custom.EL.Runtime
{
    public partial class Builtin
    {

        public partial class LinRegArray : Functor
        {

            /// <summary>
            /// Fits a line to PriceArray[1..Size], where element i has x = i - 1. It uses closed
            /// forms for the x sums and loops only for the x·y sum, then writes the four outputs
            /// and a status of 1, or a status of -1 when there are too few points.
            /// </summary>
            protected override void PerformCalculations()
            {

                // A line needs at least two points. For whole n ≥ 2, Divisor below works out to
                // -n²(n-1)(n+1)/12, which is never zero. For example, n = 3 gives -6.
                if (Size > 1) {
                    // Closed form of 0 + 1 + … + (n-1). For example, n = 3 gives 3·2·0.5 = 3.
                    SumX = ((Size * (Size - 1)) * 0.5);
                    // Closed form of 0² + 1² + … + (n-1)²; for n = 3 it gives 3·2·5/6 = 5. It
                    // depends on OneSixth having been set in Initialize; left at its default of 0,
                    // SumXSqr would be 0 and the fit meaningless.
                    SumXSqr = (((Size * (Size - 1)) * ((2 * Size) - 1)) * OneSixth);
                    // This is (Σx)² − n·Σx², the negative of the usual least-squares denominator.
                    // Dividing by it flips the sign of the slope, so the slope is measured per
                    // step from a higher index toward index 1.
                    Divisor = ((Math.Pow(SumX, 2)) - (Size * SumXSqr));
                    SumXY = 0;
                    Value1 = 1;
                    // The array is read from index 1 up to Size, so element 0 is never used and
                    // the array must hold at least Size + 1 entries. Value1 is a double, so it is
                    // cast before indexing.
                    while (Value1 <= Size) {
                        // Each element is weighted by its x of Value1 - 1. For 10, 12, 14 at
                        // indices 1..3 the sum is 0·10 + 1·12 + 2·14 = 40.
                        SumXY = (SumXY + ((Value1 - 1) * PriceArray[(int)Value1]));
                        Value1 = (Value1 + 1);
                    }
                    // SumY comes from ArrayEL.Sum over the same Size. The worked numbers here take
                    // it as 10 + 12 + 14 = 36.
                    SumY = ArrayEL.Sum(PriceArray, Size);
                    // Worked example: (3·40 − 3·36) / −6 = −2. Values rising by 2 per index give
                    // −2, because of the negated Divisor.
                    oLRSlope.Value = ((double)(((Size * SumXY) - (SumX * SumY)) / Divisor));
                    // The angle is whatever TrigEL.Atan returns for the slope, so its unit is set
                    // there.
                    oLRAngle.Value = ((double)(TrigEL.Atan((double)oLRSlope.Value)));
                    // Because the slope is negated, this is the fitted value at x = Size - 1,
                    // which is the element at index Size: (36 − (−2)·3) / 3 = 14.
                    oLRIntercept.Value = ((double)((SumY - (oLRSlope * SumX)) / Size));
                    // Steps back from the last element by Size - 1 - TgtPos, which lands on the
                    // fitted value at x = TgtPos (index TgtPos + 1). With TgtPos = 0 this is 14 +
                    // (−2)·2 = 10. With TgtPos = −1 it is 8, extrapolating beyond index 1.
                    oLRValueRaw.Value = ((double)(oLRIntercept + (oLRSlope * (Size - 1 - TgtPos))));
                    ret_value.Value = 1;
                    return;
                }
                // When Size ≤ 1 the outputs are not written, so whoever reads them sees the values
                // they held before.
                ret_value.Value = -1;
                return;
            }

            protected override void Initialize()
            {
                SumXY = 0;
                SumY = 0;
                SumX = 0;
                SumXSqr = 0;
                // Kept as a field so the SumXSqr closed form multiplies instead of dividing by 6.
                OneSixth = (1.0 / 6);
                Divisor = 0;
            }
        }

        /// <summary>
        /// Least-squares fit of DepArray against IndepArray over the pairs at indices 1..Size. The
        /// results go into numeric objects created by the caller and passed to the constructor.
        /// </summary>
        public class LinRegArray2 : Functor
        {

            private double[] IndepArray;
            private double[] DepArray;
            private TimeSeries.Series Size;
            private TimeSeries.Series TgtPos;
            private numeric oLRSlope;
            private numeric oLRAngle;
            private numeric oLRIntercept;
            private numeric oLRValueRaw;
            private double SumX;
            private double SumY;
            private double SumXY;
            private double SumXSqr;
            private double Counter;
            private double Divisor;

            /// <summary>
            /// Only references are stored. Because the arrays are reference types, changes made to
            /// them after construction are seen by the next calculation.
            /// </summary>
            public LinRegArray2(double[] IndepArray, double[] DepArray, TimeSeries.Series Size, TimeSeries.Series TgtPos, numeric oLRSlope, numeric oLRAngle, numeric oLRIntercept, numeric oLRValueRaw)
            {

                this.IndepArray = IndepArray;
                this.DepArray = DepArray;
                this.Size = Size;
                this.TgtPos = TgtPos;
                this.oLRSlope = oLRSlope;
                this.oLRAngle = oLRAngle;
                this.oLRIntercept = oLRIntercept;
                this.oLRValueRaw = oLRValueRaw;
            }

            protected override void PerformCalculations()
            {

                // As in LinRegArray, at least two pairs are required; otherwise the status is -1
                // and the outputs are left as they were.
                if (Size > 1) {
                    // The sums are cleared on every call, so one bar's totals never carry into the
                    // next.
                    SumX = 0;
                    SumY = 0;
                    SumXY = 0;
                    SumXSqr = 0;
                    Counter = 1;
                    // Uses the same 1-based range as LinRegArray; index 0 of both arrays is never
                    // read, and both need at least Size + 1 entries.
                    while (Counter <= Size) {
                        SumX = (SumX + IndepArray[(int)Counter]);
                        SumXSqr = (SumXSqr + Math.Pow(IndepArray[(int)Counter], 2));
                        SumY = (SumY + DepArray[(int)Counter]);
                        SumXY = (SumXY + (IndepArray[(int)Counter] * DepArray[(int)Counter]));
                        Counter = (Counter + 1);
                    }
                    // This is the negated usual denominator again. It is zero when every
                    // IndepArray value in range is equal.
                    Divisor = ((Math.Pow(SumX, 2)) - (Size * SumXSqr));
                    // Example with x = 1, 2, 3 and y = 2, 4, 6: SumX 6, SumXSqr 14, SumY 12, SumXY
                    // 28, Divisor 36 − 42 = −6. The slope is (84 − 72) / −6 = −2, the negative of
                    // the fitted slope of +2.
                    oLRSlope.Value = ((double)(((Size * SumXY) - (SumX * SumY)) / Divisor));
                    oLRAngle.Value = ((double)(TrigEL.Atan((double)oLRSlope.Value)));
                    // Adding slope·SumX undoes the negation, giving the ordinary intercept at x =
                    // 0: (12 + (−2)·6) / 3 = 0.
                    oLRIntercept.Value = ((double)((SumY + (oLRSlope * SumX)) / Size));
                    // Multiplying the negated slope by −TgtPos gives the fitted value at x =
                    // TgtPos. For TgtPos = 4 this is 0 + (−2)·(−4) = 8.
                    oLRValueRaw.Value = ((double)(oLRIntercept + (oLRSlope * (0 - TgtPos))));
                    ret_value.Value = 1;
                    return;
                }
                ret_value.Value = -1;
                return;
            }

            protected override void Initialize()
            {
                SumX = 0;
                SumY = 0;
                SumXY = 0;
                SumXSqr = 0;
                // Counter starts at 0 here, but the loop resets it to 1 before use.
                Counter = 0;
                Divisor = 0;
            }
        }

        /// <summary>
        /// Returns LinRegArray's value at position TgtPos for PriceArray.
        /// </summary>
        [ELHistoryUsedAttribute()]
        public class LinRegForecastArray : Functor
        {

            private double[] PriceArray;
            private TimeSeries.Series Size;
            private TimeSeries.Series TgtPos;
            private numeric oLRSlope;
            private numeric oLRAngle;
            private numeric oLRIntercept;
            private numeric oLRValueRaw;
            private double Value1;
            /// <summary>
            /// This engine writes into the four numeric fields above; they are the same objects,
            /// not copies.
            /// </summary>
            private LinRegArray linregarray_pricearray__size__tgtpos__olrslope__olrangle__olrintercept__olrvalueraw_;

            /// <summary>
            /// Only stores the inputs. The outputs and the engine are built in Initialize, so those
            /// fields stay null until Initialize has run.
            /// </summary>
            public LinRegForecastArray(double[] PriceArray, TimeSeries.Series Size, TimeSeries.Series TgtPos)
            {
                this.PriceArray = PriceArray;
                this.Size = Size;
                this.TgtPos = TgtPos;
            }

            protected override void PerformCalculations()
            {

                // Reads the engine's status (1 or −1) before the forecast is taken from the shared
                // output.
                Value1 = linregarray_pricearray__size__tgtpos__olrslope__olrangle__olrintercept__olrvalueraw_;
                // This is the fitted value at x = TgtPos, that is, index TgtPos + 1. For 10, 12,
                // 14 with TgtPos = 0 the result is 10. If the engine's last run had Size ≤ 1, the
                // previous value, initially 0, is returned.
                ret_value.Value = oLRValueRaw;
            }

            protected override void Initialize()
            {
                // Each output is registered in Dependents and zeroed, so 0 is what gets returned
                // until the first successful fit.
                oLRSlope = Dependents.Add((new numeric()));
                oLRSlope.Value = 0;
                oLRAngle = Dependents.Add((new numeric()));
                oLRAngle.Value = 0;
                oLRIntercept = Dependents.Add((new numeric()));
                oLRIntercept.Value = 0;
                oLRValueRaw = Dependents.Add((new numeric()));
                oLRValueRaw.Value = 0;
                // Must come after the four numerics are created. Built earlier, the engine would
                // receive null references as its outputs.
                linregarray_pricearray__size__tgtpos__olrslope__olrangle__olrintercept__olrvalueraw_ = Dependents.Add((new LinRegArray(PriceArray, Size, TgtPos, oLRSlope, oLRAngle, oLRIntercept, oLRValueRaw)));
            }
        }

        /// <summary>
        /// Returns LinRegArray2's fitted value at x = TgtPos, using ArraySz as the pair count.
        /// </summary>
        [ELHistoryUsedAttribute()]
        public class LinRegForecastArray2 : Functor
        {

            private double[] IndepArray;
            private double[] DepArray;
            private TimeSeries.Series ArraySz;
            private TimeSeries.Series TgtPos;
            private numeric oLRSlope;
            private numeric oLRAngle;
            private numeric oLRIntercept;
            private numeric oLRValueRaw;
            private double Value1;
            private LinRegArray2 linregarray2_indeparray__deparray__arraysz__tgtpos__olrslope__olrangle__olrintercept__olrvalueraw_;

            public LinRegForecastArray2(double[] IndepArray, double[] DepArray, TimeSeries.Series ArraySz, TimeSeries.Series TgtPos)
            {
                this.IndepArray = IndepArray;
                this.DepArray = DepArray;
                this.ArraySz = ArraySz;
                this.TgtPos = TgtPos;
            }

            protected override void PerformCalculations()
            {

                Value1 = linregarray2_indeparray__deparray__arraysz__tgtpos__olrslope__olrangle__olrintercept__olrvalueraw_;
                // On the IndepArray scale, for example 8 for y = 2x at TgtPos = 4.
                ret_value.Value = oLRValueRaw;
            }

            protected override void Initialize()
            {
                oLRSlope = Dependents.Add((new numeric()));
                oLRSlope.Value = 0;
                oLRAngle = Dependents.Add((new numeric()));
                oLRAngle.Value = 0;
                oLRIntercept = Dependents.Add((new numeric()));
                oLRIntercept.Value = 0;
                oLRValueRaw = Dependents.Add((new numeric()));
                oLRValueRaw.Value = 0;
                linregarray2_indeparray__deparray__arraysz__tgtpos__olrslope__olrangle__olrintercept__olrvalueraw_ = Dependents.Add((new LinRegArray2(IndepArray, DepArray, ArraySz, TgtPos, oLRSlope, oLRAngle, oLRIntercept, oLRValueRaw)));
            }
        }

        /// <summary>
        /// Returns the ordinary intercept of DepArray on IndepArray, which is the fitted value at x
        /// = 0.
        /// </summary>
        [ELHistoryUsedAttribute()]
        public class LinRegIntercepArray2 : Functor
        {

            private double[] IndepArray;
            private double[] DepArray;
            private TimeSeries.Series ArraySz;
            private numeric oLRSlope;
            private numeric oLRAngle;
            private numeric oLRIntercept;
            private numeric oLRValueRaw;
            private double Value1;
            private LinRegArray2 linregarray2_indeparray__deparray__arraysz__0__olrslope__olrangle__olrintercept__olrvalueraw_;

            public LinRegIntercepArray2(double[] IndepArray, double[] DepArray, TimeSeries.Series ArraySz)
            {
                this.IndepArray = IndepArray;
                this.DepArray = DepArray;
                this.ArraySz = ArraySz;
            }

            protected override void PerformCalculations()
            {

                Value1 = linregarray2_indeparray__deparray__arraysz__0__olrslope__olrangle__olrintercept__olrvalueraw_;
                // With TgtPos fixed at 0, oLRValueRaw would hold the same value, since 0 + slope·0
                // adds nothing. For y = 2x the result is 0.
                ret_value.Value = oLRIntercept;
            }

            protected override void Initialize()
            {
                oLRSlope = Dependents.Add((new numeric()));
                oLRSlope.Value = 0;
                oLRAngle = Dependents.Add((new numeric()));
                oLRAngle.Value = 0;
                oLRIntercept = Dependents.Add((new numeric()));
                oLRIntercept.Value = 0;
                oLRValueRaw = Dependents.Add((new numeric()));
                oLRValueRaw.Value = 0;
                // TgtPos is fixed at 0 by converting the constant to a series.
                linregarray2_indeparray__deparray__arraysz__0__olrslope__olrangle__olrintercept__olrvalueraw_ = Dependents.Add((new LinRegArray2(IndepArray, DepArray, ArraySz, (TimeSeries.Series)(0), oLRSlope, oLRAngle, oLRIntercept, oLRValueRaw)));
            }
        }

        /// <summary>
        /// Returns LinRegArray's intercept for PriceArray with TgtPos fixed at 0.
        /// </summary>
        [ELHistoryUsedAttribute()]
        public class LinRegInterceptArray : Functor
        {

            private double[] PriceArray;
            private TimeSeries.Series Size;
            private numeric oLRSlope;
            private numeric oLRAngle;
            private numeric oLRIntercept;
            private numeric oLRValueRaw;
            private double Value1;
            private LinRegArray linregarray_pricearray__size__0__olrslope__olrangle__olrintercept__olrvalueraw_;

            public LinRegInterceptArray(double[] PriceArray, TimeSeries.Series Size)
            {
                this.PriceArray = PriceArray;
                this.Size = Size;
            }

            protected override void PerformCalculations()
            {

                Value1 = linregarray_pricearray__size__0__olrslope__olrangle__olrintercept__olrvalueraw_;
                // LinRegArray's intercept is the fitted value at the last element,
                // PriceArray[Size]. For 10, 12, 14 it is 14, whereas the forecast at TgtPos 0 is
                // 10.
                ret_value.Value = oLRIntercept;
            }

            protected override void Initialize()
            {
                oLRSlope = Dependents.Add((new numeric()));
                oLRSlope.Value = 0;
                oLRAngle = Dependents.Add((new numeric()));
                oLRAngle.Value = 0;
                oLRIntercept = Dependents.Add((new numeric()));
                oLRIntercept.Value = 0;
                oLRValueRaw = Dependents.Add((new numeric()));
                oLRValueRaw.Value = 0;
                linregarray_pricearray__size__0__olrslope__olrangle__olrintercept__olrvalueraw_ = Dependents.Add((new LinRegArray(PriceArray, Size, (TimeSeries.Series)(0), oLRSlope, oLRAngle, oLRIntercept, oLRValueRaw)));
            }
        }

        /// <summary>
        /// Returns LinRegArray's slope for PriceArray.
        /// </summary>
        [ELHistoryUsedAttribute()]
        public class LinRegSlopeArray : Functor
        {

            private double[] PriceArray;
            private TimeSeries.Series Size;
            private numeric oLRSlope;
            private numeric oLRAngle;
            private numeric oLRIntercept;
            private numeric oLRValueRaw;
            private double Value1;
            private LinRegArray linregarray_pricearray__size__0__olrslope__olrangle__olrintercept__olrvalueraw_;

            public LinRegSlopeArray(double[] PriceArray, TimeSeries.Series Size)
            {
                this.PriceArray = PriceArray;
                this.Size = Size;
            }

            protected override void PerformCalculations()
            {

                Value1 = linregarray_pricearray__size__0__olrslope__olrangle__olrintercept__olrvalueraw_;
                // The slope is per step toward index 1. Values 10, 12, 14 at indices 1..3 give −2.
                ret_value.Value = oLRSlope;
            }

            protected override void Initialize()
            {
                oLRSlope = Dependents.Add((new numeric()));
                oLRSlope.Value = 0;
                oLRAngle = Dependents.Add((new numeric()));
                oLRAngle.Value = 0;
                oLRIntercept = Dependents.Add((new numeric()));
                oLRIntercept.Value = 0;
                oLRValueRaw = Dependents.Add((new numeric()));
                oLRValueRaw.Value = 0;
                linregarray_pricearray__size__0__olrslope__olrangle__olrintercept__olrvalueraw_ = Dependents.Add((new LinRegArray(PriceArray, Size, (TimeSeries.Series)(0), oLRSlope, oLRAngle, oLRIntercept, oLRValueRaw)));
            }
        }

        /// <summary>
        /// Returns LinRegArray2's slope output for the pairs, with TgtPos fixed at 0.
        /// </summary>
        [ELHistoryUsedAttribute()]
        public class LinRegSlopeArray2 : Functor
        {

            private double[] IndepArray;
            private double[] DepArray;
            private TimeSeries.Series ArraySz;
            private numeric oLRSlope;
            private numeric oLRAngle;
            private numeric oLRIntercept;
            private numeric oLRValueRaw;
            private double Value1;
            private LinRegArray2 linregarray2_indeparray__deparray__arraysz__0__olrslope__olrangle__olrintercept__olrvalueraw_;

            public LinRegSlopeArray2(double[] IndepArray, double[] DepArray, TimeSeries.Series ArraySz)
            {
                this.IndepArray = IndepArray;
                this.DepArray = DepArray;
                this.ArraySz = ArraySz;
            }

            protected override void PerformCalculations()
            {

                Value1 = linregarray2_indeparray__deparray__arraysz__0__olrslope__olrangle__olrintercept__olrvalueraw_;
                // This is the negated value computed in LinRegArray2, for example −2 for y = 2x.
                ret_value.Value = oLRSlope;
            }

            protected override void Initialize()
            {
                oLRSlope = Dependents.Add((new numeric()));
                oLRSlope.Value = 0;
                oLRAngle = Dependents.Add((new numeric()));
                oLRAngle.Value = 0;
                oLRIntercept = Dependents.Add((new numeric()));
                oLRIntercept.Value = 0;
                oLRValueRaw = Dependents.Add((new numeric()));
                oLRValueRaw.Value = 0;
                linregarray2_indeparray__deparray__arraysz__0__olrslope__olrangle__olrintercept__olrvalueraw_ = Dependents.Add((new LinRegArray2(IndepArray, DepArray, ArraySz, (TimeSeries.Series)(0), oLRSlope, oLRAngle, oLRIntercept, oLRValueRaw)));
            }
        }

        /// <summary>
        /// Returns the low output of an OHLCPeriodsAgo built with the constant 1. LowM, LowW and
        /// LowY are the same apart from that constant.
        /// </summary>
        [ELMutable()]
        public class LowD : Functor
        {

            private TimeSeries.Series PeriodsAgo;
            private numeric oPeriodOpen;
            private numeric oPeriodHigh;
            private numeric oPeriodLow;
            private numeric oPeriodClose;
            private double Value1;
            private OHLCPeriodsAgo ohlcperiodsago_1__periodsago__operiodopen__operiodhigh__operiodlow__operiodclose_;

            public LowD(TimeSeries.Series PeriodsAgo)
            {
                this.PeriodsAgo = PeriodsAgo;
            }

            protected override void PerformCalculations()
            {

                Value1 = ohlcperiodsago_1__periodsago__operiodopen__operiodhigh__operiodlow__operiodclose_;
                // Only oPeriodLow is returned. The open, high and close outputs are filled
                // alongside it by the same inner functor.
                ret_value.Value = oPeriodLow;
            }

            protected override void Initialize()
            {
                oPeriodOpen = Dependents.Add((new numeric()));
                oPeriodOpen.Value = 0;
                oPeriodHigh = Dependents.Add((new numeric()));
                oPeriodHigh.Value = 0;
                oPeriodLow = Dependents.Add((new numeric()));
                oPeriodLow.Value = 0;
                oPeriodClose = Dependents.Add((new numeric()));
                oPeriodClose.Value = 0;
                // PeriodsAgo is passed through unchanged.
                ohlcperiodsago_1__periodsago__operiodopen__operiodhigh__operiodlow__operiodclose_ = Dependents.Add((new OHLCPeriodsAgo((TimeSeries.Series)(1), PeriodsAgo, oPeriodOpen, oPeriodHigh, oPeriodLow, oPeriodClose)));
            }
        }

        /// <summary>
        /// Returns the value output of Extremes for Price over Length, with the constant −1 as its
        /// third argument.
        /// </summary>
        [ELHistoryUsedAttribute()]
        public class Lowest : Functor
        {

            private TimeSeries.Series Price;
            private TimeSeries.Series Length;
            private numeric oExtremeVal;
            private numeric oExtremeBar;
            private double Value1;
            private Extremes extremes_price__length__Minus1__oextremeval__oextremebar_;

            public Lowest(TimeSeries.Series Price, TimeSeries.Series Length)
            {
                this.Price = Price;
                this.Length = Length;
            }

            protected override void PerformCalculations()
            {

                Value1 = extremes_price__length__Minus1__oextremeval__oextremebar_;
                // LowestBar builds the same Extremes call and returns oExtremeBar instead.
                ret_value.Value = oExtremeVal;
            }

            protected override void Initialize()
            {
                oExtremeVal = Dependents.Add((new numeric()));
                oExtremeVal.Value = 0;
                oExtremeBar = Dependents.Add((new numeric()));
                oExtremeBar.Value = 0;
                extremes_price__length__Minus1__oextremeval__oextremebar_ = Dependents.Add((new Extremes(Price, Length, ((TimeSeries.Series)(-1)), oExtremeVal, oExtremeBar)));
            }
        }

        /// <summary>
        /// The array counterpart of Lowest. It returns ExtremesArray's value output and not its
        /// position.
        /// </summary>
        [ELHistoryUsedAttribute()]
        public class LowestArray : Functor
        {

            private double[] PriceArray;
            private TimeSeries.Series Size;
            private numeric oExtremeVal;
            private numeric oExtremePosRaw;
            private double Value1;
            private ExtremesArray extremesarray_pricearray__size__Minus1__oextremeval__oextremeposraw_;

            public LowestArray(double[] PriceArray, TimeSeries.Series Size)
            {
                this.PriceArray = PriceArray;
                this.Size = Size;
            }

            protected override void PerformCalculations()
            {

                Value1 = extremesarray_pricearray__size__Minus1__oextremeval__oextremeposraw_;
                ret_value.Value = oExtremeVal;
            }

            protected override void Initialize()
            {
                oExtremeVal = Dependents.Add((new numeric()));
                oExtremeVal.Value = 0;
                oExtremePosRaw = Dependents.Add((new numeric()));
                oExtremePosRaw.Value = 0;
                extremesarray_pricearray__size__Minus1__oextremeval__oextremeposraw_ = Dependents.Add((new ExtremesArray(PriceArray, Size, ((TimeSeries.Series)(-1)), oExtremeVal, oExtremePosRaw)));
            }
        }

        [ELHistoryUsedAttribute()]
        public class LowestBar : Functor
        {

            private TimeSeries.Series Price;
            private TimeSeries.Series Length;
            private numeric oExtremeVal;
            private numeric oExtremeBar;
            private double Value1;
            private Extremes extremes_price__length__Minus1__oextremeval__oextremebar_;

            public LowestBar(TimeSeries.Series Price, TimeSeries.Series Length)
            {
                this.Price = Price;
                this.Length = Length;
            }

            protected override void PerformCalculations()
            {

                Value1 = extremes_price__length__Minus1__oextremeval__oextremebar_;
                // Same construction as Lowest; only the returned output differs.
                ret_value.Value = oExtremeBar;
            }

            protected override void Initialize()
            {
                oExtremeVal = Dependents.Add((new numeric()));
                oExtremeVal.Value = 0;
                oExtremeBar = Dependents.Add((new numeric()));
                oExtremeBar.Value = 0;
                extremes_price__length__Minus1__oextremeval__oextremebar_ = Dependents.Add((new Extremes(Price, Length, ((TimeSeries.Series)(-1)), oExtremeVal, oExtremeBar)));
            }
        }

        [ELHistoryUsedAttribute()]
        public class LowestFC : Functor
        {

            private TimeSeries.Series Price;
            private TimeSeries.Series Length;
            private numeric oExtremeVal;
            private numeric oExtremeBarRaw;
            private double Value1;
            private ExtremesFC extremesfc_price__length__Minus1__oextremeval__oextremebarraw_;

            public LowestFC(TimeSeries.Series Price, TimeSeries.Series Length)
            {
                this.Price = Price;
                this.Length = Length;
            }

            protected override void PerformCalculations()
            {

                Value1 = extremesfc_price__length__Minus1__oextremeval__oextremebarraw_;
                // Returns the value output of ExtremesFC, built with the same arguments that
                // Lowest passes to Extremes.
                ret_value.Value = oExtremeVal;
            }

            protected override void Initialize()
            {
                oExtremeVal = Dependents.Add((new numeric()));
                oExtremeVal.Value = 0;
                oExtremeBarRaw = Dependents.Add((new numeric()));
                oExtremeBarRaw.Value = 0;
                extremesfc_price__length__Minus1__oextremeval__oextremebarraw_ = Dependents.Add((new ExtremesFC(Price, Length, ((TimeSeries.Series)(-1)), oExtremeVal, oExtremeBarRaw)));
            }
        }

        [ELMutable()]
        public class LowM : Functor
        {

            private TimeSeries.Series PeriodsAgo;
            private numeric oPeriodOpen;
            private numeric oPeriodHigh;
            private numeric oPeriodLow;
            private numeric oPeriodClose;
            private double Value1;
            /// <summary>
            /// The constant 3 passed on to OHLCPeriodsAgo is the only difference from LowD.
            /// </summary>
            private OHLCPeriodsAgo ohlcperiodsago_3__periodsago__operiodopen__operiodhigh__operiodlow__operiodclose_;

            public LowM(TimeSeries.Series PeriodsAgo)
            {
                this.PeriodsAgo = PeriodsAgo;
            }

            protected override void PerformCalculations()
            {

                Value1 = ohlcperiodsago_3__periodsago__operiodopen__operiodhigh__operiodlow__operiodclose_;
                ret_value.Value = oPeriodLow;
            }

            protected override void Initialize()
            {
                oPeriodOpen = Dependents.Add((new numeric()));
                oPeriodOpen.Value = 0;
                oPeriodHigh = Dependents.Add((new numeric()));
                oPeriodHigh.Value = 0;
                oPeriodLow = Dependents.Add((new numeric()));
                oPeriodLow.Value = 0;
                oPeriodClose = Dependents.Add((new numeric()));
                oPeriodClose.Value = 0;
                ohlcperiodsago_3__periodsago__operiodopen__operiodhigh__operiodlow__operiodclose_ = Dependents.Add((new OHLCPeriodsAgo((TimeSeries.Series)(3), PeriodsAgo, oPeriodOpen, oPeriodHigh, oPeriodLow, oPeriodClose)));
            }
        }

        [ELMutable()]
        public class LowW : Functor
        {

            private TimeSeries.Series PeriodsAgo;
            private numeric oPeriodOpen;
            private numeric oPeriodHigh;
            private numeric oPeriodLow;
            private numeric oPeriodClose;
            private double Value1;
            /// <summary>
            /// Uses the constant 2, otherwise identical to LowD.
            /// </summary>
            private OHLCPeriodsAgo ohlcperiodsago_2__periodsago__operiodopen__operiodhigh__operiodlow__operiodclose_;

            public LowW(TimeSeries.Series PeriodsAgo)
            {
                this.PeriodsAgo = PeriodsAgo;
            }

            protected override void PerformCalculations()
            {

                Value1 = ohlcperiodsago_2__periodsago__operiodopen__operiodhigh__operiodlow__operiodclose_;
                ret_value.Value = oPeriodLow;
            }

            protected override void Initialize()
            {
                oPeriodOpen = Dependents.Add((new numeric()));
                oPeriodOpen.Value = 0;
                oPeriodHigh = Dependents.Add((new numeric()));
                oPeriodHigh.Value = 0;
                oPeriodLow = Dependents.Add((new numeric()));
                oPeriodLow.Value = 0;
                oPeriodClose = Dependents.Add((new numeric()));
                oPeriodClose.Value = 0;
                ohlcperiodsago_2__periodsago__operiodopen__operiodhigh__operiodlow__operiodclose_ = Dependents.Add((new OHLCPeriodsAgo((TimeSeries.Series)(2), PeriodsAgo, oPeriodOpen, oPeriodHigh, oPeriodLow, oPeriodClose)));
            }
        }

        [ELMutable()]
        public class LowY : Functor
        {

            private TimeSeries.Series PeriodsAgo;
            private numeric oPeriodOpen;
            private numeric oPeriodHigh;
            private numeric oPeriodLow;
            private numeric oPeriodClose;
            private double Value1;
            /// <summary>
            /// Uses the constant 4, otherwise identical to LowD.
            /// </summary>
            private OHLCPeriodsAgo ohlcperiodsago_4__periodsago__operiodopen__operiodhigh__operiodlow__operiodclose_;

            public LowY(TimeSeries.Series PeriodsAgo)
            {
                this.PeriodsAgo = PeriodsAgo;
            }

            protected override void PerformCalculations()
            {

                Value1 = ohlcperiodsago_4__periodsago__operiodopen__operiodhigh__operiodlow__operiodclose_;
                ret_value.Value = oPeriodLow;
            }

            protected override void Initialize()
            {
                oPeriodOpen = Dependents.Add((new numeric()));
                oPeriodOpen.Value = 0;
                oPeriodHigh = Dependents.Add((new numeric()));
                oPeriodHigh.Value = 0;
                oPeriodLow = Dependents.Add((new numeric()));
                oPeriodLow.Value = 0;
                oPeriodClose = Dependents.Add((new numeric()));
                oPeriodClose.Value = 0;
                ohlcperiodsago_4__periodsago__operiodopen__operiodhigh__operiodlow__operiodclose_ = Dependents.Add((new OHLCPeriodsAgo((TimeSeries.Series)(4), PeriodsAgo, oPeriodOpen, oPeriodHigh, oPeriodLow, oPeriodClose)));
            }
        }

        /// <summary>
        /// Returns RecentOcc's result directly, with no numeric outputs of its own.
        /// </summary>
        [ELMutable()]
        public class LRO : Functor
        {

            private TimeSeries.Series Test;
            private TimeSeries.Series Length;
            private TimeSeries.Series Instance;
            private RecentOcc recentocc_test__length__instance__Minus1_;

            public LRO(TimeSeries.Series Test, TimeSeries.Series Length, TimeSeries.Series Instance)
            {
                this.Test = Test;
                this.Length = Length;
                this.Instance = Instance;
            }

            protected override void PerformCalculations()
            {

                ret_value.Value = recentocc_test__length__instance__Minus1_;
            }

            protected override void Initialize()
            {
                // Test, Length and Instance are forwarded as given; the fourth argument is the
                // constant −1.
                recentocc_test__length__instance__Minus1_ = Dependents.Add((new RecentOcc(Test, Length, Instance, ((TimeSeries.Series)(-1)))));
            }
        }

        /// <summary>
        /// Cumulative measure that combines price and volume information. 
        /// </summary>
        /// <example><para>Transaction with same closing and trading price: <br /></para><pre>if LWAccDis &lt;&gt; LWAccDis[1] then 
///    Value1 = LWAccDis 
///else 
///    Value1 = NoPlot;        </pre><para></para><para><para>Revised edition of Accumulation/Distribution calculated by Larry Williams. Like A/D, that considers the closing price of the current bar in relation with the trading range as well as the volume.&nbsp;</para><para>When the closing price is greater than the closing price from the previous bar, all price is considered to be buyer's pressure and is added to the previous accumulation amount. Conversely, when the closing price is less than the closing price from the previous day, the buyer's pressure becomes negative and the accumulation price is decreased.</para><para>When yesterday's and the current close are the same, no buyer's pressure is calculated.</para><para></para><para>Đź<strong>ĐĽĐĽĐ°ŃŃŽ</strong></para><para>1. the TicSize must be defined<br />2. recommended periodicity: daily</para></para></para>
/// </example>
        [ELHistoryUsedAttribute()]
        public class LWAccDis : Functor
        {

            /// <summary>
            /// Holds the current bar's contribution and is recomputed on every call.
            /// </summary>
            private double BuyPr;
            /// <summary>
            /// These fields share their type names. Inside the class, TrueLow and TrueHigh refer to
            /// the fields.
            /// </summary>
            private TrueLow TrueLow;
            private TrueHigh TrueHigh;

            public LWAccDis()
            {
            }

            protected override void PerformCalculations()
            {

                // Compares the close with the prior bar's close to pick which true extreme to
                // measure from.
                if (Indicator.Close > Indicator.Close[1]) {
                    // For an up close, the distance above TrueLow counts as positive. For example,
                    // prior close 10, close 11 and TrueLow 9.5 add 1.5.
                    BuyPr = (Indicator.Close - TrueLow);
                }
                else if (Indicator.Close < Indicator.Close[1]) {
                    // For a down close the result is negative. For example, prior close 10, close
                    // 9 and TrueHigh 10.5 add −1.5.
                    BuyPr = (Indicator.Close - TrueHigh);
                }
                else {
                    // An unchanged close adds nothing, so the total repeats the prior bar's value.
                    BuyPr = 0;
                }
                // Running total built on the function's own previous value. For example, 100
                // followed by an up bar adding 1.5 gives 101.5.
                ret_value.Value = (ret_value[1] + BuyPr);
            }

            protected override void Initialize()
            {
                BuyPr = 0;
                // Both are registered in Dependents before any calculation reads them.
                TrueLow = Dependents.Add((new TrueLow()));
                TrueHigh = Dependents.Add((new TrueHigh()));
            }
        }

        [ELMutable()]
        public class MACD : Functor
        {

            private TimeSeries.Series Price;
            private TimeSeries.Series FastLength;
            private TimeSeries.Series SlowLength;
            private XAverage xaverage_price__fastlength_;
            private XAverage xaverage_price__slowlength_;

            public MACD(TimeSeries.Series Price, TimeSeries.Series FastLength, TimeSeries.Series SlowLength)
            {
                this.Price = Price;
                this.FastLength = FastLength;
                this.SlowLength = SlowLength;
            }

            protected override void PerformCalculations()
            {

                // Fast average minus slow average. For example, 10.4 − 10.1 = 0.3; the result is
                // positive when the fast one is above.
                ret_value.Value = (xaverage_price__fastlength_ - xaverage_price__slowlength_);
            }

            protected override void Initialize()
            {
                // Both averages take the same Price and differ only in length.
                xaverage_price__fastlength_ = Dependents.Add((new XAverage(Price, FastLength)));
                xaverage_price__slowlength_ = Dependents.Add((new XAverage(Price, SlowLength)));
            }
        }

        /// <summary>
        /// This indicator helps the expectation of reversals by taking advantage of a phenomenon that usually occurs prior to reversals: range expansion. 
        /// </summary>
        /// <example><para>Find upward reversal areas using double Mass Index: <br /></para><pre>variables: massindex1(0), massindex2(0),vect(0);
///massindex1 = MassIndex(9,25); 
///vect = 1; 
///if massindex1&lt;27 then 
///     vect = 0;               
///if vect = 1 and  
///(c[0] crosses below c[7] or c[0] crosses below c[6] or 
///c[0] crosses below c[6]or c[0] crosses below c[5] or 
///c[0] crosses below c[4]or c[0] crosses below c[3] or 
///c[0] crosses below c[2] or c[0] crosses below c[1]) then 
///     plot1(c[0]);   </pre><para></para><para>Created by Donald Dorsey, the mass index is an indicator that uses the High-Low range in order to predict reversals.&nbsp; <br /></para><para>The financial markets typically display range expansion when there is no trend. Thereafter, this expansion is followed by a trend. At some point of the trend, the range contracts and the main trend reverses. This dynamics of range expansion and contraction is observed when there are no trends, as soon as the market is trending similar cycles occur.&nbsp; </para><para>By evidencing the range expansion and contraction of price bars cycles, the mass index helps the expectation for reversals caused by these dynamics. A 25-period EMA of the High-Low range is first calculated and thereafter a summation is performed. The summation is the mass index, having a variable that results in an inverse proportion for the market: where the range is small the mass index will have a high value and where the range is big it will have a low value.&nbsp; </para><table border="0"><tbody><tr><td valign="top"><p><strong>Steps to reversal signal</strong>: </p></td><td>&nbsp;</td><td valign="top"><img src="/images/smartbasic_indicators_mass_1.jpg" height="290" width="240" alt="" /><br /></td><td>&nbsp;</td><td valign="top"><img src="/images/smartbasic_indicators_mass_2.jpg" height="290" width="190" alt="" /><br /></td></tr><tr><td valign="top"><ul><li> Wait for the price bars to expand and then provide a reversal signal. As usual, this reversal is seen in price patterns or by applying an indicator. The factors are sensitivity x speed. For instance, 25 periods have faster reversal signal than 41 periods.&nbsp; </li><li> Find days where there is a bulge above 27, also called the reversal bulge, which was traditionally called a reverse. The signal requires that the 22-days EMA is pointing to the opposite side of the reverse bulge. In other words, at the day that the EMA has a bulge upward, as long as it reverses the MI below 26.5 (and above 27 the day before) in order to potentially reverse the EMA downward.&nbsp; </li><li> Find days where there is a bulge below 27, also called the reversal bulge, which was traditionally called a reverse. The signal requires that the 22-days EMA is pointing to the opposite side of the reverse bulge. In other words, at the day that the EMA has a bulge downward, as long as it reverses the MI above 26.5 (and below 27) in order to potentially reverse the EMA upward.&nbsp; </li></ul></td></tr></tbody></table><table border="0"><tbody><tr><td valign="top"><strong>References</strong>: </td><td>&nbsp;</td><td valign="top"><ul><li> <em>The New Science of Technical Analysis </em>- Thomas&nbsp;R.&nbsp;DeMark, John&nbsp;Wiley&nbsp;&amp;&nbsp;Sons, Inc., New York,&nbsp;Chichester, Brisbane,&nbsp;Toronto, Singapore,&nbsp;1994. </li></ul></td></tr></tbody></table></para>
/// </example>
        [ELHistoryUsedAttribute()]
        public partial class MassIndex : Functor
        {

            private TimeSeries.Series SmoothingLength;
            private TimeSeries.Series SummationLength;
            private numeric SmoothedRange;
            private double DblSmoothedRange;
            private numeric MyRatio;
            private double BarsToGo;
            /// <summary>
            /// As in LWAccDis, this field has the same name as its type Range, and inside the class
            /// the name refers to the field.
            /// </summary>
            private Range Range;
            private XAverage xaverage_range__smoothinglength_;
            private XAverage xaverage_smoothedrange__smoothinglength_;
            private Cum cum_myratio_;
        }
    }
}
