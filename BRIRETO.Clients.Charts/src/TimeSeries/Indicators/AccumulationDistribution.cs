/*
 * Computes a set of chart indicators bar by bar from the stock bars (high, low, close, volume) or
 * from an input series. Each class declares its default output series, exposes its settings as
 * serializable properties whose setters raise a change notification, and overrides Recalculate to
 * walk bars from a start index up to arg.End, writing into the columns of arg.RArray. Running sums
 * and averages live in summator fields that persist between calls. Each Recalculate first calls
 * Start on them with the requested start and period, which returns the first index the loop
 * processes. It then feeds one value per bar in index order through Add before reading Average,
 * Sum or StdDev. Raw per-bar prices come from shared helpers such as MedianPrice, TypicalPrice and
 * AverageTrueRange.Calculate.
 */
using System;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using BRIRETO.Clients.Charts.Custom.Colors;
using BRIRETO.Clients.Charts.Details;
using BRIRETO.Clients.Charts.TimeSeries.Indicators.PriceOperators;
using BRIRETO.Clients.Charts.TimeSeries.Indicators.Summators;
using BRIRETO.Clients.Charts.Utils;

namespace BRIRETO.Clients.Charts.TimeSeries.Indicators
{
    [TimeSeries("Accumulation/Distribution", "A/D", "Volumes", Profiles.AreaScale.Free, SourceScale = Profiles.AreaScale.Stock)]
    public class AccumulationDistribution : PeriodicIndicator
    {
        /// <summary>
        /// Holds the per-bar money-flow values; the output reads its Sum, not its Average.
        /// </summary>
        private readonly Summator _Sum = new Summator();

        public AccumulationDistribution()
        {
            Window = 14;
        }

        protected internal override DataSeries[] DefaultSubseries
        {
            get { return new DataSeries(this, "A/D", System.Drawing.Color.CornflowerBlue).AsArray(); }
        }

        public override void Recalculate(RecalculateArg arg)
        {
            // The loop begins at the index returned by Start, which also prepares the summator for
            // the current Window, so bars are re-added in order from there.
            for (var i = _Sum.Start(arg.Start, Window); i < arg.End; i++)
            {
                var high = arg.High[i, SeriesOrder.Direct];
                var low = arg.Low[i, SeriesOrder.Direct];
                var close = arg.Close[i, SeriesOrder.Direct];
                var volume = arg.Volume[i, SeriesOrder.Direct];
                // A bar with zero range contributes 0 rather than dividing by zero. Example: high
                // 10, low 6, close 9, volume 100 gives 100*((9-6)-(10-9))/4 = 50.
                var range = high - low;
                var val = 0.0;
                if (range != 0)
                    val = volume*((close - low) - (high - close))/range;
                _Sum.Add(i, val);
                // Each bar stores the summator's running Sum after its own value has been added.
                arg.RArray[i, 0] = _Sum.Sum;
            }
            base.Recalculate(arg);
        }
    }

    [TimeSeries("Average Directional Index", "ADX", "Oscillator", Profiles.AreaScale.Free, SourceScale = Profiles.AreaScale.Stock)]
    public class ADX : Indicator
    {
        /// <summary>
        /// One period drives all four smoothed summators.
        /// </summary>
        private int _period = 14;
        private readonly SmoothedSummator _plusMa = new SmoothedSummator();
        private readonly SmoothedSummator _minusMa = new SmoothedSummator();
        private readonly SmoothedSummator _trMa = new SmoothedSummator();

        /// <summary>
        /// Smooths the per-bar DX value; its Average becomes the ADX column.
        /// </summary>
        private readonly SmoothedSummator _mainEma = new SmoothedSummator();

        protected internal override DataSeries[] DefaultSubseries
        {
            get
            {
                return new[]
                           {
                               new DataSeries(this, "ADX", new ChartStyle(SeriesChartType.Line, System.Drawing.Color.Black)),
                               new DataSeries(this, "+DI", new ChartStyle(SeriesChartType.Line, System.Drawing.Color.YellowGreen)),
                               new DataSeries(this, "-DI", new ChartStyle(SeriesChartType.Line, System.Drawing.Color.Brown)),
                           };
            }
        }

