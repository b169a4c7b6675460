namespace BRIRETO.Domain.Strategies
{
	/// <summary>
	/// Variant of a strategy of one compound type. None (= Default) is the single plain variant,
	/// for which the ticket shows no variant choice; _none is the ticket's "nothing chosen".
	/// </summary>
	public enum StrategyType
	{
		_none = -1,
		None = 0,
		Default = None,
		Short,
		Call,
		Put,
		CallLong,
		CallShort,
		PutLong,
		PutShort,
		Bull,
		Bear,
	}

	public enum LegValidationResult
	{
		Valid,
		Invalid,
		NotAllowedStrike,
		Missed,
	}
}
