/*
 * Supplies the chart scripting language with colour helpers, a call that stops a script with an
 * error, and a set of indicator functors. Each functor keeps the inputs its constructor receives,
 * builds any child functors in Initialize through Dependents.Add, and computes the current bar in
 * PerformCalculations by writing ret_value. PerformCalculations reads fields that only Initialize
 * assigns, so Initialize has to run first. Several functors add onto ret_value[1], their own value
 * one bar back, to keep a running total. The ADX family passes zeroed numeric holders into a
 * DirMovement child and then returns one of those holders.
 */
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using BRIRETO.Clients.Charts.TimeSeries;
using BRIRETO.Clients.Charts.Custom;
using BRIRETO.Clients.Charts.Custom.Colors;
using BRIRETO.Clients.Charts.Custom.EL.Runtime;
using BRIRETO.Clients.WinForms;

namespace BRIRETO.Clients.Charts.Custom.EL.Runtime
{
    public partial class Builtin
    {
        /// <summary>
        /// Each double is cast to int, which drops the fraction, so RGB(200.9, 10.2, 0) gives red
        /// 200, green 10 and blue 0 with full alpha. Color.FromArgb throws ArgumentException when a
        /// part ends up outside 0 to 255.
        /// </summary>
        [ELSynonym("RGB")]
        public static StoredColor RGB(double R, double G, double B)
        {
            return (StoredColor)Color.FromArgb((int)R, (int)G, (int)B);
        }
        [ELSynonym]
        public static int GetRValue(int rgb)
        {
            // Color.FromArgb(int) reads the int as alpha, red, green and blue bytes from high to
            // low, so red comes from bits 16 to 23. For 0x00FF8040 this returns 255.
            return Color.FromArgb(rgb).R;
        }
        [ELSynonym]
        public static int GetGValue(int rgb)
        {
            // Green comes from bits 8 to 15 of the same layout, so 0x00FF8040 gives 128.
            return Color.FromArgb(rgb).G;
        }
        [ELSynonym]
        public static int GetBValue(int rgb)
        {
            // Blue comes from the lowest byte, so 0x00FF8040 gives 64.
            return Color.FromArgb(rgb).B;
        }
        [ELSynonym("GradientColor")]
        public static StoredColor GradientColor(double value, double min, double max, StoredColor minColor, StoredColor maxColor)
        {
            // The value, its min and max range and the two end colours are passed unchanged to
            // Tools.MixColor, and the result is cast back to StoredColor.
            return  (StoredColor)BRIRETO.WinForms.Classes.Tools.MixColor(value, min, max, minColor, maxColor);
        }
        [ELSynonym]
        public static void RaiseRunTimeError(string text)
        {
            // Returns only by throwing, so any script step after this call does not run on that
            // bar.
            throw new CIRunTimeException(text);
        }

