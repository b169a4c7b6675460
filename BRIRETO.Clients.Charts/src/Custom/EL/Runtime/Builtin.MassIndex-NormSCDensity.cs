/*
 * Implements a set of EL built-in studies as Functor classes nested in Builtin. Each constructor
 * only stores its inputs. Most classes create their helper functors and numeric series in
 * Initialize through Dependents.Add, so PerformCalculations depends on Initialize having run
 * first. PerformCalculations writes the bar's result into ret_value, reading helper functors and
 * series as plain numbers. Several studies share one of two patterns: copy or take prices in a
 * 1-based array and sort it through SortArray, or standardize a price with a Length-bar mean and
 * standard deviation (NormCumDensity passes the standardized value on to NormSCDensity).
 */
using BRIRETO.Clients.Charts.Custom.EL.Compiler;
using BRIRETO.Clients.Charts.TimeSeries;
using BRIRETO.Clients.Charts.Custom;
using BRIRETO.Clients.Charts.Custom.Colors;
using BRIRETO.Clients.Charts.Custom.EL;
using BRIRETO.Clients.Charts.Custom.EL.Runtime;

namespace BRIRETO.Clients.Charts.Custom.EL.Runtime
{
    public partial class Builtin
    {
        public partial class MassIndex : Functor
        {
            public MassIndex(BRIRETO.Clients.Charts.TimeSeries.Series SmoothingLength, BRIRETO.Clients.Charts.TimeSeries.Series SummationLength )
            {
                this.SmoothingLength = SmoothingLength;
                this.SummationLength = SummationLength;
            }

            /// <summary>
            /// Divides the once-smoothed high-low range by its twice-smoothed version on each bar,
            /// then sums that ratio over SummationLength bars. The sum is built cumulatively until
            /// a full window exists and is then rolled forward one bar at a time.
            /// </summary>
            protected override void PerformCalculations()
            {
                SmoothedRange.Value = xaverage_range__smoothinglength_;
                // The second average is built over SmoothedRange, so SmoothedRange is given this
                // bar's value on the line before this one reads the average.
                DblSmoothedRange = xaverage_smoothedrange__smoothinglength_;
                // A double-smoothed range of zero or less gives a ratio of 0 instead of a division
                // by zero.
                if (DblSmoothedRange > 0.0) { MyRatio.Value = SmoothedRange / DblSmoothedRange; } else { MyRatio.Value = 0.0; }
                // BarsToGo is the number of bars still missing from a full window. For example,
                // SummationLength 25 on CurrentBar 10 gives 15.
                BarsToGo = SummationLength - Indicator.CurrentBar;
                // During warm-up the cumulative sum of all ratios so far is padded by BarsToGo,
                // which adds 1 for each missing bar. Ten ratios summing 9.6 with BarsToGo 15 give
                // 24.6. The return skips the rolling update.
                if (BarsToGo >= 0.0) { ret_value.Value = cum_myratio_ + BarsToGo; return; }
                // After warm-up the window slides: this bar's ratio is added and the ratio
                // SummationLength bars back is dropped. This relies on ret_value[1] holding the
                // previous bar's full-window sum.
                ret_value.Value = ret_value[1] + MyRatio - MyRatio[((int)(SummationLength))];
            }

            protected override void Initialize()
            {
                // SmoothedRange and MyRatio are numeric series rather than doubles because
                // XAverage and Cum take them as inputs, and PerformCalculations indexes MyRatio
                // into the past. Each one is created before the dependent that consumes it.
                SmoothedRange = Dependents.Add(new numeric());
                SmoothedRange.Value = 0.0;
                DblSmoothedRange = 0.0;
                MyRatio = Dependents.Add(new numeric());
                MyRatio.Value = 0.0;
                BarsToGo = 0.0;
                Range = Dependents.Add(new Builtin.Range());
                xaverage_range__smoothinglength_ = Dependents.Add(new Builtin.XAverage(Range, SmoothingLength));
                xaverage_smoothedrange__smoothinglength_ = Dependents.Add(new Builtin.XAverage(SmoothedRange, SmoothingLength));
                cum_myratio_ = Dependents.Add(new Builtin.Cum(MyRatio));
            }
        }
        [ELHistoryUsed]
        public class McClellanOsc : Functor
        {
            private BRIRETO.Clients.Charts.TimeSeries.Series AdvIssues;
            private BRIRETO.Clients.Charts.TimeSeries.Series DecIssues;
            private BRIRETO.Clients.Charts.TimeSeries.Series FastLength;
            private BRIRETO.Clients.Charts.TimeSeries.Series SlowLength;

            private numeric Breadth;
            private Builtin.XAverage xaverage_breadth__fastlength_;
            private Builtin.XAverage xaverage_breadth__slowlength_;

            public McClellanOsc(BRIRETO.Clients.Charts.TimeSeries.Series AdvIssues, BRIRETO.Clients.Charts.TimeSeries.Series DecIssues, BRIRETO.Clients.Charts.TimeSeries.Series FastLength, BRIRETO.Clients.Charts.TimeSeries.Series SlowLength )
            {
                this.AdvIssues = AdvIssues;
                this.DecIssues = DecIssues;
                this.FastLength = FastLength;
                this.SlowLength = SlowLength;
            }

