/*
 * Provides a filtered contract table whose free-text filter proposes columns from what the typed
 * expression matches. It checks symbols, base symbols, groups, exchanges and currencies, and
 * always offers the contract type last.
 */
namespace BRIRETO.Clients.DdeApi.Views.Tables.Contracts
{
	using System.Collections.Generic;

	using BRIRETO.Api;
	using BRIRETO.Api.Values.Contracts;
	using BRIRETO.Filtering.FilterDescriptions;


	internal class TableContracts: FilteredExtTable<Api.Contracts.IContract, ContractList, ContractsView>
	{
		private static ITalriTia Client => Global.Client;


		/// <summary>
		/// Yields candidate column names in a fixed order. Symbol and base-symbol lookups use the
		/// upper-cased text, while group, exchange and currency lookups use it as typed. Base.Type
		/// is yielded even when nothing else matched.
		/// </summary>
		internal static IEnumerable<string> SmartFilter( string expression )
		{
			if( Client.Contracts.Get( CheckOptions( expression ) ) != null )
			{
				yield return "Symbol";
			}

			if( Client.Contracts.Base.Get( CheckOptions( expression ) ) != null )
			{
				yield return "Base.Symbol";
			}

			if( Client.Contracts.Groups.Get( expression ) != null )
			{
				yield return "Base.Group";
			}

			if( Client.Exchanges.Get( expression ) != null )
			{
				yield return "Base.Exchange";
			}

			if( Client.Currencies.Get( expression ) != null )
			{
				yield return "Base.Currency";
			}

			yield return "Base.Type";
		}

		internal static string SmartPostProcess( string filterColumn, string expression )
		{
			// Maps the shorthand "e" or "E" in the Base.Type column to the Equity type name. Every
			// other column or expression passes through unchanged.
			if( filterColumn == "Base.Type" && expression.ToUpper() == "E" )
			{
				return ContractType.Equity.ToString();
			}

			return expression;
		}

		internal static string CheckOptions( string rawSymbol )
		{
			return rawSymbol.ToUpper();
		}

		public TableContracts( string name, string filter )
			: base( name, filter, SmartFilter, SmartPostProcess )
		{
		}

	}
}
