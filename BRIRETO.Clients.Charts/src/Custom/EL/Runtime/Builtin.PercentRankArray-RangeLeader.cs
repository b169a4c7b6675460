/*
 * Implements a batch of built-in chart-language functions as Functor subclasses. Each one builds
 * its helper calculations once in Initialize, registering them with Dependents.Add, and then sets
 * ret_value in PerformCalculations from those helpers and the current bar's series. Some wrappers
 * share state by handing numeric holders to a helper such as Pivot or ProbBelow, writing or
 * reading those holders around the read of the helper, so the order of those statements matters.
 * The results cover percent rank and quartiles, permutations, swing pivots, open position profit,
 * a price oscillator, a volume-weighted trend and price-target probabilities. Many of them return
 * -1 when their inputs are out of range.
 */
using System;
using BRIRETO.Clients.Charts.TimeSeries;

// Disable warnings for Field is never assigned to, ect
#pragma warning disable 169,414,649

namespace BRIRETO.Clients.Charts.Custom.EL.Runtime
{
    public partial class Builtin
    {
        public partial class PercentRankArray : Functor
        {
            /// <summary>
            /// Ranks PriceToRank within PriceArray[1..Size] as a fraction from 0 to 1. It tries an
            /// exact match first, then interpolates between neighbouring elements. It returns -1
            /// when Size is 1 or less, or when the price lies outside the array's lowest and
            /// highest values, which come from the two dependents read in the guard.
            /// </summary>
            protected override void PerformCalculations()
            {
                if (Size > 1 && PriceToRank >= @lowestarray_pricearray__size_ && PriceToRank <= @highestarray_pricearray__size_)
                {
                    // The sort dependent is read before either scan. The interpolation below
                    // expects each element to be lower than the one after it, because it needs
                    // FloorPrice < PriceToRank < CeilingPrice.
                    Value1 = @sortarray_pricearray__size__Minus1_;
                    // Interval is the rank step between adjacent positions. For example, five
                    // elements give an Interval of 0.25, so positions 1 to 5 map to 0, 0.25, 0.5,
                    // 0.75 and 1.
                    Interval = 1 / (Size - 1);
                    Flag = 0;
                    // The scan uses 1-based positions, so it never reads PriceArray[0].
                    for (Value2 = 1; Value2 <= Size; Value2 += 1)
                    {
                        if (PriceArray[(int)Value2] == PriceToRank)
                        {
                            // For example, with [_,10,20,30,40,50] and PriceToRank 30, the match
                            // is at position 3, giving 0.25 * 2 = 0.5.
                            ret_value.Value = Interval * (Value2 - 1);
                            Flag = 1;
                            // Setting the counter to Size makes the loop end after its increment,
                            // so the first (lowest) matching position wins when values repeat.
                            Value2 = Size;
                        }
                    }
                    // Flag stays 0 only when no element equals PriceToRank. The range guard has
                    // already placed the price between the lowest and highest values, so some
                    // adjacent pair should straddle it.
                    if (Flag == 0)
                    {
                        for (Value3 = 1; Value3 <= (Size - 1); Value3 += 1)
                        {
                            FloorPrice = PriceArray[(int)Value3];
                            CeilingPrice = PriceArray[(int)(Value3 + 1)];
                            if (PriceToRank > FloorPrice && PriceToRank < CeilingPrice)
                            {
                                // This is a linear interpolation inside the bracketing pair. For
                                // example, 35 lies between 30 (position 3) and 40: 0.25 * (2 +
                                // 5/10) = 0.625.
                                ret_value.Value = Interval * (Value3 - 1 + (PriceToRank - FloorPrice) / (CeilingPrice - FloorPrice));
                                // This forces the interpolation loop to stop after the first
                                // bracketing pair.
                                Value3 = Size - 1;
                            }
                        }
                        return;
                    }
                    return;
                }
                ret_value.Value = -1;
            }

            /// <summary>
            /// The three dependents are created once, with the same PriceArray and Size that
            /// PerformCalculations scans.
            /// </summary>
            protected override void Initialize()
            {
                Interval = 0.0;
                Flag = 0.0;
                FloorPrice = 0.0;
                CeilingPrice = 0.0;
                lowestarray_pricearray__size_ = Dependents.Add(new LowestArray(PriceArray, Size));
                highestarray_pricearray__size_ = Dependents.Add(new HighestArray(PriceArray, Size));
                sortarray_pricearray__size__Minus1_ = Dependents.Add(new SortArray(PriceArray, Size, (TimeSeries.Series)(-1)));
            }
        }