            /// <summary>
            /// Breadth must be written first, because both exponential averages below were built
            /// over it in Initialize.
            /// </summary>
            protected override void PerformCalculations()
            {
                // Net advancing issues: 1500 advancing and 1000 declining give 500.
                Breadth.Value = (AdvIssues - DecIssues);
                // Fast average of breadth minus slow average. Averages of 420 and 380 give 40.
                ret_value.Value = xaverage_breadth__fastlength_ - xaverage_breadth__slowlength_;
            }

            protected override void Initialize()
            {
                // Breadth is a numeric series so that both XAverage dependents can take it as
                // their price input.
                Breadth = Dependents.Add(new numeric());
                Breadth.Value = 0.0;
                xaverage_breadth__fastlength_ = Dependents.Add(new Builtin.XAverage(Breadth, FastLength));
                xaverage_breadth__slowlength_ = Dependents.Add(new Builtin.XAverage(Breadth, SlowLength));
            }
        }
        [ELMutable]
        public class Median : Functor
        {
            private BRIRETO.Clients.Charts.TimeSeries.Series Price;
            private BRIRETO.Clients.Charts.TimeSeries.Series Length;

            private double HalfLength;
            private double HalfLengthPlus;
            private double[] PriceArray;
            private double Value1;
            private Builtin.SortArray sortarray_pricearray__length__1_;

            public Median(BRIRETO.Clients.Charts.TimeSeries.Series Price, BRIRETO.Clients.Charts.TimeSeries.Series Length )
            {
                this.Price = Price;
                this.Length = Length;
            }

            protected override void PerformCalculations()
            {
                // Copies the last Length prices into slots 1 to Length, with the newest price in
                // slot 1. Slot 0 is never written, and the 1000-slot array created in Initialize
                // holds at most Length 999.
                Value1 = 1.0;
                while ((Value1 <= Length))
                {
                    PriceArray[((int)(Value1))] = Price[((int)((Value1 - 1.0)))];
                    Value1 = (Value1 + 1.0);
                }
                // The SortArray dependent was built over this same PriceArray and Length. Reading
                // it comes before any indexing, and the middle picks below rely on the slots being
                // in order at this point.
                Value1 = sortarray_pricearray__length__1_;
                HalfLength = (Length * 0.5);
                HalfLengthPlus = MathEL.IntPortion((HalfLength + 1.0));
                // An even Length gives a whole HalfLength, and the two middle slots are averaged.
                // Length 4 gives HalfLength 2, so slots 2 and 3 are averaged.
                if ((MathEL.Frac(HalfLength) == 0.0)) { ret_value.Value = ((PriceArray[((int)(HalfLength))] + PriceArray[((int)((HalfLength + 1.0)))]) * 0.5); return; }
                // An odd Length gives a fractional HalfLength: Length 5 gives 2.5, HalfLengthPlus
                // becomes IntPortion(3.5) = 3, and slot 3 is the middle of five.
                ret_value.Value = PriceArray[((int)(HalfLengthPlus))];
            }

            protected override void Initialize()
            {
                HalfLength = 0.0;
                HalfLengthPlus = 0.0;
                // Slots are filled from index 1, so the array needs one more slot than the largest
                // Length.
                PriceArray = ArrayEL.Create<double>(1000, 0.0);
                // SortArray receives the array, Length and the constant 1 once. Later it works on
                // whatever PerformCalculations has written into the array.
                sortarray_pricearray__length__1_ = Dependents.Add(new Builtin.SortArray(PriceArray, Length, (TimeSeries.Series)(1.0)));
            }
        }
        [ELMutable]
        public class MedianArray : Functor
        {
            private double[] PriceArray;
            private BRIRETO.Clients.Charts.TimeSeries.Series Size;

            private double HalfSize;
            private double HalfSizePlus;
            private double Value1;
            private Builtin.SortArray sortarray_pricearray__size__1_;

            public MedianArray(double[] PriceArray, BRIRETO.Clients.Charts.TimeSeries.Series Size )
            {
                this.PriceArray = PriceArray;
                this.Size = Size;
            }

            protected override void PerformCalculations()
            {
                // The caller's array was handed to SortArray in Initialize. The middle is read
                // from that same array after the SortArray value is taken, using slots 1 to Size,
                // so the caller fills it 1-based.
                Value1 = sortarray_pricearray__size__1_;
                HalfSize = (Size * 0.5);
                HalfSizePlus = MathEL.IntPortion((HalfSize + 1.0));
                // Size 6 gives HalfSize 3, and elements 3 and 4 are averaged. Size 7 gives 3.5,
                // and element IntPortion(4.5) = 4 is returned.
                if ((MathEL.Frac(HalfSize) == 0.0)) { ret_value.Value = ((PriceArray[((int)(HalfSize))] + PriceArray[((int)((HalfSize + 1.0)))]) * 0.5); return; }
                ret_value.Value = PriceArray[((int)(HalfSizePlus))];
            }

