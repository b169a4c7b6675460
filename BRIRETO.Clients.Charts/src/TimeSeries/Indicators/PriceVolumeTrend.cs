/*
 * Builds a running total in which each bar adds its column-4 value times the fractional change of
 * its column-3 value from the previous bar, starting from 0 at bar 0.
 */
using System.Drawing;
using BRIRETO.Clients.Charts.Details;
using BRIRETO.Clients.Charts.Profiles;
using BRIRETO.Clients.Charts.Utils;

namespace BRIRETO.Clients.Charts.TimeSeries.Indicators
{
    [TimeSeries("Price Volume Trend", "PVT", "Volumes", AreaScale.Free, SourceScale = AreaScale.Stock)]
    public class PriceVolumeTrend : Indicator
    {
        protected internal override DataSeries[] DefaultSubseries
        {
            get
            {
                return new DataSeries(this, "PVT", System.Drawing.Color.DeepPink).AsArray();
            }
        }

        public override void Recalculate(RecalculateArg arg)
        {
            for (var i = arg.Start; i < arg.End; i++)
            {
                if (i == 0)
                    arg.RArray[0, 0] = 0;
                else
                {
                    // Relies on the previous output already being set, so a run starting past bar
                    // 0 continues the earlier total. Example: previous total 0, previous close
                    // 100, close 102 and size 500 give 500 × 2 / 100 = 10.
                    var prevResult = arg.RArray[i - 1, 0];
                    var size = arg.Stock[i, 4];
                    var close = arg.Stock[i, 3];
                    var prevClose = arg.Stock[i - 1, 3];
                    // A zero previous close would divide by zero, so that bar repeats the previous
                    // total.
                    if (prevClose != 0)
                        prevResult = prevResult + size * (close - prevClose) / prevClose;
                    arg.RArray[i, 0] = prevResult;
                }
            }
        }
    }
}