        /// <summary>
        /// Computes the number of ordered selections, Num! / (Num - k)!, where k is the integer
        /// part of NumChosen. For example, Num 5 and NumChosen 2 (or 2.7) give 120 / 6 = 20.
        /// </summary>
        [ELMutable]
        public class Permutation : Functor
        {
            Series Num;
            Series NumChosen;
            public Permutation(Series Num, Series NumChosen)
            {
                this.Num = Num;
                this.NumChosen = NumChosen;
            }

            Factorial factorial_num_;

            Factorial factorial__num_Minus_intportion_numchosen___;

            protected override void PerformCalculations()
            {
                // It returns -1 unless at least one item is chosen and no more are chosen than
                // exist.
                if ((NumChosen >= 1) && (Num >= NumChosen))
                {
                    ret_value.Value = (factorial_num_ / factorial__num_Minus_intportion_numchosen___);
                    return;
                }
                ret_value.Value = -1;
            }

            protected override void Initialize()
            {
                factorial_num_ = Dependents.Add(new Factorial(Num));
                // The denominator factorial is built on the expression Num minus the integer part
                // of NumChosen, so a fractional NumChosen is truncated here.
                factorial__num_Minus_intportion_numchosen___ = Dependents.Add(new Factorial(Num - MathEL.IntPortion(NumChosen)));
            }
        }

        /// <summary>
        /// Searches backwards for the Instance-th swing high (HiLo 1) or swing low (HiLo -1). A
        /// swing is a bar whose price beats LeftStrength older bars and RightStrength newer bars.
        /// The pivot's price and bar offset are written into the caller's oPivotPrice and oPivotBar
        /// holders, and ret_value is set to 1 on success or -1 on failure.
        /// </summary>
        public class Pivot : Functor
        {
            Series Price;
            Series Length;
            Series LeftStrength;
            Series RightStrength;
            Series Instance;
            Series HiLo;
            /// <summary>
            /// These are output holders owned by the caller, which reads them after this functor
            /// has calculated.
            /// </summary>
            numeric oPivotPrice;
            numeric oPivotBar;
            double CandidatePrice;
            double LengthCntr;
            double StrengthCntr;
            double InstanceCntr;
            bool PivotTest;
            bool InstanceTest;

            public Pivot(Series Price, Series Length, Series LeftStrength, Series RightStrength, Series Instance, Series HiLo, numeric oPivotPrice, numeric oPivotBar)
            {
                this.Price = Price;
                this.Length = Length;
                this.LeftStrength = LeftStrength;
                this.RightStrength = RightStrength;
                this.Instance = Instance;
                this.HiLo = HiLo;
                this.oPivotPrice = oPivotPrice;
                this.oPivotBar = oPivotBar;
            }

