/*
 * Keeps a list of average-position wrappers for every account of the global client. It loads them
 * once when built, reloads them after each completed login, and pushes single-position updates as
 * they arrive. The constructor subscribes to two client events, and Dispose unsubscribes them, so
 * the list must be disposed to stop receiving updates.
 */
namespace BRIRETO.Clients.DdeApi.Views.Tables
{
	using System.Collections.Generic;
	using System.Linq;

	using BRIRETO.Api;
	using BRIRETO.Api.Connection;
	using BRIRETO.Api.Positions;
	using BRIRETO.Clients.WinForms.Classes;
	using BRIRETO.Clients.WinForms.Classes.PositionWrappers;
	using BRIRETO.WinForms.ExtList;


	internal class AccountPositionList: ExtList<IPositionWrapper>
	{
		private ITalriTia Client => Global.Client;


		public AccountPositionList()
		{
			// With no client there is nothing to subscribe to or load, so the list stays empty and
			// Dispose later skips unsubscribing.
			if( Client == null )
			{
				return;
			}

			Client.Accounts.AvgPositionChanged += TalriTia_OnAvgPositionChanged;
			Client.Connection.Aggregate.LoginCompleted += TalriTia_OnLoginCompleted;

			Load( Positions );
		}


		private void TalriTia_OnLoginCompleted( ITalriTia a, LoginCompleteEventArgs __ )
		{
			Reload();
		}


		public override void Dispose()
		{
			if( Client != null )
			{
				Client.Accounts.AvgPositionChanged -= TalriTia_OnAvgPositionChanged;
				Client.Connection.Aggregate.LoginCompleted -= TalriTia_OnLoginCompleted;
			}
			base.Dispose();
		}

		/// <summary>
		/// Flattens the AvgPositions values of every account into one sequence and wraps each
		/// position. The query is lazy, so each enumeration reads the client's accounts anew.
		/// </summary>
		private IEnumerable<IPositionWrapper> Positions => from
		                                                   positions

		                                                   in
		                                                   from account
		                                                      in Client.Accounts.Get()
		                                                   from position
		                                                      in account.AvgPositions.Values
		                                                   select position

		                                                   select new OrdinaryPositionWrapper( positions );

		private void TalriTia_OnAvgPositionChanged( ITalriTia a, PositionChangedEventArgs e )
		{
			Changed( new OrdinaryPositionWrapper( e.ContractPosition ) );
		}
	}
}
