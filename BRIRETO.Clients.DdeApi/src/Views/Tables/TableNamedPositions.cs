/*
 * Resolves an entry of a named position table from an id made of an account name, an underscore
 * and a contract symbol, and returns that account's average position for the contract.
 */
namespace BRIRETO.Clients.DdeApi.Views.Tables
{
	using BRIRETO.Api;
	using BRIRETO.Clients.WinForms.Classes;
	using BRIRETO.Clients.WinForms.Classes.PositionWrappers;
	using BRIRETO.Clients.WinForms.Views.Views;

	using LanguageExt;

	using static LanguageExt.Prelude;


	internal class TableNamedPositions: NamedExtTable<IPositionWrapper, BaseAccountPositionList, AvgPositionView>
	{
		private ITalriTia Client => Global.Client;


		public TableNamedPositions( string name, ILoginCompleteEvent onLoginCompleteEvent )
			: base( name, onLoginCompleteEvent )
		{
		}


		protected override Option<IPositionWrapper> Find( string id )
		{
			// Splits at the first underscore, so "ACC1_ES" gives account "ACC1" and symbol "ES",
			// and any later underscore stays in the symbol. A missing separator, account or
			// contract each gives None.
			int separator = id.IndexOf( "_" );

			if( separator == -1 )
			{
				return None;
			}

			var account = Manager.FindAccount( id.Substring( 0, separator ) );

			if( account == null )
			{
				return None;
			}

			string symbol = id.Substring( separator + 1 );

			// Tries the symbol as typed first, then upper-cased.
			var contract = Client.Contracts.Get( symbol ) ?? Client.Contracts.Get( symbol.ToUpper() );

			if( contract == null )
			{
				return None;
			}

			return Optional( account.AvgPositions.GetPosition( contract ) );
		}
	}
}
