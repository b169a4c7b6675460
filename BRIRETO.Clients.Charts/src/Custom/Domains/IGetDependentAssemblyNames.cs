/*
 * Given an assembly path, returns a read-only list of assembly names.
 */
using System.Collections.Generic;
using System.Reflection;

namespace BRIRETO.Clients.Charts.Custom.Domains;

interface IGetDependentAssemblyNames
{
	IReadOnlyList<AssemblyName> Get(string dependedOnAssemblyPath);
}