            protected override void Initialize()
            {
                HalfSize = 0.0;
                HalfSizePlus = 0.0;
                sortarray_pricearray__size__1_ = Dependents.Add(new Builtin.SortArray(PriceArray, Size, (TimeSeries.Series)(1.0)));
            }
        }
        public class MedianPrice : Functor
        {
            public MedianPrice()
            {
            }

            protected override void PerformCalculations()
            {
                // Midpoint of the bar: High 10.5 and Low 9.5 give 10.
                ret_value.Value = ((Indicator.High + Indicator.Low) * 0.5);
            }

            protected override void Initialize()
            {
            }
        }
        [ELMutable]
        public class MFI : Functor
        {
            private BRIRETO.Clients.Charts.TimeSeries.Series AnyVol;

            private Builtin.Range Range;

            public MFI(BRIRETO.Clients.Charts.TimeSeries.Series AnyVol )
            {
                this.AnyVol = AnyVol;
            }

            protected override void PerformCalculations()
            {
                // The bar's range per unit of AnyVol, times 100. A range of 2 over a volume of 400
                // gives 0.5. Zero or negative volume returns 0 instead of dividing.
                if ((AnyVol > 0.0)) { ret_value.Value = (this.Range / AnyVol * 100.0); return; }
                ret_value.Value = 0.0;
            }

            protected override void Initialize()
            {
                this.Range = Dependents.Add(new Builtin.Range());
            }
        }
        [ELMutable]
        public class MidPoint : Functor
        {
            private BRIRETO.Clients.Charts.TimeSeries.Series Price;
            private BRIRETO.Clients.Charts.TimeSeries.Series Length;

            private Builtin.Highest highest_price__length_;
            private Builtin.Lowest lowest_price__length_;

            public MidPoint(BRIRETO.Clients.Charts.TimeSeries.Series Price, BRIRETO.Clients.Charts.TimeSeries.Series Length )
            {
                this.Price = Price;
                this.Length = Length;
            }

            protected override void PerformCalculations()
            {
                // Center of the Length-bar price band: a highest of 120 and a lowest of 100 give
                // 110.
                ret_value.Value = ((highest_price__length_ + lowest_price__length_) * 0.5);
            }

            protected override void Initialize()
            {
                highest_price__length_ = Dependents.Add(new Builtin.Highest(Price, Length));
                lowest_price__length_ = Dependents.Add(new Builtin.Lowest(Price, Length));
            }
        }
        public class MinutesIntoWeek : Functor
        {
            private BRIRETO.Clients.Charts.TimeSeries.Series XDay;
            private BRIRETO.Clients.Charts.TimeSeries.Series XTime;

            public MinutesIntoWeek(BRIRETO.Clients.Charts.TimeSeries.Series XDay, BRIRETO.Clients.Charts.TimeSeries.Series XTime )
            {
                this.XDay = XDay;
                this.XTime = XTime;
            }

            protected override void PerformCalculations()
            {
                // Multiplies the day number by 1440 minutes per day and adds the minutes within
                // the day taken from XTime. XDay 2 with an XTime worth 570 minutes gives 2880 +
                // 570 = 3450.
                ret_value.Value = ((1440.0 * XDay) + DateTimeEL.TimeToMinutes(XTime));
            }

            protected override void Initialize()
            {
            }
        }
        public class MinutesToTime : Functor
        {
            private BRIRETO.Clients.Charts.TimeSeries.Series Minutes;

            private double Hr;
            private double One60th;
            private double Min;

            public MinutesToTime(BRIRETO.Clients.Charts.TimeSeries.Series Minutes )
            {
                this.Minutes = Minutes;
            }

            protected override void PerformCalculations()
            {
                // Splits a minute count into whole hours and leftover minutes, then packs them as
                // hours times 100 plus minutes, with hours wrapped at 24. For 1530 minutes, Hr is
                // 25 and Min is 30, giving 100 * 1 + 30 = 130.
                Hr = MathEL.IntPortion((Minutes * One60th));
                Min = (Minutes - (60.0 * Hr));
                ret_value.Value = ((100.0 * MathEL.Mod(Hr, 24.0)) + Min);
            }

            protected override void Initialize()
            {
                Hr = 0.0;
                // One60th is set only here. PerformCalculations multiplies by it, so before
                // Initialize runs the field is 0 and every input yields Hr 0.
                One60th = 1.0 / 60.0;
                Min = 0.0;
            }
        }
        [ELMutable]
        public class Mode : Functor
        {
            private BRIRETO.Clients.Charts.TimeSeries.Series Price;
            private BRIRETO.Clients.Charts.TimeSeries.Series Length;
            private BRIRETO.Clients.Charts.TimeSeries.Series Type;

            private double Counter;
            private double ModeSize;
            private double CurrentMode;
            private double Value2;
            private double[] PriceArray;
            private double Value1;
            private Builtin.SortArray sortarray_pricearray__length__Minus1_;

            public Mode(BRIRETO.Clients.Charts.TimeSeries.Series Price, BRIRETO.Clients.Charts.TimeSeries.Series Length, BRIRETO.Clients.Charts.TimeSeries.Series Type )
            {
                this.Price = Price;
                this.Length = Length;
                this.Type = Type;
            }

