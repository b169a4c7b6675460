/*
 * Plots each bar's true range divided by the average true range over Window bars, 14 by default.
 * An internal AverageTrueRange fills a temporary buffer for the requested range. The loop then
 * recomputes the bar's own true range to compare against it.
 */
using System;
using BRIRETO.Clients.Charts.Profiles;
using BRIRETO.Clients.Charts.TimeSeries.Simple;
using BRIRETO.Clients.Charts.Utils;

namespace BRIRETO.Clients.Charts.TimeSeries.Indicators
{
    [TimeSeries("Volatility Ratio", "VR", "Volatility", AreaScale.Free, SourceScale = AreaScale.Stock)]
    public class VolatilityRatio : PeriodicIndicator
    {
        public VolatilityRatio()
        {
            Window = 14;
        }

        private readonly AverageTrueRange _ATR = new AverageTrueRange();

        protected internal override Details.DataSeries[] DefaultSubseries
        {
            get
            {
                return new Details.DataSeries(this, "VR",
                    new Details.ChartStyle(Details.SeriesChartType.Line, System.Drawing.Color.Red)).AsArray();
            }
        }

        public override void Recalculate(RecalculateArg arg)
        {
            // Copied on each call so the ATR always uses this indicator's current Window.
            _ATR.Window = Window;
            // The buffer is indexed relative to arg.Start, the same offset given to SimpleSeries,
            // and is read back as ATRArray[i - arg.Start].
            double[] ATRArray = new double[arg.End - arg.Start + 1];
            _ATR.Recalculate(new RecalculateArg(arg.Input, new SimpleSeries(ATRArray, arg.Start), arg.Stock,
                arg.Start, arg.End, arg.Mode));
            for (int i = arg.Start; i < arg.End; i++)
            {
                double High = arg.High[i, SeriesOrder.Direct];
                double Low = arg.Low[i, SeriesOrder.Direct];

                double TR = High - Low;
                // The first bar has no previous close, so its true range is just high minus low.
                if (i > 0)
                {
                    double prevClose = arg.Close[i - 1, SeriesOrder.Direct];
                    // For example, high 105, low 100 and previous close 108 give max(5, 3, 8) = 8;
                    // with an ATR of 4 the ratio is 2.
                    TR = Math.Max(Math.Max(TR, Math.Abs(High - prevClose)), Math.Abs(Low - prevClose));
                }
                double ATR = ATRArray[i - arg.Start];
                // A zero ATR plots NaN instead of dividing by zero.
                if (ATR != 0)
                {
                    arg.RArray[i, 0] = TR / ATR;
                }
                else
                {
                    arg.RArray[i, 0] = double.NaN;
                }
            }
            base.Recalculate(arg);
        }
    }
}