            protected override void PerformCalculations()
            {
                // The counters are reset on every call, so each bar runs a fresh search.
                InstanceCntr = 0;
                InstanceTest = false;
                // The search starts at offset RightStrength, because a candidate needs that many
                // newer bars, at offsets down to 0, to its right.
                LengthCntr = RightStrength;
                // Only offsets below Length are tried. The left-side checks can still read up to
                // LeftStrength bars beyond Length - 1.
                while (LengthCntr < Length && !InstanceTest)
                {
                    // The fractional counters are truncated by the (int) casts when they index
                    // Price.
                    CandidatePrice = Price[(int)LengthCntr];
                    PivotTest = true;
                    // The left side holds older bars, at higher offsets. Only a strictly better
                    // neighbour disqualifies the candidate here, so equal prices on this side are
                    // allowed.
                    for (StrengthCntr = LengthCntr + 1; PivotTest && (StrengthCntr - LengthCntr) <= LeftStrength; StrengthCntr += 1)
                    {
                        if (HiLo == 1 && CandidatePrice < Price[(int)StrengthCntr] ||  HiLo == -1 && CandidatePrice > Price[(int)StrengthCntr])
                        {
                            PivotTest = false;
                        }
                    }
                    // The right side holds newer bars, at lower offsets. Here an equal price also
                    // disqualifies the candidate, so in a run of equal values the newest one is
                    // not picked. If HiLo is neither 1 nor -1, no check can fail and every
                    // candidate counts as a pivot.
                    for (StrengthCntr = LengthCntr - 1; PivotTest && (LengthCntr - StrengthCntr) <= RightStrength; StrengthCntr -= 1)
                    {
                        if (HiLo == 1 && CandidatePrice <= Price[(int)StrengthCntr] ||  HiLo == -1 && CandidatePrice >= Price[(int)StrengthCntr])
                        {
                            PivotTest = false;
                        }
                    }
                    if (PivotTest)
                    {
                        InstanceCntr += 1;
                    }
                    // For example, with prices newest-first [5,7,9,8,6], both strengths 1, HiLo 1
                    // and Instance 1: offset 1 (7) loses to 9 on its left, and offset 2 (9) beats
                    // 8 and 7, so the search stops there with LengthCntr 2.
                    if (InstanceCntr == Instance)
                    {
                        InstanceTest = true;
                    }
                    else
                    {
                        // The offset advances only while the wanted instance has not been reached,
                        // so on success LengthCntr still points at the pivot bar.
                        LengthCntr += 1;
                    }
                }
                if (InstanceTest)
                {
                    oPivotPrice.Value = CandidatePrice;
                    oPivotBar.Value = LengthCntr;
                    ret_value.Value = 1;
                    return;
                }
                // When no pivot is found, both outputs and the result are -1, so callers that
                // return an output also get -1.
                oPivotPrice.Value = -1;
                oPivotBar.Value = -1;
                ret_value.Value = -1;
            }

            protected override void Initialize()
            {
                CandidatePrice = 0.0;
                LengthCntr = 0.0;
                StrengthCntr = 0.0;
                InstanceCntr = 0.0;
                PivotTest = false;
                InstanceTest = false;
            }
        }

        /// <summary>
        /// Returns the price of the Instance-th swing high. The work is done by a Pivot with HiLo 1
        /// that writes into this functor's own oPivotPrice and oPivotBar holders.
        /// </summary>
        [ELHistoryUsed]
        public class PivotHighVS : Functor
        {
            Series Instance;
            Series Price;
            Series LeftStrength;
            Series RightStrength;
            Series Length;
            numeric oPivotPrice;
            numeric oPivotBar;
            double Value1;
            Pivot @pivot_price__length__leftstrength__rightstrength__instance__1__opivotprice__opivotbar_;

            public PivotHighVS(Series Instance, Series Price, Series LeftStrength, Series RightStrength, Series Length)
            {
                this.Instance = Instance;
                this.Price = Price;
                this.LeftStrength = LeftStrength;
                this.RightStrength = RightStrength;
                this.Length = Length;
            }

            protected override void PerformCalculations()
            {
                // The Pivot is read first because it fills oPivotPrice while calculating. Value1
                // only holds its 1 or -1 status.
                Value1 = @pivot_price__length__leftstrength__rightstrength__instance__1__opivotprice__opivotbar_;
                ret_value.Value = oPivotPrice;
            }

            protected override void Initialize()
            {
                // The holders are created before the Pivot so the same instances can be passed to
                // its constructor.
                oPivotPrice = Dependents.Add(new numeric());
                oPivotPrice.Value = 0.0;
                oPivotBar = Dependents.Add(new numeric());
                oPivotBar.Value = 0.0;
                // The constructor's parameters are reordered into Pivot's order (Price, Length,
                // LeftStrength, RightStrength, Instance), and HiLo is fixed to 1.
                @pivot_price__length__leftstrength__rightstrength__instance__1__opivotprice__opivotbar_ = Dependents.Add(new Pivot(Price, Length, LeftStrength, RightStrength, Instance, (TimeSeries.Series)(1), oPivotPrice, oPivotBar));
            }
        }

        /// <summary>
        /// Same as PivotHighVS, except it returns the bar offset of the Instance-th swing high
        /// instead of its price.
        /// </summary>
        [ELHistoryUsed]
        public class PivotHighVSBar : Functor
        {
            Series Instance;
            Series Price;
            Series LeftStrength;
            Series RightStrength;
            Series Length;
            numeric oPivotPrice;
            numeric oPivotBar;
            double Value1;
            Pivot @pivot_price__length__leftstrength__rightstrength__instance__1__opivotprice__opivotbar_;

