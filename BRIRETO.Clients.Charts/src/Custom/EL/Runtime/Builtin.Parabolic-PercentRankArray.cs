/*
 * Chart functions for a parabolic stop-and-reverse, session counts across midnight, pennant
 * detection, percent change, percentile, %R and percent rank, each a Functor that sets ret_value
 * in PerformCalculations. PerformCalculations uses helpers that Initialize creates with
 * Dependents.Add, so Initialize must run first. Several functors hand numeric objects to a helper
 * and read the helper's writes as their own outputs: Parabolic and ParabolicCustom return oParCl
 * after ParabolicSAR updates it, and Pennant reads the slopes and intercepts passed to two
 * LinearReg helpers. State that must last past a bar is kept in fields, such as ParabolicSAR's
 * acceleration factor and Pennant's bar counter. The percentile and rank functors copy recent
 * prices into a 1-based array, sort it with SortArray, then interpolate between neighbouring
 * entries.
 */
using BRIRETO.Clients.Charts.TimeSeries;
using System.Drawing;


namespace BRIRETO.Clients.Charts.Custom.EL.Runtime
{
    public partial class Builtin
    {
        public partial class Parabolic : Functor
        {
            protected override void PerformCalculations()
            {
                // The SAR helper's own result is always 1, so Value1 carries nothing useful; the
                // real output is the stop level that ParabolicSAR writes into the shared oParCl.
                Value1 = parabolicsar_afstep__0_2__oparcl__oparop__oposition__otransition_;
                // oParCl holds the stop level for the current bar, not the one projected for the
                // next bar, which sits in oParOp.
                ret_value.Value = oParCl;
            }
            protected override void Initialize()
            {
                // These four numerics are shared with ParabolicSAR, which overwrites them each
                // bar; the zeros only cover the time before its first update.
                oParCl = Dependents.Add<numeric>(new numeric());
                oParCl.Value = 0;
                oParOp = Dependents.Add<numeric>(new numeric());
                oParOp.Value = 0;
                oPosition = Dependents.Add<numeric>(new numeric());
                oPosition.Value = 0;
                oTransition = Dependents.Add<numeric>(new numeric());
                oTransition.Value = 0;
                // The acceleration limit is fixed at 0.2 here, while the step comes from AfStep;
                // ParabolicCustom is the same wiring with a caller-supplied limit.
                parabolicsar_afstep__0_2__oparcl__oparop__oposition__otransition_ = Dependents.Add<ParabolicSAR>(new ParabolicSAR(AfStep, (TimeSeries.Series)(0.2), oParCl, oParOp, oPosition, oTransition));
            }
        }

        [ELHistoryUsedAttribute]
        public class ParabolicCustom : Functor
        {
            Series AfStep;
            Series AfLimit;
            numeric oParCl;
            numeric oParOp;
            numeric oPosition;
            numeric oTransition;
            double Value1;
            ParabolicSAR parabolicsar_afstep__aflimit__oparcl__oparop__oposition__otransition_;
            /// <summary>
            /// Both inputs are only stored here; the SAR helper that uses them is created in
            /// Initialize.
            /// </summary>
            public ParabolicCustom(Series AfStep, Series AfLimit)
            {
                this.AfStep = AfStep;
                this.AfLimit = AfLimit;
            }
            protected override void PerformCalculations()
            {
                // As in Parabolic, the helper's result is ignored and the stop level is read from
                // oParCl.
                Value1 = parabolicsar_afstep__aflimit__oparcl__oparop__oposition__otransition_;
                ret_value.Value = oParCl;
            }
            protected override void Initialize()
            {
                oParCl = Dependents.Add<numeric>(new numeric());
                oParCl.Value = 0;
                oParOp = Dependents.Add<numeric>(new numeric());
                oParOp.Value = 0;
                oPosition = Dependents.Add<numeric>(new numeric());
                oPosition.Value = 0;
                oTransition = Dependents.Add<numeric>(new numeric());
                oTransition.Value = 0;
                // The step and the limit both come from the caller, so a limit below the step
                // makes Af stop growing after the first reversal.
                parabolicsar_afstep__aflimit__oparcl__oparop__oposition__otransition_ = Dependents.Add<ParabolicSAR>(new ParabolicSAR(AfStep, AfLimit, oParCl, oParOp, oPosition, oTransition));
            }
        }

