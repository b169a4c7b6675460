/*
 * Gives the path of "CustomIndicator.cs" directly inside the indicator library folder. The file
 * name is appended with no separator because the library path ends in a backslash.
 */
using System;

namespace BRIRETO.Clients.Charts.Custom.Paths
{
    internal interface IGetCustomIndicatorCsPath
    {
        string Get();
    }

    internal class GetCustomIndicatorCsPath : IGetCustomIndicatorCsPath
    {
        private readonly IGetLibraryPath _getLibraryPath;

        public GetCustomIndicatorCsPath(IGetLibraryPath getLibraryPath)
            => _getLibraryPath = getLibraryPath ?? throw new ArgumentNullException(nameof(getLibraryPath));

        public string Get() => $"{_getLibraryPath.Get()}CustomIndicator.cs";
    }
}
