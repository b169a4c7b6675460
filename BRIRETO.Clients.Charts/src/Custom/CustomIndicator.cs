/*
 * Exposes chart indicators as named methods on an abstract base class. Each method passes its
 * Input series, plus any parameters it was given in the same order, to an inherited call.
 * Indicators that yield one line go to GetIndicator and return Series. Indicators that yield
 * several lines go to GetIndicatorM and return ISeriesArray. Each indicator has a family of
 * overloads running from all parameters down to Input alone: shorter overloads drop trailing
 * arguments instead of filling them in, except one Keltner overload. Each overload's Description
 * attribute holds the display name, the documented defaults and, where there are several outputs,
 * the output line names.
 */
using System.ComponentModel;
using BRIRETO.Clients.Charts.Custom.EL.Runtime;
using BRIRETO.Clients.Charts.TimeSeries;
using BRIRETO.Clients.Charts.TimeSeries.Indicators;


namespace BRIRETO.Clients.Charts.Custom
{
    /// <summary>
    /// The class declares no fields, and every member is a one-line wrapper. Arguments reach
    /// GetIndicator or GetIndicatorM in exactly the order they appear in the overload's parameter
    /// list, so reordering parameters here changes which value is forwarded in each position.
    /// </summary>
    [PseudoDynamic]
    public abstract class CustomIndicator : CustomIndicatorInternal
    {
        /// <summary>
        /// Each Description holds newline-separated parts: the display name, a Default line and,
        /// for multi-line results, an Output line. This full overload forwards both periods, so
        /// AC(Input, 5, 34) passes Input, 5 and 34 to GetIndicator in that order.
        /// </summary>
        [Description("Acceleration/Deceleration Oscillator\nDefault: FastPeriod=5, SlowPeriod=34")]
        public Series AC(Series Input, numeric FastPeriod, numeric SlowPeriod) { return GetIndicator<AccelerationDecelerationOscillator>(Input, FastPeriod, SlowPeriod); }

        /// <summary>
        /// Only FastPeriod is forwarded, so SlowPeriod is not passed at all. For AC(Input, 8),
        /// GetIndicator receives just Input and 8, and the slow value is whatever the indicator
        /// uses when none is given, documented as 34.
        /// </summary>
        [Description("Acceleration/Deceleration Oscillator\nDefault: FastPeriod=5, SlowPeriod=34")]
        public Series AC(Series Input, numeric FastPeriod) { return GetIndicator<AccelerationDecelerationOscillator>(Input, FastPeriod); }

        /// <summary>
        /// The Input-only form leaves both periods out of the forwarded arguments, so the indicator
        /// runs on its own settings, listed as 5 and 34.
        /// </summary>
        [Description("Acceleration/Deceleration Oscillator\nDefault: FastPeriod=5, SlowPeriod=34")]
        public Series AC(Series Input) { return GetIndicator<AccelerationDecelerationOscillator>(Input); }

        /// <summary>
        /// There is a single Window setting; the overload below differs only by not forwarding
        /// Window.
        /// </summary>
        [Description("Accumulation/Distribution\nDefault: Window=14")]
        public Series ASlashD(Series Input, numeric Window) { return GetIndicator<AccumulationDistribution>(Input, Window); }

        [Description("Accumulation/Distribution\nDefault: Window=14")]
        public Series ASlashD(Series Input) { return GetIndicator<AccumulationDistribution>(Input); }

        /// <summary>
        /// Six settings follow Input: three offsets, then three periods. GetIndicatorM is used
        /// because the result has three named lines, Slow, Median and Fast, returned together as an
        /// ISeriesArray. Arguments are positional, so Alligator(Input, 2, 4) sets FastOffset to 2
        /// and MedianOffset to 4 and forwards nothing else.
        /// </summary>
        [Description("Alligator\nDefault: FastOffset=3, MedianOffset=5, SlowOffset=8, FastPeriod=5, MedianPeriod=8, SlowPeriod=13\nOutput: Slow, Median, Fast")]
        public ISeriesArray Alligator(Series Input, numeric FastOffset, numeric MedianOffset, numeric SlowOffset, numeric FastPeriod, numeric MedianPeriod, numeric SlowPeriod) { return GetIndicatorM<Alligator>(Input, FastOffset, MedianOffset, SlowOffset, FastPeriod, MedianPeriod, SlowPeriod); }

        /// <summary>
        /// Each of the next overloads removes one more trailing parameter, so values can only be
        /// omitted from the end. No overload here sets SlowPeriod while leaving FastPeriod to its
        /// default.
        /// </summary>
        [Description("Alligator\nDefault: FastOffset=3, MedianOffset=5, SlowOffset=8, FastPeriod=5, MedianPeriod=8, SlowPeriod=13\nOutput: Slow, Median, Fast")]
        public ISeriesArray Alligator(Series Input, numeric FastOffset, numeric MedianOffset, numeric SlowOffset, numeric FastPeriod, numeric MedianPeriod) { return GetIndicatorM<Alligator>(Input, FastOffset, MedianOffset, SlowOffset, FastPeriod, MedianPeriod); }

        [Description("Alligator\nDefault: FastOffset=3, MedianOffset=5, SlowOffset=8, FastPeriod=5, MedianPeriod=8, SlowPeriod=13\nOutput: Slow, Median, Fast")]
        public ISeriesArray Alligator(Series Input, numeric FastOffset, numeric MedianOffset, numeric SlowOffset, numeric FastPeriod) { return GetIndicatorM<Alligator>(Input, FastOffset, MedianOffset, SlowOffset, FastPeriod); }

        [Description("Alligator\nDefault: FastOffset=3, MedianOffset=5, SlowOffset=8, FastPeriod=5, MedianPeriod=8, SlowPeriod=13\nOutput: Slow, Median, Fast")]
        public ISeriesArray Alligator(Series Input, numeric FastOffset, numeric MedianOffset, numeric SlowOffset) { return GetIndicatorM<Alligator>(Input, FastOffset, MedianOffset, SlowOffset); }

