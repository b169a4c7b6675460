/*
 * Opens an embedded manifest resource as an optional stream, matching by name suffix; the Type
 * overload finds the type's assembly and delegates to the Assembly overload.
 */
using System.Reflection;
using LanguageExt;
using static LanguageExt.Prelude;

namespace BRIRETO.Assemblies
{
    public static class ManifestResourceHelper
    {
        public static Option<System.IO.Stream> GetStream(System.Type localType, string resourceName)
        {
            return ManifestResourceHelper.GetStream(System.Reflection.Assembly.GetAssembly(localType), resourceName);
        }

        public static Option<System.IO.Stream> GetStream(Assembly assembly, string resourceName)
        {
            // The first resource name ending with resourceName wins, so a short suffix can match
            // several resources.
            return assembly.GetManifestResourceNames()
                .Find(rn => rn.EndsWith(resourceName))
                .Bind(name => Optional(assembly.GetManifestResourceStream(name)));
        }
    }
}
