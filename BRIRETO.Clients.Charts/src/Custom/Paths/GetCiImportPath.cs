/*
 * Returns the "import" subfolder of the indicator library path with a trailing backslash. This
 * relies on the library path already ending in one.
 */
namespace BRIRETO.Clients.Charts.Custom.Paths
{
    public interface IGetCiImportPath
    {
        string Get();
    }

    public class GetCiImportPath : IGetCiImportPath
    {
        private readonly IGetLibraryPath _getLibraryPath;

        public GetCiImportPath(IGetLibraryPath getLibraryPath) => _getLibraryPath = getLibraryPath;

        public string Get() => $"{_getLibraryPath.Get()}import\\";
    }
}
