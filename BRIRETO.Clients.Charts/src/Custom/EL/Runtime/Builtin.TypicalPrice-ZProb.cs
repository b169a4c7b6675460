/*
 * Computes per-bar chart indicator values as functors nested in Builtin. In each one, Initialize
 * sets constants and registers helper functors in Dependents, and PerformCalculations writes the
 * current bar's result to ret_value. Several are built from others: UltimateOscillator sums
 * TrueRange and Close minus TrueLow over three lengths, Volatility smooths TrueRange,
 * VolatilityStdDev scales a StandardDev of log price ratios, and ZProb takes the complement of
 * NormCumDensity. Helper fields are assigned only in Initialize, so it has to run before
 * PerformCalculations reads them as doubles. XAverage and XAverageOrig also feed back on their own
 * previous output through ret_value[1].
 */
using System.Diagnostics.CodeAnalysis;
using BRIRETO.Clients.Charts.TimeSeries;

namespace BRIRETO.Clients.Charts.Custom.EL.Runtime;

public partial class Builtin {
    public partial class TypicalPrice : Functor {
        protected override void PerformCalculations() {
            // Mean of high, low and close, multiplied by the constant set in Initialize rather
            // than divided; for example H=12, L=9, C=9 gives 30 * 1/3 = 10.
            ret_value.Value = (Indicator.High + Indicator.Low + Indicator.Close) * OneThird;
        }

        protected override void Initialize() {
            OneThird = 1.0 / 3;
        }
    }

    public class UlcerIndex : Functor {
        private Series Price;
        private Series Length;
        private double SumSqr;
        private double HH;
        private double Value1;

        public UlcerIndex(Series Price, Series Length) {
            this.Price = Price;
            this.Length = Length;
        }

        /// <summary>
        /// Walks the window from the oldest bar (Length-1 ago) forward to the current bar, keeping
        /// HH as the running high. Each bar below HH adds its squared percent drawdown, and each
        /// bar at or above HH becomes the new high. For example, with Length=3 and prices 10, 8, 10
        /// (oldest first), only the 8 adds a term (20% squared, 400), so the result is sqrt(400/3),
        /// about 11.55. The oldest bar never adds a term, but the sum is still divided by the full
        /// Length.
        /// </summary>
        protected override void PerformCalculations() {
            SumSqr = 0;
            HH = Price[(int)(Length - 1)];
            Value1 = Length - 2;
            while (Value1 >= 0) {
                // The HH != 0 test keeps the percent division from dividing by zero; a zero high
                // falls to the else branch and is replaced by the bar's price.
                if (HH > Price[(int)Value1] && HH != 0) {
                    SumSqr += MathEL.Square((HH - Price[(int)Value1]) / HH * 100);
                }
                else {
                    HH = Price[(int)Value1];
                }

                Value1--;
            }

            ret_value.Value = MathEL.SquareRoot(SumSqr / Length);
        }

        protected override void Initialize() {
            SumSqr = 0;
            HH = 0;
        }
    }

    [ELHistoryUsed,
     ELMutable]
    public class UltimateOscillator : Functor {
        private Series ShortLength;
        private Series MiddlLength;
        private Series LongLength;

        private double Factor1;
        private double Factor2;
        private double Value1;
        private TrueRange TrueRange;
        private Summation summation_truerange__shortlength_;
        private double Value2;
        private Summation summation_truerange__middllength_;
        private double Value3;
        private Summation summation_truerange__longlength_;
        private double Value4;
        private TrueLow TrueLow;
        private Summation summation__c_Minus_truelow___shortlength_;
        private double Value5;
        private Summation summation__c_Minus_truelow___middllength_;
        private double Value6;
        private Summation summation__c_Minus_truelow___longlength_;
        private double Value7;
        private double Value8;
        private double Value9;

        public UltimateOscillator(Series ShortLength, Series MiddlLength, Series LongLength) {
            this.ShortLength = ShortLength;
            this.MiddlLength = MiddlLength;
            this.LongLength = LongLength;
        }

