/*
 * Plots the percent change of each input value against the very first value of the series, so the
 * line starts at 0 and shows cumulative performance.
 */
using BRIRETO.Clients.Charts.Profiles;
using BRIRETO.Clients.Charts.Utils;

namespace BRIRETO.Clients.Charts.TimeSeries.Indicators
{
    [TimeSeries("Performance", "Perf", "Oscillator", AreaScale.Free)]
    public class Performance : Indicator
    {
        protected internal override Details.DataSeries[] DefaultSubseries
        {
            get
            {
                return new Details.DataSeries(this, "Perf",
                    System.Drawing.Color.Goldenrod).AsArray();
            }
        }

        public override void Recalculate(RecalculateArg arg)
        {
            // The base is input index 0, not arg.Start, so partial recalculations share the same
            // reference; e.g. base 50 and value 55 give 10.
            double start = arg.Input[0, SeriesOrder.Direct];
            for (int i = arg.Start; i < arg.End; i++)
            {
                // A zero base would divide by zero, so every point is plotted as 0.
                if (start == 0)
                {
                    arg.RArray[i, 0] = 0;
                }
                else
                {
                    arg.RArray[i, 0] = 100 * (arg.Input[i, SeriesOrder.Direct] - start) / start;
                }
            }
        }
    }
}