        [Description("Alligator\nDefault: FastOffset=3, MedianOffset=5, SlowOffset=8, FastPeriod=5, MedianPeriod=8, SlowPeriod=13\nOutput: Slow, Median, Fast")]
        public ISeriesArray Alligator(Series Input, numeric FastOffset, numeric MedianOffset) { return GetIndicatorM<Alligator>(Input, FastOffset, MedianOffset); }

        [Description("Alligator\nDefault: FastOffset=3, MedianOffset=5, SlowOffset=8, FastPeriod=5, MedianPeriod=8, SlowPeriod=13\nOutput: Slow, Median, Fast")]
        public ISeriesArray Alligator(Series Input, numeric FastOffset) { return GetIndicatorM<Alligator>(Input, FastOffset); }

        /// <summary>
        /// With Input alone, none of the six settings is forwarded, and all are left to the
        /// documented defaults.
        /// </summary>
        [Description("Alligator\nDefault: FastOffset=3, MedianOffset=5, SlowOffset=8, FastPeriod=5, MedianPeriod=8, SlowPeriod=13\nOutput: Slow, Median, Fast")]
        public ISeriesArray Alligator(Series Input) { return GetIndicatorM<Alligator>(Input); }

        /// <summary>
        /// ADX takes a single Period, yet its result has three lines (ADX, +DI and -DI), so it goes
        /// through GetIndicatorM and returns ISeriesArray.
        /// </summary>
        [Description("Average Directional Index\nDefault: Period=14\nOutput: ADX, +DI, -DI")]
        public ISeriesArray ADX(Series Input, numeric Period) { return GetIndicatorM<ADX>(Input, Period); }

        [Description("Average Directional Index\nDefault: Period=14\nOutput: ADX, +DI, -DI")]
        public ISeriesArray ADX(Series Input) { return GetIndicatorM<ADX>(Input); }

        /// <summary>
        /// ATR yields one line, so it uses GetIndicator and returns Series; Window is its only
        /// setting.
        /// </summary>
        [Description("Average True Range\nDefault: Window=14")]
        public Series ATR(Series Input, numeric Window) { return GetIndicator<AverageTrueRange>(Input, Window); }

        [Description("Average True Range\nDefault: Window=14")]
        public Series ATR(Series Input) { return GetIndicator<AverageTrueRange>(Input); }

        /// <summary>
        /// This has the same shape as AC, two periods with the slow one last, so omitting one
        /// argument drops SlowPeriod and keeps FastPeriod.
        /// </summary>
        [Description("Awesome Oscillator\nDefault: FastPeriod=5, SlowPeriod=34")]
        public Series AO(Series Input, numeric FastPeriod, numeric SlowPeriod) { return GetIndicator<AwesomeOscillator>(Input, FastPeriod, SlowPeriod); }

        [Description("Awesome Oscillator\nDefault: FastPeriod=5, SlowPeriod=34")]
        public Series AO(Series Input, numeric FastPeriod) { return GetIndicator<AwesomeOscillator>(Input, FastPeriod); }

        [Description("Awesome Oscillator\nDefault: FastPeriod=5, SlowPeriod=34")]
        public Series AO(Series Input) { return GetIndicator<AwesomeOscillator>(Input); }

        /// <summary>
        /// Window is numeric but NumStdDev is a double, so a fractional width such as 2.5 is
        /// forwarded as written. The three outputs are named Top, Bottom and Middle in the
        /// description.
        /// </summary>
        [Description("Bollinger Band\nDefault: Window=14, NumStdDev=2\nOutput: Top, Bottom, Middle")]
        public ISeriesArray BBand(Series Input, numeric Window, double NumStdDev) { return GetIndicatorM<BolingerBand>(Input, Window, NumStdDev); }

        /// <summary>
        /// NumStdDev is not forwarded here; only Window follows Input.
        /// </summary>
        [Description("Bollinger Band\nDefault: Window=14, NumStdDev=2\nOutput: Top, Bottom, Middle")]
        public ISeriesArray BBand(Series Input, numeric Window) { return GetIndicatorM<BolingerBand>(Input, Window); }

        [Description("Bollinger Band\nDefault: Window=14, NumStdDev=2\nOutput: Top, Bottom, Middle")]
        public ISeriesArray BBand(Series Input) { return GetIndicatorM<BolingerBand>(Input); }

        /// <summary>
        /// CCI follows the one-window pattern used by ATR, with its own documented default of 10.
        /// </summary>
        [Description("Commodity Channel Index\nDefault: Window=10")]
        public Series CCI(Series Input, numeric Window) { return GetIndicator<CommodityChannelIndex>(Input, Window); }

        [Description("Commodity Channel Index\nDefault: Window=10")]
        public Series CCI(Series Input) { return GetIndicator<CommodityChannelIndex>(Input); }

        /// <summary>
        /// HL has no settings, so this Input overload is its only form. It still returns two named
        /// lines, DailyHigh and DailyLow, and therefore uses GetIndicatorM.
        /// </summary>
        [Description("Daily High/Low\nDefault: \nOutput: DailyHigh, DailyLow")]
        public ISeriesArray HL(Series Input) { return GetIndicatorM<HighLowChannel>(Input); }

        /// <summary>
        /// DPO is a single-line indicator with one Window setting, forwarded only by the first
        /// overload.
        /// </summary>
        [Description("Detrended Price Oscillator\nDefault: Window=14")]
        public Series DPO(Series Input, numeric Window) { return GetIndicator<DetrendedPriceOscillator>(Input, Window); }

        [Description("Detrended Price Oscillator\nDefault: Window=14")]
        public Series DPO(Series Input) { return GetIndicator<DetrendedPriceOscillator>(Input); }

        /// <summary>
        /// The Default line is present but empty, so every description keeps a Default part even
        /// when nothing can be set.
        /// </summary>
        [Description("Ease of Movement\nDefault: ")]
        public Series EMV(Series Input) { return GetIndicator<EaseOfMovement>(Input); }

        /// <summary>
        /// Window is numeric and Percent is a double, so Envelopes(Input, 20, 0.1) forwards 20 and
        /// then 0.1 after Input. The result has two lines, Top and Bottom.
        /// </summary>
        [Description("Envelopes\nDefault: Window=20, Percent=0.1\nOutput: Top, Bottom")]
        public ISeriesArray Envelopes(Series Input, numeric Window, double Percent) { return GetIndicatorM<Envelopes>(Input, Window, Percent); }