        [ELHistoryUsedAttribute]
        public class ParabolicSAR : Functor
        {
            Series AfStep;
            Series AfLimit;
            numeric oParCl;
            numeric oParOp;
            numeric oPosition;
            numeric oTransition;
            /// <summary>
            /// TradeHH and TradeLL are the extreme high and low since the last reversal; they are
            /// numerics so the previous bar's value can be read through [1] when deciding whether
            /// Af should grow.
            /// </summary>
            numeric TradeHH;
            numeric TradeLL;
            /// <summary>
            /// Af is a plain field, so it keeps its value from bar to bar; it is reset to AfStep on
            /// each reversal and raised only when a new extreme is made.
            /// </summary>
            double Af;
            public ParabolicSAR(Series AfStep, Series AfLimit, numeric oParCl, numeric oParOp, numeric oPosition, numeric oTransition)
            {
                this.AfStep = AfStep;
                this.AfLimit = AfLimit;
                this.oParCl = oParCl;
                this.oParOp = oParOp;
                this.oPosition = oPosition;
                this.oTransition = oTransition;
            }
            protected override void PerformCalculations()
            {
                // On the first bar the position is seeded short with the next-bar stop at the
                // bar's High. The short branch below then sees High >= oParOp and flips long on
                // that same bar, so oParCl becomes the Low and the first real stop lies between
                // Low and High.
                if (Indicator.CurrentBar == 1)
                {
                    oParOp.Value = Indicator.High;
                    oPosition.Value = -1;
                    TradeHH.Value = Indicator.High;
                    TradeLL.Value = Indicator.Low;
                }
                // Cleared every bar so oTransition flags only the bar on which a reversal occurs.
                oTransition.Value = 0;
                if (Indicator.High > TradeHH)
                {
                    TradeHH.Value = Indicator.High;
                }
                if (Indicator.Low < TradeLL)
                {
                    TradeLL.Value = Indicator.Low;
                }
                // Long case: a Low at or below the projected stop triggers a reversal to short;
                // otherwise the stop trails upward toward the extreme high.
                if (oPosition == 1)
                {
                    if (Indicator.Low <= oParOp)
                    {
                        oPosition.Value = -1;
                        oTransition.Value = -1;
                        // On reversal the stop for this bar jumps to the extreme high of the
                        // finished long run, and the extremes restart from the current bar.
                        oParCl.Value = TradeHH;
                        TradeHH.Value = Indicator.High;
                        TradeLL.Value = Indicator.Low;
                        Af = AfStep;
                        // Example: oParCl 110, TradeLL 100, Af 0.02 gives 110 + 0.02 * (100 - 110)
                        // = 109.8 as the next stop for the new short.
                        oParOp.Value = oParCl + Af * (TradeLL - oParCl);
                        // A short stop may not sit below the current or the previous High, so it
                        // is raised to the larger of the two.
                        if (oParOp < Indicator.High)
                        {
                            oParOp.Value = Indicator.High;
                        }
                        if (oParOp < Indicator.High[1])
                        {
                            oParOp.Value = Indicator.High[1];
                        }
                    }
                    else
                    {
                        oParCl.Value = oParOp;
                        // Af grows only on bars that set a new extreme high, and only while it is
                        // still under the limit. Example: Af 0.18, step 0.02, limit 0.2 gives
                        // Min(0.20, 0.2) = 0.2, after which it stays fixed.
                        if ((TradeHH > TradeHH[1]) && (Af < AfLimit))
                        {
                            Af = MathEL.Min(Af + AfStep, AfLimit);
                        }
                        // Example: oParCl 100, TradeHH 110, Af 0.02 gives 100.2; if the bar's Low
                        // is 100.1, the clamp below lowers the stop to 100.1.
                        oParOp.Value = oParCl + Af * (TradeHH - oParCl);
                        // A long stop may not rise above the current or the previous Low, so it is
                        // lowered to the smaller of the two.
                        if (oParOp > Indicator.Low)
                        {
                            oParOp.Value = Indicator.Low;
                        }
                        if (oParOp > Indicator.Low[1])
                        {
                            oParOp.Value = Indicator.Low[1];
                        }
                    }
                }
                else
                {
                    // Short case, mirroring the long one: a High at or above the projected stop
                    // reverses to long, with this bar's stop set to the extreme low of the
                    // finished short run.
                    if (Indicator.High >= oParOp)
                    {
                        oPosition.Value = 1;
                        oTransition.Value = 1;
                        oParCl.Value = TradeLL;
                        TradeHH.Value = Indicator.High;
                        TradeLL.Value = Indicator.Low;
                        Af = AfStep;
                        oParOp.Value = oParCl + Af * (TradeHH - oParCl);
                        if (oParOp > Indicator.Low)
                        {
                            oParOp.Value = Indicator.Low;
                        }
                        if (oParOp > Indicator.Low[1])
                        {
                            oParOp.Value = Indicator.Low[1];
                        }
                    }
                    else
                    {
                        oParCl.Value = oParOp;
                        // Af grows only when a new extreme low is made and the limit has not been
                        // reached.
                        if ((TradeLL < TradeLL[1]) && (Af < AfLimit))
                        {
                            Af = MathEL.Min(Af + AfStep, AfLimit);
                        }
                        oParOp.Value = oParCl + Af * (TradeLL - oParCl);
                        if (oParOp < Indicator.High)
                        {
                            oParOp.Value = Indicator.High;
                        }
                        if (oParOp < Indicator.High[1])
                        {
                            oParOp.Value = Indicator.High[1];
                        }
                    }
                }
                // The return value is a constant; callers read the outcome through the shared
                // numerics.
                ret_value.Value = 1;
            }
            protected override void Initialize()
            {
                TradeHH = Dependents.Add<numeric>(new numeric());
                TradeHH.Value = 0;
                TradeLL = Dependents.Add<numeric>(new numeric());
                TradeLL.Value = 0;
                // Af stays 0 until the first reversal sets it to AfStep, which the seeding on the
                // first bar makes happen immediately.
                Af = 0;
            }
        }

