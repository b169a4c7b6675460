/*
 * Installs a downloaded package locally. The raw server bytes are written to the .cilib path and
 * read back as a Package. The server's subscription metadata then replaces the file's own values,
 * the package is stored again in the same file, and that file is dated to the upload time.
 */
using System.IO;
using BRIRETO.Clients.Charts.Custom.CustomIndicatorsWebService;
using LanguageExt.UnsafeValueAccess;

namespace BRIRETO.Clients.Charts.Custom.CIPackages
{
	public class LoadPackage : ILoadPackage
	{
		readonly IStorePackage _storePackage;
		readonly IGetPackageInfoFilepath _getPackageInfoFilepath;

		public LoadPackage(
			IStorePackage storePackage,
			IGetPackageInfoFilepath getPackageInfoFilepath)
		{
			_storePackage = storePackage;
			_getPackageInfoFilepath = getPackageInfoFilepath;
		}

		public Package Load(PackageInfo srvPackage)
		{
			string packageLibPath = _getPackageInfoFilepath.Get(srvPackage);

			File.WriteAllBytes(packageLibPath, srvPackage.Content);

			// ValueUnsafe yields null when deserialization returned None, so the check below turns
			// a failed read into an exception.
			var package = DeserializePackage.Deserialize(packageLibPath).ValueUnsafe();
			if (package == null)
				throw new InvalidDataException("Package content could not be loaded: " + packageLibPath);
			package.ContactEmail = srvPackage.ContactEmail;
			package.URL = srvPackage.URL;
			package.Public = false;
			package.SubscriptionFee = srvPackage.Price;
			package.Term = (SubscriptionTerm)srvPackage.Term;
			package.TrialPeriod = srvPackage.TrialPeriod;
			package.DeveloperName = srvPackage.Developer;

			_storePackage.Store(package, packageLibPath);

			// Runs after Store because rewriting the file would otherwise replace the upload
			// timestamp.
			File.SetLastWriteTimeUtc(packageLibPath, srvPackage.UploadingTime);
			
			return package;
		}
	}
}
