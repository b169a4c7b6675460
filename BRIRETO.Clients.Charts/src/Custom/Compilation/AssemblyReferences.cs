/*
 * The assemblies code compiled against the charts assembly needs: it and everything it references,
 * directly or not (its base types and members stand in several parts' assemblies), as file paths.
 * Left out: the back-ports of types the runtime's own core library already defines (System.Memory's
 * Span, System.ValueTuple's tuples on Mono): with both referenced the compiler warns that the type
 * is defined twice, and the expression calculator takes any compiler message for a failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace BRIRETO.Clients.Charts.Custom.Compilation
{
    internal static class AssemblyReferences
    {
        private static readonly Dictionary<Assembly, IReadOnlyList<string>> Cache = new Dictionary<Assembly, IReadOnlyList<string>>();

        public static IReadOnlyList<string> Of(Assembly root)
        {
            lock (Cache)
            {
                if (!Cache.TryGetValue(root, out var locations))
                    Cache.Add(root, locations = Find(root));
                return locations;
            }
        }

        private static IReadOnlyList<string> Find(Assembly root)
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
            return found.Values
                .Where(a => !a.IsDynamic && !string.IsNullOrEmpty(a.Location) && !RedefinesCoreTypes(a))
                .Select(a => a.Location)
                .ToList();
        }

        private static bool RedefinesCoreTypes(Assembly assembly)
        {
            var core = typeof(object).Assembly;
            if (assembly == core) return false;
            try
            {
                return assembly.GetExportedTypes().Any(t => core.GetType(t.FullName, false) != null);
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
