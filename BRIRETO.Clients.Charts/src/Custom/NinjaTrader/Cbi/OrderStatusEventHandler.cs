/*
 * Handler signature for order status events.
 */
namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Cbi;

public delegate void OrderStatusEventHandler(
	object sender,
	OrderStatusEventArgs e);
