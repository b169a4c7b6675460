/*
 * Returns the full type names of every registered time-series context whose AssemblyLocation
 * equals the given path by exact, case-sensitive comparison, as a new list that is empty when
 * nothing matches.
 */
using System.Collections.Generic;
using System.Linq;

namespace BRIRETO.Clients.Charts.Custom
{
    internal class GetCustomIndicatorTypeFullNames : IGetCustomIndicatorTypeFullNames
    {
        private readonly TimeSeries.IGetTimeSeriesContexts _getTimeSeriesContexts;

        public GetCustomIndicatorTypeFullNames(TimeSeries.IGetTimeSeriesContexts getTimeSeriesContexts)
        {
            _getTimeSeriesContexts = getTimeSeriesContexts;
        }

        public IReadOnlyList<string> Get(string assemblyPath)
        {
            return _getTimeSeriesContexts
                .Get()
                .Where(context => context.AssemblyLocation == assemblyPath)
                .Select(context => context.TypeFullName)
                .ToList();
        }
    }
}
