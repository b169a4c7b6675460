/*
 * Filters the registered contexts for listing. Contexts in the category given to generated
 * IndicatorBase attributes always pass. Internal contexts in the "3rd party" category are hidden
 * while IndicatorCategories.CustomIndicatorEnabled is false, and all others pass.
 */
using System.Collections.Generic;
using System.Linq;

namespace BRIRETO.Clients.Charts.TimeSeries
{
    internal interface IGetTimeSeriesContextDefinitions
    {
        IReadOnlyList<TimeSeriesContext> Get();
        IEnumerable<TimeSeriesContext> Yield();
    }

    class GetTimeSeriesContextDefinitions : IGetTimeSeriesContextDefinitions
    {
        private readonly IGetTimeSeriesContexts _getTimeSeriesContexts;

        public GetTimeSeriesContextDefinitions(IGetTimeSeriesContexts getTimeSeriesContexts)
        {
            _getTimeSeriesContexts = getTimeSeriesContexts;
        }

        public IReadOnlyList<TimeSeriesContext> Get()
        {
            // Get returns a materialized snapshot. Yield is lazy and calls the context source
            // again each time it is enumerated.
            return Yield().ToList();
        }

        public IEnumerable<TimeSeriesContext> Yield()
        {
            foreach (var context in _getTimeSeriesContexts.Get())
            {
                if (context.Category == "NinjaTrader indicators")
                {
                    yield return context;
                }
                else if (context.Category == "3rd party" && context.IsInternal && Indicators.IndicatorCategories.CustomIndicatorEnabled == false)
                {
                    continue;
                }
                else
                {
                    yield return context;
                }
            }
        }
    }
}
