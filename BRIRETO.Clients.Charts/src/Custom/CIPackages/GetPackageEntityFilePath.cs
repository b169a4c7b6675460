/*
 * Builds an entity's compiled-file path by appending its name and ".ind" to the compiled folder
 * path, with no separator inserted between them.
 */
using BRIRETO.Clients.Charts.Custom.Paths;

namespace BRIRETO.Clients.Charts.Custom.CIPackages
{
	class GetPackageEntityFilePath : IGetPackageEntityFilePath
	{
		readonly IGetCompiledCiFolderPath _getCompiledCiFolderPath;

		public GetPackageEntityFilePath(IGetCompiledCiFolderPath getCompiledCiFolderPath)
		{
			_getCompiledCiFolderPath = getCompiledCiFolderPath;
		}

		public string Get(Package.Entity entity)
		{
			return _getCompiledCiFolderPath.Get() + entity.Name + ".ind";
		}
	}
}