        /// <summary>
        /// Counts the sessions of one session type that start on one day and end on the next, where
        /// either the end day or the start day equals XDay.
        /// </summary>
        public class PartSessionCountDay : Functor
        {
            Series SessionType;
            Series XDay;
            double MySessionCount;
            double Count;
            double Value1;
            public PartSessionCountDay(Series SessionType, Series XDay)
            {
                this.SessionType = SessionType;
                this.XDay = XDay;
            }

            protected override void PerformCalculations()
            {
                // Sessions are numbered from 1 to MySessionCount for the given type, and the loop
                // below visits them in that order.
                MySessionCount = Indicator.SessionCount((int)SessionType);
                Count = 0;
                for (Value1 = 1; Value1 <= MySessionCount; Value1++)
                {
                    // A session starting the day before XDay counts only if it ends on XDay.
                    // Example with XDay 3: a session from day 2 to day 3 counts, and a session
                    // from day 2 to day 2 does not.
                    if (Indicator.SessionStartDay((int)SessionType, (int)Value1) == (XDay - 1))
                    {
                        if (Indicator.SessionEndDay((int)SessionType, (int)Value1) == XDay)
                        {
                            Count++;
                        }
                    }
                    else if (Indicator.SessionStartDay((int)SessionType, (int)Value1) == XDay)
                    {
                        // A session starting on XDay counts only if it ends the following day.
                        // Example with XDay 3: a session from day 3 to day 4 counts, and a session
                        // from day 3 to day 3 does not.
                        if (Indicator.SessionEndDay((int)SessionType, (int)Value1) == (XDay + 1))
                        {
                            Count++;
                        }
                    }
                    else if (Indicator.SessionStartDay((int)SessionType, (int)Value1) > XDay)
                    {
                        // Setting the counter to the bound ends the loop after its increment. This
                        // early exit is only correct if the sessions are listed in order of start
                        // day, because later sessions are then assumed to start after XDay too.
                        Value1 = MySessionCount;
                    }
                }
                ret_value.Value = Count;
            }

            protected override void Initialize()
            {
                MySessionCount = 0;
                Count = 0;
            }
        }