            public PivotHighVSBar(Series Instance, Series Price, Series LeftStrength, Series RightStrength, Series Length)
            {
                this.Instance = Instance;
                this.Price = Price;
                this.LeftStrength = LeftStrength;
                this.RightStrength = RightStrength;
                this.Length = Length;
            }

            protected override void PerformCalculations()
            {
                // The Pivot must be read before oPivotBar so the offset is current for this bar.
                Value1 = @pivot_price__length__leftstrength__rightstrength__instance__1__opivotprice__opivotbar_;
                ret_value.Value = oPivotBar;
            }

            protected override void Initialize()
            {
                oPivotPrice = Dependents.Add(new numeric());
                oPivotPrice.Value = 0.0;
                oPivotBar = Dependents.Add(new numeric());
                oPivotBar.Value = 0.0;
                // HiLo is fixed to 1, which selects highs.
                @pivot_price__length__leftstrength__rightstrength__instance__1__opivotprice__opivotbar_ = Dependents.Add(new Pivot(Price, Length, LeftStrength, RightStrength, Instance, (TimeSeries.Series)(1), oPivotPrice, oPivotBar));
            }
        }

        /// <summary>
        /// Returns the price of the Instance-th swing low, through a Pivot with HiLo -1 sharing
        /// this functor's output holders.
        /// </summary>
        [ELHistoryUsed]
        public class PivotLowVS : Functor
        {
            Series Instance;
            Series Price;
            Series LeftStrength;
            Series RightStrength;
            Series Length;
            numeric oPivotPrice;
            numeric oPivotBar;
            double Value1;
            Pivot @pivot_price__length__leftstrength__rightstrength__instance__Minus1__opivotprice__opivotbar_;

            public PivotLowVS(Series Instance, Series Price, Series LeftStrength, Series RightStrength, Series Length)
            {
                this.Instance = Instance;
                this.Price = Price;
                this.LeftStrength = LeftStrength;
                this.RightStrength = RightStrength;
                this.Length = Length;
            }

            protected override void PerformCalculations()
            {
                // Reading the Pivot first fills oPivotPrice before it is returned.
                Value1 = @pivot_price__length__leftstrength__rightstrength__instance__Minus1__opivotprice__opivotbar_;
                ret_value.Value = oPivotPrice;
            }

            protected override void Initialize()
            {
                oPivotPrice = Dependents.Add(new numeric());
                oPivotPrice.Value = 0.0;
                oPivotBar = Dependents.Add(new numeric());
                oPivotBar.Value = 0.0;
                // HiLo is fixed to -1, which makes Pivot's comparisons look for bars below their
                // neighbours.
                @pivot_price__length__leftstrength__rightstrength__instance__Minus1__opivotprice__opivotbar_ = Dependents.Add(new Pivot(Price, Length, LeftStrength, RightStrength, Instance, (TimeSeries.Series)(-1), oPivotPrice, oPivotBar));
            }
        }

        /// <summary>
        /// Returns the bar offset of the Instance-th swing low, through a Pivot with HiLo -1.
        /// </summary>
        [ELHistoryUsed]
        public class PivotLowVSBar : Functor
        {
            Series Instance;
            Series Price;
            Series LeftStrength;
            Series RightStrength;
            Series Length;
            numeric oPivotPrice;
            numeric oPivotBar;
            double Value1;
            Pivot @pivot_price__length__leftstrength__rightstrength__instance__Minus1__opivotprice__opivotbar_;

            public PivotLowVSBar(Series Instance, Series Price, Series LeftStrength, Series RightStrength, Series Length)
            {
                this.Instance = Instance;
                this.Price = Price;
                this.LeftStrength = LeftStrength;
                this.RightStrength = RightStrength;
                this.Length = Length;
            }

            protected override void PerformCalculations()
            {
                // Reading the Pivot first fills oPivotBar before it is returned.
                Value1 = @pivot_price__length__leftstrength__rightstrength__instance__Minus1__opivotprice__opivotbar_;
                ret_value.Value = oPivotBar;
            }

            protected override void Initialize()
            {
                oPivotPrice = Dependents.Add(new numeric());
                oPivotPrice.Value = 0.0;
                oPivotBar = Dependents.Add(new numeric());
                oPivotBar.Value = 0.0;
                @pivot_price__length__leftstrength__rightstrength__instance__Minus1__opivotprice__opivotbar_ = Dependents.Add(new Pivot(Price, Length, LeftStrength, RightStrength, Instance, (TimeSeries.Series)(-1), oPivotPrice, oPivotBar));
            }
        }

