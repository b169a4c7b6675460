/*
 * Runs a full build: old compiled files are cleaned first, then every CI reference except EL
 * libraries is built without forcing, so up-to-date ones are skipped.
 */
using System;
using System.Linq;

namespace BRIRETO.Clients.Charts.Custom.Compilation {
    class CompileAll : ICompileAll {
        private readonly IGetCiRefs _getCiRefs;
        private readonly ICleanupCompiled _cleanupCompiled;
        private readonly IBuildCiRef _buildCiRef;

        public CompileAll(
            IGetCiRefs getCiRefs,
            ICleanupCompiled cleanupCompiled,
            IBuildCiRef buildCiRef) {
            _getCiRefs = getCiRefs ?? throw new ArgumentNullException(nameof(getCiRefs));
            _cleanupCompiled = cleanupCompiled ?? throw new ArgumentNullException(nameof(cleanupCompiled));
            _buildCiRef = buildCiRef ?? throw new ArgumentNullException(nameof(buildCiRef));
        }

        public void Compile() {
            _cleanupCompiled.Cleanup();

            _getCiRefs
                .Get()
                .Where(ciRef => !ciRef.IsElLibrary)
                .ForEach(ciRef =>
                    _buildCiRef.Build(ciRef, false));
        }
    }
}
