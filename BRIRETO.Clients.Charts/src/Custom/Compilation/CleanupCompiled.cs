/*
 * Deletes compiled CI files whose last write time is earlier than that of the running assembly.
 * Paths that no longer exist are skipped, and each delete is wrapped in Try.Execute.
 */
using BRIRETO.Clients.Charts.Custom.Paths;
using BRIRETO.Collections.Lists;
using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace BRIRETO.Clients.Charts.Custom.Compilation {
    class CleanupCompiled : ICleanupCompiled {
        private readonly IGetCompiledCiPaths _getCompiledCiPaths;
        public CleanupCompiled(
            IGetCompiledCiPaths getCompiledCiPaths
            ) {
            _getCompiledCiPaths = getCompiledCiPaths ?? throw new ArgumentNullException(nameof(getCompiledCiPaths));

        }
        public void Cleanup() =>
            _getCompiledCiPaths
            .Get()
            .Where(path =>
                File.Exists(path)
                && IsOlderThanTorlafen(path))
            .ForEach(path =>
                Try.Execute(() =>
                    File.Delete(path)));

        /// <summary>
        /// Compares against the executing assembly's own file; a DLL with exactly the same write
        /// time is kept.
        /// </summary>
        static bool IsOlderThanTorlafen(string dllPath) =>
            File.GetLastWriteTime(Assembly.GetExecutingAssembly().Location)
            > File.GetLastWriteTime(dllPath);
    }    
}
