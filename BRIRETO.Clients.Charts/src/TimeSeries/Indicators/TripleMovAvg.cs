/*
 * Computes three averages of one input series, labelled slow, median and fast, and writes them
 * into three sub-series of the chart indicator. Changing a period raises a data change so the
 * values are recomputed, while changing a line color only updates that sub-series' style.
 * Recalculate restarts all three summators at the requested start, feeds each input point to all
 * of them in order, and stores their averages in result columns 0, 1 and 2.
 */
using System.ComponentModel;
using System.Drawing;
using BRIRETO.Clients.Charts.Custom.Colors;
using BRIRETO.Clients.Charts.Details;
using BRIRETO.Clients.Charts.Utils;

namespace BRIRETO.Clients.Charts.TimeSeries.Indicators
{
    [TimeSeries("Triple Moving Average", "Triple", "Moving Averages", Profiles.AreaScale.Any)]
    public class TripleMovAvg : Indicator
    {
        /// <summary>
        /// The summators are fields, so their state lives between calls, but Recalculate restarts
        /// each one before it is used.
        /// </summary>
        private readonly TimeSeries.Indicators.Summators.Summator Slow = new Summators.Summator();
        private readonly TimeSeries.Indicators.Summators.Summator Median = new Summators.Summator();
        private readonly TimeSeries.Indicators.Summators.Summator Fast = new Summators.Summator();

        /// <summary>
        /// Defaults are 13, 8 and 5, and the slow period also sets MinPointCount.
        /// </summary>
        private int _SlowPeriod = 13;
        private int _MedianPeriod = 8;
        private int _FastPeriod = 5;

        #region Properties

        [Browsable(true)]
        [Category("Periods")]
        [DisplayName("Slow")]
        [Description("Slow Period")]
        [XmlSerializable]
        public int SlowPeriod
        {
            get {return _SlowPeriod;}
            set
            {
                // Values of 3 or less are dropped without error, so setting 3 leaves 13 in place;
                // an equal value is skipped to avoid a needless recalculation.
                if (_SlowPeriod != value && value > 3)
                {
                    _SlowPeriod = value;
                    OnChanged(DataChangedMode.Insert);
                }
            }
        }

        [Browsable(true)]
        [Category("Periods")]
        [DisplayName("Median")]
        [Description("Median Period")]
        [XmlSerializable]
        public int MedianPeriod
        {
            get {return _MedianPeriod;}
            set
            {
                // The median period must be above 2, so 2 is rejected but 3 is accepted.
                if (_MedianPeriod != value && value > 2)
                {
                    _MedianPeriod = value;
                    OnChanged(DataChangedMode.Insert);
                }
            }
        }

        [Browsable(true)]
        [Category("Periods")]
        [DisplayName("Fast")]
        [Description("Fast Period")]
        [XmlSerializable]
        public int FastPeriod
        {
            get {return _FastPeriod;}
            set
            {
                // The fast period must be above 1, so a one-point period is never accepted.
                if (_FastPeriod != value && value > 1)
                {
                    _FastPeriod = value;
                    OnChanged(DataChangedMode.Insert);
                }
            }
        }

        [Browsable(true)]
        [Category("Colors")]
        [DisplayName("Slow")]
        [Description("Color of Slow Line")]
        public StoredColor SlowColor
        {
            // Index 0 is the "Slow" entry in DefaultSubseries and matches result column 0.
            get { return SubSeries[0].Style.Color; }
            set
            {
                // Only OnStyleChanged is raised here, not OnChanged, so a color change asks for no
                // data change.
                if(SlowColor!=value)
                {
                    SubSeries[0].Style.Color = value;
                    OnStyleChanged();
                }
            }
        }

        [Browsable(true)]
        [Category("Colors")]
        [DisplayName("Median")]
        [Description("Color of Median Line")]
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
        [Category("Colors")]
        [DisplayName("Fast")]
        [Description("Color of Fast Line")]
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

        /// <summary>
        /// Hidden from the property grid because each line has its own color property.
        /// </summary>
        [Browsable(false)]
        public new StoredColor Color {get{return base.Color;} set {base.Color=value;}}
        
        [Browsable(false)]
        public new SeriesChartType ChartType{get{return base.ChartType;} set {base.ChartType=value;}}

        #endregion

        /// <summary>
        /// With the default 13, at least 13 points are asked for.
        /// </summary>
        protected internal override int MinPointCount => SlowPeriod;

        /// <summary>
        /// This array order fixes the indexes used by the color properties and by the RArray
        /// columns in Recalculate.
        /// </summary>
        protected internal override DataSeries[] DefaultSubseries => new[] { new DataSeries(this, "Slow", new ChartStyle(SeriesChartType.Line, System.Drawing.Color.Blue)),
            new DataSeries(this, "Median", new ChartStyle(SeriesChartType.Line, System.Drawing.Color.Red)),
            new DataSeries(this, "Fast", new ChartStyle(SeriesChartType.Line, System.Drawing.Color.Green)) };

        public override void Recalculate(RecalculateArg arg)
        {
            // The loop start comes only from the slow summator; the values returned by the other
            // two Start calls are not used.
            var start = Slow.Start(arg.Start, SlowPeriod);
            Median.Start(arg.Start, MedianPeriod);
            Fast.Start(arg.Start, FastPeriod);
            var end = arg.End;
            for (var i = start; i < end; i++)
            {
                // Each input value is read once and passed to all three summators, so they always
                // advance over the same points.
                var value = arg.Input[i, SeriesOrder.Direct];
                Slow.Add(i, value);
                Median.Add(i, value);
                Fast.Add(i, value);
                // Column indexes 0, 1 and 2 match the Slow, Median and Fast sub-series order.
                arg.RArray[i, 0] = Slow.Average;
                arg.RArray[i, 1] = Median.Average;
                arg.RArray[i, 2] = Fast.Average;
            }
        }
    }
}