        /// <summary>
        /// Percent is dropped first; calling with Window alone forwards Input and Window only.
        /// </summary>
        [Description("Envelopes\nDefault: Window=20, Percent=0.1\nOutput: Top, Bottom")]
        public ISeriesArray Envelopes(Series Input, numeric Window) { return GetIndicatorM<Envelopes>(Input, Window); }

        [Description("Envelopes\nDefault: Window=20, Percent=0.1\nOutput: Top, Bottom")]
        public ISeriesArray Envelopes(Series Input) { return GetIndicatorM<Envelopes>(Input); }

        /// <summary>
        /// EMA is a single Window wrapper, with a documented default of 14.
        /// </summary>
        [Description("Exponential Moving Average\nDefault: Window=14")]
        public Series EMA(Series Input, numeric Window) { return GetIndicator<ExponentialMovingAverage>(Input, Window); }

        [Description("Exponential Moving Average\nDefault: Window=14")]
        public Series EMA(Series Input) { return GetIndicator<ExponentialMovingAverage>(Input); }

        /// <summary>
        /// RegressionOrder is forwarded as the enum value itself. The shorter overloads drop it
        /// first and then Window, so there is no form that sets the order while keeping the default
        /// window.
        /// </summary>
        [Description("Forecast Oscillator\nDefault: Window=13, RegressionOrder=Linear")]
        public Series FO(Series Input, numeric Window, RegressionOrder RegressionOrder) { return GetIndicator<ForecastOscillator>(Input, Window, RegressionOrder); }

        [Description("Forecast Oscillator\nDefault: Window=13, RegressionOrder=Linear")]
        public Series FO(Series Input, numeric Window) { return GetIndicator<ForecastOscillator>(Input, Window); }

        [Description("Forecast Oscillator\nDefault: Window=13, RegressionOrder=Linear")]
        public Series FO(Series Input) { return GetIndicator<ForecastOscillator>(Input); }

        /// <summary>
        /// Fractals takes no settings and returns two lines, FractUp and FractDown, through
        /// GetIndicatorM.
        /// </summary>
        [Description("Fractals\nDefault: \nOutput: FractUp, FractDown")]
        public ISeriesArray Fractals(Series Input) { return GetIndicatorM<Fractals>(Input); }

        /// <summary>
        /// KAMA has one Window setting, documented as 10; the Input-only overload below forwards
        /// nothing besides Input.
        /// </summary>
        [Description("Kaufman's Adaptive Moving Average\nDefault: Window=10")]
        public Series KAMA(Series Input, numeric Window) { return GetIndicator<KaufmanMovingAverage>(Input, Window); }

        [Description("Kaufman's Adaptive Moving Average\nDefault: Window=10")]
        public Series KAMA(Series Input) { return GetIndicator<KaufmanMovingAverage>(Input); }

        /// <summary>
        /// FilterPercentage is declared numeric, while other percentage-like settings in this
        /// class, such as Percent on Envelopes, are double. KAMAFilter(Input, 10, 15) forwards
        /// Input, 10 and 15.
        /// </summary>
        [Description("Kaufman's Adaptive Moving Average Filter\nDefault: Window=10, FilterPercentage=15")]
        public Series KAMAFilter(Series Input, numeric Window, numeric FilterPercentage) { return GetIndicator<KaufmanMovingAverageFilter>(Input, Window, FilterPercentage); }

        [Description("Kaufman's Adaptive Moving Average Filter\nDefault: Window=10, FilterPercentage=15")]
        public Series KAMAFilter(Series Input, numeric Window) { return GetIndicator<KaufmanMovingAverageFilter>(Input, Window); }

        [Description("Kaufman's Adaptive Moving Average Filter\nDefault: Window=10, FilterPercentage=15")]
        public Series KAMAFilter(Series Input) { return GetIndicator<KaufmanMovingAverageFilter>(Input); }

        /// <summary>
        /// Keltner has the widest overload set. SummatorType lives in the Summators sub-namespace,
        /// which the using directives do not import, so it is written in full. Keltner(Input, 20,
        /// SummatorType.Exponential, 1.5) forwards all four values in that order.
        /// </summary>
        [Description("Keltner Channel\nDefault: Window=20, AverageType=Exponential, NumDev=1.5\nOutput: Top, Middle, Bottom")]
        public ISeriesArray Keltner(Series Input, numeric Window, BRIRETO.Clients.Charts.TimeSeries.Indicators.Summators.SummatorType AverageType, double NumDev) { return GetIndicatorM<KeltnerChannel>(Input, Window, AverageType, NumDev); }

        /// <summary>
        /// This is the only overload in the class that supplies a value itself. It lets a caller
        /// set NumDev without choosing an average type by putting SummatorType.Exponential, the
        /// documented default, in the AverageType slot. Keltner(Input, 20, 2.0) therefore forwards
        /// Input, 20, Exponential and 2.0.
        /// </summary>
        [Description("Keltner Channel\nDefault: Window=20, AverageType=Exponential, NumDev=1.5\nOutput: Top, Middle, Bottom")]
        public ISeriesArray Keltner(Series Input, numeric Window, double NumDev) { return GetIndicatorM<KeltnerChannel>(Input, Window, BRIRETO.Clients.Charts.TimeSeries.Indicators.Summators.SummatorType.Exponential, NumDev); }

        /// <summary>
        /// This form is told apart from the NumDev form above by the type of the third argument,
        /// SummatorType versus double. NumDev is not forwarded here.
        /// </summary>
        [Description("Keltner Channel\nDefault: Window=20, AverageType=Exponential, NumDev=1.5\nOutput: Top, Middle, Bottom")]
        public ISeriesArray Keltner(Series Input, numeric Window, BRIRETO.Clients.Charts.TimeSeries.Indicators.Summators.SummatorType AverageType) { return GetIndicatorM<KeltnerChannel>(Input, Window, AverageType); }

