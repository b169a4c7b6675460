/*
 * Plots the percent change of the input over the last Window bars, 14 by default.
 */
using System;
using BRIRETO.Clients.Charts.Profiles;
using BRIRETO.Clients.Charts.Utils;

namespace BRIRETO.Clients.Charts.TimeSeries.Indicators
{
    [TimeSeries("Rate Of Change", "RoC", "Oscillator", AreaScale.Free)]
    public class RateOfChange : PeriodicIndicator
    {
        public RateOfChange()
        {
            Window = 14;
        }

        protected internal override Details.DataSeries[] DefaultSubseries
        {
            get
            {
                return new Details.DataSeries(this, "RoC",
                    System.Drawing.Color.IndianRed).AsArray();
            }
        }

        public override void Recalculate(RecalculateArg arg)
        {
            for (int i = arg.Start; i < arg.End; i++)
            {
                // Early bars fall back to bar 0. With Window 14, bar 20 compares with bar 6, but
                // bar 5 compares with bar 0.
                double start = arg.Input[Math.Max(0, i - Window), SeriesOrder.Direct];
                // A zero base gives 0 instead of a division by zero.
                if (start == 0)
                {
                    arg.RArray[i, 0] = 0;
                }
                else
                {
                    arg.RArray[i, 0] = 100 * (arg.Input[i, SeriesOrder.Direct] - start) / start;
                }
            }
            base.Recalculate(arg);
        }
    }
}
