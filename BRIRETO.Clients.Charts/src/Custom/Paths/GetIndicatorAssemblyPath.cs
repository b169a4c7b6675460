/*
 * Finds where the assembly for an indicator type is located. It matches the type's full name
 * against the known time-series contexts and returns the location of the first matching context.
 * It returns None when no context carries that name.
 */
using System;
using BRIRETO.Clients.Charts.TimeSeries;
using LanguageExt;

namespace BRIRETO.Clients.Charts.Custom.Paths
{
    internal interface IGetIndicatorAssemblyPath
    {
        Option<string> Get(Type t);
    }

    internal class GetIndicatorAssemblyPath : IGetIndicatorAssemblyPath
    {
        private readonly IGetTimeSeriesContexts _getTimeSeriesContexts;

        public GetIndicatorAssemblyPath(IGetTimeSeriesContexts getTimeSeriesContexts) =>
            _getTimeSeriesContexts = getTimeSeriesContexts;

        public Option<string> Get(Type t) => Get(t.FullName);

        private Option<string> Get(string fullName) =>
            _getTimeSeriesContexts.Get().Find(context => context.TypeFullName == fullName)
                .Map(context => context.AssemblyLocation);
    }
}
