/*
 * Registers a time-series context by removing it through the injected remove service and then
 * adding it through the add service. For a context that is not internal, it also raises the
 * indicator-list-changed event.
 */
namespace BRIRETO.Clients.Charts.TimeSeries
{
    internal interface IRegisterTimeSeriesContext
    {
        void Register(TimeSeriesContext context);
    }

    internal class RegisterTimeSeriesContext : IRegisterTimeSeriesContext
    {
        private readonly IAddTimeSeriesContext _addTimeSeriesContext;
        private readonly IRemoveTimeSeriesContext _removeTimeSeriesContext;
        private readonly IRaiseIndicatorListChangedEvent _raiseIndicatorListChangedEvent;

        public RegisterTimeSeriesContext(
            IAddTimeSeriesContext addTimeSeriesContext,
            IRemoveTimeSeriesContext removeTimeSeriesContext,
            IRaiseIndicatorListChangedEvent raiseIndicatorListChangedEvent)
        {
            _addTimeSeriesContext = addTimeSeriesContext;
            _removeTimeSeriesContext = removeTimeSeriesContext;
            _raiseIndicatorListChangedEvent = raiseIndicatorListChangedEvent;
        }

        public void Register(TimeSeriesContext context)
        {
            bool raiseIndicatorListChanged = false;

            if (!context.IsInternal)
            {
                _removeTimeSeriesContext.Remove(context);
                raiseIndicatorListChanged = true;
            }

            _removeTimeSeriesContext.Remove(context);
            _addTimeSeriesContext.Add(context);

            // The event fires only after the add has run, so handlers see the context already
            // added; internal contexts are registered without notification.
            if (raiseIndicatorListChanged)
                _raiseIndicatorListChangedEvent.Raise();
        }
    }
}