            protected override void PerformCalculations()
            {
                // With Length of 1 or less the scan is skipped, and CurrentMode keeps its previous
                // value: -1 from Initialize unless an earlier bar changed it.
                if ((Length > 1.0))
                {
                    // Same 1-based copy as in Median: the newest price goes into slot 1, and
                    // Length must stay below 1000.
                    Value1 = 1.0;
                    while ((Value1 <= Length))
                    {
                        PriceArray[((int)(Value1))] = Price[((int)((Value1 - 1.0)))];
                        Value1 = (Value1 + 1.0);
                    }
                    // Reading the SortArray dependent, built with the constant -1, comes before
                    // the scan. The scan relies on equal values sitting next to each other.
                    Value1 = sortarray_pricearray__length__Minus1_;
                    // Counter is the length of the current run of equal neighbours, and ModeSize
                    // is the longest run seen so far. Both start at 1, so a value must repeat
                    // before it can become the mode, and -1 is returned when nothing repeats.
                    Counter = 1.0;
                    ModeSize = 1.0;
                    CurrentMode = -1.0;
                    Value2 = 1.0;
                    while ((Value2 <= (Length - 1.0)))
                    {
                        if ((PriceArray[((int)(Value2))] == PriceArray[((int)((Value2 + 1.0)))])) { Counter = (Counter + 1.0); }
                        else { Counter = 1.0; }
                        // A longer run replaces the mode. A run of equal length replaces it only
                        // when Type is 0 or more, so Type chooses the later or the earlier tied
                        // value in sorted order. For the sorted values 5,5,3,3,3,1, the mode
                        // becomes 5, then 3 on the tie if Type >= 0, then 3 with size 3.
                        if ((Counter > 1.0 && Counter >= ModeSize))
                        {
                            if ((Counter > ModeSize)) { CurrentMode = PriceArray[((int)(Value2))]; ModeSize = Counter; }
                            else if ((Counter == ModeSize && Type >= 0.0)) { CurrentMode = PriceArray[((int)(Value2))]; }
                        }
                        Value2 = (Value2 + 1.0);
                    }
                }
                ret_value.Value = CurrentMode;
            }

            protected override void Initialize()
            {
                Counter = 0.0;
                ModeSize = 0.0;
                CurrentMode = -1.0;
                Value2 = 0.0;
                PriceArray = ArrayEL.Create<double>(1000, 0.0);
                sortarray_pricearray__length__Minus1_ = Dependents.Add(new Builtin.SortArray(PriceArray, Length, (TimeSeries.Series)(-1.0)));
            }
        }
        [ELMutable]
        public class ModeArray : Functor
        {
            private double[] PriceArray;
            private BRIRETO.Clients.Charts.TimeSeries.Series Size;
            private BRIRETO.Clients.Charts.TimeSeries.Series Type;

            private double Counter;
            private double ModeSize;
            private double CurrentMode;
            private double Value1;
            private Builtin.SortArray sortarray_pricearray__size__Minus1_;
            private double Value2;

            public ModeArray(double[] PriceArray, BRIRETO.Clients.Charts.TimeSeries.Series Size, BRIRETO.Clients.Charts.TimeSeries.Series Type )
            {
                this.PriceArray = PriceArray;
                this.Size = Size;
                this.Type = Type;
            }

            protected override void PerformCalculations()
            {
                // Runs the same scan as Mode over the caller's array, sorted through the SortArray
                // dependent and read 1-based from slot 1 to Size. For the tie 7,7,4,4, Type 0
                // returns 4 and Type -1 returns 7.
                if ((Size > 1.0))
                {
                    Value1 = sortarray_pricearray__size__Minus1_;
                    Counter = 1.0;
                    ModeSize = 1.0;
                    CurrentMode = -1.0;
                    Value2 = 1.0;
                    while ((Value2 <= (Size - 1.0)))
                    {
                        if ((PriceArray[((int)(Value2))] == PriceArray[((int)((Value2 + 1.0)))])) { Counter = (Counter + 1.0); }
                        else { Counter = 1.0; }
                        if ((Counter > 1.0 && Counter >= ModeSize))
                        {
                            if ((Counter > ModeSize)) { CurrentMode = PriceArray[((int)(Value2))]; ModeSize = Counter; }
                            else if ((Counter == ModeSize && Type >= 0.0)) { CurrentMode = PriceArray[((int)(Value2))]; }
                        }
                        Value2 = (Value2 + 1.0);
                    }
                }
                ret_value.Value = CurrentMode;
            }

            protected override void Initialize()
            {
                Counter = 0.0;
                ModeSize = 0.0;
                CurrentMode = -1.0;
                sortarray_pricearray__size__Minus1_ = Dependents.Add(new Builtin.SortArray(PriceArray, Size, (TimeSeries.Series)(-1.0)));
            }
        }
        public class Momentum : Functor
        {
            private BRIRETO.Clients.Charts.TimeSeries.Series Price;
            private BRIRETO.Clients.Charts.TimeSeries.Series Length;

