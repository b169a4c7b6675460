/*
 * Derives the local .cilib path for a server package from the library path, the package name and
 * the developer. When no developer is set, the uploader's user name is used instead.
 */
using BRIRETO.Clients.Charts.Custom.CustomIndicatorsWebService;
using BRIRETO.Clients.Charts.Custom.Paths;

namespace BRIRETO.Clients.Charts.Custom.CIPackages
{
	internal class GetPackageInfoFilepath : IGetPackageInfoFilepath
	{
		readonly IGetLibraryPath _getLibraryPath;

		public GetPackageInfoFilepath(IGetLibraryPath getLibraryPath)
		{
			_getLibraryPath = getLibraryPath;
		}

		public string Get(PackageInfo pi)
		{
			string packageName = pi.Name ?? string.Empty;
			// For example, Name "Trend" with Developer null and UserName "dev1" gives "<library
			// path>Trend_dev1.cilib". Null parts become empty strings.
			string developerOrUsername = pi.Developer ?? pi.UserName ?? string.Empty;
			return _getLibraryPath.Get() + packageName + "_" + developerOrUsername + ".cilib";
		}
	}
}
