using BRIRETO.Domain.Strategies.Values;

namespace BRIRETO.Domain.Strategies
{
	/// <summary>
	/// This class stands for the simplest declaration of a strategy policy whose legs are not sorted.
	/// <para>Once strategy consists of 4 legs maximum, this class accepts legs policies (not using DI) of the first leg and any other legs.</para>
	/// </summary>
	/// <typeparam name="T1LegPolicy">1st trade leg policy</typeparam>
	/// <typeparam name="T2LegPolicy">2nd trade leg policy</typeparam>
	/// <typeparam name="T3LegPolicy">3rd trade leg policy</typeparam>
	/// <typeparam name="T4LegPolicy">4th trade leg policy</typeparam>
	internal abstract class StrategyPolicy<T1LegPolicy, T2LegPolicy, T3LegPolicy, T4LegPolicy> : StrategyPolicy<T1LegPolicy, T2LegPolicy, T3LegPolicy, T4LegPolicy, SortNone>
		where T1LegPolicy : IFirstLegPolicy, new()
		where T2LegPolicy : INthLegPolicy, new()
		where T3LegPolicy : INthLegPolicy, new()
		where T4LegPolicy : INthLegPolicy, new()
	{
		public StrategyPolicy()
		{
		}

		protected StrategyPolicy(CompoundType compoundType, StrategyType strategyType) : base(compoundType, strategyType)
		{
		}
	}
}
