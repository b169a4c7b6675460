/*
 * Names account value items; Unknown is pinned at 99, so new items continue from 11.
 */
namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Cbi;

public enum AccountItem
{
	BuyingPower,
	CashValue,
	ExcessEquity,
	InitialMargin,
	InitialMarginOvernight,
	MaintenanceMargin,
	MaintenanceMarginOvernight,
	NetLiquidation,
	NetLiquidationByCurrency,
	RealizedProfitLoss,
	TotalCashBalance,
	Unknown = 99
}