            public Momentum(BRIRETO.Clients.Charts.TimeSeries.Series Price, BRIRETO.Clients.Charts.TimeSeries.Series Length )
            {
                this.Price = Price;
                this.Length = Length;
            }

            protected override void PerformCalculations()
            {
                // Price change over Length bars: 105 now and 100 Length bars ago give 5. Length is
                // truncated to an int for the lookback.
                ret_value.Value = (Price - Price[((int)(Length))]);
            }

            protected override void Initialize()
            {
            }
        }
        [ELMutable]
        public class MoneyFlow : Functor
        {
            private BRIRETO.Clients.Charts.TimeSeries.Series Length;

            private double PlusMFsum;
            private double TotalMFsum;
            private Builtin.SummationIf summationif____h_Plus_l__Plus_c__Greater___h_Plus_l__Plus_c__1_______h_Plus_l__Plus_c__Star_volume___length_;
            private Builtin.Summation summation____h_Plus_l__Plus_c__Star_volume___length_;
            private Builtin.SummationIf summationif____h_Plus_l__Plus_c__Greater___h_Plus_l__Plus_c__1_______h_Plus_l__Plus_c__Star_ticks___length_;
            private Builtin.Summation summation____h_Plus_l__Plus_c__Star_ticks___length_;

            public MoneyFlow(BRIRETO.Clients.Charts.TimeSeries.Series Length )
            {
                this.Length = Length;
            }

            protected override void PerformCalculations()
            {
                // BarType 2 or above uses the Volume-weighted sums, and lower bar types use the
                // Ticks-weighted ones. All four summations are registered in Initialize.
                if ((Indicator.BarType >= 2))
                {
                    PlusMFsum = summationif____h_Plus_l__Plus_c__Greater___h_Plus_l__Plus_c__1_______h_Plus_l__Plus_c__Star_volume___length_;
                    TotalMFsum = summation____h_Plus_l__Plus_c__Star_volume___length_;
                }
                else
                {
                    PlusMFsum = summationif____h_Plus_l__Plus_c__Greater___h_Plus_l__Plus_c__1_______h_Plus_l__Plus_c__Star_ticks___length_;
                    TotalMFsum = summation____h_Plus_l__Plus_c__Star_ticks___length_;
                }
                // Share of flow on bars where H+L+C rose: 600 out of a total of 1000 gives 60. A
                // zero total returns 0. The sums use H+L+C without dividing by 3, and that factor
                // would cancel in this ratio anyway.
                if ((TotalMFsum != 0.0)) ret_value.Value = 100.0 * PlusMFsum / TotalMFsum;
                else ret_value.Value = 0.0;
            }

            protected override void Initialize()
            {
                PlusMFsum = 0.0;
                TotalMFsum = 0.0;
                // The condition compares this bar's H+L+C with the previous bar's through [1].
                // SummationIf adds (H+L+C) * Volume over Length bars only where the condition
                // holds, and Summation adds it on every bar.
                summationif____h_Plus_l__Plus_c__Greater___h_Plus_l__Plus_c__1_______h_Plus_l__Plus_c__Star_volume___length_ = Dependents.Add(new Builtin.SummationIf((((Indicator.High + Indicator.Low) + Indicator.Close) > (((Indicator.High + Indicator.Low) + Indicator.Close))[1]), (((Indicator.High + Indicator.Low) + Indicator.Close) * Indicator.Volume), Length));
                summation____h_Plus_l__Plus_c__Star_volume___length_ = Dependents.Add(new Builtin.Summation(((Indicator.High + Indicator.Low) + Indicator.Close) * Indicator.Volume, Length));
                summationif____h_Plus_l__Plus_c__Greater___h_Plus_l__Plus_c__1_______h_Plus_l__Plus_c__Star_ticks___length_ = Dependents.Add(new Builtin.SummationIf((((Indicator.High + Indicator.Low) + Indicator.Close) > (((Indicator.High + Indicator.Low) + Indicator.Close))[1]), (((Indicator.High + Indicator.Low) + Indicator.Close) * Indicator.Ticks), Length));
                summation____h_Plus_l__Plus_c__Star_ticks___length_ = Dependents.Add(new Builtin.Summation(((Indicator.High + Indicator.Low) + Indicator.Close) * Indicator.Ticks, Length));
            }
        }
        [ELMutable]
        public class MRO : Functor
        {
            private BRIRETO.Clients.Charts.TimeSeries.Series Test;
            private BRIRETO.Clients.Charts.TimeSeries.Series Length;
            private BRIRETO.Clients.Charts.TimeSeries.Series Instance;

            private Builtin.RecentOcc recentocc_test__length__instance__1_;

            public MRO(BRIRETO.Clients.Charts.TimeSeries.Series Test, BRIRETO.Clients.Charts.TimeSeries.Series Length, BRIRETO.Clients.Charts.TimeSeries.Series Instance )
            {
                this.Test = Test;
                this.Length = Length;
                this.Instance = Instance;
            }

            protected override void PerformCalculations()
            {
                // Returns the RecentOcc result for Test, Length and Instance, with the fourth
                // argument fixed at 1 in Initialize.
                ret_value.Value = recentocc_test__length__instance__1_;
            }

