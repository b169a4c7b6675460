namespace BRIRETO.Domain.OrderStrategies.Values
{
	// The strategies' own mirrors of the API enums; the client maps them by name (EnumMap).

	public enum OrderSide
	{
		None = 0,
		Buy,
		Sell,
		SellShort,
		BuyToCover,
	}

	public enum OrderType
	{
		Never = 0,
		Market,
		Limit,
		Stop,
		StopLimit,
		TrailingStopLoss,
		TrailingStopLimit,
		Never2,
	}

	public enum OrderState
	{
		Unknown = 0,
		Accepted,
		Confirmed,
		Working,
		Open,
		LiveUpdate,
		PartiallyFilled,
		Completed,
		Cancelled,
		Rejected,
	}

	public enum OrderFlags
	{
		None = 0,
		GTC = 1,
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

	public enum CommandType
	{
		Unknown = 0,
		Create,
		Modify,
		Cancel,
	}

	public enum SubscriptionType
	{
		Price,
		Tick,
	}

	public static class ValuesExtensions
	{
		public static bool IsBuySide(this OrderSide side) => side == OrderSide.Buy || side == OrderSide.BuyToCover;

		public static bool IsWorking(this OrderState state) => state >= OrderState.Accepted && state <= OrderState.PartiallyFilled;
	}
}
