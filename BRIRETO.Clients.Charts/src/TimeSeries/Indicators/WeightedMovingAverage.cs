/*
 * Computes a weighted moving average as a green line and gives the base class only the per-window
 * formula.
 */
using BRIRETO.Clients.Charts.Profiles;
using BRIRETO.Clients.Charts.TimeSeries.Indicators.Summators;
using BRIRETO.Clients.Charts.Utils;

namespace BRIRETO.Clients.Charts.TimeSeries.Indicators
{
    [TimeSeries("Weighted Moving Average", "WMA", "Moving Averages", AreaScale.Any)]
    public class WeightedMovingAverage : WindowCalculatedIndicator
    {
        protected internal override Details.DataSeries[] DefaultSubseries
        {
            get
            {
                return new Details.DataSeries(this, "WMA",
                    new Details.ChartStyle(Details.SeriesChartType.Line, System.Drawing.Color.Green)).AsArray();
            }
        }

        protected override double CalculateWindow(double[] data, int Window)
        {
            // div is the triangular number 1 + 2 + ... + Window, so the weights sum to 1. With
            // Window 3, div is 6, and data[0], data[1] and data[2] get weights 3/6, 2/6 and 1/6.
            int div = 0;
            for (int i = 1; i <= Window; i++)
            {
                div += i;
            }
            double result = 0;
            for (int i = 1; i <= Window; i++)
            {
                result += data[i - 1] * (Window - i + 1) / div;
            }
            return result;
        }
    }
}
