/*
 * Turns a RecalculateArg into the shared LimitedRecalculateArg by wrapping its input, RArray and
 * stock series in limited wrappers built with 0, and passes 0, 1 and DataChangedMode.None to the
 * base.
 */
using BRIRETO.Clients.Charts.Custom.NinjaTrader.Cbi;
using BRIRETO.Clients.Charts.Custom.NinjaTrader.Data;

namespace BRIRETO.Clients.Charts.Custom
{
    using BRIRETO.Clients.Charts.TimeSeries;
    using BRIRETO.Clients.Charts.TimeSeries.Indicators;

    namespace NinjaTrader.Data
    {
        /// <summary>
        /// The class sits in Custom.NinjaTrader.Data and has the same name as its base, so the base
        /// has to be written with its full name.
        /// </summary>
        internal class LimitedRecalculateArg : BRIRETO.Clients.Charts.Custom.LimitedRecalculateArg
        {
            public LimitedRecalculateArg(RecalculateArg arg) : base(
                new EL.Runtime.LimitedSeries(arg.Input, 0),
                new LimitedSeriesArray(arg.RArray, 0),
                new EL.Runtime.LimitedStockSeries(arg.Stock, 0), 0, 1, Charts.Utils.DataChangedMode.None)
            {
                
            }
        }
    }
}