        protected override void PerformCalculations() {
            // The summation helpers convert to their current double value. Value1..3 are
            // true-range sums over the short, middle and long lengths, and Value4..6 are the
            // matching sums of Close minus TrueLow.
            Value1 = summation_truerange__shortlength_;
            Value2 = summation_truerange__middllength_;
            Value3 = summation_truerange__longlength_;
            Value4 = summation__c_Minus_truelow___shortlength_;
            Value5 = summation__c_Minus_truelow___middllength_;
            Value6 = summation__c_Minus_truelow___longlength_;
            // A zero true-range sum would make the ratios below divide by zero, so the result is
            // set to 0 and the rest is skipped.
            if (Value1 == 0 || Value2 == 0 || Value3 == 0) {
                ret_value.Value = 0;
                return;
            }

            // Shorter windows get heavier weights. With lengths 7, 14 and 28 the factors are 4 and
            // 2, the long ratio has weight 1, and the weighted sum is divided by 7 before scaling
            // by 100.
            Factor1 = LongLength / ShortLength;
            Factor2 = LongLength / MiddlLength;
            Value7 = Value4 / Value1 * Factor1;
            Value8 = Value5 / Value2 * Factor2;
            Value9 = Value6 / Value3;
            ret_value.Value = (Value7 + Value8 + Value9) / (Factor1 + Factor2 + 1) * 100;
        }

        protected override void Initialize() {
            Factor1 = 0;
            Factor2 = 0;
            // A single TrueRange feeds all three true-range sums, and the same Close minus TrueLow
            // expression is summed over each of the three lengths.
            TrueRange = Dependents.Add(new TrueRange());
            summation_truerange__shortlength_ = Dependents.Add(new Summation(TrueRange, ShortLength));
            summation_truerange__middllength_ = Dependents.Add(new Summation(TrueRange, MiddlLength));
            summation_truerange__longlength_ = Dependents.Add(new Summation(TrueRange, LongLength));
            TrueLow = Dependents.Add(new TrueLow());
            summation__c_Minus_truelow___shortlength_ = Dependents.Add(new Summation(Indicator.Close - TrueLow, ShortLength));
            summation__c_Minus_truelow___middllength_ = Dependents.Add(new Summation(Indicator.Close - TrueLow, MiddlLength));
            summation__c_Minus_truelow___longlength_ = Dependents.Add(new Summation(Indicator.Close - TrueLow, LongLength));
        }
    }

    [ELMutable]
    public class VarianceArray : Functor {
        private double[] PriceArray;
        private Series Size;
        private Series DataType;

        private double Divisor;
        private double SumSqr;
        private double Mean;
        private AverageArray averagearray_pricearray__size_;
        private double Value1;

        public VarianceArray(double[] PriceArray, Series Size, Series DataType) {
            this.PriceArray = PriceArray;
            this.Size = Size;
            this.DataType = DataType;
        }

        /// <summary>
        /// DataType 1 divides by Size and any other value divides by Size-1. When the divisor is
        /// not positive (for example Size=1 with DataType 0) the result stays at the 0 set just
        /// above.
        /// </summary>
        protected override void PerformCalculations() {
            ret_value.Value = 0;
            Divisor = iff(DataType == 1, Size, Size - 1);
            if (Divisor > 0) {
                Mean = averagearray_pricearray__size_;
                SumSqr = 0;
                // The loop reads indexes 1 through Size, so index 0 of PriceArray is never used
                // and the array needs at least Size+1 elements.
                Value1 = 1;
                while (Value1 <= Size) {
                    SumSqr += MathEL.Square(PriceArray[(int)Value1] - Mean);
                    Value1++;
                }

                ret_value.Value = SumSqr / Divisor;
            }
        }

        protected override void Initialize() {
            Divisor = 0;
            SumSqr = 0;
            Mean = 0;
            averagearray_pricearray__size_ = Dependents.Add(new AverageArray(PriceArray, Size));
        }
    }

    [ELMutable]
    public class VariancePS : Functor {
        private Series Price;
        private Series Length;
        private Series DataType;

        private double Divisor;
        private double SumSqr;
        private double Mean;
        private Average average_price__length_;
        private double Value1;

        public VariancePS(Series Price, Series Length, Series DataType) {
            this.Price = Price;
            this.Length = Length;
            this.DataType = DataType;
        }

