/*
 * Returns the "deploy" subfolder of the indicator library path with a trailing backslash, built by
 * plain concatenation.
 */
namespace BRIRETO.Clients.Charts.Custom.Paths
{
    internal interface IGetDeployPath
    {
        string Get();
    }

    internal class GetDeployPath : IGetDeployPath
    {
        private readonly IGetLibraryPath _getLibraryPath;

        public GetDeployPath(IGetLibraryPath getLibraryPath) =>
            _getLibraryPath = getLibraryPath;

        public string Get() => $"{_getLibraryPath.Get()}deploy\\";
    }
}
