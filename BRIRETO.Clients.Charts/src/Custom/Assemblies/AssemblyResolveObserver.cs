/*
 * Hooks the current app domain's AssemblyResolve event so that a failed assembly lookup is
 * answered from assemblies already loaded. The executing assembly is returned when its full name
 * matches exactly. Otherwise the first loaded assembly with the same full name is returned, or
 * null when none matches. Each call to Register attaches the handler again.
 */
using System;
using System.Reflection;
using LanguageExt;
using LanguageExt.UnsafeValueAccess;

namespace BRIRETO.Clients.Charts.Custom.Assemblies
{
    internal class AssemblyResolveObserver : IRegisterAssemblyResolveObserver
    {
        public void Register() =>
            AppDomain.CurrentDomain.AssemblyResolve += appDomain_AssemblyResolve;

        private Assembly appDomain_AssemblyResolve(object a, ResolveEventArgs args) =>
            args.Name == Assembly.GetExecutingAssembly().FullName
                ? Assembly.GetExecutingAssembly()
                : GetFromAppDomain(new AssemblyName(args.Name)).ValueUnsafe();

        private static Option<Assembly> GetFromAppDomain(AssemblyName assName) => AppDomain.CurrentDomain.GetAssemblies()
            .Find(a => assName.FullName == a.FullName);
    }
}