        /// <summary>
        /// Computes the gap between advancing and declining issues on the current bar without sign.
        /// It keeps no history.
        /// </summary>
        public class AbsoluteBreadth : Functor
        {
            Series AdvIssues;
            Series DecIssues;
            public AbsoluteBreadth(Series AdvIssues, Series DecIssues)
            {
                this.AdvIssues = AdvIssues;
                this.DecIssues = DecIssues;
            }
            protected override void PerformCalculations()
            {
                // For 1200 advancing and 1500 declining issues the result is 300.
                ret_value.Value = MathEL.Abs((double)(AdvIssues - DecIssues));
            }
            protected override void Initialize()
            {
            }
        }
        /// <summary>
        /// Keeps a running total. Each bar adds volume weighted by where the close sits against the
        /// open, taken as a fraction of the bar's range.
        /// </summary>
        [ELHistoryUsed]
        public class AccumDist : Functor
        {
            Series AnyVol;
            double MyRange;
            double Change;
            public AccumDist(Series AnyVol)
            {
                this.AnyVol = AnyVol;
            }
            protected override void PerformCalculations()
            {
                MyRange = Indicator.High - Indicator.Low;
                // A zero range would divide by zero. Such bars, and any with High below Low, add
                // nothing.
                if (MyRange > 0)
                {
                    // For H=10, L=8, O=8.5, C=9.5 and volume 1000, the change is 1 / 2 * 1000 =
                    // 500.
                    Change = (Indicator.Close - Indicator.Open) / MyRange * AnyVol;
                }
                else
                {
                    Change = 0;
                }
                // Adds this bar's change to the total from one bar back.
                ret_value.Value = ret_value[1] + Change;
            }
            protected override void Initialize()
            {
                // Clears the scratch values before the first bar, so no leftover range or change
                // carries into a new run.
                MyRange = 0;
                Change = 0;
            }
        }
        /// <summary>
        /// Keeps a running sum of a SwingIndex child that Initialize creates.
        /// </summary>
        [ELHistoryUsed]
        public class AccumSwingIndex : Functor
        {
            SwingIndex SwingIndex;
            public AccumSwingIndex()
            {
            }
            protected override void PerformCalculations()
            {
                // The SwingIndex field converts to its current value here, and that value is added
                // to the total from one bar back.
                ret_value.Value = ret_value[1] + SwingIndex;
            }
            protected override void Initialize()
            {
                this.SwingIndex = Dependents.Add(new SwingIndex());
            }
        }
        /// <summary>
        /// An exponential-style average whose smoothing factor varies with an efficiency ratio. The
        /// ratio is net price change over the summed bar-to-bar changes across EffRatioLength bars.
        /// </summary>
        [ELHistoryUsed]
        public class AdaptiveMovAvg : Functor
        {
            Series Price;
            Series EffRatioLength;
            Series FastAvgLength;
            Series SlowAvgLength;
            double NetChg;
            double TotChg;
            double EffRatio;
            double ScaledSFSqr;
            double SlowAvgSF;
            double FastAvgSF;
            double SFDiff;
            /// <summary>
            /// Child Summation over |Price - Price[1]|. It gives the total distance price travelled
            /// within the window.
            /// </summary>
            Summation summation_absvalue__price_Minus_price_1_____effratiolength_;
            public AdaptiveMovAvg(Series Price, Series EffRatioLength, Series FastAvgLength, Series SlowAvgLength)
            {
                this.Price = Price;
                this.EffRatioLength = EffRatioLength;
                this.FastAvgLength = FastAvgLength;
                this.SlowAvgLength = SlowAvgLength;
            }
            protected override void PerformCalculations()
            {
                // The first bar has no earlier value to smooth from, so the average starts at that
                // bar's price.
                if (Indicator.CurrentBar == 1)
                {
                    ret_value.Value = Price;
                    return;
                }
                // Net change compares the current price with the price EffRatioLength bars back.
                // The length is cast to int to serve as the index.
                NetChg = MathEL.Abs(Price - Price[(int)EffRatioLength]);
                TotChg = summation_absvalue__price_Minus_price_1_____effratiolength_;
                // When price did not move across the window the ratio would be 0/0. It is set to 0
                // instead, which gives the slowest smoothing.
                if (TotChg > 0)
                {
                    EffRatio = NetChg / TotChg;
                }
                else
                {
                    EffRatio = 0;
                }
                // The factor runs from SlowAvgSF at ratio 0 to FastAvgSF at ratio 1 and is then
                // squared. With slow 30 and fast 2, SlowAvgSF is about 0.0645 and SFDiff about
                // 0.602, so ratio 1 gives about 0.444 and ratio 0 about 0.0042.
                ScaledSFSqr = MathEL.Square(SlowAvgSF + (double)(EffRatio * SFDiff));
                // Moves the previous average toward price by the squared factor. With previous
                // 100, price 110 and factor 0.444, the result is about 104.44.
                ret_value.Value = ret_value[1] + (double)(ScaledSFSqr * (Price - ret_value[1]));
            }
            protected override void Initialize()
            {
                NetChg = 0;
                TotChg = 0;
                EffRatio = 0;
                ScaledSFSqr = 0;
                // The smoothing constants are worked out once from the lengths at Initialize. A
                // length that changes later does not affect them.
                SlowAvgSF = 2 / (double)(SlowAvgLength + 1);
                FastAvgSF = 2 / (double)(FastAvgLength + 1);
                SFDiff = FastAvgSF - SlowAvgSF;
                // The summation window uses the same EffRatioLength as the net-change lookback, so
                // both measures cover the same bars.
                summation_absvalue__price_Minus_price_1_____effratiolength_ = Dependents.Add(new Summation(MathEL.Abs(Price - Price[1]), EffRatioLength));
            }
        }
        /// <summary>
        /// Keeps a cumulative advance minus decline line by adding each bar's difference to the
        /// total from one bar back.
        /// </summary>
        [ELHistoryUsed]
        public class AdvanceDeclineDiff : Functor
        {
            Series AdvIssues;
            Series DecIssues;
            public AdvanceDeclineDiff(Series AdvIssues, Series DecIssues)
            {
                this.AdvIssues = AdvIssues;
                this.DecIssues = DecIssues;
            }
            protected override void PerformCalculations()
            {
                ret_value.Value = ret_value[1] + (AdvIssues - DecIssues);
            }
            protected override void Initialize()
            {
            }
        }
        /// <summary>
        /// Divides advancing by declining issues on the current bar.
        /// </summary>
        public class AdvanceDeclineRatio : Functor
        {
            Series AdvIssues;
            Series DecIssues;
            public AdvanceDeclineRatio(Series AdvIssues, Series DecIssues)
            {
                this.AdvIssues = AdvIssues;
                this.DecIssues = DecIssues;
            }
            protected override void PerformCalculations()
            {
                // When there are no declining issues, or the count is negative, no division is
                // done and the result is 0.
                if ((bool)(DecIssues > 0))
                {
                    ret_value.Value = AdvIssues / DecIssues;
                    return;
                }
                ret_value.Value = 0;
            }
            protected override void Initialize()
            {
            }
        }
        /// <summary>
        /// Returns the oADX output of a DirMovement child that works on the chart's own high, low
        /// and close.
        /// </summary>
        [ELMutable]
        public class ADX : Functor
        {
            Series Length;
            numeric oDMIPlus;
            numeric oDMIMinus;
            numeric oDMI;
            numeric oADX;
            numeric oADXR;
            numeric oVolty;
            double Value1;
            DirMovement dirmovement_h__l__c__length__odmiplus__odmiminus__odmi__oadx__oadxr__ovolty_;
            public ADX(Series Length)
            {
                this.Length = Length;
            }
            protected override void PerformCalculations()
            {
                Value1 = dirmovement_h__l__c__length__odmiplus__odmiminus__odmi__oadx__oadxr__ovolty_;
                ret_value.Value = oADX;
            }
            protected override void Initialize()
            {
                // Each holder is registered and zeroed before DirMovement is constructed, because
                // DirMovement receives them as arguments and would otherwise get nulls.
                oDMIPlus = Dependents.Add(new numeric());
                oDMIPlus.Value = 0;
                oDMIMinus = Dependents.Add(new numeric());
                oDMIMinus.Value = 0;
                oDMI = Dependents.Add(new numeric());
                oDMI.Value = 0;
                // oADX is only zeroed in this class. Its value on later bars therefore depends on
                // DirMovement, which receives it as an argument.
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
        /// Works like ADX but on high, low and close series that the caller supplies instead of the
        /// chart's own prices.
        /// </summary>
        [ELMutable]
        public class ADXCustom : Functor
        {
            Series PriceH;
            Series PriceL;
            Series PriceC;
            Series Length;
            numeric oDMIPlus;
            numeric oDMIMinus;
            numeric oDMI;
            numeric oADX;
            numeric oADXR;
            numeric oVolty;
            double Value1;
            DirMovement dirmovement_priceh__pricel__pricec__length__odmiplus__odmiminus__odmi__oadx__oadxr__ovolty_;
            public ADXCustom(Series PriceH, Series PriceL, Series PriceC, Series Length)
            {
                this.PriceH = PriceH;
                this.PriceL = PriceL;
                this.PriceC = PriceC;
                this.Length = Length;
            }
            protected override void PerformCalculations()
            {
                Value1 = dirmovement_priceh__pricel__pricec__length__odmiplus__odmiminus__odmi__oadx__oadxr__ovolty_;
                // The result is the oADX holder that was handed to DirMovement, not the value read
                // from DirMovement itself.
                ret_value.Value = oADX;
            }
            protected override void Initialize()
            {
                // As in ADX, all six holders must exist before the DirMovement constructor below
                // receives them.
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
        /// Works like ADX on the chart's prices but returns the oADXR holder instead of oADX.
        /// </summary>
        [ELMutable]
        public class ADXR : Functor
        {
            Series Length;
            numeric oDMIPlus;
            numeric oDMIMinus;
            numeric oDMI;
            numeric oADX;
            numeric oADXR;
            numeric oVolty;
            double Value1;
            DirMovement dirmovement_h__l__c__length__odmiplus__odmiminus__odmi__oadx__oadxr__ovolty_;
            public ADXR(Series Length)
            {
                this.Length = Length;
            }
            protected override void PerformCalculations()
            {
                Value1 = dirmovement_h__l__c__length__odmiplus__odmiminus__odmi__oadx__oadxr__ovolty_;
                // oADXR is only zeroed in this class, so its value on each bar comes from
                // DirMovement.
                ret_value.Value = oADXR;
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
        /// Works like ADXR but on caller-supplied high, low and close series.
        /// </summary>
        [ELMutable]
        public class ADXRCustom : Functor
        {
            Series PriceH;
            Series PriceL;
            Series PriceC;
            Series Length;
            numeric oDMIPlus;
            numeric oDMIMinus;
            numeric oDMI;
            numeric oADX;
            numeric oADXR;
            numeric oVolty;
            double Value1;
            DirMovement dirmovement_priceh__pricel__pricec__length__odmiplus__odmiminus__odmi__oadx__oadxr__ovolty_;
            public ADXRCustom(Series PriceH, Series PriceL, Series PriceC, Series Length)
            {
                this.PriceH = PriceH;
                this.PriceL = PriceL;
                this.PriceC = PriceC;
                this.Length = Length;
            }
            protected override void PerformCalculations()
            {
                Value1 = dirmovement_priceh__pricel__pricec__length__odmiplus__odmiminus__odmi__oadx__oadxr__ovolty_;
                ret_value.Value = oADXR;
            }
            protected override void Initialize()
            {
                // The holders are created and zeroed ahead of the DirMovement constructor, which
                // takes them as arguments.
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
        /// Computes the ratio of the issue ratio to the volume ratio, written as one division so
        /// only a single product needs checking.
        /// </summary>
        public class ArmsIndex : Functor
        {
            Series AdvIssues;
            Series AdvVolume;
            Series DecIssues;
            Series DecVolume;
            double Divisor;
            public ArmsIndex(Series AdvIssues, Series AdvVolume, Series DecIssues, Series DecVolume)
            {
                this.AdvIssues = AdvIssues;
                this.AdvVolume = AdvVolume;
                this.DecIssues = DecIssues;
                this.DecVolume = DecVolume;
            }
            protected override void PerformCalculations()
            {
                // The ratio (AdvIssues/DecIssues)/(AdvVolume/DecVolume) is rearranged to
                // AdvIssues*DecVolume/(DecIssues*AdvVolume).
                Divisor = (double)(DecIssues * AdvVolume);
                // When the divisor is zero or negative, ret_value is not assigned on this bar.
                if (Divisor > 0)
                {
                    // For 1200 advancing and 800 declining issues, each with volume 400, the
                    // result is 1200*400/(800*400) = 1.5.
                    ret_value.Value = AdvIssues * DecVolume / Divisor;
                }
            }
            protected override void Initialize()
            {
                Divisor = 0;
            }
        }
        /// <summary>
        /// Simple moving average, built as a Summation child divided by Length.
        /// </summary>
        [ELMutable]
        public class Average : Functor
        {
            Series Price;
            Series Length;
            Summation summation_price__length_;
            public Average(Series Price, Series Length)
            {
                this.Price = Price;
                this.Length = Length;
            }
            protected override void PerformCalculations()
            {
                // For a Summation of 30 over Length 3 the average is 10.
                ret_value.Value = summation_price__length_ / Length;
            }
            protected override void Initialize()
            {
                summation_price__length_ = Dependents.Add(new Summation(Price, Length));
            }
        }
        /// <summary>
        /// Averages the first Size values of an array, as ArrayEL.Sum counts them, by dividing that
        /// sum by Size.
        /// </summary>
        public class AverageArray : Functor
        {
            double[] PriceArray;
            Series Size;
            public AverageArray(double[] PriceArray, Series Size)
            {
                this.PriceArray = PriceArray;
                this.Size = Size;
            }
            protected override void PerformCalculations()
            {
                ret_value.Value = ArrayEL.Sum(PriceArray, Size) / Size;
            }
            protected override void Initialize()
            {
            }
        }
        /// <summary>
        /// Same shape as Average, but the running total comes from a SummationFC child.
        /// </summary>
        [ELMutable]
        public class AverageFC : Functor
        {
            Series Price;
            Series Length;
            SummationFC summationfc_price__length_;
            public AverageFC(Series Price, Series Length)
            {
                this.Price = Price;
                this.Length = Length;
            }
            protected override void PerformCalculations()
            {
                ret_value.Value = summationfc_price__length_ / Length;
            }
            protected override void Initialize()
            {
                summationfc_price__length_ = Dependents.Add(new SummationFC(Price, Length));
            }
        }
        /// <summary>
        /// Mean absolute deviation of Price from its Length-bar average.
        /// </summary>
        [ELMutable]
        public class AvgDeviation : Functor
        {
            Series Price;
            Series Length;
            double Sum;
            double Mean;
            Average average_price__length_;
            double Value1;
            public AvgDeviation(Series Price, Series Length)
            {
                this.Price = Price;
                this.Length = Length;
            }
            protected override void PerformCalculations()
            {
                // Sum is reset on every bar, because it collects only the current window and is
                // not a running total.
                Sum = 0;
                Mean = average_price__length_;
                Value1 = 0;
                // Value1 counts bars back from 0 to Length - 1, so exactly Length past prices are
                // visited. With prices 10, 12 and 14 and mean 12, Sum is 4 and the result is about
                // 1.333.
                while (Value1 <= (double)(Length - 1))
                {
                    Sum += MathEL.Abs(Price[(int)Value1] - Mean);
                    Value1++;
                }
                ret_value.Value = Sum / Length;
            }
            protected override void Initialize()
            {
                Sum = 0;
                Mean = 0;
                average_price__length_ = Dependents.Add(new Average(Price, Length));
            }
        }
        /// <summary>
        /// Mean absolute deviation of an array's values from their AverageArray mean.
        /// </summary>
        [ELMutable]
        public class AvgDeviationArray : Functor
        {
            double[] PriceArray;
            Series Size;
            double Sum;
            double Mean;
            AverageArray averagearray_pricearray__size_;
            double Value1;
            public AvgDeviationArray(double[] PriceArray, Series Size)
            {
                this.PriceArray = PriceArray;
                this.Size = Size;
            }
            protected override void PerformCalculations()
            {
                Sum = 0;
                Mean = averagearray_pricearray__size_;
                // The loop runs from index 1 up to and including Size, so element 0 is skipped.
                // The array must be longer than Size, or the last index throws
                // IndexOutOfRangeException.
                Value1 = 1;
                while (Value1 <= (double)(Size))
                {
                    Sum += MathEL.Abs(PriceArray[(int)Value1] - Mean);
                    Value1++;
                }
                // Dividing by Size matches the count of elements visited, 1 through Size.
                ret_value.Value = Sum / Size;
            }
            protected override void Initialize()
            {
                Sum = 0;
                Mean = 0;
                averagearray_pricearray__size_ = Dependents.Add(new AverageArray(PriceArray, Size));
            }
        }
        /// <summary>
        /// Averages the bar's prices, dropping Open when it is zero.
        /// </summary>
        public class AvgPrice : Functor
        {
            double OneThird;
            public AvgPrice()
            {
            }
            protected override void PerformCalculations()
            {
                // An Open of exactly zero is left out. For H=12, L=9, C=10.5 the result is 31.5 /
                // 3 = 10.5.
                if ((double)Indicator.Open != 0)
                {
                    ret_value.Value = (Indicator.Open + Indicator.High + Indicator.Low + Indicator.Close) * 0.25;
                    return;
                }
                ret_value.Value = (Indicator.High + Indicator.Low + Indicator.Close) * OneThird;
            }
            protected override void Initialize()
            {
                // The constant one third is set once here, so PerformCalculations multiplies by it
                // instead of dividing.
                OneThird = 1.0 / 3;
            }
        }
        /// <summary>
        /// Average true range, made by feeding a TrueRange child into an Average child.
        /// </summary>
        [ELHistoryUsed]
        [ELMutable]
        public class AvgTrueRange : Functor
        {
            Series Length;
            TrueRange TrueRange;
            Average average_truerange__length_;
            public AvgTrueRange(Series Length)
            {
                this.Length = Length;
            }
            protected override void PerformCalculations()
            {
                ret_value.Value = average_truerange__length_;
            }
            protected override void Initialize()
            {
                // TrueRange is created first because the Average on the next line takes it as its
                // price series.
                this.TrueRange = Dependents.Add(new TrueRange());
                average_truerange__length_ = Dependents.Add(new Average(this.TrueRange, Length));
            }
        }
        /// <summary>
        /// Returns a square-root scaling factor picked by the chart's bar type.
        /// </summary>
        public class BarAnnualization : Functor
        {
            int BT;
            double Root12;
            double Root52;
            double Root365;
            public BarAnnualization()
            {
            }
            protected override void PerformCalculations()
            {
                // Only BarType values 4, 3 and 2 are mapped, to √12 ≈ 3.464, √52 ≈ 7.211 and √365
                // ≈ 19.105. Any other value leaves ret_value unassigned.
                if (BT == 4)
                {
                    ret_value.Value = Root12;
                    return;
                }
                if (BT == 3)
                {
                    ret_value.Value = Root52;
                    return;
                }
                if (BT == 2)
                {
                    ret_value.Value = Root365;
                }
            }
            protected override void Initialize()
            {
                // The bar type is read once at Initialize, so the factor stays fixed for the whole
                // run.
                BT = Indicator.BarType;
                Root12 = MathEL.SquareRoot(12);
                Root52 = MathEL.SquareRoot(52);
                Root365 = MathEL.SquareRoot(365);
            }
        }
        /// <summary>
        /// Counts bars by adding 1 to its own value from one bar back.
        /// </summary>
        [ELHistoryUsed]
        public class BarNumber : Functor
        {
            public BarNumber()
            {
            }
            protected override void PerformCalculations()
            {
                ret_value.Value = ret_value[1] + 1;
            }
            protected override void Initialize()
            {
            }
        }
        /// <summary>
        /// Passes its four inputs to a Divergence child with a final argument of 1.
        /// BullishDivergence differs only in passing -1.
        /// </summary>
        [ELMutable]
        public class BearishDivergence : Functor
        {
            Series Price1;
            Series Price2;
            Series Strength;
            Series Length;
            Divergence divergence_price1__price2__strength__length__1_;
            public BearishDivergence(Series Price1, Series Price2, Series Strength, Series Length)
            {
                this.Price1 = Price1;
                this.Price2 = Price2;
                this.Strength = Strength;
                this.Length = Length;
            }
            protected override void PerformCalculations()
            {
                ret_value.Value = divergence_price1__price2__strength__length__1_;
            }
            protected override void Initialize()
            {
                divergence_price1__price2__strength__length__1_ = Dependents.Add(new Divergence(Price1, Price2, Strength, Length, (TimeSeries.Series)(1)));
            }
        }
        /// <summary>
        /// Gives the moving average plus NumDevs standard deviations.
        /// </summary>
        [ELMutable]
        public class BollingerBand : Functor
        {
            Series Price;
            Series Length;
            Series NumDevs;
            Average average_price__length_;
            StandardDev standarddev_price__length__1_;
            public BollingerBand(Series Price, Series Length, Series NumDevs)
            {
                this.Price = Price;
                this.Length = Length;
                this.NumDevs = NumDevs;
            }
            protected override void PerformCalculations()
            {
                // With average 100, standard deviation 2 and NumDevs 2 the band is 104. A NumDevs
                // of -2 gives the lower band, 96.
                ret_value.Value = average_price__length_ + NumDevs * (double)(standarddev_price__length__1_);
            }
            protected override void Initialize()
            {
                average_price__length_ = Dependents.Add(new Average(Price, Length));
                // The StandardDev child uses the same Price and Length as the average, so both
                // measures cover the same window.
                standarddev_price__length__1_ = Dependents.Add(new StandardDev(Price, Length, (TimeSeries.Series)(1)));
            }
        }
        /// <summary>
        /// Same as BearishDivergence except that the Divergence child gets -1 as its last argument.
        /// </summary>
        [ELMutable]
        public class BullishDivergence : Functor
        {
            Series Price1;
            Series Price2;
            Series Strength;
            Series Length;
            Divergence divergence_price1__price2__strength__length__Minus1_;
            public BullishDivergence(Series Price1, Series Price2, Series Strength, Series Length)
            {
                this.Price1 = Price1;
                this.Price2 = Price2;
                this.Strength = Strength;
                this.Length = Length;
            }
            protected override void PerformCalculations()
            {
                ret_value.Value = divergence_price1__price2__strength__length__Minus1_;
            }
            protected override void Initialize()
            {
                divergence_price1__price2__strength__length__Minus1_ = Dependents.Add(new Divergence(Price1, Price2, Strength, Length, (TimeSeries.Series)(-1)));
            }
        }
        /// <summary>
        /// Shifts a date by a count of days by going through the Julian form. Plain day arithmetic
        /// then crosses month and year ends without special cases.
        /// </summary>
        public class CalcDate : Functor
        {
            Series RefDate;
            Series DaysChange;
            public CalcDate(Series RefDate, Series DaysChange)
            {
                this.RefDate = RefDate;
                this.DaysChange = DaysChange;
            }
            protected override void PerformCalculations()
            {
                ret_value.Value = DateTimeEL.JulianToDate(DateTimeEL.DateToJulian(RefDate) + DaysChange);
            }
            protected override void Initialize()
            {
            }
        }
        /// <summary>
        /// Shifts a time by a count of minutes by converting it to minutes, adding, and converting
        /// back with DateTimeEL.MinutesToTime.
        /// </summary>
        public class CalcTime : Functor
        {
            Series RefTime;
            Series MinuteChange;
            public CalcTime(Series RefTime, Series MinuteChange)
            {
                this.RefTime = RefTime;
                this.MinuteChange = MinuteChange;
            }
            protected override void PerformCalculations()
            {
                ret_value.Value = DateTimeEL.MinutesToTime(DateTimeEL.TimeToMinutes(RefTime) + MinuteChange);
            }
            protected override void Initialize()
            {
            }
        }
        /// <summary>
        /// Commodity channel index over the sum High + Low + Close, used in place of that sum
        /// divided by three.
        /// </summary>
        [ELMutable]
        public class CCI : Functor
        {
            Series Length;
            double Mean;
            double AvgDev;
            double Counter;
            Average average___h_Plus_l__Plus_c___length_;
            public CCI(Series Length)
            {
                this.Length = Length;
            }
            protected override void PerformCalculations()
            {
                // The numerator, the mean and the deviations all use the same unscaled sum.
                // Scaling by three would cancel, so the ratio matches one built on the typical
                // price.
                Mean = average___h_Plus_l__Plus_c___length_;
                AvgDev = 0;
                Counter = 0;
                // Counter walks from the current bar back to Length - 1 bars ago and adds each
                // bar's absolute distance from the current mean.
                while (Counter <= (double)(Length - 1))
                {
                    AvgDev += MathEL.Abs((Indicator.High + Indicator.Low + Indicator.Close)[(int)Counter] - Mean);
                    Counter++;
                }
                AvgDev = AvgDev / Length;
                // A flat window gives zero deviation. The result is then 0 rather than a division
                // by zero.
                if (AvgDev == 0)
                {
                    ret_value.Value = 0;
                    return;
                }
                // For a sum of 33, a mean of 30 and AvgDev 1, the result is 3 / 0.015 = 200.
                ret_value.Value = (Indicator.High + Indicator.Low + Indicator.Close - Mean) / (0.015 * AvgDev);
            }
            protected override void Initialize()
            {
                Mean = 0;
                AvgDev = 0;
                Counter = 0;
                average___h_Plus_l__Plus_c___length_ = Dependents.Add(new Average(Indicator.High + Indicator.Low + Indicator.Close, Length));
            }
        }
        /// <summary>
        /// Difference between a short and a long exponential average of the
        /// accumulation/distribution total.
        /// </summary>
        [ELHistoryUsed]
        public class ChaikinOsc : Functor
        {
            Series AnyVol;
            Series ShortLength;
            Series LongLength;
            /// <summary>
            /// A holder that carries the AccumDist value so the two XAverage children can take it
            /// as their input series.
            /// </summary>
            numeric MyAccumDist;
            AccumDist accumdist_anyvol_;
            XAverage xaverage_myaccumdist__shortlength_;
            XAverage xaverage_myaccumdist__longlength_;
            public ChaikinOsc(Series AnyVol, Series ShortLength, Series LongLength)
            {
                this.AnyVol = AnyVol;
                this.ShortLength = ShortLength;
                this.LongLength = LongLength;
            }
            protected override void PerformCalculations()
            {
                // The holder is written before the two averages built on it are read.
                MyAccumDist.Value = accumdist_anyvol_;
                ret_value.Value = xaverage_myaccumdist__shortlength_ - xaverage_myaccumdist__longlength_;
            }
            protected override void Initialize()
            {
                // The holder must exist before the XAverage children below are built, because both
                // of them receive it.
                MyAccumDist = Dependents.Add(new numeric());
                MyAccumDist.Value = 0;
                accumdist_anyvol_ = Dependents.Add(new AccumDist(AnyVol));
                xaverage_myaccumdist__shortlength_ = Dependents.Add(new XAverage(MyAccumDist, ShortLength));
                xaverage_myaccumdist__longlength_ = Dependents.Add(new XAverage(MyAccumDist, LongLength));
            }
        }
        [ELMutable]
        public partial class CloseD : Functor
        {
            /// <summary>
            /// Keeps the requested periods-back count, the numeric holders for a period's open,
            /// high, low and close, and an OHLCPeriodsAgo child whose arguments name 1, PeriodsAgo
            /// and those holders.
            /// </summary>
            Series PeriodsAgo;
            numeric oPeriodOpen;
            numeric oPeriodHigh;
            numeric oPeriodLow;
            numeric oPeriodClose;
            double Value1;
            OHLCPeriodsAgo ohlcperiodsago_1__periodsago__operiodopen__operiodhigh__operiodlow__operiodclose_;
            public CloseD(Series PeriodsAgo)
            {
                this.PeriodsAgo = PeriodsAgo;
            }
        }
    }
}
