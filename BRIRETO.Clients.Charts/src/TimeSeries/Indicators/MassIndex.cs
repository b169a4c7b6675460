/*
 * Computes the mass index. Each bar's high-low range is smoothed by an EMA, that EMA is smoothed
 * again by a second EMA of the same AveragePeriod, and the ratio of the two is accumulated by a
 * summator of length Window. All three summators keep running state and are restarted at arg.Start
 * before the loop, which begins at the index returned by the sum summator.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using BRIRETO.Clients.Charts.Details;
using BRIRETO.Clients.Charts.Profiles;
using BRIRETO.Clients.Charts.TimeSeries.Indicators.Summators;
using BRIRETO.Clients.Charts.Utils;

namespace BRIRETO.Clients.Charts.TimeSeries.Indicators
{
    [TimeSeries("Mass Index", "MASS", IndicatorCategories.TrendFollowers, AreaScale.Free, SourceScale = AreaScale.Stock)]
    public class MassIndex : PeriodicIndicator
    {
        int _AveragePeriod = 9;

        Summator _Sum = new Summator();
        
        EMASummator _EMA = new EMASummator();
        EMASummator _DoubleEMA = new EMASummator();

        public MassIndex() { Window = 25; }

        protected internal override DataSeries[] DefaultSubseries
        {
            get
            {
                return new DataSeries(this, "MASS", System.Drawing.Color.DarkSalmon).AsArray();
            }
        }

        [Browsable(true), XmlSerializable]
        [Category("Periods")]
        [DisplayName("EMA")]
        [Description("Period, used to calculate EMA")]
        public int AveragePeriod
        {
            get { return _AveragePeriod; }
            set
            {
                if (_AveragePeriod != value)
                {
                    _AveragePeriod = value;
                    OnChanged();
                }
            }
        }

        public override void Recalculate(RecalculateArg arg)
        {
            int k = _Sum.Start(arg.Start, Window);
            _EMA.Start(arg.Start, AveragePeriod);
            _DoubleEMA.Start(arg.Start, AveragePeriod);

            for (var i = k; i < arg.End; i++)
            {
                var range = arg.High[i, SeriesOrder.Direct] - arg.Low[i, SeriesOrder.Direct];
                _EMA.Add(i, range);
                _DoubleEMA.Add(i, _EMA.Average);

                // A zero double EMA gives a ratio of 0 rather than a division by zero; otherwise,
                // for example, an EMA of 3 over a double EMA of 2 adds 1.5 to the sum.
                var ratio = _DoubleEMA.Average == 0 ? 0 : _EMA.Average/_DoubleEMA.Average;
                _Sum.Add(i, ratio);
                arg.RArray[i, 0] = _Sum.Sum;
            }

            base.Recalculate(arg);
        }
    }
}