        protected override void PerformCalculations() {
            ret_value.Value = 0;
            // DataType 1 divides by Length and any other value divides by Length-1. A non-positive
            // divisor leaves the result at 0.
            Divisor = iff(DataType == 1, Length, Length - 1);
            if (Divisor > 0) {
                Mean = average_price__length_;
                SumSqr = 0;
                Value1 = 0;
                // Sums squared deviations over Price[0] (current bar) back to Price[Length-1]. For
                // example, with prices 2, 4, 6, a mean of 4 and DataType 0, the squares sum to 8
                // and the result is 8/2 = 4.
                while (Value1 <= Length - 1) {
                    SumSqr += MathEL.Square(Price[(int)Value1] - Mean);
                    Value1++;
                }

                ret_value.Value = SumSqr / Divisor;
            }
        }

        protected override void Initialize() {
            Divisor = 0;
            SumSqr = 0;
            Mean = 0;
            average_price__length_ = Dependents.Add(new Average(Price, Length));
        }
    }

    [ELHistoryUsed,
     ELMutable]
    public class Volatility : Functor {
        private Series Length;
        private TrueRange TrueRange;
        private XAverageOrig xaverageorig_truerange__length_;

        public Volatility(Series Length) {
            this.Length = Length;
        }

        protected override void PerformCalculations() {
            // True range smoothed exponentially by XAverageOrig with factor 1/Length.
            ret_value.Value = xaverageorig_truerange__length_;
        }

        protected override void Initialize() {
            TrueRange = Dependents.Add(new TrueRange());
            xaverageorig_truerange__length_ = Dependents.Add(new XAverageOrig(TrueRange, Length));
        }
    }

    [ELMutable]
    public class VolatilityStdDev : Functor {
        private Series NumDays;

        private double K;
        private StandardDev standarddev_log__c_Slash_c_1_____numdays__1_;

        public VolatilityStdDev(Series NumDays) {
            this.NumDays = NumDays;
        }

        protected override void PerformCalculations() {
            ret_value.Value = K * standarddev_log__c_Slash_c_1_____numdays__1_;
        }

        protected override void Initialize() {
            // Fixed multiplier sqrt(252), about 15.87, applied to the standard deviation on every
            // bar.
            K = MathEL.SquareRoot(252);
            // The series passed in is the log of each close over the previous close, measured over
            // NumDays with a third argument of 1.
            standarddev_log__c_Slash_c_1_____numdays__1_ = Dependents.Add(
                new StandardDev(MathEL.Log(Indicator.Close / Indicator.Close[1]), NumDays, (TimeSeries.Series)(1)));
        }
    }

    [ELMutable]
    public class VolumeOsc : Functor {
        private Series FastLength;
        private Series SlowLength;
        private AverageFC averagefc_volume__fastlength_;
        private AverageFC averagefc_volume__slowlength_;
        private AverageFC averagefc_ticks__fastlength_;
        private AverageFC averagefc_ticks__slowlength_;

        public VolumeOsc(Series FastLength, Series SlowLength) {
            this.FastLength = FastLength;
            this.SlowLength = SlowLength;
        }

        protected override void PerformCalculations() {
            // Bar types of 2 and above use volume, and lower types use tick counts. All four
            // averages are registered in Initialize, but only the two for the chosen source are
            // read.
            if (Indicator.BarType >= 2) {
                ret_value.Value = averagefc_volume__fastlength_ - averagefc_volume__slowlength_;
            }
            else {
                ret_value.Value = averagefc_ticks__fastlength_ - averagefc_ticks__slowlength_;
            }
        }

        protected override void Initialize() {
            averagefc_volume__fastlength_ = Dependents.Add(new AverageFC(Indicator.Volume, FastLength));
            averagefc_volume__slowlength_ = Dependents.Add(new AverageFC(Indicator.Volume, SlowLength));
            averagefc_ticks__fastlength_ = Dependents.Add(new AverageFC(Indicator.Ticks, FastLength));
            averagefc_ticks__slowlength_ = Dependents.Add(new AverageFC(Indicator.Ticks, SlowLength));
        }
    }

    public class VolumeROC : Functor {
        private Series Length;

        public VolumeROC(Series Length) {
            this.Length = Length;
        }

