namespace BRIRETO.Clients.Charts.TradeMode {
	/// <summary>
	/// Type of orders linked as OCO order.
	/// </summary>
	public enum OrderLinkedType {
		/// <summary>
		/// Main order.
		/// </summary>
		Main,

		/// <summary>
		/// Take Profit order.
		/// </summary>
		TakeProfit,

		/// <summary>
		/// Stop Loss order.
		/// </summary>
		StopLoss
	}
}
