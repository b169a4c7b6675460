/*
 * Lists the ".ind" files in the compiled indicator folder. The extension becomes the search mask
 * "*.ind". A missing or inaccessible folder yields no paths rather than an exception. Both
 * dependencies are null-checked in the constructor, so a missing one fails at construction instead
 * of at Get.
 */
using System;
using System.Collections.Generic;

namespace BRIRETO.Clients.Charts.Custom.Paths
{
    internal interface IGetCompiledCiPaths
    {
        IEnumerable<string> Get();
    }

    internal class GetCompiledCiPaths : IGetCompiledCiPaths
    {
        private readonly IGetFilesWithExtension _getFilesWithExtension;
        private readonly IGetCompiledCiFolderPath _getCompiledCiFolderPath;

        public GetCompiledCiPaths(IGetFilesWithExtension getFilesWithExtension, IGetCompiledCiFolderPath getCompiledCiFolderPath)
        {
            _getFilesWithExtension = getFilesWithExtension ?? throw new ArgumentNullException(nameof(getFilesWithExtension));
            _getCompiledCiFolderPath = getCompiledCiFolderPath ?? throw new ArgumentNullException(nameof(getCompiledCiFolderPath));
        }

        public IEnumerable<string> Get() => _getFilesWithExtension.Get(_getCompiledCiFolderPath.Get(), ".ind");
    }
}
