/*
 * The assemblies code compiled against the charts assembly needs: it and everything it references,
 * directly or not (its base types and members stand in several parts' assemblies), as file paths.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace BRIRETO.Clients.Charts.Custom.Compilation
{
    internal static class AssemblyReferences
    {
        public static IReadOnlyList<string> Of(Assembly root)
        {
            var found = new Dictionary<string, Assembly>();
            var pending = new Stack<Assembly>(new[] { root });
            while (pending.Count > 0)
            {
                var assembly = pending.Pop();
                if (found.ContainsKey(assembly.GetName().Name)) continue;
                found.Add(assembly.GetName().Name, assembly);
                foreach (var name in assembly.GetReferencedAssemblies())
                {
                    if (found.ContainsKey(name.Name)) continue;
                    try
                    {
                        pending.Push(Assembly.Load(name));
                    }
                    catch (Exception)
                    {
                        // an optional reference not shipped: nothing compiled here can need it
                    }
                }
            }
            return found.Values.Where(a => !a.IsDynamic && !string.IsNullOrEmpty(a.Location)).Select(a => a.Location).ToList();
        }
    }
}
