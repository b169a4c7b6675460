/*
 * Builds a HistoryTimeSeries through the injected base factory, and falls back to a plain new
 * HistoryTimeSeries when that factory yields no instance.
 */
using LanguageExt;

namespace BRIRETO.Clients.Charts.TimeSeries
{
    internal interface ICreateHistoryTimeSeries
    {
        HistoryTimeSeries Create();
    }

    internal class CreateHistoryTimeSeries : ICreateHistoryTimeSeries
    {
        private readonly ICreateTimeSeriesBase _createTimeSeriesBase;

        public CreateHistoryTimeSeries(ICreateTimeSeriesBase createTimeSeriesBase)
        {
            _createTimeSeriesBase = createTimeSeriesBase;
        }

        public HistoryTimeSeries Create()
        {
            Option<HistoryTimeSeries> instance = _createTimeSeriesBase.Create<HistoryTimeSeries>();

            // IfNone runs the lambda only when the Option is empty, so a series from the factory
            // is returned unchanged.
            return instance.IfNone(() => new HistoryTimeSeries());
        }
    }
}
