/*
 * Gathers candidate indicator assembly files and passes each path to the loader in a fixed order.
 * First come ".ind" files in the compiled folder, then ".dll" files in the same folder, then
 * ".dll" files in the precompiled folder, skipping names that end in ".lib.dll". Each folder path
 * is read from its provider on every access, not cached. A missing or unreadable folder
 * contributes no files, because the file listing returns an empty array in that case.
 */
using BRIRETO.Clients.Charts.Custom.Paths;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Clients.Charts.Custom.Compilation;

namespace BRIRETO.Clients.Charts.Custom.Assemblies
{
    internal class LoadAllTimeSeriesAssemblies : ILoadAllTimeSeriesAssemblies
    {
        private readonly IGetCompiledCiFolderPath _getCompiledCiFolderPath;
        private readonly IGetPrecompiledPath _getPrecompiledPath;
        private readonly ILoadCiFromPath _loadCiFromPath;
        private readonly IGetFilesWithExtension _getFilesWithExtension;

        public LoadAllTimeSeriesAssemblies(
            IGetCompiledCiFolderPath getCompiledCiFolderPath,
            IGetPrecompiledPath getPrecompiledPath,
            ILoadCiFromPath loadCiFromPath,
            IGetFilesWithExtension getFilesWithExtension)
        {
            _getCompiledCiFolderPath = getCompiledCiFolderPath;
            _getPrecompiledPath = getPrecompiledPath;
            _loadCiFromPath = loadCiFromPath;
            _getFilesWithExtension = getFilesWithExtension;
        }

        private string CompiledDllExt => ".ind";

        private string BinPath => _getCompiledCiFolderPath.Get();

        private string PrecompiledPath => _getPrecompiledPath.Get();

        /// <summary>
        /// ToList collects every directory listing before the first load starts, and it provides
        /// the List.ForEach used here.
        /// </summary>
        public void Load() =>
            GetPaths()
                .ToList()
                .ForEach(path => _loadCiFromPath.Load(path));

        private IEnumerable<string> GetPaths() =>
            GetBinPathInds()
                .Concat(GetBinPathDlls())
                .Concat(GetPrecompiledPathDlls());

        private IEnumerable<string> GetPrecompiledPathDlls() =>
            GetFilesWithExtension(PrecompiledPath, ".dll")
            .Where((@file) => !@file.ToLower().EndsWith(".lib.dll"));

        private IReadOnlyList<string> GetBinPathInds() => GetFilesWithExtension(BinPath, CompiledDllExt);

        private IReadOnlyList<string> GetBinPathDlls() => GetFilesWithExtension(BinPath, ".dll");

        private IReadOnlyList<string> GetFilesWithExtension(string path, string extension) =>
            _getFilesWithExtension.Get(path, extension);
    }
}
