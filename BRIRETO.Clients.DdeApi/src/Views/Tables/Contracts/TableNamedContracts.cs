/*
 * Resolves an entry of a named contract table by symbol. It upper-cases the id before the lookup,
 * so "abc" and "ABC" find the same contract, and a null result becomes None.
 */
namespace BRIRETO.Clients.DdeApi.Views.Tables.Contracts
{
	using BRIRETO.Api.Contracts;
	using BRIRETO.Clients.WinForms.Classes;
	using BRIRETO.WinForms.ExtList;

	using LanguageExt;

	using static LanguageExt.Prelude;


	internal class TableNamedContracts: NamedExtTable<IContract, BaseExtList<IContract>, ContractsView>
	{

		public TableNamedContracts( string name, ILoginCompleteEvent onLoginCompleteEvent )
			: base( name, onLoginCompleteEvent )
		{

		}


		protected override Option<IContract> Find( string id )
		{
			return Optional( Global.Client.Contracts.Get( TableContracts.CheckOptions( id ) ) );
		}

	}

}
