/*
 * Checks whether the password is expiring, given the API client and the global configuration.
 */
using System.Windows.Forms;
using BRIRETO.Api;
using BRIRETO.Clients.WinForms.Classes.Global;

namespace BRIRETO.Clients.WinForms.Dialogs
{
	public interface ICheckPasswordExpiration
	{
		void Check(ITalriTia client, GlobalConfig config);
	}
}