        /// <summary>
        /// Only Window is forwarded; both AverageType and NumDev are left out.
        /// </summary>
        [Description("Keltner Channel\nDefault: Window=20, AverageType=Exponential, NumDev=1.5\nOutput: Top, Middle, Bottom")]
        public ISeriesArray Keltner(Series Input, numeric Window) { return GetIndicatorM<KeltnerChannel>(Input, Window); }

        [Description("Keltner Channel\nDefault: Window=20, AverageType=Exponential, NumDev=1.5\nOutput: Top, Middle, Bottom")]
        public ISeriesArray Keltner(Series Input) { return GetIndicatorM<KeltnerChannel>(Input); }

        /// <summary>
        /// LSMA has the same Window-then-RegressionOrder shape as FO, with the order dropped first
        /// in shorter calls.
        /// </summary>
        [Description("Least Square Moving Average\nDefault: Window=9, RegressionOrder=Linear")]
        public Series LSMA(Series Input, numeric Window, RegressionOrder RegressionOrder) { return GetIndicator<LeastSquareMovingAverage>(Input, Window, RegressionOrder); }

        [Description("Least Square Moving Average\nDefault: Window=9, RegressionOrder=Linear")]
        public Series LSMA(Series Input, numeric Window) { return GetIndicator<LeastSquareMovingAverage>(Input, Window); }

        [Description("Least Square Moving Average\nDefault: Window=9, RegressionOrder=Linear")]
        public Series LSMA(Series Input) { return GetIndicator<LeastSquareMovingAverage>(Input); }

        /// <summary>
        /// The parameters run signal, slow, fast, not fast first. So MACD(Input, 12) sets
        /// SignalWindow to 12, not FastWindow. The result has three lines: Histogram, MACD and
        /// Signal.
        /// </summary>
        [Description("MACD\nDefault: SignalWindow=9, SlowWindow=26, FastWindow=12\nOutput: Histogram, MACD, Signal")]
        public ISeriesArray MACD(Series Input, numeric SignalWindow, numeric SlowWindow, numeric FastWindow) { return GetIndicatorM<MACD>(Input, SignalWindow, SlowWindow, FastWindow); }

        /// <summary>
        /// FastWindow is omitted; changing only the fast window needs the full overload.
        /// </summary>
        [Description("MACD\nDefault: SignalWindow=9, SlowWindow=26, FastWindow=12\nOutput: Histogram, MACD, Signal")]
        public ISeriesArray MACD(Series Input, numeric SignalWindow, numeric SlowWindow) { return GetIndicatorM<MACD>(Input, SignalWindow, SlowWindow); }

        [Description("MACD\nDefault: SignalWindow=9, SlowWindow=26, FastWindow=12\nOutput: Histogram, MACD, Signal")]
        public ISeriesArray MACD(Series Input, numeric SignalWindow) { return GetIndicatorM<MACD>(Input, SignalWindow); }

        [Description("MACD\nDefault: SignalWindow=9, SlowWindow=26, FastWindow=12\nOutput: Histogram, MACD, Signal")]
        public ISeriesArray MACD(Series Input) { return GetIndicatorM<MACD>(Input); }

        /// <summary>
        /// Window comes before AveragePeriod, so MASS(Input, 30) changes Window and forwards no
        /// AveragePeriod.
        /// </summary>
        [Description("Mass Index\nDefault: Window=25, AveragePeriod=9")]
        public Series MASS(Series Input, numeric Window, numeric AveragePeriod) { return GetIndicator<MassIndex>(Input, Window, AveragePeriod); }

        [Description("Mass Index\nDefault: Window=25, AveragePeriod=9")]
        public Series MASS(Series Input, numeric Window) { return GetIndicator<MassIndex>(Input, Window); }

        [Description("Mass Index\nDefault: Window=25, AveragePeriod=9")]
        public Series MASS(Series Input) { return GetIndicator<MassIndex>(Input); }

        /// <summary>
        /// MedianPrice lives in the PriceOperators sub-namespace, which is not among the using
        /// directives, so the type is written with its full name. Typical and WghtClose below are
        /// written the same way.
        /// </summary>
        [Description("Median Price\nDefault: ")]
        public Series Median(Series Input) { return GetIndicator<BRIRETO.Clients.Charts.TimeSeries.Indicators.PriceOperators.MedianPrice>(Input); }

        /// <summary>
        /// The indicator type is named in full. The class also has a method called Momentum, and
        /// the full name makes clear the type argument is the Indicators type.
        /// </summary>
        [Description("Momentum\nDefault: Window=12")]
        public Series Momentum(Series Input, numeric Window) { return GetIndicator<BRIRETO.Clients.Charts.TimeSeries.Indicators.Momentum>(Input, Window); }

        [Description("Momentum\nDefault: Window=12")]
        public Series Momentum(Series Input) { return GetIndicator<BRIRETO.Clients.Charts.TimeSeries.Indicators.Momentum>(Input); }

        /// <summary>
        /// MFI maps to the MoneyFlow type and takes a single Window.
        /// </summary>
        [Description("Money Flow Index\nDefault: Window=14")]
        public Series MFI(Series Input, numeric Window) { return GetIndicator<MoneyFlow>(Input, Window); }

        [Description("Money Flow Index\nDefault: Window=14")]
        public Series MFI(Series Input) { return GetIndicator<MoneyFlow>(Input); }

        /// <summary>
        /// StartValue is a double, not numeric, so it can carry a fractional starting level.
        /// NVI(Input, 100) forwards the documented default explicitly.
        /// </summary>
        [Description("Negative Volume Index\nDefault: StartValue=100")]
        public Series NVI(Series Input, double StartValue) { return GetIndicator<NegativeVolumeIndex>(Input, StartValue); }

        [Description("Negative Volume Index\nDefault: StartValue=100")]
        public Series NVI(Series Input) { return GetIndicator<NegativeVolumeIndex>(Input); }

        /// <summary>
        /// OBV takes no settings and is written with its fully qualified type name.
        /// </summary>
        [Description("On Balance Volume\nDefault: ")]
        public Series OBV(Series Input) { return GetIndicator<BRIRETO.Clients.Charts.TimeSeries.Indicators.OnBalanceVolume>(Input); }

