/*
 * Holds one compile-time string constant naming the branch this client build belongs to.
 */
namespace BRIRETO.Clients.WinForms
{
	public static class BranchInfo
	{
		public const string ThisBranch = "4.0";
	}
}
