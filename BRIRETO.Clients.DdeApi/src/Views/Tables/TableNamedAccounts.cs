/*
 * Resolves an entry of a named account table through Manager.FindAccount. It gives None when
 * nothing is found, and otherwise the Account held by the returned account-or-block.
 */
namespace BRIRETO.Clients.DdeApi.Views.Tables
{
	using BRIRETO.Api.Accounts;
	using BRIRETO.Clients.WinForms.Classes;
	using BRIRETO.Clients.WinForms.Classes.AccountOrBlocks;
	using BRIRETO.Clients.WinForms.Views.Views;

	using LanguageExt;

	using static LanguageExt.Prelude;


	internal class TableNamedAccounts: NamedExtTable<IAccount, BaseAccountList, AccountView>
	{

		public TableNamedAccounts( string name, ILoginCompleteEvent onLoginCompleteEvent )
			: base( name, onLoginCompleteEvent )
		{

		}


		protected override Option<IAccount> Find( string id )
		{
			return Optional( Manager.FindAccount( id ) ).Map( accountOrBlock => accountOrBlock.Account );
		}

	}

}
