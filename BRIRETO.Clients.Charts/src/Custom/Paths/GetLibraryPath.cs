/*
 * Builds the "My Indicators and Strategies" folder under the documents path. A backslash is
 * inserted before the name and another is appended, so the other path builders can append names
 * directly.
 */
namespace BRIRETO.Clients.Charts.Custom.Paths
{
    public interface IGetLibraryPath
    {
        string Get();
    }

    public class GetLibraryPath : IGetLibraryPath
    {
        private readonly IGetMyDocumentsPath _getMyDocumentsPath;

        public GetLibraryPath(IGetMyDocumentsPath getMyDocumentsPath) => _getMyDocumentsPath = getMyDocumentsPath;

        public string Get() => $"{_getMyDocumentsPath.Get()}\\My Indicators and Strategies\\";
    }
}