        /// <summary>
        /// Maximum comes before Step, so SAR(Input, 0.02) sets Maximum to 0.02, not the step.
        /// Changing Step requires passing both values.
        /// </summary>
        [Description("Parabolic SAR\nDefault: Maximum=0.2, Step=0.02")]
        public Series SAR(Series Input, double Maximum, double Step) { return GetIndicator<ParabolicSAR>(Input, Maximum, Step); }

        [Description("Parabolic SAR\nDefault: Maximum=0.2, Step=0.02")]
        public Series SAR(Series Input, double Maximum) { return GetIndicator<ParabolicSAR>(Input, Maximum); }

        [Description("Parabolic SAR\nDefault: Maximum=0.2, Step=0.02")]
        public Series SAR(Series Input) { return GetIndicator<ParabolicSAR>(Input); }

        /// <summary>
        /// Perf takes no settings and forwards only Input to the fully qualified Performance type.
        /// </summary>
        [Description("Performance\nDefault: ")]
        public Series Perf(Series Input) { return GetIndicator<BRIRETO.Clients.Charts.TimeSeries.Indicators.Performance>(Input); }

        /// <summary>
        /// Both flags are bools, and IgnoreUSSunday comes first, so changing only IgnoreUSHolidays
        /// still requires passing IgnoreUSSunday. The result has nine named lines: PP, R4 to R1 and
        /// S1 to S4.
        /// </summary>
        [Description("Pivot Points\nDefault: IgnoreUSSunday=False, IgnoreUSHolidays=True\nOutput: PP, R4, R3, R2, R1, S1, S2, S3, S4")]
        public ISeriesArray PPs(Series Input, bool IgnoreUSSunday, bool IgnoreUSHolidays) { return GetIndicatorM<PivotPoints>(Input, IgnoreUSSunday, IgnoreUSHolidays); }

        /// <summary>
        /// Only IgnoreUSSunday is forwarded; IgnoreUSHolidays is left out.
        /// </summary>
        [Description("Pivot Points\nDefault: IgnoreUSSunday=False, IgnoreUSHolidays=True\nOutput: PP, R4, R3, R2, R1, S1, S2, S3, S4")]
        public ISeriesArray PPs(Series Input, bool IgnoreUSSunday) { return GetIndicatorM<PivotPoints>(Input, IgnoreUSSunday); }

        [Description("Pivot Points\nDefault: IgnoreUSSunday=False, IgnoreUSHolidays=True\nOutput: PP, R4, R3, R2, R1, S1, S2, S3, S4")]
        public ISeriesArray PPs(Series Input) { return GetIndicatorM<PivotPoints>(Input); }

        /// <summary>
        /// This has the same overload set and outputs as PPs but forwards to PivotPointsMonthly.
        /// The pivot families here differ only by their type argument.
        /// </summary>
        [Description("Pivot Points (Monthly)\nDefault: IgnoreUSSunday=False, IgnoreUSHolidays=True\nOutput: PP, R4, R3, R2, R1, S1, S2, S3, S4")]
        public ISeriesArray MntPPs(Series Input, bool IgnoreUSSunday, bool IgnoreUSHolidays) { return GetIndicatorM<PivotPointsMonthly>(Input, IgnoreUSSunday, IgnoreUSHolidays); }

        [Description("Pivot Points (Monthly)\nDefault: IgnoreUSSunday=False, IgnoreUSHolidays=True\nOutput: PP, R4, R3, R2, R1, S1, S2, S3, S4")]
        public ISeriesArray MntPPs(Series Input, bool IgnoreUSSunday) { return GetIndicatorM<PivotPointsMonthly>(Input, IgnoreUSSunday); }

        [Description("Pivot Points (Monthly)\nDefault: IgnoreUSSunday=False, IgnoreUSHolidays=True\nOutput: PP, R4, R3, R2, R1, S1, S2, S3, S4")]
        public ISeriesArray MntPPs(Series Input) { return GetIndicatorM<PivotPointsMonthly>(Input); }

        /// <summary>
        /// The weekly variant follows the same pattern, with PivotPointsWeekly as the type
        /// argument.
        /// </summary>
        [Description("Pivot Points (Weekly)\nDefault: IgnoreUSSunday=False, IgnoreUSHolidays=True\nOutput: PP, R4, R3, R2, R1, S1, S2, S3, S4")]
        public ISeriesArray WkPPs(Series Input, bool IgnoreUSSunday, bool IgnoreUSHolidays) { return GetIndicatorM<PivotPointsWeekly>(Input, IgnoreUSSunday, IgnoreUSHolidays); }

        [Description("Pivot Points (Weekly)\nDefault: IgnoreUSSunday=False, IgnoreUSHolidays=True\nOutput: PP, R4, R3, R2, R1, S1, S2, S3, S4")]
        public ISeriesArray WkPPs(Series Input, bool IgnoreUSSunday) { return GetIndicatorM<PivotPointsWeekly>(Input, IgnoreUSSunday); }

        [Description("Pivot Points (Weekly)\nDefault: IgnoreUSSunday=False, IgnoreUSHolidays=True\nOutput: PP, R4, R3, R2, R1, S1, S2, S3, S4")]
        public ISeriesArray WkPPs(Series Input) { return GetIndicatorM<PivotPointsWeekly>(Input); }

        /// <summary>
        /// RM1, RM2, SM1 and SM2 are added to the nine pivot outputs, thirteen lines in all, with
        /// the same two flags in the same order.
        /// </summary>
        [Description("Pivot Points (With Midpoints)\nDefault: IgnoreUSSunday=False, IgnoreUSHolidays=True\nOutput: PP, R4, R3, R2, R1, S1, S2, S3, S4, RM1, RM2, SM1, SM2")]
        public ISeriesArray MidPPs(Series Input, bool IgnoreUSSunday, bool IgnoreUSHolidays) { return GetIndicatorM<PivotMiddlePoints>(Input, IgnoreUSSunday, IgnoreUSHolidays); }