        /// <summary>
        /// Values the open position in currency, as a price difference times BigPointValue. When
        /// MaxPosProfit is true it uses the best LongProfit seen while long, or the lowest
        /// ShortProfit seen while short, so the result shows the peak excursion rather than the
        /// current one.
        /// </summary>
        public class PositionProfitCustom : Functor
        {
            Series LongProfit;
            Series ShortProfit;
            bool MaxPosProfit;
            /// <summary>
            /// LongPrice and ShortPrice carry the running extremes across calls, and they are reset
            /// whenever the matching position is not held.
            /// </summary>
            double LongPrice;
            double ShortPrice;

            public PositionProfitCustom(Series LongProfit, Series ShortProfit, bool MaxPosProfit)
            {
                this.LongProfit = LongProfit;
                this.ShortProfit = ShortProfit;
                this.MaxPosProfit = MaxPosProfit;
            }

            protected override void PerformCalculations()
            {
                if (MaxPosProfit)
                {
                    // For example, a long entry at 100 with LongProfit values 102, 105 and 103 on
                    // successive bars keeps LongPrice at 105, giving 5 * BigPointValue.
                    if (this.Strategy.Statistics.MarketPosition(0) == 1)
                    {
                        if (LongProfit > LongPrice)
                        {
                            LongPrice = LongProfit;
                        }
                        ret_value.Value = (LongPrice - this.Strategy.Statistics.EntryPrice(0)) * Indicator.BigPointValue;
                    }
                    else
                    {
                        // The long extreme resets to 0.0 when not long, so the next long position
                        // starts tracking from its own bars.
                        LongPrice = 0.0;
                    }
                    if (this.Strategy.Statistics.MarketPosition(0) == -1)
                    {
                        if (ShortProfit < ShortPrice)
                        {
                            ShortPrice = ShortProfit;
                        }
                        ret_value.Value = (this.Strategy.Statistics.EntryPrice(0) - ShortPrice) * Indicator.BigPointValue;
                        return;
                    }
                    // Int32.MaxValue acts as a high starting point, so the first ShortProfit of a
                    // new short replaces it. When flat in this mode, ret_value is not assigned on
                    // this call.
                    ShortPrice = Int32.MaxValue;
                    return;
                }
                // Without MaxPosProfit the current LongProfit or ShortProfit is used directly, and
                // ret_value is not assigned when flat.
                if (this.Strategy.Statistics.MarketPosition(0) == 1)
                {
                    ret_value.Value = (LongProfit - this.Strategy.Statistics.EntryPrice(0)) * Indicator.BigPointValue;
                }
                if (this.Strategy.Statistics.MarketPosition(0) == -1)
                {
                    ret_value.Value = (this.Strategy.Statistics.EntryPrice(0) - ShortProfit) * Indicator.BigPointValue;
                }
            }

            protected override void Initialize()
            {
                LongPrice = 0.0;
                // The short extreme starts high so the first minimum comparison always takes the
                // actual value.
                ShortPrice = Int32.MaxValue;
            }
        }

        /// <summary>
        /// Returns the fast average of Price minus the slow average. The result is positive when
        /// the FastLength average is above the SlowLength average.
        /// </summary>
        [ELMutable]
        public class PriceOscillator : Functor
        {
            Series Price;
            Series FastLength;
            Series SlowLength;
            public PriceOscillator(Series Price, Series FastLength, Series SlowLength)
            {
                this.Price = Price;
                this.FastLength = FastLength;
                this.SlowLength = SlowLength;
            }

            AverageFC averagefc_price__fastlength_;

            AverageFC averagefc_price__slowlength_;

            protected override void PerformCalculations()
            {
                ret_value.Value = (averagefc_price__fastlength_ - averagefc_price__slowlength_);
            }

            protected override void Initialize()
            {
                // Both averages are built once on the same Price, differing only in length.
                averagefc_price__fastlength_ = Dependents.Add(new AverageFC(Price, FastLength));
                averagefc_price__slowlength_ = Dependents.Add(new AverageFC(Price, SlowLength));
            }
        }