        [Description("Period of calculation")]
        [Category("Periods")]
        [XmlSerializable]
        public int Period
        {
            get { return _period; }
            // Only a real change stores the value and raises an Insert change.
            set
            {
                if (_period != value)
                {
                    _period = value;
                    OnChanged(DataChangedMode.Insert);
                }
            }
        }

        protected internal override int MinPointCount
        {
            get { return Period + 2; }
        }

        public override void Recalculate(RecalculateArg arg)
        {
            // The loop starts at the index returned by the DX smoother's Start; the other three
            // smoothers are restarted with the same start and period.
            int start = _mainEma.Start(arg.Start, Period),
                end = arg.End;
            _plusMa.Start(arg.Start, Period);
            _minusMa.Start(arg.Start, Period);
            _trMa.Start(arg.Start, Period);
            for (int i = start; i < end; i++)
            {
                // Index i - 1 is clamped to 0, so bar 0 compares with itself and gets zero
                // directional movement.
                double cH = arg.Stock[Math.Max(0, i - 1), 0];
                double cL = arg.Stock[Math.Max(0, i - 1), 1];
                // Column 3 of the previous bar is the reference for the two extra true-range
                // distances.
                double cTrL = arg.Stock[Math.Max(0, i - 1), 3];

                double h = arg.Stock[i, 0];
                double l = arg.Stock[i, 1];

                double hMcH = h - cH;
                double lMcL = cL - l;

                double plusDM = 0;
                double minusDM = 0;

                // When both moves are negative or they are equal, neither counts; otherwise only
                // the larger move is kept. Example: high 10 over a previous 9 (move 1) and low 8
                // under a previous 8.5 (move 0.5) gives +DM 1 and -DM 0.
                if ((hMcH < 0 && lMcL < 0) || hMcH == lMcL)
                    plusDM = minusDM = 0;
                else if (hMcH > lMcL)
                    plusDM = hMcH;
                else
                    minusDM = lMcL;

                double v1 = Math.Abs(h - l);
                double v2 = Math.Abs(h - cTrL);
                double v3 = Math.Abs(l - cTrL);

                // The true range is the largest of the bar's own range and the two distances from
                // the previous reference value.
                double tr = Math.Max(v1, v2);
                tr = Math.Max(tr, v3);

                // Values are fed to the smoothers before the empty-input check, so an empty bar
                // still advances them, and later bars include its movement.
                _trMa.Add(i, tr);
                _plusMa.Add(i, plusDM);
                _minusMa.Add(i, minusDM);

                // An empty input bar gets NaN in all three columns and adds nothing to the DX
                // smoother.
                if (arg.Input.IsEmpty(i))
                {
                    arg.RArray[i, 0] = arg.RArray[i, 1] = arg.RArray[i, 2] = Double.NaN;
                    continue;
                }

                double plusDI = _plusMa.Average;
                double minusDI = _minusMa.Average;
                tr = _trMa.Average;

                // A zero average true range sets both DI values to 0 instead of dividing by zero.
                if (tr.EqualDouble(0))
                    plusDI = minusDI = 0;
                else
                {
                    // Each DI is the smoothed movement as a percentage of the smoothed true range.
                    // Example: smoothed +DM 2 over a true range of 4 gives +DI 50.
                    plusDI = 100*plusDI/tr;
                    minusDI = 100*minusDI/tr;
                }

                arg.RArray[i, 1] = plusDI;
                arg.RArray[i, 2] = minusDI;

                // DX is 100 times the DI difference over the DI sum. Example: +DI 30 and -DI 10
                // give 100*20/40 = 50. A zero sum leaves DX at 0.
                double temp = Math.Abs(plusDI + minusDI);
                double temp2 = Math.Abs(minusDI - plusDI);

                double di = 0;

                if (!temp.EqualDouble(0)) di = 100*temp2/temp;
                _mainEma.Add(i, di);
                arg.RArray[i, 0] = _mainEma.Average;
            }
        }
    }

