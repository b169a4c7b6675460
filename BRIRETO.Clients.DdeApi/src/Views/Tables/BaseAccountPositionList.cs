/*
 * Reports each average-position change of the global client to the list as a new
 * OrdinaryPositionWrapper. Unlike the loading position list, it loads nothing itself. Dispose
 * removes the single subscription that is made only when a client exists.
 */
namespace BRIRETO.Clients.DdeApi.Views.Tables
{
	using BRIRETO.Api;
	using BRIRETO.Api.Positions;
	using BRIRETO.Clients.WinForms.Classes.PositionWrappers;
	using BRIRETO.WinForms.ExtList;


	internal class BaseAccountPositionList: BaseExtList<IPositionWrapper>
	{
		private ITalriTia Client => Global.Client;


		public BaseAccountPositionList()
		{
			if( Client != null )
			{
				Client.Accounts.AvgPositionChanged += TalriTia_OnAvgPositionChanged;
			}
		}


		public override void Dispose()
		{
			if( Client != null )
			{
				Client.Accounts.AvgPositionChanged -= TalriTia_OnAvgPositionChanged;
			}
			base.Dispose();
		}

		private void TalriTia_OnAvgPositionChanged( ITalriTia a, PositionChangedEventArgs e )
		{
			Changed( new OrdinaryPositionWrapper( e.ContractPosition ) );
		}
	}
}