        [ELHistoryUsedAttribute]
        public class Pennant : Functor
        {
            Series Length;
            Series MaxConsolIndex;
            Series BarsPast;
            numeric oTLHiStartPr;
            numeric oTLHiEndPr;
            numeric oTLLoStartPr;
            numeric oTLLoEndPr;
            double LengthMinus1;
            double Return;
            double ATR;
            double ConsolIndex;
            numeric oLRSlopeH;
            numeric oLRAngleH;
            numeric oLRInterceptH;
            numeric oLRValueH;
            numeric oLRSlopeL;
            numeric oLRAngleL;
            numeric oLRInterceptL;
            numeric oLRValueL;
            double HiDiff;
            double HiDiffMax;
            double LoDiff;
            double LoDiffMax;
            double MySlopeH;
            double MySlopeL;
            double SlopeDiff;
            double MyBarsPast;
            double BarsSinceFound;
            bool Brkout;
            double Value1;
            AvgTrueRange avgtruerange_length_;
            TrueHigh TrueHigh;
            HighestFC highestfc_truehigh__length_;
            TrueLow TrueLow;
            LowestFC lowestfc_truelow__length_;
            AvgTrueRange avgtruerange_length__1;
            LinearReg linearreg_high__length__0__olrslopeh__olrangleh__olrintercepth__olrvalueh_;
            LinearReg linearreg_low__length__0__olrslopel__olranglel__olrinterceptl__olrvaluel_;
            public Pennant(Series Length, Series MaxConsolIndex, Series BarsPast, numeric oTLHiStartPr, numeric oTLHiEndPr, numeric oTLLoStartPr, numeric oTLLoEndPr)
            {
                this.Length = Length;
                this.MaxConsolIndex = MaxConsolIndex;
                this.BarsPast = BarsPast;
                this.oTLHiStartPr = oTLHiStartPr;
                this.oTLHiEndPr = oTLHiEndPr;
                this.oTLLoStartPr = oTLLoStartPr;
                this.oTLLoEndPr = oTLLoEndPr;
            }
            protected override void PerformCalculations()
            {                
                // Reset every bar, so any bar that is neither a detection nor a first breakout
                // reports -1.
                Return = -1;
                ATR = avgtruerange_length_;
                // With a zero ATR the ratio cannot be formed, so ConsolIndex is forced above
                // MaxConsolIndex and the pattern test fails.
                if (ATR > 0)
                {
                    // Range of true highs and lows over Length bars, measured in ATRs. Example:
                    // range 6 with ATR 2 gives 3, which passes if MaxConsolIndex is 3 or more.
                    ConsolIndex = (highestfc_truehigh__length_ - lowestfc_truelow__length_) / avgtruerange_length__1;
                }
                else
                {
                    ConsolIndex = MaxConsolIndex + 1;
                }
                if (ConsolIndex <= MaxConsolIndex)
                {
                    // The slope, intercept and end value used below come through the oLR* numerics
                    // passed to these two regressions in Initialize; the values assigned to Value1
                    // here are not used.
                    Value1 = linearreg_high__length__0__olrslopeh__olrangleh__olrintercepth__olrvalueh_;
                    Value1 = linearreg_low__length__0__olrslopel__olranglel__olrinterceptl__olrvaluel_;
                    SlopeDiff = oLRSlopeL - oLRSlopeH;
                    // The low line's slope minus the high line's slope must be zero or more, so
                    // the channel is parallel or narrowing toward the present.
                    if (SlopeDiff >= 0)
                    {
                        HiDiffMax = 0;
                        LoDiffMax = 0;
                        for (Value1 = 0; Value1 <= LengthMinus1; Value1++)
                        {
                            // Offset Value1 counts bars back from the current one, and
                            // LengthMinus1 - Value1 turns it into the regression x, so the
                            // intercept is the line's value at the oldest bar. HiDiff is how far
                            // that bar's High lies above the high line.
                            HiDiff = Indicator.High[(int)Value1] - (oLRInterceptH + oLRSlopeH * (LengthMinus1 - Value1));
                            // LoDiff is how far the bar's Low lies below the low line. Both maxima
                            // start at 0, so the lines are never pulled inward.
                            LoDiff = 0 - (Indicator.Low[(int)Value1] - (oLRInterceptL + oLRSlopeL * (LengthMinus1 - Value1)));
                            if (HiDiff > HiDiffMax)
                            {
                                HiDiffMax = HiDiff;
                            }
                            if (LoDiff > LoDiffMax)
                            {
                                LoDiffMax = LoDiff;
                            }
                        }
                        // Each line is shifted outward by its largest excursion so that it
                        // encloses every High or Low in the window; the start prices sit at the
                        // oldest bar and the end prices at the current bar.
                        oTLHiStartPr.Value = oLRInterceptH + HiDiffMax;
                        oTLHiEndPr.Value = oLRValueH + HiDiffMax;
                        oTLLoStartPr.Value = oLRInterceptL - LoDiffMax;
                        oTLLoEndPr.Value = oLRValueL - LoDiffMax;
                        // The slopes are saved because later bars project the lines with the
                        // slopes from the bar the pattern was found on.
                        MySlopeH = oLRSlopeH;
                        MySlopeL = oLRSlopeL;
                        if (SlopeDiff > 0)
                        {
                            // Bars until the two lines meet, capped at BarsPast. Example: a gap of
                            // 2 between the end prices with SlopeDiff 0.5 gives 4; with BarsPast
                            // 10 the result is 4.
                            MyBarsPast = MathEL.Min(BarsPast, (oTLHiEndPr - oTLLoEndPr) / SlopeDiff);
                        }
                        else
                        {
                            // Parallel lines never meet, so BarsPast alone sets how long to watch.
                            MyBarsPast = BarsPast;
                        }
                        Return = 1;
                    }
                }
                if (Return == 1)
                {
                    // A new detection restarts the watch window and re-arms breakout detection.
                    BarsSinceFound = 0;
                    Brkout = false;
                }
                else
                {
                    // BarsSinceFound starts at 1e+06 in Initialize, so before any detection the
                    // check below fails and the end prices are zeroed.
                    BarsSinceFound += 1;
                    if (BarsSinceFound <= MyBarsPast)
                    {
                        // The projection extends the saved lines: the start price plus the slope
                        // times the bars from the oldest bar of the found window to now. Example:
                        // Length 10, one bar later, gives an x of 10.
                        oTLHiEndPr.Value = oTLHiStartPr + MySlopeH * (LengthMinus1 + BarsSinceFound);
                        oTLLoEndPr.Value = oTLLoStartPr + MySlopeL * (LengthMinus1 + BarsSinceFound);
                        // Brkout makes only the first breakout in a window report 2 or 3; later
                        // bars in the same window report -1.
                        if (!Brkout)
                        {
                            // An upward breakout needs the High above the upper line while the Low
                            // stays above the lower line; a bar that crosses both lines reports
                            // nothing.
                            if ((Indicator.High > oTLHiEndPr) && (Indicator.Low > oTLLoEndPr))
                            {
                                Brkout = true;
                                Return = 2;
                            }
                            else if ((Indicator.Low < oTLLoEndPr) && (Indicator.High < oTLHiEndPr))
                            {
                                Brkout = true;
                                Return = 3;
                            }
                        }
                    }
                    else
                    {
                        // Past the watch window the end prices are zeroed, which tells callers
                        // there are no active lines.
                        oTLHiEndPr.Value = 0;
                        oTLLoEndPr.Value = 0;
                    }
                }
                Value1 = ret_value[1];                                                       

                ret_value.Value = Return;                                                                
            }
            protected override void Initialize()
            {
                // Computed once from Length's value at initialization; later changes to Length are
                // not seen by the loops that use LengthMinus1.
                LengthMinus1 = Length - 1;

                Return = 0;
                ATR = 0;
                ConsolIndex = 0;
                oLRSlopeH = Dependents.Add<numeric>(new numeric());
                oLRSlopeH.Value = 0;
                oLRAngleH = Dependents.Add<numeric>(new numeric());
                oLRAngleH.Value = 0;
                oLRInterceptH = Dependents.Add<numeric>(new numeric());
                oLRInterceptH.Value = 0;
                oLRValueH = Dependents.Add<numeric>(new numeric());
                oLRValueH.Value = 0;
                oLRSlopeL = Dependents.Add<numeric>(new numeric());
                oLRSlopeL.Value = 0;
                oLRAngleL = Dependents.Add<numeric>(new numeric());
                oLRAngleL.Value = 0;
                oLRInterceptL = Dependents.Add<numeric>(new numeric());
                oLRInterceptL.Value = 0;
                oLRValueL = Dependents.Add<numeric>(new numeric());
                oLRValueL.Value = 0;
                HiDiff = 0;
                HiDiffMax = 0;
                LoDiff = 0;
                LoDiffMax = 0;
                MySlopeH = 0;
                MySlopeL = 0;
                SlopeDiff = 0;
                MyBarsPast = 0;
                BarsSinceFound = 1e+06;
                Brkout = false;

                avgtruerange_length_ = Dependents.Add<AvgTrueRange>(new AvgTrueRange(Length));
                TrueHigh = Dependents.Add<TrueHigh>(new TrueHigh());
                highestfc_truehigh__length_ = Dependents.Add<HighestFC>(new HighestFC(TrueHigh, Length));
                TrueLow = Dependents.Add<TrueLow>(new TrueLow());
                lowestfc_truelow__length_ = Dependents.Add<LowestFC>(new LowestFC(TrueLow, Length));
                avgtruerange_length__1 = Dependents.Add<AvgTrueRange>(new AvgTrueRange(Length));
                linearreg_high__length__0__olrslopeh__olrangleh__olrintercepth__olrvalueh_ = Dependents.Add<LinearReg>(new LinearReg(Indicator.High, Length, (TimeSeries.Series)(0), oLRSlopeH, oLRAngleH, oLRInterceptH, oLRValueH));
                linearreg_low__length__0__olrslopel__olranglel__olrinterceptl__olrvaluel_ = Dependents.Add<LinearReg>(new LinearReg(Indicator.Low, Length, (TimeSeries.Series)(0), oLRSlopeL, oLRAngleL, oLRInterceptL, oLRValueL));
            }
        }