    [TimeSeries("Alligator", "Alligator", "Moving Averages", Profiles.AreaScale.Price,
        SourceScale = Profiles.AreaScale.Stock)]
    public class Alligator : Indicator
    {
        /// <summary>
        /// Each of the three smoothers averages the same median price, each over its own period.
        /// </summary>
        private readonly SmoothedSummator Slow = new SmoothedSummator();
        private readonly SmoothedSummator Median = new SmoothedSummator();
        private readonly SmoothedSummator Fast = new SmoothedSummator();
        private int _SlowPeriod = 13;
        private int _MedianPeriod = 8;
        private int _FastPeriod = 5;
        /// <summary>
        /// Holds the forward displacement of the slow, median and fast lines, in that order, and
        /// backs the three offset properties.
        /// </summary>
        private readonly int[] _Offset = {8, 5, 3};

        public Alligator()
        {
            SlowPeriod = 13;
            MedianPeriod = 8;
            FastPeriod = 5;
        }

        [Browsable(true)]
        [Description("Slow Period")]
        [DisplayName("Slow")]
        [Category("Periods")]
        [XmlSerializable]
        public int SlowPeriod
        {
            get { return _SlowPeriod; }
            set
            {
                // Values of 3 or less are ignored without notice, as is an unchanged value.
                if (_SlowPeriod != value && value > 3)
                {
                    _SlowPeriod = value;
                    OnChanged(DataChangedMode.Insert);
                }
            }
        }

        [Browsable(true)]
        [Description("Median Period")]
        [DisplayName("Median")]
        [Category("Periods")]
        [XmlSerializable]
        public int MedianPeriod
        {
            get { return _MedianPeriod; }
            set
            {
                // Values of 2 or less are ignored.
                if (_MedianPeriod != value && value > 2)
                {
                    _MedianPeriod = value;
                    OnChanged(DataChangedMode.Insert);
                }
            }
        }

        [Browsable(true)]
        [Description("Fast Period")]
        [DisplayName("Fast")]
        [Category("Periods")]
        [XmlSerializable]
        public int FastPeriod
        {
            get { return _FastPeriod; }
            set
            {
                // Values of 1 or less are ignored.
                if (_FastPeriod != value && value > 1)
                {
                    _FastPeriod = value;
                    OnChanged(DataChangedMode.Insert);
                }
            }
        }

        [Browsable(true)]
        [Description("Color of Slow Line")]
        [DisplayName("Slow")]
        [Category("Colors")]
        public StoredColor SlowColor
        {
            // The three colors read and write the styles of sub-series 0, 1 and 2 directly, so
            // they depend on the order set in DefaultSubseries.
            get { return SubSeries[0].Style.Color; }
            set
            {
                if (SlowColor != value)
                {
                    SubSeries[0].Style.Color = value;
                    OnStyleChanged();
                }
            }
        }

        [Browsable(true)]
        [Description("Color of Median Line")]
        [DisplayName("Median")]
        [Category("Colors")]
        public StoredColor MedianColor
        {
            get { return SubSeries[1].Style.Color; }
            set
            {
                if (MedianColor != value)
                {
                    SubSeries[1].Style.Color = value;
                    OnStyleChanged();
                }
            }
        }

        [Browsable(true)]
        [Description("Color of Fast Line")]
        [DisplayName("Fast")]
        [Category("Colors")]
        public StoredColor FastColor
        {
            get { return SubSeries[2].Style.Color; }
            set
            {
                if (FastColor != value)
                {
                    SubSeries[2].Style.Color = value;
                    OnStyleChanged();
                }
            }
        }

        [Browsable(false)]
        public new StoredColor Color
        {
            get { return base.Color; }
            set { base.Color = value; }
        }