        [Description("Pivot Points (With Midpoints)\nDefault: IgnoreUSSunday=False, IgnoreUSHolidays=True\nOutput: PP, R4, R3, R2, R1, S1, S2, S3, S4, RM1, RM2, SM1, SM2")]
        public ISeriesArray MidPPs(Series Input, bool IgnoreUSSunday) { return GetIndicatorM<PivotMiddlePoints>(Input, IgnoreUSSunday); }

        [Description("Pivot Points (With Midpoints)\nDefault: IgnoreUSSunday=False, IgnoreUSHolidays=True\nOutput: PP, R4, R3, R2, R1, S1, S2, S3, S4, RM1, RM2, SM1, SM2")]
        public ISeriesArray MidPPs(Series Input) { return GetIndicatorM<PivotMiddlePoints>(Input); }

        /// <summary>
        /// StartValue is a double, exactly as in NVI, and is the only setting.
        /// </summary>
        [Description("Positive Volume Index\nDefault: StartValue=100")]
        public Series PVI(Series Input, double StartValue) { return GetIndicator<PositiveVolumeIndex>(Input, StartValue); }

        [Description("Positive Volume Index\nDefault: StartValue=100")]
        public Series PVI(Series Input) { return GetIndicator<PositiveVolumeIndex>(Input); }

        /// <summary>
        /// Four settings follow Input: Percentage, MovingAverage, SlowWindow, FastWindow. Because
        /// the flag and the average type come first, changing a window means restating both. A call
        /// with false, an average type and 26 forwards four arguments and leaves FastWindow out.
        /// </summary>
        [Description("Price Oscillator\nDefault: Percentage=True, MovingAverage=Simple, SlowWindow=26, FastWindow=9")]
        public Series PO(Series Input, bool Percentage, MovingAverageType MovingAverage, numeric SlowWindow, numeric FastWindow) { return GetIndicator<Oscilliator>(Input, Percentage, MovingAverage, SlowWindow, FastWindow); }

        [Description("Price Oscillator\nDefault: Percentage=True, MovingAverage=Simple, SlowWindow=26, FastWindow=9")]
        public Series PO(Series Input, bool Percentage, MovingAverageType MovingAverage, numeric SlowWindow) { return GetIndicator<Oscilliator>(Input, Percentage, MovingAverage, SlowWindow); }

        /// <summary>
        /// Both windows are omitted here; only the flag and the MovingAverageType are forwarded.
        /// </summary>
        [Description("Price Oscillator\nDefault: Percentage=True, MovingAverage=Simple, SlowWindow=26, FastWindow=9")]
        public Series PO(Series Input, bool Percentage, MovingAverageType MovingAverage) { return GetIndicator<Oscilliator>(Input, Percentage, MovingAverage); }

        [Description("Price Oscillator\nDefault: Percentage=True, MovingAverage=Simple, SlowWindow=26, FastWindow=9")]
        public Series PO(Series Input, bool Percentage) { return GetIndicator<Oscilliator>(Input, Percentage); }

        [Description("Price Oscillator\nDefault: Percentage=True, MovingAverage=Simple, SlowWindow=26, FastWindow=9")]
        public Series PO(Series Input) { return GetIndicator<Oscilliator>(Input); }

        /// <summary>
        /// PVT takes no settings and forwards Input alone.
        /// </summary>
        [Description("Price Volume Trend\nDefault: ")]
        public Series PVT(Series Input) { return GetIndicator<PriceVolumeTrend>(Input); }

        /// <summary>
        /// RoC has one Window setting, documented as 14.
        /// </summary>
        [Description("Rate Of Change\nDefault: Window=14")]
        public Series RoC(Series Input, numeric Window) { return GetIndicator<RateOfChange>(Input, Window); }

        [Description("Rate Of Change\nDefault: Window=14")]
        public Series RoC(Series Input) { return GetIndicator<RateOfChange>(Input); }

        /// <summary>
        /// RSI has one Window setting; its documented default is 20.
        /// </summary>
        [Description("Relative Strength Index\nDefault: Window=20")]
        public Series RSI(Series Input, numeric Window) { return GetIndicator<RelativeStrengthIndex>(Input, Window); }

        [Description("Relative Strength Index\nDefault: Window=20")]
        public Series RSI(Series Input) { return GetIndicator<RelativeStrengthIndex>(Input); }

        /// <summary>
        /// RMA takes a double K instead of a window length, with 0.1 listed as the default.
        /// </summary>
        [Description("Rolling Moving Average\nDefault: K=0.1")]
        public Series RMA(Series Input, double K) { return GetIndicator<RollingMovAvg>(Input, K); }

        [Description("Rolling Moving Average\nDefault: K=0.1")]
        public Series RMA(Series Input) { return GetIndicator<RollingMovAvg>(Input); }

        /// <summary>
        /// SMA forwards to the MovingAverage type, not to a type named after the method.
        /// </summary>
        [Description("Simple Moving Average\nDefault: Window=14")]
        public Series SMA(Series Input, numeric Window) { return GetIndicator<MovingAverage>(Input, Window); }

        [Description("Simple Moving Average\nDefault: Window=14")]
        public Series SMA(Series Input) { return GetIndicator<MovingAverage>(Input); }

        /// <summary>
        /// SMMA has one Window setting, like SMA.
        /// </summary>
        [Description("Smoothed Moving Average\nDefault: Window=14")]
        public Series SMMA(Series Input, numeric Window) { return GetIndicator<SmoothedMovingAverage>(Input, Window); }

        [Description("Smoothed Moving Average\nDefault: Window=14")]
        public Series SMMA(Series Input) { return GetIndicator<SmoothedMovingAverage>(Input); }

        /// <summary>
        /// StdDev has one Window setting and yields a single line.
        /// </summary>
        [Description("Standard Deviation\nDefault: Window=14")]
        public Series StdDev(Series Input, numeric Window) { return GetIndicator<StandardDeviation>(Input, Window); }

        [Description("Standard Deviation\nDefault: Window=14")]
        public Series StdDev(Series Input) { return GetIndicator<StandardDeviation>(Input); }

