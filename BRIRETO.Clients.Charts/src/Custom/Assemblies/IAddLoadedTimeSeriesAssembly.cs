/*
 * Contract taking one reflected Assembly to add; duplicate handling is left to implementers.
 */
using System.Reflection;

namespace BRIRETO.Clients.Charts.Custom.Assemblies
{
    internal interface IAddLoadedTimeSeriesAssembly
    {
        void Add(Assembly assembly);
    }
}
