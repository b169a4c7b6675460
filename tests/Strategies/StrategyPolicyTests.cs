using System;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Domain.Strategies;
using BRIRETO.Domain.Strategies.Values;
using Xunit;

namespace BRIRETO.Tests.Strategies
{
	public class StrategyPolicyTests
	{
		private class Contract : IContract
		{
			public int ID { get; set; }
			public string BaseSymbol { get; set; } = "OZN";
			public int ParentID => 0;
			public string UnderlyingBaseSymbol => "ZN";
			public ContractKind Kind => ContractKind.Option;
			public DateTime ExpirationDate => new DateTime(2024, 5, 24);
			public int ExpirationMonth => 6;
			public bool Put { get; set; }
			public double Strike { get; set; }
			public double TickSize => 0.015625;
		}

		private class Leg : ICompoundLeg
		{
			public Leg(OrderSide side, int weight, double strike, bool put = false)
			{
				Side = side;
				Weight = weight;
				Contract = new Contract { Strike = strike, Put = put };
			}

			public int Weight { get; }
			public OrderSide Side { get; }
			public IContract Contract { get; }
		}

		private static IStrategyPolicy Policy(CompoundType type, StrategyType strategyType = StrategyType.Default) =>
			StrategyPolicyHolder.GetPolicy(type).Single(p => p.StrategyType == strategyType);

		[Fact]
		public void VerticalSpreadLegsValidateAndAnInvalidLegIsRefused()
		{
			var bullCall = Policy(CompoundType.CallVertical);
			Assert.True(bullCall.Check(new[] { new Leg(OrderSide.Buy, 1, 110), new Leg(OrderSide.Sell, 1, 112) }).IsOK);

			var result = bullCall.Check(new[] { new Leg(OrderSide.Buy, 1, 110), new Leg(OrderSide.Sell, 1, 108) }, out var invalid);
			Assert.False(result.IsOK);
			Assert.Equal(new Dictionary<int, LegValidationResult> { [1] = LegValidationResult.NotAllowedStrike }, invalid);

			Assert.False(bullCall.Check(new[] { new Leg(OrderSide.Buy, 1, 110), new Leg(OrderSide.Sell, 2, 112) }).IsOK);
			Assert.False(bullCall.Check(new[] { new Leg(OrderSide.Buy, 1, 110), new Leg(OrderSide.Sell, 1, 112, put: true) }).IsOK);
			Assert.False(bullCall.Check(new[] { new Leg(OrderSide.Buy, 1, 110) }).IsOK);
		}

		[Fact]
		public void LegsSortByThePolicyBeforeTheCheck()
		{
			var butterfly = Policy(CompoundType.CallButterfly);
			var legs = new[] { new Leg(OrderSide.Buy, 1, 114), new Leg(OrderSide.Sell, 2, 112), new Leg(OrderSide.Buy, 1, 110) };
			Assert.Equal(new[] { 110.0, 112, 114 }, butterfly.SortLegs(legs).Select(l => l.Contract.Strike));
			Assert.True(butterfly.Check(legs).IsOK);
			Assert.False(butterfly.CheckRules(legs, out var invalid).IsOK);
			Assert.Contains(1, invalid.Keys);

			var bearPut = Policy(CompoundType.PutVertical);
			var vertical = new[] { new Leg(OrderSide.Sell, 1, 100, true), new Leg(OrderSide.Buy, 1, 104, true) };
			Assert.Equal(OrderSide.Buy, bearPut.SortLegs(vertical)[0].Side);
			Assert.True(bearPut.Check(vertical).IsOK);
		}

		[Fact]
		public void PoliciesDescribeTheirRules()
		{
			Assert.Contains(CompoundType.Condor, StrategyPolicyHolder.SupportedCompoundTypes);
			Assert.DoesNotContain(CompoundType.Box, StrategyPolicyHolder.SupportedCompoundTypes);

			var condor = Policy(CompoundType.Condor, StrategyType.Put);
			Assert.Equal("Description_CondorPut", condor.Description);
			Assert.Equal("Description_CallVertical", Policy(CompoundType.CallVertical).Description);

			var iron = Policy(CompoundType.IronCondor).LegDescriptions.Single();
			Assert.Equal("SBBS", string.Concat(iron.Select(l => l.Side.ToString()[0])));
			Assert.Equal(new bool?[] { true, true, false, false }, iron.Select(l => l.IsPut));
			Assert.Equal("S3<S4", iron[3].StrikeRule);

			var details = Policy(CompoundType.CallButterfly).DetailsFor(OrderSide.Buy).Split('\n').Select(l => l.Trim()).ToArray();
			Assert.Equal(new[] { "Buy 1 Call, Strike 1", "Sell 2 Call, Strike 2 (Higher)", "Buy 1 Call, Strike 3 (Higher)", "Same Expiration" }, details);
		}

		[Fact]
		public void AskingAgainForAnUnsupportedOnlyTypeAddsNoDuplicatePolicies()
		{
			StrategyPolicyHolder.GetPolicy(CompoundType.Synthetic);
			StrategyPolicyHolder.GetPolicy(CompoundType.Synthetic);
			var all = StrategyPolicyHolder.AllStrategies.ToList();
			Assert.Equal(all.Distinct().Count(), all.Count);
		}
	}
}
