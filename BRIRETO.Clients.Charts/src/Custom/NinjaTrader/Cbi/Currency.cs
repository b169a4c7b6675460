/*
 * Names currencies; Unknown is pinned at 99, past the implicit 0–10.
 */
namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Cbi;

public enum Currency
{
	AustralianDollar,
	BritishPound,
	CanadianDollar,
	Euro,
	HongKongDollar,
	JapaneseYen,
	SwissFranc,
	UsDollar,
	KoreanWon,
	IndianRupee,
	SwedishKrona,
	Unknown = 99
}
