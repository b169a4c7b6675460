/*
 * Plots the coefficient of variation of the input. A StdDevSummator keeps the standard deviation
 * and average over the last Window values, and each bar shows their ratio. Window is its own
 * property here, 20 by default.
 */
using System.ComponentModel;
using BRIRETO.Clients.Charts.Profiles;
using BRIRETO.Clients.Charts.TimeSeries.Indicators.Summators;
using BRIRETO.Clients.Charts.TimeSeries.Simple;
using BRIRETO.Clients.Charts.Utils;

namespace BRIRETO.Clients.Charts.TimeSeries.Indicators
{
    [TimeSeries("Volatility", "Volatility", "Volatility", AreaScale.Free, SourceScale = AreaScale.Price)]
    public class Volatility : Indicator
    {
        private int _Window = 20;
        private readonly StdDevSummator _Summator = new StdDevSummator();

        protected internal override Details.DataSeries[] DefaultSubseries
        {
            get
            {
                return new Details.DataSeries(this, "Volatility",
                    new Details.ChartStyle(Details.SeriesChartType.Line, System.Drawing.Color.Red)).AsArray();
            }
        }

        /// <summary>
        /// Shown as "Period" in the property grid and saved with the chart.
        /// </summary>
        [Browsable(true)]
        [DisplayName("Period")]
        [Category("Data")]
        [XmlSerializable]
        public int Window
        {
            get
            {
                return _Window;
            }
            set
            {
                // Raises OnChanged on every assignment, even when the value is unchanged.
                _Window = value;
                OnChanged(DataChangedMode.Insert);
            }
        }

        protected internal override int MinPointCount
        {
            get
            {
                // Requires one more point than Window before the indicator is drawn.
                return Window + 1;
            }
        }

        public override void Recalculate(RecalculateArg arg)
        {
            for (int i = _Summator.Start(arg.Start, Window); i < arg.End; i++)
            {
                double item = arg.Input[i, SeriesOrder.Direct];

                _Summator.Add(i, item);
                double StdDev = _Summator.StdDev;
                double average = _Summator.Average;

                // A zero average would divide by zero, so that bar becomes NaN; e.g. a deviation
                // of 2 over an average of 50 gives 0.04.
                if (average != 0)
                {
                    arg.RArray[i, 0] = StdDev / average;
                }
                else
                {
                    arg.RArray[i, 0] = double.NaN;
                }
            }
        }
    }
}
