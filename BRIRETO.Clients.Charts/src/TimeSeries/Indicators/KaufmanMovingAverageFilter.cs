/*
 * Classifies each bar's step in Kaufman's adaptive moving average as up (1), down (-1) or flat
 * (0). An inner KAMA indicator is recalculated with this indicator's window and source. The
 * bar-to-bar change of its main series is then fed into a standard-deviation summator, and the
 * threshold for a move is FilterPercentage percent of that running deviation. Bars where either
 * KAMA value is missing get NaN and are left out of the deviation.
 */
using System.ComponentModel;
using System.Drawing;
using BRIRETO.Clients.Charts.Custom;
using BRIRETO.Clients.Charts.Details;
using BRIRETO.Clients.Charts.TimeSeries.Indicators.Summators;
using BRIRETO.Clients.Charts.Utils;
using BRIRETO.Clients.Charts.Profiles;

namespace BRIRETO.Clients.Charts.TimeSeries.Indicators
{
    [TimeSeries("Kaufman's Adaptive Moving Average Filter", "KAMAFilter", IndicatorCategories.Volatility, AreaScale.Free)]
    public class KaufmanMovingAverageFilter : PeriodicIndicator
    {
        readonly StdDevSummator _stdDevSummator = new StdDevSummator();
        /// <summary>
        /// Inner KAMA that is recomputed on every Recalculate call; its window and source are
        /// overwritten from this indicator first, so it follows the current settings.
        /// </summary>
        readonly KaufmanMovingAverage _kama = new KaufmanMovingAverage();
        int _filterPercentage = 15;

        public KaufmanMovingAverageFilter() { Window = 10; }

        [Category("Data")]
        [Description("Filter Percentage")]
        [XmlSerializable]
        public int FilterPercentage
        {
            get { return _filterPercentage; }
            set
            {
                if (_filterPercentage != value)
                {
                    _filterPercentage = value;
                    OnChanged();
                }
            }
        }

        protected internal override DataSeries[] DefaultSubseries
        {
            get
            {
                return new DataSeries(this, "KAMAFilter",
                    new ChartStyle(SeriesChartType.Line, System.Drawing.Color.Brown)).AsArray();
            }
        }

        public override void Recalculate(RecalculateArg arg)
        {
            var srs = SourceSeriesRef;
            if (srs == null)
                return;

            // The loop begins at the index the summator returns for arg.Start and Window, not
            // necessarily at arg.Start itself.
            int start = _stdDevSummator.Start(arg.Start, Window);

            _kama.Window = Window;
            _kama.SourceSeriesRef = srs;
            _kama.Recalculate(arg.Start, arg.End, arg.Input, arg.Stock, arg.Mode);

            var ses = _kama.MainSeries;

            if (ses == null)
                return;

            for (var i = start; i < arg.End; i++)
            {
                var valueCurr = (ses[i] != null) ? ses[i].Y : double.NaN;
                double valuePrev;
                // The first bar has no previous value, so its delta is zero.
                if (i <= 0)
                    valuePrev = valueCurr;
                else
                    valuePrev = (ses[i - 1] != null) ? ses[i - 1].Y : double.NaN;
                // разница двух подряд KAMA
                var delta = valueCurr - valuePrev;

                if (!double.IsNaN(valueCurr) && !double.IsNaN(valuePrev))
                {
                    // The current delta enters the deviation before the threshold is computed, so
                    // each bar is judged against a deviation that includes itself.
                    _stdDevSummator.Add(i, delta);

                    // переводим % фильтра в единицы счета
                    var filterValPcnt = FilterPercentage*_stdDevSummator.StdDev/100.0;

                    // Example: FilterPercentage 15 and a deviation of 2 give a threshold of 0.3,
                    // so a delta of 0.5 yields 1, -0.5 yields -1 and 0.2 yields 0. minDif equals
                    // the delta when KAMA rose and zero otherwise, and maxDif is its mirror for a
                    // fall, so at most one of them is positive.
                    var min = valueCurr < valuePrev ? valueCurr : valuePrev;
                    var max = valueCurr > valuePrev ? valueCurr : valuePrev;

                    // сравниваем текущий минимум с разницей
                    var minDif = valueCurr - min;
                    // сравниваем текущий максимум с разницей
                    var maxDif = max - valueCurr;

                    // если разница минимума с текущей ценой больше абсолютного размера фильтра
                    if (minDif > filterValPcnt)
                        // ставим 1 - то есть вверх
                        arg.RArray[i, 0] = 1;
                    // если разница текущей цены и максимума больше абсолютного размера фильтра
                    else if (maxDif > filterValPcnt)
                        // ставим -1 - вниз
                        arg.RArray[i, 0] = -1;
                    // иначе - ставим 0 - боковик
                    else
                        arg.RArray[i, 0] = 0;
                }
                else
                    arg.RArray[i, 0] = double.NaN;
            }

            base.Recalculate(arg);
        }
    }
}