            protected override void Initialize()
            {
                recentocc_test__length__instance__1_ = Dependents.Add(new Builtin.RecentOcc(Test, Length, Instance, (TimeSeries.Series)(1.0)));
            }
        }
        public class Next3rdFriday : Functor
        {
            private BRIRETO.Clients.Charts.TimeSeries.Series Series;

            private double CurrentDOM;
            private double CurrentMonth;
            private double CurrentYear;
            private double Day1DOW;
            private double FirstFridayDOM;
            private double RollDOM;
            private double ExpDOM;
            private double ExpMonth;
            private double ExpYear;
            private double ExpJulian;
            private double CurrentJulian;

            public Next3rdFriday(BRIRETO.Clients.Charts.TimeSeries.Series Series )
            {
                this.Series = Series;
            }

            protected override void PerformCalculations()
            {
                CurrentDOM = DateTimeEL.DayOfMonth(((int)(Indicator.Date)));
                CurrentMonth = DateTimeEL.Month(((int)(Indicator.Date)));
                CurrentYear = DateTimeEL.Year(((int)(Indicator.Date)));
                // Dates are packed as year * 10000 + month * 100 + day for DayOfWeek and
                // DateToJulian. This one is the 1st of the current month.
                Day1DOW = DateTimeEL.DayOfWeek(((CurrentYear * 10000.0) + (CurrentMonth * 100.0) + 1.0));
                // Day k falls on weekday Day1DOW + k - 1. With Friday numbered 5, the first Friday
                // is day 6 - Day1DOW, and a month starting on weekday 6 has its first Friday on
                // the 7th. A start on weekday 3 puts it on the 3rd.
                if ((Day1DOW < 6.0)) { FirstFridayDOM = (6.0 - Day1DOW); }
                else { FirstFridayDOM = 7.0; }
                // The third Friday is two weeks after the first: 3 + 14 = 17.
                RollDOM = (FirstFridayDOM + 14.0);
                // If this month's third Friday is still ahead, Series 1 targets this month. On
                // that day or after it, Series 1 targets next month. Each additional unit of
                // Series moves the target one more month ahead.
                if ((RollDOM > CurrentDOM)) { ExpMonth = (CurrentMonth + Series - 1.0); }
                else { ExpMonth = (CurrentMonth + Series); }
                // A month past December becomes the following year with 12 subtracted once, so
                // month 13 becomes January of next year.
                if ((ExpMonth > 12.0)) { ExpMonth = (ExpMonth - 12.0); ExpYear = (CurrentYear + 1.0); }
                else { ExpYear = CurrentYear; }
                // Repeats the first-Friday step for the target month to find its third Friday.
                Day1DOW = DateTimeEL.DayOfWeek(((ExpYear * 10000.0) + (ExpMonth * 100.0) + 1.0));
                if ((Day1DOW < 6.0)) { FirstFridayDOM = (6.0 - Day1DOW); }
                else if ((Day1DOW == 6.0)) { FirstFridayDOM = 7.0; }
                ExpDOM = (FirstFridayDOM + 14.0);
                // The result is the difference in Julian days between the target third Friday and
                // the bar's date. From the 10th to an expiry on the 17th gives 7.
                ExpJulian = DateTimeEL.DateToJulian(((ExpYear * 10000.0) + (ExpMonth * 100.0) + ExpDOM));
                CurrentJulian = DateTimeEL.DateToJulian(((int)(Indicator.Date)));
                ret_value.Value = (ExpJulian - CurrentJulian);
            }

            protected override void Initialize()
            {
                CurrentDOM = 0.0;
                CurrentMonth = 0.0;
                CurrentYear = 0.0;
                Day1DOW = 0.0;
                FirstFridayDOM = 0.0;
                RollDOM = 0.0;
                ExpDOM = 0.0;
                ExpMonth = 0.0;
                ExpYear = 0.0;
                ExpJulian = 0.0;
                CurrentJulian = 0.0;
            }
        }
        [ELHistoryUsed]
        public class NormCumDensity : Functor
        {
            private BRIRETO.Clients.Charts.TimeSeries.Series Price;
            private BRIRETO.Clients.Charts.TimeSeries.Series Length;

            private numeric Mean;
            private numeric SDev;
            private Builtin.Average average_price__length_;
            private Builtin.StandardDev standarddev_price__length__2_;
            private Builtin.NormSCDensity normscdensity___price_Minus_mean__Slash_sdev__;

            public NormCumDensity(BRIRETO.Clients.Charts.TimeSeries.Series Price, BRIRETO.Clients.Charts.TimeSeries.Series Length )
            {
                this.Price = Price;
                this.Length = Length;
            }

            protected override void PerformCalculations()
            {
                // Mean and SDev are numeric series because the expression (Price - Mean) / SDev
                // handed to NormSCDensity is built once in Initialize from these objects. Setting
                // their Value on each bar is what changes that input.
                Mean.Value = average_price__length_;
                SDev.Value = standarddev_price__length__2_;
                // When SDev is 0 or less, the standardization would divide by zero, so -1 is
                // returned instead.
                if ((SDev > 0.0)) { ret_value.Value = normscdensity___price_Minus_mean__Slash_sdev__; return; }
                ret_value.Value = -1.0;
            }

