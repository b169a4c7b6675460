/*
 * Numbers event-argument and request or reply classes with explicit, sparse values, so a new
 * member needs an unused number. Values jump from 36 to 40, then run without gaps to 50.
 */
namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Cbi;

public enum ClassId
{
	AccountEventArgs = 0,

	AccountUpdateEventArgs = 2,

	ConnectionStatusEventArgs = 5,

	ExecutionUpdateEventArgs = 10,

	MarketDataEventArgs = 14,

	MarketDepthEventArgs = 17,

	MarketMakerEventArgs = 18,

	OrderStatusEventArgs = 26,

	PositionUpdateEventArgs = 29,
	NTEventArgs = 36,

	DataFileHeader = 40,

	TimerEventArgs = 41,

	BarsRequest = 42,

	BarsReply = 43,

	AuthenticateRequest = 44,

	AuthenticateReply = 45,

	HeartBeatRequest = 46,

	HeartBeatReply = 47,

	RollOverReply = 48,

	AbortRequest = 49,

	FundamentalDataEventArgs = 50
}
