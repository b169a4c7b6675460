/*
 * Contract returning loaded Assembly objects as a read-only list that callers cannot modify
 * through it.
 */
using System.Collections.Generic;
using System.Reflection;

namespace BRIRETO.Clients.Charts.Custom.Assemblies
{
    internal interface IGetLoadedTimeSeriesAssemblies
    {
        IReadOnlyList<Assembly> Get();
    }
}
