/*
 * Removes every time series context in the category that CreateTimeSeriesContext gives to
 * IndicatorBase subclasses without a TimeSeriesAttribute. Listeners are notified once if anything
 * was removed. Nothing happens while ChartConfig's LastNTScript flag is set.
 */
using System.Linq;

namespace BRIRETO.Clients.Charts.TimeSeries
{
    internal interface ICleanupIndicators
    {
        void Cleanup();
    }

    class CleanupIndicators : ICleanupIndicators
    {
        private readonly IGetTimeSeriesContexts _getTimeSeriesContexts;
        private readonly IRemoveTimeSeriesContext _removeTimeSeriesContext;
        private readonly IRaiseIndicatorListChangedEvent _raiseIndicatorListChangedEvent;

        public CleanupIndicators(IGetTimeSeriesContexts getTimeSeriesContexts, IRemoveTimeSeriesContext removeTimeSeriesContext, IRaiseIndicatorListChangedEvent raiseIndicatorListChangedEvent)
        {
            _getTimeSeriesContexts = getTimeSeriesContexts;
            _removeTimeSeriesContext = removeTimeSeriesContext;
            _raiseIndicatorListChangedEvent = raiseIndicatorListChangedEvent;
        }

        public void Cleanup()
        {
            if(Profiles.ChartConfig.Instance.LastNTScript)
                return;

            // The matching contexts are collected into a list first, and Remove is then called on
            // each of them.
            var empty = _getTimeSeriesContexts.Get().Where(context => context.Category == "NinjaTrader indicators").ToList();
            empty.ForEach(_removeTimeSeriesContext.Remove);
            // The event is raised at most once per call, and not at all when no context matched.
            if (empty.Any())
                _raiseIndicatorListChangedEvent.Raise();
        }
    }
}
