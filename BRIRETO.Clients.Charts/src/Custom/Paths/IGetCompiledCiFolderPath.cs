/*
 * Builds the compiled-indicator folder by combining the local app-data indicator path with the
 * versioned "bin.<version>\" name. The app-data path already ends in a backslash, so Path.Combine
 * adds no separator. Both dependencies are null-checked at construction.
 */
using System;
using System.IO;

namespace BRIRETO.Clients.Charts.Custom.Paths
{
    internal interface IGetCompiledCiFolderPath {
        string Get();
    }

    internal class GetCompiledCiFolderPath : IGetCompiledCiFolderPath
    {
        private readonly IGetCompiledCiFolderName _getCompiledCiFolderName;
        private readonly IGetAppDataPath _getAppDataPath;

        public GetCompiledCiFolderPath(IGetCompiledCiFolderName getCompiledCiFolderName, IGetAppDataPath getAppDataPath)
        {
            _getCompiledCiFolderName = getCompiledCiFolderName ?? throw new ArgumentNullException(nameof(getCompiledCiFolderName));
            _getAppDataPath = getAppDataPath ?? throw new ArgumentNullException(nameof(getAppDataPath));
        }

        public string Get() => Path.Combine(_getAppDataPath.Get(), _getCompiledCiFolderName.Get());
    }
}