            protected override void Initialize()
            {
                Mean = Dependents.Add(new numeric());
                Mean.Value = 0.0;
                SDev = Dependents.Add(new numeric());
                SDev.Value = 0.0;
                average_price__length_ = Dependents.Add(new Builtin.Average(Price, Length));
                standarddev_price__length__2_ = Dependents.Add(new Builtin.StandardDev(Price, Length, (TimeSeries.Series)(2.0)));
                normscdensity___price_Minus_mean__Slash_sdev__ = Dependents.Add(new Builtin.NormSCDensity(((Price - Mean) / SDev)));
            }
        }
        [ELHistoryUsed]
        public class NormCumDensityArray : Functor
        {
            private double[] PriceArray;
            private BRIRETO.Clients.Charts.TimeSeries.Series Size;

            private numeric Mean;
            private numeric SDev;
            private Builtin.AverageArray averagearray_pricearray__size_;
            private Builtin.NormSCDensity normscdensity___pricearray_1__Minus_mean__Slash_sdev__;
            private numeric Price1;

            public NormCumDensityArray(double[] PriceArray, BRIRETO.Clients.Charts.TimeSeries.Series Size )
            {
                this.PriceArray = PriceArray;
                this.Size = Size;
            }

            protected override void PerformCalculations()
            {
                Mean.Value = averagearray_pricearray__size_;
                // Uses the same third argument, 2, as the StandardDev call in NormCumDensity.
                SDev.Value = ArrayEL.StdDev(PriceArray, Size, 2);
                // Price1 carries slot 1 of the caller's array into the standardized expression, so
                // it is set before NormSCDensity is read below. Slot 1 is measured against the
                // mean and deviation of slots 1 to Size.
                Price1.Value = PriceArray[((int)(1.0))];
                if ((SDev > 0.0)) { ret_value.Value = normscdensity___pricearray_1__Minus_mean__Slash_sdev__; return; }
                ret_value.Value = -1.0;
            }

            protected override void Initialize()
            {
                Mean = Dependents.Add(new numeric());
                Mean.Value = 0.0;
                SDev = Dependents.Add(new numeric());
                SDev.Value = 0.0;
                averagearray_pricearray__size_ = Dependents.Add(new Builtin.AverageArray(PriceArray, Size));
                Price1 = Dependents.Add(new numeric());
                Price1.Value = 0.0;
                normscdensity___pricearray_1__Minus_mean__Slash_sdev__ = Dependents.Add(new Builtin.NormSCDensity(((Price1 - Mean) / SDev)));
            }
        }
        [ELMutable]
        public class NormDensity : Functor
        {
            private BRIRETO.Clients.Charts.TimeSeries.Series Price;
            private BRIRETO.Clients.Charts.TimeSeries.Series Length;

            private double TwoPiRoot;
            private double Mean;
            private double SDev;
            private Builtin.Average average_price__length_;
            private Builtin.StandardDev standarddev_price__length__2_;

            public NormDensity(BRIRETO.Clients.Charts.TimeSeries.Series Price, BRIRETO.Clients.Charts.TimeSeries.Series Length )
            {
                this.Price = Price;
                this.Length = Length;
            }

            protected override void PerformCalculations()
            {
                Mean = average_price__length_;
                SDev = standarddev_price__length__2_;
                // Normal density at the current Price, using the Length-bar mean and deviation: 1
                // / (TwoPiRoot * SDev) * exp(-(Price - Mean)^2 / (2 * SDev^2)). Price equal to
                // Mean with SDev 2 gives 1 / 5.01325655, about 0.1995. When SDev is 0 or less
                // nothing is assigned, so ret_value keeps what it held.
                if ((SDev > 0.0)) { ret_value.Value = ((1.0 / (TwoPiRoot * SDev)) * MathEL.ExpValue((-MathEL.Square((Price - Mean)) / (2.0 * MathEL.Square(SDev))))); }
            }

            protected override void Initialize()
            {
                TwoPiRoot = 2.506628275;
                Mean = 0.0;
                SDev = 0.0;
                average_price__length_ = Dependents.Add(new Builtin.Average(Price, Length));
                standarddev_price__length__2_ = Dependents.Add(new Builtin.StandardDev(Price, Length, (TimeSeries.Series)(2.0)));
            }
        }
        [ELMutable]
        public class NormDensityArray : Functor
        {
            private double[] PriceArray;
            private BRIRETO.Clients.Charts.TimeSeries.Series Size;

            private double TwoPiRoot;
            private double Mean;
            private double SDev;
            private Builtin.AverageArray averagearray_pricearray__size_;

            public NormDensityArray(double[] PriceArray, BRIRETO.Clients.Charts.TimeSeries.Series Size )
            {
                this.PriceArray = PriceArray;
                this.Size = Size;
            }

