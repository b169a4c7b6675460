using System;

namespace BRIRETO.Domain.Strategies.Values
{
	// The strategies' own mirrors of the API enums; the client maps them by name (EnumMap).

	public enum CompoundType
	{
		Unknown = 0,
		CallVertical,
		PutVertical,
		CallHorizontal,
		PutHorizontal,
		CallDiagonal,
		PutDiagonal,
		CallButterfly,
		PutButterfly,
		IronButterfly,
		Condor,
		IronCondor,
		Straddle,
		Strangle,
		RatioSpread,
		RiskReversal,
		CoveredOption,
		Box,
		StraddleCalendarSpread,
		StraddleTimeSpread,
		Synthetic,
		SyntheticUnderlying,
		SyntheticUnderlyingLong,
		SyntheticUnderlyingShort,
		FutureButterfly,
		FutureCondor,
	}

	/// <summary>Leg sides; leg sorting by side puts buys first.</summary>
	public enum OrderSide
	{
		None = 0,
		Buy,
		Sell,
		SellShort,
		BuyToCover,
	}

	public enum ContractKind
	{
		Unknown = 0,
		Future = 1,
		Option = 3,
		Continuous = 11,
		GenericCompound = 256,
		FutureCompound = 257,
		OptionsCompound = 258,
		CustomCompound = 259,
		ForexForward = 260,
		Forex = 261,
	}

	/// <summary>The contract of a strategy leg, as the rules see it.</summary>
	public interface IContract
	{
		int ID { get; }

		string BaseSymbol { get; }

		int ParentID { get; }

		string UnderlyingBaseSymbol { get; }

		ContractKind Kind { get; }

		DateTime ExpirationDate { get; }

		int ExpirationMonth { get; }

		bool Put { get; }

		double Strike { get; }

		double TickSize { get; }
	}
}
