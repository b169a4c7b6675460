/*
 * Returns the "rapid" subfolder of the indicator library path with a trailing backslash.
 */
namespace BRIRETO.Clients.Charts.Custom.Paths
{
    internal interface IGetRapidPath
    {
        string Get();
    }

    internal class GetRapidPath : IGetRapidPath
    {
        private readonly IGetLibraryPath _getLibraryPath;

        public GetRapidPath(IGetLibraryPath getLibraryPath) => _getLibraryPath = getLibraryPath;

        public string Get() => $"{_getLibraryPath.Get()}rapid\\";
    }
}
