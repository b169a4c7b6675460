/*
 * Base for indicators that turn each stock bar into one price. Recalculate walks the requested
 * range and stores Operation's result for each index in the single output column, which is drawn
 * as a line named after ShortName.
 */
using System.ComponentModel;
using BRIRETO.Clients.Charts.Details;
using BRIRETO.Clients.Charts.Profiles;
using BRIRETO.Clients.Charts.TimeSeries.Simple;
using BRIRETO.Clients.Charts.Utils;

namespace BRIRETO.Clients.Charts.TimeSeries.Indicators.PriceOperators
{
    public abstract class PriceOperator : Indicator
    {
        protected internal override Details.DataSeries[] DefaultSubseries
        {
            get
            {
                return new Details.DataSeries(this, ShortName,
                    new Details.ChartStyle(Details.SeriesChartType.Line, DefaultColor)).AsArray();
            }
        }

        /// <summary>
        /// Hidden from property browsing; subclasses override it to change the line color.
        /// </summary>
        [Browsable(false)]
        internal virtual System.Drawing.Color DefaultColor
        {
            get
            {
                return System.Drawing.Color.Chocolate;
            }
        }

        /// <summary>
        /// Should read only the bar at indx, since each index is computed on its own.
        /// </summary>
        protected abstract double Operation(StockArray inputArray, int indx);

        public override void Recalculate(RecalculateArg arg)
        {
            for (int indx = arg.Start; indx < arg.End; indx++)
            {
                arg.RArray[indx, 0] = Operation(arg.Stock, indx);
            }
        }
    }
}
