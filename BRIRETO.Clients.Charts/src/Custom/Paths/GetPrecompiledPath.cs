/*
 * Builds the precompiled folder by appending the versioned "bin.<version>\" name to the indicator
 * library path. The result sits beside the import, deploy and rapid folders, and each app version
 * gets its own folder.
 */
namespace BRIRETO.Clients.Charts.Custom.Paths
{
    internal interface IGetPrecompiledPath
    {
        string Get();
    }

    internal class GetPrecompiledPath : IGetPrecompiledPath
    {
        private readonly IGetLibraryPath _getLibraryPath;
        private readonly IGetCompiledCiFolderName _getCompiledCiFolderName;

        public GetPrecompiledPath(IGetLibraryPath getLibraryPath, IGetCompiledCiFolderName getCompiledCiFolderName)
        {
            _getLibraryPath = getLibraryPath;
            _getCompiledCiFolderName = getCompiledCiFolderName;
        }

        public string Get() => $"{_getLibraryPath.Get()}{_getCompiledCiFolderName.Get()}";
    }
}
