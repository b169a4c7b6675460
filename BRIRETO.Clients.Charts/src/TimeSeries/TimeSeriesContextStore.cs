/*
 * Keeps time series contexts in a sorted list keyed by their KeyName and exposes it through
 * separate add, remove and read interfaces. Get is implemented explicitly, so it is reachable only
 * through IGetTimeSeriesContexts.
 */
using System.Collections.Generic;
using BRIRETO.Collections.Lists;

namespace BRIRETO.Clients.Charts.TimeSeries
{
    internal interface IAddTimeSeriesContext
    {
        void Add(TimeSeriesContext context);
    }

    internal interface IRemoveTimeSeriesContext
    {
        void Remove(TimeSeriesContext context);
    }

    internal interface IGetTimeSeriesContexts
    {
        IReadOnlyList<TimeSeriesContext> Get();
    }

    internal class TimeSeriesContextStore : IAddTimeSeriesContext, IRemoveTimeSeriesContext, IGetTimeSeriesContexts
    {
        private readonly SafeSortedList<string, TimeSeriesContext> _timeSeriesContexts = new SafeSortedList<string, TimeSeriesContext>();

        public void Add(TimeSeriesContext context)
        {
            _timeSeriesContexts.Add(context.KeyName, context);
        }

        public void Remove(TimeSeriesContext context)
        {
            // Removal is by key, so any stored context with the same KeyName is removed, not
            // necessarily this instance.
            _timeSeriesContexts.Remove(context.KeyName);
        }

        IReadOnlyList<TimeSeriesContext> IGetTimeSeriesContexts.Get()
        {
            // Returns CopyValues.
            return _timeSeriesContexts.CopyValues;
        }
    }
}
