/*
 * Finds which loaded time-series assemblies reference a given assembly file. It keeps each
 * assembly from IGetLoadedTimeSeriesAssemblies that lists the file among its referenced
 * assemblies, and returns the names of those kept.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using BRIRETO.Clients.Charts.Custom.Assemblies;

namespace BRIRETO.Clients.Charts.Custom.Domains
{
  internal class GetDependentAssemblyNames : IGetDependentAssemblyNames
  {
    private readonly IGetLoadedTimeSeriesAssemblies _getLoadedTimeSeriesAssemblies;

    public GetDependentAssemblyNames(IGetLoadedTimeSeriesAssemblies getLoadedTimeSeriesAssemblies)
    {
      _getLoadedTimeSeriesAssemblies = getLoadedTimeSeriesAssemblies;
    }

    public IReadOnlyList<AssemblyName> Get(string dependedOnAssemblyPath)
    {
      return _getLoadedTimeSeriesAssemblies.Get()
        .Where(ass => IsDependingOn(ass, dependedOnAssemblyPath))
        .Select(ass => ass.GetName()).ToList();
    }

    /// <summary>
    /// The match is by simple name only, compared case-sensitively: "C:\x\Base.dll" matches a
    /// reference named "Base" whatever its version or folder.
    /// </summary>
    private bool IsDependingOn(Assembly assembly, string dependedOnAssemblyPath)
    {
      return assembly.GetReferencedAssemblies()
        .Any(assName => assName.Name == Path.GetFileNameWithoutExtension(dependedOnAssemblyPath));
    }
  }
}