        [Browsable(false)]
        public new SeriesChartType ChartType
        {
            get { return base.ChartType; }
            set { base.ChartType = value; }
        }

        protected internal override int MinPointCount
        {
            get { return SlowPeriod; }
        }

        protected internal override DataSeries[] DefaultSubseries
        {
            get
            {
                return new[]
                           {
                               new DataSeries(this, "Slow", new ChartStyle(SeriesChartType.Line, System.Drawing.Color.Blue)),
                               new DataSeries(this, "Median", new ChartStyle(SeriesChartType.Line, System.Drawing.Color.Red)),
                               new DataSeries(this, "Fast", new ChartStyle(SeriesChartType.Line, System.Drawing.Color.Green)),
                           };
            }
        }

        [Browsable(true)]
        [DisplayName("Slow, Jaw")]
        [Category("Displacement")]
        [XmlSerializable]
        public int SlowOffset
        {
            get { return _Offset[0]; }
            set
            {
                // Negative values are ignored. Any accepted value, even an unchanged one, pushes
                // all offsets and raises an Insert change.
                if (value > -1)
                {
                    _Offset[0] = value;
                    UpdateOffset();
                }
            }
        }

        [Browsable(true)]
        [DisplayName("Median, Teeth")]
        [Category("Displacement")]
        [XmlSerializable]
        public int MedianOffset
        {
            get { return _Offset[1]; }
            set
            {
                if (value > -1)
                {
                    _Offset[1] = value;
                    UpdateOffset();
                }
            }
        }

        [Browsable(true)]
        [DisplayName("Fast, Lip")]
        [Category("Displacement")]
        [XmlSerializable]
        public int FastOffset
        {
            get { return _Offset[2]; }
            set
            {
                if (value > -1)
                {
                    _Offset[2] = value;
                    UpdateOffset();
                }
            }
        }

        /// <summary>
        /// Offsets are applied after the base initialization, so values held in _Offset reach the
        /// sub-series.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            UpdateOffset();
        }

        /// <summary>
        /// Copies the three displacements onto sub-series 0 to 2 and requests a recalculation.
        /// </summary>
        private void UpdateOffset()
        {
            SubSeries[0].Offset = SlowOffset;
            SubSeries[1].Offset = MedianOffset;
            SubSeries[2].Offset = FastOffset;
            OnChanged(DataChangedMode.Insert);
        }

