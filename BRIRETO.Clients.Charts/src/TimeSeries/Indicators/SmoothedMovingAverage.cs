/*
 * Smoothed moving average with a default window of 14, whose running state lives in a
 * SmoothedSummator field and so persists between calls.
 */
namespace BRIRETO.Clients.Charts.TimeSeries.Indicators
{
    using Profiles;
    using Summators;
    using System.Drawing;
    using BRIRETO.Clients.Charts.Details;
    using BRIRETO.Clients.Charts.Utils;

    [TimeSeries("Smoothed Moving Average", "SMMA", "Moving Averages", AreaScale.Any)]
    public class SmoothedMovingAverage : PeriodicIndicator
    {
        private readonly SmoothedSummator _Summator = new SmoothedSummator();

        public SmoothedMovingAverage() => Window = 14;

        protected internal override DataSeries[] DefaultSubseries => new DataSeries(this, "SMMA", new ChartStyle(SeriesChartType.Line, System.Drawing.Color.Red)).AsArray();

        public override void Recalculate(RecalculateArg arg)
        {
            // The loop begins at the index the summator returns for this start and window, which
            // may differ from arg.Start.
            var start = _Summator.Start(arg.Start, Window);

            for (var i = start; i < arg.End; i++)
            {
                var val = arg.Input[i, SeriesOrder.Direct];
                // NaN inputs are not added, but the current average is still written for that bar.
                if(!double.IsNaN(val))
                    _Summator.Add(i, val);

                arg.RArray[i, 0] = _Summator.Average;
            }

            // The base processing runs only after every average in the range has been written.
            base.Recalculate(arg);
        }
    }
}
