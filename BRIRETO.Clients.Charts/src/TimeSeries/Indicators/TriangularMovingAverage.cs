/*
 * Plots a triangular moving average. A simple average of the input is averaged again by a second
 * summator, which weights the middle of the window most.
 */
using BRIRETO.Clients.Charts.Profiles;
using BRIRETO.Clients.Charts.TimeSeries.Indicators.Summators;
using BRIRETO.Clients.Charts.Utils;

namespace BRIRETO.Clients.Charts.TimeSeries.Indicators
{
    [TimeSeries("Triangular Moving Average", "TRIMA", "Moving Averages", AreaScale.Any)]
    public class TriangularMovingAverage : PeriodicIndicator
    {
        private readonly Summator _First = new Summator();
        private readonly Summator _Second = new Summator();

        protected internal override Details.DataSeries[] DefaultSubseries
        {
            get
            {
                return new Details.DataSeries(this, "TRIMA",
                    new Details.ChartStyle(Details.SeriesChartType.Line, System.Drawing.Color.Green)).AsArray();
            }
        }

        public override void Recalculate(RecalculateArg arg)
        {
            base.Recalculate(arg);

            // Splits Window between the two passes: an even 10 gives lengths 6 and 5, and an odd 9
            // gives 5 and 5.
            int startF = _First.Start(arg.Start, Window % 2 == 0 ? (Window / 2) + 1 : (Window + 1) / 2);
            int startS = _Second.Start(arg.Start, Window % 2 == 0 ? Window / 2 : (Window + 1) / 2);

            for (int i = startF; i < arg.End; i++)
            {
                double value = arg.Input[i, SeriesOrder.Direct];
                _First.Add(i, value);
                // The second pass receives the first pass's average after this bar, not the raw
                // value.
                _Second.Add(i, _First.Average);
                arg.RArray[i, 0] = _Second.Average;
            }
            base.Recalculate(arg);
        }
    }
}