        /// <summary>
        /// Fractional change of Price over Length bars, not scaled by 100. Example: 110 now against
        /// 100 Length bars ago gives 0.1.
        /// </summary>
        public class PercentChange : Functor
        {
            Series Price;
            Series Length;
            public PercentChange(Series Price, Series Length)
            {
                this.Price = Price;
                this.Length = Length;
            }

            protected override void PerformCalculations()
            {
                // When the older price is zero, ret_value is not assigned on this bar.
                if (Price[(int)Length] != 0)
                {
                    ret_value.Value = (Price - Price[(int)Length]) / Price[(int)Length];
                }
            }

            protected override void Initialize()
            {
            }
        }

        [ELMutable]
        public class Percentile : Functor
        {
            Series PctRank;
            Series Price;
            Series Length;
            double Interval;
            double FloorIndex;
            double CeilingIndex;
            double Fraction;
            double[] PriceArray;
            bool Condition1;
            double Value1;
            SortArray sortarray_pricearray__length__Minus1_;
            public Percentile(Series PctRank, Series Price, Series Length)
            {
                this.PctRank = PctRank;
                this.Price = Price;
                this.Length = Length;
            }
            protected override void PerformCalculations()
            {
                Condition1 = ((PctRank >= 0) && (PctRank <= 1));
                if (Condition1 && (Length > 1))
                {
                    for (Value1 = 1; Value1 <= Length; Value1++)
                    {
                        // The array is 1-based: index 1 holds the current bar and index Length the
                        // oldest bar.
                        PriceArray[(int)Value1] = Price[(int)(Value1 - 1)];
                    }
                    // The copy must be complete before this sort, which reorders the entries the
                    // percentile is read from; the value assigned to Value1 is not used.
                    Value1 = sortarray_pricearray__length__Minus1_;
                    Interval = 1 / (Length - 1);
                    // Example: Length 5 and PctRank 0.6 give Interval 0.25, 0.6 / 0.25 = 2.4,
                    // FloorIndex 3, CeilingIndex 4 and Fraction 0.4, so the result is entry 3 plus
                    // 0.4 times the gap to entry 4.
                    FloorIndex = MathEL.IntPortion(PctRank / Interval) + 1;
                    // With PctRank 1 the floor is Length and the fraction is 0, so the ceiling
                    // entry drops out; the Min keeps that index within the size 1000 passed to
                    // ArrayEL.Create.
                    CeilingIndex = MathEL.Min(1000, FloorIndex + 1);
                    Fraction = (PctRank - (FloorIndex - 1) * Interval) / Interval;
                    ret_value.Value = PriceArray[(int)FloorIndex] + Fraction * (PriceArray[(int)CeilingIndex] - PriceArray[(int)FloorIndex]);
                }
                else if (Condition1 && (Length == 1))
                {
                    ret_value.Value = Price;
                }
                else
                {
                    // -1 reports a PctRank outside 0 to 1 or a Length below 1.
                    ret_value.Value = -1;
                }
            }
            protected override void Initialize()
            {
                Interval = 0;
                FloorIndex = 0;
                CeilingIndex = 0;
                Fraction = 0;
                // Length must stay below 1000, since the copy loop writes index Length into this
                // array.
                PriceArray = ArrayEL.Create<double>(1000, 0);
                sortarray_pricearray__length__Minus1_ = Dependents.Add<SortArray>(new SortArray(PriceArray, Length, (TimeSeries.Series)(-1)));
            }
        }