        /// <summary>
        /// Keeps a running total in which each bar adds its fractional close-to-close change times
        /// that bar's Volume, or times its Ticks when BarType is below 2. For example, a close
        /// moving from 100 to 102 with volume 5000 adds 0.02 * 5000 = 100.
        /// </summary>
        [ELHistoryUsed]
        public class PriceVolTrend : Functor
        {
            double PriceROC;
            public PriceVolTrend()
            {
            }

            protected override void PerformCalculations()
            {
                // This guard avoids dividing by a zero prior close, and such a bar adds nothing.
                if (Indicator.Close[1] != 0)
                {
                    PriceROC = ((Indicator.Close - Indicator.Close[1]) / Indicator.Close[1]);
                }
                else
                {
                    PriceROC = 0.0;
                }
                if (Indicator.BarType >= 2)
                {
                    // The previous result, ret_value[1], makes the series cumulative, so its value
                    // depends on where the chart's history starts.
                    ret_value.Value = (ret_value[1] + PriceROC * Indicator.Volume);
                    return;
                }
                ret_value.Value = (ret_value[1] + PriceROC * Indicator.Ticks);
            }

            protected override void Initialize()
            {
                PriceROC = 0.0;
            }
        }

        /// <summary>
        /// Returns 1 minus ProbBelow for the same inputs. Since ProbBelow returns 0 for any
        /// non-positive input, this returns 1 in that case.
        /// </summary>
        [ELMutable]
        public class ProbAbove : Functor
        {
            Series PriceTarget;
            Series CurrentPrice;
            Series VoltyVal;
            Series BarsToGo;
            public ProbAbove(Series PriceTarget, Series CurrentPrice, Series VoltyVal, Series BarsToGo)
            {
                this.PriceTarget = PriceTarget;
                this.CurrentPrice = CurrentPrice;
                this.VoltyVal = VoltyVal;
                this.BarsToGo = BarsToGo;
            }

            ProbBelow probbelow_pricetarget__currentprice__voltyval__barstogo_;

            protected override void PerformCalculations()
            {
                ret_value.Value = (1 - probbelow_pricetarget__currentprice__voltyval__barstogo_);
            }

            protected override void Initialize()
            {
                probbelow_pricetarget__currentprice__voltyval__barstogo_ = Dependents.Add(new ProbBelow(PriceTarget, CurrentPrice, VoltyVal, BarsToGo));
            }
        }

        /// <summary>
        /// Returns the result of the NormSCDensity dependent at z = ln(PriceTarget / CurrentPrice)
        /// / (VoltyVal * sqrt(BarsToGo) / BarAnnualization). The z value is passed through the
        /// RawProb holder that the dependent was built on.
        /// </summary>
        [ELHistoryUsed]
        public class ProbBelow : Functor
        {
            Series PriceTarget;
            Series CurrentPrice;
            Series VoltyVal;
            Series BarsToGo;
            double PriceRatio;
            double Volty;
            numeric RawProb;
            BarAnnualization BarAnnualization;
            NormSCDensity normscdensity_rawprob_;

            public ProbBelow(Series PriceTarget, Series CurrentPrice, Series VoltyVal, Series BarsToGo)
            {
                this.PriceTarget = PriceTarget;
                this.CurrentPrice = CurrentPrice;
                this.VoltyVal = VoltyVal;
                this.BarsToGo = BarsToGo;
            }

            protected override void PerformCalculations()
            {
                // A non-positive input would break the logarithm or the square root, so such
                // inputs give 0 at once.
                if (MathEL.Min(PriceTarget, CurrentPrice, VoltyVal, BarsToGo) <= 0)
                {
                    ret_value.Value = 0;
                    return;
                }
                // Dividing BarsToGo by the square of BarAnnualization before the square root is
                // the same as VoltyVal * sqrt(BarsToGo) / BarAnnualization.
                Volty = VoltyVal * MathEL.SquareRoot(BarsToGo / MathEL.Square(BarAnnualization));
                // For example, a target of 110 against a price of 100 gives ln(1.1) ≈ 0.0953, and
                // with Volty 0.2 RawProb becomes ≈ 0.477.
                PriceRatio = MathEL.Log(PriceTarget / CurrentPrice);
                if (Volty != 0)
                {
                    // RawProb must be written before the density dependent is read. When Volty is
                    // 0, RawProb keeps the value from an earlier call, or 0.0 from Initialize.
                    RawProb.Value = (PriceRatio / Volty);
                }
                ret_value.Value = normscdensity_rawprob_;
            }

