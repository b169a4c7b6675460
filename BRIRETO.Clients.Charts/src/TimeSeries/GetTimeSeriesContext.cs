/*
 * Finds the registered context whose TypeFullName equals the type's full name, so same-named types
 * from different assemblies map to one context. The result is None when nothing matches.
 */
using System;
using LanguageExt;

namespace BRIRETO.Clients.Charts.TimeSeries
{
    internal interface IGetTimeSeriesContext
    {
        Option<TimeSeriesContext> Get(Type type);
    }

    class GetTimeSeriesContext : IGetTimeSeriesContext
    {
        private readonly IGetTimeSeriesContexts _getTimeSeriesContexts;

        public GetTimeSeriesContext(IGetTimeSeriesContexts getTimeSeriesContexts)
        {
            _getTimeSeriesContexts = getTimeSeriesContexts;
        }

        public Option<TimeSeriesContext> Get(Type type)
        {
            return _getTimeSeriesContexts.Get().Find(context => context.TypeFullName == type.FullName);
        }
    }
}
