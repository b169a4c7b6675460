/*
 * Computes Kaufman's adaptive moving average. Recalculate derives an efficiency ratio for each bar
 * and passes it, with the bar's value, to a KAMASummator that keeps the running average between
 * calls. Start must run before Add, so that it can decide whether to resume or rebuild from bar
 * zero.
 */
using System;
using System.Drawing;
using BRIRETO.Clients.Charts.Custom;
using BRIRETO.Clients.Charts.Details;
using BRIRETO.Clients.Charts.Profiles;

namespace BRIRETO.Clients.Charts.TimeSeries.Indicators
{
    [TimeSeries("Kaufman's Adaptive Moving Average", "KAMA", IndicatorCategories.MovingAverages, AreaScale.Any)]
    public class KaufmanMovingAverage : PeriodicIndicator
    {
        readonly KAMASummator _summator = new KAMASummator();

        public KaufmanMovingAverage() { Window = 10; }

        protected internal override DataSeries[] DefaultSubseries
        {
            get
            {
                return new DataSeries(this, "KAMA",
                    new ChartStyle(SeriesChartType.Line, System.Drawing.Color.Brown)).AsArray();
            }
        }

        public override void Recalculate(RecalculateArg arg)
        {
            for (var indx = _summator.Start(arg.Start, Window); indx < arg.End; indx++)
            {
                // Near the start of the series the lookback is clamped to bar 0, so the first bars
                // use a shorter span.
                var first = Math.Max(0, indx - Window);

                var direction = Math.Abs(arg.Input[first, SeriesOrder.Direct] - arg.Input[indx, SeriesOrder.Direct]);

                double volatilityDirection = 0;
                for (var i = first + 1; i <= indx; i++)
                {
                    var currentInput = arg.Input[i, SeriesOrder.Direct];
                    var prevInput = arg.Input[Math.Max(0, i - 1), SeriesOrder.Direct];
                    var dif = currentInput - prevInput;
                    volatilityDirection += Math.Abs(dif);
                }

                // Efficiency ratio is the net move divided by the sum of absolute moves, between 0
                // and 1. A flat span with no movement counts as fully efficient, giving 1.
                var dlt = Math.Abs(volatilityDirection) > 1e-08 ? direction/volatilityDirection : 1;

                _summator.Add(indx, arg.Input[indx, SeriesOrder.Direct], dlt);

                arg.RArray[indx, 0] = _summator.Average;
            }

            base.Recalculate(arg);
        }
    }

    public class KAMASummator
    {
        private readonly double FastSC = 2.0/(2 + 1);
        private readonly double SlowSC = 2.0/(30 + 1);
        /// <summary>
        /// Index of the last bar added; the initial int.MaxValue makes the first Start call always
        /// reset.
        /// </summary>
        private int _bookmark = int.MaxValue;
        private double _ssc;
        private int _window;

        /// <summary>
        /// Indicator value.
        /// </summary>
        public double Average { get; private set; }

        public double Yesterday { get; private set; }

        internal int Start(int start, int window)
        {
            _window = window;

            if (start < _bookmark)
            {
                start = 0;
                Average = double.NaN;
                _ssc = 0*(FastSC - SlowSC) + SlowSC;
                _ssc *= _ssc;
            }

            return start;
        }

        /// <summary>
        /// Add value to moving average.
        /// </summary>
        /// <param name="value">a new value to add to summator.</param>
        public void Add(int indx, double value, double ER)
        {
            // Re-adding the same index, as when the last bar is refreshed, restores the previous
            // bar's average so the step is redone rather than applied twice.
            if (indx == _bookmark)
                Average = Yesterday;
            else
            {
                Yesterday = Average;
                _bookmark = indx;
            }

            if (Double.IsNaN(Average))
            {
                Average = value;
                return;
            }

            // Smoothing constant squared: ER 1 gives (2/3)^2 ≈ 0.444 and ER 0 gives (2/31)^2 ≈
            // 0.0042. For example, Average 100, value 110 and ER 1 yield about 104.44.
            _ssc = ER*(FastSC - SlowSC) + SlowSC;
            _ssc *= _ssc;

            var res = Average + _ssc*(value - Average);

            // Bars before the window just track the raw value.
            Average = indx < _window ? value : res;
        }
    }
}