            protected override void Initialize()
            {
                PriceRatio = 0.0;
                Volty = 0.0;
                RawProb = Dependents.Add(new numeric());
                RawProb.Value = 0.0;
                BarAnnualization = Dependents.Add(new BarAnnualization());
                // The density dependent holds the same RawProb instance, so later writes to
                // RawProb.Value reach it.
                normscdensity_rawprob_ = Dependents.Add(new NormSCDensity(RawProb));
            }
        }

        /// <summary>
        /// Returns ProbBelow(higher target) minus ProbBelow(lower target). The two targets can be
        /// passed in either order.
        /// </summary>
        [ELHistoryUsed]
        public class ProbBetween : Functor
        {
            Series LowTarget;
            Series HighTarget;
            Series CurrentPrice;
            Series VoltyVal;
            Series BarsToGo;
            numeric HighProbability;
            numeric LowProbability;
            public ProbBetween(Series LowTarget, Series HighTarget, Series CurrentPrice, Series VoltyVal, Series BarsToGo)
            {
                this.LowTarget = LowTarget;
                this.HighTarget = HighTarget;
                this.CurrentPrice = CurrentPrice;
                this.VoltyVal = VoltyVal;
                this.BarsToGo = BarsToGo;
            }

            ProbBelow probbelow_highprobability__currentprice__voltyval__barstogo_;

            ProbBelow probbelow_lowprobability__currentprice__voltyval__barstogo_;

            protected override void PerformCalculations()
            {
                // HighProbability and LowProbability hold target prices, not probabilities. They
                // must be set before the two ProbBelow dependents are read, because those
                // dependents were built on these holders.
                HighProbability.Value = MathEL.Max(LowTarget, HighTarget);
                LowProbability.Value = MathEL.Min(LowTarget, HighTarget);
                // For example, with targets 95 and 105 this is ProbBelow(105) - ProbBelow(95). A
                // non-positive low target makes its term 0.
                ret_value.Value = (probbelow_highprobability__currentprice__voltyval__barstogo_ - probbelow_lowprobability__currentprice__voltyval__barstogo_);
            }

            protected override void Initialize()
            {
                HighProbability = Dependents.Add(new numeric());
                HighProbability.Value = 0.0;
                LowProbability = Dependents.Add(new numeric());
                LowProbability.Value = 0.0;
                // Each ProbBelow receives one of the holder instances, so it sees this functor's
                // sorted targets.
                probbelow_highprobability__currentprice__voltyval__barstogo_ = Dependents.Add(new ProbBelow(HighProbability, CurrentPrice, VoltyVal, BarsToGo));
                probbelow_lowprobability__currentprice__voltyval__barstogo_ = Dependents.Add(new ProbBelow(LowProbability, CurrentPrice, VoltyVal, BarsToGo));
            }
        }

        /// <summary>
        /// Picks one of five Percentile dependents by the integer part of QRank: 0 → 0, 1 → 0.25, 2
        /// → 0.5, 3 → 0.75 and 4 → 1. For example, QRank 2.9 selects the 0.5 percentile. A value
        /// outside 0 to 4 returns -1.
        /// </summary>
        [ELMutable]
        public class Quartile : Functor
        {
            Series QRank;
            Series Price;
            Series Length;
            double QRankInt;
            Percentile percentile_0__price__length_;
            Percentile percentile_0_25__price__length_;
            Percentile percentile_0_5__price__length_;
            Percentile percentile_0_75__price__length_;
            Percentile percentile_1__price__length_;

            public Quartile(Series QRank, Series Price, Series Length)
            {
                this.QRank = QRank;
                this.Price = Price;
                this.Length = Length;
            }

            protected override void PerformCalculations()
            {
                QRankInt = MathEL.IntPortion(QRank);
                if (QRankInt >= 0 && QRankInt <= 4)
                {
                    if (QRankInt == 0)
                    {
                        ret_value.Value = percentile_0__price__length_;
                        return;
                    }
                    if (QRankInt == 1)
                    {
                        ret_value.Value = percentile_0_25__price__length_;
                        return;
                    }
                    if (QRankInt == 2)
                    {
                        ret_value.Value = percentile_0_5__price__length_;
                        return;
                    }
                    if (QRankInt == 3)
                    {
                        ret_value.Value = percentile_0_75__price__length_;
                        return;
                    }
                    if (QRankInt == 4)
                    {
                        ret_value.Value = percentile_1__price__length_;
                        return;
                    }
                    return;
                }
                ret_value.Value = -1;
            }