            protected override void PerformCalculations()
            {
                Mean = averagearray_pricearray__size_;
                SDev = ArrayEL.StdDev(PriceArray, Size, 2);
                // Same density formula as NormDensity, evaluated at slot 1 of the caller's array
                // against the mean and deviation of slots 1 to Size. ret_value is left unchanged
                // when SDev is 0 or less.
                if ((SDev > 0.0)) { ret_value.Value = ((1.0 / (TwoPiRoot * SDev)) * MathEL.ExpValue((-MathEL.Square((PriceArray[((int)(1.0))] - Mean)) / (2.0 * MathEL.Square(SDev))))); }
            }

            protected override void Initialize()
            {
                TwoPiRoot = 2.506628275;
                Mean = 0.0;
                SDev = 0.0;
                averagearray_pricearray__size_ = Dependents.Add(new Builtin.AverageArray(PriceArray, Size));
            }
        }
        [ELMutable]
        public class NormGradientColor : Functor
        {
            private BRIRETO.Clients.Charts.TimeSeries.Series DataSeriesValue;
            private bool CrossesZero;
            private BRIRETO.Clients.Charts.TimeSeries.Series ColorNormLength;
            private BRIRETO.Clients.Charts.TimeSeries.Series UpColor;
            private BRIRETO.Clients.Charts.TimeSeries.Series DnColor;

            private double NormValue;
            private double LowBound;
            private Builtin.FastKCustomEasy fastkcustomeasy_absvalue_dataseriesvalue___colornormlength_;

            public NormGradientColor(BRIRETO.Clients.Charts.TimeSeries.Series DataSeriesValue, bool CrossesZero, BRIRETO.Clients.Charts.TimeSeries.Series ColorNormLength, BRIRETO.Clients.Charts.TimeSeries.Series UpColor, BRIRETO.Clients.Charts.TimeSeries.Series DnColor )
            {
                this.DataSeriesValue = DataSeriesValue;
                this.CrossesZero = CrossesZero;
                this.ColorNormLength = ColorNormLength;
                this.UpColor = UpColor;
                this.DnColor = DnColor;
            }

            protected override void PerformCalculations()
            {
                // NormValue is FastKCustomEasy of the absolute data value over ColorNormLength.
                // Multiplying by the sign restores direction: a negative value with NormValue 80
                // passes -80 to GradientColor, with bounds LowBound and 100 and colors DnColor and
                // UpColor.
                NormValue = fastkcustomeasy_absvalue_dataseriesvalue___colornormlength_;
                ret_value.Value = Builtin.GradientColor((MathEL.Sign(DataSeriesValue) * NormValue), LowBound, 100.0, DnColor, UpColor);
            }

            protected override void Initialize()
            {
                NormValue = 0.0;
                // Computed once from the CrossesZero flag fixed at construction. The range is -100
                // to 100 for data that can change sign, and 0 to 100 otherwise.
                LowBound = iff(CrossesZero, -100.0, 0.0);
                fastkcustomeasy_absvalue_dataseriesvalue___colornormlength_ = Dependents.Add(new Builtin.FastKCustomEasy(MathEL.Abs(DataSeriesValue), ColorNormLength));
            }
        }
        public class NormSCDensity : Functor
        {
            private BRIRETO.Clients.Charts.TimeSeries.Series Price;

            private double MyT;
            private double MyZ;
            private double Density;
            private double TwoPiRoot;
            private double p;
            private double b1;
            private double b2;
            private double b3;
            private double b4;
            private double b5;

            public NormSCDensity(BRIRETO.Clients.Charts.TimeSeries.Series Price )
            {
                this.Price = Price;
            }

            protected override void PerformCalculations()
            {
                // MyT and MyZ depend only on |Price| and Price squared, so the value computed for
                // -x is one minus the value for +x once the flip below is applied.
                MyT = (1.0 / (1.0 + (p * MathEL.Abs(Price))));
                MyZ = (MathEL.ExpValue((-MathEL.Square(Price) * 0.5)) / TwoPiRoot);
                // Horner form of b1*t - b2*t^2 + b3*t^3 - b4*t^4 + b5*t^5, with t = MyT. At Price
                // 0, t is 1, the polynomial is 1.253314136, MyZ is 1 / 2.506628275, and Density is
                // about 0.5.
                Density = (1.0 - (MyZ * ((((((((((b5 * MyT) - b4) * MyT) + b3) * MyT) - b2) * MyT) + b1) * MyT))));
                // For negative input the result is mirrored. As |Price| grows, MyZ shrinks toward
                // 0, so the result approaches 1 for large positive input and 0 for large negative
                // input.
                if ((Price < 0.0)) { Density = (1.0 - Density); }
                ret_value.Value = Density;
            }

            protected override void Initialize()
            {
                MyT = 0.0;
                MyZ = 0.0;
                Density = 0.0;
                // All constants are set once here, and PerformCalculations reads them on every
                // bar.
                TwoPiRoot = 2.506628275;
                p = 0.2316419;
                b1 = 0.31938153;
                b2 = 0.356563782;
                b3 = 1.781477937;
                b4 = 1.821255978;
                b5 = 1.330274429;
            }
        }
    }
}