        /// <summary>
        /// PeriodD comes before PeriodK, so Stoch(Input, 5) changes PeriodD, not PeriodK. The
        /// outputs are %K and %D.
        /// </summary>
        [Description("Stochastic\nDefault: PeriodD=3, PeriodK=14\nOutput: %K, %D")]
        public ISeriesArray Stoch(Series Input, numeric PeriodD, numeric PeriodK) { return GetIndicatorM<StochasticIndicator>(Input, PeriodD, PeriodK); }

        [Description("Stochastic\nDefault: PeriodD=3, PeriodK=14\nOutput: %K, %D")]
        public ISeriesArray Stoch(Series Input, numeric PeriodD) { return GetIndicatorM<StochasticIndicator>(Input, PeriodD); }

        [Description("Stochastic\nDefault: PeriodD=3, PeriodK=14\nOutput: %K, %D")]
        public ISeriesArray Stoch(Series Input) { return GetIndicatorM<StochasticIndicator>(Input); }

        /// <summary>
        /// There are three settings in the order Window, Multiplier, RegressionOrder, and each
        /// shorter overload removes one from the end. LinearR(Input, 9, 2.0) forwards Window 9 and
        /// Multiplier 2.0.
        /// </summary>
        [Description("Tangent of Linear Regression\nDefault: Window=9, Multiplier=1, RegressionOrder=Linear")]
        public Series LinearR(Series Input, numeric Window, double Multiplier, RegressionOrder RegressionOrder) { return GetIndicator<TangentLinearRegression>(Input, Window, Multiplier, RegressionOrder); }

        [Description("Tangent of Linear Regression\nDefault: Window=9, Multiplier=1, RegressionOrder=Linear")]
        public Series LinearR(Series Input, numeric Window, double Multiplier) { return GetIndicator<TangentLinearRegression>(Input, Window, Multiplier); }

        [Description("Tangent of Linear Regression\nDefault: Window=9, Multiplier=1, RegressionOrder=Linear")]
        public Series LinearR(Series Input, numeric Window) { return GetIndicator<TangentLinearRegression>(Input, Window); }

        [Description("Tangent of Linear Regression\nDefault: Window=9, Multiplier=1, RegressionOrder=Linear")]
        public Series LinearR(Series Input) { return GetIndicator<TangentLinearRegression>(Input); }

        /// <summary>
        /// TRIMA has one Window setting, documented as 35.
        /// </summary>
        [Description("Triangular Moving Average\nDefault: Window=35")]
        public Series TRIMA(Series Input, numeric Window) { return GetIndicator<TriangularMovingAverage>(Input, Window); }

        [Description("Triangular Moving Average\nDefault: Window=35")]
        public Series TRIMA(Series Input) { return GetIndicator<TriangularMovingAverage>(Input); }

        /// <summary>
        /// The period order and output names match Alligator's three periods, but there are no
        /// offsets. Triple(Input, 4, 7) sets FastPeriod and MedianPeriod only.
        /// </summary>
        [Description("Triple Moving Average\nDefault: FastPeriod=5, MedianPeriod=8, SlowPeriod=13\nOutput: Slow, Median, Fast")]
        public ISeriesArray Triple(Series Input, numeric FastPeriod, numeric MedianPeriod, numeric SlowPeriod) { return GetIndicatorM<TripleMovAvg>(Input, FastPeriod, MedianPeriod, SlowPeriod); }

        [Description("Triple Moving Average\nDefault: FastPeriod=5, MedianPeriod=8, SlowPeriod=13\nOutput: Slow, Median, Fast")]
        public ISeriesArray Triple(Series Input, numeric FastPeriod, numeric MedianPeriod) { return GetIndicatorM<TripleMovAvg>(Input, FastPeriod, MedianPeriod); }

        [Description("Triple Moving Average\nDefault: FastPeriod=5, MedianPeriod=8, SlowPeriod=13\nOutput: Slow, Median, Fast")]
        public ISeriesArray Triple(Series Input, numeric FastPeriod) { return GetIndicatorM<TripleMovAvg>(Input, FastPeriod); }

        [Description("Triple Moving Average\nDefault: FastPeriod=5, MedianPeriod=8, SlowPeriod=13\nOutput: Slow, Median, Fast")]
        public ISeriesArray Triple(Series Input) { return GetIndicatorM<TripleMovAvg>(Input); }

        /// <summary>
        /// TRIX has one Window setting.
        /// </summary>
        [Description("TRIX\nDefault: Window=15")]
        public Series TRIX(Series Input, numeric Window) { return GetIndicator<TRIX>(Input, Window); }

        [Description("TRIX\nDefault: Window=15")]
        public Series TRIX(Series Input) { return GetIndicator<TRIX>(Input); }

        /// <summary>
        /// TypicalPrice comes from the PriceOperators sub-namespace, hence the full name.
        /// </summary>
        [Description("Typical Price\nDefault: ")]
        public Series Typical(Series Input) { return GetIndicator<BRIRETO.Clients.Charts.TimeSeries.Indicators.PriceOperators.TypicalPrice>(Input); }

        /// <summary>
        /// The parameters run MedianWindow, SlowWindow, FastWindow, so UltOsc(Input, 7) sets
        /// MedianWindow to 7, not FastWindow.
        /// </summary>
        [Description("Ultimate Oscillator\nDefault: MedianWindow=14, SlowWindow=28, FastWindow=7")]
        public Series UltOsc(Series Input, numeric MedianWindow, numeric SlowWindow, numeric FastWindow) { return GetIndicator<UltimateOscilliator>(Input, MedianWindow, SlowWindow, FastWindow); }

        [Description("Ultimate Oscillator\nDefault: MedianWindow=14, SlowWindow=28, FastWindow=7")]
        public Series UltOsc(Series Input, numeric MedianWindow, numeric SlowWindow) { return GetIndicator<UltimateOscilliator>(Input, MedianWindow, SlowWindow); }

        [Description("Ultimate Oscillator\nDefault: MedianWindow=14, SlowWindow=28, FastWindow=7")]
        public Series UltOsc(Series Input, numeric MedianWindow) { return GetIndicator<UltimateOscilliator>(Input, MedianWindow); }