            protected override void Initialize()
            {
                QRankInt = 0.0;
                // All five percentiles are built up front, whichever rank is later requested.
                percentile_0__price__length_ = Dependents.Add(new Percentile((TimeSeries.Series)(0), Price, Length));
                percentile_0_25__price__length_ = Dependents.Add(new Percentile((TimeSeries.Series)(0.25), Price, Length));
                percentile_0_5__price__length_ = Dependents.Add(new Percentile((TimeSeries.Series)(0.5), Price, Length));
                percentile_0_75__price__length_ = Dependents.Add(new Percentile((TimeSeries.Series)(0.75), Price, Length));
                percentile_1__price__length_ = Dependents.Add(new Percentile((TimeSeries.Series)(1), Price, Length));
            }
        }

        /// <summary>
        /// This is the array form of Quartile. The integer part of QRank selects among five
        /// PercentileArray dependents over PriceArray and Size, and any value outside 0 to 4
        /// returns -1.
        /// </summary>
        [ELMutable]
        public class QuartileArray : Functor
        {
            Series QRank;
            double[] PriceArray;
            Series Size;
            double QRankInt;
            PercentileArray percentilearray_0__pricearray__size_;
            PercentileArray percentilearray_0_25__pricearray__size_;
            PercentileArray percentilearray_0_5__pricearray__size_;
            PercentileArray percentilearray_0_75__pricearray__size_;
            PercentileArray percentilearray_1__pricearray__size_;

            public QuartileArray(Series QRank, double[] PriceArray, Series Size)
            {
                this.QRank = QRank;
                this.PriceArray = PriceArray;
                this.Size = Size;
            }

            protected override void PerformCalculations()
            {
                QRankInt = MathEL.IntPortion(QRank);
                if (QRankInt >= 0 && QRankInt <= 4)
                {
                    if (QRankInt == 0)
                    {
                        ret_value.Value = percentilearray_0__pricearray__size_;
                        return;
                    }
                    if (QRankInt == 1)
                    {
                        ret_value.Value = percentilearray_0_25__pricearray__size_;
                        return;
                    }
                    if (QRankInt == 2)
                    {
                        ret_value.Value = percentilearray_0_5__pricearray__size_;
                        return;
                    }
                    if (QRankInt == 3)
                    {
                        ret_value.Value = percentilearray_0_75__pricearray__size_;
                        return;
                    }
                    if (QRankInt == 4)
                    {
                        ret_value.Value = percentilearray_1__pricearray__size_;
                        return;
                    }
                    return;
                }
                ret_value.Value = -1;
            }

            protected override void Initialize()
            {
                QRankInt = 0.0;
                // All five array percentiles share the same PriceArray reference and Size.
                percentilearray_0__pricearray__size_ = Dependents.Add(new PercentileArray((TimeSeries.Series)(0), PriceArray, Size));
                percentilearray_0_25__pricearray__size_ = Dependents.Add(new PercentileArray((TimeSeries.Series)(0.25), PriceArray, Size));
                percentilearray_0_5__pricearray__size_ = Dependents.Add(new PercentileArray((TimeSeries.Series)(0.5), PriceArray, Size));
                percentilearray_0_75__pricearray__size_ = Dependents.Add(new PercentileArray((TimeSeries.Series)(0.75), PriceArray, Size));
                percentilearray_1__pricearray__size_ = Dependents.Add(new PercentileArray((TimeSeries.Series)(1), PriceArray, Size));
            }
        }

        /// <summary>
        /// Returns the current bar's High minus its Low.
        /// </summary>
        public class Range : Functor
        {
            public Range()
            {
            }

            protected override void PerformCalculations()
            {
                ret_value.Value = (Indicator.High - Indicator.Low);
            }

            protected override void Initialize()
            {
            }
        }

        [ELMutable]
        public partial class RangeLeader : Functor
        {
            /// <summary>
            /// The field named Range holds an instance of the Range functor above.
            /// </summary>
            double MedPr;
            Range Range;
            public RangeLeader()
            {
            }
        }
    }
}
