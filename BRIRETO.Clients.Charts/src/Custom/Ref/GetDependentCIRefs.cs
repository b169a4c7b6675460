/*
 * Finds the refs whose compiled assemblies depend on a given assembly. It asks
 * IGetDependentAssemblyNames for the loaded assemblies that reference the path, then keeps each
 * ref whose source name matches one of theirs, ignoring case.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BRIRETO.Clients.Charts.Custom.Compilation;
using BRIRETO.Clients.Charts.Custom.Domains;

namespace BRIRETO.Clients.Charts.Custom.Ref
{
  internal interface IGetDependentCiRefs
  {
      IReadOnlyList<CIRef> Get(string dependedOnAssemblyPath);
  }

  internal class GetDependentCiRefs : IGetDependentCiRefs
  {
    private readonly IGetCiRefs _getCiRefs;
    private readonly IGetDependentAssemblyNames _getDependentAssemblyNames;

    public GetDependentCiRefs(
      IGetCiRefs getCiRefs,
      IGetDependentAssemblyNames getDependentAssemblyNames)
    {
      _getCiRefs = getCiRefs;
      _getDependentAssemblyNames = getDependentAssemblyNames;
    }

    public IReadOnlyList<CIRef> Get(string dependedOnAssemblyPath)
    {
      return Get(_getDependentAssemblyNames.Get(dependedOnAssemblyPath)
        .Select(name => name.Name));
    }

    private IReadOnlyList<CIRef> Get(IEnumerable<string> names)
    {
      // The name is tried with one extension stripped and with two, so both "X.cs" and a rapid
      // "X.ci.xml" match "X".
      return _getCiRefs.Get().
        Where(ciRef => names.Contains(Path.GetFileNameWithoutExtension(ciRef.FilePath), StringComparer.OrdinalIgnoreCase)
          || names.Contains(Path.GetFileNameWithoutExtension(Path.GetFileNameWithoutExtension(ciRef.FilePath)), StringComparer.OrdinalIgnoreCase)).ToList();
    }
  }
}
