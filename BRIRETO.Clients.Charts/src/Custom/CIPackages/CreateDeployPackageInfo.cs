/*
 * Builds an upload-ready PackageInfo from a Package. It copies the package metadata and records
 * the running assembly version as the minimum plugin version. It also appends the entity list to
 * the notes and stamps the current UTC time.
 */
using BRIRETO.Clients.Charts.Custom.CustomIndicatorsWebService;
using BRIRETO.Clients.Charts.Custom.CIPackages;
using System;
using System.IO;
using BRIRETO.Clients.Charts.Custom.Paths;
using BRIRETO.Clients.Charts.IO;

namespace BRIRETO.Clients.Charts.Custom.CIPackages
{
	public class CreateDeployPackageInfo : ICreateDeployPackageInfo
	{
		readonly IStorePackage _storePackage;

		public CreateDeployPackageInfo(IStorePackage storePackage)
		{
			_storePackage = storePackage;
		}

		public PackageInfo Create(Package package)
		{
			var pi = new PackageInfo
			{
				ContactEmail = package.ContactEmail,
				MinCustomIndicatorPluginVersion = typeof(Package).Assembly.GetName().Version.ToString(),
				Name = package.Name,
				Notes = package.Notes + " (" + package.EntityList + ")",
				UploadingTime = DateTime.UtcNow,
				URL = package.URL,
				Public = false,
				Price = package.SubscriptionFee,
				Term = (int)package.Term,
				TrialPeriod = package.TrialPeriod,
				Developer = package.DeveloperName
			};

			using (var byteStream = new MemoryStream())
			{
				// Writes the encrypted serialized package into memory, and ToArray copies the
				// written bytes out as the upload content.
				_storePackage.Store(package, byteStream);

				pi.Content = byteStream.ToArray();
			}

			return pi;
		}
	}
}
