/*
 * Plots two Commodity Channel Index lines, slow and fast, from the same input. Each period
 * property reads and writes the Window of its own CommodityChannelIndex instance. Recalculate runs
 * both instances over the same range, each with a separate result target.
 */
using System;
using System.ComponentModel;
using BRIRETO.Clients.Charts.Details;
using BRIRETO.Clients.Charts.Profiles;
using BRIRETO.Clients.Charts.Utils;

namespace BRIRETO.Clients.Charts.TimeSeries.Indicators
{
    [TimeSeries("Woodies CCI", "WCCI", "Oscillator", AreaScale.Free, SourceScale = AreaScale.Stock)]
    public class WoodyCCI : Indicator
    {
        public WoodyCCI()
        {
            // Goes through the setters, so OnChanged fires whenever a value differs from the
            // instance's initial Window.
            SlowPeriod = 14;
            FastPeriod = 6;
        }

        private readonly CommodityChannelIndex _Slow = new CommodityChannelIndex();
        private readonly CommodityChannelIndex _Fast = new CommodityChannelIndex();

        protected internal override DataSeries[] DefaultSubseries
        {
            get
            {
                return new DataSeries[]
                {
                    new DataSeries(this, "Slow",
                        new ChartStyle(SeriesChartType.Line, System.Drawing.Color.Red)),
                    new DataSeries(this, "Fast",
                        new ChartStyle(SeriesChartType.Line, System.Drawing.Color.Blue))
                };
            }
        }

        [Description("Slow")]
        [Category("Periods")]
        [XmlSerializable]
        public int SlowPeriod
        {
            get
            {
                return _Slow.Window;
            }
            set
            {
                // Only a real change triggers OnChanged.
                if (_Slow.Window != value)
                {
                    _Slow.Window = value;
                    base.OnChanged(DataChangedMode.Insert);
                }
            }
        }

        [Description("Fast")]
        [Category("Periods")]
        [XmlSerializable]
        public int FastPeriod
        {
            get
            {
                return _Fast.Window;
            }
            set
            {
                if (FastPeriod != value)
                {
                    _Fast.Window = value;
                    OnChanged(DataChangedMode.Insert);
                }
            }
        }

        protected internal override int MinPointCount
        {
            get
            {
                // Enough points for the longer of the two periods, which is 14 with the defaults.
                return Math.Max(SlowPeriod, FastPeriod);
            }
        }

        public override void Recalculate(RecalculateArg arg)
        {
            base.Recalculate(arg);
            // Both instances get the same input, stock and range; only the result target differs.
            RecalculateArg Slow = new RecalculateArg(arg.Input, new ResultArray(this), arg.Stock,
                arg.Start, arg.End, arg.Mode);
            _Slow.Recalculate(Slow);
            // The 1 keeps this output apart from the slow line written above.
            RecalculateArg Fast = new RecalculateArg(arg.Input, new ResultArray(this, 1),
                arg.Stock, arg.Start, arg.End, arg.Mode);
            _Fast.Recalculate(Fast);
        }
    }
}