        public override void Recalculate(RecalculateArg arg)
        {
            // The loop begins at the index the slow smoother returns. The median and fast
            // smoothers are restarted from the same requested start with their own periods.
            int start = Slow.Start(arg.Start, SlowPeriod);
            Median.Start(arg.Start, MedianPeriod);
            Fast.Start(arg.Start, FastPeriod);
            var end = arg.End;
            for (int i = start; i < end; i++)
            {
                // Each bar feeds one median price to all three smoothers, and each column takes
                // the average of one of them.
                double val = MedianPrice.Calculate(arg.Stock, i);
                Slow.Add(i, val);
                Median.Add(i, val);
                Fast.Add(i, val);
                arg.RArray[i, 0] = Slow.Average;
                arg.RArray[i, 1] = Median.Average;
                arg.RArray[i, 2] = Fast.Average;
            }
        }
    }

    [TimeSeries("Average True Range", "ATR", "Volatility", Profiles.AreaScale.Free, SourceScale = Profiles.AreaScale.Stock)]
    public class AverageTrueRange : PeriodicIndicator
    {
        private readonly Summator _Summator = new Summator();

        public AverageTrueRange()
        {
            Window = 14;
        }

        protected internal override DataSeries[] DefaultSubseries
        {
            get { return new DataSeries(this, "ATR", new ChartStyle(SeriesChartType.Line, System.Drawing.Color.Brown)).AsArray(); }
        }

        public override void Recalculate(RecalculateArg arg)
        {
            // The summator's Start gives the first bar to recompute for this Window; each bar adds
            // its true range and stores the windowed Average.
            for (int i = _Summator.Start(arg.Start, Window); i < arg.End; i++)
            {
                double val = Calculate(arg.Stock, i);
                _Summator.Add(i, val);
                arg.RArray[i, 0] = _Summator.Average;
            }
            base.Recalculate(arg);
        }

        /// <summary>
        /// True range: the bar's high-low range, widened by the distances to the previous close
        /// when a previous bar exists. Example: high 12, low 10, previous close 8 gives max(2, 4,
        /// 2) = 4. Bar 0 has no previous close, so only its range counts.
        /// </summary>
        public static double Calculate(StockArray Stock, int Index)
        {
            double h = Stock.High[Index, SeriesOrder.Direct];
            double l = Stock.Low[Index, SeriesOrder.Direct];

            double res = h - l;
            if (Index > 0)
            {
                double cc = Stock.Close[Index - 1, SeriesOrder.Direct];
                res = Math.Max(res, Math.Abs(cc - h));
                res = Math.Max(res, Math.Abs(cc - l));
            }
            return res;
        }

        /// <summary>
        /// True low: the lower of the bar's low and the previous close. Bar 0 uses its own low.
        /// </summary>
        internal static double CalculateTrueLow(StockArray Stock, int i)
        {
            var LowPrice = Stock.Low[i, SeriesOrder.Direct];
            if (i > 0) LowPrice = Math.Min(Stock.Close[i - 1, SeriesOrder.Direct], LowPrice);
            return LowPrice;
        }
    }

    [TimeSeries("Awesome Oscillator", "AO", "Oscillator", Profiles.AreaScale.Free, SourceScale = Profiles.AreaScale.Stock)]
    public class AwesomeOscillator : Indicator
    {
        /// <summary>
        /// Fast and slow simple averages of the median price; the output is their difference.
        /// </summary>
        protected Summator _Slow = new Summator();
        protected Summator _Fast = new Summator();
        private StoredColor _upColor = System.Drawing.Color.Green;
        private int _slowPeriod = 34;
        private int _fastPeriod = 5;

        protected internal override DataSeries[] DefaultSubseries
        {
            get { return new[] {new DataSeries(this, "AO", new ChartStyle(SeriesChartType.Column, System.Drawing.Color.Red))}; }
        }

        [Description("Down Color")]
        [Category("Appearance")]
        [DisplayName("Down Color")]
        public new StoredColor Color
        {
            get { return base.Color; }
            set { base.Color = value; }
        }

        [Description("Up Color")]
        [Category("Appearance")]
        [XmlSerializable]
        [DisplayName("Up Color")]
        public StoredColor UpColor
        {
            get { return _upColor; }
            set
            {
                if (_upColor != value)
                {
                    _upColor = value;
                    OnStyleChanged();
                }
            }
        }

        [DisplayName("Slow")]
        [Category("Periods")]
        [XmlSerializable]
        public int SlowPeriod
        {
            get { return _slowPeriod; }
            set
            {
                // Zero, negative and unchanged values are ignored.
                if (_slowPeriod != value && value > 0)
                {
                    _slowPeriod = value;
                    OnChanged(DataChangedMode.Insert);
                }
            }
        }

        [DisplayName("Fast")]
        [Category("Periods")]
        [XmlSerializable]
        public int FastPeriod
        {
            get { return _fastPeriod; }
            set
            {
                if (_fastPeriod != value && value > 0)
                {
                    _fastPeriod = value;
                    OnChanged(DataChangedMode.Insert);
                }
            }
        }

        protected internal override int MinPointCount
        {
            // Enough points for the longer of the two averages, whichever period is larger.
            get { return Math.Max(SlowPeriod, FastPeriod); }
        }

        public override void Recalculate(RecalculateArg arg)
        {
            // The loop follows the slow summator's start; the fast one is restarted from the same
            // requested start.
            int start = _Slow.Start(arg.Start, SlowPeriod);
            _Fast.Start(arg.Start, FastPeriod);

            for (var i = start; i < arg.End; i++)
            {
                double val = MedianPrice.Calculate(arg.Stock, i);
                _Slow.Add(i, val);
                _Fast.Add(i, val);
                // Example: a fast average of 105 and a slow average of 100 give 5.
                var res = _Fast.Average - _Slow.Average;
                arg.RArray[i, 0] = res;
                // Bar 0 has no previous value, so it gets no per-point color here. Later bars take
                // UpColor when the value rises or stays equal to the previous bar, and the down
                // color otherwise.
                if (i > 0)
                {
                    var prev = arg.RArray[i - 1, 0];
                    arg.RArray[0].PointStyles[i, SeriesOrder.Direct].Color = res > prev || res.EqualDouble(prev) ? UpColor : Color;
                }
            }
        }
    }

    [TimeSeries("Bollinger Band", "BBand", "Channels", Profiles.AreaScale.Any)]
    public class BolingerBand : PeriodicIndicator
    {
        /// <summary>
        /// Tracks both the windowed mean and the standard deviation of the input.
        /// </summary>
        private readonly StdDevSummator _Summator = new StdDevSummator();
        private double _NumStdDev = 2;

        public BolingerBand()
        {
            Window = 14;
        }

        protected internal override DataSeries[] DefaultSubseries
        {
            get
            {
                // The range series shows the top and bottom bands; the middle line follows it.
                return new[]
                           {
                               new RangeSeries(this, "Top,Bottom", new ChartStyle(SeriesChartType.Range, System.Drawing.Color.LightBlue)),
                               new DataSeries(this, "Middle", new ChartStyle(SeriesChartType.Line, System.Drawing.Color.MediumSeaGreen, 1, DashStyle.Solid)),
                           };
            }
        }

        [Browsable(true)]
        [XmlSerializable]
        [Category("Data")]
        [DisplayName("# stdev")]
        public double NumStdDev
        {
            get { return _NumStdDev; }
            set
            {
                // Every assignment raises an Insert change, even when the value is unchanged.
                _NumStdDev = value;
                OnChanged(DataChangedMode.Insert);
            }
        }

        public override void Recalculate(RecalculateArg arg)
        {
            for (var i = _Summator.Start(arg.Start, Window); i < arg.End; i++)
            {
                var val = arg.Input[i, SeriesOrder.Direct];
                // The value is added before the skip check, so early bars still count toward later
                // windows.
                _Summator.Add(i, val);

                double mean = _Summator.Average;

                // The band half-width is the deviation scaled by NumStdDev. Example: mean 100,
                // deviation 3 and NumStdDev 2 give 106 and 94.
                double stdDev = NumStdDev*_Summator.StdDev;

                // With SkipWindowFirstBars, bars whose index is below Window get NaN in all three
                // columns.
                if (SkipWindowFirstBars && i < Window)
                {
                    arg.RArray[i, 0] = Double.NaN;
                    arg.RArray[i, 1] = Double.NaN;
                    arg.RArray[i, 2] = Double.NaN;
                    continue;
                }

                arg.RArray[i, 0] = mean + stdDev;
                arg.RArray[i, 1] = mean - stdDev;
                arg.RArray[i, 2] = mean;
            }
        }
    }

    [TimeSeries("Commodity Channel Index", "CCI", "Oscillator", Profiles.AreaScale.Free, SourceScale = Profiles.AreaScale.Stock)]
    public class CommodityChannelIndex : PeriodicIndicator
    {
        /// <summary>
        /// Windowed average of the typical price.
        /// </summary>
        private readonly Summator SMATP = new Summator();

        public CommodityChannelIndex()
        {
            Window = 10;
        }

        protected internal override DataSeries[] DefaultSubseries
        {
            get { return new DataSeries(this, "CCI", new ChartStyle(SeriesChartType.Line, System.Drawing.Color.DarkViolet)).AsArray(); }
        }

        public override void Recalculate(RecalculateArg arg)
        {
            for (var i = SMATP.Start(arg.Start, Window); i < arg.End; i++)
            {
                double val = 0.0;
                double tp = TypicalPrice.Calculate(arg.Stock, i);
                SMATP.Add(i, tp);

                // The window is shorter near the start of the data. Example: bar 3 with Window 10
                // uses 4 bars.
                var count = Math.Min(i + 1, Window);
                if (count > 0)
                {
                    double half = SMATP.Average;
                    double meanDeviation = 0;
                    // Mean deviation is rebuilt on every bar by re-reading the last count typical
                    // prices and measuring each against the current average, so each bar costs
                    // Window steps.
                    for (int j = 0; j < count; j++)
                    {
                        double tpj = TypicalPrice.Calculate(arg.Stock, i - j);
                        meanDeviation += Math.Abs(half - tpj);
                    }
                    double deviation = meanDeviation/count;
                    // A zero deviation leaves the value at 0. Otherwise, example: typical price
                    // 110, average 100 and deviation 5 give 10/0.075 ≈ 133.3.
                    if (!(0d).EqualDouble(deviation))
                        val = (tp - SMATP.Average)/(0.015*deviation);
                }
                arg.RArray[i, 0] = val;
            }
            base.Recalculate(arg);
        }
    }

    [TimeSeries("Detrended Price Oscillator", "DPO", "Oscillator", Profiles.AreaScale.Free)]
    public class DetrendedPriceOscillator : PeriodicIndicator
    {
        /// <summary>
        /// An inner moving average that Recalculate runs over a private buffer before reading it
        /// back.
        /// </summary>
        private readonly MovingAverage _MA = new MovingAverage();

        public DetrendedPriceOscillator()
        {
            Window = 14;
        }

        protected internal override DataSeries[] DefaultSubseries
        {
            get { return new DataSeries(this, "DPO", System.Drawing.Color.DarkSeaGreen).AsArray(); }
        }

        public override void Recalculate(RecalculateArg arg)
        {
            _MA.Window = Window;
            // The look-back equals half the window plus one. Example: Window 14 gives b = 8.
            var b = Window/2 + 1;
            // Each bar takes the average b bars before it, so the averages run b bars behind Start and End.
            var from = Math.Max(0, arg.Start - b);
            // The buffer is based at index from and sized to cover from through End. The inner
            // average fills it up to End - b, but never to fewer than index 1.
            var ma = new double[arg.End - from + 1];
            _MA.Recalculate(new RecalculateArg(arg.Input, new TimeSeries.Simple.SimpleSeries(ma, from), arg.Stock, from, Math.Max(1, arg.End - b), arg.Mode));
            for (int i = arg.Start; i < arg.End; i++)
            {
                var val = arg.Input[i, SeriesOrder.Direct];
                // Bar i reads the slot i - b counted from from. Example: Start 20, End 30, Window
                // 14 give b = 8 and from = 12, so bar 25 reads slot 5, the average for bar 17.
                // Bars closer than b to from are clamped to slot 0.
                var mav = ma[Math.Max(0, i - from - b)];
                var res = val - mav;
                arg.RArray[i, 0] = res;
            }
            base.Recalculate(arg);
        }
    }

    [TimeSeries("Ease of Movement", "EMV", "Volumes", Profiles.AreaScale.Free, SourceScale = Profiles.AreaScale.Stock)]
    public class EaseOfMovement : Indicator
    {
        protected internal override DataSeries[] DefaultSubseries
        {
            get { return new DataSeries(this, "EMV", System.Drawing.Color.DarkOliveGreen).AsArray(); }
        }

        public override void Recalculate(RecalculateArg arg)
        {
            for (int i = arg.Start; i < arg.End; i++)
            {
                double high = arg.Stock.High[i, SeriesOrder.Direct];
                double low = arg.Stock.Low[i, SeriesOrder.Direct];
                // Bar 0 uses itself as the previous bar, so its distance moved is 0.
                double previousHigh = arg.Stock.High[Math.Max(0, i - 1), SeriesOrder.Direct];
                double previousLow = arg.Stock.Low[Math.Max(0, i - 1), SeriesOrder.Direct];
                double volume = arg.Stock.Volume[i, SeriesOrder.Direct];

                // Example: high 12, low 10, previous high 11 and previous low 9 give a half-range
                // of 1 and a midpoint move of 1. With volume 1000 the box ratio is 1000 and EMV is
                // 0.001.
                double halfRange = (high - low)/2;
                double distanceMoved = ((high + low)/2) - ((previousHigh + previousLow)/2);

                // A zero half-range or zero volume makes the value 0 instead of dividing by zero.
                var box_ratio = halfRange != 0 ? volume/halfRange : 0;
                double val = box_ratio != 0 ? distanceMoved/box_ratio : 0;

                arg.RArray[i, 0] = val;
            }
        }
    }

    [TimeSeries("Exponential Moving Average", "EMA", "Moving Averages", Profiles.AreaScale.Any)]
    public class ExponentialMovingAverage : PeriodicIndicator
    {
        private readonly EMASummator _Summator = new EMASummator();

        public ExponentialMovingAverage()
        {
            Window = 14;
        }

        protected internal override DataSeries[] DefaultSubseries
        {
            get { return new DataSeries(this, "EMA", new ChartStyle(SeriesChartType.Line, System.Drawing.Color.Blue)).AsArray(); }
        }

        public override void Recalculate(RecalculateArg arg)
        {
            // Each bar's input is added in order and the exponential average is stored; the
            // summator's Start sets the first bar to recompute.
            for (var i = _Summator.Start(arg.Start, Window); i < arg.End; i++)
            {
                double val = arg.Input[i, SeriesOrder.Direct];

                _Summator.Add(i, val);

                arg.RArray[i, 0] = _Summator.Average;
            }
            base.Recalculate(arg);
        }
    }

    [TimeSeries("Envelopes", "Envelopes", "Channels", Profiles.AreaScale.Any)]
    public class Envelopes : PeriodicIndicator
    {
        private readonly Summator _summator = new Summator();
        /// <summary>
        /// Percent is used as a percentage. The default 0.1 shifts the bands by one tenth of a
        /// percent: an average of 200 gives 200.2 and 199.8.
        /// </summary>
        private double _percent = 0.1;

        public Envelopes()
        {
            Window = 20;
        }

        protected internal override DataSeries[] DefaultSubseries
        {
            // A single range series covers the two output columns.
            get { return ((DataSeries) new RangeSeries(this, "Top,Bottom", new ChartStyle(SeriesChartType.Range, System.Drawing.Color.LightCoral))).AsArray(); }
        }

        [Browsable(true)]
        [XmlSerializable]
        [Category("Data")]
        [DisplayName("Shift, %")]
        public double Percent
        {
            get { return _percent; }
            set
            {
                // Every assignment raises an Insert change, even when unchanged.
                _percent = value;
                OnChanged(DataChangedMode.Insert);
            }
        }

        public override void Recalculate(RecalculateArg arg)
        {
            for (int i = _summator.Start(arg.Start, Window); i < arg.End; i++)
            {
                _summator.Add(i, arg.Input[i, SeriesOrder.Direct]);
                var mav = _summator.Average;
                // The skip test uses the summator's own Count against its Window, so bars are
                // blanked only until the window is full.
                if (SkipWindowFirstBars && _summator.Count < _summator.Window)
                {
                    arg.RArray[i, 0] = double.NaN;
                    arg.RArray[i, 1] = double.NaN;
                }
                else
                {
                    arg.RArray[i, 0] = mav*(1 + Percent/100d);
                    arg.RArray[i, 1] = mav*(1 - Percent/100d);
                }
            }
        }
    }
}
