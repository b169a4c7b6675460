/*
 * Wraps the custom-indicator package web service for downloading, removing, uploading and listing
 * packages. Each call passes the logged-in user name and password, a database alias, the brand ID
 * from PackageBrandIDStore and a fixed version string. The host and the alias are both derived
 * from the login server host every time they are read. The Service property resets the proxy URL
 * on each access, so a changed login host takes effect on the next call.
 */
using System.Collections.Generic;
using BRIRETO.Clients.Charts.Custom.CustomIndicatorsWebService;
using BRIRETO.Clients.Charts.Custom.Utils;
using BRIRETO.WinForms.Dialogs;

namespace BRIRETO.Clients.Charts.Custom.CIPackages
{
	public class CIWebServiceHelper
	{
		readonly CustomIndicatorsWebService.CustomIndicatorsWebService _service =
			new CustomIndicatorsWebService.CustomIndicatorsWebService();

		const string Version46 = "4.6.2";
		
		/// <summary>
		/// Only the three listed hosts map to the HTTPS production endpoint, and any other host
		/// maps to development. The host is lowercased first, so "SIM.Trading.Example" also selects
		/// production.
		/// </summary>
		internal string GetHost()
		{
			string customHost = BRIRETO.Clients.WinForms.Classes.Global.Global.LoginSettings.ServerHost.ToLower();
			return
				( customHost == "sim.trading.example" || customHost == "api.trading.example" || customHost == "prod.trading.example"
					? "https://prod.trading.example" : "http://dev.trading.example");
		}

		/// <summary>
		/// Maps api to "Api", prod to "Prod" and sim to "Sim". Any other host, including the
		/// development host, gives "Devel".
		/// </summary>
		internal string DBAlias
        {
			get
			{
				System.String customHost = BRIRETO.Clients.WinForms.Classes.Global.Global.LoginSettings.ServerHost.ToLower();
				return
					( 
						  customHost == "api.trading.example" ? "Api" : 
						( customHost == "prod.trading.example" ? "Prod" : 
						( customHost == "sim.trading.example" ? "Sim" :
						"Devel" )));
			}
		}

		internal static string Username => BRIRETO.Clients.WinForms.Classes.Global.Global.LoggedUserName;

		static string Password => BRIRETO.Clients.WinForms.Classes.Global.Global.LoggedUserPassword;

		CustomIndicatorsWebService.CustomIndicatorsWebService Service
		{
			get
			{
				_service.Url = GetHost() + "/CustomIndicatorsWebService/CustomIndicatorsWebService.asmx";
				return _service;
			}
		}

		internal PackageInfo Download(PackageInfo packageInfo)
		{
			PackageInfo result = Service.GetPackageContent(Username, Password, DBAlias, PackageBrandIDStore.Get(), packageInfo.ID, Version46);

			// The service returns empty content instead of failing, so an empty array is treated
			// as an authentication failure.
			if (result.Content.Length == 0)
				throw new System.Exception("User is not authenticated");

			return result;
		}

		internal void Remove(PackageInfo package)
		{
			var removeResult = Service.RemovePackage(Username, Password, DBAlias, PackageBrandIDStore.Get(), package.ID, Version46);

			// A refused removal is shown to the user in a dialog and is not thrown, so callers
			// cannot tell that it failed.
			if (!removeResult)
				BRIRETO.WinForms.Dialogs.Messages.MessageDialog.Alert(BRIRETO.WinForms.Dialogs.Messages.OwnerStyle.MainForm, "No permissions to remove package");
		}

		internal void UploadPackage(PackageInfo uploadPackage)
		{
			// The server-side identity fields are filled in here, overwriting whatever the caller
			// set. The password is sent as a separate argument.
			uploadPackage.Alias = DBAlias;
			uploadPackage.BrandID = PackageBrandIDStore.Get();
			uploadPackage.UserName = Username;

			Service.UploadPackage(Password, uploadPackage, Version46);
		}

		internal IReadOnlyList<PackageInfo> GetPackages()
		{
			return GetPackagesRelease();
		}

		internal IReadOnlyList<PackageInfo> GetPackagesRelease()
		{
			return Service.GetPackages(Username, Password, DBAlias, PackageBrandIDStore.Get(), Version46);
		}

		/// <summary>
		/// Always returns an empty list without calling the service, and GetPackages never routes
		/// here.
		/// </summary>
		internal IReadOnlyList<PackageInfo> GetPackagesDebug()
		{
			return new PackageInfo[0];
		}

		/// <summary>
		/// Both credentials must be non-empty before any service call is attempted.
		/// </summary>
		public static bool IsReady => !string.IsNullOrEmpty(Username) && !string.IsNullOrEmpty(Password);
	}
}
