namespace BRIRETO.Clients.Charts.TradeMode {
	using System;

	/// <summary>
	/// Specifies the way completed orders and/or fills are displayed into a chart.
	/// </summary>
	[Flags]
    public enum DisplayFillsMode
    {
	    None = 0,

		/// <summary>
		/// Completed orders (which have FilledQty > 0) are displayed.
		/// </summary>
		CompletedOrders = 1,

		/// <summary>
		/// Fills are displayed.
		/// </summary>
		Fills = 2
	}
}
