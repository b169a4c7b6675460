/*
 * Accumulates on-balance volume, starting from 0 at bar 0. Each later bar adds its volume when the
 * close rose from the previous bar and subtracts it when the close fell; it adds nothing when the
 * two closes are equal by GFTools.EqualDouble.
 */
using BRIRETO.Clients.Charts.Details;
using BRIRETO.Clients.Charts.Profiles;
using BRIRETO.Clients.Charts.Utils;

namespace BRIRETO.Clients.Charts.TimeSeries.Indicators
{
    [TimeSeries("On Balance Volume", "OBV", IndicatorCategories.Volumes, AreaScale.Volume,
        SourceScale = AreaScale.Stock)]
    public class OnBalanceVolume : Indicator
    {
        protected internal override DataSeries[] DefaultSubseries
        {
            get
            {
                return new DataSeries(this, "OBV", System.Drawing.Color.DeepPink).AsArray();
            }
        }

        public override void Recalculate(RecalculateArg arg)
        {
            for (int i = arg.Start; i < arg.End; i++)
            {
                if (i == 0)
                    arg.RArray[0, 0] = 0;
                else
                {
                    // Each value builds on the previous result, so recalculating from arg.Start
                    // relies on bar arg.Start - 1 already holding its total. For example, a total
                    // of 1000, a close rising from 10 to 11 and a volume of 200 give 1200.
                    var obv = arg.RArray[i - 1, 0];
                    var volume = arg.Stock.Volume[i, SeriesOrder.Direct];
                    var price = arg.Stock.Close[i, SeriesOrder.Direct];
                    var prevPrice = arg.Stock.Close[i - 1, SeriesOrder.Direct];

                    int di;
                    if (GFTools.EqualDouble(prevPrice, price))
                        di = 0;
                    else if (prevPrice < price)
                        di = 1;
                    else
                        di = -1;

                    obv += di*volume;
                    arg.RArray[i, 0] = obv;
                }
            }
        }
    }
}