        protected override void PerformCalculations() {
            // Returns the fraction of change, not a percent, against the value Length bars ago.
            // For example, volume 150 now against 100 then gives 0.5. A past value of zero or
            // below yields 0 instead of dividing.
            if (Indicator.BarType >= 2) {
                if (Indicator.Volume[(int)Length] > 0) {
                    ret_value.Value = (Indicator.Volume - Indicator.Volume[(int)Length]) / Indicator.Volume[(int)Length];
                }
                else {
                    ret_value.Value = 0;
                }
            }
            else {
                if (Indicator.Ticks[(int)Length] > 0) {
                    ret_value.Value = (Indicator.Ticks - Indicator.Ticks[(int)Length]) / Indicator.Ticks[(int)Length];
                }
                else {
                    ret_value.Value = 0;
                }
            }
        }

        protected override void Initialize() { }
    }

    public class WAverage : Functor {
        private Series Price;
        private Series Length;
        private double WtdSum;
        private double CumWt;
        private double Value1;

        public WAverage(Series Price, Series Length) {
            this.Price = Price;
            this.Length = Length;
        }

        /// <summary>
        /// Linear weights run from Length on the current bar down to 1 on the oldest, and CumWt is
        /// the weight total Length(Length+1)/2. For example, with Length=3 and prices 6, 4, 2
        /// (newest first): 3*6 + 2*4 + 1*2 = 28, and 28/6 is about 4.67.
        /// </summary>
        protected override void PerformCalculations() {
            WtdSum = 0;
            Value1 = 0;
            while (Value1 <= Length - 1) {
                WtdSum = WtdSum + (Length - Value1) * Price[(int)Value1];
                Value1++;
            }

            CumWt = (Length + 1) * Length * .5; 
            ret_value.Value = WtdSum / CumWt;
        }

        protected override void Initialize() {
            WtdSum = 0;
            CumWt = 0;
        }
    }

    public class WeightedClose : Functor {
        public WeightedClose() { }

        protected override void PerformCalculations() {
            // Close counts twice, so C=10, H=12, L=8 gives (20+12+8)*0.25 = 10.
            ret_value.Value = (2 * Indicator.Close + Indicator.High + Indicator.Low) * .25;
        }

        protected override void Initialize() { }
    }

    [ELHistoryUsed]
    public class XAverage : Functor {
        private Series Price;
        private Series Length;
        private double SmoothingFactor;

        public XAverage(Series Price, Series Length) {
            this.Price = Price;
            this.Length = Length;
        }

        protected override void PerformCalculations() {
            // Bar 1 seeds the average with the price itself. Each later bar moves the previous
            // output toward the price by SmoothingFactor, which is why the class reads its own
            // history.
            if (Indicator.CurrentBar == 1) {
                ret_value.Value = Price;
            }
            else {
                ret_value.Value = ret_value[1] + SmoothingFactor * (Price - ret_value[1]);
            }
        }

        protected override void Initialize() {
            // Factor 2/(Length+1); for example Length=9 gives 0.2.
            SmoothingFactor = 2 / (Length + 1);
        }
    }

    [ELHistoryUsed]
    public class XAverageOrig : Functor {
        private Series Price;
        private Series Length;
        private double SmoothingFactor;

        public XAverageOrig(Series Price, Series Length) {
            this.Price = Price;
            this.Length = Length;
        }

        protected override void PerformCalculations() {
            if (Indicator.CurrentBar == 1) {
                ret_value.Value = Price;
            }
            else {
                ret_value.Value = ret_value[1] + SmoothingFactor * (Price - ret_value[1]);
            }
        }

        protected override void Initialize() {
            // Factor 1/Length; for example Length=10 gives 0.1, a slower response than XAverage's
            // 2/11 for the same Length.
            SmoothingFactor = 1 / Length;
        }
    }

    [ELMutable]
    public class ZProb : Functor {
        private Series Price;
        private Series Length;
        private NormCumDensity normcumdensity_price__length_;

        public ZProb(Series Price, Series Length) {
            this.Price = Price;
            this.Length = Length;
        }

        protected override void PerformCalculations() {
            // One minus the value NormCumDensity produces for Price over Length.
            ret_value.Value = 1 - normcumdensity_price__length_;
        }

        protected override void Initialize() {
            normcumdensity_price__length_ = Dependents.Add(new NormCumDensity(Price, Length));
        }
    }


}
