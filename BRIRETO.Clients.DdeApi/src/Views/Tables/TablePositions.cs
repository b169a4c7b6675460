/*
 * Provides a filtered position table whose free-text filter offers the Symbol and Account columns.
 */
namespace BRIRETO.Clients.DdeApi.Views.Tables
{
	using System.Collections.Generic;

	using BRIRETO.Clients.WinForms.Classes;
	using BRIRETO.Clients.WinForms.Classes.PositionWrappers;
	using BRIRETO.Clients.WinForms.Views.Views;
	using BRIRETO.Filtering.FilterDescriptions;


	internal class TablePositions: FilteredExtTable<IPositionWrapper, AccountPositionList, AvgPositionView>
	{
		/// <summary>
		/// Yields Symbol when the text names a contract as typed or upper-cased, and Account when
		/// it names an account. Text matching neither yields no column at all.
		/// </summary>
		internal static IEnumerable<string> SmartFilter( string expression )
		{
			if( Global.Client.Contracts.Get( expression ) != null || Global.Client.Contracts.Get( expression.ToUpper() ) != null )
			{
				yield return "Symbol";
			}

			if( Manager.FindAccount( expression ) != null )
			{
				yield return "Account";
			}
		}


		public TablePositions( string name, string filter )
			: base( name, filter, SmartFilter )
		{
		}

	}
}