        [ELMutable]
        public class PercentileArray : Functor
        {
            Series PctRank;
            double[] PriceArray;
            Series Size;
            double Interval;
            double FloorIndex;
            double CeilingIndex;
            double Fraction;
            bool Condition1;
            double Value1;
            SortArray sortarray_pricearray__size__Minus1_;
            public PercentileArray(Series PctRank, double[] PriceArray, Series Size)
            {
                this.PctRank = PctRank;
                // Arrays are references in C#, so this functor and its SortArray work on the
                // caller's own array, and any reordering is visible to the caller.
                this.PriceArray = PriceArray;
                this.Size = Size;
            }
            protected override void PerformCalculations()
            {
                Condition1 = ((PctRank >= 0) && (PctRank <= 1));
                if (Condition1 && (Size > 1))
                {
                    Value1 = sortarray_pricearray__size__Minus1_;
                    Interval = 1 / (Size - 1);
                    FloorIndex = MathEL.IntPortion(PctRank / Interval) + 1;
                    // The ceiling is capped at Size, not 1000, so PctRank 1 never reads past the
                    // caller's entries.
                    CeilingIndex = MathEL.Min(Size, FloorIndex + 1);
                    Fraction = (PctRank - (FloorIndex - 1) * Interval) / Interval;
                    ret_value.Value = PriceArray[(int)FloorIndex] + Fraction * (PriceArray[(int)CeilingIndex] - PriceArray[(int)FloorIndex]);
                }
                else if (Condition1 && (Size == 1))
                {
                    ret_value.Value = PriceArray[(int)(1)];
                }
                else
                {
                    ret_value.Value = -1;
                }
            }
            protected override void Initialize()
            {
                Interval = 0;
                FloorIndex = 0;
                CeilingIndex = 0;
                Fraction = 0;
                sortarray_pricearray__size__Minus1_ = Dependents.Add<SortArray>(new SortArray(PriceArray, Size, (TimeSeries.Series)(-1)));
            }
        }

