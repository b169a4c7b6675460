/*
 * Plots TRIX, drawn as columns, with Window (15 by default) setting the length of all three
 * smoothings. The input is smoothed three times by a chain of exponential summators. Each bar
 * shows the relative change of the third smoothing from its previous value.
 */
using System.Linq;
using BRIRETO.Clients.Charts.Profiles;
using BRIRETO.Clients.Charts.TimeSeries.Indicators.Summators;
using BRIRETO.Clients.Charts.Utils;

namespace BRIRETO.Clients.Charts.TimeSeries.Indicators
{
    [TimeSeries("TRIX", "TRIX", "Trend Followers", AreaScale.Free)]
    public class TRIX : PeriodicIndicator
    {
        public TRIX()
        {
            Window = 15;
        }

        // Serie 1
        private readonly EMASummator EMA1 = new EMASummator();
        // Serie 2
        private readonly EMASummator EMA2 = new EMASummator();
        // Serie 3
        private readonly EMASummator EMA3 = new EMASummator();

        protected internal override Details.DataSeries[] DefaultSubseries
        {
            get
            {
                return new Details.DataSeries(this, "TRIX",
                    new Details.ChartStyle(Details.SeriesChartType.Column, System.Drawing.Color.DarkRed)).AsArray();
            }
        }

        protected internal override int MinPointCount
        {
            get
            {
                return Window;
            }
        }

        public override void Recalculate(RecalculateArg arg)
        {
            // All three summators are restarted at the same position; the loop follows the start
            // index of the first one.
            int startEma1 = EMA1.Start(arg.Start, Window);
            int startEma2 = EMA2.Start(arg.Start, Window);
            int startEma3 = EMA3.Start(arg.Start, Window);
            for (int i = startEma1; i < arg.End; i++)
            {
                double close = arg.Input[i, SeriesOrder.Direct];

                // Order matters: each stage takes the previous stage's average after this bar has
                // been added.
                EMA1.Add(i, close);
                EMA2.Add(i, EMA1.Average);
                EMA3.Add(i, EMA2.Average);
                // The result is a fraction, not a percent; e.g. 101 against 100 the bar before
                // plots 0.01.
                arg.RArray[i, 0] = (EMA3.Average - EMA3.Yesterday) / EMA3.Yesterday;
            }
            base.Recalculate(arg);
        }
    }
}
