/*
 * Computes a price oscillator as the difference between a fast and a slow moving average of the
 * same source, in points or as a percentage of the slow average. Both averages are child
 * indicators of the type chosen by MovingAverage, created lazily and cached. Changing that type
 * drops the cached pair, so the next access builds new ones. Each recalculation pushes the current
 * window sizes into the children, runs them into temporary buffers over the same range, then
 * combines the buffers bar by bar.
 */
using System.ComponentModel;
using System.Drawing;
using BRIRETO.Clients.Charts.Details;
using BRIRETO.Clients.Charts.Profiles;
using BRIRETO.Clients.Charts.TimeSeries.Simple;
using BRIRETO.Clients.Charts.Utils;

namespace BRIRETO.Clients.Charts.TimeSeries.Indicators
{
    [TimeSeries("Price Oscillator", "PO", IndicatorCategories.Oscillator, AreaScale.Free, SourceScale = AreaScale.Price)]
    public class Oscilliator : Indicator
    {
        int _FastWindow = 9;
        int _SlowWindow = 26;
        MovingAverageType _MovingAverage;

        bool _Percentage = true;

        /// <summary>
        /// Cached child indicators; null means not built yet, or discarded after MovingAverage
        /// changed.
        /// </summary>
        PeriodicIndicator _Slow;
        PeriodicIndicator _Fast;

        protected internal override DataSeries[] DefaultSubseries
        {
            get { return new[] {new DataSeries(this, "PO", System.Drawing.Color.Red)}; }
        }

        [DisplayName("Fast")]
        [Description("Window size of fast moving average")]
        [Category("Periods"), XmlSerializable]
        public int FastWindow
        {
            get { return _FastWindow; }
            set
            {
                if (_FastWindow != value)
                {
                    _FastWindow = value;
                    OnChanged();
                }
            }
        }

        [DisplayName("Slow")]
        [Description("Window size of slow moving average")]
        [Category("Periods"),
         XmlSerializable]
        public int SlowWindow
        {
            get { return _SlowWindow; }
            set
            {
                if (_SlowWindow != value)
                {
                    _SlowWindow = value;
                    OnChanged();
                }
            }
        }

        [DisplayName("MA"),
         Description("Type of moving average. You can use Exponential Moving Average to calculate Smoothed Oscillator")
        , Category("Data"), XmlSerializable]
        public MovingAverageType MovingAverage
        {
            get { return _MovingAverage; }
            set
            {
                if (_MovingAverage != value)
                {
                    _Slow = null;
                    _Fast = null;
                    _MovingAverage = value;
                    OnChanged();
                }
            }
        }

        [XmlSerializable]
        [Category("Data"),
         Description(
             "The Price Oscillator can display the difference between the two moving averages as either points or percentages")]
        public bool Percentage
        {
            get { return _Percentage; }
            set
            {
                if (_Percentage != value)
                {
                    _Percentage = value;
                    OnChanged();
                }
            }
        }


        /// <summary>
        /// Maps the chosen type to a new indicator instance; any type not listed falls back to a
        /// simple moving average.
        /// </summary>
        PeriodicIndicator createMA()
        {
            switch (MovingAverage)
            {
                case MovingAverageType.Simple:
                    return new MovingAverage();
                case MovingAverageType.Exponential:
                    return new ExponentialMovingAverage();
                case MovingAverageType.Triangular:
                    return new TriangularMovingAverage();
                case MovingAverageType.Weighted:
                    return new WeightedMovingAverage();
            }

            return new MovingAverage();
        }

        PeriodicIndicator Slow
        {
            // Builds the indicator on first access and stores it, so later calls reuse the same
            // instance.
            get { return _Slow = _Slow ?? createMA(); }
        }

        PeriodicIndicator Fast
        {
            get { return _Fast = _Fast ?? createMA(); }
        }


        public override void Recalculate(RecalculateArg arg)
        {
            int start = arg.Start;
            int end = arg.End;

            // The windows are reassigned on every call, so changes to FastWindow or SlowWindow
            // reach the children without rebuilding them.
            Slow.Window = SlowWindow;
            Fast.Window = FastWindow;

            // Each buffer starts at index start and has one slot more than the range. Both
            // children fill their buffers from the same input and stock data.
            Series slow = new SimpleSeries(new double[arg.End - start + 1], start);

            Slow.Recalculate(new RecalculateArg(arg.Input, slow, arg.Stock, arg.Start, arg.End, arg.Mode));

            Series fast = new SimpleSeries(new double[arg.End - start + 1], start);

            Fast.Recalculate(new RecalculateArg(arg.Input, fast, arg.Stock, arg.Start, arg.End, arg.Mode));

            for (int i = start; i < end; i++)
            {
                var f = fast[i, SeriesOrder.Direct];
                var s = slow[i, SeriesOrder.Direct];

                var res = f - s;
                // Example: fast 105 and slow 100 give 5 points, or 5 percent when Percentage is
                // set; a slow value of 0 yields 0 instead of a division by zero.
                if (Percentage)
                {
                    if (s != 0)
                        res = 100*res/s;
                    else
                        res = 0;
                }

                arg.RArray[i, 0] = res;
            }
        }
    }
}