        [Description("Ultimate Oscillator\nDefault: MedianWindow=14, SlowWindow=28, FastWindow=7")]
        public Series UltOsc(Series Input) { return GetIndicator<UltimateOscilliator>(Input); }

        /// <summary>
        /// VMA takes a double K, as RMA does, with 0.078 listed as the default.
        /// </summary>
        [Description("Variable Moving Average\nDefault: K=0.078")]
        public Series VMA(Series Input, double K) { return GetIndicator<VariableMovAvg>(Input, K); }

        [Description("Variable Moving Average\nDefault: K=0.078")]
        public Series VMA(Series Input) { return GetIndicator<VariableMovAvg>(Input); }

        /// <summary>
        /// The indicator type is named in full because the class also has a method called
        /// Volatility.
        /// </summary>
        [Description("Volatility\nDefault: Window=20")]
        public Series Volatility(Series Input, numeric Window) { return GetIndicator<BRIRETO.Clients.Charts.TimeSeries.Indicators.Volatility>(Input, Window); }

        [Description("Volatility\nDefault: Window=20")]
        public Series Volatility(Series Input) { return GetIndicator<BRIRETO.Clients.Charts.TimeSeries.Indicators.Volatility>(Input); }

        /// <summary>
        /// Window precedes AveragePeriod; CHV(Input, 10) forwards Window only.
        /// </summary>
        [Description("Volatility Chaikins\nDefault: Window=10, AveragePeriod=10")]
        public Series CHV(Series Input, numeric Window, numeric AveragePeriod) { return GetIndicator<VolatilityChaikins>(Input, Window, AveragePeriod); }

        [Description("Volatility Chaikins\nDefault: Window=10, AveragePeriod=10")]
        public Series CHV(Series Input, numeric Window) { return GetIndicator<VolatilityChaikins>(Input, Window); }

        [Description("Volatility Chaikins\nDefault: Window=10, AveragePeriod=10")]
        public Series CHV(Series Input) { return GetIndicator<VolatilityChaikins>(Input); }

        /// <summary>
        /// VR has one Window setting.
        /// </summary>
        [Description("Volatility Ratio\nDefault: Window=14")]
        public Series VR(Series Input, numeric Window) { return GetIndicator<VolatilityRatio>(Input, Window); }

        [Description("Volatility Ratio\nDefault: Window=14")]
        public Series VR(Series Input) { return GetIndicator<VolatilityRatio>(Input); }

        /// <summary>
        /// Vol wraps the VolumeSeries type and takes no settings.
        /// </summary>
        [Description("Volume\nDefault: ")]
        public Series Vol(Series Input) { return GetIndicator<VolumeSeries>(Input); }

        /// <summary>
        /// Percentage comes first and LongPeriod precedes ShortPeriod. VOSC(Input, true, 40)
        /// forwards a new long period and leaves ShortPeriod out.
        /// </summary>
        [Description("Volume Oscillator\nDefault: Percentage=True, LongPeriod=28, ShortPeriod=14")]
        public Series VOSC(Series Input, bool Percentage, numeric LongPeriod, numeric ShortPeriod) { return GetIndicator<VolumeOscillator>(Input, Percentage, LongPeriod, ShortPeriod); }

        [Description("Volume Oscillator\nDefault: Percentage=True, LongPeriod=28, ShortPeriod=14")]
        public Series VOSC(Series Input, bool Percentage, numeric LongPeriod) { return GetIndicator<VolumeOscillator>(Input, Percentage, LongPeriod); }

        [Description("Volume Oscillator\nDefault: Percentage=True, LongPeriod=28, ShortPeriod=14")]
        public Series VOSC(Series Input, bool Percentage) { return GetIndicator<VolumeOscillator>(Input, Percentage); }

        [Description("Volume Oscillator\nDefault: Percentage=True, LongPeriod=28, ShortPeriod=14")]
        public Series VOSC(Series Input) { return GetIndicator<VolumeOscillator>(Input); }

        /// <summary>
        /// WeightedClose is taken from the PriceOperators sub-namespace by its full name.
        /// </summary>
        [Description("Weighted Close\nDefault: ")]
        public Series WghtClose(Series Input) { return GetIndicator<BRIRETO.Clients.Charts.TimeSeries.Indicators.PriceOperators.WeightedClose>(Input); }

        /// <summary>
        /// WMA has one Window setting.
        /// </summary>
        [Description("Weighted Moving Average\nDefault: Window=35")]
        public Series WMA(Series Input, numeric Window) { return GetIndicator<WeightedMovingAverage>(Input, Window); }

        [Description("Weighted Moving Average\nDefault: Window=35")]
        public Series WMA(Series Input) { return GetIndicator<WeightedMovingAverage>(Input); }

        /// <summary>
        /// PercentR forwards to the WilliamsR type and takes a single Window.
        /// </summary>
        [Description("William's %R\nDefault: Window=14")]
        public Series PercentR(Series Input, numeric Window) { return GetIndicator<WilliamsR>(Input, Window); }

        [Description("William's %R\nDefault: Window=14")]
        public Series PercentR(Series Input) { return GetIndicator<WilliamsR>(Input); }

        /// <summary>
        /// This last family takes two periods, fast first, and returns two lines named Slow and
        /// Fast. WCCI(Input, 6) forwards FastPeriod only.
        /// </summary>
        [Description("Woodies CCI\nDefault: FastPeriod=6, SlowPeriod=14\nOutput: Slow, Fast")]
        public ISeriesArray WCCI(Series Input, numeric FastPeriod, numeric SlowPeriod) { return GetIndicatorM<WoodyCCI>(Input, FastPeriod, SlowPeriod); }

        [Description("Woodies CCI\nDefault: FastPeriod=6, SlowPeriod=14\nOutput: Slow, Fast")]
        public ISeriesArray WCCI(Series Input, numeric FastPeriod) { return GetIndicatorM<WoodyCCI>(Input, FastPeriod); }

        [Description("Woodies CCI\nDefault: FastPeriod=6, SlowPeriod=14\nOutput: Slow, Fast")]
        public ISeriesArray WCCI(Series Input) { return GetIndicatorM<WoodyCCI>(Input); }
    }
}
