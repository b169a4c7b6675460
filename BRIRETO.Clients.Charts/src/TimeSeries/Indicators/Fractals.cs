/*
 * Marks five-bar local extremes in the stock data. A bar gets an up mark when its column-0 value
 * is strictly above those of the two bars on each side, and a down mark when its column-1 value is
 * strictly below them. Each mark goes into its own result column, and bars that are not extremes
 * get NaN so the point series draws nothing there.
 */
using System.Drawing;
using BRIRETO.Clients.Charts.Details;
using BRIRETO.Clients.Charts.Profiles;

namespace BRIRETO.Clients.Charts.TimeSeries.Indicators
{
    [TimeSeries("Fractals", "Fractals", IndicatorCategories.Channels,
        AreaScale.Price, SourceScale = AreaScale.Stock)]
    public class Fractals : Indicator
    {
        public Fractals() { }

        protected internal override DataSeries[] DefaultSubseries
        {
            get
            {
                var StyleUp = new ChartStyle(SeriesChartType.Point, System.Drawing.Color.Blue) {MarkerStyle = MarkerStyle.Diamond};
                var StyleDown = new ChartStyle(SeriesChartType.Point, System.Drawing.Color.Red) {MarkerStyle = MarkerStyle.Diamond};
                return new[]
                {
                    new DataSeries(this, "FractUp", StyleUp),
                    new DataSeries(this, "FractDown", StyleDown)
                };
            }
        }

        public override void Recalculate(RecalculateArg arg)
        {
            // Starting two bars before arg.Start re-evaluates bars whose right-hand neighbours may
            // have just changed. The loop never starts below 2, so i - 2 stays in range, and it
            // stops two bars short of arg.End because those bars lack two neighbours on the right.
            for (int i = System.Math.Max(2, arg.Start - 2); i < arg.End - 2; i++)
            {
                var high = arg.Stock[i, 0];
                var isup = true;
                // Ties disqualify a bar: with column-0 values 4, 6, 9, 9, 3 the centre bar is not
                // marked because a neighbour equals it.
                for (int j = -2; j <= 2; j++)
                    if (j != 0 && arg.Stock[i + j, 0] >= high)
                    {
                        isup = false;
                        break;
                    }

                if (isup)
                    arg.RArray[i, 0] = high;
                else
                    arg.RArray[i, 0] = double.NaN;

                var low = arg.Stock[i, 1];
                var isdown = true;
                for (int j = -2; j <= 2; j++)
                    if (j != 0 && arg.Stock[i + j, 1] <= low)
                    {
                        isdown = false;
                        break;
                    }

                if (isdown)
                    arg.RArray[i, 1] = low;
                else
                    arg.RArray[i, 1] = double.NaN;
            }
        }
    }
}
