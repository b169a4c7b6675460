namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Cbi
{
	/// <summary>
	/// A connection object that encapsulates data providers
	/// </summary>
	public class Connection
	{
		///<summary>
		///</summary>
		public string Name { get; private set; }

		///<summary>
		///</summary>
		public ConnectionStatus PriceStatus { get; private set; }

		///<summary>
		///</summary>
		public ConnectionStatus Status { get; private set; }
	}
}
