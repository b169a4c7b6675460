/*
 * An account table filtered by an optional expression, with no smart filter hooks supplied.
 */
using BRIRETO.Api.Accounts;
using BRIRETO.Clients.WinForms.Views;
using BRIRETO.Clients.WinForms.Views.Views;

namespace BRIRETO.Clients.DdeApi.Views.Tables
{
	internal class TableAccounts : FilteredExtTable<IAccount, AccountExtList, AccountView>
	{
		public TableAccounts(string name, string filter) : base(name, filter)
		{
		}
	}
}
