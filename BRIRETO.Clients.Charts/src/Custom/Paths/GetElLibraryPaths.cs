/*
 * Lists the ".lib.el" files found in the import folder under the indicator library path. The
 * extension filter turns the extension into the mask "*.lib.el". A missing or inaccessible import
 * folder yields an empty list.
 */
using System.Collections.Generic;

namespace BRIRETO.Clients.Charts.Custom.Paths
{
    internal interface IGetElLibraryPaths
    {
        IReadOnlyList<string> Get();
    }

    internal class GetElLibraryPaths : IGetElLibraryPaths
    {
        private readonly IGetFilesWithExtension _getFilesWithExtension;
        private readonly IGetCiImportPath _getCiImportPath;

        public GetElLibraryPaths(IGetFilesWithExtension getFilesWithExtension, IGetCiImportPath getCiImportPath)
        {
            _getFilesWithExtension = getFilesWithExtension;
            _getCiImportPath = getCiImportPath;
        }

        public IReadOnlyList<string> Get() => _getFilesWithExtension.Get(_getCiImportPath.Get(), ".lib.el");
    }
}
