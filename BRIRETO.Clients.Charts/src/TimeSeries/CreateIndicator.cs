/*
 * Builds a TimeSeriesBase for the given type through ICreateTimeSeriesBase and returns it as an
 * Indicator. The result is null when creation gives None or when the instance is not an Indicator.
 */
using System;
using LanguageExt.UnsafeValueAccess;

namespace BRIRETO.Clients.Charts.TimeSeries
{
    internal interface ICreateIndicator
    {
        Indicators.Indicator Create(Type type);
    }

    class CreateIndicator : ICreateIndicator
    {
        private readonly ICreateTimeSeriesBase _createTimeSeriesBase;

        public CreateIndicator(ICreateTimeSeriesBase createTimeSeriesBase)
        {
            _createTimeSeriesBase = createTimeSeriesBase;
        }

        public Indicators.Indicator Create(Type type)
        {
            return _createTimeSeriesBase.Create(type).ValueUnsafe() as Indicators.Indicator;
        }
    }
}
