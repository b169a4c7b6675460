/*
 * Order and connection errors: implicit 0–8, then explicit 15, 18 and 30, with NoError at 1000.
 */
namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Cbi;

public enum ErrorCode
{
	BrokerOrderError = 0,

	LoginFailed,

	NotConnected,

	OrderRejected,

	ServerConnectionIsBroken,

	UnableToCancelOrder,

	UnableToChangeOrder,

	UnableToSubmitOrder,

	UserAbort,

	InvalidInstrument = 30,

	NotSupported = 15,

	Panic = 18,

	NoError = 1000
}
