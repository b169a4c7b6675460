/*
 * Creates TimeSeriesBase instances for a type. The default series properties in ChartConfig are
 * tried first, and the registered time series context's factory is the fallback. A type not
 * derived from TimeSeriesBase gives None. An exception during creation is logged through the
 * current custom indicator context, if there is one, and also gives None.
 */
using System;
using BRIRETO.Clients.Charts.Custom;
using BRIRETO.Clients.Charts.Custom.NinjaTrader.Data;
using BRIRETO.Clients.Charts.Profiles;

using LanguageExt;
using static LanguageExt.Prelude;

namespace BRIRETO.Clients.Charts.TimeSeries
{
    internal interface ICreateTimeSeriesBase
    {
        Option<T> Create<T>() where T : TimeSeriesBase;
        Option<TimeSeriesBase> Create(Type type);
    }

    class CreateTimeSeriesBase : ICreateTimeSeriesBase
    {
        private readonly IGetTimeSeriesContext _getTimeSeriesContext;

        public CreateTimeSeriesBase(IGetTimeSeriesContext getTimeSeriesContext)
        {
            _getTimeSeriesContext = getTimeSeriesContext;
        }

        public Option<T> Create<T>()
            where T : TimeSeriesBase
        {
            var option = Create(typeof (T));
            // The double cast through object lets the compiler accept converting the
            // TimeSeriesBase held by the Option to the generic T.
            return option.Map(timeSeries => (T) (object) timeSeries);
        }

        public Option<TimeSeriesBase> Create(Type type)
        {
            if (type.IsSubclassOf(typeof(TimeSeriesBase)) == false)
                return None;

            return CreateNew(type);
        }

        private Option<TimeSeriesBase> CreateNew(Type type)
        {
            try
            {
                // CreateFromContext runs only when GetDefaulted returns None. A context lookup by
                // full name that finds nothing also gives None.
                return GetDefaulted(type.FullName).OrElse(() => CreateFromContext(type));
            }
            catch (Exception e)
            {
                CustomIndicatorInternal.CurrentContext?.Log.Error(e);
                return None;
            }
        }

        private Option<TimeSeriesBase> GetDefaulted(string fullName)
        {
            return ChartConfig.Instance.DefaultSeriesProperties.CreateNew(fullName);
        }

        private Option<TimeSeriesBase> CreateFromContext(Type type)
        {
            var option = _getTimeSeriesContext.Get(type);
            return option.Map(context => context.CreateInstance());
        }
    }
}
