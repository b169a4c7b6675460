/*
 * Computes a simple moving average over Window points (14 by default) into one red line subseries,
 * with a Summator keeping the running sum, and then passes the argument on to the base class.
 */
using BRIRETO.Clients.Charts.Profiles;
using BRIRETO.Clients.Charts.TimeSeries.Indicators.Summators;
using BRIRETO.Clients.Charts.Utils;

namespace BRIRETO.Clients.Charts.TimeSeries.Indicators
{
    [TimeSeries("Simple Moving Average", "SMA", "Moving Averages", AreaScale.Any)]
    public class MovingAverage : PeriodicIndicator
    {
        public MovingAverage()
        {
            Window = 14;
        }

        private readonly Summator _Summator = new Summator();

        protected internal override Details.DataSeries[] DefaultSubseries
        {
            get
            {
                return new Details.DataSeries(this, "SMA",
                    new Details.ChartStyle(Details.SeriesChartType.Line, System.Drawing.Color.Red)).AsArray();
            }
        }

        public override void Recalculate(RecalculateArg arg)
        {
            // The Summator chooses the first index to process from the requested start and the
            // window. NaN inputs are not added to it and give NaN output.
            for (int i = _Summator.Start(arg.Start, Window); i < arg.End; i++)
            {
                double item = arg.Input[i, SeriesOrder.Direct];
                if (!double.IsNaN(item))
                {
                    _Summator.Add(i, item);
                    arg.RArray[i, 0] = _Summator.Average;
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
