/*
 * Contract removing an entry identified by AssemblyName rather than by an Assembly instance.
 */
using System.Reflection;

namespace BRIRETO.Clients.Charts.Custom.Assemblies
{
    internal interface IRemoveLoadedTimeSeriesAssembly
    {
        void Remove(AssemblyName assemblyName);
    }
}