        [ELMutable]
        public class PercentR : Functor
        {
            Series Length;
            double HH;
            double Divisor;
            Highest highest_high__length_;
            Lowest lowest_low__length_;
            public PercentR(Series Length)
            {
                this.Length = Length;
            }
            protected override void PerformCalculations()
            {
                HH = highest_high__length_;
                Divisor = (HH - lowest_low__length_);
                if (Divisor != 0)
                {
                    // Example: highest high 120, lowest low 100 and close 115 give 100 - 5 / 20 *
                    // 100 = 75.
                    ret_value.Value = 100 - (HH - Indicator.Close) / Divisor * 100;
                }
                else
                {
                    // A flat range would divide by zero, so 0 is returned instead.
                    ret_value.Value = 0;
                }
            }
            protected override void Initialize()
            {
                HH = 0;
                Divisor = 0;
                highest_high__length_ = Dependents.Add<Highest>(new Highest(Indicator.High, Length));
                lowest_low__length_ = Dependents.Add<Lowest>(new Lowest(Indicator.Low, Length));
            }
        }

        [ELMutable]
        public class PercentRank : Functor
        {
            Series PriceToRank;
            Series Price;
            Series Length;
            double Interval;
            double Flag;
            double FloorPrice;
            double CeilingPrice;
            double[] PriceArray;
            Lowest lowest_price__length_;
            Highest highest_price__length_;
            double Value1;
            SortArray sortarray_pricearray__length__Minus1_;
            double Value2;
            double Value3;
            public PercentRank(Series PriceToRank, Series Price, Series Length)
            {
                this.PriceToRank = PriceToRank;
                this.Price = Price;
                this.Length = Length;
            }
            protected override void PerformCalculations()
            {
                // The range check uses Lowest and Highest over the same Price and Length, so a
                // passing value always lies between the window's smallest and largest entries.
                if ((Length > 1) && (PriceToRank >= lowest_price__length_) && (PriceToRank <= highest_price__length_))
                {
                    for (Value1 = 1; Value1 <= Length; Value1++)
                    {
                        PriceArray[(int)Value1] = Price[(int)(Value1 - 1)];
                    }
                    Value1 = sortarray_pricearray__length__Minus1_;
                    Interval = 1 / (Length - 1);
                    Flag = 0;
                    for (Value2 = 1; Value2 <= Length; Value2++)
                    {
                        // Exact match: the rank is Interval times the zero-based position. Setting
                        // Value2 to Length ends the loop, so the first match in sorted order wins
                        // for duplicates. Example: Length 5 with a match at index 2 gives 0.25.
                        if (PriceArray[(int)Value2] == PriceToRank)
                        {
                            ret_value.Value = Interval * (Value2 - 1);
                            Flag = 1;
                            Value2 = Length;
                        }
                    }
                    if (Flag == 0)
                    {
                        // Without an exact match the value lies strictly between two neighbours.
                        // Example: sorted 10, 20, 30, 40, 50 and value 35 give 0.25 * (2 + 0.5) =
                        // 0.625.
                        for (Value3 = 1; Value3 <= (Length - 1); Value3++)
                        {
                            FloorPrice = PriceArray[(int)Value3];
                            CeilingPrice = PriceArray[(int)(Value3 + 1)];
                            if ((PriceToRank > FloorPrice) && (PriceToRank < CeilingPrice))
                            {
                                ret_value.Value = Interval * (Value3 - 1 + (PriceToRank - FloorPrice) / (CeilingPrice - FloorPrice));
                                Value3 = Length - 1;
                            }
                        }
                    }
                }
                else
                {
                    ret_value.Value = -1;
                }
            }
            protected override void Initialize()
            {
                Interval = 0;
                Flag = 0;
                FloorPrice = 0;
                CeilingPrice = 0;
                // Length must stay below 1000, since the copy loop writes index Length into this
                // array.
                PriceArray = ArrayEL.Create<double>(1000, 0);
                lowest_price__length_ = Dependents.Add<Lowest>(new Lowest(Price, Length));
                highest_price__length_ = Dependents.Add<Highest>(new Highest(Price, Length));
                sortarray_pricearray__length__Minus1_ = Dependents.Add<SortArray>(new SortArray(PriceArray, Length, (TimeSeries.Series)(-1)));
            }
        }

        [ELMutable]
        public partial class PercentRankArray : Functor
        {
            Series PriceToRank;
            double[] PriceArray;
            Series Size;
            double Interval;
            double Flag;
            double FloorPrice;
            double CeilingPrice;
            LowestArray lowestarray_pricearray__size_;
            HighestArray highestarray_pricearray__size_;
            double Value1;
            SortArray sortarray_pricearray__size__Minus1_;
            double Value2;
            double Value3;
            /// <summary>
            /// Keeps a reference to the caller's array, so changes the caller makes to it later are
            /// visible here, and Size says how many 1-based entries count.
            /// </summary>
            public PercentRankArray(Series PriceToRank, double[] PriceArray, Series Size)
            {
                this.PriceToRank = PriceToRank;
                this.PriceArray = PriceArray;
                this.Size = Size;
            }
        }
    }
}
