/*
 * Keeps loaded indicator assemblies in an in-memory list exposed through several narrow
 * interfaces. Lookups and removal compare assembly names by their string form. Add does not check
 * for duplicates, and Remove drops only the first matching entry.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using LanguageExt;

namespace BRIRETO.Clients.Charts.Custom.Assemblies
{
    internal class LoadedTimeSeriesAssemblyStore :
        IAddLoadedTimeSeriesAssembly,
        IGetLoadedTimeSeriesAssembly,
        IGetLoadedTimeSeriesAssemblies,
        IRemoveLoadedTimeSeriesAssembly,
        IIsTimeSeriesAssemblyLoaded
    {
        private readonly IList<Assembly> _assemblies = new List<Assembly>();

        public void Add(Assembly assembly) => _assemblies.Add(assembly);

        /// <summary>
        /// Returns a copy, so callers can enumerate it while the store changes.
        /// </summary>
        public IReadOnlyList<Assembly> Get() => _assemblies.ToList();

        /// <summary>
        /// The cast is needed to reach the explicit Option overload. A plain Get(assemblyName)
        /// would bind to this bool method and call itself.
        /// </summary>
        public bool Get(AssemblyName assemblyName) => ((IGetLoadedTimeSeriesAssembly)this).Get(assemblyName).IsSome;

        public void Remove(AssemblyName assemblyName)
            => _assemblies.Find(a => AreEqual(a.GetName(), assemblyName))
                .IfSome(a => _assemblies.Remove(a));

        Option<Assembly> IGetLoadedTimeSeriesAssembly.Get(AssemblyName assemblyName) =>
            _assemblies.Find(a => AreEqual(a.GetName(), assemblyName));

        private static bool AreEqual(AssemblyName thisAssemblyName, AssemblyName thatAssemblyName) =>
            thisAssemblyName.ToString() == thatAssemblyName.ToString();
    }
}
