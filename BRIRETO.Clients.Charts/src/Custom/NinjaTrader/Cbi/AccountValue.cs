
namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Cbi
{
	/// <summary>
	/// Encapsulates account value requested
	/// </summary>
	public class AccountValue
	{
		/// <summary>
		/// Account item
		/// </summary>
		public AccountItem AccountItem { get; set; }

		/// <summary>
		/// Currency
		/// </summary>
		public Currency Currency { get; set; }

		/// <summary>
		/// Value
		/// </summary>
		public double Value { get; set; }
	}
}
