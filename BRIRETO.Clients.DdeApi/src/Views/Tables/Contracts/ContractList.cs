/*
 * Loads all contracts of the global client once when built, and leaves the list empty when there
 * is no client.
 */
namespace BRIRETO.Clients.DdeApi.Views.Tables.Contracts
{
	using BRIRETO.Api;
	using BRIRETO.Api.Contracts;
	using BRIRETO.WinForms.ExtList;


	internal class ContractList: ExtList<IContract>
	{
		public ContractList()
		{
			if( Global.Client != null )
				Load( Global.Client.Contracts.Get() );
		}
	}
}
